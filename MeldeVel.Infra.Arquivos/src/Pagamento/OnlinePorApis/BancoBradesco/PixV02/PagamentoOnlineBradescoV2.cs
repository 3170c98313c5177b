/*
 * Describes one online payment API as fixed settings: its code, description, bank code and
 * country, which credential fields a setup screen shows, their labels and whether they are masked,
 * and the production and sandbox addresses for the token and payment calls. Every member is a
 * constant expression-bodied property except ParametrosApi, which the constructor sets to an empty
 * list and which stays settable. Credentialing is switched off.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PixV02
{
	public class PagamentoOnlineBradescoV2 : IPagamentoOnlineApi, ProcessamentoOnline.IProcessoOnlineApi
	{
		public PagamentoOnlineBradescoV2()
		{
			// Starts as an empty list rather than null, so callers can read or add to it at once.
			ParametrosApi = new List<ProcessamentoOnline.IParametroApi>();
		}

		public string CodigoApi => "237_PAG_V2.0";

		public string DescricaoApi => "Bradesco Pagamento Online V2.0 Pix";

		public string BancoCodigo => "237";

		public string Pais => "BR";

		public bool ExibirUriToken => true;

		public string LabelUriToken => "URL do Token";

		public string UriToken => "https://qrpix.bradesco.com.br/auth/server/oauth/token";

		/// <summary>
		/// Each *Teste address is the sandbox counterpart of the production address above it.
		/// </summary>
		public string UriTokenTeste => "https://openapisandbox.prebanco.com.br/auth/server/oauth/token";

		public bool ExibirUriRegistro => true;

		public string LabelUriRegistro => "URL de Pagamento";

		public string UriRegistro => "https://qrpix.bradesco.com.br/v1/spi/";

		public string UriRegistroTeste => "https://openapisandbox.prebanco.com.br/v1/spi/";


		public bool ExibirToken => true;
		public string LabelToken => "Token";


		public bool HabilitaChaveAutenticacao1 => true;

		/// <summary>
		/// The client ID is flagged as a secret too, so it is masked just like the client secret.
		/// </summary>
		public bool ChaveAutenticacao1EhSenha => true;

		public string LabelChaveAutenticacao1 => "Cliente ID";

		public bool HabilitaChaveAutenticacao2 => true;

		public bool ChaveAutenticacao2EhSenha => true;

		public string LabelChaveAutenticacao2 => "Cliente Secret";


		/// <summary>
		/// The third key is disabled, which is why its label is empty.
		/// </summary>
		public bool HabilitaChaveAutenticacao3 => false;

		public bool ChaveAutenticacao3EhSenha => false;

		public string LabelChaveAutenticacao3 => "";



		public bool ExibirGravarValidadeToken => true;

		public bool HabilitaCertificado => true;

		public string LabelCertificado => "Certificado Digital";		


		public List<MeldeVel.Infra.Arquivos.ProcessamentoOnline.IParametroApi> ParametrosApi { get; set; }

		/// <summary>
		/// Nenhum goes with the empty UrlCredenciamento and HabilitaCredenciamento false, so no
		/// credentialing step applies.
		/// </summary>
		public MeldeVel.Infra.Arquivos.ProcessamentoOnline.TipoCredenciamentoApiEnum TipoCredenciamento => ProcessamentoOnline.TipoCredenciamentoApiEnum.Nenhum;

		public string UrlCredenciamento => "";

		public bool HabilitaCredenciamento => false;


	}

}
