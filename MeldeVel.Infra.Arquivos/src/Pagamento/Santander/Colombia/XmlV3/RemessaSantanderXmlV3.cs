/*
 * Builds a Santander Colombia payment remittance as an ISO 20022 pain.001.001.03 XML document and
 * writes it to a file. CorrigirArquivosQuandoNecessario drives the flow: AdicionaRegistroXml
 * filters the account's payments to the transfer and Pix modalities and turns each one into a
 * PmtInf element through ObtemXml. It then places those elements under a GrpHdr that carries the
 * transaction count and control sum. The finished XDocument is the only item put in the record
 * list, which is then written out in UTF-8, replacing any earlier file content. Debtor data, the
 * payment list and the header values all come from ContaCorrente.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Santander.Colombia.XmlV3.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MeldeVel.Infra.Arquivos.Manipuladores;
using System.Xml.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Colombia.XmlV3
{
    public class RemessaSantanderXmlV3 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Fallback currency for the instructed amount when a payment has no Moeda, and the fixed
        /// currency of the debtor account.
        /// </summary>
        private const string CodigoMoeda = "COP";
        /// <summary>
        /// Sent as PmtMtd in every PmtInf, whatever the payment modality.
        /// </summary>
        private const string FormaDePagamentoTransferencia = "TRF";

        /// <summary>
        /// Default namespace of every generated element, the ISO 20022 customer credit transfer
        /// initiation schema.
        /// </summary>
        private readonly XNamespace _xmlns =
            "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";

        /// <summary>
        /// Bound to the xsi prefix on the Document root.
        /// </summary>
        private readonly XNamespace _xsi =
            "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Sets the layout descriptor, with bank code 065 and country CO, for this generator.
        /// </summary>
        public RemessaSantanderXmlV3()
        {
            LayoutBancario = new SantanderXmlV3Layout();
        }

        /// <summary>
        /// The engine knows only the two blank-line record types; the XML content is produced and
        /// written separately, in CorrigirArquivosQuandoNecessario.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            MultiRecordEngine mre = new MultiRecordEngine(
                typeof(RegistroXmlV3Header),
                typeof(RegistroXmlV3Trailer)
            );

            return mre;
        }

        /// <summary>
        /// Returns a new, empty list on every call, so no records are supplied through this path.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros() =>
            new List<object>();

        private void AdicionaRegistros(List<object> listaDeRegistros) =>
            AdicionaRegistroXml(listaDeRegistros);

        /// <summary>
        /// Rebuilds the file at the given path: the record list is filled first, then the file is
        /// opened with append set to false, so any earlier content is replaced. When no payment
        /// matches, the list stays empty and the file ends up empty.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            List<object> listaDeRegistros = new List<object>();

            AdicionaRegistros(listaDeRegistros);

            using StreamWriter fileStreamWriter = new StreamWriter(
                caminhoENomeDoArquivo,
                false,
                Encoding.UTF8
            );

            // Each item goes through Write(object), which writes its ToString; here the only
            // possible item is the XDocument.
            listaDeRegistros.ForEach(registro =>
            {
                fileStreamWriter.Write(registro);
            });
        }

        private void AdicionaRegistroXml(List<object> listaDeRegistros)
        {
            // Only these modalities go into the remittance; payments with any other modality are
            // dropped by the filter.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.DocCompe
            };

            List<TransacaoDePagamento> transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            List<XElement> transacoesXml = new();
            var qtd = 0;
            decimal valorTotal = 0;

            // With no matching payment nothing is added to the list, so a GrpHdr with a zero count
            // is never produced.
            if (!transacoes.Any())
            {
                return;
            }

            // Groups keep the order in which each modality and payment type pair first appears, so
            // PmtInf elements sharing a pair end up adjacent. Example: A(Pix, Salarios), B(TedStr,
            // Fornecedores), C(Pix, Salarios) are emitted as A, C, B.
            var orderedTransacoes = transacoes.GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento }).ToList();

            XDocument cabecalho = ObterCabecalhoXDocument();

            foreach (var transacoesAgrupado in orderedTransacoes)
            {
                var listTransacoes = transacoesAgrupado.ToList();

                // The control sum is the raw total of ValorDoDocumento and is formatted only at
                // the end. Every filtered payment falls into some group, so qtd and the sum cover
                // the same payments.
                valorTotal += transacoesAgrupado.Sum(x => x.ValorDoDocumento);

                foreach (var item in listTransacoes)
                {
                    qtd++;
                    XElement transacao = ObtemXml(item);
                    transacoesXml.Add(transacao);
                }
            }

            // GrpHdr and the PmtInf list are passed in a single Add call, so GrpHdr becomes the
            // first child, ahead of every PmtInf.
            var elementCstmrCdtTrfInitn = cabecalho.Root?.Element(_xmlns + "CstmrCdtTrfInitn");

            // NbOfTxs counts individual payments, not groups; CtrlSum goes through FormatarValor,
            // so a total of zero or below is written as 0.
            elementCstmrCdtTrfInitn?.Add(
                new XElement(_xmlns + "GrpHdr",
                    new XElement(_xmlns + "MsgId", ContaCorrente.NumeroDaRemessa),
                    new XElement(_xmlns + "CreDtTm", ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("yyyy-MM-ddTHH:mm:ss")),
                    new XElement(_xmlns + "NbOfTxs", qtd),
                    new XElement(_xmlns + "CtrlSum", FormatarValor(valorTotal)),
                    new XElement(_xmlns + "InitgPty",
                        new XElement(_xmlns + "Nm", ContaCorrente.Sacado.Nome)
                    )),
                transacoesXml
            );

            listaDeRegistros.Add(cabecalho);
        }

        /// <summary>
        /// Keeps a payment when its ModalidadeDePagamento is in the given array, preserving the
        /// order of ListaDePagamentos.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) =>
            ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento))
                .ToList();

        /// <summary>
        /// Creates the skeleton: the XML declaration, a Document root in the pain.001 namespace
        /// with the xsi prefix, and an empty CstmrCdtTrfInitn that AdicionaRegistroXml fills later.
        /// </summary>
        private XDocument ObterCabecalhoXDocument()
        {
            var doc = new XDocument(
                new XDeclaration("1.0", "UTF-8", "no"),
                new XElement(_xmlns + "Document",
                    new XAttribute(XNamespace.Xmlns + "xsi", _xsi),
                    new XElement(_xmlns + "CstmrCdtTrfInitn")
                )
            );

            return doc;
        }

        /// <summary>
        /// Maps one payment to a complete PmtInf holding a single CdtTrfTxInf; debtor data comes
        /// from ContaCorrente and creditor data from the payment.
        /// </summary>
        private XElement ObtemXml(TransacaoDePagamento transacaoDePagamento)
        {
            // The instructed amount's currency is the payment's Moeda, or COP when that is null.
            var ccy = new XAttribute("Ccy", transacaoDePagamento.Moeda ?? CodigoMoeda);

            var prTy = ObterCodigoDoProduto(transacaoDePagamento.TipoDePagamento);

            // The creditor name passes through MaxLength(16). The creditor Id is CnpjCpf with
            // symbols and spaces removed, tagged with scheme TXID. MmbId is the creditor bank
            // code, and Prty comes from ObterPrTy.
            var element = new XElement(_xmlns + "PmtInf",
                new XElement(_xmlns + "PmtMtd", FormaDePagamentoTransferencia),
                new XElement(_xmlns + "PmtTpInf",
                    new XElement(_xmlns + "CtgyPurp",
                        new XElement(_xmlns + "Cd", prTy)
                    )
                ),
                new XElement(_xmlns + "ReqdExctnDt", transacaoDePagamento.DataDePagamento.ConverteDataParaString("yyyy-MM-dd")),
                new XElement(_xmlns + "DbtrAcct",
                    new XElement(_xmlns + "Id",
                        new XElement(_xmlns + "IBAN", ContaCorrente.NumeroDaConta.IBAN),
                        new XElement(_xmlns + "Othr",
                            new XElement(_xmlns + "Id", ContaCorrente.NumeroDaConta.NumeroDaConta)
                        )
                    ),
                    new XElement(_xmlns + "Ccy", CodigoMoeda)
                ),
                new XElement(_xmlns + "CdtTrfTxInf",
                    new XElement(_xmlns + "PmtId",
                        new XElement(_xmlns + "EndToEndId", transacaoDePagamento.SeuNumero)
                    ),
                    new XElement(_xmlns + "Amt",
                        new XElement(_xmlns + "InstdAmt",
                            ccy,
                            FormatarValor(transacaoDePagamento.ValorDoDocumento)
                        )
                    ),
                    new XElement(_xmlns + "CdtrAgt",
                        new XElement(_xmlns + "FinInstnId",
                            new XElement(_xmlns + "ClrSysMmbId",
                                new XElement(_xmlns + "MmbId", transacaoDePagamento.ContaFavorecido.CodigoDoBanco),
                                new XElement(_xmlns + "Prty", ObterPrTy(transacaoDePagamento))
                            )
                        )
                    ),
                    new XElement(_xmlns + "Cdtr",
                        new XElement(_xmlns + "Nm", transacaoDePagamento.Cedente.Nome.MaxLength(16)),
                        new XElement(_xmlns + "Id",
                            new XElement(_xmlns + "OrgId",
                                new XElement(_xmlns + "Othr",
                                    new XElement(_xmlns + "Id", transacaoDePagamento.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos()),
                                    new XElement(_xmlns + "SchmeNm",
                                        new XElement(_xmlns + "Cd", "TXID")
                                    )
                                )
                            )
                        )
                    ),
                    new XElement(_xmlns + "CdtrAcct",
                        new XElement(_xmlns + "Id",
                            new XElement(_xmlns + "Othr",
                                new XElement(_xmlns + "Id", transacaoDePagamento.ContaFavorecido.NumeroDaConta)
                            )
                        ),
                        new XElement(_xmlns + "Tp",
                            new XElement(_xmlns + "Cd", ObterTipoDeConta(transacaoDePagamento.ContaFavorecido.TipoConta))
                        )
                    ),
                    new XElement(_xmlns + "RmtInf",
                        new XElement(_xmlns + "Ustrd", transacaoDePagamento.Observacoes)
                    )
                )
            );

            return element;
        }

        /// <summary>
        /// Pix payments, to the same bank or another, always send 065 as Prty, the same literal as
        /// the layout's bank code. Every other modality repeats the creditor bank code already used
        /// in MmbId.
        /// </summary>
        private static string ObterPrTy(TransacaoDePagamento transacaoDePagamento) =>
            transacaoDePagamento.ModalidadeDePagamento switch
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco or EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco => "065",
                _ => transacaoDePagamento.ContaFavorecido.CodigoDoBanco
            };

        /// <summary>
        /// Fornecedores and Clientes map to SUPP; Salarios, Beneficios and any other type fall to
        /// SALA.
        /// </summary>
        private static string ObterCodigoDoProduto(EnumTipoDePagamentoGenerico tipoDePagamento) =>
            tipoDePagamento switch
            {
                EnumTipoDePagamentoGenerico.Fornecedores or EnumTipoDePagamentoGenerico.Clientes => "SUPP",
                EnumTipoDePagamentoGenerico.Salarios or EnumTipoDePagamentoGenerico.Beneficios => "SALA",
                _ => "SALA"
            };

        /// <summary>
        /// Only ContaCorrente yields CACC; every other account type is sent as SVGS.
        /// </summary>
        private string ObterTipoDeConta(Bancos.TipoContaBancariaEnum tipoConta) =>
            tipoConta == Bancos.TipoContaBancariaEnum.ContaCorrente ? "CACC" : "SVGS";

        /// <summary>
        /// Positive values use fixed-point with casasDecimais digits and the invariant culture, so
        /// 1234.5 gives 1234.50. Zero and negative values give 0, with no decimals.
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2) =>
            valor > 0 ? valor.ToString(string.Format("F{0}", casasDecimais), CultureInfo.InvariantCulture) : 0.ToString(CultureInfo.InvariantCulture);
    }
}
