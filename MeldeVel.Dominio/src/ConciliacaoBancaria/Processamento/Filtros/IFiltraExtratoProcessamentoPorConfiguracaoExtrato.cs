/*
 * Processing filter adding a settable statement configuration id to the base expression contract.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamentoPorConfiguracaoExtrato : IFiltraExtratoProcessamento
    {
        int ConfiguracaoExtratoId { get; set; }
    }
}
