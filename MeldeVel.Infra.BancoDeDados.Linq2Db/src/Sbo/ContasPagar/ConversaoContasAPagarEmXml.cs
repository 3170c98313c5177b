/*
 * Builds the XML text for an outgoing vendor payment from a payable (`contaPagarDoSap`) and,
 * optionally, its stored counterpart (`contaPagarBancoDeDados`). `ObterXml` wraps everything in a
 * BOM for `bodi_VendorPayments`. It then fills, in this order, the `Payments` header row, an
 * optional bill-of-exchange group, an optional checks group, an accounts group for account-type
 * payables, and the `Payments_Invoices` rows. Every field passes both objects and a selector to
 * the `Append` extensions, so each nested item is paired with a stored match or an empty instance.
 * Each call builds a fresh `StringBuilder`, so no state is kept between calls.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;

using Xmls;
using Dominio.Sbo.ContasPagar;
using Dominio.Sbo.ContasRecebers;
using System.Text;
using static Tipos.Extensoes.ConvertExtentions;
using static Tipos.Extensoes.ExtensoesDeString;
using static Xmls.ConversaoEmXmlExtentions;

using DominioContaPagar = Dominio.Sbo.ContasPagar;

public class ConversaoContasAPagarEmXml
{
    public string ObterXml(DominioContaPagar.ContaPagar contaPagarDoSap, DominioContaPagar.ContaPagar contaPagarBancoDeDados = null)
    {
        // A missing stored payable becomes an empty `ContaPagar`, so selectors such as `x =>
        // x.CodigoDoParceiro` on the stored side get an object rather than null.
        contaPagarBancoDeDados = contaPagarBancoDeDados ?? new DominioContaPagar.ContaPagar();

        var xml = new StringBuilder().AppendXmlBomFor(BusinessObjectInfo.bodi_VendorPayments, bom => AppendPayments(contaPagarDoSap, contaPagarBancoDeDados, bom)).ToString();

        return xml;
    }

    /// <summary>
    /// Emits the BOM body. Sections appear in the output in the order they are called here. The
    /// `Payments` row is built by the other `AppendPayments` overload; the call below resolves to
    /// it because its builder comes first in the parameter list.
    /// </summary>
    private void AppendPayments(DominioContaPagar.ContaPagar contaPagarDoSap, DominioContaPagar.ContaPagar contaPagarBancoDeDados, StringBuilder bom)
    {
        bom.AppendGroup("Payments", payment => payment.AppendRow(row => AppendPayments(row, contaPagarDoSap, contaPagarBancoDeDados)));

        PreencherDadosDoBoletoSapCasoNecessario(contaPagarDoSap, contaPagarBancoDeDados, bom);

        PreencherDadosDeChequesCasoNecessario(contaPagarDoSap, contaPagarBancoDeDados, bom);

        // Only account-type payables get a `Payments_Accounts` group; customer and supplier
        // payables skip it.
        if (contaPagarDoSap.TipoDeObjeto == DominioContaPagar.ContaPagarTipoEnum.ContaPagarConta)
        {
            bom.AppendGroup("Payments_Accounts", paymentAccountsSb => AppendPaymentsAccounts(paymentAccountsSb, contaPagarDoSap, contaPagarBancoDeDados));
        }

        // `Payments_Invoices` is always emitted, even when `Parcelas` holds no items.
        bom.AppendGroup("Payments_Invoices", paymentsInvoicesSb => AppendPaymentsInvoices(paymentsInvoicesSb, contaPagarDoSap, contaPagarBancoDeDados));
    }

    /// <summary>
    /// Writes one row per installment of `contaPagarDoSap`. Only installments on that side produce
    /// rows; stored installments with no counterpart there are ignored.
    /// </summary>
    private void AppendPaymentsInvoices(StringBuilder stringBuilder, DominioContaPagar.ContaPagar contaPagarDoSap, DominioContaPagar.ContaPagar contaPagarBancoDeDados)
    {
        // Rows are sorted by `DocumentoId`, then `ParcelaId`. For example, installments (5,2),
        // (5,1) and (3,1) are written as (3,1), (5,1), (5,2).
        foreach (var invoiceDoSap in contaPagarDoSap.Parcelas.OrderBy(c => c.DocumentoId).ThenBy(c => c.ParcelaId))
        {
            // The stored match needs both `DocumentoId` and `ParcelaId` to agree. With no match,
            // an empty `ContaPagarParcela` is used, so the row is built as if nothing was stored.
            var docLineFromDb = contaPagarBancoDeDados.Parcelas.FirstOrDefault(c => c.DocumentoId == invoiceDoSap.DocumentoId && c.ParcelaId == invoiceDoSap.ParcelaId) ?? new();

            stringBuilder.AppendRow(xb => AppendPaymentInvoices(xb, invoiceDoSap, docLineFromDb));
        }
    }

    /// <summary>
    /// Fills one invoice row. The fixed fields come first, then conditional amounts, then the
    /// type-specific discount or line, and last the user fields. `InvoiceType` is derived from
    /// `TipoDocumentoId` with no stored counterpart.
    /// </summary>
    private void AppendPaymentInvoices(StringBuilder stringBuilder, DominioContaPagar.ContaPagarParcela parcelaContaApagarSap, DominioContaPagar.ContaPagarParcela parcelaContaApagaBanco)
    {
        stringBuilder.Append("DocEntry", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.DocumentoId)
                     .Append("InvoiceType", GetInvoiceType(parcelaContaApagarSap), null)
                     .Append("InstallmentId", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.ParcelaId)
                     .Append("SumApplied", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.ValorTotalDocumento, false)
                     .Append("PaidSum", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.ValorTotalPagamento, false)
                     .Append("DistributionRule", parcelaContaApagarSap, parcelaContaApagaBanco, c => c.Dimensao1)
                     .Append("DistributionRule2", parcelaContaApagarSap, parcelaContaApagaBanco, c => c.Dimensao2)
                     .Append("DistributionRule3", parcelaContaApagarSap, parcelaContaApagaBanco, c => c.Dimensao3)
                     .Append("DistributionRule4", parcelaContaApagarSap, parcelaContaApagaBanco, c => c.Dimensao4)
                     .Append("DistributionRule5", parcelaContaApagarSap, parcelaContaApagaBanco, c => c.Dimensao5);

        // `AppliedFC` and `AppliedSys` appear only when `ValorAplicado` is positive. `AppliedSys`
        // takes `ValorTotalDocumento`, the same value as `SumApplied`, not `ValorAplicado`.
        if (parcelaContaApagarSap.ValorAplicado > decimal.Zero)
        {
           stringBuilder.Append("AppliedFC", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.ValorAplicado, false)
                        .Append("AppliedSys", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.ValorTotalDocumento, false);
        }

        // These two conditions split on type 30 (`it_JournalEntry` in `GetInvoiceType`). Other
        // types get `TotalDiscount`; type 30 instead gets `DocLine`, set to its `ParcelaId`. A row
        // never has both.
        if (parcelaContaApagarSap.TipoDocumentoId != 30)
        {
            stringBuilder.Append("TotalDiscount", parcelaContaApagarSap, parcelaContaApagaBanco, (x) => x.ValorDoDesconto, false);
        }

        if (parcelaContaApagarSap.TipoDocumentoId == 30)
        {
            stringBuilder.Append("DocLine", parcelaContaApagarSap.ParcelaId);
        }

        // Each user field is emitted as an element named by its key and appended after all fixed
        // fields. It takes only the value from `contaPagarDoSap`, with no stored counterpart.
        foreach (var invoiceUdfSap in parcelaContaApagarSap.CamposDeUsuario)
        {
            stringBuilder.Append(invoiceUdfSap.Key, invoiceUdfSap.Value);
        }
    }

    /// <summary>
    /// Maps `TipoDocumentoId` to an invoice-type token. For example, 18 gives `it_PurchaseInvoice`
    /// and 204 gives `it_PurchaseDownPayment`. Any unlisted id yields an empty string rather than
    /// an error.
    /// </summary>
    private string GetInvoiceType(DominioContaPagar.ContaPagarParcela invoiceDoSap)
    {
        switch (invoiceDoSap.TipoDocumentoId)
        {
            case -2:
                return "it_OpeningBalance";
            case 13:
                return "it_Invoice";
            case 18:
                return "it_PurchaseInvoice";
            case 14:
                return "it_CredItnote";
            case 19:
                return "it_PurchaseCreditNote";
            case 204:
                return "it_PurchaseDownPayment";
            case 30:
                return "it_JournalEntry";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Builds the single `Payments` header row. Payment type, object code and priority are
    /// constants, and the doc type comes from `TipoDeObjeto`. The partner, dates, project, branch,
    /// remarks and attachment are taken from both objects. Cash and transfer fields are added only
    /// when their amounts are positive.
    /// </summary>
    private void AppendPayments(StringBuilder stringBuilder, DominioContaPagar.ContaPagar contaPagarParaSalvar, DominioContaPagar.ContaPagar contaPagarBancoDeDados)
    {
        stringBuilder.Append("PaymentType", "bopt_None", null)
                     .Append("DocObjectCode", "bopot_OutgoingPayments", null)
                     .Append("PaymentPriority", "bopp_Priority_6", null)
                     .Append("DocType", ObterDocType(contaPagarParaSalvar.TipoDeObjeto), null)
                     .Append("DocTypte", ObterDocType(contaPagarParaSalvar.TipoDeObjeto), null)
                     .Append("CardCode", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.CodigoDoParceiro)
                     .Append("CardName", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.NomeDoParceiro)
                     .Append("DocDate", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.DataDeLancamento)
                     .Append("TaxDate", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.DataDoDocumento)
                     .Append("DueDate", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.DataDeVencimento)
                     .Append("ProjectCode", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.Projeto)
                     .Append("BPLID", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.CodigoDaFilial)
                     .Append("JournalRemarks", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.ObervacoesDoDiario)
                     .Append("AttachmentEntry", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.AnexoId);

        // Called before the transfer block. When the transfer carries its own currency,
        // `AppendMoedaDoDocumento` writes nothing, and the transfer block below supplies
        // `DocCurrency` and `DocRate` instead.
        AppendMoedaDoDocumento(stringBuilder, contaPagarParaSalvar, contaPagarBancoDeDados);

        // Both a positive cash amount and a non-empty cash account are required. A cash amount
        // with no account emits neither field.
        if (contaPagarParaSalvar.ValorPagamentoDinheiro > decimal.Zero && !string.IsNullOrEmpty(contaPagarParaSalvar.ContaContabilDinheiro))
        {
            stringBuilder.Append("CashAccount", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.ContaContabilDinheiro)
                         .Append("CashSum", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.ValorPagamentoDinheiro, false);
        }

        // A null `Transferencia` counts as zero, so the block is skipped. The null-conditional
        // keeps `ValorTotal` from being read on null.
        if ((contaPagarParaSalvar.Transferencia?.ValorTotal ?? decimal.Zero) > decimal.Zero)
        {
            var transferSalva = contaPagarParaSalvar.Transferencia;
            // With no stored transfer, an empty one stands in, so the selectors below always
            // receive an object.
            var transferDoBanco = contaPagarBancoDeDados.Transferencia ?? new();

            stringBuilder.Append("TransferAccount", transferSalva, transferDoBanco, (x) => x.ContaContabil)
                             .Append("TransferSum", transferSalva, transferDoBanco, (x) => x.ValorTotal.To<double>(), false)
                             .Append("TransferDate", transferSalva, transferDoBanco, (x) => x.DataTransferencia)
                             .Append("TransferReference", transferSalva, transferDoBanco, (x) => x.Referencia);

            if (!string.IsNullOrEmpty(transferSalva.Moeda))
                stringBuilder.Append("DocCurrency", transferSalva, transferDoBanco, (x) => x.Moeda);

            // `DocRate` is written only for a positive rate; a zero rate leaves the element out.
            if (transferSalva.TaxaMoeda > decimal.Zero)
                stringBuilder.Append("DocRate", transferSalva, transferDoBanco, (x) => x.TaxaMoeda.To<double>(), false);
        }
    }

    /// <summary>
    /// Writes the payable's own currency and rate. It returns early when the payable has no
    /// currency. It also returns when the transfer has a currency, even if the transfer amount is
    /// zero and the transfer block is skipped.
    /// </summary>
    private void AppendMoedaDoDocumento(StringBuilder stringBuilder, DominioContaPagar.ContaPagar contaPagarParaSalvar, DominioContaPagar.ContaPagar contaPagarBancoDeDados)
    {
        if (string.IsNullOrEmpty(contaPagarParaSalvar.Moeda) || !string.IsNullOrEmpty(contaPagarParaSalvar.Transferencia?.Moeda)) return;

        stringBuilder.Append("DocCurrency", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.Moeda);

        if (contaPagarParaSalvar.TaxaMoeda > decimal.Zero)
            stringBuilder.Append("DocRate", contaPagarParaSalvar, contaPagarBancoDeDados, (x) => x.TaxaMoeda.To<double>(), false);
    }

    /// <summary>
    /// Converts the payable kind into the doc-type token. There are three accepted values, and
    /// anything else throws `ArgumentOutOfRangeException`.
    /// </summary>
    private string ObterDocType(DominioContaPagar.ContaPagarTipoEnum contaReceberTipoEnum)
    {
        return contaReceberTipoEnum switch
        {
            DominioContaPagar.ContaPagarTipoEnum.ContaPagarCliente => "rCustomer",
            DominioContaPagar.ContaPagarTipoEnum.ContaPagarConta => "rAccount",
            DominioContaPagar.ContaPagarTipoEnum.ContaPagarFornecedor => "rSupplier",
            _ => throw new ArgumentOutOfRangeException(nameof(contaReceberTipoEnum), contaReceberTipoEnum, null)
        };
    }

    /// <summary>
    /// Writes exactly one accounts row for the payable.
    /// </summary>
    private void AppendPaymentsAccounts(StringBuilder stringBuilder, DominioContaPagar.ContaPagar contaPagarDoSap, DominioContaPagar.ContaPagar contaPagarBancoDeDados)
    {
        stringBuilder.AppendRow(xb => AppendPaymentAccounts(xb, contaPagarDoSap, contaPagarBancoDeDados));
    }

    /// <summary>
    /// `SumPaid` and `GrossAmount` both come from `ValorPagamentoDinheiro`. The account is
    /// `ContaContabil`, not the cash account used in the header, and the five profit centers map to
    /// `CentroDeCusto` through `CentroDeCusto5`.
    /// </summary>
    private void AppendPaymentAccounts(StringBuilder stringBuilder, DominioContaPagar.ContaPagar contaPagarDoSap, DominioContaPagar.ContaPagar contaPagarBancoDeDados)
    {
        stringBuilder.Append("AccountCode", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.ContaContabil)
                     .Append("SumPaid", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.ValorPagamentoDinheiro, false)
                     .Append("GrossAmount", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.ValorPagamentoDinheiro, false)
                     .Append("ProfitCenter", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.CentroDeCusto)
                     .Append("ProfitCenter2", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.CentroDeCusto2)
                     .Append("ProfitCenter3", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.CentroDeCusto3)
                     .Append("ProfitCenter4", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.CentroDeCusto4)
                     .Append("ProfitCenter5", contaPagarDoSap, contaPagarBancoDeDados, (x) => x.CentroDeCusto5);
    }

    private void PreencherDadosDeChequesCasoNecessario(DominioContaPagar.ContaPagar contaPagarParaSalvar, DominioContaPagar.ContaPagar contaPagarBancoDeDados, StringBuilder stringBuilder)
    {
        // A null or empty `Cheques` list omits the `Payments_Checks` group entirely.
        if (contaPagarParaSalvar.Cheques == null || !contaPagarParaSalvar.Cheques.Any()) return;

        stringBuilder.AppendGroup("Payments_Checks", stringChechs => AppendChecks(contaPagarParaSalvar, contaPagarBancoDeDados, stringChechs));
    }

    private void AppendChecks(DominioContaPagar.ContaPagar contaPagarParaSalvar, DominioContaPagar.ContaPagar contaPagarBancoDeDados, StringBuilder stringChechs)
    {
        // Writes one row per check in the payable, in list order.
        foreach (var chequeSap in contaPagarParaSalvar.Cheques)
        {
            // A stored check matches on bank code, checking account, branch and ledger account
            // together. `FirstOrDefault` means two checks sharing these four values pair with the
            // same stored check. With no match, an empty `ContaPagarCheque` is used.
            var chequeBancoDeDados = contaPagarBancoDeDados.Cheques.FirstOrDefault(c =>
                c.CodigoDoBanco == chequeSap.CodigoDoBanco &&
                c.ContaCorrente == chequeSap.ContaCorrente &&
                c.Agencia == chequeSap.Agencia &&
                c.ContaContabil == chequeSap.ContaContabil) ?? new DominioContaPagar.ContaPagarCheque();

            stringChechs.AppendRow(stringBuilder => AppendCheques(stringBuilder, chequeSap, chequeBancoDeDados));
        }
    }

    /// <summary>
    /// Fills one check row. `CheckSum` converts `Valor` to double, and `ManualCheck` becomes `tYES`
    /// or `tNO` through `ObterChequeManual`.
    /// </summary>
    private void AppendCheques(StringBuilder stringBuilder, DominioContaPagar.ContaPagarCheque chequeSap, DominioContaPagar.ContaPagarCheque chequeBancoDeDados)
    {
        stringBuilder.Append("BankCode", chequeSap, chequeBancoDeDados, (x) => x.CodigoDoBanco)
                     .Append("AccounttNum", chequeSap, chequeBancoDeDados, (x) => x.ContaCorrente)
                     .Append("CountryCode", chequeSap, chequeBancoDeDados, (x) => x.PaisDoBanco)
                     .Append("Branch", chequeSap, chequeBancoDeDados, (x) => x.Agencia)
                     .Append("DueDate", chequeSap, chequeBancoDeDados, (x) => x.DataVencimento)
                     .Append("Details", chequeSap, chequeBancoDeDados, (x) => x.Observacao)
                     .Append("CheckAccount", chequeSap, chequeBancoDeDados, (x) => x.ContaContabil)
                     .Append("CheckSum", chequeSap, chequeBancoDeDados, (x) => x.Valor.To<double>(), false)
                     .Append("ManualCheck", chequeSap, chequeBancoDeDados, (x) => ObterChequeManual(x.ChequeManual));

        // `CheckNumber` is written only for manual checks; for other checks the element is left
        // out.
        if (chequeSap.ChequeManual)
            stringBuilder.Append("CheckNumber", chequeSap, chequeBancoDeDados, (x) => x.NumeroCheque);
    }

    private string ObterChequeManual(bool ehChequeManul)
    {
        return ehChequeManul ? "tYES" : "tNO";
    }

    /// <summary>
    /// Adds the bill of exchange only when `Boleto` exists and its `ValorPagamento` is positive; a
    /// null `Boleto` counts as zero.
    /// </summary>
    private void PreencherDadosDoBoletoSapCasoNecessario(DominioContaPagar.ContaPagar contaPagarParaSalvar, DominioContaPagar.ContaPagar contaPagarBancoDeDados, StringBuilder stringBuilder)
    {
        if ((contaPagarParaSalvar.Boleto?.ValorPagamento ?? decimal.Zero).To<decimal>() <= decimal.Zero) return;

        var boletoSalva = contaPagarParaSalvar.Boleto;
        // With no stored boleto, an empty one stands in for the selectors.
        var boletoBancoDeDados = contaPagarBancoDeDados.Boleto ?? new();

        // The group is written first. `BillOfExchangeAmount` is then appended to the same builder,
        // after the group and outside it, not inside the group's content.
        stringBuilder
            .AppendGroup("Payments_BillOfExchange", stringBillOfExchange => AppendBillOfExchange(boletoSalva, boletoBancoDeDados, stringBillOfExchange))
            .Append("BillOfExchangeAmount", boletoSalva, boletoBancoDeDados, (x) => x.ValorPagamento, false);
    }

    private void AppendBillOfExchange(DominioContaPagar.ContaPagarBoleto boletoSalva, DominioContaPagar.ContaPagarBoleto boletoBancoDeDados, StringBuilder billOfExchange)
    {
        // `Remarks` passes `Observacoes` through `MaxLength(250)` before it is appended.
        billOfExchange.Append("PaymentMethodCode", boletoSalva, boletoBancoDeDados, (x) => x.FormaDePagamento)
                      .Append("Remarks", boletoSalva, boletoBancoDeDados, (x) => x.Observacoes.MaxLength(250))
                      .Append("BPBankCountry", boletoSalva, boletoBancoDeDados, (x) => x.PaisDoBanco)
                      .Append("BPBankCode", boletoSalva, boletoBancoDeDados, (x) => x.CodigoDoBanco)
                      .Append("BPBankAct", boletoSalva, boletoBancoDeDados, (x) => x.ContaCorrente)
                      .Append("BillOfExchangeDueDate", boletoSalva, boletoBancoDeDados, (x) => x.DataPagamento);
    }
}
