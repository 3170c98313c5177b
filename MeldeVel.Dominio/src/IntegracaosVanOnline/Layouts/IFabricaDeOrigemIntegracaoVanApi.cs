/*
 * Exposes a get-only list of VAN integration origins and a parameterless MontaLista that returns
 * nothing.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Layouts
{
    public interface IFabricaDeOrigemIntegracaoVanApi
    {
        List<OrigemDeIntegracaoVanApi> OrigemDeIntegracaoVanApi { get; }

        void MontaLista();
    }
}
