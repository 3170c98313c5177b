/*
 * Adds a nullable list of TiposDeMeioPagamento to the base installment filter; the type allows it
 * to stay null.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorMeioDePagamento : IFiltroDaParcela
{
    List<TiposDeMeioPagamento>? TiposDeMeioPagamento { get; set; }
}
