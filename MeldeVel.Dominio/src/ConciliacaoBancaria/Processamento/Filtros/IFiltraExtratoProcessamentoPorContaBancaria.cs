/*
 * Processing filter adding a settable bank account string to the base expression contract.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamentoPorContaBancaria : IFiltraExtratoProcessamento
    {
        string ContaBancaria { get; set; }
    }
}
