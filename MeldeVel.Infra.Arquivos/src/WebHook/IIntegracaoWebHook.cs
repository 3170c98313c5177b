/*
 * An IProcessoOnline for webhooks, carrying the API parameters, webhook kind and title
 * identification kind, plus TipoAmbienteApi as an int beside the inherited enum TipoDeAmbiente,
 * and exposing DocumentoWebHook items through a getter-only list.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    public interface IIntegracaoWebHook : IProcessoOnline
    {
        List<DocumentoWebHook> DocumentosWebHook { get; }
        List<IParametroApi> ParametrosApi { get; set; }
        TipoIdentificadoWebHookTituloEnum TipoIdentificadoWebHookTituloEnum { get; set; }
        int TipoAmbienteApi { get; set; }
        TipoWebHookEnum TipoWebHookEnum { get; set; }
    }
}
