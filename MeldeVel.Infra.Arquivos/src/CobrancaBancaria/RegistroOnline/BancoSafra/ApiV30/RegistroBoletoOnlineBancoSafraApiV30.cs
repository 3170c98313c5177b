/*
 * Describes the Banco Safra boleto online API, version 3.0, through fixed read-only values and no
 * request logic. A settings screen can read which fields to show and what to label them: token
 * URL, emission URL, token, and three authentication keys, the third of which is masked as a
 * password. Production and test endpoints are given in pairs. Certificate, barcode update, extra
 * parameters and credentialing are all switched off, so the lists it exposes stay empty.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30
{
    public class RegistroBoletoOnlineBancoSafraApiV30 : IRegistroOnlineCobrancaApi, IProcessoOnlineApi
    {
        public RegistroBoletoOnlineBancoSafraApiV30()
        {
            // Set once here and never filled, so callers get an empty list rather than null even
            // though HabilitaParametros is false.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi { get; } = "422_V3.0";
        public string DescricaoApi { get; } = "Banco Safra Boleto Online V3.0";

        public string BancoCodigo { get; } = "422";
        public string Pais { get; } = "BR";
        public bool ExibirUriToken { get; } = true;
        public string LabelUriToken { get; } = "URL do Token";
        public string UriToken { get; } = "https://api.safranegocios.com.br/gateway/v1/oauth2/token";
        public string UriTokenTeste { get; } = "https://api-hml.safranegocios.com.br/gateway/v1/oauth2/token";

        public bool ExibirUriRegistro { get; } = true;
        public string LabelUriRegistro { get; } = "URL de Emissão";
        public string UriRegistro { get; } = "https://api.safranegocios.com.br/gateway";
        public string UriRegistroTeste { get; } = "https://api-hml.safranegocios.com.br/gateway";

        public bool ExibirToken { get; } = true;
        public string LabelToken { get; } = "Token";

        public bool HabilitaChaveAutenticacao1 { get; } = true;
        public bool ChaveAutenticacao1EhSenha { get; } = false;
        public string LabelChaveAutenticacao1 { get; } = "Cliente Id";
        public bool HabilitaChaveAutenticacao2 { get; } = true;
        public bool ChaveAutenticacao2EhSenha { get; } = false;
        public string LabelChaveAutenticacao2 { get; } = "Usuário";
        public bool HabilitaChaveAutenticacao3 { get; } = true;
        /// <summary>
        /// Only the third key is flagged as a secret; client id and user are shown as plain text.
        /// </summary>
        public bool ChaveAutenticacao3EhSenha { get; } = true;
        public string LabelChaveAutenticacao3 { get; } = "Senha";

        public bool ExibirGravarValidadeToken { get; } = true;

        public bool HabilitaCertificado { get; } = false;
        public string LabelCertificado { get; } = "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras { get; } = false;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; } = ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros { get; } = false;
        public List<IParametroApi> ParametrosApi { get; }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get; } = TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento { get; } = "";
        public bool HabilitaCredenciamento { get; } = false;
        /// <summary>
        /// A new empty list is built on every read, so anything a caller adds to it is lost on the
        /// next access.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
    }
}
