/*
 * Builds expected documents for the document table and maps them to column dictionaries for
 * seeding. ObterDocumento fills fields from the batch id, the document id and the parameters.
 * Provider and taker tax ids come from DadosDeFilialParaTeste. ObterColunasDoDocumento then maps
 * each property to a column. Where nameof is used, the property name is the column name, and null
 * nullable fields are written as DBNull.Value.
 */
using MeldeVel.Dominio.Sbo.TaxOne;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne;

public static class DadosDeTaxOneDocumentoParaTeste
{
    internal const string TabelaDeDocumento = "Doc";

    /// <summary>
    /// These codes pass unchanged into StatusId; both this helper and the process helper default to
    /// StatusAutorizado.
    /// </summary>
    internal const int StatusAutorizado = 4;
    internal const int StatusEstornoAutorizado = 24;
    internal const int StatusRejeitado = 5;

    private static readonly DateTime DataDeCriacao = new(2026, 9, 1, 8, 30, 0);
    private static readonly DateTime DataDeEmissao = new(2026, 9, 1, 9, 0, 0);
    private static readonly DateTime DataDeAutorizacao = new(2026, 9, 1, 9, 15, 0);

    /// <summary>
    /// ehCancelada is nullable, so a test can seed a document with no cancel flag; that column then
    /// gets DBNull.Value.
    /// </summary>
    public static TaxOneDocumento ObterDocumento(
        long loteId,
        int documentoId,
        int statusId = StatusAutorizado,
        bool? ehCancelada = false,
        int empresaId = 1,
        int tipoDocumento = DadosDeDocumentoDeVendaParaTeste.TipoDaNotaFiscalDeSaida)
    {
        return new TaxOneDocumento
        {
            LoteId = loteId,
            LoteIdModificado = loteId + 1,
            EmpresaId = empresaId,
            TipoDocumento = tipoDocumento,
            DocumentoId = documentoId,
            DataCriacao = DataDeCriacao,
            ChaveNfe = $"5226091122233300018155001000{documentoId:D6}1000000000",
            StatusId = statusId,
            EhManual = false,
            SerialNfSe = $"NFSE{documentoId}",
            EhCancelada = ehCancelada,
            NumeroRps = documentoId,
            DataDeEmissao = DataDeEmissao,
            DataDeAutorizacao = DataDeAutorizacao,
            NumeroLoteCustomizado = loteId * 10,
            CnpjPrestador = DadosDeFilialParaTeste.CnpjDaFilialPrincipal,
            RazaoSocialPrestador = "Prestador de Servicos Ltda",
            CpfCnpjTomador = DadosDeFilialParaTeste.CnpjDoDetalheDaEmpresa,
            RazaoSocialTomador = "Tomador de Servicos Ltda",
            ValorServico = 1000m,
            ValorIss = 50m,
            ValorLiquido = 950m,
        };
    }

    /// <summary>
    /// Columns named with nameof follow the property names, so renaming those properties also
    /// renames the seeded columns.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoDocumento(TaxOneDocumento documento)
    {
        return new Dictionary<string, object?>
        {
            ["BatchId"] = documento.LoteId,
            ["BatchIdUpdated"] = documento.LoteIdModificado,
            ["EntityId"] = documento.EmpresaId,
            ["DocType"] = documento.TipoDocumento,
            ["DocEntry"] = documento.DocumentoId,
            ["CreateDate"] = documento.DataCriacao,
            ["KeyNfe"] = documento.ChaveNfe,
            ["StatusId"] = documento.StatusId,
            ["IsManual"] = documento.EhManual,
            [nameof(TaxOneDocumento.SerialNfSe)] = documento.SerialNfSe,
            ["IsCancel"] = (object?)documento.EhCancelada ?? DBNull.Value,
            ["NumRPS"] = documento.NumeroRps,
            [nameof(TaxOneDocumento.DataDeEmissao)] = documento.DataDeEmissao,
            ["DataAutorizacao"] = (object?)documento.DataDeAutorizacao ?? DBNull.Value,
            [nameof(TaxOneDocumento.NumeroLoteCustomizado)] = (object?)documento.NumeroLoteCustomizado ?? DBNull.Value,
            [nameof(TaxOneDocumento.CnpjPrestador)] = documento.CnpjPrestador,
            [nameof(TaxOneDocumento.RazaoSocialPrestador)] = documento.RazaoSocialPrestador,
            [nameof(TaxOneDocumento.CpfCnpjTomador)] = documento.CpfCnpjTomador,
            [nameof(TaxOneDocumento.RazaoSocialTomador)] = documento.RazaoSocialTomador,
            [nameof(TaxOneDocumento.ValorServico)] = documento.ValorServico,
            [nameof(TaxOneDocumento.ValorIss)] = documento.ValorIss,
            [nameof(TaxOneDocumento.ValorLiquido)] = documento.ValorLiquido,
        };
    }

    /// <summary>
    /// Maps the documents in order; no arguments give an empty list.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterColunasDosDocumentos(params TaxOneDocumento[] documentos)
    {
        return documentos
            .Select(ObterColunasDoDocumento)
            .ToList();
    }
}
