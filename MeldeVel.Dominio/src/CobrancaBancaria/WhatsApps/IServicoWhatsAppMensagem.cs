using System.Collections.Generic;
using System.IO;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;

namespace MeldeVel.Dominio.CobrancaBancaria.WhatsApps
{
    /// <summary>
    /// Sends slips, invoice reports and DANFEs to the partners' phones by WhatsApp, as the e-mail
    /// service sends them by e-mail.
    /// </summary>
    public interface IServicoWhatsAppMensagem
    {
        /// <summary>
        /// The text of the slip's message, from the company's template.
        /// </summary>
        string ObterMensagem(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, bool ehTeste);

        /// <summary>
        /// The partners of the slips that have no phone to receive the message.
        /// </summary>
        List<IParceiroTelefone> ObterListaDeParceirosComTelefoneInvalidos(List<BoletoDeCobranca> boletosCobranca);

        bool EnviarMensagem(EmpresaLocal empresaLocal, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
            List<RelatorioModeloFatura> relatorioModeloDeFatura, bool ehTeste = false, bool chamadoPeloServico = false, TemplateEmail templateEmail = null);

        bool EnviarMensagem(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
            List<RelatorioModeloFatura> relatorioModeloDeFatura, ParametroCobranca parametroCobranca = null, bool chamadoPeloServico = false, TemplateEmail templateEmail = null);

        bool EnviarMensagemAgrupado(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosOuParcela,
            List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem, List<RelatorioModeloFatura> relatorioModeloDeFatura,
            ParametroCobranca parametroCobranca = null, bool chamadoPeloServico = false, TemplateEmail templateEmail = null);

        /// <summary>
        /// Sends the DANFE of each document with no slip; with atualizarEnvioBanco the document's
        /// sending status is stored.
        /// </summary>
        void EnviarMensagemDanfeXml(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentos, bool chamadoPeloServico = false,
            ParametroCobranca parametroCobranca = null, bool atualizarEnvioBanco = false);
    }
}
