/*
 * Extends the API description for VANs with a list of file name templates.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    public interface IIntegracaoVanOnlineApi : IProcessoOnlineApi
    {
        List<string> TemplateNomeArquivo { get; }
    }
}
