/*
 * Repository contract for an agreement's file layouts: read and removed by agreement id, inserted
 * as a list, and updated either as a list or one at a time.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    public interface ITodosOsAdminCreditoLayout
    {
        List<ConvenioAdminCreditoLayout> ObterListaPor(int convenioId);
        void Incluir(List<ConvenioAdminCreditoLayout> convenioAdminCreditoLayouts);
        void Atualizar(List<ConvenioAdminCreditoLayout> convenioAdminCreditoLayouts);
        void Atualizar(ConvenioAdminCreditoLayout convenioAdminCreditoLayout);
        void RemoverPor(int convenioId);
    }
}
