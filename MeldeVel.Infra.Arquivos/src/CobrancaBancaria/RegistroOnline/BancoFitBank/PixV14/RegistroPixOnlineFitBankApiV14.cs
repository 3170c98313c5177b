/*
 * Describes the Pix charge API integration to the settings screen. It asks for a user and a
 * password as masked keys, uses a base URL that differs between production and sandbox, and
 * carries two parameters the request body needs. No token or certificate input is shown.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14
{
    /// <summary>
    /// Settings screen and defaults of the FitBank Pix charge API v1.4: user and password keys,
    /// the base URL to which each call appends its method, and the partner and business-unit
    /// parameters the request body reads.
    /// </summary>
    public class RegistroPixOnlineFitBankApiV14 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// Each instance builds its own two-entry list. Both identifiers start empty, so they carry
        /// nothing until the user fills them.
        /// </summary>
        public RegistroPixOnlineFitBankApiV14()
        {
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi { Nome = "PARTNERID", Valor = "" },
                new ParametroApi { Nome = "BUSINESSUNITID", Valor = "" }
            };
        }

        public string CodigoApi => "450_PIX_V1.4";
        public string DescricaoApi => "FitBank PIX Online V1.4 - JSON";
        public string BancoCodigo => "450";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "";
        public string UriTokenTeste => "";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL Base";
        /// <summary>
        /// Production and test point to different hosts, so the environment choice changes where
        /// calls go.
        /// </summary>
        public string UriRegistro => "https://apiv2.fitbank.com.br/main/execute";
        public string UriRegistroTeste => "https://sandboxapi.fitbank.com.br/main/execute";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        /// <summary>
        /// Keys 1 and 2 hold the user and the password, both masked; key 3 is off.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Usuário";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Senha";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        /// <summary>
        /// Turns on the inputs for the two parameters built in the constructor.
        /// </summary>
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Returns a new empty list on every read, so additions are not kept.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
