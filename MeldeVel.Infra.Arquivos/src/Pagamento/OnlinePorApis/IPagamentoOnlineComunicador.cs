/*
 * Communicator contract for online payments, adding settable API parameters and a scope string to
 * IProcessoOnlineComunicador.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public interface IPagamentoOnlineComunicador : IProcessoOnlineComunicador
    {
        List<IParametroApi> ParametrosApi { get; set; }

        string Escopo { get; set; }

    }
}
