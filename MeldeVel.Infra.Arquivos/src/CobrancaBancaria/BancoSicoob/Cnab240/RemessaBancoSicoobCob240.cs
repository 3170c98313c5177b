/*
 * Builds the ordered record list for a CNAB 240 collection remittance file and the FileHelpers
 * multi-record engine that writes it. CrieListaDeRegistros emits a file header, one lot header,
 * and a P and a Q segment for each document. Optional R, S3, Y3 and Y52 records follow only when
 * the remittance action equals AcaoRemessaEntradaTitulo, and the lot trailer and file trailer come
 * last. Three counters on the instance carry state across these calls: a sequence number given to
 * each segment, the lot number, and the count of records in the lot, which the lot trailer reads.
 * Each builder takes the next sequence number when it runs, so the call order decides the
 * numbering, and the trailers must be built last because they count what the list already holds.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicoob.Cnab240
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicoob.Cnab240.Registros;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
    using MeldeVel.Infra.Arquivos.NotasFiscais;
    using MeldeVel.Infra.Tipos.Extensoes;

    /// <summary>
    /// Supplies the record list and engine that the base class uses to produce the remittance.
    /// Everything it reads comes from ContaCorrenteCobranca and its DocumentosCobranca.
    /// </summary>
    public class RemessaBancoSicoobCob240 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Remittance action code for which the optional R, S3, Y3 and Y52 records are produced. It
        /// also selects the zeroed nosso número in PreencherNossoNumero and fills TipoServico in
        /// the lot header.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";

        /// <summary>
        /// Prefix of the S3 field names that are looked up by reflection and then numbered, for
        /// example "Mensagem5".
        /// </summary>
        private const string PrefixoCampoMensagemSegmentoS3 = "Mensagem";

        // necessário a partir da mensagem 5 porque no serviço de leitura de despesas a mensagem 1,2,3 e 4 são as do boleto.
        private const int PrimeiraMensagemDoSegmentoS3 = 5;

        /// <summary>
        /// Limits the S3 segment to this many text lines; text beyond 5 × 40 characters is dropped.
        /// </summary>
        private const int QuantidadeDeLinhasDoSegmentoS3 = 5;

        /// <summary>
        /// Width in characters of each chunk of S3 text.
        /// </summary>
        private const int TamanhoDaLinhaDoSegmentoS3 = 40;

        /// <summary>
        /// Running sequence number shared by every segment in the file. It starts at zero with the
        /// instance and nothing here resets it, so a second list built on the same instance
        /// continues the numbering.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <summary>
        /// Last lot number handed out by ObterLoteDeServico; one call per file gives lot "1".
        /// </summary>
        private int LoteDeRegistro { get; set; }

        /// <summary>
        /// Counts the records inside the lot: the lot header, every segment that is actually
        /// produced, and the lot trailer itself. Each builder increments it only after passing its
        /// own null checks, so skipped optional segments are not counted.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        public RemessaBancoSicoobCob240()
        {
            // The bank-specific layout object that the base class works with.
            this.LayoutBancario = new BancoSicoobCob240Layout();
        }

        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every object placed in the record list must be one of these exact types, otherwise
            // the engine cannot write it.
            return new FileHelpers.MultiRecordEngine(
                new[] 
                    {
                        typeof(BancoSicoobCob240Header), typeof(BancoSicoobCob240HeaderLote), 
                        typeof(BancoSicoobCob240SegmentoP), typeof(BancoSicoobCob240SegmentoQ), 
                        typeof(BancoSicoobCob240SegmentoR), typeof(BancoSicoobCob240SegmentoS1E2), typeof(BancoSicoobCob240SegmentoS3),   
                        typeof(BancoSicoobCob240SegmentoY1), typeof(BancoSicoobCob240SegmentoY3),
                        typeof(BancoSicoobCob240SegmentoY52), typeof(BancoSicoobCob240SegmentoY53),
                        typeof(BancoSicoobCob240TrailerLote), typeof(BancoSicoobCob240Trailer)
                    });
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // The order header, records, trailers matters: the trailers count and sum what is
            // already in the list.
            this.AdicioneHeader(listaDeRegistros);

            this.AdicioneRegistros(listaDeRegistros);

            this.AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerArquivo = this.ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Only one lot is produced, and its LoteDeServico is copied onto each segment so they
            // all carry the same lot number.
            var headerLote = this.ObterHeaderLote();
            listaDeRegistros.Add(headerLote);

            // For each document, the builders run in the order P, Q, R, S3, Y3, Y52, and each
            // takes the next sequence number when it is created. Reordering these calls renumbers
            // the records.
            foreach (var documento in this.ContaCorrenteCobranca.DocumentosCobranca)
            {
                var segmentoP = this.ObterSegmentoP(documento);
                // ObterSegmentoP and ObterSegmentoQ do not take the lot number as a parameter, so
                // it is set here after construction.
                segmentoP.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoP);
                var segmentoQ = this.ObterSegmentoQ(documento);
                segmentoQ.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoQ);
                // For any other action, such as an instruction on an existing title, only P and Q
                // are sent for the document.
                if (this.ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo)
                {
                    continue;
                }

                // The R, S3, Y3 and Y52 builders return null when they have nothing to send, and a
                // null is never added to the list.
                var segmentoR = this.ObterSegmentoR(documento, headerLote.LoteDeServico);
                if (segmentoR != null)
                {
                    listaDeRegistros.Add(segmentoR);
                }

                var segmentoS3 = this.ObterSegmentoS3(documento, headerLote.LoteDeServico);
                if (segmentoS3 != null)
                {
                    listaDeRegistros.Add(segmentoS3);
                }

                var segmentoY3 = this.ObterSegmentoY3(documento, headerLote.LoteDeServico);
                if (segmentoY3 != null)
                {
                    listaDeRegistros.Add(segmentoY3);
                }

                var segmentoY52 = this.ObterSegmentoY52(documento, headerLote.LoteDeServico);
                if (segmentoY52 != null)
                {
                    listaDeRegistros.Add(segmentoY52);
                }
            }
        }

        private BancoSicoobCob240SegmentoS3 ObterSegmentoS3(DocumentoCobranca documento, string loteServico)
        {
            // Only fine, interest, protest and other messages meant for the remittance (alone or
            // together with the boleto) feed the S3 text.
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var listaMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            // With no such message the segment is skipped, even if Demonstrativo has text.
            if (listaMensagens.Count == 0)
            {
                return null;
            }

            // The counter is incremented here, after the empty check, so the lot count matches the
            // records actually written.
            this.TotalRegistroLote++;

            var segmentoS3 = new BancoSicoobCob240SegmentoS3
                                 {
                                     Banco = this.ContaCorrenteCobranca.Banco,
                                     LoteDeServico = loteServico,
                                     CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                                     SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                                     TipoImpressao = "3"
                                 };

            // Demonstrativo lines separated by line feeds or "|" are merged into the message list
            // as extra "Outras" entries.
            if (!string.IsNullOrEmpty(documento.Demonstrativo.Trim()))
            {
                var partes = documento.Demonstrativo
                .Replace("\n", "|")
                .Split('|');
                for (var i = 0; i < partes.Length; i++)
                {
                    var mensagem = partes[i].Trim().EmMaiusculo();
                    if (string.IsNullOrEmpty(mensagem))
                    {
                        continue;
                    }

                    // Carriage returns left over from "\r\n" line endings are removed after the
                    // split on "\n".
                    mensagem = mensagem.Replace("\r", "").Replace("\n", "");
                    // A line is skipped when an existing description already contains it after
                    // upper-casing. For example, "MULTA DE 2%" is not added again if a fine
                    // message reads "APOS VENCIMENTO MULTA DE 2% AO MES".
                    var msg = listaMensagens.FirstOrDefault(x => x.Descricao.EmMaiusculo().Contains(mensagem));
                    if (msg == null)
                    {
                        listaMensagens.Add(new Mensagem { Descricao = mensagem, DestinoEnum = DestinoMensagenEnum.BoletoERemessa, TipoEnum = TipoMensagemEnum.Outras });
                    }
                }
            }

            // All descriptions are normalized (accents and HTML tags removed, upper-cased,
            // trimmed), blanks are dropped, and the rest is joined with single spaces into one
            // stream of text.
            var mensagensClienteConcatenadas = string.Join(
                " ", 
                listaMensagens.Select(m => m.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml().Trim()).Where(m => !string.IsNullOrEmpty(m)));

            // The joined text is cut into fixed-width lines instead of being kept per message, so
            // one message can span two lines.
            var listaMensagemSplit = CortarEmLinhasDoSegmentoS3(mensagensClienteConcatenadas);

            for (var numero = 0; numero < listaMensagemSplit.Count; numero++)
            {
                // When no field has the built name, GetField returns null and the line is silently
                // not written.
                var field = segmentoS3.GetType().GetField($"{PrefixoCampoMensagemSegmentoS3}{numero + PrimeiraMensagemDoSegmentoS3}");
                field?.SetValue(segmentoS3, listaMensagemSplit[numero]);
            }

            return segmentoS3;
        }

        private static List<string> CortarEmLinhasDoSegmentoS3(string texto)
        {
            // The number of chunks is the length divided by 40, rounded up. For example, 130
            // characters gives 4 chunks of 40, 40, 40 and 10, while 250 characters gives 7 chunks
            // of which only the first 5 (200 characters) are kept. An empty string gives an empty
            // list.
            return Enumerable.Range(0, (int)Math.Ceiling(texto.Length / (double)TamanhoDaLinhaDoSegmentoS3))
                    .Select(i => texto.Substring(
                                i * TamanhoDaLinhaDoSegmentoS3, 
                                Math.Min(TamanhoDaLinhaDoSegmentoS3, texto.Length - (i * TamanhoDaLinhaDoSegmentoS3))))
                    .Take(QuantidadeDeLinhasDoSegmentoS3)
                    .ToList();
        }
        
        private BancoSicoobCob240SegmentoY52 ObterSegmentoY52(DocumentoCobranca documento, string loteServico)
        {
            // The Y52 record is produced whenever the document has at least one invoice entry,
            // even if neither entry has a number.
            if (!documento.NotasFiscais.Any())
            {
                return null;
            }

            this.TotalRegistroLote++;

            // Only the entries with Ordem 0 and 1 are used, as the first and second invoice;
            // entries with any other Ordem are ignored.
            var notaFiscal1 = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == 0);
            var notaFiscal2 = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == 1);

            var registroOpcional52 = new BancoSicoobCob240SegmentoY52
                                         {
                                             Banco = this.ContaCorrenteCobranca.Banco,
                                             LoteDeServico = loteServico,
                                             CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                                             CodigoRegistroOpcional = "52",
                                             SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>()
                                         };

            // A first invoice with an empty number leaves its three fields unset, but the second
            // invoice can still be filled.
            if (!string.IsNullOrEmpty(notaFiscal1?.Numero))
            {
                registroOpcional52.NotaFiscal1 = notaFiscal1.Numero;
                registroOpcional52.DataNotaFiscal1 = notaFiscal1.DataEmissao.ToString("ddMMyyyy");
                registroOpcional52.ChaveNotaFiscal1 = notaFiscal1.Chave;
            }

            if (string.IsNullOrEmpty(notaFiscal2?.Numero))
            {
                return registroOpcional52;
            }

            registroOpcional52.NotaFiscal2 = notaFiscal2.Numero;
            registroOpcional52.DataNotaFiscal2 = notaFiscal2.DataEmissao.ToString("ddMMyyyy");
            registroOpcional52.ChaveNotaFiscal2 = notaFiscal2.Chave;
            
            return registroOpcional52;
        }

        private BancoSicoobCob240SegmentoY3 ObterSegmentoY3(DocumentoCobranca documento, string loteServico)
        {
            // Y3 is sent only when the document asks the bank to e-mail the boleto and the payer
            // has an e-mail address.
            if (!documento.BancoEnviaBoletoPorEmail)
            {
                return null;
            }

            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
            {
                return null;
            }

            this.TotalRegistroLote++;

            var registroOpcional3 = new BancoSicoobCob240SegmentoY3
                                        {
                                            Banco = this.ContaCorrenteCobranca.Banco,
                                            LoteDeServico = loteServico,
                                            CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                                            CodigoRegistroOpcional = "03",
                                            SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                                            Email = documento.Sacado.EnderecoDeEmail
                                        };

            return registroOpcional3;
        }

        private BancoSicoobCob240SegmentoR ObterSegmentoR(DocumentoCobranca documento, string loteServico)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Desconto };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only fine and discount messages meant for the remittance are considered for the R
            // segment.
            var listaMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (listaMensagens.Count == 0)
            {
                return null;
            }

            // Discounts are ordered by Codigo in the same way as PreencherDesconto1. The first
            // discount goes into segment P, and only the second and third go here.
            var descontos = listaMensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto).OrderBy(x => x.Codigo).ToList();
            // With no fine message, valorDaMulta is null. The checks below then neither return
            // null for that reason nor fill the fine fields.
            var multa = listaMensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);
            // A percentual fine is sent by its percentage, any other by its value.
            var valorDaMulta = multa?.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString() ? multa.Percentual : multa?.Valor;

            // When there are no discounts and the fine amount is zero, nothing useful remains, so
            // the segment is not produced.
            if (!descontos.Any() && valorDaMulta == 0)
            {
                return null;
            }

            this.TotalRegistroLote++;

            var segmentoR = new BancoSicoobCob240SegmentoR
            {
                Banco = this.ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa
            };

            // The payment limit date is the due date plus DiaLimitePagamento days, for example due
            // date + 5; with 0 or less the field stays unset.
            if (documento.DiaLimitePagamento > 0)
            {
                segmentoR.DataLimitePagamento = documento.DataVencimento.AddDays(documento.DiaLimitePagamento)
                    .ToString("ddMMyyyy");
            }

            // A discount whose Codigo is not positive is left out, as is a missing one.
            var desconto2 = descontos.Skip(1).FirstOrDefault();
            if (desconto2?.Codigo > 0)
            {
                segmentoR.CodigoDesconto2 = desconto2.CodigoInstrucao;
                segmentoR.ValorDesconto2 = desconto2.Valor;
                segmentoR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }

            var desconto3 = descontos.Skip(2).FirstOrDefault();
            if (desconto3?.Codigo > 0)
            {
                segmentoR.CodigoDesconto3 = desconto3.CodigoInstrucao;
                segmentoR.ValorDesconto3 = desconto3.Valor;
                segmentoR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // A null or zero fine returns the segment with only the discount and limit-date
            // fields.
            if (!(valorDaMulta > 0))
            {
                return segmentoR;
            }

            segmentoR.CodigoMulta = multa.CodigoInstrucao;
            segmentoR.DataMulta = multa.Data.ToString("ddMMyyyy");

            // The amount is formatted with two decimals using N2 and then passed to
            // RemoveCharacter with ",." and an empty replacement. Percentual is used for a
            // percentage fine and Valor otherwise, matching valorDaMulta.
            segmentoR.ValorMulta =
                multa.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString()
                ? multa.Percentual.ToString("N2").RemoveCharacter(",.", "")
                : multa.Valor.ToString("N2").RemoveCharacter(",.", "");

            return segmentoR;
        }

        private BancoSicoobCob240HeaderLote ObterHeaderLote()
        {
            // Agency and account keep only the part before the first hyphen, for example "1234-5"
            // gives "1234"; their check digits come from separate properties.
            var headerLote = new BancoSicoobCob240HeaderLote
            {
                Banco = this.ContaCorrenteCobranca.Banco,
                Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgenciaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                DataGeracao = DateTime.Now.Date,
                LayoutLote = "040",
                TipoOperacao = "R",
                TipoServico = AcaoRemessaEntradaTitulo,
                LoteDeServico = this.ObterLoteDeServico().ToString(),
                NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricao = this.ObterTipoDeInscricao(this.ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = this.ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                NumeroRemessa = this.ContaCorrenteCobranca.NumeroRemessa.To<string>()
            };
            // The lot header counts as one of the lot's records.
            this.TotalRegistroLote++;

            // A wallet code containing "C" switches the lot layout to "045" and adds the agreement
            // code. ObterRegistroHeaderArquivo applies the same rule to the file header.
            if (!this.ContaCorrenteCobranca.Carteira.Codigo.Contains("C"))
            {
                return headerLote;
            }

            headerLote.LayoutLote = "045";
            headerLote.CodigoConvenio = this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().RemovaEspacos();
            return headerLote;
        }

        private BancoSicoobCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento)
        {
            // P is counted and numbered before Q for the same document because the two builders
            // run in that order.
            this.TotalRegistroLote++;

            var segmentoP = new BancoSicoobCob240SegmentoP
                                {
                                    Banco = this.ContaCorrenteCobranca.Banco,
                                    Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                                    AgenciaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                                    Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                                    ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                                    CodigoCarteira = this.ContaCorrenteCobranca.Carteira.Codigo.TrimStart('0'),
                                    DataVencimento = documento.DataVencimento.To<DateTime>(),
                                    Aceito = documento.Aceito,
                                    CodigoMovimentoRemessa = this.ContaCorrenteCobranca.AcaoRemessa,
                                    NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", ""),
                                    UsoDaEmpresa = documento.NumeroControle,
                                    DataEmissao = documento.DataDocumento.To<DateTime>(),
                                    ValorDoTitulo = documento.ValorDocumento,
                                    CodigoMoeda = 
                                        9.ToString(), // Código de moeda = 09 (Real),
                                    SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>(),
                                    EmissaoBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                                    DistribuicaoBoleto = this.ObterTipoDeDistribuicaoBoleto(documento),
                                    EspecieTitulo = documento.TipoDocumento,
                                    ValorAbatimento = documento.ValorAbatimento,
                                    NumeroDoContrato = this.ContaCorrenteCobranca.OutrasInformacoes3?.Trim()
                                };

            // The nosso número, discount, interest and protest fields are filled after
            // construction by the helpers below.
            this.PreencherNossoNumero(documento, segmentoP);

            // Return/write-off code and days are sent only when the code is positive.
            if (documento.CodigoBaixaDevolucao > 0)
            {
                segmentoP.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                segmentoP.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }

            // Only the first discount goes in P; ObterSegmentoR places the second and third.
            PreencherDesconto1(documento, segmentoP);

            PreencherJuros(documento, segmentoP);
            PreencherProtesto(documento, segmentoP);

            // The collection agency fields are filled only when CendenteDifBoleto is set.
            if (!documento.CendenteDifBoleto)
            {
                return segmentoP;
            }

            segmentoP.AgenciaCobranca = documento.AgenciaCedente?.Split('-')[0];
            // An AgenciaCedente without a hyphen leaves the digit unset.
            segmentoP.AgenciaCobrancaDac = documento.AgenciaCedente?.Split('-').ElementAtOrDefault(1);

            return segmentoP;
        }
        private string ObterTipoDeDistribuicaoBoleto(DocumentoCobranca documento)
        {
            // Maps the emission and delivery choice to the distribution code. Both "bank sends"
            // values give "1", both e-mail values give "3", and any other value gives "2".
            switch (documento.TipoEmissaoDistribuicaoTituloEnum)
            {
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnvia:
                    return "1";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnviaEmail:
                    return "3";
                default:
                    return "2";
            }
        }

        private void PreencherNossoNumero(
            DocumentoCobranca documento,
            BancoSicoobCob240SegmentoP segmentoP)
        {
            // Builds the 20-character nosso número. Hyphens are removed and the number is
            // left-padded with zeros to 10 digits; for example "1234-5" becomes "0000012345".
            var nossoNumero = documento.NossoNumero.RemoveCharacter("-", "").PadLeft(10, "0".To<char>());
            // For an entry remittance where the bank issues the boleto or generates the number,
            // the 10 digits are sent as zeros.
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && this.ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo)
            {
                nossoNumero = $"{"0".PadLeft(10, "0".To<char>())}";
            }

            // Two digits for the installment, two for the collection mode and a fixed "4" follow.
            // For example, installment 3 and mode 1 give "0000012345" + "03" + "01" + "4", which
            // is 15 characters.
            nossoNumero = $"{nossoNumero}{documento.NumeroDaParcelaDoCarne:00}";
            nossoNumero = $"{nossoNumero}{this.ContaCorrenteCobranca.ModalidadeDeCobranca.To<int>():00}";
            nossoNumero += "4";

            // Right-padding with spaces brings the field to exactly 20 characters; the
            // 15-character example gains 5 spaces.
            nossoNumero = nossoNumero.PadRight(20, ' ');
            segmentoP.NossoNumero = nossoNumero;
        }

        private static void PreencherDesconto1(DocumentoCobranca documento, BancoSicoobCob240SegmentoP segmentoP)
        {
            var destinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Picks the discount with the lowest Codigo meant for the remittance. With none, the
            // discount-1 fields stay unset.
            var desconto = documento.Mensagens.Where(d => d.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(d.DestinoEnum)).OrderBy(d => d.Codigo).FirstOrDefault();
            if (desconto == null)
            {
                return;
            }

            segmentoP.CodigoDesconto1 = desconto.CodigoInstrucao;
            segmentoP.DataDesconto1 = desconto.Data.ToString("ddMMyyyy");
            segmentoP.ValorDesconto1 = desconto.Valor;
        }

        private void PreencherProtesto(
            DocumentoCobranca documento,
            BancoSicoobCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Negativar takes priority over any protest message and sends code "8" with the
            // document's DiasProtesto.
            if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                segmentoP.CodigoProtesto = "8";
                segmentoP.DiasProtesto = documento.DiasProtesto.To<string>();
            }
            else
            {
                // Otherwise, the first protest message meant for the remittance sets protest in
                // calendar days, with its DiasAplicar as the day count.
                var mensagem = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(d.DestinoEnum));
                if (mensagem != null)
                {
                    segmentoP.CodigoProtesto = TipoInstrucaoProtestoEnum.ProtestarDiasCorridos.To<int>().To<string>();
                    segmentoP.DiasProtesto = mensagem.DiasAplicar.To<string>();
                }
                else
                {
                    // With no protest message, "do not protest" is sent and the "41" override
                    // below is skipped.
                    segmentoP.CodigoProtesto = TipoInstrucaoProtestoEnum.NaoProtestar.To<int>().To<string>();
                    return;
                }

                // For action "41" the code set above is replaced by "9", while the day count is
                // kept.
                if (this.ContaCorrenteCobranca.AcaoRemessa.Equals("41"))
                {
                    segmentoP.CodigoProtesto = "9";
                }
            }
        }

        private static void PreencherJuros(DocumentoCobranca documento, BancoSicoobCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first interest message meant for the remittance is used.
            var juros = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(d.DestinoEnum));
            if (juros != null)
            {
                segmentoP.CodigoJuros = juros.CodigoInstrucao;
                segmentoP.DataJuros = juros.Data.ToString("ddMMyyyy");
                // The per-day value type sends Valor; every other interest code sends Percentual.
                var taxaJuros = juros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString() ? juros.Valor : juros.Percentual;
                segmentoP.JurosDia = taxaJuros;
            }
            else
            {
                // With no interest message, code "0" is sent and the date and rate are left unset.
                segmentoP.CodigoJuros = "0";
            }
        }

        private BancoSicoobCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento)
        {
            // Q is counted and numbered right after its P.
            this.TotalRegistroLote++;

            var segmentoQ = new BancoSicoobCob240SegmentoQ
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
                TipoInscricaoSacador = this.ObterTipoDeInscricaoSacador(documento),
                InscricaoSacador = documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos(),
                NomeDoSacador = documento.SacadorAvalista?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            // The sequence number is assigned after the initializer, which still keeps P, Q and
            // the optional segments in creation order.
            segmentoQ.SequencialRegistroLote = this.ObterSequencialRegistroNoArquivo().To<string>();
            var boleto = segmentoQ;
            return boleto;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // string.Concat treats null parts as empty, but the literal separators are always
            // kept. For example, "RUA", "CENTRAL", "10" and no complement give "RUA CENTRAL, 10 -"
            // after the trim.
            var enderecoSacado = new[]
                    {
                        documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                        " ",
                        documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                        ", ",
                        documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                        " - ",
                        documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                    };
            var concat = string.Concat(enderecoSacado).Trim();
            concat = concat.TrimStart(new char[] { });

            return concat;
        }

        private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
        {
            // A missing or blank guarantor document gives an empty type, so the type is not sent
            // without a number.
            return string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.Trim())
                       ? ""
                       : this.ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
        }

        private int ObterLoteDeServico()
        {
            // Pre-increment, so the first lot is 1.
            this.LoteDeRegistro = this.LoteDeRegistro + 1;
            return this.LoteDeRegistro;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // The lot trailer is added before the file trailer is built, so the file count
            // includes it.
            var registroTrailler = this.ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(registroTrailler);
            var headerTrailer = this.ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(headerTrailer);
        }

        private BancoSicoobCob240Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts the lot headers in the list, which is 1 for what AdicioneRegistros produces.
            int quantidadeDeLote = listaDeRegistros.Where(x => x.GetType() == typeof(BancoSicoobCob240HeaderLote)).Cast<BancoSicoobCob240HeaderLote>().Count();
            // The + 1 counts the file trailer, which is not yet in the list. For example, two
            // documents with only P and Q give header, lot header, 4 segments and lot trailer,
            // which is 7 + 1 = 8.
            var quantidadeDeRegistrosNoArquivo = listaDeRegistros.Count + 1;
            var registroTrailler = new BancoSicoobCob240Trailer
                                       {
                                           Banco = this.ContaCorrenteCobranca.Banco,
                                           QuantidadeLote = quantidadeDeLote.To<string>(),
                                           QuantidadeRegistro = quantidadeDeRegistrosNoArquivo.To<string>()
                                       };
            return registroTrailler;
        }
        
        private BancoSicoobCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Counts the lot trailer itself. In the same example: lot header 1 + 4 segments +
            // trailer 1 = 6.
            this.TotalRegistroLote++;
            // Types are compared exactly with GetType, so only objects of exactly these classes
            // are matched.
            var headerLoteNoArquivo = listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoSicoobCob240HeaderLote)) as BancoSicoobCob240HeaderLote;
            var quantidadeDeSegmentoP = listaDeRegistros.Count(x => x.GetType() == typeof(BancoSicoobCob240SegmentoP));
            var segmentoPNoArquivo =
                listaDeRegistros.Where(x => x.GetType() == typeof(BancoSicoobCob240SegmentoP))
                    .Cast<BancoSicoobCob240SegmentoP>();
            // The lot total is the sum of ValorDoTitulo over all P segments, one per document.
            var sumValores = segmentoPNoArquivo.Sum(x => x.ValorDoTitulo);

            var registroTrailer = new BancoSicoobCob240TrailerLote
                                      {
                                          Banco = this.ContaCorrenteCobranca.Banco,
                                          LoteDeServico = headerLoteNoArquivo?.LoteDeServico,
                                          QuantidadeRegistroLote = this.TotalRegistroLote.ToString(),
                                          QuantidadeTituloCobrancaSimples = quantidadeDeSegmentoP.ToString(),
                                          ValorTituloCobrancaSimples = sumValores
                                      };

            return registroTrailer;
        }

        private BancoSicoobCob240Header ObterRegistroHeaderArquivo()
        {
            // The file header has no sequence number and is not counted in TotalRegistroLote
            // because it sits outside the lot.
            var header = new BancoSicoobCob240Header
                             {
                                 Banco = this.ContaCorrenteCobranca.Banco,
                                 Agencia = this.ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                                 AgenciaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                                 Conta = this.ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                                 ContaDigito = this.ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                                 TipoInscricao = this.ObterTipoDeInscricao(this.ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                                 NumeroInscricao = this.ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                                 CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                                 DataGeracao = DateTime.Today,
                                 HoraGeracao = DateTime.Now.ToString("HHmmss"),
                                 NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                 NomeDoBanco = "SICOOB",
                                 SequencialArquivo = this.ContaCorrenteCobranca.NumeroRemessa.ToString(),
                                 LayoutArquivo = "081"
                             };

            // The "C" wallet rule sets layout "087" and the agreement code, as ObterHeaderLote
            // does for the lot.
            if (!this.ContaCorrenteCobranca.Carteira.Codigo.Contains("C"))
            {
                return header;
            }

            header.LayoutArquivo = "087";
            header.CodigoConvenio = this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().RemovaEspacos();
            return header;
        }

        /// <summary>
        /// Sequencial do registro no arquivo
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first segment gets 1, and each call hands out the next number.
            this.SequencialRegistroArquivo = this.SequencialRegistroArquivo + 1;
            return this.SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Maps the generic registration type to the file's code: Cnpj gives "2", Cpf gives
            // "1", Outros gives "9", and any other value gives "0".
            switch (cendenteTipoDeInscricao)
            {
                case Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                case Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico.Outros:
                    return "9";
                default:
                    return "0";
            }
        }
    }
}
