/*
 * Receipt filter by a list of summary numbers, held as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorListaDeResumos : IFiltroComprovanteDeCartao
    {
        List<String> NumerosDosResumos { get; set; }
    }
}
