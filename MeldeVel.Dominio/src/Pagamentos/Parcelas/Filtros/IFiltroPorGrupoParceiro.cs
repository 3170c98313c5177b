/*
 * Adds a settable integer partner group code to the installment filter.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorGrupoParceiro : IFiltroDaParcela
{
    int CodigoGrupo { get; set; }
}
