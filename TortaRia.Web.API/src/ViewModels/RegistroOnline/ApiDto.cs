/*
 * Carries the settings for an online registration API form. Most fields pair a show or enable flag
 * with a label string, three authentication keys each add a password flag, and the form also holds
 * token and registration URIs and a parameter list.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace TortaRia.Web.API.ViewModels.RegistroOnline
{
    public class ApiDto
    {
        public ApiDto()
        {
            // Starts the list empty so callers can add to it without a null check. A deserializer
            // or caller can still assign null.
            ParametrosApi = new List<IParametroApi>();
        }

        public bool ExibirUriToken { get; set; }
        public string LabelUriToken { get; set; }
        public bool ExibirUriRegistro { get; set; }
        public string LabelUriRegistro { get; set; }
        public bool ExibirToken { get; set; }
        public string LabelToken { get; set; }
        public bool HabilitaChaveAutenticacao1 { get; set; }
        /// <summary>
        /// Each of the three authentication keys repeats the same trio of enable flag, password
        /// flag and label.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha { get; set; }
        public string LabelChaveAutenticacao1 { get; set; }
        public bool HabilitaChaveAutenticacao2 { get; set; }
        public bool ChaveAutenticacao2EhSenha { get; set; }
        public string LabelChaveAutenticacao2 { get; set; }
        public bool HabilitaChaveAutenticacao3 { get; set; }
        public bool ChaveAutenticacao3EhSenha { get; set; }
        public string LabelChaveAutenticacao3 { get; set; }
        public bool ExibirGravarValidadeToken { get; set; }
        public bool HabilitaCertificado { get; set; }
        public string LabelCertificado { get; set; }
        public bool HabilitaParametros { get; set; }

        public string UriToken { get; set; }
        public string UriRegistro { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public bool HabilitaTipoDeRelatorio { get; set; }
    }
}
