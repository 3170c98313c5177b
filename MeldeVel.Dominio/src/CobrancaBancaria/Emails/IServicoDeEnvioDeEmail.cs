/*
 * Declares the billing email service. Each boleto is paired with its rendered image in a
 * MemoryStream and sent together with invoice-model reports, either for one document, for a group
 * of documents, or as a test. Documents without boletos go through EnviarEmailsDanfeXml instead.
 * Before sending, a caller can ask which partners have invalid emails. Renegotiation sends also
 * report back a list of partners. Errors are passed to the LogDeErroServico callback, which takes
 * a text and an object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;

namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    public interface IServicoDeEnvioDeEmail
    {
        /// <summary>
        /// A settable callback that receives an error text and an accompanying object.
        /// </summary>
        Action<string, object> LogDeErroServico { get; set; }
        List<IParceiroEmail> ObterListaDeParceirosComEmailsInvalidos(List<BoletoDeCobranca> boletosCobranca, List<DocumentoOuParcela> documentoCobranca = null, TemplateEmail templateEmail = null);
        /// <summary>
        /// ehTeste and chamadoPeloServico default to false and templateEmail defaults to null, so a
        /// plain call is a non-test send.
        /// </summary>
        bool EnviarEmail(EmpresaLocal empresaLocal, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem, List<RelatorioModeloFatura> relatorioModeloDeFatura, bool ehTeste = false, bool chamadoPeloServico = false, TemplateEmail templateEmail = null);
        /// <summary>
        /// The two overloads build a subject from a boleto or from a document or installment, and
        /// each also receives ehTeste.
        /// </summary>
        string ObterAssunto(EmpresaLocal empresaLocal, BoletoDeCobranca boletoTeste, bool ehTeste);
        string ObterAssunto(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, bool ehTeste);
        bool EnviarEmail(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
                List<RelatorioModeloFatura> relatorioModeloDeFatura, ParametroCobranca parametroCobranca = null, bool chamadoPeloServico = false, TemplateEmail templateEmail = null);

        /// <summary>
        /// The grouped form takes several documents in one call, where the overload above takes a
        /// single DocumentoOuParcela.
        /// </summary>
        bool EnviarEmailAgrupado(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosOuParcela,
            List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem, List<RelatorioModeloFatura> relatorioModeloDeFatura,
            ParametroCobranca parametroCobranca = null, bool chamadoPeloServico = false, TemplateEmail templateEmail = null);
        void EnviarEmailsDanfeXml(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosSemBoletos, bool chamadoPeloServico, ParametroCobranca parametroCobranca = null, TemplateEmail templateEmail = null);
        /// <summary>
        /// Unlike the other send methods, this one returns a partner list rather than a bool or
        /// nothing.
        /// </summary>
        List<IParceiroEmail> EnviarEmailRenegociacao(List<RenegociacaoRelatorio> renegociacaoRelatorios);
    }
}
