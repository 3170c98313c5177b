/*
 * Builds a CNAB 400 collection remittance file for bank code 329 from the documents of
 * ContaCorrenteCobranca and then fixes the width of the written lines. CrieListaDeRegistros
 * assembles records in file order: one header, then for each document a first detail record and an
 * optional second detail record, then a trailer. The FileHelpers engine from
 * CrieEngineDeGeracaoDoArquivo writes that list. Every record takes its sequence number from one
 * shared instance counter, so the numbers follow the order in which records are built.
 * CorrigirArquivosQuandoNecessario runs on the file once it has been written and rewrites every
 * line to a fixed width.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoQISociedade.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoQISociedade.Cnab400
{
    public class RemessaBancoQiSociedadeCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Returned as the text "0" by ObterNossoNumero when the bank assigns the nosso número
        /// itself.
        /// </summary>
        private const int ZERO = 0;

        #region Construtores

        public RemessaBancoQiSociedadeCob400()
        {
            LayoutBancario = new BancoQiSociedadeCob400Layout();
        }

        /// <summary>
        /// Running record counter shared by the header, the detail records and the trailer.
        /// ObterSequencialRegistroNoArquivo increments it before returning it, so the first record
        /// built gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        #endregion Construtores

        #region Sobrescritas de métodos

        /// <summary>
        ///     Este método cria o engine ele indica que classe vai ser usado e a ordem dos campos. assim formando as linhas
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can write objects of these four record types, which are the only types
            // CrieListaDeRegistros puts in the list.
            return new MultiRecordEngine(
              typeof(BancoQiSociedadeCob400Header),
              typeof(BancoQiSociedadeCob400Detalhe1),
              typeof(BancoQiSociedadeCob400Detalhe2),
              typeof(BancoQiSociedadeCob400Trailer)
          );
        }

        /// <summary>
        /// The order of the three calls fixes both the order of the lines and their sequence
        /// numbers. Example: two documents, the first with a second detail and the second without,
        /// are numbered header 1, detail 2, detail 3, detail 4, trailer 5.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
                var listaDeRegistros = new List<object>();
                AdicioneHeader(listaDeRegistros);
                AdicioneRegistros(listaDeRegistros);
                AdicioneTrailler(listaDeRegistros);
                return listaDeRegistros;
        }

        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            // All lines are read into memory and the file is overwritten in place with the
            // rewritten lines.
            string[] linhas = File.ReadAllLines(caminhoENomeDoArquivo);
            var novasLinhas = new List<string>();

            // The flag is true when at least one trimmed line is longer than 400 characters, and
            // that one check decides the width used for the whole file.
            var temMenosCaracteres = linhas.Any(linha => linha.Trim().Length > 400);

            foreach (var linha in linhas)
            {
                var novaLinha = linha;
                // When the flag is set, every line is right-padded with spaces to 444 characters,
                // so a line of 400 gains 44 spaces. When it is not set, every line is cut to its
                // first 400 characters.
                if (temMenosCaracteres)
                {
                    novaLinha = novaLinha.PadRight(444, ' ');
                    novasLinhas.Add(novaLinha);
                }
                else
                {
                    novaLinha = novaLinha.Substring(0, 400);
                    novasLinhas.Add(novaLinha);
                }
            }

            File.WriteAllLines(caminhoENomeDoArquivo, novasLinhas);
        }

        #endregion Sobrescritas de métodos

        #region Métodos de criaçao da lista de registros para o arquivo

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Each document contributes its first detail record followed directly by its own
            // second detail record, if it has one, so a document's records stay next to each
            // other.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                // A null second detail adds no line. Because the null is returned before the
                // counter is touched, it leaves no gap in the numbering.
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoQiSociedadeCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Only these four message types fill the text lines of the second detail record.
            // Discounts are handled apart from them, through mensagenDescontos.
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum> {
                TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras
            };

            // A message counts only when its destination includes the remittance file. Messages
            // meant only for the printed slip are ignored.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
              DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };
            // The first discount message goes into the first detail row (PreencherDesconto1), so
            // Skip(1) leaves only the second and third discounts for this row. A slip with only
            // one discount and no fine, interest, protest or other message gets no second row.
            var mensagenDescontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            var mensagensUteis = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (!mensagenDescontos.Any() && !mensagensUteis.Any())
                return null;

            // The sequence number is taken only after the null check above, so it is consumed only
            // when the record will really be written.
            var registroDetalhe2 = new BancoQiSociedadeCob400Detalhe2 { SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString() };

            // After Skip(1), the first element here is the document's second discount overall, and
            // it fills the Desconto2 fields. The next one fills Desconto3, and any further
            // discounts are not used.
            var primeiraMensagemDesconto = mensagenDescontos.FirstOrDefault();
            if (primeiraMensagemDesconto != null)
            {
                registroDetalhe2.DataDesconto2 = primeiraMensagemDesconto.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += primeiraMensagemDesconto.Valor;
            }
            var segundaMensagenDesconto = mensagenDescontos.Skip(1).FirstOrDefault();

            if (segundaMensagenDesconto != null)
            {
                registroDetalhe2.DataDesconto3 = segundaMensagenDesconto.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = segundaMensagenDesconto.Valor;
            }

            // Each message line takes the first message of one type: Mensagem1 takes fine,
            // Mensagem2 interest, Mensagem3 protest and Mensagem4 the others. Each text has its
            // accents removed, is put in upper case and has its HTML tags stripped.
            var mensagemMutlas  = mensagensUteis.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            if(mensagemMutlas != null)
            {
                registroDetalhe2.Mensagem1 = mensagemMutlas.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml();
            }

            var mensagemJuros = mensagensUteis.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemJuros != null)
            {
                registroDetalhe2.Mensagem2 = mensagemJuros.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml();
            }

            var mensagemProtestos  = mensagensUteis.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if(mensagemProtestos != null)
            {
                registroDetalhe2.Mensagem3 = mensagemProtestos.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml();
            }
            var mensagemOutras  = mensagensUteis.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if(mensagemOutras != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutras.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero                       = documento.NossoNumero.RemovaSimbolos();
            // The agency and the account keep only the part before the first hyphen. For example,
            // "1234-5" becomes "1234". The account digit comes from its own field instead.
            registroDetalhe2.Agencia                           = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira                    = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente                     = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito               = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            // Runs last so that, for documents whose cedente differs, it can overwrite the agency,
            // account and digit set just above.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);
            return registroDetalhe2;
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoQiSociedadeCob400Detalhe2 registroDetalhe2)
        {
            // Nothing changes unless the document is flagged as having a different cedente and
            // also has an agency of its own.
            if(!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia                       = documento.AgenciaCedente.Split('-')[0];
            // With an agency but no account, only the agency is replaced and the account fields
            // from the collection account are kept.
            if(string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            string[] contaDigito = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente                 = contaDigito[0];

            // When the document's account has no hyphen, ContaCorrenteDigito keeps the collection
            // account's digit. For example, "987" sets the account to "987" and leaves the digit
            // as it was.
            if (contaDigito.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito       = contaDigito[1];
            }
        }

        private BancoQiSociedadeCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The initializer sets defaults from the document's own fields. The Preencher calls
            // below then overwrite several of them from messages: the discount date and value, the
            // interest per day and both instruction codes.
            var registroDetalhe1 = new BancoQiSociedadeCob400Detalhe1
                                      {
                                          IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                                          CodigoDoBanco                 = "329",
                                          Aceite                        = documento.Aceito,
                                          EmitenteBoleto                = documento.BancoEmiteBoleto ? "1" : "2",
                                          CodigoOcorrencia              = ContaCorrenteCobranca.AcaoRemessa,
                                          Instrucao1                    = documento.CodigoInstrucao1,
                                          Instrucao2                    = documento.CodigoInstrucao2,
                                          SeuNumero                     = documento.NumeroControle,
                                          NossoNumero                   = ObterNossoNumero(documento),
                                          DataEmissao                   = documento.DataDocumento,
                                          DataVencimento                = documento.DataVencimento,
                                          NumeroDoDocumento             = documento.NumeroDocumento.RemoveCharacter("_"," "),
                                          ValorDoTitulo                 = documento.ValorDocumento,
                                          TipoInscricaoPagador          = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                                          InscricaoPagador              = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                                          NomePagador                   = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                          Endereco                      = ObterEnderecoCompletoSacado(documento),
                                          Cep                           = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                                          DataLimiteDesconto            = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                                          ValorDesconto                 = documento.ValorDesconto,
                                          Especie                       = documento.TipoDocumento,
                                          SequencialArquivo             = ObterSequencialRegistroNoArquivo().ToString(),
                                          ValorJurosDia                 = documento.JurosPorDia,
                                          ValorAbatimento               = documento.ValorAbatimento
                                      };

            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);
            PreencherChaveNfeSeNecessaio(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        private void PreencherChaveNfeSeNecessaio(BancoQiSociedadeCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first fiscal note is looked at, and its key is set only when it is not
            // empty.
            INotaFiscal notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal != null && !string.IsNullOrEmpty(notaFiscal.Chave))
                registroDetalhe1.ChaveNfe = notaFiscal.Chave;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Sends "0" only when the action code is "01" and either the bank emits the slip or
            // the bank generates the number. In every other case the document's own number is sent
            // with its symbols removed.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? ZERO.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoQiSociedadeCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                       {
                                           DestinoMensagenEnum.BoletoERemessa,
                                           DestinoMensagenEnum.Remessa
                                       };

            // Picks the first discount message bound for the remittance file.
            // ObterRegistroDetalhe2 skips this same message and starts from the second one.
            var mensagemDescontoPrimeiroDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            
            if (mensagemDescontoPrimeiroDesconto == null)
                return;
            
            // The per-day bonus is filled only when the collection account allows discount per day
            // of early payment and the message's instruction code equals
            // DescontoValorPorDiaCorrido. The value is formatted with two decimals as N2 and then
            // passed through RemovaSimbolos.
            if(ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemDescontoPrimeiroDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDescontoPrimeiroDesconto.Valor.ToString("N2").RemovaSimbolos();
            }
            
            // These two assignments replace the defaults set from documento.ValorDesconto in the
            // initializer whenever a discount message exists.
            registroDetalhe1.DataLimiteDesconto = mensagemDescontoPrimeiroDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDescontoPrimeiroDesconto.Valor;
        }

        private void PreencherProtesto(BancoQiSociedadeCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                       {
                                           DestinoMensagenEnum.BoletoERemessa,
                                           DestinoMensagenEnum.Remessa
                                       };

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (protesto == null)
                return;

            // A protest message replaces both instruction codes from the document. Instrucao1
            // becomes "06" and Instrucao2 becomes the days padded to two digits, so 5 days gives
            // "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoQiSociedadeCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                                       {
                                           DestinoMensagenEnum.BoletoERemessa,
                                           DestinoMensagenEnum.Remessa
                                       };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null)
                return;

            // Replaces the JurosPorDia value set in the initializer with the value of the first
            // interest message.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private void PreencherSacadorAvalista(BancoQiSociedadeCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a guarantor name, the field keeps its default.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            string documultento        = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim();
            // The guarantor document has its symbols removed and is left-padded with zeros to 15
            // characters. An empty or missing document becomes fifteen zeros. The name is appended
            // straight after it, with no separator.
            string zeroOuSeuDocumento  = String.IsNullOrEmpty(documultento) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            string siuEseuDocumento    = zeroOuSeuDocumento + documento.SacadorAvalista?.Nome?.RemoverAcentos()?.EmMaiusculo();
            registroDetalhe1.SacadorAvalistaEComplemento = siuEseuDocumento.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // string.Concat treats null entries as empty text, so a missing part drops its value
            // but keeps the separators around it. With no complement, for example, the result
            // still holds " - ," between the number and the district.
            var enderecoCompleto = new string[] {
              documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              " ",
              documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              ", ",
              documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              " - ",
              documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              ",",
              documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            // The trim removes leading and trailing blanks left when the first or last parts are
            // missing.
            return string.Concat(enderecoCompleto).Trim().TrimStart();
        }

        private void PreencherMulta(BancoQiSociedadeCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Code "0" means no fine and "2" means the fine is a percentage, so a message with
            // Percentual 0 sends code "0".
            string semMulta = 0.ToString();
            string comMulta = "2";


            var destinoMensagenm = new List<DestinoMensagenEnum>
                                       {
                                           DestinoMensagenEnum.BoletoERemessa,
                                           DestinoMensagenEnum.Remessa
                                       };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            // When the document has no fine message, both fine fields keep their defaults.
            if (multa == null)
                return;
            registroDetalhe1.PercentualMulta = multa.Percentual;
            registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? comMulta : semMulta;
        }

        /// <summary>
        /// Builds a fixed layout: "0" + carteira (3) + agência (5) + conta (7) + digit. Example:
        /// carteira "9", agência "1234-5", conta "12345" and digit "6" give "0" + "009" + "01234" +
        /// "0012345" + "6" = "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];

            agencia = agencia.PadLeft(5, '0');

            var carteira        = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta           = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoConta     = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            if (documento.CendenteDifBoleto)
            {
                // An agency from the document replaces the account's agency and is still padded to
                // 5 digits.
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente)  ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

                if(!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    // An account from the document is used without left padding. Its digit is
                    // cleared first and then set from the text after the first hyphen, so "987"
                    // gives account "987" and an empty digit. In
                    // PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto, by contrast, the same
                    // input keeps the account digit.
                    string[] contaDigitoCedente = documento.ContaCedente.Split('-');
                    digitoConta = string.Empty;
                    conta       = contaDigitoCedente[0];

                    if (contaDigitoCedente.Length > 1)
                    {
                        digitoConta     = contaDigitoCedente[1];
                    }

                }
            }
            
            var identificacaoDoBoletoNoBanco = "0" + carteira + agencia + conta + digitoConta;

            return identificacaoDoBoletoNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailer = ObterTrailer();
            listaDeRegistros.Add(registroTrailer);
        }

        private BancoQiSociedadeCob400Trailer ObterTrailer()
        {
            var trailer = new BancoQiSociedadeCob400Trailer
            {

            };

            // Built after every detail record, so its sequence number equals the total count of
            // records, header included.
            trailer.SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>();
            return trailer;
        }

        private BancoQiSociedadeCob400Header ObterRegistroHeaderArquivo()
        {
            // The header is built first and so takes sequence number 1. Its generation date is the
            // day the file is produced, not the document dates.
            var header = new BancoQiSociedadeCob400Header
            {
                Banco             = "329",
                Operacao          = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa    = "REMESSA",
                LiteralServico    = "COBRANCA",
                TipoDeServico     = "01",
                Convenio          = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao       = DateTime.Today,
                NomeDaEmpresa     = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco       = "QI SCD",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa   = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

            return header;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // The prefix increment changes the shared counter on every call. Each call therefore
            // uses up a number, and the call order decides the numbering.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Maps Cnpj to "2" and Cpf to "1". Any other value falls through to "0", which
            // ObterRegistroDetalhe1 converts to an integer.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            return "0";
        }

        #endregion Métodos de criaçao da lista de registros para o arquivo
    }
}
