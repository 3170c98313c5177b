/*
 * Processing filter adding a settable bank code to the base expression contract.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamentoPorBanco : IFiltraExtratoProcessamento
    {
        string BancoCodigo { get; set; }
    }
}
