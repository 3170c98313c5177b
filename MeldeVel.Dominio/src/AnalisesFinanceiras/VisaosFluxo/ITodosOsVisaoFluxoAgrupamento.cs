/*
 * Repository for a flow view's grouping entries, returned as a list by view id, with batch insert,
 * update and remove.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodosOsVisaoFluxoAgrupamento
    {
        List<VisaoFluxoAgrupamento> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoAgrupamento> agrupamentos);

        void Atualizar(List<VisaoFluxoAgrupamento> agrupamentos);

        void Remover(List<VisaoFluxoAgrupamento> agrupamentos);
    }
}
