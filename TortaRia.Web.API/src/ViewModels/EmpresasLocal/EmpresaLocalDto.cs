/*
 * Carries local-company setup data. EmpresaLocalDto groups branches, local companies,
 * certificates, projects and per-project e-mail settings with an uploaded file, a certificate
 * password and its confirmation, an e-mail template and query field options. EmpresaLocalFiltroDto
 * supplies the combo option lists. Both are property bags whose constructors only create empty
 * collections.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.Projetos;

namespace TortaRia.Web.API.ViewModels.EmpresasLocal
{
    public class EmpresaLocalDto
    {
        /// <summary>
        /// All seven collections start empty; EmpresaParaDeletar and Template stay null until set.
        /// </summary>
        public EmpresaLocalDto()
        {
            Filiais = new List<Filial>();
            EmpresasLocal = new List<EmpresaLocal>();
            Certificados = new List<Certificado>();
            Projetos = new List<SboProjeto>();
            ProjetosEmails = new List<EmpresaEmailPorProjeto>();   
            DicionarioProjetoEmail = new Dictionary<string, List<EmpresaEmailPorProjeto>>();
            CamposDaQuery = new List<DadosParaCombo>();
            
        }
        public List<Filial> Filiais { get; set; }
        public List<EmpresaLocal> EmpresasLocal { get; set; }
        public EmpresaLocal EmpresaParaDeletar { get; set; }
        public List<Certificado> Certificados { get; set; }
        public List<SboProjeto> Projetos { get; set; }
        public List<EmpresaEmailPorProjeto> ProjetosEmails { get; set; }
        /// <summary>
        /// Keyed by string, with each key holding its own list of EmpresaEmailPorProjeto; it is
        /// separate from the flat ProjetosEmails list, and nothing here keeps the two in step.
        /// </summary>
        public Dictionary<string, List<EmpresaEmailPorProjeto>> DicionarioProjetoEmail { get; set; }
        public string NomeDoArquivo { get; set; }
        public string ConteudoArquivo { get; set; }
        /// <summary>
        /// The password and its confirmation are plain strings, and no check that they match
        /// happens in this class.
        /// </summary>
        public string SenhaCertificado { get; set; }
        public string ConfirmacaoSenhaCertificado { get; set; }
        public int TipoDeCobranca { get; set; }
        public TemplateEmail Template { get; set; }
        public List<DadosParaCombo> CamposDaQuery { get; set; }
        public bool EhEmail { get; set; }
   }

    public class EmpresaLocalFiltroDto
    {
        /// <summary>
        /// Each of the six lists starts empty.
        /// </summary>
        public EmpresaLocalFiltroDto()
        {
            Empresas = new List<DadosParaCombo>();
            FormasDePagamento = new List<DadosParaCombo>();
            SoftwaresDeTerceiros = new List<DadosParaCombo>();
            Impressoras = new List<DadosParaCombo>();
            TipoAmbienteApiWhatsApp = new List<DadosParaCombo>();
            EmailTipoEnvio = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> Empresas { get; set; }
        public List<DadosParaCombo> FormasDePagamento { get; set; }
        public List<DadosParaCombo> SoftwaresDeTerceiros { get; set; }
        public List<DadosParaCombo> Impressoras { get; set; }
        public List<DadosParaCombo> TipoAmbienteApiWhatsApp { get; set; }
        public List<DadosParaCombo> EmailTipoEnvio { get; set; }
    }
}
