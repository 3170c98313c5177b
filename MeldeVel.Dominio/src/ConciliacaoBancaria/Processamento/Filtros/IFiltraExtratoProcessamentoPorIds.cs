/*
 * Processing filter adding a settable list of processing ids to the base expression contract.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamentoPorIds : IFiltraExtratoProcessamento
    {
        List<int> Ids { get; set; }
    }
}
