/*
 * Describes the bank's PIX boleto registration API to the configuration layer: fixed codes,
 * endpoint URLs, and which fields a settings screen shows, enables or masks. No network call is
 * made here. Keys 1 and 2, labelled user and password, are the values the communicator encodes as
 * Basic credentials.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV14BolePix
{
    public class RegistroBoletoOnlineFitBankApiV14BolePix : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineFitBankApiV14BolePix()
        {
            // Each instance gets its own list. Four values start empty, and TAXA DO BOLETO starts
            // as "1".
            ParametrosApi = new List<IParametroApi>()
            {
                new ParametroApi { Nome = "PARTNERID", Valor = ""  },
                new ParametroApi { Nome = "BUSINESSUNITID", Valor = ""},
                new ParametroApi { Nome = "MKTPLACEID", Valor = ""},
                new ParametroApi {Nome = "TAXA DO BOLETO", Valor = "1"},
                new ParametroApi {Nome = "ID DO WEBHOOK", Valor = ""}
            };
        }

        /// <summary>
        /// Combines bank code 450 with the version and a BP suffix. Changing it changes the
        /// identifier this API is known by.
        /// </summary>
        public string CodigoApi => "450_V1.4_BP";

        public string DescricaoApi => "FitBank Boleto PIX Online V1.4 - JSON";

        public string BancoCodigo => "450";

        public string Pais => "BR";

        /// <summary>
        /// The token URL is hidden and both token URIs are empty, which matches the communicator,
        /// since it never fetches a token.
        /// </summary>
        public bool ExibirUriToken => false;

        public string LabelUriToken => "URL do Token";

        public string UriToken => "";

        public string UriTokenTeste => "";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL Base";

        public string UriRegistro => "https://apiv2.fitbank.com.br/main/execute";

        /// <summary>
        /// This is the sandbox counterpart of UriRegistro. Only the two values are given here, not
        /// the choice between them.
        /// </summary>
        public string UriRegistroTeste => "https://sandboxapi.fitbank.com.br/main/execute";

        public bool ExibirToken => false;

        public string LabelToken => "Token";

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

        public bool HabilitaAtualizarCodigoDeBarras => true;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => true;

        /// <summary>
        /// The reference is read-only, but callers can still add, remove or edit the list's
        /// entries.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; }

        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
