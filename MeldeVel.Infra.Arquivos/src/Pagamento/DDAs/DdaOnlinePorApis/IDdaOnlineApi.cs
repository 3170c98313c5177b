/*
 * API-side contract for online DDA, adding an API parameter list, a communication type and a file
 * name template to IProcessoOnlineApi.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis
{
    public interface IDdaOnlineApi : IProcessoOnlineApi
    {
        List<IParametroApi> ParametrosApi { get; set; }

        TipoDeComunicacaoEnum TipoDeComunicacaoEnum { get; }

        string TemplateNomeArquivo { get; }

    }
}
