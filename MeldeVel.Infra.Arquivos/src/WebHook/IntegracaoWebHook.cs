using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    /// <summary>
    /// Webhook query: it picks the bank's reader by CodigoApi on every call (the contract's
    /// version, offered from the readers of the contract's kind; TipoWebHookEnum is the caller's
    /// side, Inbound or Pagamento, which no reader declares), hands itself to it as the process,
    /// and collects the notices read in DocumentosWebHook.
    /// </summary>
    public class IntegracaoWebHook : IIntegracaoWebHook
    {
        public IntegracaoWebHook()
        {
            DocumentosWebHook = new List<DocumentoWebHook>();
            ParametrosApi = new List<IParametroApi>();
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

        public List<DocumentoWebHook> DocumentosWebHook { get; private set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public TipoIdentificadoWebHookTituloEnum TipoIdentificadoWebHookTituloEnum { get; set; }

        /// <summary>
        /// The contract's environment as an EnumTipoAmbienteProcessoApi value: TipoDeAmbiente as
        /// an int.
        /// </summary>
        public int TipoAmbienteApi
        {
            get => (int)TipoDeAmbiente;
            set => TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)value;
        }
        public TipoWebHookEnum TipoWebHookEnum { get; set; }

        /// <summary>
        /// The reader adds the notices it reads to DocumentosWebHook, which is not cleared here.
        /// </summary>
        public void ProcessarNoWebService(List<IDocumento> documentos, EnumTipoProcessoWebService operacao)
        {
            var processamento = ObtenhaProcessamento();
            processamento.DocumentosWebHook = DocumentosWebHook;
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
        /// Throws when no reader has this CodigoApi.
        /// </summary>
        private BaseIntegracaoWebHook ObtenhaProcessamento()
        {
            var processamento = new IntegracaoWebHookApis().ObterTodosOsProcessamentos()
                .FirstOrDefault(p => p.IntegracaoWebHookApi.CodigoApi == CodigoApi);

            if (processamento == null)
                throw new Exception($"Não foi possível criar um manipulador para a API {CodigoApi} de WebHook.");

            // The addresses are the API's, for production or test as the environment says.
            var api = processamento.IntegracaoWebHookApi;
            WsUriRegistro = TipoDeAmbiente.UsaDadosDeProducao() ? api.UriRegistro : api.UriRegistroTeste;
            WsUriToken = TipoDeAmbiente.UsaDadosDeProducao() ? api.UriToken : api.UriTokenTeste;

            // Must be set before ConfigurarSimulacao so the reader sees this object's settings.
            processamento.ProcessoOnline = this;
            processamento.ConfigurarSimulacao(Simulacao);
            return processamento;
        }
    }
}
