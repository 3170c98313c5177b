/*
 * Describes how the payment API setup form is laid out. Each input has a flag that shows or
 * enables it and a label, and each of the three authentication keys also has a flag that marks it
 * as a secret. The rest holds the token and registration URIs, an online payment sequence number
 * and a list of API parameters.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace TortaRia.Web.API.ViewModels.ContratoPagamento
{
    public class ApiPagamentoDto
    {
        /// <summary>
        /// Only ParametrosApi is created here: every flag starts false, every label and URI starts
        /// null, and SequencialPagamentoOnline starts at 0, so a new instance shows and enables
        /// nothing.
        /// </summary>
        public ApiPagamentoDto()
        {
            ParametrosApi = new List<IParametroApi>();
        }
        public bool ExibirUriToken { get; set; }
        public string LabelUriToken { get; set; }

        public bool ExibirUriRegistro { get; set; }
        public string LabelUriRegistro { get; set; }

        public bool ExibirToken { get; set; }
        public string LabelToken { get; set; }

        /// <summary>
        /// Each of the three key slots uses the same trio of enabled flag, secret flag and label;
        /// change all three together when adding a slot.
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
        public int SequencialPagamentoOnline { get; set; }
        /// <summary>
        /// Typed as an interface list, so its entries can be any IParametroApi implementation.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; }
    }
}
