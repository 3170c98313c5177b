using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Per-bank online process state: endpoints, token and expiry, up to three keys, environment
    /// and certificate.
    /// </summary>
    public interface IProcessoOnline
    {
        string CodigoApi { get; set; }
        string BancoCodigo { get; set; }
        string WsUriToken { get; set; }
        string WsUriRegistro { get; set; }
        string Token { get; set; }
        DateTime ValidadeToken { get; set; }
        string ChaveAutenticacao1 { get; set; }
        string ChaveAutenticacao2 { get; set; }
        string ChaveAutenticacao3 { get; set; }
        EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        /// <summary>
        /// Typed as object here, unlike the X509Certificate2 held by the communicator.
        /// </summary>
        object Certificado { get; set; }
        string LayoutCodigo { get; set; }
        /// <summary>
        /// Sends the documents to the bank's web service for the chosen operation. Without one,
        /// the process picks it from its own settings where it can (the VAN's process kind).
        /// </summary>
        void ProcessarNoWebService(List<IDocumento> documentos, EnumTipoProcessoWebService operacao = EnumTipoProcessoWebService.NaoInformado);
        string TestarComunicacaoComWebService();
        string Credenciamento();
        TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }
    }
}
