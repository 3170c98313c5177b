/*
 * Adds a customer down payment through the DI API in two steps on the company object that
 * IControleDeTransacao hands out. The down-payment invoice is added first, then an incoming
 * payment that settles it by the new DocEntry. Each Add is checked, and a failure throws with the
 * company's last error code and description. DocumentoId is set on the input only after both steps
 * succeed.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;

/// <summary>
/// The customer down payments of SAP added through the DI API: the down-payment invoice (ODPI) of
/// one line of the item for the amount paid, then the incoming payment (ORCT) into the given
/// account that pays it. The down payment's DocEntry is returned.
/// </summary>
public class TodosOsAdiantamentoDeCliente : ITodosOsAdiantamentoDeCliente
{
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodosOsAdiantamentoDeCliente(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    public int Incluir(AdiantamentoCliente adiantamentoCliente, EmpresaLocal empresaLocal = null)
    {
        var company = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        // The cast check stops with a clear message if the company does not return a Documents
        // object.
        if (!(company.GetBusinessObject(BoObjectTypes.oDownPayments) is Documents adiantamento))
            throw new Exception("Não foi possivel criar o Objeto para gerar o adiantamento");

        // A zero or negative FilialId leaves the branch unset.
        if (adiantamentoCliente.FilialId > 0)
            adiantamento.BPL_IDAssignedToInvoice = adiantamentoCliente.FilialId;
        adiantamento.CardCode = adiantamentoCliente.ParceiroCodigo;
        adiantamento.CardName = adiantamentoCliente.ParceiroNome;
        adiantamento.DocDate = adiantamentoCliente.DataDocumento;
        adiantamento.TaxDate = adiantamentoCliente.DataLancamento;
        adiantamento.DocDueDate = adiantamentoCliente.DataVencimento;
        adiantamento.DownPaymentType = DownPaymentTypeEnum.dptInvoice;
        adiantamento.PaymentMethod = adiantamentoCliente.FormaDePagamento;
        adiantamento.Comments = adiantamentoCliente.Comentarios;
        adiantamento.Lines.ItemCode = adiantamentoCliente.ItemCodigo;
        adiantamento.Lines.Quantity = 1;
        // A single line of quantity 1 whose LineTotal is ValorPago, converted from decimal to
        // double.
        adiantamento.Lines.LineTotal = (double)adiantamentoCliente.ValorPago;
        foreach (var campo in adiantamentoCliente.CamposDeUsuario)
            adiantamento.UserFields.Fields.Item(campo.Key).Value = campo.Value;

        // The DI API returns 0 from Add on success.
        if (adiantamento.Add() != 0)
            throw new Exception($"{company.GetLastErrorCode()} - {company.GetLastErrorDescription()}");
        // GetNewObjectKey returns the new key as text, parsed here into the DocEntry that the
        // payment refers to.
        var docEntry = int.Parse(company.GetNewObjectKey());
        adiantamento.GetByKey(docEntry);

        // A direct cast, unlike the check above, so a wrong object type fails with
        // InvalidCastException.
        var pagamento = (Payments)company.GetBusinessObject(BoObjectTypes.oIncomingPayments);
        if (adiantamentoCliente.FilialId > 0)
            pagamento.BPLID = adiantamentoCliente.FilialId;
        pagamento.CardCode = adiantamentoCliente.ParceiroCodigo;
        pagamento.DocDate = adiantamentoCliente.DataDocumento;
        pagamento.TaxDate = adiantamentoCliente.DataLancamento;
        pagamento.DueDate = adiantamentoCliente.DataVencimento;
        pagamento.CashAccount = adiantamentoCliente.ContaContabil;
        // CashSum and SumApplied both equal ValorPago, so the whole cash amount, paid into
        // ContaContabil, is applied to the down payment.
        pagamento.CashSum = (double)adiantamentoCliente.ValorPago;
        pagamento.Invoices.DocEntry = docEntry;
        pagamento.Invoices.InvoiceType = BoRcptInvTypes.it_DownPayment;
        pagamento.Invoices.SumApplied = (double)adiantamentoCliente.ValorPago;
        if (pagamento.Add() != 0)
            throw new Exception($"{company.GetLastErrorCode()} - {company.GetLastErrorDescription()}");

        adiantamentoCliente.DocumentoId = docEntry;
        return docEntry;
    }
}
