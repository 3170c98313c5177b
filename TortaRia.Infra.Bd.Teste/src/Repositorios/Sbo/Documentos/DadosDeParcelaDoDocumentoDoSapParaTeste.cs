/*
 * Produces test data for SAP document instalments in pairs: dictionaries keyed by column names,
 * including the U_ user fields, and expected ParcelaDoDocumentoDoSap objects. Five instalments are
 * defined across three documents; four have expected objects, and the other-document instalment
 * has columns only. Both helpers take the same fifteen arguments in the same order, so each pair
 * stays equal as long as the call sites pass identical values. In both helpers a single valorPago
 * fills two fields, Paid and PaidToDate.
 */
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeParcelaDoDocumentoDoSapParaTeste
{
    /// <summary>
    /// Document 500 carries three instalments (ids 1, 2 and 3). Documents 501 and 502 each carry
    /// one instalment with id 1, and no row uses instalment id 9.
    /// </summary>
    public const int DocumentoIdDaNotaFiscalDeEntrada = 500;
    public const int DocumentoIdDaOutraNotaFiscalDeEntrada = 501;
    public const int DocumentoIdDaNotaDeCreditoDeCompra = 502;
    public const int ParcelaIdEmAberto = 1;
    public const int ParcelaIdTotalmentePaga = 2;
    public const int ParcelaIdFechada = 3;
    public const int ParcelaIdInexistente = 9;
    /// <summary>
    /// Public and used as the dictionary key for the payment-form user field, so callers can name
    /// that column exactly as ObterColunasDaParcela writes it. "BOLETO" is the value stored there
    /// for the open instalment.
    /// </summary>
    public const string CampoDeUsuarioDaFormaDePagamento = "U_IB_FormaPgto";
    public const string FormaDePagamentoDaParcelaEmAberto = "BOLETO";

    private const string StatusAberto = "O";
    private const string StatusFechado = "C";
    /// <summary>
    /// Boleto flags are chars. The column dictionary stores them as one-character strings through
    /// ToString, while the expected object keeps the char, so 'S' becomes "S" and '0' becomes "0".
    /// </summary>
    private const char GerarBoletoSim = 'S';
    private const char GerarBoletoNao = '0';
    /// <summary>
    /// Card instalment count. Only the open instalment has a non-zero value, 3; all the others pass
    /// SemParcelamentoDeCartao, which is 0.
    /// </summary>
    private const int ParcelamentoDeCartaoDaParcelaEmAberto = 3;
    private const string InformacaoDeCobrancaDaParcelaEmAberto = "Cobranca da parcela em aberto";

    private const string FormaDePagamentoDaParcelaTotalmentePaga = "TED";
    private const string InformacaoDeCobrancaDaParcelaTotalmentePaga = "Cobranca da parcela paga";

    private const string FormaDePagamentoDaParcelaFechada = "DINHEIRO";
    private const string InformacaoDeCobrancaDaParcelaFechada = "Cobranca da parcela fechada";

    private const string FormaDePagamentoDaParcelaDeOutroDocumento = "PIX";
    private const string InformacaoDeCobrancaDaParcelaDeOutroDocumento = "Cobranca de outro documento";

    private const string FormaDePagamentoDaParcelaDaNotaDeCreditoDeCompra = "DEPOSITO";
    private const string InformacaoDeCobrancaDaParcelaDaNotaDeCreditoDeCompra = "Cobranca da nota de credito";

    private const int SemParcelamentoDeCartao = 0;

    private static readonly DateTime VencimentoDaParcelaEmAberto = new(2026, 1, 10);
    private static readonly DateTime VencimentoDaParcelaTotalmentePaga = new(2026, 2, 10);
    private static readonly DateTime VencimentoDaParcelaFechada = new(2026, 3, 10);
    private static readonly DateTime VencimentoDaParcelaDeOutroDocumento = new(2026, 4, 10);
    private static readonly DateTime VencimentoDaParcelaDaNotaDeCreditoDeCompra = new(2026, 5, 10);

    /// <summary>
    /// Open instalment amounts: 1000.00 total with 250.00 paid leaves 750.00 outstanding, with
    /// 10.50 withheld. The foreign-currency figures, 1100.00 and 275.00, keep the same one-to-four
    /// ratio of paid to total.
    /// </summary>
    private static readonly decimal ValorDaParcelaEmAberto = 1000.00m;
    private static readonly decimal ValorPagoDaParcelaEmAberto = 250.00m;
    private static readonly decimal ImpostoRetidoDaParcelaEmAberto = 10.50m;
    private static readonly decimal PercentualDaParcelaEmAberto = 60.000000m;
    private static readonly decimal ValorEmMoedaEstrangeiraDaParcelaEmAberto = 1100.00m;
    private static readonly decimal ValorPagoEmMoedaEstrangeiraDaParcelaEmAberto = 275.00m;

    /// <summary>
    /// The fully paid instalment reuses its 500.00 value for total, paid, foreign total and foreign
    /// paid, so nothing is left to pay. Its withheld amount is zero.
    /// </summary>
    private static readonly decimal ValorDaParcelaTotalmentePaga = 500.00m;
    private static readonly decimal PercentualDaParcelaTotalmentePaga = 40.000000m;

    private static readonly decimal ValorDaParcelaFechada = 300.00m;
    private static readonly decimal PercentualDaParcelaFechada = 100.000000m;

    private static readonly decimal ValorDaParcelaDeOutroDocumento = 700.00m;
    private static readonly decimal PercentualDaParcelaDeOutroDocumento = 100.000000m;

    private static readonly decimal ValorDaParcelaDaNotaDeCreditoDeCompra = 150.00m;
    private static readonly decimal PercentualDaParcelaDaNotaDeCreditoDeCompra = 100.000000m;

    /// <summary>
    /// Zero used for the paid, withheld and foreign-paid fields on instalments with no payment
    /// recorded.
    /// </summary>
    private static readonly decimal ValorZerado = 0.00m;

    public static Dictionary<string, object> ObterColunasDaParcelaEmAberto()
    {
        return ObterColunasDaParcela(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdEmAberto,
            StatusAberto,
            VencimentoDaParcelaEmAberto,
            PercentualDaParcelaEmAberto,
            ValorDaParcelaEmAberto,
            ValorPagoDaParcelaEmAberto,
            ImpostoRetidoDaParcelaEmAberto,
            ValorEmMoedaEstrangeiraDaParcelaEmAberto,
            ValorPagoEmMoedaEstrangeiraDaParcelaEmAberto,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaEmAberto,
            ParcelamentoDeCartaoDaParcelaEmAberto,
            InformacaoDeCobrancaDaParcelaEmAberto
        );
    }

    /// <summary>
    /// Passes the same fifteen arguments, in the same order, as ObterColunasDaParcelaEmAberto.
    /// </summary>
    public static ParcelaDoDocumentoDoSap ObterParcelaEmAbertoEsperada()
    {
        return ObterParcela(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdEmAberto,
            StatusAberto,
            VencimentoDaParcelaEmAberto,
            PercentualDaParcelaEmAberto,
            ValorDaParcelaEmAberto,
            ValorPagoDaParcelaEmAberto,
            ImpostoRetidoDaParcelaEmAberto,
            ValorEmMoedaEstrangeiraDaParcelaEmAberto,
            ValorPagoEmMoedaEstrangeiraDaParcelaEmAberto,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaEmAberto,
            ParcelamentoDeCartaoDaParcelaEmAberto,
            InformacaoDeCobrancaDaParcelaEmAberto
        );
    }

    /// <summary>
    /// Status stays open ("O") even though paid equals total, so this row differs from the open
    /// instalment in its amounts, not its status. It is also the only row built with
    /// GerarBoletoNao.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaParcelaTotalmentePaga()
    {
        return ObterColunasDaParcela(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdTotalmentePaga,
            StatusAberto,
            VencimentoDaParcelaTotalmentePaga,
            PercentualDaParcelaTotalmentePaga,
            ValorDaParcelaTotalmentePaga,
            ValorDaParcelaTotalmentePaga,
            ValorZerado,
            ValorDaParcelaTotalmentePaga,
            ValorDaParcelaTotalmentePaga,
            GerarBoletoNao,
            FormaDePagamentoDaParcelaTotalmentePaga,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaTotalmentePaga
        );
    }

    public static ParcelaDoDocumentoDoSap ObterParcelaTotalmentePagaEsperada()
    {
        return ObterParcela(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdTotalmentePaga,
            StatusAberto,
            VencimentoDaParcelaTotalmentePaga,
            PercentualDaParcelaTotalmentePaga,
            ValorDaParcelaTotalmentePaga,
            ValorDaParcelaTotalmentePaga,
            ValorZerado,
            ValorDaParcelaTotalmentePaga,
            ValorDaParcelaTotalmentePaga,
            GerarBoletoNao,
            FormaDePagamentoDaParcelaTotalmentePaga,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaTotalmentePaga
        );
    }

    /// <summary>
    /// The only instalment with the closed status "C". Its paid fields are zero, while its foreign
    /// total equals its 300.00 value.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaParcelaFechada()
    {
        return ObterColunasDaParcela(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdFechada,
            StatusFechado,
            VencimentoDaParcelaFechada,
            PercentualDaParcelaFechada,
            ValorDaParcelaFechada,
            ValorZerado,
            ValorZerado,
            ValorDaParcelaFechada,
            ValorZerado,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaFechada,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaFechada
        );
    }

    public static ParcelaDoDocumentoDoSap ObterParcelaFechadaEsperada()
    {
        return ObterParcela(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdFechada,
            StatusFechado,
            VencimentoDaParcelaFechada,
            PercentualDaParcelaFechada,
            ValorDaParcelaFechada,
            ValorZerado,
            ValorZerado,
            ValorDaParcelaFechada,
            ValorZerado,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaFechada,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaFechada
        );
    }

    /// <summary>
    /// Reuses instalment id 1 under document 501, so it differs from the open instalment only by
    /// document and values. No expected object is built for it.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaParcelaDeOutroDocumento()
    {
        return ObterColunasDaParcela(
            DocumentoIdDaOutraNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            ParcelaIdEmAberto,
            StatusAberto,
            VencimentoDaParcelaDeOutroDocumento,
            PercentualDaParcelaDeOutroDocumento,
            ValorDaParcelaDeOutroDocumento,
            ValorZerado,
            ValorZerado,
            ValorDaParcelaDeOutroDocumento,
            ValorZerado,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaDeOutroDocumento,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaDeOutroDocumento
        );
    }

    /// <summary>
    /// Typed as a purchase credit note under its own document id, 502, again with instalment id 1.
    /// It has 150.00 owed and nothing paid.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaParcelaDaNotaDeCreditoDeCompra()
    {
        return ObterColunasDaParcela(
            DocumentoIdDaNotaDeCreditoDeCompra,
            (int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra,
            ParcelaIdEmAberto,
            StatusAberto,
            VencimentoDaParcelaDaNotaDeCreditoDeCompra,
            PercentualDaParcelaDaNotaDeCreditoDeCompra,
            ValorDaParcelaDaNotaDeCreditoDeCompra,
            ValorZerado,
            ValorZerado,
            ValorDaParcelaDaNotaDeCreditoDeCompra,
            ValorZerado,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaDaNotaDeCreditoDeCompra,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaDaNotaDeCreditoDeCompra
        );
    }

    public static ParcelaDoDocumentoDoSap ObterParcelaDaNotaDeCreditoDeCompraEsperada()
    {
        return ObterParcela(
            DocumentoIdDaNotaDeCreditoDeCompra,
            (int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra,
            ParcelaIdEmAberto,
            StatusAberto,
            VencimentoDaParcelaDaNotaDeCreditoDeCompra,
            PercentualDaParcelaDaNotaDeCreditoDeCompra,
            ValorDaParcelaDaNotaDeCreditoDeCompra,
            ValorZerado,
            ValorZerado,
            ValorDaParcelaDaNotaDeCreditoDeCompra,
            ValorZerado,
            GerarBoletoSim,
            FormaDePagamentoDaParcelaDaNotaDeCreditoDeCompra,
            SemParcelamentoDeCartao,
            InformacaoDeCobrancaDaParcelaDaNotaDeCreditoDeCompra
        );
    }

    /// <summary>
    /// Writes each argument under its column name. valorPago fills both Paid and PaidToDate, the
    /// boleto flag is converted to a string, and the payment-form entry uses the public key
    /// constant instead of a literal.
    /// </summary>
    private static Dictionary<string, object> ObterColunasDaParcela(
        int documentoId,
        int tipoDoDocumento,
        int parcelaId,
        string status,
        DateTime vencimento,
        decimal percentual,
        decimal valorTotal,
        decimal valorPago,
        decimal impostoRetido,
        decimal valorTotalEmMoedaEstrangeira,
        decimal valorPagoEmMoedaEstrangeira,
        char gerarBoleto,
        string formaDePagamento,
        int parcelamentoDeCartao,
        string informacaoDeCobranca)
    {
        return new Dictionary<string, object>
        {
            ["DocEntry"] = documentoId,
            ["ObjType"] = tipoDoDocumento,
            ["InstlmntID"] = parcelaId,
            ["Status"] = status,
            ["DueDate"] = vencimento,
            ["InstPrcnt"] = percentual,
            ["InsTotal"] = valorTotal,
            ["Paid"] = valorPago,
            ["PaidToDate"] = valorPago,
            ["WTSum"] = impostoRetido,
            ["InsTotalFC"] = valorTotalEmMoedaEstrangeira,
            ["PaidFC"] = valorPagoEmMoedaEstrangeira,
            ["U_IB_GerarBoleto"] = gerarBoleto.ToString(),
            [CampoDeUsuarioDaFormaDePagamento] = formaDePagamento,
            ["U_ParcelamentoCartao"] = parcelamentoDeCartao,
            ["U_InformacaoCobranca"] = informacaoDeCobranca,
        };
    }

    /// <summary>
    /// Fills the same fields by property name from the same arguments. It copies valorPago into
    /// both Paid and PaidToDate, as the dictionary does, and keeps GerarBoleto as a char. This
    /// method and ObterColunasDaParcela must change together for the pairs to stay equal.
    /// </summary>
    private static ParcelaDoDocumentoDoSap ObterParcela(
        int documentoId,
        int tipoDoDocumento,
        int parcelaId,
        string status,
        DateTime vencimento,
        decimal percentual,
        decimal valorTotal,
        decimal valorPago,
        decimal impostoRetido,
        decimal valorTotalEmMoedaEstrangeira,
        decimal valorPagoEmMoedaEstrangeira,
        char gerarBoleto,
        string formaDePagamento,
        int parcelamentoDeCartao,
        string informacaoDeCobranca)
    {
        return new ParcelaDoDocumentoDoSap
        {
            DocEntry = documentoId,
            ObjType = tipoDoDocumento,
            InstlmntID = parcelaId,
            Status = status,
            DueDate = vencimento,
            InstPrcnt = percentual,
            InsTotal = valorTotal,
            Paid = valorPago,
            PaidToDate = valorPago,
            WTSum = impostoRetido,
            InsTotalFC = valorTotalEmMoedaEstrangeira,
            PaidFC = valorPagoEmMoedaEstrangeira,
            GerarBoleto = gerarBoleto,
            FormaDePagamento = formaDePagamento,
            ParcelamentoCartao = parcelamentoDeCartao,
            InformacaoCobranca = informacaoDeCobranca,
        };
    }
}
