/*
 * Defines the store for a contract's API parameters. They are read by one contract id or several,
 * added and updated in batches, and removed either by contract id or by a given list of
 * parameters.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public interface ITodosOsContratoBancarioDePagamentoParametroApi
    {
        List<ContratoBancarioDePagamentoParametroApi> ObterPor(int contratoId);
        void Adicionar(List<ContratoBancarioDePagamentoParametroApi> parametrosApi);
        void Atualizar(List<ContratoBancarioDePagamentoParametroApi> parametrosApi);
        void RemoverPor(int contratoId);
        void RemoverPor(List<ContratoBancarioDePagamentoParametroApi> parametrosApi);
        List<ContratoBancarioDePagamentoParametroApi> ObterPor(List<int> contratosId);
    }
}
