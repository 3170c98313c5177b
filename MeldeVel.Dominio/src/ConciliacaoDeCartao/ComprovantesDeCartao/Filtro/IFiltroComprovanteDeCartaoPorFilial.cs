/*
 * Receipt filter by a list of branch ids, so several branches match in one query.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorFilial : IFiltroComprovanteDeCartao
    {
        List<Int32> FilialIds { get; set; }
    }
}
