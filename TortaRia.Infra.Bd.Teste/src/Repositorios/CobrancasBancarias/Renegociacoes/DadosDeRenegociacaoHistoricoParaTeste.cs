/*
 * Builds one renegotiation history row as a dictionary from column name to value, where every
 * value can be overridden by a named argument. The list helper wraps a single row that uses all
 * the defaults. The date defaults to the current day, so that value changes between runs.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

public static class DadosDeRenegociacaoHistoricoParaTeste
{
    public static Dictionary<string, object> ObterRenegociacaoHistorico(
        int renegociacaoId = 101,
        string ocorrencia = "Criada",
        string usuarioProcesso = "teste",
        DateTime? dataProcesso = null,
        int origemOcorrenciaId = 1)
    {
        return new Dictionary<string, object>
        {
            ["RenegociacaoId"] = renegociacaoId,
            ["Ocorrencia"] = ocorrencia,
            ["UsuarioProcesso"] = usuarioProcesso,
            ["DataProcesso"] = dataProcesso ?? DateTime.Today,
            ["OrigemOcorrenciaId"] = origemOcorrenciaId
        };
    }

    public static List<Dictionary<string, object>> ObterHistoricosParaTeste()
    {
        return [ObterRenegociacaoHistorico()];
    }
}
