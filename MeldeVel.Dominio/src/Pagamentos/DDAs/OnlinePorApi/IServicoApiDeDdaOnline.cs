/*
 * Defines the lookup for online DDA API implementations: all of them, those for one bank code, or
 * one by API code.
 */
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi
{
    public interface IServicoApiDeDdaOnline
    {
        List<IDdaOnlineApi> ObterTodos();
        List<IDdaOnlineApi> ObterTodosPor(string bancoCodigo);
        IDdaOnlineApi ObterPor(string codigoApi);
    }
}
