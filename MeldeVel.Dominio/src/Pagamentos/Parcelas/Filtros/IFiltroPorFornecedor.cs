/*
 * Adds a single settable CardCode string to the installment filter.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorFornecedor : IFiltroDaParcela
{
    string CardCode { get; set; }
}
