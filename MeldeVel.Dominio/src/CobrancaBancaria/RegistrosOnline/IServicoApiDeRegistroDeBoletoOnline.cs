using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;

namespace MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline
{
    /// <summary>
    /// The bank APIs that register collection slips online, as the contract screens list them.
    /// </summary>
    public interface IServicoApiDeRegistroDeBoletoOnline
    {
        List<IRegistroOnlineCobrancaApi> ObterTodosPor(string bancoCodigo);

        IRegistroOnlineCobrancaApi ObterPor(string codigoApi);
    }
}
