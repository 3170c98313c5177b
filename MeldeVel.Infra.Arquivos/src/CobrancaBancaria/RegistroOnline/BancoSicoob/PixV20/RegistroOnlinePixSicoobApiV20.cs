/*
 * Supplies a fixed Sicoob Pix configuration through read-only properties that return constant
 * codes, labels, endpoint addresses and flags. The flags decide which credential fields are shown,
 * which are masked as secrets, and whether certificate, token validity and parameter options
 * apply. Nothing is computed at run time, and no state is kept apart from ParametrosApi.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20
{
    public class RegistroOnlinePixSicoobApiV20 : IRegistroOnlineCobrancaApi
    {
        public string CodigoApi => "756_PIX_V2.2.1";

        public string DescricaoApi => "Banco SICOOB PIX V2.2.1 com Vencimento";

        public string BancoCodigo => "756";

		public bool ExibirUriToken => true;

		public string LabelUriToken => "URL do Token";

		public string UriToken => "https://auth.sicoob.com.br/auth/realms/cooperado/protocol/openid-connect/token";

		/// <summary>
		/// Identical to UriToken, so choosing the test environment does not change the token
		/// endpoint.
		/// </summary>
		public string UriTokenTeste => "https://auth.sicoob.com.br/auth/realms/cooperado/protocol/openid-connect/token";
        public bool ExibirUriRegistro => true;
		public string LabelUriRegistro => "URL de Registro";

		public string UriRegistro => "https://api.sicoob.com.br/pix/api/v2";

		/// <summary>
		/// Same value as UriRegistro, so test and production registrations go to one address.
		/// </summary>
		public string UriRegistroTeste => "https://api.sicoob.com.br/pix/api/v2";

        public bool ExibirToken => true;
		public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
		/// <summary>
		/// Both enabled credential fields are flagged as secrets, so the Client ID is masked like
		/// the Client Secret.
		/// </summary>
		public bool ChaveAutenticacao1EhSenha => true;
		public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => true;
		public bool ChaveAutenticacao2EhSenha => true;
		public string LabelChaveAutenticacao2 => "Client Secret";
		/// <summary>
		/// The third key is disabled, though its label is still defined.
		/// </summary>
		public bool HabilitaChaveAutenticacao3 => false;
		public bool ChaveAutenticacao3EhSenha => false;
		public string LabelChaveAutenticacao3 => "Token Basic";
		public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => true;
		public string LabelCertificado => "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
        public bool HabilitaParametros => false;

		/// <summary>
		/// Has no setter or initializer, so it stays null, and HabilitaParametros is false.
		/// </summary>
		public List<IParametroApi> ParametrosApi { get; }

		/// <summary>
		/// A new empty list is returned on every read, so no card brands are offered.
		/// </summary>
		public List<string> BandeirasCartao => new List<string>() { };
		public string Pais => "BR";
		public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
		public string UrlCredenciamento => "";
		public bool HabilitaCredenciamento => false;
	}
}
