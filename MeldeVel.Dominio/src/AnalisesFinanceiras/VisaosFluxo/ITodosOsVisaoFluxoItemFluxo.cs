/*
 * Repository for the flow items selected on a flow view, looked up by view id and saved or removed
 * as lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodosOsVisaoFluxoItemFluxo
    {
        List<VisaoFluxoItemFluxo> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoItemFluxo> itemsFluxo);

        void Atualizar(List<VisaoFluxoItemFluxo> itemsFluxo);

        void Remover(List<VisaoFluxoItemFluxo> itemsFluxo);
    }
}
