/*
 * Supplies cheque custody occurrence test data in two forms: a list holding a single key/value
 * row, and a CustodiaDeChequeOcorrencia whose fields can each be overridden through optional
 * parameters.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;

public static class DadosDeCustodiaDeChequeOcorrenciaParaTeste
{
    /// <summary>
    /// Builds a new list on every call, so callers may change it freely; DataProcesso is
    /// DateTime.Today, so unlike ObterOcorrencia's default it changes from day to day.
    /// </summary>
    public static List<Dictionary<string, object>> ObterOcorrenciasParaTeste()
    {
        return new List<Dictionary<string, object>>
        {
            new()
            {
                { "CustodiaDeChequeId", 91 },
                { "Ocorrencia", "Incluida" },
                { "UsuarioProcesso", "teste" },
                { "DataProcesso", DateTime.Today }, { "NumeroCheque", 123 },
                { "StatusId", 1 },
                { "RemessaId", 5 }
            }
        };
    }

    public static CustodiaDeChequeOcorrencia ObterOcorrencia(
        int custodiaDeChequeId = 92,
        string ocorrencia = "Incluída pelo repositório",
        string usuarioProcesso = "teste",
        DateTime? dataProcesso = null,
        int numeroCheque = 2001,
        int statusId = 1,
        int remessaId = 0)
    {
        // A null dataProcesso falls back to a fixed date. The parameter is DateTime? because a
        // specific DateTime cannot be a compile-time constant default.
        return new CustodiaDeChequeOcorrencia
        {
            CustodiaDeChequeId = custodiaDeChequeId,
            Ocorrencia = ocorrencia,
            UsuarioProcesso = usuarioProcesso,
            DataProcesso = dataProcesso ?? new DateTime(2026, 8, 14),
            NumeroCheque = numeroCheque,
            StatusId = statusId,
            RemessaId = remessaId
        };
    }
}
