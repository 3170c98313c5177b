/*
 * Builds the XML document for an incoming payment from two ContaReceber snapshots: the one to be
 * saved and, optionally, the one already stored in the database. ObterXml opens the document
 * through AppendXmlBomFor, and the private AppendPayments overload then writes groups in a fixed
 * order: the payment header row, credit cards, checks, the account row and the invoice rows. Each
 * child collection of the new snapshot is walked in turn. Each item is paired with the stored item
 * that has the same key fields, or with a blank instance when none matches, and both go to the
 * Append extension along with a field selector. Enum values are turned into fixed string tokens by
 * small switch helpers.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;

using Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Linq;
using System.Text;
using Dominio.Sbo.ContasRecebers;

public class ConversaoDeContasAReceberEmXml
{
    private const int Zero = 0;
    public string ObterXml(ContaReceber parceiroDoSap, ContaReceber parceiroDoBancoDeDados = null)
    {
        // With no stored snapshot, an empty ContaReceber stands in, so every later lookup and
        // every paired Append call has a non-null database-side object to work with.
        parceiroDoBancoDeDados = parceiroDoBancoDeDados ?? new ContaReceber();

        string xml =
            new StringBuilder()
            .AppendXmlBomFor(24,
                bom => AppendPayments(parceiroDoSap, parceiroDoBancoDeDados, bom)
            )
            .ToString();

        return xml;
    }

    private void AppendPayments(ContaReceber parceiroDoSap, ContaReceber parceiroDoBancoDeDados, StringBuilder bom)
    {
        // The header group always holds exactly one row, built from the header fields of both
        // snapshots.
        bom.AppendGroup("Payments", payment => payment.AppendRow(
            row => AppendPayments(row, parceiroDoSap, parceiroDoBancoDeDados)
            )
        );

        // The card group is written only when the new snapshot has at least one card, so a payment
        // without cards has no Payments_CreditCards element at all.
        if (parceiroDoSap.CartoesCredito.Any())
            bom.AppendGroup("Payments_CreditCards", 
                formasDePagamento => AppendPaymentsCreditCards(
                    formasDePagamento,
                    parceiroDoSap,
                    parceiroDoBancoDeDados
                )
            );

        PreencherDadosDeChequesCasoNecessario(parceiroDoSap, parceiroDoBancoDeDados, bom);

        // Only account-type payments (TipoObjeto Conta) get the single Payments_Accounts row;
        // customer and supplier payments skip it.
        if (parceiroDoSap.TipoObjeto == ContaReceberTipoEnum.Conta)
        {
            bom.AppendGroup("Payments_Accounts", 
                paymentAccountsSb => AppendPaymentsAccounts(paymentAccountsSb, parceiroDoSap, parceiroDoBancoDeDados));
        }

        // The invoices group is always opened, even when Notas is empty, in which case it contains
        // no rows.
        bom.AppendGroup("Payments_Invoices", 
            paymentsInvoicesSb => AppendPaymentsInvoices(paymentsInvoicesSb, parceiroDoSap, parceiroDoBancoDeDados));
    }

    private void PreencherDadosDeChequesCasoNecessario(ContaReceber contaAReceberParaSalvar, ContaReceber contaAReceberBancoDeDados, StringBuilder stringBuilder)
    {
        // A null or empty Cheques collection on the new snapshot returns early, so no
        // Payments_Checks group is emitted.
        if (contaAReceberParaSalvar?.Cheques == null|| !contaAReceberParaSalvar.Cheques.Any())
            return;

        stringBuilder.AppendGroup("Payments_Checks",
                stringChecks => AppendChecks(contaAReceberParaSalvar, contaAReceberBancoDeDados, stringChecks)
        );
    }

    private void AppendChecks(ContaReceber contaAReceberParaSalvar, ContaReceber contaAReceberBancoDeDados, StringBuilder stringChechs)
    {
        foreach (var chequeSap in contaAReceberParaSalvar.Cheques)
        {
            // A stored cheque matches only when bank code, current account, branch and ledger
            // account are all equal; if none matches, a blank ContaAReceberCheque is paired
            // instead. If several stored cheques share those four values, the first one is used.
            var chequeBancoDeDados = contaAReceberBancoDeDados.Cheques
                .FirstOrDefault(c => c.CodigoDoBanco == chequeSap.CodigoDoBanco &&
                    c.ContaCorrente == chequeSap.ContaCorrente &&
                    c.Agencia == chequeSap.Agencia &&
                    c.ContaContabil == chequeSap.ContaContabil) 
                ?? new ContaAReceberCheque();

            stringChechs.AppendRow(stringBuilder =>AppendCheques(stringBuilder, chequeSap, chequeBancoDeDados));
        }
    }

    private void AppendCheques(StringBuilder stringBuilder, ContaAReceberCheque chequeSap, ContaAReceberCheque chequeBancoDeDados)
    {
        // The new cheque and its stored counterpart go to each Append call together with a
        // selector that picks the same field from both.
        stringBuilder
            .Append("BankCode", chequeSap, chequeBancoDeDados, x => x.CodigoDoBanco)
            .Append("AccounttNum", chequeSap, chequeBancoDeDados, x => x.ContaCorrente)
            .Append("CountryCode", chequeSap, chequeBancoDeDados, x => x.PaisDoBanco)
            .Append("Branch", chequeSap, chequeBancoDeDados, x => x.Agencia)
            .Append("DueDate", chequeSap, chequeBancoDeDados, x => x.DataVencimento)
            .Append("Details", chequeSap, chequeBancoDeDados, x => x.Observacao)
            .Append("CheckAccount", chequeSap, chequeBancoDeDados, x => x.ContaContabil)
            .Append("CheckSum", chequeSap, chequeBancoDeDados, x => x.Valor.To<double>())
            .Append("ManualCheck", chequeSap, chequeBancoDeDados, x => ObterChequeManual(x.ChequeManual))
            .Append("CheckNumber", chequeSap, chequeBancoDeDados, x => x.NumeroCheque)
            .Append("Trnsfrable", chequeSap, chequeBancoDeDados, x => x.CodigoEndosso);

        // User fields are written after the fixed fields, each under its dictionary key as the
        // element name. A null value is passed on as null, because of the null-conditional
        // ToString.
        foreach (var campoDeUsuario in chequeSap.CamposDeUsuario)
            stringBuilder.Append(campoDeUsuario.Key, campoDeUsuario.Value?.ToString());
    }

    /// <summary>
    /// Turns the boolean into the "tYES"/"tNO" token used for ManualCheck.
    /// </summary>
    private string ObterChequeManual(bool ehChequeManul)
    {
        return ehChequeManul
            ? "tYES"
            : "tNO";
    }

    private void AppendPaymentsInvoices(StringBuilder stringBuilder, ContaReceber parceiroDoSap, ContaReceber parceiroDoBancoDeDados)
    {
        // Invoice rows are emitted sorted by DocumentoId, then ParcelaId. For example, (7,2),
        // (5,1), (7,1) are written as (5,1), (7,1), (7,2).
        foreach (var invoiceDoSap in parceiroDoSap.Notas.OrderBy(c => c.DocumentoId).ThenBy(c => c.ParcelaId))
        {
            // The stored line is matched on the same DocumentoId and ParcelaId pair, with a blank
            // ContaReceberNota as the fallback.
            var docLineFromDb =
                parceiroDoBancoDeDados.Notas.FirstOrDefault(c => 
                    c.DocumentoId == invoiceDoSap.DocumentoId && 
                        c.ParcelaId == invoiceDoSap.ParcelaId)
                    
                    ?? new ContaReceberNota();

            stringBuilder.AppendRow(xb => AppendPaymentInvoices(xb, invoiceDoSap, docLineFromDb, parceiroDoSap));
        }

    }

    private void AppendPaymentInvoices(StringBuilder stringBuilder, ContaReceberNota invoiceDoSap, ContaReceberNota invoiceDoBancoDeDados, ContaReceber contasReceber)
    {
        // This blank ContaReceber is the database-side partner for the five distribution-rule
        // fields below, so those fields are always paired with an empty object rather than with
        // stored data.
        ContaReceber fromdb = new ContaReceber();
        stringBuilder.Append("DocEntry", invoiceDoSap, invoiceDoBancoDeDados, x => x.DocumentoId)
                .Append("InvoiceType", GetInvoiceType(invoiceDoSap))
                .Append("InstallmentId", invoiceDoSap, invoiceDoBancoDeDados, x => GetInstallmentId(x));

            // Purchase documents (the three types in EhDocumentoDeCompra) get no DocLine element;
            // every other type gets one, built from the new line alone.
            if (!EhDocumentoDeCompra(invoiceDoSap))
                stringBuilder.Append("DocLine", invoiceDoSap, x => GetDocLine(x));

            stringBuilder
                .Append("SumApplied", invoiceDoSap, invoiceDoBancoDeDados, x => x.ValorTotal)
                .Append("PaidSum", invoiceDoSap, invoiceDoBancoDeDados, x => x.ValorPago)
                .Append("AppliedFC", invoiceDoSap, invoiceDoBancoDeDados, x => x.ValorMotantePagamento)
                .Append("TotalDiscountFC", invoiceDoSap, invoiceDoBancoDeDados, x => x.ValorDescontoFc)
                .Append("TotalDiscount", invoiceDoSap, invoiceDoBancoDeDados, x => x.ValorDesconto)
                .Append("DistributionRule", contasReceber, fromdb, x => x.CentroDeCusto)
                .Append("DistributionRule2", contasReceber, fromdb, x => x.CentroDeCusto2)
                .Append("DistributionRule3", contasReceber, fromdb, x => x.CentroDeCusto3)
                .Append("DistributionRule4", contasReceber, fromdb, x => x.CentroDeCusto4)
                .Append("DistributionRule5", contasReceber, fromdb, x => x.CentroDeCusto5);

        // Invoice user fields go through the Append overload that takes the raw value, unlike the
        // cheque user fields, which are turned into strings first.
        foreach (var campoUsuario in invoiceDoSap.CamposDeUsuario)
            stringBuilder.Append(campoUsuario.Key, campoUsuario.Value);
    }

    private int GetDocLine(ContaReceberNota contaReceberNota)
    {
        // Every path returns ParcelaId, whatever the document type.
        switch (contaReceberNota.TipoDeDocumentoEnum)
        {
            case ObjetoDeDocumentoEnum.Factura:
                return contaReceberNota.ParcelaId;
            case ObjetoDeDocumentoEnum.LancamentoDiario:
                return contaReceberNota.ParcelaId;
        }

        return contaReceberNota.ParcelaId;
    }

    private int GetInstallmentId(ContaReceberNota contaReceberNota)
    {
        // Returns ParcelaId for invoice, down payment, journal entry and the three purchase types,
        // and 0 for any other type. For example, a NotaDeCredito line with ParcelaId 3 produces
        // InstallmentId 0.
        switch (contaReceberNota.TipoDeDocumentoEnum)
        {
            case ObjetoDeDocumentoEnum.Factura:
            case ObjetoDeDocumentoEnum.Adiantamento:
                return contaReceberNota.ParcelaId;
            case ObjetoDeDocumentoEnum.LancamentoDiario:
                return contaReceberNota.ParcelaId;
            case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
            case ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra:
            case ObjetoDeDocumentoEnum.AdiantamentoDeCompra:
                return contaReceberNota.ParcelaId;
        }

        return 0;
    }

    /// <summary>
    /// Only NotaFiscalDeEntrada, NotaDeCreditoDeCompra and AdiantamentoDeCompra count as purchase
    /// documents. This decides whether AppendPaymentInvoices writes DocLine.
    /// </summary>
    private bool EhDocumentoDeCompra(ContaReceberNota contaReceberNota)
    {
        switch (contaReceberNota.TipoDeDocumentoEnum)
        {
            case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
            case ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra:
            case ObjetoDeDocumentoEnum.AdiantamentoDeCompra:
                return true;
        }

        return false;
    }
    
    /// <summary>
    /// Maps each document type to its invoice-type token. Any type not listed falls back to
    /// "it_JournalEntry", the same token used for LancamentoDiario.
    /// </summary>
    private string GetInvoiceType(ContaReceberNota contaReceberNota)
    {
        switch (contaReceberNota.TipoDeDocumentoEnum)
        {
            case ObjetoDeDocumentoEnum.Factura:
                return "it_Invoice";
            case ObjetoDeDocumentoEnum.Adiantamento:
                return "it_DownPayment";
            case ObjetoDeDocumentoEnum.LancamentoDiario:
                return "it_JournalEntry";
            case ObjetoDeDocumentoEnum.NotaDeCredito:
                return "it_CredItnote";
            case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
                return "it_PurchaseInvoice";
            case ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra:
                return "it_PurchaseCreditNote";
            case ObjetoDeDocumentoEnum.AdiantamentoDeCompra:
                return "it_PurchaseDownPayment";
        }

        return "it_JournalEntry";
    }

    private void AppendPaymentsAccounts(StringBuilder stringBuilder, ContaReceber parceiroDoSap, ContaReceber parceiroDoBancoDeDados)
    {
        // Unlike the card and invoice groups, the accounts group holds exactly one row, built from
        // the header snapshots themselves.
        stringBuilder.AppendRow(xb => AppendPaymentAccounts(xb, parceiroDoSap, parceiroDoBancoDeDados));
    }

    private void AppendPaymentAccounts(StringBuilder stringBuilder, ContaReceber endereco, ContaReceber enderecoDoBancoDados)
    {
        // The parameters named endereco are the new and the stored ContaReceber. The account and
        // the five profit centres come straight from the header.
        stringBuilder
            .Append("AccountCode", endereco,enderecoDoBancoDados, x => x.ContaContabil)
            .Append("ProfitCenter", endereco,enderecoDoBancoDados, x => x.CentroDeCusto)
            .Append("ProfitCenter2", endereco,enderecoDoBancoDados, x => x.CentroDeCusto2)
            .Append("ProfitCenter3", endereco,enderecoDoBancoDados, x => x.CentroDeCusto3)
            .Append("ProfitCenter4", endereco,enderecoDoBancoDados, x => x.CentroDeCusto4)
            .Append("ProfitCenter5", endereco,enderecoDoBancoDados, x => x.CentroDeCusto5)
            .Append("SumPaid", endereco,enderecoDoBancoDados, x =>  x.CartoesCredito.Any()? x.CartoesCredito.Sum(d => d.ValorRecebido) : x.ValorPago)
            .Append("GrossAmount", endereco,enderecoDoBancoDados, x => x.CartoesCredito.Any()? x.CartoesCredito.Sum(d => d.ValorRecebido) : x.ValorPago);
    }

    private void AppendPaymentsCreditCards(StringBuilder stringBuilder, ContaReceber parceiroDoSap, ContaReceber parceiroDoBancoDeDados)
    {
        // Card rows are emitted in LinhaId order. A stored card matches only when both LinhaId and
        // Comprovante agree; otherwise a blank ContaReceberCartao is paired.
        foreach (var formasDePagamentoDoParceiroDoSap in parceiroDoSap.CartoesCredito.OrderBy(c => c.LinhaId))
        {
            var docLineFrom = parceiroDoBancoDeDados.CartoesCredito.FirstOrDefault(c => 
                c.LinhaId == formasDePagamentoDoParceiroDoSap.LinhaId && 
                    c.Comprovante == formasDePagamentoDoParceiroDoSap.Comprovante) ?? new ContaReceberCartao();

            stringBuilder.AppendRow(xb => AddAppendPaymentCreditCards(xb, formasDePagamentoDoParceiroDoSap, docLineFrom));
        }
    }

    private void AppendPayments(StringBuilder stringBuilder, ContaReceber parceiroParaSalvar, ContaReceber parceiroDoBanco)
    {
        // DocType comes from ObrerDocType, which throws for any TipoObjeto other than customer,
        // account or supplier, and that exception ends the whole ObterXml call. The fixed "tNO"
        // flags and bopp/bopt/bopot tokens are written the same way for every payment.
        stringBuilder
            .Append("DocType", parceiroParaSalvar, parceiroDoBanco, x => ObrerDocType(x.TipoObjeto))
            .Append("HandWritten", "tNO")
            .Append("Printed", "tNO")
            .Append("DocDate", parceiroParaSalvar, parceiroDoBanco, x => x.DataLancamento)
            .Append("LocalCurrency", "tNO")
            .Append("SplitTransaction", "tNO")
            .Append("ApplyVAT", "tNO")
            .Append("CurrencyIsLocal", "tNO")
            .Append("Proforma", "tNO")
            .Append("IsPayToBank", "tNO")
            .Append("PaymentPriority", "bopp_Priority_6")
            .Append("PaymentType", "bopt_None")
            .Append("DocObjectCode", "bopot_IncomingPayments")
            .Append("TaxDate", parceiroParaSalvar, parceiroDoBanco, x => x.DataDocumento)
            .Append("ProjectCode", parceiroParaSalvar, parceiroDoBanco, x => x.Projeto)
            .Append("BPLID", parceiroParaSalvar, parceiroDoBanco, x => x.FilialCodigo)
            .Append("DocTypte", parceiroParaSalvar, parceiroDoBanco, x => ObrerDocType(x.TipoObjeto))
            .Append("JournalRemarks", parceiroParaSalvar, parceiroDoBanco, x => x.ObservacaoDiario)
            .Append("DocCurrency", parceiroParaSalvar, parceiroDoBanco, x => x.Moeda)
            .Append("DocRate", parceiroParaSalvar, parceiroDoBanco, x => x.TaxaMoeda);

        var contaReceberTipoEnums = new System.Collections.Generic.List<ContaReceberTipoEnum>
            {
                ContaReceberTipoEnum.Cliente,
                ContaReceberTipoEnum.Fornecedor
            };

        // Due date and business-partner code and name are written only for Cliente and Fornecedor
        // payments, not for Conta.
        if (contaReceberTipoEnums.Contains(parceiroParaSalvar.TipoObjeto))
        {
            stringBuilder
                .Append("DueDate", parceiroParaSalvar, parceiroDoBanco, x => x.DataVencimento)
                .Append("CardCode", parceiroParaSalvar, parceiroDoBanco, x => x.ParceiroCodigo)
                .Append("CardName", parceiroParaSalvar, parceiroDoBanco, x => x.ParceiroNome);
        }

        // Cash fields are written only when a ledger account is set, ValorPago is positive and
        // there are no credit cards.
        if (!string.IsNullOrEmpty(parceiroParaSalvar.ContaContabil) && parceiroParaSalvar.ValorPago > 0 && !parceiroParaSalvar.CartoesCredito.Any())
        {
            // ContaContabilDinheiro is preferred when it is non-empty; otherwise the trimmed
            // ContaContabil is used.
            var contaContabilDinheiro = string.IsNullOrEmpty(parceiroParaSalvar.ContaContabilDinheiro) ? parceiroParaSalvar.ContaContabil.Trim() : parceiroParaSalvar.ContaContabilDinheiro;

            stringBuilder.Append("CashAccount", contaContabilDinheiro)
                .Append("CashSum", parceiroParaSalvar, parceiroDoBanco, x => x.ValorPagoDinheiro > 0 ? x.ValorPagoDinheiro : x.ValorPago);
        }

        if (parceiroParaSalvar.Cheques.Any())
            stringBuilder.Append("CheckAccount", parceiroParaSalvar, parceiroDoBanco, c => c.ContaContabilCheque);

        // A null Transferencia makes the lifted comparison false, so the transfer block runs only
        // for an existing transfer with ValorTotal above zero.
        var exitemTransferencia = parceiroParaSalvar.Transferencia?.ValorTotal > 0;

        if (exitemTransferencia)
        {
            var transferencia = parceiroParaSalvar.Transferencia;
            // When the stored snapshot has no transfer, a blank ContaAReceberTransferencia is
            // paired with the new one.
            var fromdb = parceiroDoBanco.Transferencia ?? new ContaAReceberTransferencia();

            stringBuilder
                .Append("TransferAccount", transferencia, fromdb, x => x.ContaContabil)
                .Append("TransferSum", transferencia, fromdb, x => x.ValorTotal.To<double>())
                .Append("TransferDate", transferencia, fromdb, x => x.DataTransferencia)
                .Append("TransferReference", transferencia,fromdb, x => x.Referencia);
        }
    }

    /// <summary>
    /// Maps Cliente, Conta and Fornecedor to their tokens. Any other value raises
    /// ArgumentOutOfRangeException.
    /// </summary>
    private string ObrerDocType(ContaReceberTipoEnum contaReceberTipoEnum)
    {
        switch (contaReceberTipoEnum)
        {
            case ContaReceberTipoEnum.Cliente:
                return "rCustomer";
            case ContaReceberTipoEnum.Conta:
                return "rAccount";
            case ContaReceberTipoEnum.Fornecedor:
                return "rSupplier";
            default:
                throw new ArgumentOutOfRangeException(nameof(contaReceberTipoEnum), contaReceberTipoEnum, null);
        }
    }

    private void AddAppendPaymentCreditCards(StringBuilder stringBuilder, ContaReceberCartao formasDePagamentoDoParceiroDoSap, ContaReceberCartao fromDbLine)
    {
        // The first three card fields use the overload that takes only the new card; the rest are
        // paired with the stored card.
        stringBuilder
            .Append("CreditAcct", formasDePagamentoDoParceiroDoSap, x => x.CreditAcct)
            .Append("CreditType", formasDePagamentoDoParceiroDoSap, x => GetCardType(x.MeioCaptura))
            .Append("CreditCard", formasDePagamentoDoParceiroDoSap, x => x.CartaoId)
            .Append("VoucherNum", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.Comprovante)
            .Append("PaymentMethodCode", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.MeioDePagamentoId)
            .Append("CardValidUntil", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.ValidadeCartao)
            .Append("CreditCardNumber", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.NumeroDoCartao)
            .Append("NumOfPayments", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.Parcelas)
            .Append("FirstPaymentDue", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.VecimentoParcela1)
            .Append("ConfirmationNum", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.NumeroNsu)
            .Append("CreditSum", formasDePagamentoDoParceiroDoSap, fromDbLine, x => Math.Round(x.ValorRecebido, 2))
            .Append("AdditionalPaymentSum", formasDePagamentoDoParceiroDoSap, fromDbLine, x => Math.Round(x.ValorDemaisParcelas, 2))
            .Append("SplitPayments", formasDePagamentoDoParceiroDoSap, fromDbLine, x => x.GerarComprovantes);
    }

    private static string GetCardType(TipoRecebimentoCartaoEnum xCardType)
    {
        // Manual, ChipAndPin and Digitado map to fixed card-type tokens. Any other capture type
        // yields an empty string, which is still passed to Append for CreditType.
        switch (xCardType)
        {
            case TipoRecebimentoCartaoEnum.Manual:
                return "cr_Regular";
            case TipoRecebimentoCartaoEnum.ChipAndPin:
                return "cr_Telephone";
            case TipoRecebimentoCartaoEnum.Digitado:
                return "cr_InternetTransaction";
        }

        return string.Empty;
    }
}
