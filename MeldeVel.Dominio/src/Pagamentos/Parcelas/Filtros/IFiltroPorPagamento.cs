/*
 * Adds a settable integer payment code to the base installment filter.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorPagamento : IFiltroDaParcela
{
    int CodigoDoPagamento { get; set; }
}
