/*
 * Extends the API description for webhook integrations with the slip modality, the API parameters
 * and the webhook kind, all read-only.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    public interface IIntegracaoWebHookApi : IProcessoOnlineApi
    {
        ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        List<IParametroApi> ParametrosApi { get; }
        TipoWebHookEnum TipoWebHookEnum { get; }
    }
}
