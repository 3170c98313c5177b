using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// HTTP client of a VAN's API; Identificador tells it which kind of request to build.
    /// </summary>
    public interface IIntegracaoVanOnlineComunicador : IProcessoOnlineComunicador
    {
    }
}
