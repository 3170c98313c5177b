/*
 * Holds the settings for one bank's online slip registration and sends each operation to a handler
 * chosen by CodigoApi. Each public operation looks up the matching API entry, gets a handler from
 * the singleton factory and sets this object as that handler's ProcessoOnline. The document list
 * is shared state. ProcessarNoWebService and VisualizarJson replace its contents before they hand
 * the list to the handler, while Credenciamento passes whatever the list already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;

using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
    /// <summary>
    /// Configuration for one bank API. It creates a new handler for each call and passes itself as
    /// the handler's ProcessoOnline.
    /// </summary>
    public class RegistroOnlineCobranca : IRegistroOnlineCobranca, IProcessoOnlineComSimulacao, IProcessoOnline
    {
        public RegistroOnlineCobranca()
        {
            // The list is created once and its setter is private, so callers change it only
            // through Clear and Add. Handlers get a reference to this same instance.
            DocumentosDeCobranca = new List<DocumentoCobranca>();
        }
        public string CodigoApi { get; set; }
        public string BancoCodigo { get; set; }
        public IEntidadeBancaria Cedente { get; set; }
        public string WsUriToken { get; set; }
        public string WsUriRegistro { get; set; }
        public string Token { get; set; }
        public DateTime ValidadeToken { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public List<DocumentoCobranca> DocumentosDeCobranca { get; private set; }
        public object Certificado { get; set; }
        public string LayoutCodigo { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public IContaCorrenteCobranca ContaCorrenteCobranca { get; set; }
        public bool GerarQrCodePix { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }
        public SimulacaoDeApi Simulacao { get; set; }
        public void ProcessarNoWebService(List<IDocumento> documentosCobranca, EnumTipoProcessoWebService processoWebService)
        {
            // The list is cleared before the documents of this call are added. The cast
            // throws when an item is not a DocumentoCobranca.
            DocumentosDeCobranca.Clear();
            documentosCobranca.ForEach(f => DocumentosDeCobranca.Add((DocumentoCobranca)f));
            var registrador = ObtenhaRegistradorDeCobranca();
            // The handler keeps this list reference, so a later call that clears the list also
            // empties the documents an earlier handler sees.
            registrador.DocumentosDeCobranca = DocumentosDeCobranca;
            registrador.ProcessoWebService = processoWebService;
            // The parameterless overload works from the documents and process type set on the two
            // lines above, so those assignments must come first.
            registrador.ProcessarNoWebService();
        }
        private BaseRegistroOnlineCobranca ObtenhaRegistradorDeCobranca()
        {
            var fabricaRegistroOnlineCobranca = FabricaDeRegistroOnlineCobranca.ObtenhaInstancia();
            var apisRegistroOnlineCobranca = new RegistrosOnlineCobrancaApis();
            // Scans the assembly and instantiates every handler on each call. An unmatched
            // CodigoApi gives null, so the factory throws.
            var api = apisRegistroOnlineCobranca.ObterTodasAsApis().FirstOrDefault(c => c.CodigoApi == CodigoApi);
            // Handler state does not carry over between calls, so every operation has to set
            // documents and process type again on the new handler.
            var registradorDeCobranca = fabricaRegistroOnlineCobranca.CrieManipuladorDeWebService(api);
            registradorDeCobranca.ProcessoOnline = this;
            // The simulation is set up only after ProcessoOnline points back at this object.
            registradorDeCobranca.ConfigurarSimulacao(Simulacao);
            return registradorDeCobranca;
        }
        /// <summary>
        /// Builds the request body for one document without sending it. This replaces any documents
        /// gathered earlier.
        /// </summary>
        public string VisualizarJson(DocumentoCobranca documento, EnumTipoProcessoWebService processoWebService)
        {
            var registradorDeCobranca = ObtenhaRegistradorParaVisualizacao();

            // The preview check runs before the list is cleared. An API without JSON preview
            // throws and leaves the earlier documents in place.
            if (!(registradorDeCobranca is IVisualizacaoDeJsonCobranca visualizador))
                throw VisualizacaoDeJson.ErroDeApiSemVisualizacao(CodigoApi);

            DocumentosDeCobranca.Clear();
            DocumentosDeCobranca.Add(documento);
            registradorDeCobranca.DocumentosDeCobranca = DocumentosDeCobranca;
            registradorDeCobranca.ProcessoWebService = processoWebService;

            return VisualizacaoDeJson.Formatar(visualizador.ObterCorpoParaVisualizacao(documento));
        }
        /// <summary>
        /// Like ObtenhaRegistradorDeCobranca but without setting up the simulation.
        /// </summary>
        private BaseRegistroOnlineCobranca ObtenhaRegistradorParaVisualizacao()
        {
            var api = new RegistrosOnlineCobrancaApis().ObterTodasAsApis().FirstOrDefault(c => c.CodigoApi == CodigoApi);
            var registradorDeCobranca = FabricaDeRegistroOnlineCobranca.ObtenhaInstancia().CrieManipuladorDeWebService(api);
            registradorDeCobranca.ProcessoOnline = this;
            return registradorDeCobranca;
        }
        public string TestarComunicacaoComWebService()
        {
            BaseRegistroOnlineCobranca registrador = ObtenhaRegistradorDeCobranca();

            // The text is the handler's stored communication response converted with ToString, not
            // a new request made here.
            return registrador.TestarComunicacaoComWebService().ToString();
        }
        public string Credenciamento()
        {
            var registrador = ObtenhaRegistradorDeCobranca();
            // Unlike ProcessarNoWebService, this does not clear the list. The handler gets the
            // documents left by the previous call, or an empty list on a new instance.
            registrador.DocumentosDeCobranca = DocumentosDeCobranca;

            return registrador.Credenciamento().ToString();
        }
    }
}
