/*
 * Builds a Citibank payment order as an ISO 20022 pain.001.001.03 XML document and writes it over
 * a given file path. CorrigirArquivosQuandoNecessario drives the flow. AdicionaRegistroXml picks
 * the account's payments of the listed modalities and turns each one into a PmtInf element through
 * ObtemXml. It then fills the group header with the count and sum and attaches everything under
 * the skeleton from ObterCabecalhoXDocument. Debtor data comes from the shared ContaCorrente and
 * creditor data from each transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;


namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3
{
    /// <summary>
    /// Implementa a geração do arquivo de remessa para CITIBANK
    /// </summary>
    public class RemessaCitibankXmlV3 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Local instrument code written in every PmtInf, next to a proprietary code chosen per
        /// transaction.
        /// </summary>
        private const string Instrumento = "CCP";
        /// <summary>
        /// Currency code used when a transaction's Moeda is null.
        /// </summary>
        private const string CodigoMoeda = "GBP";
        private const string FormaDePagamentoTransferencia = "TRF";

        public RemessaCitibankXmlV3()
        {
            LayoutBancario = new CitiBankXmlV3Layout();
        }

        /// <summary>
        /// The header and trailer types each hold one string field, so this engine describes a
        /// plain delimited file, not the XML.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new FileHelpers.MultiRecordEngine(typeof(RegistroXmlV3Header), typeof(RegistroXmlV3Trailer));
        }

        /// <summary>
        /// Returns an empty list; the XML content is produced in CorrigirArquivosQuandoNecessario
        /// instead.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            return new List<object>();
        }

        private void AdicionaRegistros(List<object> listaDeRegistros)
        {
            AdicionaRegistroXml(listaDeRegistros);
        }
        /// <summary>
        /// Clearing member id that is always written for the debtor agent, and for the creditor
        /// agent when the beneficiary has no routing code.
        /// </summary>
        private const string MmbIdPadrao = "021000089";
        /// <summary>
        /// Scheme code attached to the creditor account when it has no IBAN.
        /// </summary>
        private const string CodigoUk = "UKL";
        /// <summary>
        /// Default namespace for every element; _xsi is only declared on the root under the xsi
        /// prefix.
        /// </summary>
        private readonly XNamespace _xmlns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
        private readonly XNamespace _xsi = "http://www.w3.org/2001/XMLSchema-instance";


        /// <summary>
        /// Rebuilds the whole payment file from ContaCorrente and replaces whatever is at the path,
        /// since append is false, so earlier content is discarded.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var listaDeRegistros = new List<object>();

            AdicionaRegistros(listaDeRegistros);

            using (System.IO.StreamWriter fileStreamWriter = new System.IO.StreamWriter(caminhoENomeDoArquivo, false, System.Text.Encoding.UTF8))
            {
                // Each entry is written through its ToString, so the XDocument is serialized to
                // text here.
                listaDeRegistros.ForEach(registro => { fileStreamWriter.Write(registro); });
            }
        }

        private void AdicionaRegistroXml(List<object> listaDeRegistros)
        {
            // Only these modalities reach the XML; payments of any other modality in the account
            // are left out.
            var transacoesDesseRegistro = new[]
          {
                    EnumModalidadesDePagamentoGenerico.TedCip,
                    EnumModalidadesDePagamentoGenerico.TedStr,
                    EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                    EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                    EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                    EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                    EnumModalidadesDePagamentoGenerico.DocCompe
                };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            var transacoesXml = new List<XElement>();
            // The running count and total feed NbOfTxs and CtrlSum, so both must be complete
            // before the group header is built below.
            var qtdOP = 0;

            decimal totalBatchAmount = 0;
            // With no matching payment nothing is added to the list, and the file at the path ends
            // up empty.
            if (!transacoes.Any()) return;

            // GroupBy keeps the order in which each group first appears, so payments with the same
            // modality and payment type come out side by side; for example, modalities A, B, A
            // yield A, A, B.
            var transacoesAgrupadas = transacoes.GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento }).ToList();
            XDocument cabecalhoXmlDocument = ObterCabecalhoXDocument();
            foreach (var registros in transacoesAgrupadas)
            {
                var listaDeRegistros2 = registros.ToList();

                // Sums the raw values, so a negative amount lowers CtrlSum even though
                // FormatarValor writes that payment's own InstdAmt as 0.
                totalBatchAmount += registros.Sum(x => x.ValorDoDocumento);

                foreach (var transacao in listaDeRegistros2)
                {
                    qtdOP++;
                    var tr = ObtemXml(transacao);
                    transacoesXml.Add(tr);
                }
            }

            // Finds the empty CstmrCdtTrfInitn created by ObterCabecalhoXDocument; GrpHdr is added
            // first and the PmtInf list after it, matching the pain.001 order of group header
            // before payment information.
            var xml = cabecalhoXmlDocument.Root?.Element(_xmlns + "CstmrCdtTrfInitn");
            xml?.Add(new XElement(_xmlns + "GrpHdr",
                    new XElement(_xmlns + "MsgId", ContaCorrente.NumeroDaRemessa),
                    new XElement(_xmlns + "CreDtTm", ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("yyyy-MM-ddTHH:mm:ss")),
                    new XElement(_xmlns + "NbOfTxs", qtdOP),
                    new XElement(_xmlns + "CtrlSum", FormatarValor(totalBatchAmount)),
                    new XElement(_xmlns + "InitgPty",
                        new XElement(_xmlns + "Nm", ContaCorrente.Sacado.Nome))),
                    transacoesXml
                );

            // The whole document is one record, written in a single piece by the caller.
            listaDeRegistros.Add(cabecalhoXmlDocument);
        }

        /// <summary>
        /// Builds the skeleton: an XML declaration, a Document root in the pain.001 namespace that
        /// declares the xsi prefix, and an empty CstmrCdtTrfInitn child for AdicionaRegistroXml to
        /// fill.
        /// </summary>
        private XDocument ObterCabecalhoXDocument()
        {
            var customNamespace = _xmlns + "CstmrCdtTrfInitn";
            const string Xsischemalocation = "Document";

            var xDocument = new XDocument(
                    new XDeclaration("1.0", "UTF-8", "no"),
                    new XElement(_xmlns + Xsischemalocation,
                        new XAttribute(XNamespace.Xmlns + "xsi", _xsi),
                        new XElement(customNamespace))
                );

            return xDocument;
        }

        /// <summary>
        /// Maps one transaction to a PmtInf block holding exactly one CdtTrfTxInf, with PmtInfId
        /// and EndToEndId both taken from SeuNumero. The creditor account is written as IBAN when
        /// one is present, otherwise as the account number under the UKL scheme. A null beneficiary
        /// routing code falls back to MmbIdPadrao.
        /// </summary>
        private XElement ObtemXml(TransacaoDePagamento transacaoDePagamento)
        {
            // A "$" becomes USD and null falls back to GBP; any other value is written as given,
            // so "EUR" stays "EUR".
            var moedaOrigem = transacaoDePagamento.Moeda == "$" ? "USD" : (transacaoDePagamento.Moeda ?? CodigoMoeda);
            var moedaXml = new XAttribute("Ccy", moedaOrigem);
            // These two values depend only on the debtor's bank code, and only Pix modalities use
            // them below.
            var ukOtherScheme = ContaCorrente.NumeroDaConta.CodigoDoBanco == "388" ? "CITI499" : "CITI962";
            var ukServiceLevelId = ContaCorrente.NumeroDaConta.CodigoDoBanco == "388" ? "URGP" : "URNS";

            var modalidades = new List<EnumModalidadesDePagamentoGenerico>
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
            };

            var isPixTransferenciaModality = modalidades.Contains(transacaoDePagamento.ModalidadeDePagamento);
            // Pix transfers get the service level and proprietary code that depend on the bank
            // code; every other modality gets NURG and CITI392.
            var clrSysServiceLevel = isPixTransferenciaModality ? ukServiceLevelId : "NURG";
            var clrSysProprietary = isPixTransferenciaModality ? ukOtherScheme : "CITI392";

            return new XElement(_xmlns + "PmtInf",
            new XElement(_xmlns + "PmtInfId", transacaoDePagamento.SeuNumero),
            new XElement(_xmlns + "PmtMtd", FormaDePagamentoTransferencia),
            new XElement(_xmlns + "PmtTpInf",
                new XElement(_xmlns + "SvcLvl",
                    new XElement(_xmlns + "Cd", clrSysServiceLevel)),
                new XElement(_xmlns + "LclInstrm",
                    new XElement(_xmlns + "Cd", Instrumento),
                    new XElement(_xmlns + "Prtry", clrSysProprietary))),
            new XElement(_xmlns + "ReqdExctnDt", transacaoDePagamento.DataDePagamento.ConverteDataParaString("yyyy-MM-dd")),
            new XElement(_xmlns + "Dbtr",
                new XElement(_xmlns + "Nm", ContaCorrente.Sacado.Nome),
                new XElement(_xmlns + "Id",
                    new XElement(_xmlns + "OrgId",
                        new XElement(_xmlns + "Othr",
                            new XElement(_xmlns + "Id",
                                ContaCorrente.Sacado.CnpjCpf
                                .RemovaSimbolos()
                                .RemovaEspacos()
                            )
                        )
                     )
                )
            ),
            new XElement(_xmlns + "DbtrAcct",
                new XElement(_xmlns + "Id",
                    new XElement(_xmlns + "Othr",
                        new XElement(_xmlns + "Id", ContaCorrente.NumeroDaConta.NumeroDaConta)))),
            new XElement(_xmlns + "DbtrAgt",
                new XElement(_xmlns + "FinInstnId",
                    new XElement(_xmlns + "BIC", ContaCorrente.NumeroDaConta.CodigoSwiftContaEmpresa),
                    new XElement(_xmlns + "ClrSysMmbId",
                        new XElement(_xmlns + "MmbId", MmbIdPadrao)))),
            new XElement(_xmlns + "CdtTrfTxInf",
                new XElement(_xmlns + "PmtId",
                    new XElement(_xmlns + "EndToEndId", transacaoDePagamento.SeuNumero)),
                new XElement(_xmlns + "Amt",
                    new XElement(_xmlns + "InstdAmt",
                        moedaXml,
                        FormatarValor(transacaoDePagamento.ValorDoDocumento))),
                new XElement(_xmlns + "CdtrAgt",
                    new XElement(_xmlns + "FinInstnId",
                        new XElement(_xmlns + "BIC", transacaoDePagamento.ContaFavorecido.CodigoSwiftContaParceiro),
                            new XElement(_xmlns + "ClrSysMmbId",
                                new XElement(_xmlns + "MmbId", transacaoDePagamento.Cedente.CodigoDeRoteamentoDoBeneficiario ?? MmbIdPadrao)))),
                new XElement(_xmlns + "Cdtr",
                    new XElement(_xmlns + "Nm", transacaoDePagamento.Cedente.Nome.MaxLength(16))),
                new XElement(_xmlns + "CdtrAcct",
                    new XElement(_xmlns + "Id",
                        string.IsNullOrWhiteSpace(transacaoDePagamento.ContaFavorecido.IBAN)
                        ? new XElement(_xmlns + "Othr",
                            new XElement(_xmlns + "Id", transacaoDePagamento.ContaFavorecido.NumeroDaConta),
                            new XElement(_xmlns + "SchmeNm",
                                new XElement(_xmlns + "Cd", CodigoUk)))
                       : new XElement(_xmlns + "IBAN", transacaoDePagamento.ContaFavorecido.IBAN)),
                    new XElement(_xmlns + "Tp",
                        new XElement(_xmlns + "Cd", transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco))),
                new XElement(_xmlns + "Purp",
                    new XElement(_xmlns + "Cd", ConverterParaTipoDePagamento(transacaoDePagamento.TipoDePagamento))),
                new XElement(_xmlns + "RmtInf",
                    new XElement(_xmlns + "Ustrd", transacaoDePagamento.Observacoes))));
        }

        /// <summary>
        /// Fornecedores and Clientes map to IVPT, and Salarios and Beneficios map to SALA; the
        /// result goes into the Purp code.
        /// </summary>
        private static string ConverterParaTipoDePagamento(EnumTipoDePagamentoGenerico tipoDePagamentoGenerico)
        {
            switch (tipoDePagamentoGenerico)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                case EnumTipoDePagamentoGenerico.Clientes:
                    return TipoDePagamentoCitibankXmlV3.PagamentoDeFornecedoresOuClientes;

                case EnumTipoDePagamentoGenerico.Salarios:
                case EnumTipoDePagamentoGenerico.Beneficios:
                    return TipoDePagamentoCitibankXmlV3.PagamentoDeSalariosOuBeneficios;

                // Any other payment type is sent as IVPT rather than failing.
                default:
                    return TipoDePagamentoCitibankXmlV3.PagamentoDeFornecedoresOuClientes;
            }
        }
        /// <summary>
        /// Positive values get fixed decimals in the invariant culture, so 1234.5 gives "1234.50";
        /// zero or a negative value gives "0" with no decimals.
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2) => valor > 0 ? valor.ToString($"F{casasDecimais}", CultureInfo.InvariantCulture) : 0m.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Keeps the account's payments whose modality is in the array, in their original order.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) => ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();

    }
}
