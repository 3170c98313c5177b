/*
 * Holds display settings for a charging API's fields. For the token URI, registration URI, token,
 * three authentication keys and certificate, it carries a show or enable flag with a label. It
 * also holds the URIs, API parameters and card brands.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace TortaRia.Web.API.ViewModels.RegistroOnlineDeCobranca
{
    public class ApiDeCobrancaDto
    {
        public bool ExibirUriToken { get; set; }

        public string LabelUriToken { get; set; }

        public bool ExibirUriRegistro { get; set; }

        public string LabelUriRegistro { get; set; }

        public bool ExibirToken { get; set; }

        public string LabelToken { get; set; }

        /// <summary>
        /// Each of the three keys has the same trio: an enable flag, a flag for whether it is a
        /// password, and its label.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 { get; set; }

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
        /// <summary>
        /// Typed by the IParametroApi interface, so the list can hold any implementation.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; }

        public List<string> BandeirasCartao { get; set; }

        /// <summary>
        /// Both lists start empty; every string, including the URIs, stays null until set.
        /// </summary>
        public ApiDeCobrancaDto()
        {
            ParametrosApi = new List<IParametroApi>();
            BandeirasCartao = new List<string>();
        }
  }
}
