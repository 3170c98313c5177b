/*
 * Produces a pain.001.001.03 customer credit transfer XML for the debtor in ContaCorrente and
 * writes it over the file at a given path. CorrigirArquivosQuandoNecessario drives it:
 * AdicionaRegistroXml keeps the payments whose modality is in an accepted set and groups them by
 * modality and payment type. ObtemXml turns each payment into a PmtInf element, and a GrpHdr with
 * the total count is placed ahead of them inside the skeleton from ObterCabecalhoXDocument. The
 * engine and record-list overrides add no records of their own. ContaCorrente comes from the base
 * class and must be populated before the call, since its members are read directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Citibank.EmeaXmlV3.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.EmeaXmlV3
{
    public class RemessaCitibankEmeaXmlV3 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Service-level code written into every PmtTpInf/SvcLvl/Cd.
        /// </summary>
        private const string ValorFixoDoServico = "NURG";
        private const string Instrumento = "CCP";
        /// <summary>
        /// Currency attribute used only when a payment's Moeda is null; an empty Moeda is kept as
        /// it is.
        /// </summary>
        private const string CodigoMoeda = "GBP";
        /// <summary>
        /// Written as the proprietary local instrument (LclInstrm/Prtry) of every PmtInf.
        /// </summary>
        private const string CodigoDoInstrumento = "CITI392";
        /// <summary>
        /// Payment method (PmtMtd) written into every PmtInf.
        /// </summary>
        private const string FormaDePagamentoTransferencia = "TRF";
        private const string MmbIdPadrao = "021000089";
        
        
        /// <summary>
        /// Every element name is built as _xmlns + name. An element created without it would
        /// serialize outside the pain.001 namespace and carry an empty xmlns declaration.
        /// </summary>
        private readonly XNamespace _xmlns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
        /// <summary>
        /// Bound to the xsi prefix on the root Document element.
        /// </summary>
        private readonly XNamespace _xsi = "http://www.w3.org/2001/XMLSchema-instance";
        

        public RemessaCitibankEmeaXmlV3() : base()
        {
            // This writer and RetornoCitibankEmeaXmlV3 both use this layout type.
            LayoutBancario = new CitiBankEmeaXmlV3Layout();
        }

        /// <summary>
        /// Registers the header and trailer record types. CrieListaDeRegistros supplies no objects,
        /// so the engine has no records of these types to write.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(RegistroEmeaXmlV3Header), typeof(RegistroEmeaXmlV3Trailer));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            return listaDeRegistros;
        }

        private void AdicionaRegistros(List<object> listaDeRegistros)
        {
            AdicionaRegistroXml(listaDeRegistros);
        }

        /// <summary>
        /// Rebuilds the XML from ContaCorrente and overwrites the file at caminhoENomeDoArquivo,
        /// because append is false. When no payment matches the accepted modalities, the list stays
        /// empty, so no XML is written and the previous content is discarded.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var listaDeRegistros = new List<object>();

            AdicionaRegistros(listaDeRegistros);
            
            using (var fileStreamWriter = new System.IO.StreamWriter(caminhoENomeDoArquivo, false, System.Text.Encoding.UTF8))
            {
                listaDeRegistros.ForEach(registro =>
                {
                    // StreamWriter.Write(object) writes registro.ToString(), which for the
                    // XDocument is its indented XML text.
                    fileStreamWriter.Write(registro);
                });
            }
        }

        /// <summary>
        /// Adds at most one XDocument to listaDeRegistros, and none when no payment qualifies.
        /// </summary>
        private void AdicionaRegistroXml(List<object> listaDeRegistros)
        {
            // Only payments with one of these seven modalities go into the file; every other
            // modality is left out.
            EnumModalidadesDePagamentoGenerico[] transacoes =
            {
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.DocCompe
            };
            var transacoesFiltradas = FiltrarModalidadeDeTransacoesDePagamento(transacoes);

            List<System.Xml.Linq.XElement> transacoesListasDoArquivo = new List<System.Xml.Linq.XElement>();

            int tamanhoDaListaDeTransacoesDoLote = 0;
            decimal somaDosValoresFinanceirosDoLote = 0;

            if (transacoesFiltradas.Any())
            {
                // Grouping changes only the order: payments that share a pair come out next to
                // each other, with groups in order of first appearance. For example, with equal
                // TipoDePagamento, A (TedCip), B (PixTransferenciaOutroBanco) and C (TedCip) give
                // the PmtInf order A, C, B.
                var TransacoesAgrupadasPorModalidade = transacoesFiltradas
                    .GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento }).ToList();
                var xmlElement = ObterCabecalhoXDocument();

                foreach (var transacaoAgrupadasPorModalidade in TransacoesAgrupadasPorModalidade)
                {
                    var transacoesDoLoteAtual = transacaoAgrupadasPorModalidade.ToList();
                    somaDosValoresFinanceirosDoLote = transacaoAgrupadasPorModalidade.Sum(x => x.ValorDoDocumento);

                    foreach (var transacaoDePagamento in transacoesDoLoteAtual)
                    {
                        // Counts across all groups and is never reset, so NbOfTxs equals the total
                        // number of PmtInf elements. Groups of 2, 1 and 4 payments give 7.
                        tamanhoDaListaDeTransacoesDoLote += 1;

                        var itemDeTransacao = ObtemXml(transacaoDePagamento);
                        transacoesListasDoArquivo.Add(itemDeTransacao);
                    }
                }

                // ObterCabecalhoXDocument creates Document as the root and an empty
                // CstmrCdtTrfInitn as its child, so this lookup finds that container.
                var detalhes = xmlElement.Root?.Element(_xmlns + "CstmrCdtTrfInitn");

                // GrpHdr is added before the PmtInf list so that it becomes the first child, as
                // pain.001 orders them. In the CreDtTm format, T is not a format specifier and is
                // written literally between the date and the time.
                detalhes?.Add(new XElement(_xmlns + "GrpHdr",
                        new XElement(_xmlns + "MsgId", ContaCorrente.NumeroDaRemessa),
                        new XElement(_xmlns + "CreDtTm",
                            ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("yyyy-MM-ddTHH:mm:ss")),
                        new XElement(_xmlns + "NbOfTxs", tamanhoDaListaDeTransacoesDoLote),
                        new XElement(_xmlns + "InitgPty",
                            new XElement(_xmlns + "Nm", ContaCorrente.Sacado.Nome))
                    ),
                    transacoesListasDoArquivo
                );

                listaDeRegistros.Add(xmlElement);
            }
        }

        /// <summary>
        /// Builds the skeleton: an XML 1.0 UTF-8 declaration with standalone "no", and a Document
        /// root in the pain.001 namespace holding an empty CstmrCdtTrfInitn for AdicionaRegistroXml
        /// to fill.
        /// </summary>
        private System.Xml.Linq.XDocument ObterCabecalhoXDocument()
        {
            XDocument document = new XDocument(
                new XDeclaration(
                    "1.0",
                    "UTF-8",
                    "no"),
                new XElement(_xmlns + "Document",
                    new XAttribute(XNamespace.Xmlns + "xsi", _xsi),
                    new XElement(_xmlns + "CstmrCdtTrfInitn"))
            );

            return document;
        }

        /// <summary>
        /// Maps one payment to one PmtInf holding a single CdtTrfTxInf. Debtor name, address,
        /// identifier, account and BIC come from ContaCorrente and are repeated in each PmtInf.
        /// Execution date, amount, currency and creditor details come from the payment.
        /// </summary>
        private System.Xml.Linq.XElement ObtemXml(TransacaoDePagamento transacaoDePagamento)
        {
            var currency =
                new XAttribute("Ccy",
                    transacaoDePagamento.Moeda ?? CodigoMoeda);

            // SeuNumero fills both PmtInfId and EndToEndId. CdtrAcct holds an IBAN element when
            // ContaFavorecido.IBAN has non-blank text, and otherwise Othr/Id with NumeroDaConta,
            // so an IBAN of "" or "  " takes the Othr branch. CodigoDoPais is written in both the
            // creditor agent's branch address and the creditor's address. Observacoes passes
            // through MaxLength(140) before going into Ustrd.
            var element = new XElement(_xmlns + "PmtInf",
                new XElement(_xmlns + "PmtInfId", transacaoDePagamento.SeuNumero),
                new XElement(_xmlns + "PmtMtd", FormaDePagamentoTransferencia),
                new XElement(_xmlns + "PmtTpInf",
                    new XElement(_xmlns + "SvcLvl",
                        new XElement(_xmlns + "Cd", ValorFixoDoServico)
                    ),
                    new XElement(_xmlns + "LclInstrm",
                        new XElement(_xmlns + "Prtry", CodigoDoInstrumento)
                    )),
                    new XElement(_xmlns + "ReqdExctnDt",
                        transacaoDePagamento.DataDePagamento.ConverteDataParaString("yyyy-MM-dd")),
                    new XElement(_xmlns + "Dbtr",
                        new XElement(_xmlns + "Nm", ContaCorrente.Sacado.Nome),
                        new XElement(_xmlns + "PstlAdr",
                            new XElement(_xmlns + "AdrLine", ContaCorrente.Sacado.Endereco)),
                        new XElement(_xmlns + "Id",
                            new XElement(_xmlns + "OrgId",
                                new XElement(_xmlns + "Othr",
                                    new XElement(_xmlns + "Id", ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos())
                                ))
                        )),
                    new XElement(_xmlns + "DbtrAcct",
                        new XElement(_xmlns + "Id",
                            new XElement(_xmlns + "Othr",
                                new XElement(_xmlns + "Id", ContaCorrente.NumeroDaConta.NumeroDaConta))
                        )),
                    new XElement(_xmlns + "DbtrAgt",
                        new XElement(_xmlns + "FinInstnId",
                            new XElement(_xmlns + "BIC", ContaCorrente.NumeroDaConta.CodigoSwiftContaEmpresa))
                    ),
                    new XElement(_xmlns + "CdtTrfTxInf",
                        new XElement(_xmlns + "PmtId",
                            new XElement(_xmlns + "EndToEndId", transacaoDePagamento.SeuNumero)
                        ),
                        new XElement(_xmlns + "Amt",
                            new XElement(_xmlns + "InstdAmt",
                                currency,
                                FormatarValor(transacaoDePagamento.ValorDoDocumento, 2))
                        ),
                        new XElement(_xmlns + "CdtrAgt",
                            new XElement(_xmlns + "FinInstnId",
                                new XElement(_xmlns + "BIC",
                                    transacaoDePagamento.ContaFavorecido.CodigoSwiftContaParceiro)
                            ),
                            new XElement(_xmlns + "BrnchId",
                                new XElement(_xmlns + "Nm", transacaoDePagamento.ContaFavorecido.BancoNome),
                                new XElement(_xmlns + "PstlAdr",
                                    new XElement(_xmlns + "Ctry", transacaoDePagamento.ContaFavorecido.CodigoDoPais)
                                )
                            )
                        ),
                        new XElement(_xmlns + "Cdtr",
                            new XElement(_xmlns + "Nm",
                                transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos().MaxLength(16)),
                            new XElement(_xmlns + "PstlAdr",
                                new XElement(_xmlns + "Ctry", transacaoDePagamento.ContaFavorecido.CodigoDoPais)
                            )
                        ),
                        new XElement(_xmlns + "CdtrAcct",
                            new XElement(_xmlns + "Id",
                                string.IsNullOrWhiteSpace(transacaoDePagamento.ContaFavorecido.IBAN)
                                    ? new XElement(_xmlns + "Othr",
                                        new XElement(_xmlns + "Id", transacaoDePagamento.ContaFavorecido.NumeroDaConta)
                                    )
                                    : new XElement(_xmlns + "IBAN", transacaoDePagamento.ContaFavorecido.IBAN)
                            )
                        ),
                        new XElement(_xmlns + "RmtInf",
                            new XElement(_xmlns + "Ustrd", transacaoDePagamento.Observacoes.MaxLength(140))
                        )
                    )
                );

            return element;
        }

        /// <summary>
        /// Positive values are printed with casasDecimais fixed decimals in the invariant culture,
        /// so the separator is a dot whatever the thread culture: 1234.5 gives "1234.50". Zero or
        /// negative values give "0", with no decimals.
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            return valor > 0
                ? valor.ToString($"F{casasDecimais}", CultureInfo.InvariantCulture)
                : 0m.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Keeps the payments in ContaCorrente.ListaDePagamentos whose ModalidadeDePagamento is in
        /// the given array, in their original list order.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            return ContaCorrente.ListaDePagamentos.Where(c =>
                transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
        }
    }
}
