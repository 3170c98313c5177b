/*
 * Online payment process with simulation support, holding token, API parameters and documents, and
 * rendering a document list as JSON for a chosen process.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public interface IPagamentoOnline : IProcessoOnlineComSimulacao
    {
        string RefreshToken { get; set; }

        List<DocumentoPagamento> DocumentosPagamento { get; }

        List<IParametroApi> ParametrosApi { get; set; }

        string VisualizarJson(List<DocumentoPagamento> documentos, EnumTipoProcessoWebService processoWebService);
    }
}
