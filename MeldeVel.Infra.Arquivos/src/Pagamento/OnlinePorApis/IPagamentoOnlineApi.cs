/*
 * API-side online payment contract adding a settable API parameter list to IProcessoOnlineApi.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public interface IPagamentoOnlineApi : IProcessoOnlineApi
    {
        List<IParametroApi> ParametrosApi { get; set; }

    }
}
