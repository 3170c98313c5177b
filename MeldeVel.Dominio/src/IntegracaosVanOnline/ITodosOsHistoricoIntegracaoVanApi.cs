/*
 * Declares the repository for VAN integration history: lookup by id or by any number of filters,
 * plus batch insert, update and remove, and a single insert that returns an int.
 */
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline
{
    public interface ITodosOsHistoricoIntegracaoVanApi
    {
        HistoricoIntegracaoVanApi ObterPor(int id);
        /// <summary>
        /// Because of params, filters can be passed inline, as an array, or not at all.
        /// </summary>
        List<HistoricoIntegracaoVanApi> ObterPor(params IFiltroHistoricoIntegracaoVanApi[] filtros);
        void Incluir(List<HistoricoIntegracaoVanApi> historicosIntegracaoVanApi);
        int Incluir(HistoricoIntegracaoVanApi historicoIntegracaoVanApi);
        void Atualizar(List<HistoricoIntegracaoVanApi> historicosIntegracaoVanApi);
        void Remover(List<HistoricoIntegracaoVanApi> historicosIntegracaoVanApi);
    }
}
