/*
 * Builds the records of a 400-column bank collection remittance file and hands them to a
 * FileHelpers MultiRecordEngine set up for four record types: header, detail 1, detail 2 and
 * trailer. The list is built in file order: one header, then for each collection document a detail
 * 1 record and, only when the document has extra discounts or fine, interest or protest messages,
 * a detail 2 record, and finally the trailer. Each record takes its sequence number from one
 * shared counter that starts at 0 on a new instance and goes up by one for each record built. For
 * this reason records must be created in exactly the order they are written.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400UNI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Bancos;
    using FileHelpers;
    using Infra.Arquivos.Arquivos;
    using Infra.Arquivos.Bancos;
    using Tipos.Extensoes;
    using Registros;

    /// <summary>
    /// Monta o arquivo usando layout 400 do Banco Bradesco.
    /// </summary>
    public class RemessaBancoBradescoCob400Uni : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Constant holding zero.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Primeiro registro do arquivo é o Identificador do registro header = 0.
        /// Todos devem terminar com o registro Trailler enumerado em seguida.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <summary>
        /// Cria a  instancia da classe que monta o arquivo de remessa.
        /// </summary>
        public RemessaBancoBradescoCob400Uni()
        {
            // Sets the inherited layout object that this remittance generator uses.
            LayoutBancario = new BancoBradescoCob400LayoutUni();
        }

        /// <inheritdoc />
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoBradescoCob400HeaderUni), typeof(BancoBradescoCob400Detalhe1Uni), typeof(BancoBradescoCob400Detalhe2Uni), typeof(BancoBradescoCob400TrailerUni));

        /// <inheritdoc />
        protected override IEnumerable CrieListaDeRegistros()
        {
            // The calls below must keep this order, because each record takes the next sequence
            // number when it is built. For example, with two documents where only the first has a
            // detail 2: header 1, detail 1 is 2, detail 2 is 3, the next detail 1 is 4, trailer 5.
            List<object> listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoBradescoCob400HeaderUni registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The first detail record of a document is always added. The second is added only when
            // ObterRegistroDetalhe2 returns an object.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                BancoBradescoCob400Detalhe1Uni registro1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registro1);

                BancoBradescoCob400Detalhe2Uni registro2 = ObterRegistroDetalhe2(documento);
                if (registro2 != null)
                    listaDeRegistros.Add(registro2);
            }
        }

        /// <summary>
        /// Only messages whose destination is Remessa or BoletoERemessa count here. The first such
        /// discount message is used by PreencherDesconto1 on detail 1, so it is skipped here. The
        /// second and third discounts become discounts 2 and 3, and any after the third are
        /// ignored.
        /// </summary>
        private BancoBradescoCob400Detalhe2Uni ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto };
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            List<IMensagem> mensagensDescontoComDestinoAoRemessa2 = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            List<IMensagem> mensagensDestinoAoRemessaRegistroDetalhe2 = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // Returning null before the record is built means no sequence number is used up. This
            // keeps the numbering with no gaps.
            if (!mensagensDescontoComDestinoAoRemessa2.Any() && !mensagensDestinoAoRemessaRegistroDetalhe2.Any())
                return null;

            BancoBradescoCob400Detalhe2Uni detalhe2 = new BancoBradescoCob400Detalhe2Uni()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            IMensagem mensagemDesconto2 = mensagensDescontoComDestinoAoRemessa2.FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                // The ddMMyy format gives six digits: day, month and the two-digit year.
                detalhe2.DataDesconto2 = mensagemDesconto2.Data.ToString("ddMMyy");
                detalhe2.ValorDesconto2 += mensagemDesconto2.Valor;
            }

            IMensagem mensagemDesconto3 = mensagensDescontoComDestinoAoRemessa2.Skip(1).FirstOrDefault();
            if (mensagemDesconto3 != null)
            {
                detalhe2.DataDesconto3 = mensagemDesconto3.Data.ToString("ddMMyy");
                detalhe2.ValorDesconto3 = mensagemDesconto3.Valor;
            }

            // Only the first message of each type is used. Its description goes in upper case into
            // text slots 1 (fine), 2 (interest) and 3 (protest).
            IMensagem mensagemMulta = mensagensDestinoAoRemessaRegistroDetalhe2.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
                detalhe2.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo();

            IMensagem mensagemJuros = mensagensDestinoAoRemessaRegistroDetalhe2.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
                detalhe2.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo();

            IMensagem mensagemProtesto = mensagensDestinoAoRemessaRegistroDetalhe2.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
                detalhe2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo();

            detalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Keeps the part before the first hyphen. For example, "1234-5" gives "1234", and a
            // value with no hyphen is kept whole. The account number on the next lines is split
            // the same way.
            detalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            detalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            detalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            detalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            return detalhe2;
        } 

		private BancoBradescoCob400Detalhe1Uni ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Several fields set here are later overwritten by the Preencher methods below. These
            // are DataLimiteDesconto and ValorDesconto (discount message), ValorJurosDia (interest
            // message) and Instrucao1/Instrucao2 (protest message). Leave the calls after the
            // initializer so message values win.
            BancoBradescoCob400Detalhe1Uni registroDetalhe1 = new BancoBradescoCob400Detalhe1Uni
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(),
                Aceite = documento.Aceito,
                EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : string.Empty,
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                CodigoDoBanco  = "084"
            };

            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Returns "0" only when the remittance action is "01" and either the bank issues the slip
        /// or the bank generates the number. For example, bank issues and action "01" gives "0",
        /// while the same document with action "02" sends its own number after stripping symbols.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return !(!documento.BancoEmiteBoleto && !documento.BancoGeraNossoNumero || !(ContaCorrenteCobranca.AcaoRemessa == "01")) ? 0.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Uni registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem mensagemDesconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagemDesconto1 == null)
                return;

            // Both the account flag and the message's instruction code must match the per-day
            // discount code, compared as integers. The value is formatted with two decimals using
            // the current culture, and then its symbols are stripped.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemDesconto1.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDesconto1.Valor.ToString("N2").RemovaSimbolos();
            }

            // The first discount message overrides both the deadline and the value set from the
            // document in the initializer.
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto1.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Uni registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto == null)
                return;

            registroDetalhe1.Instrucao1 = "06"; // 06 - Código para instrução de protesto, no Layout consta que somente o campo Instrução 1
            // The format "00" pads to at least two digits. So 5 days gives "05", and 120 gives
            // "120", which is not cut down.
            registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00"); // Os dias para o protesto ser realizado ficam na instrução 2
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Uni registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros == null)
                return;

            // Replaces the document's daily interest set in the initializer with the value from
            // the message.
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Uni registroDetalhe1, DocumentoCobranca documento)
        {
            // No guarantor data is written unless the guarantor and its name are both present.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The field is a 15-character, zero-padded tax number followed by the name. For
            // example, "12345678901" becomes "000012345678901" plus the name. A missing or blank
            // number becomes fifteen zeros, and a number longer than 15 is not cut.
            registroDetalhe1.SacadorAvalistaEComplemento = (string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim()) ?
                                                       0.ToString().PadLeft(15, '0') :
                                                       documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0')) +
                                                   (documento.SacadorAvalista?.Nome ?? " ");
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Pieces are joined as type, street, ", ", number, " - ", complement, "," and
            // district. Empty pieces still leave their separators, so an empty complement yields
            // "... 10 - ,DISTRICT".
            string enderecoCompleto =
                documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " " +
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + ", " +
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " - " +
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + "," +
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            // Trim only removes outer whitespace, so a trailing comma from an empty district
            // stays.
            return enderecoCompleto.Trim().TrimStart();
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Uni registroDetalhe1, DocumentoCobranca documento)
        {
            string codigoMultNao = 0.ToString();
            string codigoMultSim = "2";

            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem mensagemMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta == null)
                return;

            registroDetalhe1.PercentualMulta = mensagemMulta.Percentual;
            // The percentage is always copied. The code is "2" only when it is above zero, and
            // otherwise it is "0".
            registroDetalhe1.CodigoMulta = mensagemMulta.Percentual > decimal.Zero ? codigoMultSim : codigoMultNao;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco()
        {
            // The agency number is taken before its hyphen, then left-padded with zeros to 5
            // digits.
            string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');

            string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            // When the account number or check digit is null, the null-conditional yields null.
            // The concatenation below then treats it as empty.
            string conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            string digitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // Built as "0", then the 3-digit portfolio, 5-digit agency, 7-digit account and check
            // digit. For example, portfolio "9", agency "123-4", account "45678" and digit "9"
            // give "00090012300456789". PadLeft never shortens longer parts.
            string texto = "0" + carteira + agencia + conta + digitoConta;

            return texto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            BancoBradescoCob400TrailerUni registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoBradescoCob400TrailerUni ObterTrailer()
        {
            // Built last, so its sequence number equals the total number of records in the list,
            // the trailer included.
            BancoBradescoCob400TrailerUni registroTrailer = new BancoBradescoCob400TrailerUni
                                                        {
                                                            SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
                                                        };

            return registroTrailer;
        }

        private BancoBradescoCob400HeaderUni ObterRegistroHeaderArquivo()
        {
            // Built first, so its sequence number is 1. The generation date is the local current
            // date, without a time.
            var registro = new BancoBradescoCob400HeaderUni()
            {
                Banco = "084",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "UNIPRIME",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

            return registro;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment returns the new value, so the first call returns 1.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Maps CPF to "1" and CNPJ to "2", and any other type to "0". The caller converts the
            // result to an integer for the detail record.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1"; // Cpf
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2"; // Cnpj
                default:
                    return "0";
            }
        }
    }
}
