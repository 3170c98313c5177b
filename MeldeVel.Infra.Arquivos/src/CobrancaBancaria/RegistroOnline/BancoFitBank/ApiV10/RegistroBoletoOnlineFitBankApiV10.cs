/*
 * Describes a boleto registration API to the configuration layer: fixed identifiers, the
 * production and test registration addresses, which credential fields are shown and whether they
 * are masked, and a default list of named parameters to fill in. Every member except ParametrosApi
 * returns a constant, so instances differ only in that list. The user and password configured here
 * are what the V10 communicator turns into Basic authentication.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV10
{
    using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
    using System.Collections.Generic;

    public class RegistroBoletoOnlineFitBankApiV10 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// Each instance builds its own list, so edits to one instance's values do not reach
        /// another. Only the phone and fee entries start with a non-empty value.
        /// </summary>
        public RegistroBoletoOnlineFitBankApiV10() {
            this.ParametrosApi = new List<IParametroApi>{
                        new ParametroApi() { Nome = "MKTPLACEID", Valor = "" },
                        new ParametroApi() { Nome = "PARTNERID", Valor = "" },
                        new ParametroApi() { Nome = "BUSINESSUNITID", Valor = "" },
                        new ParametroApi() { Nome = "DESCRICAO DA TRANSACAO", Valor = "" },
                        new ParametroApi() { Nome = "CODIGO DO PRODUTO", Valor = "" },
                        new ParametroApi() { Nome = "NOME DO PRODUTO", Valor = "" },
                        new ParametroApi() { Nome = "QUANTIDADE DO PRODUTO", Valor = "" },
                        new ParametroApi() { Nome = "TELEFONE", Valor = "(62) 9" },
                        new ParametroApi() { Nome = "TAXA DO BOLETO", Valor = "1" },
                        new ParametroApi() { Nome = "ID DO WEBHOOK", Valor = "" }
                    };
        }

        #region IRegistroOnlineCobrancaApi Members

        public string CodigoApi
        {
            // Starts with the same value that BancoCodigo returns, followed by a version suffix.
            get { return "450_V1.0"; }
        }

        public string DescricaoApi
        {
            get { return "FitBank Boleto Online V1.0 - JSON"; }
        }
        public string BancoCodigo
        {
            get { return "450"; }
        }
        public string Pais
        {
            get { return "BR";  }
        }
        /// <summary>
        /// No token URI is shown or supplied, which matches the communicator's ObterToken, since
        /// that method always throws.
        /// </summary>
        public bool ExibirUriToken
        {
            get { return false; }
        }
        public string LabelUriToken
        {
            get { return "URL do Token"; }
        }
        public string UriToken
        {
            get { return ""; }
        }
        public string UriTokenTeste
        {
            get { return ""; }
        }
        public bool ExibirUriRegistro
        {
            get { return true; }
        }
        public string LabelUriRegistro
        {
            get { return "URL Base"; }
        }
        /// <summary>
        /// This is the production registration address; UriRegistroTeste gives the sandbox
        /// counterpart. ExibirUriRegistro lets it be shown under the label "URL Base".
        /// </summary>
        public string UriRegistro
        {
            get { return "https://apiv2.fitbank.com.br/main/execute"; }
        }
        public string UriRegistroTeste
        {
            get { return "https://sandboxapi.fitbank.com.br/main/execute"; }
        }
        public bool ExibirToken
        {
            get { return false; }
        }
        public string LabelToken
        {
            get { return "Token"; }
        }
        /// <summary>
        /// The user and password fields are both enabled and flagged as secret, while the third key
        /// and the certificate are disabled.
        /// </summary>
        public bool HabilitaChaveAutenticacao1
        {
            get { return true; }
        }
        public bool ChaveAutenticacao1EhSenha
        {
            get { return true; }
        }
        public string LabelChaveAutenticacao1
        {
            get { return "Usuário"; }
        }
        public bool HabilitaChaveAutenticacao2
        {
            get { return true; }
        }
        public bool ChaveAutenticacao2EhSenha
        {
            get { return true; }
        }
        public string LabelChaveAutenticacao2
        {
            get { return "Senha"; }
        }
        public bool HabilitaChaveAutenticacao3
        {
            get { return false; }
        }
        public bool ChaveAutenticacao3EhSenha
        {
            get { return false; }
        }
        public string LabelChaveAutenticacao3
        {
            get { return ""; }
        }
        public bool ExibirGravarValidadeToken
        {
            get { return false; }
        }
        public bool HabilitaCertificado
        {
            get { return false; }
        }
        public string LabelCertificado
        {
            get { return "Certificado Digital"; }
        }
        public bool HabilitaAtualizarCodigoDeBarras
        {
            get { return true; }
        }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto
        {
            get { return ModalidadeDeBoletoEnum.NaoDefinido; }
        }

        public bool HabilitaParametros
        {
            get { return true; }
        }

        /// <summary>
        /// Get-only, so the constructor fixes the reference, but entries can still be added,
        /// removed or edited.
        /// </summary>
        public List<IParametroApi> ParametrosApi {get;}

        /// <summary>
        /// Returns a new empty list on each access, so anything added to the result is lost.
        /// </summary>
        public List<string> BandeirasCartao
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// There is no accreditation step: the type is Nenhum, the URL is empty and
        /// HabilitaCredenciamento is false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento
        {
            get { return TipoCredenciamentoApiEnum.Nenhum; }
        }

        public string UrlCredenciamento
        {
            get { return ""; }
        }

        public bool HabilitaCredenciamento
        {
            get { return false; }
        }
        #endregion
    }
}
