/*
 * Adds two separate booleans, with and without a linked payment, to the installment filter.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorPagamentoVinculado : IFiltroDaParcela
{
    bool ComPagamentoVinculado { get; set; }
    bool SemPagamentoVinculado { get; set; }
}
