/*
 * Contract for looking up, per credit bureau, the agreement layouts and online APIs it supports,
 * with a lookup of one API from the bureau's list by its version code.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts
{
    /// <summary>
    /// The file layouts and online APIs each credit bureau offers.
    /// </summary>
    public interface IServicoAdminCreditoLayout
    {
        List<ConvenioAdminCreditoLayout> ObterPorEntidade(EntidadeAdminEnum entidade);
        List<IIntegracaoAdminCreditoOnlineApi> ObterApisPor(EntidadeAdminEnum entidade);
        IIntegracaoAdminCreditoOnlineApi ObterApiPor(EntidadeAdminEnum entidade, string versaoApi);
    }
}
