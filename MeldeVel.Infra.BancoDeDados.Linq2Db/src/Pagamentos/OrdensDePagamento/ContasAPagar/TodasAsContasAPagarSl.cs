/*
 * Turns a payable with a slip and a bank contract into a Service Layer request body built from
 * dictionaries, so optional keys are simply left out when there is no value. ObterPagamentoSl
 * fills the header and the bill-of-exchange block, calls ObterLinhaSl for each instalment and
 * ObterTipoDoDocumento for each document type, and Incluir posts the result and blocks on it. The
 * parameter record is read once in the constructor and decides whether the posting date moves to
 * the payment date. Cancelar posts the cancel action on an existing payment inside a transaction
 * from IControleDeTransacao.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;

/// <summary>
/// The outgoing supplier payments with a bill of exchange, added and cancelled through the Service
/// Layer "VendorPayments" entity with the fields that TodasAsContasAPagar gives the DI API: one
/// invoice line per instalment; Incluir returns the key of the payment's bill of exchange.
/// </summary>
public class TodasAsContasAPagarSl : ITodasAsContasAPagar
{
    /// <summary>
    /// Every date in the request is written as year-month-day text with this pattern.
    /// </summary>
    private const string FormatoDeData = "yyyy-MM-dd";

    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly Parametro _parametro;
    private readonly ITodosOsBoletos _todosOsBoletos;
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodasAsContasAPagarSl(IServiceLayerApi serviceLayerApi, ITodosOsParametros todosOsParametros,
        ITodosOsBoletos todosOsBoletos, IControleDeTransacao controleDeTransacao,
        IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado)
    {
        _serviceLayerApi = serviceLayerApi;
        // Read once here, so a parameter change after construction does not reach this instance; a
        // null record is tolerated by ObterPagamentoSl.
        _parametro = todosOsParametros.Obter();
        _todosOsBoletos = todosOsBoletos;
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    public int Incluir(ContaAPagarBoletoSap contaAPagarBoletoSap, ContratoBancarioDePagamento contrato)
    {
        // The dictionary is posted as the body, and the response is read into PagamentoSl, of
        // which only DocEntry is used.
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("VendorPayments")
            .PostAsync<PagamentoSl>(ObterPagamentoSl(contaAPagarBoletoSap, contrato));
        // Blocks until the post finishes; a failed request comes out of Wait as an
        // AggregateException, before any key lookup.
        resultado.Wait();
        // Hands the new payment's DocEntry to ObterChaveBoleto and returns its result to the
        // caller.
        return _todosOsBoletos.ObterChaveBoleto(resultado.Result.DocEntry);
    }

    public void Cancelar(int contaPagarId, EmpresaLocal? empresaLocal = null)
    {
        using var transacao = _controleDeTransacao.Crie();
        // The id goes into the entity key, for example 42 gives VendorPayments(42)/Cancel.
        _serviceLayerApi.ObterServiceLayer().Request($"VendorPayments({contaPagarId})/Cancel").PostAsync().Wait();
        // Reached only after Wait returns, so a failed cancel throws before the transaction is
        // completed.
        transacao.Complete();
    }

    private Dictionary<string, object> ObterPagamentoSl(ContaAPagarBoletoSap contaAPagarBoletoSap, ContratoBancarioDePagamento contrato)
    {
        // A null instalment list is treated as empty: the bill-of-exchange amount becomes 0 and
        // PaymentInvoices an empty list.
        var parcelas = contaAPagarBoletoSap.Parcelas ?? new List<Parcela>();
        // Without a payment or payment means, no due date and no project are sent and the type
        // switch below is skipped.
        var meioDePagamento = contaAPagarBoletoSap.Pagamento?.MeioDePagamento;
        var dataDeLancamento = contaAPagarBoletoSap.DataDeLancamento;
        // When the parameter is on, the posting and document dates move to the payment date.
        if (_parametro != null && _parametro.LancamentoPrevisaoDataPagamento && meioDePagamento != null)
            dataDeLancamento = meioDePagamento.DataDePagamento;

        // CardName falls back to the first instalment's supplier name when the payable has no
        // name, and the amount is the sum of TotalDoPagamento, for example 100.50 and 49.50 give
        // 150.
        var pagamentoSl = new Dictionary<string, object>
        {
            ["DocObjectCode"] = "bopot_OutgoingPayments",
            ["DocType"] = "rSupplier",
            ["CardCode"] = contaAPagarBoletoSap.CodigoDoParceiro,
            ["CardName"] = !string.IsNullOrWhiteSpace(contaAPagarBoletoSap.NomeDoParceiro)
                ? contaAPagarBoletoSap.NomeDoParceiro
                : parcelas.FirstOrDefault()?.NomeFornecedor,
            ["DocDate"] = dataDeLancamento.ToString(FormatoDeData),
            ["TaxDate"] = dataDeLancamento.ToString(FormatoDeData),
            ["Address"] = string.Empty,
            ["BillOfExchangeAmount"] = (double)parcelas.Sum(c => c.TotalDoPagamento),
            ["PaymentInvoices"] = parcelas.Select(ObterLinhaSl).ToList()
        };
        // Optional keys are added only when there is a value, so the request leaves them out
        // instead of sending nulls or zeros.
        if (meioDePagamento != null)
            pagamentoSl["DueDate"] = meioDePagamento.DataDePagamento.ToString(FormatoDeData);
        // Whitespace-only observations are left out here, but the check on the bill of exchange
        // below only skips null or empty text.
        if (!string.IsNullOrWhiteSpace(contaAPagarBoletoSap.Observacoes))
            pagamentoSl["Remarks"] = contaAPagarBoletoSap.Observacoes.MaxLength(250);
        // A branch code of 0 sends no BPLID.
        if (contaAPagarBoletoSap.CodigoDaFilial != 0)
            pagamentoSl["BPLID"] = contaAPagarBoletoSap.CodigoDaFilial;
        if (!string.IsNullOrEmpty(contaAPagarBoletoSap.ObervacoesDoDiario))
            pagamentoSl["JournalRemarks"] = contaAPagarBoletoSap.ObervacoesDoDiario;

        // The bill of exchange always carries the contract's bank country, bank code and account.
        var boletoSl = new Dictionary<string, object>
        {
            ["BPBankCountry"] = contrato.PaisDoBanco,
            ["BPBankCode"] = contrato.CodigoDoBanco,
            ["BPBankAct"] = contrato.ContaCorrente
        };
        if (!string.IsNullOrWhiteSpace(contaAPagarBoletoSap.FormaDePagamentoDoBoleto))
            boletoSl["PaymentMethodCode"] = contaAPagarBoletoSap.FormaDePagamentoDoBoleto;
        if (!string.IsNullOrEmpty(contaAPagarBoletoSap.Observacoes))
            boletoSl["Remarks"] = contaAPagarBoletoSap.Observacoes.MaxLength(250);

        // Every listed payment means sets the due date and project the same way; any other means
        // throws before anything is posted.
        if (meioDePagamento != null)
        {
            switch (meioDePagamento.TipoDePagamento)
            {
                case TiposDeMeioPagamento.Transferencia:
                case TiposDeMeioPagamento.PixTransferencia:
                case TiposDeMeioPagamento.Boleto:
                case TiposDeMeioPagamento.BoletoDeArrecadacao:
                case TiposDeMeioPagamento.PixQrCode:
                case TiposDeMeioPagamento.TributoSemCodigoDeBarras:
                case TiposDeMeioPagamento.OrdemDePagamentoADisposicao:
                    boletoSl["BillOfExchangeDueDate"] = meioDePagamento.DataDePagamento.ToString(FormatoDeData);
                    // The contract's per-instalment project, when enabled, overrides the project
                    // of the payment method.
                    if (meioDePagamento.RestrigirProjeto)
                        pagamentoSl["ProjectCode"] = meioDePagamento.Projeto;
                    // Any() guards Last(), which takes the project of the final instalment in list
                    // order.
                    if (contrato.AtribuirProjetoDocumentoPagamento && parcelas.Any())
                        pagamentoSl["ProjectCode"] = parcelas.Last().Projeto;
                    break;
                default:
                    throw new Exception("Tipo de Pagamento não implementado!");
            }
        }

        // Attached in every case, even without a payment means, with at least the three bank
        // fields.
        pagamentoSl["BillOfExchange"] = boletoSl;
        return pagamentoSl;
    }

    /// <summary>
    /// Builds one invoice line: the document key and type, user fields with the instalment's
    /// amounts, the instalment number, the optional access key, the discount, the applied amount
    /// and up to five distribution rules.
    /// </summary>
    private static Dictionary<string, object> ObterLinhaSl(Parcela parcela)
    {
        // This flag decides both which key carries the instalment number and how the discount is
        // sent.
        var ehLancamentoContabil = parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento;
        // The U_ user fields send the amounts as double and the interest type id as text.
        var linhaSl = new Dictionary<string, object>
        {
            ["DocEntry"] = parcela.NumeroInterno,
            ["InvoiceType"] = ObterTipoDoDocumento(parcela.TipoDeDocumento),
            ["U_TotalAPagar"] = parcela.TotalAPagar.To<double>(),
            ["U_ValorDoDesconto"] = parcela.ValorDoDesconto.To<double>(),
            ["U_PorcentMulta"] = parcela.PorcentagemMulta.To<double>(),
            ["U_ValorMulta"] = parcela.ValorMulta.To<double>(),
            ["U_PrcJurosMora"] = parcela.PorcentagemJurosMora.To<double>(),
            ["U_TipoDeJurosId"] = parcela.TipoDeJurosId.To<string>(),
            ["U_ValorDoJurosMora"] = parcela.ValorTotalJurosMora.To<double>(),
            ["U_TotalDoPagamento"] = parcela.TotalDoPagamento.To<double>(),
            ["U_ImpostoRetidoPag"] = parcela.ValorDoImpostoRetido.To<double>()
        };
        // Journal-entry instalments are identified by line number, the others by instalment id.
        linhaSl[ehLancamentoContabil ? "DocLine" : "InstallmentId"] = parcela.NumeroDaParcela;
        // The access key is sent only when the instalment has one.
        if (!string.IsNullOrEmpty(parcela.ChaveDeAcesso))
            linhaSl["U_ChaveAcesso"] = parcela.ChaveDeAcesso;

        // For journal entries the discount is added to the applied amount instead.
        if (parcela.ValorDoDesconto != 0 && !ehLancamentoContabil)
        {
            // The percentage is rounded to 6 decimals, for example 3.3333333 becomes 3.333333.
            linhaSl["DiscountPercent"] = Math.Round(parcela.PercentualDescontoMoedaEstrangeira, 6).To<double>();
            linhaSl["TotalDiscount"] = parcela.ValorDescontoMoedaEstrangeira.To<double>();
        }

        // Example: a foreign-currency total of 1000 on a tax payment with 150 withheld applies
        // 850; a journal entry of 1000 with a discount of 20 applies 1020.
        var valorAplicado = parcela.TotalMoedaEstrangeira;
        // A tax payment with withheld tax applies the total less the tax.
        if (parcela.ValorDoImpostoRetido > 0 && parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.TaxPayment)
            valorAplicado = parcela.TotalMoedaEstrangeira - parcela.ValorDoImpostoRetido;
        if (parcela.ValorDoDesconto > 0 && ehLancamentoContabil)
            valorAplicado += parcela.ValorDescontoMoedaEstrangeira;
        // SumApplied and AppliedFC always get the same value.
        linhaSl["SumApplied"] = linhaSl["AppliedFC"] = valorAplicado.To<double>();

        // Dimensao1 goes to DistributionRule and Dimensao2 to Dimensao5 go to DistributionRule2 to
        // DistributionRule5; for example, only Dimensao3 set gives only DistributionRule3.
        var dimensoes = new[] { parcela.Dimensao1, parcela.Dimensao2, parcela.Dimensao3, parcela.Dimensao4, parcela.Dimensao5 };
        for (var i = 0; i < dimensoes.Length; i++)
            if (!string.IsNullOrWhiteSpace(dimensoes[i]))
                linhaSl[i == 0 ? "DistributionRule" : $"DistributionRule{i + 1}"] = dimensoes[i];

        return linhaSl;
    }

    /// <summary>
    /// The Service Layer name of the document an instalment belongs to (the DI API takes its code).
    /// </summary>
    private static string ObterTipoDoDocumento(TiposDeDocumentosDaParcelaEnum tipoDeDocumento)
    {
        // Any type not listed throws, which stops building the request before anything is posted.
        switch (tipoDeDocumento)
        {
            case TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada:
                return "it_PurchaseInvoice";
            case TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntradaDev:
                return "it_PurchaseCreditNote";
            case TiposDeDocumentosDaParcelaEnum.AdiantamentoDeFornecedor:
                return "it_PurchaseDownPayment";
            case TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento:
                return "it_JournalEntry";
            case TiposDeDocumentosDaParcelaEnum.NotaFiscalDeSaidaDev:
                return "it_CredItnote";
            default:
                throw new ArgumentException($"Tipo de documento da parcela [{tipoDeDocumento}] sem tipo na Service Layer.");
        }
    }

    /// <summary>
    /// Target of the response; DocEntry is the only value this class reads from it.
    /// </summary>
    private sealed class PagamentoSl
    {
        public int DocEntry { get; set; }
    }
}
