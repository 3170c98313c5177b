/*
 * Builds a CNAB 400 remittance file for Bradesco collection. CrieListaDeRegistros emits a header
 * first. For each charge document of ContaCorrenteCobranca it then emits a detail-1 record, plus a
 * detail-2 record when one is needed, and it ends with a trailer. CrieEngineDeGeracaoDoArquivo
 * supplies the FileHelpers engine that writes those objects as lines. Every record takes its
 * sequence number from one private counter when it is built, so the build order fixes the
 * numbering. Detail values come from the document's messages aimed at the remittance and from the
 * cedente account, which per-document agency and account override when the slip's cedente differs.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400QUA.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400QUA
{
    public class RemessaBancoBradescoCob400Quatar : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Name of the document custom field whose value, when present on the first document,
        /// replaces the company name in the header. Both sides are upper-cased before comparing, so
        /// the match ignores case.
        /// </summary>
        private const string CampoCedenteRemessa = "CedenteRemessa";

        /// <summary>
        /// Running record counter shared by header, details and trailer. It starts at 0 and nothing
        /// in this class resets it, so building the list twice on one instance keeps counting from
        /// where the first build stopped.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Quatar()
        {
            LayoutBancario = new BancoBradescoCob400LayoutQuatar();
        }

        /// <summary>
        /// The list from CrieListaDeRegistros must hold only instances of these four record types,
        /// because the engine writes each object by its type.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBradescoCob400HeaderQuatar), typeof(BancoBradescoCob400Detalhe1Quatar)
                , typeof(BancoBradescoCob400Detalhe2Quatar), typeof(BancoBradescoCob400TrailerQuatar));
        }

        /// <summary>
        /// Order matters for numbering. With two documents where only the first needs a detail-2,
        /// the sequence numbers are header 1, detail-1 2, detail-2 3, detail-1 4, trailer 5.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        /// <summary>
        /// Rewrites the file in place after generation. It expects every line to be non-empty,
        /// since the first character is read. Every line starting with '1' must be at least 444
        /// characters long, otherwise Substring throws.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var linhas = File.ReadAllLines(caminhoENomeDoArquivo);
            var retorno = new List<string>();
            foreach (var linha in linhas)
            {
                var b = linha[0];
                var ehDetalhe1 = '1' == b;
                var linhaEditada = linha;
                if (!ehDetalhe1)
                {
                    retorno.Add(linhaEditada);
                }
                else
                {
                    // Looks at the 44 characters from column 400 (zero-based) onward. If they hold
                    // only spaces, the line is cut back to the standard 400 columns. Any other
                    // line is written back unchanged.
                    var campoNaoPossuiInfo = linhaEditada.Substring(400, 44).Trim();
                    if (string.IsNullOrEmpty(campoNaoPossuiInfo))
                    {
                        linhaEditada = linhaEditada.Substring(0, 400);
                    }

                    retorno.Add(linhaEditada);
                }
            }

            File.WriteAllLines(caminhoENomeDoArquivo, retorno);
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        /// <summary>
        /// Detail-1 is always added before its optional detail-2, so the pair gets consecutive
        /// sequence numbers.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null when there is neither a second discount nor a fine, interest, protest or
        /// other message aimed at the remittance. In that case no sequential number is consumed.
        /// </summary>
        private BancoBradescoCob400Detalhe2Quatar ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            //Sempre o segundo
            var descontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                   .Skip(1).ToList();

            // The list holds Multa, Juros, Protesto and Outras, so each lookup below can find its
            // message, and Outras fills Mensagem4.
            var instrucoes = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            if (!descontos.Any() && !instrucoes.Any()) return null;

            // The sequence number is taken only after the early return above, so records without a
            // detail-2 leave no gap in the numbering.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Quatar
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var desconto2 = descontos.FirstOrDefault();

            if (desconto2 != null)
            {
                registroDetalhe2.DataDesconto2 = desconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += desconto2.Valor;
            }

            var desconto3 = descontos.Skip(1).FirstOrDefault();
            if (desconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = desconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = desconto3.Valor;
            }

            var multa = instrucoes.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.RemoverAcentos().EmMaiusculo()
                    .RemoverTagHtml();
            }

            var juros = instrucoes.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.RemoverAcentos().EmMaiusculo()
                    .RemoverTagHtml();
            }

            var protesto = instrucoes.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.RemoverAcentos().EmMaiusculo()
                    .RemoverTagHtml();
            }

            var outras = instrucoes.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (outras != null)
            {
                registroDetalhe2.Mensagem4 = outras.Descricao.RemoverAcentos().EmMaiusculo()
                    .RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Split('-')[0] keeps the part before the check digit, so agency "1234-5" is written
            // as "1234". The account number on the next line is split the same way.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Must run after the account fields above, because it overwrites them for slips whose
            // cedente differs.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Runs only when the slip's cedente differs and an agency is given on the document. The
        /// account is replaced only when ContaCedente is non-blank. The check digit is replaced
        /// only when ContaCedente contains a '-'; otherwise the account digit set earlier is kept.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento,
            BancoBradescoCob400Detalhe2Quatar registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            var contaCorrenteSemDigito = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = (contaCorrenteSemDigito[0]);

            if (contaCorrenteSemDigito.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = (contaCorrenteSemDigito[1]);
            }
        }

        /// <summary>
        /// Initializer members are evaluated in order, so SequencialArquivo takes the next counter
        /// value while this object is built. The Preencher calls that follow overwrite several
        /// initializer values: the discount date and value, ValorJurosDia, and Instrucao1 and
        /// Instrucao2.
        /// </summary>
        private BancoBradescoCob400Detalhe1Quatar ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Quatar
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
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
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
            };

            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);
            PreencherChaveNfeSeNecessaio(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherChaveNfeSeNecessaio(BancoBradescoCob400Detalhe1Quatar registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first invoice is consulted, and its key is copied only when it is not null
            // or empty.
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal != null && !string.IsNullOrEmpty(notaFiscal.Chave)) registroDetalhe1.ChaveNfe = notaFiscal.Chave;
        }

        /// <summary>
        /// Sends "0" only for action "01" when the bank issues the slip or generates the number.
        /// For any other action, such as "02", the document's own number is sent with symbols
        /// removed, even when the bank generates it.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            var bancoGeraNumero = documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero;
            return bancoGeraNumero && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? 0.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Takes the first discount message aimed at the remittance; later ones belong to detail-2.
        /// With no such message, the date and value set in the initializer stay.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Quatar registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var desconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto1 == null) return;

            // The per-day bonus field is filled only when the account enables per-day discounts
            // and the message's instruction code equals the per-calendar-day discount code. The
            // value is formatted with two decimals before symbols are removed.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                desconto1.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto1.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = desconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto1.Valor;
        }

        /// <summary>
        /// A protest message replaces the document's instruction codes: Instrucao1 becomes "06" and
        /// Instrucao2 the days as at least two digits, so 5 days gives "05".
        /// </summary>
        private void PreencherProtesto(BancoBradescoCob400Detalhe1Quatar registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null) return;
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        /// <summary>
        /// When an interest message exists, its value replaces JurosPorDia set in the initializer.
        /// </summary>
        private void PreencherJuros(BancoBradescoCob400Detalhe1Quatar registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros == null) return;
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        /// <summary>
        /// Skipped when there is no guarantor or it has no name. The field is the CNPJ/CPF padded
        /// to 15 digits followed directly by the name. An 11-digit CPF gets four leading zeros, and
        /// a blank document number becomes fifteen zeros.
        /// </summary>
        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Quatar registroDetalhe1, DocumentoCobranca documento)
        {
            if (documento.SacadorAvalista?.Nome == null) return;

            var cnjoCpf = string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? 0.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            cnjoCpf += documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistaEComplemento = cnjoCpf.EmMaiusculo()
                                                                .RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// The separators are always added, even when a part is empty or null. For example, type
        /// "Rua", street "Flores", number "10", empty complement and district "Centro" give "RUA
        /// FLORES, 10 - ,CENTRO".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = new[]
            {
                documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ",",
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            };

            var endereco = string.Concat(enderecoCompleto).Trim();
            endereco = endereco.TrimStart();
            return endereco;
        }

        /// <summary>
        /// With no fine message, the method returns early and leaves the fine fields untouched.
        /// Otherwise CodigoMulta is "2" when the percentage is above zero and "0" when it is zero,
        /// so 2% gives "2".
        /// </summary>
        private void PreencherMulta(BancoBradescoCob400Detalhe1Quatar registroDetalhe1, DocumentoCobranca documento)
        {
            const string COM_MULTA = "2";

            var multa = 0.ToString();
            var tipo = COM_MULTA;

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var multaMensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multaMensagem == null) return;
            registroDetalhe1.PercentualMulta = multaMensagem.Percentual;
            registroDetalhe1.CodigoMulta = multaMensagem.Percentual > 0 ? tipo : multa;
        }

        /// <summary>
        /// Builds "0" + carteira (3 digits) + agência (5) + conta (7) + digit. For example,
        /// carteira "9", agency "123-4", account "4567" and digit "8" give "0009001230004567" +
        /// "8". The account taken from the slip is padded to seven digits but not stripped of symbols.
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');

            var digitoVerificadorDaConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // The overrides here differ from detail-2. The agency and account are each replaced
            // independently of the other. When an account is given without a '-', the check digit
            // becomes empty rather than keeping the account's digit.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente)
                    ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                    : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaCorrenteSemDigito = documento.ContaCedente.Split('-');

                    digitoVerificadorDaConta = string.Empty;
                    conta = (contaCorrenteSemDigito[0]).PadLeft(7, '0');
                    
                    if (contaCorrenteSemDigito.Length > 1)
                    {
                        digitoVerificadorDaConta = (contaCorrenteSemDigito[1]);
                    }
                }
            }

            string id = "0" + carteira + agencia + conta + digitoVerificadorDaConta;
            return id;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Because it is built last, the trailer's sequence number equals the total number of
        /// records, including the trailer itself.
        /// </summary>
        private BancoBradescoCob400TrailerQuatar ObterTrailer()
        {
            var trailler = new BancoBradescoCob400TrailerQuatar
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailler;
        }

        /// <summary>
        /// Must be called first so the header gets sequence number 1. DataGeracao is the current
        /// local date.
        /// </summary>
        private BancoBradescoCob400HeaderQuatar ObterRegistroHeaderArquivo()
        {
            var headerQua = new BancoBradescoCob400HeaderQuatar
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

            // Only the first document's custom fields are searched. With no documents, or no field
            // named CedenteRemessa, or a null value, the cedente name set above is kept.
            var contaCorrenteCobranca = ContaCorrenteCobranca.DocumentosCobranca
                .FirstOrDefault();

            var cedenteRemessa = contaCorrenteCobranca?.MeusCampos
                .FirstOrDefault(x => x.Nome.EmMaiusculo() == CampoCedenteRemessa.EmMaiusculo());

            headerQua.NomeDaEmpresa = cedenteRemessa?.Valor?.ToString() ?? headerQua.NomeDaEmpresa;

            return headerQua;
        }

        /// <summary>
        /// Pre-increment returns the counter's new value, so the first call yields 1.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = ++SequencialRegistroArquivo;
            return sequencial;
        }

        /// <summary>
        /// Maps CNPJ to "2" and CPF to "1". Any other inscription type yields "0", which the caller
        /// converts to an int.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";

            }
            return "0";
        }
    }
}
