/*
 * Repository for VAN online API records: id lookup, full listing, insert, update and remove, plus
 * a string-returning check keyed by VAN id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Vans
{
    public interface ITodasAsVanOnlineApi
    {
        VanOnlineApi ObterPor(int id);
        List<VanOnlineApi> ObterTodas();
        void Incluir(VanOnlineApi vanOnlineApi);
        void Atualizar(VanOnlineApi vanOnlineApi);
        void Remover(VanOnlineApi vanOnlineApi);
        string ValidaVanVinculadaProcesso(int id);
    }
}
