/*
 * Builds expected invoice-process objects and turns them into column maps for the process table.
 * ObterProcesso fills every field with fixed values or values derived from the document id. It
 * reuses the sale-document helpers for emission date, serial, total and series, so a process and a
 * sale document built for the same id agree. Tests seed with ObterColunasDoProcesso's map and
 * compare repository output against the object.
 */
using MeldeVel.Dominio.Sbo.TaxOne;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne;

public static class DadosDeInvoiceProcessoParaTeste
{
    internal const string TabelaDeProcesso = "Process";

    private static readonly DateTime DataDeCriacao = new(2026, 9, 1, 8, 30, 0);
    private static readonly DateTime DataDeAutorizacao = new(2026, 9, 1, 9, 15, 0);

    /// <summary>
    /// The defaults give an authorized invoice for company 1; empresaId also sets
    /// EntidadeLocalRetirada.
    /// </summary>
    public static InvoiceProcesso ObterProcesso(
        long numeroLote,
        int documentoId,
        int status = DadosDeTaxOneDocumentoParaTeste.StatusAutorizado,
        int tipoDocumento = DadosDeDocumentoDeVendaParaTeste.TipoDaNotaFiscalDeSaida,
        int empresaId = 1)
    {
        return new InvoiceProcesso
        {
            NumeroLote = numeroLote,
            EmpresaId = empresaId,
            TipoDocumento = tipoDocumento,
            DocumentoId = documentoId,
            DataCriacao = DataDeCriacao,
            DataDeAutorizacao = DataDeAutorizacao,
            ChaveNfe = $"5226091122233300018155001000{documentoId:D6}1000000000",
            Status = status,
            Manual = false,
            Cancelada = false,
            ChargeBack = false,
            Inutilizada = false,
            EnderecoEntrega = "Rua das Notas, 100",
            NumeroProtocolo = $"1522600000{documentoId:D5}",
            ModeloId = "55",
            VersaoLayoutId = 4,
            VersaoLayout = "4.00",
            TipoEmissao = 1,
            EntidadeLocalRetirada = empresaId,
            DestinoOperacao = 1,
            EmailCopia = "fiscal@empresa.example",
            GeraTagDecolucaoIpi = true,
            NaoDestacarDescontoRodape = true,
            DataEmissao = DadosDeDocumentoDeVendaParaTeste.DataDoDocumento,
            NumeroSerial = DadosDeDocumentoDeVendaParaTeste.ObterSerialDoDocumento(documentoId).ToString(),
            ValorTotal = DadosDeDocumentoDeVendaParaTeste.ObterValorTotalDoDocumento(documentoId),
            SerieNotaFiscal = DadosDeDocumentoDeVendaParaTeste.SerieDoDocumento,
        };
    }

    /// <summary>
    /// DataEmissao, NumeroSerial, ValorTotal and SerieNotaFiscal get no column in this map.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoProcesso(InvoiceProcesso processo)
    {
        return new Dictionary<string, object?>
        {
            ["BatchId"] = processo.NumeroLote,
            ["CompanyId"] = processo.EmpresaId,
            ["DocType"] = processo.TipoDocumento,
            ["DocEntry"] = processo.DocumentoId,
            ["CreateDate"] = processo.DataCriacao,
            ["DataDeAutorizacao"] = (object?)processo.DataDeAutorizacao ?? DBNull.Value,
            ["KeyNfe"] = processo.ChaveNfe,
            ["StatusId"] = processo.Status,
            ["IsManual"] = processo.Manual,
            ["IsCanceled"] = processo.Cancelada,
            ["IsChargeBack"] = processo.ChargeBack,
            ["IsDisabling"] = processo.Inutilizada,
            ["DeliveryAddress"] = processo.EnderecoEntrega,
            ["ProtocolNumber"] = processo.NumeroProtocolo,
            ["ModelId"] = processo.ModeloId,
            ["LayoutVersionId"] = processo.VersaoLayoutId,
            ["LayoutVersion"] = processo.VersaoLayout,
            ["EmissionTypeId"] = processo.TipoEmissao,
            ["EntidadeRetiradaId"] = processo.EntidadeLocalRetirada,
            ["DestinoOperacao"] = processo.DestinoOperacao,
            ["EmailCopia"] = processo.EmailCopia,
            ["GenerateTagDevolutionIpi"] = processo.GeraTagDecolucaoIpi,
            ["NotPrintFooterDisc"] = processo.NaoDestacarDescontoRodape,
        };
    }

    /// <summary>
    /// Maps the processes in order; no arguments give an empty list.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterColunasDosProcessos(params InvoiceProcesso[] processos)
    {
        return processos
            .Select(ObterColunasDoProcesso)
            .ToList();
    }
}
