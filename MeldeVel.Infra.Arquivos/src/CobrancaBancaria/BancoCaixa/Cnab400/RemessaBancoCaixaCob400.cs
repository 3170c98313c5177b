/*
 * Builds the ordered list of CNAB 400 remittance records for the Caixa billing layout, alongside a
 * FileHelpers MultiRecordEngine set up for the five record types. CrieListaDeRegistros first
 * decides whether the agreement code is a six or seven digit one, then adds one header, then for
 * each billing document a type 1 detail with optional type 2 and type 3 details, and finally a
 * trailer. Every record takes its sequence number from one instance counter at the moment it is
 * built, so numbering follows the order of insertion. Helper methods then fold discount, fine,
 * interest, protest and guarantor data from the document's messages into the type 1 detail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab400.Registros;
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab400
{
    /// <summary>
    /// Gerar Remessa.
    /// </summary>
    public class RemessaBancoCaixaCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Used as the index of the first piece after Split and, cast to decimal, as the threshold
        /// for a positive discount.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Set by AtualizaTipoConvenio before any record is built; ObterConvenio and the header
        /// read it to choose a seven or six digit agreement code.
        /// </summary>
        private bool _ehConvenio7Posicoes = false;

        private const int QuantidadeDeColunasPorMensagem = 40;

        private const int QuantidadeDeMensagensNoDetalhe2 = 4;

        /// <summary>
        /// 40 columns times 4 messages gives 160 characters.
        /// </summary>
        private const int TamanhoMaximoDaInstrucaoTituloImpresso = (QuantidadeDeColunasPorMensagem * QuantidadeDeMensagensNoDetalhe2);

        /// <summary>
        /// Inicializar o objeto de <see cref="RemessaBancoCaixaCob400" />.
        /// </summary>
        public RemessaBancoCaixaCob400()
        {
            // LayoutBancario comes from the base class and here always receives the Caixa CNAB 400
            // layout.
            LayoutBancario = new BancoCaixaCob400Layout();
        }

        /// <summary>
        /// Starts at zero for each new instance and is only advanced by
        /// ObterSequencialRegistroNoArquivo; a second list built on the same instance would
        /// continue the numbering rather than restart at 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <inheritdoc />
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoCaixaCob400Header),
                                                                                                                            typeof(BancoCaixaCob400Detalhe1),
                                                                                                                            typeof(BancoCaixaCob400Detalhe2),
                                                                                                                            typeof(BancoCaixaCob400Detalhe3),
                                                                                                                            typeof(BancoCaixaCob400Trailer));

        /// <inheritdoc />
        protected override IEnumerable CrieListaDeRegistros()
        {
            List<object> listaDeRegistros = new List<object>();

            // Must run first, because the header and every detail read _ehConvenio7Posicoes
            // through ObterConvenio or the header's own check.
            AtualizaTipoConvenio();
            // Header, details and trailer are built in file order so that each one's sequence
            // number matches its position; the trailer, built last, carries the highest number.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AtualizaTipoConvenio()
        {
            // Any code above six digits counts as a seven digit agreement: "1234567" gives
            // 1234567, which is greater than 999999, so the flag becomes true, while "123456"
            // leaves it false.
            var convenioLimitePadrao = 999999;
            // Convert.ToInt32 throws when the cleaned code is empty, holds non-digits or exceeds
            // the int range, and that stops the whole list.
            var convenioReferencia = Convert.ToInt32(ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos());
            _ehConvenio7Posicoes = convenioReferencia > convenioLimitePadrao;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoCaixaCob400Header headerArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Every document gets a type 1 detail; the type 2 and type 3 details follow it
            // directly so their sequence numbers stay contiguous with it.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                BancoCaixaCob400Detalhe1 detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);

                //Nao envia boleto pelo banco, nao sera necessari preencher o detalhe 2 nem 3.
                if (!documento.BancoEnviaBoletoPorEmail)
                    continue;

                var detalhe2 = ObterRegistroDetalhe2(documento);
                listaDeRegistros.Add(detalhe2);

                // The type 3 record carries the payer's e-mail, so it is only added when the bank
                // sends the slip by e-mail and that address is not blank.
                if (!string.IsNullOrWhiteSpace(documento.EmailCliente?.Email))
                {
                    var detalhe3 = ObterRegistroDetalhe3(documento);
                    listaDeRegistros.Add(detalhe3);
                }
            }
        }

        private BancoCaixaCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            BancoCaixaCob400Detalhe2 registro2;
            // Shares registration, agency and agreement rules with the type 1 detail; the agency
            // is the part before the first hyphen, so "1234-5" becomes "1234".
            registro2 = new BancoCaixaCob400Detalhe2
            {
                NumeroInscricao = documento.Cedente.CnpjCpf.RemovaSimbolos().NoSpaces(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[Zero],
                Convenio = ObterConvenio(),
                NossoNumero = documento.BancoEmiteBoleto ? 0.ToString() : documento.NossoNumero.RemovaSimbolos(),
                Carteira = ContaCorrenteCobranca.Carteira.Tipo,
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                CodigoDoBanco = "104",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            // Only messages of type Outras are copied, in list order, into fields named Mensagem1,
            // Mensagem2 and so on.
            PreecnherMensagensInstrucao(registro2, documento);
            return registro2;
        }

        /// <summary>
        /// "MensagemNN" diz respeitto a mensagem do boleto.
        /// </summary>
        private void PreecnherMensagensInstrucao(BancoCaixaCob400Detalhe2 registro2, DocumentoCobranca documento)
        {
            var listaMensagensPreencher = documento.Mensagens.Where(m => m.TipoEnum == TipoMensagemEnum.Outras).ToList();
            // At most six messages are tried; any extra ones are ignored.
            for (var i = 0; i < listaMensagensPreencher.Count && i < 6; i++)
            {
                var campo = $"Mensagem{(i + 1)}";
                // The field is found by name through reflection; when the record has no public
                // field of that name, GetField returns null and that message is skipped.
                var campoARecuperar = registro2.GetType().GetField(campo);
                campoARecuperar?.SetValue(registro2, listaMensagensPreencher[i].Descricao);
            }
        }

        private BancoCaixaCob400Detalhe3 ObterRegistroDetalhe3(DocumentoCobranca documento)
        {
            // Only called when the document's e-mail is known to be non-blank, so reading
            // documento.EmailCliente.Email here does not meet a null EmailCliente.
            var registro3 = new BancoCaixaCob400Detalhe3
            {
                NumeroInscricao = documento.Cedente.CnpjCpf.RemovaSimbolos().NoSpaces(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[Zero],
                Convenio = ObterConvenio(),
                Email = documento.EmailCliente.Email,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return registro3;
        }

        private BancoCaixaCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Several values set here are provisional: discount date and value, Instrucao1 and the
            // daily interest value can be replaced by the Preencher methods below when matching
            // messages exist.
            var registro1 = new BancoCaixaCob400Detalhe1
            {
                Convenio = ObterConvenio(),
                TipoDeInscricaoEmpresa = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroDaIncricaoEmpresa = documento.Cedente.CnpjCpf.RemovaSimbolos().NoSpaces(),
                Aceite = documento.Aceito,
                EmissaoBoleto = documento.BancoEmiteBoleto ? "1": "2",
                DistribuicaoBoleto = ObterTipoDeDistribuicaoBoleto(documento),
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                // Não passar Nosso numero, nem sequencial no caso de banco emitir titulo
                NossoNumero = documento.BancoEmiteBoleto ? 0.ToString() : documento.NossoNumero.RemovaSimbolos(),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > (decimal)Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                // Novos campos Cnab400
                Especie = documento.TipoDocumento.Trim(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                Carteira = ContaCorrenteCobranca.Carteira.Tipo,
                BancoCobranca = "104",
                CodigoMoeda = "1",
                ValorAbatimento = documento.ValorAbatimento
            };

            // When the bank emits the slip, the third instruction is fixed to "02", alongside a
            // zero "nosso número" and emission code "1".
            if (documento.BancoEmiteBoleto)
            {
                registro1.Instrucao3 = "02";
            }

            // The collecting agency is only filled when the document flags a cedente different
            // from the one on the slip; otherwise the field keeps its default.
            if (documento.CendenteDifBoleto)
            {
                registro1.AgenciaCobradora = documento.AgenciaCedente?.RemovaSimbolos();
            }

            // Order matters only where fields overlap: PreencherProtestoDevolucao can overwrite
            // the Instrucao1 taken from the document, and PreencherDesconto can overwrite the
            // discount date and value.
            PreencherDesconto(registro1, documento);
            PreencherMulta(registro1, documento);
            PreencherJuros(registro1, documento);
            PreencherProtestoDevolucao(registro1, documento);
            PreencherSacadorAvalista(registro1, documento);

            return registro1;
        }

        private string ObterTipoDeDistribuicaoBoleto(DocumentoCobranca documento)
        {
            // Both e-mail variants, whether the bank or the company emits, map to "3";
            // company-emitted with own delivery and any unlisted value map to "0".
            switch (documento.TipoEmissaoDistribuicaoTituloEnum)
            {
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia:
                    return "1";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnviaEmail:
                    return "3";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia:
                    return "0";
                default:
                    return "0";
            }
        }

        private string ObterConvenio()
        {
            // The code is reduced to digits, stripped of leading zeros and padded back to the
            // chosen width: "0012345" on a six digit agreement becomes "012345", and "1234567" on
            // a seven digit one stays "1234567".
            return _ehConvenio7Posicoes ?
                    ContaCorrenteCobranca.CodigoConvenio?.RetornaSomenteNumeros().TrimStart('0').PadLeft(7, '0') :
                    ContaCorrenteCobranca.CodigoConvenio.RetornaSomenteNumeros().TrimStart('0').PadLeft(6, '0');
        }

        private void PreencherDesconto(BancoCaixaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first discount message is used; without one the discount fields keep the
            // values set from the document.
            var mensagemDesconto = documento.Mensagens.FirstOrDefault(c => c.TipoEnum == TipoMensagemEnum.Desconto);
            if (mensagemDesconto == null)
                return;

            registroDetalhe1.CodigoDoDesconto = mensagemDesconto.CodigoInstrucao;
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
        }

        /// <summary>
        /// A protest message aimed at the remittance takes precedence; only when there is none does
        /// the write-off and return code on the document come into play.
        /// </summary>
        private void PreencherProtestoDevolucao(BancoCaixaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                {
                    DestinoMensagenEnum.BoletoERemessa,
                    DestinoMensagenEnum.Remessa
                };

            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemProtesto == null)
            {
                // With no protest message and a code other than BaixarDevolver, the days and
                // Instrucao1 stay as initially set.
                if (documento.CodigoBaixaDevolucao !=
                    ((int) CodigoDeBaixaNoRetornoEnum.BaixarDevolver).To<int>()) return;

                // Format "00" pads to at least two digits, so 5 days becomes "05"; instruction
                // "02" marks write-off and return.
                registroDetalhe1.DiasBaixaDevolucaoProtesto = documento.DiasParaBaixaDevolucao.ToString("00");
                registroDetalhe1.Instrucao1 = "02";
                return;
            }
            
            // The protest case writes the message's days into the same field and uses instruction
            // "01".
            registroDetalhe1.DiasBaixaDevolucaoProtesto = mensagemProtesto.DiasAplicar.ToString("00");
            registroDetalhe1.Instrucao1 = "01";
        }

        private void PreencherJuros(BancoCaixaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemJuros = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            const string semCobrancaJurosMora = "5";
            // A missing interest message, or one whose amount (or percentage, for a percentage
            // instruction) is zero or less, sends code "5" and leaves the interest date and daily
            // amount as they were.
            if (mensagemJuros == null ||
                (mensagemJuros.CodigoInstrucao.To<int>() ==
                 ((int) TipoJurosPorAtrasoEnum.ValorPorDia).To<int>()
                    ? mensagemJuros.Valor
                    : mensagemJuros.Percentual) <= 0)
            {
                registroDetalhe1.CodigoJuros = semCobrancaJurosMora;
            }
            else
            {
                const string codigoPercentual = "3";
                const string codigoValorDia = "1";

                // A message whose instruction code equals ValorPorDia sends code "1" with its
                // Valor; any other instruction code sends "3" with its Percentual, for example a 2
                // percent message gives code "3" and 2.
                registroDetalhe1.CodigoJuros =
                    mensagemJuros.CodigoInstrucao.To<int>() ==
                    ((int) TipoJurosPorAtrasoEnum.ValorPorDia).To<int>()
                        ? codigoValorDia
                        : codigoPercentual;
                registroDetalhe1.ValorJurosDia =
                    mensagemJuros.CodigoInstrucao.To<int>() ==
                    ((int) TipoJurosPorAtrasoEnum.ValorPorDia).To<int>()
                        ? mensagemJuros.Valor
                        : mensagemJuros.Percentual;
                // The interest start date is only written in this branch, as day, month and
                // two-digit year.
                registroDetalhe1.DataDeJuros = mensagemJuros.Data.ToString("ddMMyy");
            }
        }

        /// <summary>
        /// Nothing is written when there is no guarantor or the guarantor has no name.
        /// </summary>
        private void PreencherSacadorAvalista(BancoCaixaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            //esse campo não é informado pelo cliente então não preenche
            if (documento.SacadorAvalista?.Nome == null) return;

            // The guarantor's document, with symbols removed, is left-padded with zeros to fifteen
            // characters; a missing or blank document becomes fifteen zeros.
            var valorSacadorNomeAvalista = $"{(string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0'))}";
            // The name is appended directly after the fifteen characters with no separator, so the
            // record field receives document and name as one string.
            valorSacadorNomeAvalista += $"{documento.SacadorAvalista?.Nome ?? " "}";

            // The combined string is uppercased, stripped of accents and symbols before being
            // stored.
            registroDetalhe1.SacadorAvalista = valorSacadorNomeAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Joins address type, street, number and complement with a space, ", " and " - " as
            // separators, each part uppercased and stripped of accents and symbols.
            var endereco = $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}{" "}"
                           + $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}"
                           + $"{", "}"
                           + $"{documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}"
                           + $"{" - "}"
                           + $"{documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            // Trimming removes spaces left at either end when the address type or complement is
            // empty.
            endereco = endereco.Trim().TrimStart();
            return endereco;
        }

        private void PreencherMulta(BancoCaixaCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemMulta = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            // Without a fine message aimed at the remittance, the fine value and date keep their
            // defaults.
            if (mensagemMulta == null) return;

            // The fine uses the message's Valor and its date formatted as day, month and two-digit
            // year.
            registroDetalhe1.ValorDaMulta = mensagemMulta.Valor;
            registroDetalhe1.DataDaMulta = mensagemMulta.Data.ToString("ddMMyy");
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        private BancoCaixaCob400Trailer ObterTrailer()
        {
            var trailer = new BancoCaixaCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailer;
        }

        private BancoCaixaCob400Header ObterRegistroHeaderArquivo()
        {
            BancoCaixaCob400Header headerArquivo;
            headerArquivo = new BancoCaixaCob400Header
            {
                Banco = "104",
                Operacao = Arquivos.EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "CAIXA ECONOMICA FEDERAL".EmMaiusculo().Split(' ')[Zero],
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[Zero]
            };
            // On a six digit agreement the header keeps the code with spaces and symbols removed
            // and no layout version.
            if (!_ehConvenio7Posicoes)
                return headerArquivo;

            // On a seven digit agreement the header keeps only the digits of the code and declares
            // layout version "007".
            headerArquivo.Convenio = ContaCorrenteCobranca.CodigoConvenio?.RetornaSomenteNumeros();
            headerArquivo.VersaoDoLayout = "007";
            return headerArquivo;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment makes the first call return 1, so the header, which is built first, is
            // record 1.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(Bancos.EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1"; any other registration type falls through to "0".
            switch (cendenteTipoDeInscricao)
            {
                case Bancos.EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case Bancos.EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            return "0";
        }
    }
}
