/*
 * Builds three holidays for tests. Two are in the "FERIADOS_BR" table, the one the test company
 * points to, and one is in another table, so tests can check that only the company's own table
 * counts.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.Teste.Comum.VencimentosEmDiaUtils;

public static class DadosDeDetalheDoFeriadoParaTeste
{
    /// <summary>
    /// Returns a new list on every call, so callers may change it freely.
    /// </summary>
    public static List<DetalheDoFeriado> ObterFeriadosParaTeste()
        =>
        [
            new DetalheDoFeriado
            {
                // Carnaval spans two days, Monday 16 to Tuesday 17 Feb 2026, which is what pushes
                // a due date on the 16th to Wednesday the 18th.
                CodigoDaTabelaDeFeriado = "FERIADOS_BR",
                DataDeInicio = new DateTime(2026, 2, 16),
                DataDoTermino = new DateTime(2026, 2, 17),
                Descricao = "Carnaval"
            },
            new DetalheDoFeriado
            {
                CodigoDaTabelaDeFeriado = "FERIADOS_BR",
                DataDeInicio = new DateTime(2026, 12, 25),
                DataDoTermino = new DateTime(2026, 12, 25),
                Descricao = "Natal"
            },
            new DetalheDoFeriado
            {
                CodigoDaTabelaDeFeriado = "FERIADOS_OUTRA_EMPRESA",
                DataDeInicio = new DateTime(2026, 3, 2),
                DataDoTermino = new DateTime(2026, 3, 2),
                Descricao = "Aniversário da Cidade"
            }
        ];
}
