/*
 * Communicator contract for online DDA, adding only a settable API parameter list to
 * IProcessoOnlineComunicador.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis
{
    public interface IDdaOnlineComunicador : IProcessoOnlineComunicador
    {
        List<IParametroApi> ParametrosApi { get; set; }


    }
}
