/*
 * Adds separate booleans for open and for closed installments, so both can be set together.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorStatusDaParcela : IFiltroDaParcela
{
    bool ParcelasAbertas { get; set; }
    bool ParcelasFechadas { get; set; }
}
