using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis
{
    /// <summary>
    /// HTTP client of a credit bureau's online API.
    /// </summary>
    public interface IIntegracaoAdminCreditoOnlineComunicador : IProcessoOnlineComunicador
    {
    }
}
