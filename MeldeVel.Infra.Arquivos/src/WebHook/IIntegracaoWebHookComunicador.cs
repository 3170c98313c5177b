/*
 * A communicator that also carries API parameters and offers MarcarComoLida, which takes an
 * optional complementoUrl like ExecutarRequisicao.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    public interface IIntegracaoWebHookComunicador : IProcessoOnlineComunicador
    {
        List<IParametroApi> ParametrosApi { get; set; }
        void MarcarComoLida(string complementoUrl = null);
    }
}
