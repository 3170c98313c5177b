/*
 * Stores the return records of a VAN API integration history. They are read by the parent history
 * id and written in lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline;

public interface ITodosHistoricoIntegracaoVanRetornoApi
{
    List<HistoricoIntegracaoVanRetornoApi> ObterPor(int historicoIntegracaoVanApiId);

    void Incluir(List<HistoricoIntegracaoVanRetornoApi> historicosVanRetornoApi);

    void Atualizar(List<HistoricoIntegracaoVanRetornoApi> historicosVanRetornoApi);
}
