/*
 * Describes, as fixed read-only values, the online bank statement API for bank code 208, version
 * 1.4. It supplies production and sandbox addresses for the token and statement calls, the labels
 * and visibility of the credential fields, JSON as the exchange format, and a file name template.
 * ObterCategorias maps the debit/credit enum to reconciliation categories. The only mutable state
 * is the two lists the constructor creates.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV14
{
    public class ExtratoBancarioApiBancoBtgV14 : IExtratoBancarioOnlineApi
    {
        /// <summary>
        /// Lists start empty so callers can add entries without a null check.
        /// </summary>
        public ExtratoBancarioApiBancoBtgV14()
        {
            ParametrosApi = new List<IParametroApi>();

            ContasApi = new List<ContasApi>();
        }

        /// <summary>
        /// The prefix repeats BancoCodigo "208", so changing either value alone makes the two
        /// disagree.
        /// </summary>
        public string CodigoApi => "208_EXTR_V1.4";

        public string DescricaoApi => "Banco Btg Extrato Online V1.4";

        public string BancoCodigo => "208";

        public string Pais => "BR";

        /// <summary>
        /// Together with ExibirUriRegistro and ExibirToken, these flags mark the token URL,
        /// statement URL and token fields as shown, each paired with its Label property.
        /// </summary>
        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        public string UriToken => "https://id.btgpactual.com/oauth2/token";

        /// <summary>
        /// The sandbox token address differs from production only in the added "sandbox." host
        /// segment.
        /// </summary>
        public string UriTokenTeste => "https://id.sandbox.btgpactual.com/oauth2/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Extrato Bancario";

        /// <summary>
        /// Ends with a slash while the test address does not, so the same path suffix yields
        /// different URLs per environment.
        /// </summary>
        public string UriRegistro => "https://api.empresas.btgpactual.com/v1/accounts/";

        public string UriRegistroTeste => "https://api.sandbox.empresas.btgpactual.com/v1/accounts";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;

        /// <summary>
        /// All three authentication keys are flagged as password-type, including the auth code or
        /// refresh token in key 3.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Client ID";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Client Secret";

        public bool HabilitaChaveAutenticacao3 => true;

        public bool ChaveAutenticacao3EhSenha => true;

        public string LabelChaveAutenticacao3 => "Auth Code / Refresh Token";

        /// <summary>
        /// Token validity is not offered for storage, unlike the token itself.
        /// </summary>
        public bool ExibirGravarValidadeToken => false;

        /// <summary>
        /// The certificate is disabled, yet LabelCertificado still returns a label.
        /// </summary>
        public bool HabilitaCertificado => false;

        public string LabelCertificado => "Certificado Digital";

        /// <summary>
        /// Json matches the ".json" extension in TemplateNomeArquivo.
        /// </summary>
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        /// <summary>
        /// Doubled braces yield literal {BancoCodigo}, {Layout} and {DataOperacao} placeholders for
        /// later substitution, not interpolated values.
        /// </summary>
        public string TemplateNomeArquivo => $"ExtratoBancario-{{BancoCodigo}}-{{Layout}}-{{DataOperacao}}.json";

        /// <summary>
        /// Codes are the enum integer values as strings, and Situacao holds the same integer.
        /// </summary>
        public List<CategoriaConciliacao> ObterCategorias()
        {
            return new List<CategoriaConciliacao>
            {                
                new CategoriaConciliacao { Codigo = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>().ToString(), Descricao = "Não Informado", Situacao= ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()},
                new CategoriaConciliacao { Codigo = ExtratoTipoDebitoCreditoEnum.Credito.To<int>().ToString(), Descricao = "Crédito", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
                new CategoriaConciliacao { Codigo = ExtratoTipoDebitoCreditoEnum.Debito.To<int>().ToString(), Descricao = "Debito", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>() }
            };
        }

        /// <summary>
        /// Both lists have public setters, so assigning null here undoes the constructor's
        /// empty-list guarantee.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }

        /// <summary>
        /// InternoExterno is paired with an empty UrlCredenciamento while HabilitaCredenciamento is
        /// true.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.InternoExterno;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => true;

    }
}
