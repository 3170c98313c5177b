/*
 * Describes, as fixed values, how the bank's boleto registration API version 2.0 is set up and
 * shown: codes, screen labels, endpoints, which authentication keys and certificate are used, and
 * which features are off. Nothing here talks to the network; the paired communicator makes the
 * calls. The token and registration endpoints are each the same for production and test. Of the
 * three key slots, only the first and third are enabled, and both are masked as passwords.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20
{
    public class RegistroBoletoOnlineItauApiV20 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineItauApiV20()
        {
          // Created once per instance and never filled here, so ParametrosApi stays the same empty
          // list; HabilitaParametros is false to match.
          this.ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "341_V2.0";

        public string DescricaoApi => "Itau Boleto Online V2.0 - JSON";

        public string BancoCodigo => "341";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        public string UriToken => "https://sts.itau.com.br/api/oauth/token";

        public string UriTokenTeste => "https://sts.itau.com.br/api/oauth/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Registro";

        public string UriRegistro => "https://api.gateway.itau.com.br/cash_management/v2/boletos";

        public string UriRegistroTeste => "https://api.gateway.itau.com.br/cash_management/v2/boletos";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Cliente ID";

        public bool HabilitaChaveAutenticacao2 => false;

        public bool ChaveAutenticacao2EhSenha => false;

        public string LabelChaveAutenticacao2 => "";

        public bool HabilitaChaveAutenticacao3 => true;

        public bool ChaveAutenticacao3EhSenha => true;

        public string LabelChaveAutenticacao3 => "Chave Secreta";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => true;

        public string LabelCertificado => "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras => false;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => false;

        public List<IParametroApi> ParametrosApi { get; }

        /// <summary>
        /// Returns a new empty list on every read, so items a caller adds are gone on the next
        /// access.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
