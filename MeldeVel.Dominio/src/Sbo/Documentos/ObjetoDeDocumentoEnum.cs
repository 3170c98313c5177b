namespace MeldeVel.Dominio.Sbo.Documentos
{
    /// <summary>
    /// SAP object type of a document (the ObjType column). The callers name one type in several
    /// ways, so the synonyms share its value.
    /// </summary>
    public enum ObjetoDeDocumentoEnum
    {
        oNone = -1,

        NotaFiscalDeSaida = 13,
        Invoice = NotaFiscalDeSaida,
        Fatura = NotaFiscalDeSaida,
        Factura = NotaFiscalDeSaida,
        Faturas = NotaFiscalDeSaida,
        oInvoices = NotaFiscalDeSaida,

        /// <summary>
        /// An invoice of OINV marked for future delivery (isIns = Y), which the document queries show
        /// as -13 (TipoDeDocumentoDeBoletoEnum.NotaDeEntregaFutura).
        /// </summary>
        NotaFiscalDeEntregaFutura = -13,

        NotaDeCreditoDaSaida = 14,
        NotaDeCredito = NotaDeCreditoDaSaida,
        NotaCredito = NotaDeCreditoDaSaida,
        CreditNote = NotaDeCreditoDaSaida,
        CreditMemo = NotaDeCreditoDaSaida,
        Devolucoes = NotaDeCreditoDaSaida,
        oCreditNotes = NotaDeCreditoDaSaida,

        Order = 17,

        NotaFiscalDeEntrada = 18,

        NotaFiscalDeDevolcaoEntrada = 19,
        NotaDeCreditoDeCompra = NotaFiscalDeDevolcaoEntrada,

        RecebimentoEfetuado = 24,

        LancamentoManual = 30,
        LancamentoContabil = LancamentoManual,
        LancamentoDiario = LancamentoManual,
        JournalEntry = LancamentoManual,
        oJournalEntry = LancamentoManual,

        NotaFiscalDeSaidaDeDowPayment = 203,
        Adiantamento = NotaFiscalDeSaidaDeDowPayment,
        DownPayment = NotaFiscalDeSaidaDeDowPayment,
        oDownPayments = NotaFiscalDeSaidaDeDowPayment,

        NotaFiscalDeEntradaDeDowPayment = 204,
        AdiantamentoDeCompra = NotaFiscalDeEntradaDeDowPayment
    }
}
