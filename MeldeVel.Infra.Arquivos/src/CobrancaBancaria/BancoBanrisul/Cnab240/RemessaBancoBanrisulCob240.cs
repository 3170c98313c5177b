/*
 * Builds the record list for a Banrisul CNAB 240 collection remittance file, and the FileHelpers
 * engine that writes it. CrieListaDeRegistros adds a file header and then a single batch. For each
 * collection document of the account, the batch holds a P and Q segment pair, with optional
 * change-entry records ahead of it and, on title entry, optional R, Y3, Y4 and Y52 records after
 * it. The list ends with the batch trailer and the file trailer. Three private counters are shared
 * by the builders: the batch number, the file-wide detail sequence stamped on each detail record,
 * and the batch record total read by the batch trailer. Builders bump these counters as they
 * create records, so records must be built in the order they are added, and the trailers must be
 * built last because they count what is already in the list.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanrisul.Cnab240
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Bancos;
    using FileHelpers;
    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanrisul.Cnab240.Registros;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
    using MeldeVel.Infra.Tipos.Extensoes;

    public class RemessaBancoBanrisulCob240 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Remittance action codes compared with ContaCorrenteCobranca.AcaoRemessa: "01" selects
        /// title entry, with the full optional segment set and a zeroed nosso numero when the bank
        /// numbers the title. "06" selects a due date change, which adds the interest and fine
        /// change entries. "01" is also written as the batch header service type.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        private const string AcaoRemessaAlteracaoVencimento = "06";
        /// <summary>
        /// Movement codes that overwrite the account's action code on the extra P, Q and R records
        /// built for interest and fine change entries.
        /// </summary>
        public const string OcorrenciaAlteracaoDeJuros = "12";
        public const string OcorrenciaAlteracaoValorEPercentualDeMulta = "14";

        /// <summary>
        /// File-wide sequence for detail records. ObterSequencialRegistroNoArquivo pre-increments
        /// it for every P, Q, R, Y3, Y4 and Y52, so the headers and trailers never consume a
        /// number.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <summary>
        /// Batch number source. Only ObterHeaderLote draws from it, once per list, so the single
        /// batch gets number 1 on a fresh instance.
        /// </summary>
        private int LoteDeRegistro { get; set; }

        /// <summary>
        /// Running count of batch records. It is raised by the batch header, by each P and Q
        /// (including the change-entry copies), by each non-null R, Y3, Y4 and Y52, and finally by
        /// the batch trailer itself. None of these counters is reset in this class.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        public RemessaBancoBanrisulCob240()
        {
            // Sets the layout object held by the base class for this bank and format.
            this.LayoutBancario = new BancoBanrisulCob240Layout();
        }

        /// <summary>
        /// Hands FileHelpers the record classes whose layouts define the output lines. Every object
        /// this class adds to the list is of one of these types.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBanrisulCob240Header), typeof(BancoBanrisulCob240HeaderLote), typeof(BancoBanrisulCob240SegmentoP), typeof(BancoBanrisulCob240SegmentoQ), typeof(BancoBanrisulCob240SegmentoR), typeof(BancoBanrisulCob240SegmentoS1E2), typeof(BancoBanrisulCob240SegmentoS3), typeof(BancoBanrisulCob240SegmentoY1), typeof(BancoBanrisulCob240SegmentoY4), typeof(BancoBanrisulCob240SegmentoY3), typeof(BancoBanrisulCob240SegmentoY52), typeof(BancoBanrisulCob240SegmentoY53), typeof(BancoBanrisulCob240TrailerLote), typeof(BancoBanrisulCob240Trailer));
        }

        /// <summary>
        /// The order matters: the trailers read the list built by the first two calls, so they must
        /// run last.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            this.AdicioneHeader(listaDeRegistros);
            this.AdicioneRegistros(listaDeRegistros);
            this.AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            // The file header is built without touching TotalRegistroLote, which keeps it out of
            // the batch count.
            var header = this.ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The batch header is built first so its LoteDeServico can be copied onto every detail
            // record of the batch. ObterSegmentoP and ObterSegmentoQ do not set that field
            // themselves.
            var headerLote = this.ObterHeaderLote();
            listaDeRegistros.Add(headerLote);

            // Every document goes into the same single batch.
            foreach (var documento in this.ContaCorrenteCobranca.DocumentosCobranca)
            {
                // Change-of-interest and change-of-fine entries go ahead of the regular P and Q
                // pair of the same document, so their records come first for that title within the
                // batch.
                this.PreencherOcorrenciaAlteracaoJurosEMultaSeNecessario(documento, listaDeRegistros, headerLote.LoteDeServico);

                var segmentoP = this.ObterSegmentoP(documento);
                // ObterSegmentoP has already counted the record and taken a sequence number; only
                // the batch number is filled in here.
                segmentoP.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoP);

                var segmentoQ = this.ObterSegmentoQ(documento);
                segmentoQ.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoQ);

                // Segments R, Y3, Y4 and Y52 are written only for title entry; any other
                // remittance action sends just P and Q, plus the change entries for a due date
                // change.
                if (this.ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo)
                {
                    continue;
                }

                // The order R, Y3, Y4, Y52 is the order the optional records follow each title;
                // each builder returns null when it has nothing to send and then adds nothing to
                // the counters.
                var segmentoDeBoleto = this.ObterSegmentoR(documento, headerLote.LoteDeServico);
                if (segmentoDeBoleto != null)
                {
                    listaDeRegistros.Add(segmentoDeBoleto);
                }

                var segmentoDeEmail = this.ObterSegmentoY3(documento, headerLote.LoteDeServico);
                if (segmentoDeEmail != null)
                {
                    listaDeRegistros.Add(segmentoDeEmail);
                }

                var segmentoQrCodePix = this.ObterSegmentoY4(documento, headerLote.LoteDeServico);
                if (segmentoQrCodePix != null)
                {
                    listaDeRegistros.Add(segmentoQrCodePix);
                }

                var segmentoY52 = this.ObterSegmentoY52(documento, headerLote.LoteDeServico);
                if (segmentoY52 != null)
                {
                    listaDeRegistros.Add(segmentoY52);
                }
            }
        }

        /// <summary>
        /// Runs only when the remittance action is a due date change. A document with both an
        /// interest and a fine message produces two full P and Q pairs, one per change code, each
        /// also counted in the batch totals.
        /// </summary>
        private void PreencherOcorrenciaAlteracaoJurosEMultaSeNecessario(DocumentoCobranca documento, List<object> listaDeRegistros, string loteServico)
        {
            // For any action other than a due date change, nothing is added and no counter moves.
            if (AcaoRemessaAlteracaoVencimento != this.ContaCorrenteCobranca.AcaoRemessa)
            {
                return;
            }

            // Presence is tested on any interest message, whatever its destination. PreencherJuros
            // then reads only a message meant for the remittance, so an interest message meant
            // only for the slip yields a change record carrying interest code "3".
            var mensagemJuros = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Juros);

            if (mensagemJuros != null)
            {
                // ObterSegmentoP builds a complete P record, with its own sequence number and
                // count. Because the action here is not title entry, the real nosso numero is
                // kept, and only the movement code is replaced afterwards.
                var segmentoP = this.ObterSegmentoP(documento);
                segmentoP.CodigoMovimentoRemessa = OcorrenciaAlteracaoDeJuros;
                segmentoP.LoteDeServico = loteServico;
                // An empty due date here leaves the change record without a due date, so only the
                // interest or fine fields carry the change.
                segmentoP.DataVencimento = string.Empty;
                PreencherJuros(documento, segmentoP);
                listaDeRegistros.Add(segmentoP);

                var segmentoQ = this.ObterSegmentoQ(documento);
                // The Q copy gets the same change code so the P and Q pair of the change entry
                // match.
                segmentoQ.CodigoMovimentoRemessa = OcorrenciaAlteracaoDeJuros;
                segmentoQ.LoteDeServico = loteServico;
                listaDeRegistros.Add(segmentoQ);
            }

            var mensagemMulta = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            if (mensagemMulta != null)
            {
                // A separate P and Q pair is built for the fine change, so a document with both
                // messages adds four records here before its regular P and Q.
                var segmentoP = this.ObterSegmentoP(documento);
                segmentoP.CodigoMovimentoRemessa = OcorrenciaAlteracaoValorEPercentualDeMulta;
                segmentoP.LoteDeServico = loteServico;
                segmentoP.DataVencimento = string.Empty;
                PreencherJuros(documento, segmentoP);
                listaDeRegistros.Add(segmentoP);

                var segmentoQ = this.ObterSegmentoQ(documento);
                segmentoQ.CodigoMovimentoRemessa = OcorrenciaAlteracaoValorEPercentualDeMulta;
                segmentoQ.LoteDeServico = loteServico;
                listaDeRegistros.Add(segmentoQ);

                // The R segment carries the fine, so for a fine change it is sent when it exists;
                // if the document has nothing for R, the method ends after P and Q.
                var segmentoR = this.ObterSegmentoR(documento, loteServico);
                if (segmentoR == null)
                {
                    return;
                }

                // ObterSegmentoR fills the movement code from the account action; it is
                // overwritten so the R matches the fine change entry it follows.
                segmentoR.CodigoMovimentoRemessa = OcorrenciaAlteracaoValorEPercentualDeMulta;
                listaDeRegistros.Add(segmentoR);
            }
        }

        private BancoBanrisulCob240SegmentoY52 ObterSegmentoY52(DocumentoCobranca documento, string loteServico)
        {
            // With no invoices attached, there is no Y52 record and no sequence number is used.
            if (!documento.NotasFiscais.Any())
            {
                return null;
            }

            // The counter is incremented only after the empty check, so a document without
            // invoices adds no record to the batch total.
            this.TotalRegistroLote++;
            // Only the invoices with order 0 and 1 are sent; others are ignored, and either slot
            // stays blank when its invoice number is empty.
            var nota1 = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == 0);
            var nota2 = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == 1);

            // Y52 is identified by optional record code "52". It carries the account action as its
            // movement code and takes the next file-wide sequence number.
            var notaFiscal = new BancoBanrisulCob240SegmentoY52
                {
                    Banco = this.ContaCorrenteCobranca.Banco,
                    LoteDeServico = loteServico,
                    CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                    CodigoRegistroOpcional = "52",
                    SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>()
                };

            // The null-conditional check covers a missing order-0 invoice as well as an empty
            // number. Slot 1 can therefore stay blank while slot 2 is filled.
            if (!string.IsNullOrEmpty(nota1?.Numero))
            {
                notaFiscal.NotaFiscal1 = nota1.Numero;
                // The issue date is written as day, month and four-digit year with no separators.
                notaFiscal.DataNotaFiscal1 = nota1.DataEmissao.ToString("ddMMyyyy");
                notaFiscal.ChaveNotaFiscal1 = nota1.Chave;
            }

            if (string.IsNullOrEmpty(nota2?.Numero))
            {
                return notaFiscal;
            }

            notaFiscal.NotaFiscal2 = nota2.Numero;
            notaFiscal.DataNotaFiscal2 = nota2.DataEmissao.ToString("ddMMyyyy");
            notaFiscal.ChaveNotaFiscal2 = nota2.Chave;

            return notaFiscal;
        }

        private BancoBanrisulCob240SegmentoY3 ObterSegmentoY3(DocumentoCobranca documento, string loteServico)
        {
            // Without the document flag, no Y3 is built and no counter moves.
            if (!documento.BancoEnviaBoletoPorEmail)
            {
                return null;
            }

            // The e-mail record needs both the document flag and a non-empty payer e-mail; if
            // either is missing no record is written.
            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
            {
                return null;
            }

            // The count and the sequence number are taken only once both checks pass.
            this.TotalRegistroLote++;
            // Y3 is identified by optional record code "03" and carries the payer e-mail as given.
            var email = new BancoBanrisulCob240SegmentoY3
                {
                    Banco = this.ContaCorrenteCobranca.Banco,
                    LoteDeServico = loteServico,
                    CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                    CodigoRegistroOpcional = "03",
                    SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                    Email = documento.Sacado.EnderecoDeEmail
                };
            return email;
        }

        private BancoBanrisulCob240SegmentoY4 ObterSegmentoY4(DocumentoCobranca documento, string loteServico)
        {
            // Y4 depends only on the Pix flag; the fields it copies are not checked for content.
            if (!documento.GerarQrCodePix)
            {
                return null;
            }

            // Every document with the Pix flag adds one record to the batch total.
            this.TotalRegistroLote++;
            var qrCode = new BancoBanrisulCob240SegmentoY4
                {
                    Banco = this.ContaCorrenteCobranca.Banco,
                    LoteDeServico = loteServico,
                    LinkUrlPix = documento.ChavePix ?? documento.LinkUrlPix,
                    TxIdPix = documento.TxIdPix,
                    TipoDeRegistro = "3",
                    Telefone = documento.Cedente.Telefone,
                    CodigoDdd = this.ObterDDD(documento.Cedente.Celular),
                    TipoChave = this.ConverterEnumTipoChavePixBanrisul(documento),

                    CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                    CodigoRegistroOpcional = "04",
                    SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                    Email = documento.Sacado.EnderecoDeEmail
                };
            return qrCode;
        }

        /// <summary>
        /// Returns null when there is no fine or discount meant for the remittance, or when there
        /// are no second or third discounts and the fine is zero. A missing fine with no such
        /// discounts still produces a record, since a null comparison with zero is false.
        /// </summary>
        private BancoBanrisulCob240SegmentoR ObterSegmentoR(DocumentoCobranca documento, string loteServico)
        {
            // Only fine and discount messages meant for the remittance, alone or together with the
            // slip, can feed R.
            var tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Desconto
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum)
                            && destinoMensagenm.Contains(x.DestinoEnum))
                .ToList();

            if (mensagens.Count == 0)
            {
                return null;
            }

            // Discount code 1 is sent in the P record by PreencherDesconto1; R carries only
            // discounts with codes above 1, ordered by code.
            var descontos = mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1)
                .OrderBy(x => x.Codigo)
                .ToList();

            var multa = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // For example, with a zero fine and only discount code 1 present, the list is not
            // empty, descontos is empty and the fine value is 0, so null is returned.
            if (!descontos.Any() && multa?.Valor == 0)
            {
                return null;
            }

            // Counting happens only after both null exits, so an R that is not sent never adds to
            // the batch total.
            this.TotalRegistroLote++;
            var detalheBoleto = new BancoBanrisulCob240SegmentoR
                {
                    Banco = this.ContaCorrenteCobranca.Banco,
                    LoteDeServico = loteServico,
                    SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                    CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa
                };

            var desconto2 = descontos.FirstOrDefault(x => x.Codigo == 2);
            // The lifted comparison is false when desconto2 is null, so a missing second discount
            // leaves its fields unset.
            if (desconto2?.Codigo > 0)
            {
                detalheBoleto.CodigoDesconto2 = desconto2.CodigoInstrucao;
                detalheBoleto.ValorDesconto2 = desconto2.Valor;
                detalheBoleto.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }

            var desconto3 = descontos.FirstOrDefault(x => x.Codigo == 3);
            if (desconto3?.Codigo > 0)
            {
                detalheBoleto.CodigoDesconto3 = desconto3.CodigoInstrucao;
                detalheBoleto.ValorDesconto3 = desconto3.Valor;
                detalheBoleto.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // A missing fine, or one with a value of zero or less, returns R with only the
            // discount fields filled.
            if (!(multa?.Valor > 0))
            {
                return detalheBoleto;
            }

            detalheBoleto.CodigoMulta = multa.CodigoInstrucao;
            // The fine start date uses the same day, month and year format without separators.
            detalheBoleto.DataMulta = multa.Data.ToString("ddMMyyyy");
            // A percentual fine sends the percentage, otherwise the amount, formatted with two
            // decimals and with separators stripped; for example 2.50 becomes "250".
            detalheBoleto.ValorMulta = multa.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString()
                                                             ? multa.Percentual.ToString("N2").RemoveCharacter(",.", string.Empty)
                                                             : multa.Valor.ToString("N2").RemoveCharacter(",.", string.Empty);

            return detalheBoleto;
        }

        private BancoBanrisulCob240HeaderLote ObterHeaderLote()
        {
            var cabecalhoRegistro = new BancoBanrisulCob240HeaderLote()
                {
                    Banco = this.ContaCorrenteCobranca.Banco,
                    Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('.')[0],
                    Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('.')[0],
                    ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                    DataGeracao = DateTime.Now.Date,
                    LayoutLote = "060",
                    TipoOperacao = "R",
                    TipoServico = AcaoRemessaEntradaTitulo,
                    LoteDeServico = this.ObterLoteDeServico().ToString(),
                    NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    TipoInscricao = this.ObterTipoDeInscricao(this.ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                    NumeroInscricao = this.ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                    NumeroRemessa = this.ContaCorrenteCobranca.NumeroRemessa.To<string>()
                };

            // The agreement code is sent only when it has something other than zeros and symbols,
            // so a code of all zeros leaves the field empty.
            if (!string.IsNullOrEmpty(this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos()?.TrimStart('0').Trim()))
            {
                // The test strips leading zeros, but the value sent keeps them; only symbols and
                // spaces are removed.
                cabecalhoRegistro.CodigoConvenio = this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos()?.RemovaEspacos();
            }

            // TotalRegistroLote is the batch record count reported in the batch trailer; every
            // builder that returns a record increments it, and one that returns null must not.
            TotalRegistroLote++;

            return cabecalhoRegistro;
        }

        private BancoBanrisulCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento)
        {
            // The count is taken before any field is read, so each call adds one record even when
            // it is the change-entry copy.
            TotalRegistroLote++;
            var segmento = new BancoBanrisulCob240SegmentoP()
                                        {
                                            Banco = this.ContaCorrenteCobranca.Banco,
                                            Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('.')[0],
                                            Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('.')[0],
                                            ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                                            CodigoCarteira = this.ContaCorrenteCobranca.Carteira.Codigo.TrimStart('0'),
                                            DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyyyy"),
                                            Aceito = documento.Aceito,
                                            CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                                            NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", string.Empty),
                                            UsoDaEmpresa = documento.NumeroControle,
                                            DataEmissao = documento.DataDocumento.To<DateTime>(),
                                            ValorDoTitulo = documento.ValorDocumento,
                                            CodigoMoeda = "9".ToString(),
                                            TipoDocumento = "1",
                                            SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                                            EmissaoBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                                            DistribuicaoBoleto = documento.GerarQrCodePix ? this.ObterTipoDeDistribuicaoBoletoQrCodePix(documento) : this.ObterTipoDeDistribuicaoBoleto(documento),
                                            EspecieTitulo = documento.TipoDocumento,
                                            FormaDeCadastramento = "1",
                                            ValorAbatimento = documento.ValorAbatimento,
                                            CodigoEspecieCobranca = this.ObterEspecieCobranca(documento),
                                            AutorizaPagtoParceial = "1"
                                        };

            // The length of the symbol-free nosso numero sets how many zeros are written when the
            // bank issues the slip or generates the number on title entry; for example "12.345-6"
            // gives "000000".
            var tamanhoNDoc = documento.NossoNumero.RemovaSimbolos().Length;

            segmento.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && this.ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo)
            {
                // PadLeft returns the original string when the width is not larger, so an empty
                // nosso numero yields a single "0" rather than an empty field.
                segmento.NossoNumero = "0".PadLeft(tamanhoNDoc, '0'.To<char>());
            }

            // Return code and days are sent only for a positive code; otherwise both fields stay
            // unset.
            if (documento.CodigoBaixaDevolucao > 0)
            {
                segmento.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                segmento.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }

            // Each helper writes its own fields of P, so they can run in any order.
            PreencherDesconto1(documento, segmento);

            PreencherJuros(documento, segmento);

            PreencherProtesto(documento, segmento);

            // When the issuer is the same as on the slip, the collecting agency fields stay empty.
            if (!documento.CendenteDifBoleto)
            {
                return segmento;
            }

            // AgenciaCedente is expected as "agency-digit"; a value without a hyphen leaves the
            // digit unset.
            segmento.AgenciaCobranca = documento.AgenciaCedente?.Split('-')[0];
            segmento.AgenciaCobrancaDac = documento.AgenciaCedente?.Split('-').ElementAtOrDefault(1);

            return segmento;
        }

        private string ObterTipoDeDistribuicaoBoleto(DocumentoCobranca documento)
        {
            // Maps distribution types to "1" when the bank sends, "3" when the bank sends by
            // e-mail, and "2" when the company sends. Any unlisted type also gets "2".
            switch (documento.TipoEmissaoDistribuicaoTituloEnum)
            {
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnvia:
                    return "1";

                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnviaEmail:
                    return "3";

                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia:
                    return "2";

                default:
                    return "2";
            }
        }

        private string ObterTipoDeDistribuicaoBoletoQrCodePix(DocumentoCobranca documento)
        {
            // With Pix, "P" is used only when the company issues and sends; every other type
            // becomes "Q".
            switch (documento.TipoEmissaoDistribuicaoTituloEnum)
            {
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia:
                    return "P";

                default:
                    return "Q";
            }
        }

        private string ObterEspecieCobranca(DocumentoCobranca documento)
        {
            // The collection species code is keyed by the document's portfolio string; portfolio
            // "1" and any unlisted value share the same code.
            switch (documento.Carteira)
            {
                case "1":
                    return "805076";
                case "4":
                    return "603015";
                case "5":
                    return "603279";
                default:
                    return "805076";
            }
        }

        private string ConverterEnumTipoChavePixBanrisul(DocumentoCobranca documento)
        {
            // The stored integer is cast directly to the enum, so a value without a matching
            // member falls to the default branch.
            var tipoChavePix = (TipoChavePixEnum)documento.TipoChavePix;
            var chaveSomenteNumeros = documento.ChavePix.RetornaSomenteNumeros();
            // Only an 11-digit key counts as a CPF; any other length under the CPF/CNPJ type is
            // sent as "2".
            var ehChaveCpfCnpj = chaveSomenteNumeros.Length == 11;

            switch (tipoChavePix)
            {
                case TipoChavePixEnum.ChaveCpfCnpj:
                    return ehChaveCpfCnpj ? "1" : "2";
                case TipoChavePixEnum.ChaveEmail:
                    return "4";
                case TipoChavePixEnum.ChaveTelefone:
                    return "3";
                case TipoChavePixEnum.ChaveAleatoria:
                    return "5";
                default:
                    // Unlisted key types are sent as a random key, the same as ChaveAleatoria.
                    return "5";
            }
        }

        private string ObterCodigoCarteira(ModalidadeDeBoletoEnum modalidadeDeCobranca)
        {
            // Maps the slip modality to a one-digit portfolio code; any unlisted modality falls
            // back to the Normal code "1".
            switch (modalidadeDeCobranca)
            {
                case ModalidadeDeBoletoEnum.Normal:
                    return "1";
                case ModalidadeDeBoletoEnum.Descontado:
                    return "4";
                case ModalidadeDeBoletoEnum.Vinculado:
                    return "2";
                case ModalidadeDeBoletoEnum.Garantia:
                    return "3";
                default:
                    return "1";
            }
        }

        private static void PreencherDesconto1(DocumentoCobranca documento, BancoBanrisulCob240SegmentoP segmentoP)
        {
            var destinoMensagem = new List<DestinoMensagenEnum>
                {
                    DestinoMensagenEnum.BoletoERemessa,
                    DestinoMensagenEnum.Remessa
                };

            // Only the discount with code 1 meant for the remittance fills P. Discounts 2 and 3 go
            // to R.
            var primeiroDesconto = documento.Mensagens.FirstOrDefault(
                d => d.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(d.DestinoEnum) && d.Codigo == 1);

            // Without that discount, the P discount fields are left as built.
            if (primeiroDesconto == null)
            {
                return;
            }

            // Code, date without separators, and value are copied from the first matching message.
            segmentoP.CodigoDesconto1 = primeiroDesconto.CodigoInstrucao;
            segmentoP.DataDesconto1 = primeiroDesconto.Data.ToString("ddMMyyyy");
            segmentoP.ValorDesconto1 = primeiroDesconto.Valor;
        }

        private static void PreencherProtesto(DocumentoCobranca documento, BancoBanrisulCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first protest message meant for the remittance is used.
            var protesto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(d.DestinoEnum));

            if (protesto != null)
            {
                segmentoP.CodigoProtesto = protesto.CodigoInstrucao;
                // DiasAplicar becomes the number of days before protest.
                segmentoP.DiasProtesto = protesto.DiasAplicar.To<string>();
            }
            else
            {
                // With no protest message the P record still states that the title is not to be
                // protested.
                segmentoP.CodigoProtesto = TipoInstrucaoProtestoEnum.NaoProtestar.To<int>().ToString();
            }
        }

        private static void PreencherJuros(DocumentoCobranca documento, BancoBanrisulCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first interest message meant for the remittance is used.
            var juros = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(d.DestinoEnum));
            if (juros != null)
            {
                segmentoP.CodigoJuros = juros.CodigoInstrucao;
                // The interest start date is written without separators.
                segmentoP.DataJuros = juros.Data.ToString("ddMMyyyy");
                // A per-day amount sends the value, any other interest code sends the percentage.
                decimal valor = juros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString() ? juros.Valor : juros.Percentual;
                segmentoP.JurosDia = valor;
            }
            else
            {
                // With no interest message the interest code is set to "3".
                segmentoP.CodigoJuros = "3";
            }
        }

        private BancoBanrisulCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento)
        {
            // As with P, the record is counted before it is built.
            TotalRegistroLote++;

            var segmento = new BancoBanrisulCob240SegmentoQ()
                                        {
                                            Banco = this.ContaCorrenteCobranca.Banco,
                                            TipoInscricaoSacado = this.ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                                            InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                                            NomeDoSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                            EnderecoDoSacado = ObterEnderecoCompletoSacado(documento),
                                            BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                            CepSacado = documento.Sacado.Cep.RemovaSimbolos(),
                                            CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                            UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                                            CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                                            TipoInscricaoSacador = ObterTipoDeInscricaoSacador(documento),
                                            InscricaoSacador = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                                            NomeDoSacador = documento.SacadorAvalista.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                            SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>()
                                        };

            return segmento;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // The parts are concatenated as type, street, ", ", number, " - ", complement; missing
            // parts leave their separators in place, and only surrounding whitespace is trimmed.
            var enderecoSacado = new[]
                {
                    documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " ",
                    documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    ", ",
                    documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    " - ",
                    documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                };
            // For example, type "RUA", street "A", number "10" and no complement give "RUA A, 10 -
            // ", which the trim turns into "RUA A, 10 -". A null type leaves a leading space,
            // which the trim then removes.
            var endereco = string.Concat(enderecoSacado).Trim();
            endereco = endereco.TrimStart();
            return endereco;
        }

        private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
        {
            return string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf) ? string.Empty : this.ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
        }

        private int ObterLoteDeServico()
        {
            // Pre-increment makes the first batch number 1.
            return ++this.LoteDeRegistro;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // The batch trailer is added before the file trailer, so the file total includes it.
            var trailerLote = this.ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(trailerLote);

            var trailer = this.ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private BancoBanrisulCob240Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts batch headers by exact type; the single batch built here gives "1".
            var quantidadeDeLotes = listaDeRegistros.Where(x => x.GetType() == typeof(BancoBanrisulCob240HeaderLote)).Cast<BancoBanrisulCob240HeaderLote>().Count();
            // The file total counts every record already in the list plus one for the file trailer
            // itself, which is added right after this call.
            var quantidadeDeRegistros = listaDeRegistros.Count + 1;

            var trailer = new BancoBanrisulCob240Trailer()
                                  {
                                      Banco = this.ContaCorrenteCobranca.Banco, 
                                      QuantidadeLote = quantidadeDeLotes.To<string>(), 
                                      QuantidadeRegistro = quantidadeDeRegistros.To<string>()
                                  };

            return trailer;
        }

        private BancoBanrisulCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Takes the batch header to copy its number; if the list has none, LoteDeServico
            // becomes null.
            var header = (BancoBanrisulCob240HeaderLote)listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoBanrisulCob240HeaderLote));
            // Every segment P in the list is counted, including the extra P records written for
            // interest and fine change entries, so the title count and value sum grow with each of
            // those.
            var quantidadeDeTitulosCobrancaSimples = listaDeRegistros.Count(x => x.GetType() == typeof(BancoBanrisulCob240SegmentoP));
            var titulosCobrancaSimples = listaDeRegistros.Where(x => x.GetType() == typeof(BancoBanrisulCob240SegmentoP)).Cast<BancoBanrisulCob240SegmentoP>();
            // The value total is the sum of ValorDoTitulo over the same P records that are
            // counted.
            var somaDosValorestitulosCobrancaSimples = titulosCobrancaSimples.Sum(x => x.ValorDoTitulo);
            // The batch trailer counts itself, so the batch total covers the batch header, every
            // detail segment and this trailer; the file header and file trailer are not included.
            this.TotalRegistroLote++;
            // For the two-document example, the batch header, two P and two Q records give 5, and
            // this increment makes it 6.
            var trailerLote = new BancoBanrisulCob240TrailerLote()
                                        {
                                            Banco = this.ContaCorrenteCobranca.Banco,
                                            LoteDeServico = header?.LoteDeServico,
                                            QuantidadeRegistroLote = this.TotalRegistroLote.ToString(),
                                            QuantidadeTituloCobrancaSimples = quantidadeDeTitulosCobrancaSimples.ToString(),
                                            ValorTituloCobrancaSimples = somaDosValorestitulosCobrancaSimples
                                        };

            return trailerLote;
        }

        private BancoBanrisulCob240Header ObterRegistroHeaderArquivo()
        {
            var headerDoArquivo = new BancoBanrisulCob240Header
                {
                    Banco = this.ContaCorrenteCobranca.Banco,
                    Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('.')[0],
                    Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('.')[0],
                    ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                    TipoInscricao = this.ObterTipoDeInscricao(this.ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                    NumeroInscricao = this.ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos().RemoverAcentos(),
                    CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                    DataGeracao = DateTime.Today,
                    HoraGeracao = DateTime.Now.ToString("HHmmss"),
                    NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    NomeDoBanco = "BANCO BANRISUL",
                    SequencialArquivo = this.ContaCorrenteCobranca.NumeroRemessa.ToString(),
                    LayoutArquivo = "103"
                };

            // Same rule as the batch header: an agreement code made only of zeros and symbols is
            // not sent.
            if (!string.IsNullOrEmpty(this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos()?.TrimStart('0').Trim()))
            {
                headerDoArquivo.CodigoConvenio = this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos()?.RemovaEspacos();
            }

            return headerDoArquivo;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // One counter, shared across the file, numbers every detail record in the order it is
            // built, starting at 1.
            return ++this.SequencialRegistroArquivo;
        }

        private string ObterDDD(string celular)
        {
            // Null or empty input gives an empty area code instead of throwing.
            if (string.IsNullOrEmpty(celular)) return string.Empty;
            // Takes the first two digits of the cell phone as the area code; a number with fewer
            // than two digits throws.
            return celular.SomenteNumeros().Substring(0, 2);
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1"; the remaining cases fall through to the return
            // below.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            // Any inscription type other than CNPJ or CPF is sent as "99".
            return "99";
        }
    }
}
