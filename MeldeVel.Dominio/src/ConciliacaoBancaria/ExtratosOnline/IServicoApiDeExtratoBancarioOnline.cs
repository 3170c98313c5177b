using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline
{
    /// <summary>
    /// Access to the implementations of the online bank statement APIs.
    /// </summary>
    public interface IServicoApiDeExtratoBancarioOnline
    {
        /// <summary>
        /// Lista de todos as apis que implementam <see cref="IExtratoBancarioOnlineApi"/>
        /// </summary>
        /// <returns>List de <see cref="IExtratoBancarioOnlineApi"/></returns>
        List<IExtratoBancarioOnlineApi> ObterTodos();

        /// <summary>
        /// Lista de todos as apis que implementam <see cref="IExtratoBancarioOnlineApi"/>
        /// </summary>
        /// <returns>List de <see cref="IExtratoBancarioOnlineApi"/></returns>
        List<IExtratoBancarioOnlineApi> ObterTodosPor(string bancoCodigo);

        /// <summary>
        /// Busca por código de API
        /// </summary>
        /// <remarks>
        /// Aplicação deve retornar Exception caso não encontre o código de API
        /// </remarks>
        /// <returns>Retorna <see cref="IExtratoBancarioOnlineApi"/> relacionada ao código de API informado</returns>
        IExtratoBancarioOnlineApi ObterPor(string codigoApi);
    }
}
