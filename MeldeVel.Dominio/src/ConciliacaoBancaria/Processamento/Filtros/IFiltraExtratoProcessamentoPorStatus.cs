/*
 * Processing filter adding a list of status ids, held as plain integers, to the base expression
 * contract.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamentoPorStatus : IFiltraExtratoProcessamento
    {
        List<Int32> StatusIds { get; set; }
    }
}
