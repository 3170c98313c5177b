/*
 * Repository contract for the links between an agreement and its branches, read or removed in bulk
 * by agreement id or by list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    public interface ITodosOsAdminCreditoFilial
    {
        List<ConvenioAdminCreditoFilial> ObterListaPor(int convenioId);
        void Incluir(List<ConvenioAdminCreditoFilial> convenioAdminCreditoFiliais);
        void Remover(List<ConvenioAdminCreditoFilial> convenioAdminCreditoFiliais);
        void RemoverPor(int convenioId);
    }
}
