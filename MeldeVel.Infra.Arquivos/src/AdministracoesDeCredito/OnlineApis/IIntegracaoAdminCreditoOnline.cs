/*
 * Online credit-analysis process: adds the web-service process kind, the report type to request
 * and a list of credit-analysis transactions.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis
{
    public interface IIntegracaoAdminCreditoOnline : IProcessoOnline
    {
        EnumTipoProcessoWebService ProcessoAnaliseCredito { get; set; }
        /// <summary>
        /// The property is get-only, but callers can still change the contents of the List it
        /// returns.
        /// </summary>
        List<TransacaoAnaliseCredito> TransacoesAnaliseCredito { get; }
        TipoRelatorioEnum TipoRelatorio { get; set; }
    }
}
