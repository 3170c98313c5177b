/*
 * Builds a SAP ledger account object for tests, with code and cash-flow relevance each overridable
 * through an optional parameter.
 */
using MeldeVel.Dominio.Sbo.ContasContabils;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

public static class DadosDeContaContabilDoSapParaTeste
{
    /// <summary>
    /// With no arguments the result has Codigo "1000" and RelevanteNoFluxoDeCaixa "N"; no other
    /// property is set here.
    /// </summary>
    public static MeldeVel.Dominio.Sbo.ContasContabils.ContaContabilDoSap ObterContaContabilDoSap(
        string codigo = "1000",
        string relevanteNoFluxoDeCaixa = "N")
    {
        return new MeldeVel.Dominio.Sbo.ContasContabils.ContaContabilDoSap
        {
            Codigo = codigo,
            RelevanteNoFluxoDeCaixa = relevanteNoFluxoDeCaixa,
        };
    }
}
