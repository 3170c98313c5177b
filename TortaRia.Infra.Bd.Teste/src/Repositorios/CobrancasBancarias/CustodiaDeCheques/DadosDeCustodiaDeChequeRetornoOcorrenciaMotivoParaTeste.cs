/*
 * Provides occurrence reason test data: two string-keyed rows, plus a factory for one
 * CustodiaDeChequeRetornoOcorrenciaMotivo; each call returns new objects.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;

public static class DadosDeCustodiaDeChequeRetornoOcorrenciaMotivoParaTeste
{
    public static List<Dictionary<string, object?>> ObterMotivosParaTeste()
    {
        // The rows pair OcorrenciaId 121 and 122 with Motivo codes 01 and 02.
        return new List<Dictionary<string, object?>>(2)
        {
            new() { ["OcorrenciaId"] = 121, ["Motivo"] = "01", ["Descricao"] = "Primeiro" },
            new() { ["OcorrenciaId"] = 122, ["Motivo"] = "02", ["Descricao"] = "Segundo" }
        };
    }

    /// <summary>
    /// The defaults follow on as OcorrenciaId 123 and Motivo 03, so a call with no arguments gives
    /// a reason that matches neither row.
    /// </summary>
    public static CustodiaDeChequeRetornoOcorrenciaMotivo ObterMotivo(
        int ocorrenciaId = 123,
        string motivo = "03",
        string descricao = "Incluído pelo repositório")
    {
        return new CustodiaDeChequeRetornoOcorrenciaMotivo
        {
            OcorrenciaId = ocorrenciaId,
            Motivo = motivo,
            Descricao = descricao
        };
    }
}
