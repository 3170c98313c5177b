/*
 * Online API process that also tells whether a report type may be chosen.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis
{
    public interface IIntegracaoAdminCreditoOnlineApi : ProcessamentoOnline.IProcessoOnlineApi
    {
        bool HabilitaTipoDeRelatorio { get; }
    }
}
