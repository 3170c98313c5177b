using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis
{
    /// <summary>
    /// Online credit query: it picks the bureau's query class by CodigoApi on every call and hands
    /// itself to it as the process.
    /// </summary>
    public class IntegracaoAdminCreditoOnline : IIntegracaoAdminCreditoOnline
    {
        public IntegracaoAdminCreditoOnline()
        {
            TransacoesAnaliseCredito = new List<TransacaoAnaliseCredito>();
        }

        public string CodigoApi { get; set; }
        public string BancoCodigo { get; set; }
        public string WsUriToken { get; set; }
        public string WsUriRegistro { get; set; }
        public string Token { get; set; }
        public DateTime ValidadeToken { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public object Certificado { get; set; }
        public string LayoutCodigo { get; set; }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }
        public SimulacaoDeApi Simulacao { get; set; }

        public EnumTipoProcessoWebService ProcessoAnaliseCredito { get; set; }
        public List<TransacaoAnaliseCredito> TransacoesAnaliseCredito { get; private set; }
        public TipoRelatorioEnum TipoRelatorio { get; set; }

        /// <summary>
        /// Every document must be a TransacaoAnaliseCredito, or the cast throws. The query class
        /// writes its results onto these same transactions.
        /// </summary>
        public void ProcessarNoWebService(List<IDocumento> documentos, EnumTipoProcessoWebService operacao)
        {
            TransacoesAnaliseCredito.Clear();
            documentos.ForEach(d => TransacoesAnaliseCredito.Add((TransacaoAnaliseCredito)d));
            ProcessoAnaliseCredito = operacao;

            var processamento = ObtenhaProcessamento();
            processamento.ProcessoWebService = operacao;
            processamento.ProcessarNoWebService();
        }

        public string TestarComunicacaoComWebService()
        {
            return ObtenhaProcessamento().TestarComunicacaoComWebService()?.ToString();
        }

        public string Credenciamento()
        {
            return ObtenhaProcessamento().Credenciamento()?.ToString();
        }

        /// <summary>
        /// Throws when no query class has this CodigoApi.
        /// </summary>
        private BaseAdminCreditoOnline ObtenhaProcessamento()
        {
            var processamento = new IntegracaoAdminCreditoOnlineApis().ObterTodosOsProcessamentos()
                .FirstOrDefault(p => p.IntegracaoAdminCreditoOnlineApi.CodigoApi == CodigoApi);

            if (processamento == null)
                throw new Exception($"Não foi possível criar um manipulador para a API {CodigoApi} de Análise de Crédito.");

            // Must be set before ConfigurarSimulacao so the query class sees this object's
            // settings.
            processamento.ProcessoOnline = this;
            processamento.ConfigurarSimulacao(Simulacao);
            return processamento;
        }
    }
}
