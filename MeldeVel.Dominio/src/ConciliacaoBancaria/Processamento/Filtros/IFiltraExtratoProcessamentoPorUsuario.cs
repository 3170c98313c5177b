/*
 * Processing filter adding a settable processing user name to the base expression contract.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamentoPorUsuario : IFiltraExtratoProcessamento
    {
        string UsuarioProcesso { get; set; }
    }
}
