/*
 * Receipt filter that joins the card receipt expression contract with the IFiltroPorPeriodo
 * contract and adds a UsarDataDaTransacao switch.
 */
using MeldeVel.Dominio.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorDataDoDocumento : IFiltroComprovanteDeCartao,
                                                                    IFiltroPorPeriodo
    {

        Boolean UsarDataDaTransacao { get; set; }
    }
}
