/*
 * Builds the contract condition that keeps only contracts whose FormaDePagamento is one of
 * FormasDePagamento.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FIltroContratoBancarioPorFormaDePagamento : IFiltroContratoBancarioPorFormaDePagamento
{
    public List<string> FormasDePagamento { get; set; } = [];

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty yields null, so no payment method narrows the contracts.
        if (FormasDePagamento == null || !FormasDePagamento.Any())
            return null;

        return e => FormasDePagamento.Contains(e.FormaDePagamento);
    }
}
