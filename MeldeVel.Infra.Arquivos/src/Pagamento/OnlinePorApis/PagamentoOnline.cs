/*
 * Holds the settings and the documents of one payment-API account and hands the work to the
 * handler that matches its CodigoApi. For each operation it finds the API description through
 * PagamentoOnlineApis and gets a new handler from FabricaDePagamentoOnline. It passes itself as
 * the handler's ProcessoOnline, so the handler reads tokens, keys, URIs and the environment from
 * this object. Processing, the connection test and credentialing also apply the Simulacao setting.
 * The JSON preview fills the documents but sends nothing. DocumentosPagamento is the list shared
 * with the handler and is refilled before each send or preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public class PagamentoOnline : IPagamentoOnline
    {
        public PagamentoOnline()
        {
            DocumentosPagamento = new List<DocumentoPagamento>();
        }

        public string CodigoApi { get; set; }
        public string BancoCodigo { get; set; }

        public IEntidadeBancaria Cedente { get; set; }
        
        public string WsUriToken { get; set; }
        public string WsUriRegistro { get; set; }
        
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ValidadeToken { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        
        public List<DocumentoPagamento> DocumentosPagamento { get; private set; }
        
        public object Certificado { get; set; }
        
        public string LayoutCodigo { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        
        public List<IParametroApi> ParametrosApi { get; set; }

        public TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }

        public SimulacaoDeApi Simulacao { get; set; }

        public void ProcessarNoWebService(List<IDocumento> documentosCobranca,
            EnumTipoProcessoWebService processoWebService)
        {
            // Each document must really be a DocumentoPagamento or the cast throws. The documents
            // replace earlier ones, so repeated calls on the same instance send only the
            // current batch.
            DocumentosPagamento.Clear();
            documentosCobranca.ForEach(f => DocumentosPagamento.Add((DocumentoPagamento)f));

            // Builds a new handler for this call only, so nothing is kept between calls.
            var registradorTemporario = ObtenhaRegistradorDePagamento();

            // Passes the same list reference, so the handler sees the documents just loaded.
            registradorTemporario.DocumentosPagamento = DocumentosPagamento;
            registradorTemporario.ProcessoWebService = processoWebService;

            registradorTemporario.ProcessarNoWebService();
        }

        private BasePagamentoOnline ObtenhaRegistradorDePagamento()
        {
            var fabrica = FabricaDePagamentoOnline.ObtenhaInstancia();
            var pagamentoOnlineApis = new PagamentoOnlineApis();

            // PagamentoOnlineApis scans the assembly and creates every handler on each call. If no
            // API matches CodigoApi, null reaches the factory, which throws its wrapped exception.
            var pagamentoOnlineApi = pagamentoOnlineApis.ObterTodasAsApis()
                .FirstOrDefault(c => c.CodigoApi == CodigoApi);

            var registradorDePagamentoOnline = fabrica.CrieManipuladorDeWebService(pagamentoOnlineApi);
            // Must be set before ConfigurarSimulacao and processing, because the handler reads its
            // configuration from this object.
            registradorDePagamentoOnline.ProcessoOnline = this;
            registradorDePagamentoOnline.ConfigurarSimulacao(Simulacao);
            return registradorDePagamentoOnline;
        }

        public string VisualizarJson(List<DocumentoPagamento> documentos, 
            EnumTipoProcessoWebService processoWebService)
        {
            var registradorDePagamento = ObtenhaRegistradorParaVisualizacao();

            // Only handlers that implement IVisualizacaoDeJsonPagamento can preview. Others throw
            // before the document list is changed.
            if (!(registradorDePagamento is IVisualizacaoDeJsonPagamento visualizador))
                throw VisualizacaoDeJson.ErroDeApiSemVisualizacao(CodigoApi);

            DocumentosPagamento.Clear();
            DocumentosPagamento.AddRange(documentos);

            registradorDePagamento.DocumentosPagamento = DocumentosPagamento;
            registradorDePagamento.ProcessoWebService = processoWebService;

            // The body is built from the documentos argument and then formatted for display; no
            // request is sent.
            return ProcessamentoOnline.VisualizacaoDeJson.Formatar(visualizador.ObterCorpoParaVisualizacao(documentos));
        }

        /// <summary>
        /// Works like ObtenhaRegistradorDePagamento but does not apply Simulacao, because the
        /// preview never calls the web service.
        /// </summary>
        private BasePagamentoOnline ObtenhaRegistradorParaVisualizacao()
        {
            var pagamentoOnlineApis = new PagamentoOnlineApis();

            var pagamentoOnlineApi = pagamentoOnlineApis.ObterTodasAsApis()
                .FirstOrDefault(c => c.CodigoApi == CodigoApi);

            var registradorDePagamentoOnline = FabricaDePagamentoOnline.ObtenhaInstancia().CrieManipuladorDeWebService(pagamentoOnlineApi);
            registradorDePagamentoOnline.ProcessoOnline = this;

            return registradorDePagamentoOnline;
        }
        
        public string TestarComunicacaoComWebService()
        {
            var registradorTemporario = ObtenhaRegistradorDePagamento();
            // The handler's result is returned as its ToString text.
            return registradorTemporario.TestarComunicacaoComWebService().ToString();
        }

        public string Credenciamento()
        {
            var registradorTemporario = ObtenhaRegistradorDePagamento();
            return registradorTemporario.Credenciamento().ToString();
        }
    }
}
