/*
 * Describes the E-Sales online VAN integration as fixed configuration: its codes, the token and
 * file-integration endpoints for production and test, which credential fields the screen shows and
 * how they are labelled, JSON as the wire format, no certificate or accreditation step, and the
 * file name templates. The communicator class later sends the two enabled keys as the client id
 * and client secret when it requests a token.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales.ApiV10
{
    public class IntegracaoVanOnlineESalesApiV1 : IIntegracaoVanOnlineApi
    {
        public string CodigoApi => "VAN_ESales_V1.0";
        public string DescricaoApi => "VAN ESales Online V1.0";
        public string BancoCodigo => "999";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://api-finance.partner.example/v1/autenticacao/parceiros/token";
        public string UriTokenTeste => "https://api-finance-dev.partner.example/v1/autenticacao/parceiros/token";


        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => $"URL da VAN Online";
        public string UriRegistro => "https://edie.vanhub.example/partner/api/v1/integration/file";
        /// <summary>
        /// The test value is the same as the production one, so choosing the test environment still
        /// targets the same file-integration endpoint.
        /// </summary>
        public string UriRegistroTeste => "https://edie.vanhub.example/partner/api/v1/integration/file";


        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Keys 1 and 2 are both masked as passwords; ObterToken sends key 1 as clientId and key 2
        /// as clientSecret.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";
        /// <summary>
        /// Key 3 is hidden on the screen here, and its label is a single space.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => " ";

        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;
        
        public string LabelCertificado => "Certificado Digital";

        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;
        public string Pais => "BR";
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
        /// <summary>
        /// Each read builds a new list, so a caller that changes it does not affect later reads;
        /// every template is a three-letter prefix followed by Banco, Agencia and Conta
        /// placeholders.
        /// </summary>
        public List<string> TemplateNomeArquivo => new List<string> { "COB_{Banco}_{Agencia}_{Conta}", "RCO_{Banco}_{Agencia}_{Conta}", "PAG_{Banco}_{Agencia}_{Conta}", "RPG_{Banco}_{Agencia}_{Conta}", "DDA_{Banco}_{Agencia}_{Conta}", "EXT_{Banco}_{Agencia}_{Conta}" };
    }
}
