/*
 * Describes the Bradesco PIX charge-with-due-date API version 2.0 to the online registration
 * framework through fixed read-only properties: its code, bank, country, token and registration
 * URLs for production and sandbox, which credential fields are shown and whether they are masked,
 * and the PIX modality. The constructor is the only place that builds state, creating a parameter
 * list with one entry named by ParametroIDWebHook and an empty value. The card settings are all
 * switched off or empty.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixV20;

public class RegistroOnlinePixBradescoApiV20 : IRegistroOnlineCobrancaApi
{
    /// <summary>
    /// The constructor uses this as the Nome of the only parameter, so finding that entry in
    /// ParametrosApi needs this same string.
    /// </summary>
    public const string ParametroIDWebHook = "ID DO WEBHOOK";
    public string CodigoApi => "237_PIX_V2.0";

    public string DescricaoApi => "Bradesco PIX Cobrança com Vencimento V2.0 - JSON";

    public string BancoCodigo => "237";

    public string Pais => "BR";

    #region Config URL Token 

    public bool ExibirUriToken => true;

    public string LabelUriToken => "URL do Token";

    public string UriToken => @"https://qrpix.bradesco.com.br/auth/server/oauth/token";

    public string UriTokenTeste => "https://openapisandbox.prebanco.com.br/auth/server/oauth/token";

    #endregion Config URL Token 

    #region Config URL Envio
    public bool ExibirUriRegistro => true;

    public string LabelUriRegistro => "URL de Registro";

    public string UriRegistro => @"https://qrpix.bradesco.com.br/v2";

    public string UriRegistroTeste => "https://openapisandbox.prebanco.com.br/v2";

    #endregion

    #region Config Chave/Senha/Certificado

    public bool ExibirToken => true;

    public string LabelToken => "Token";

    public bool HabilitaChaveAutenticacao1 => true;

    public bool ChaveAutenticacao1EhSenha => true;

    public string LabelChaveAutenticacao1 => "Cliente ID";

    public bool HabilitaChaveAutenticacao2 => true;

    public bool ChaveAutenticacao2EhSenha => true;

    public string LabelChaveAutenticacao2 => "Cliente Secret";

    /// <summary>
    /// Only two credential keys are used, client ID and client secret; the third is disabled and
    /// has an empty label.
    /// </summary>
    public bool HabilitaChaveAutenticacao3 => false;

    public bool ChaveAutenticacao3EhSenha => false;

    public string LabelChaveAutenticacao3 => "";

    public bool ExibirGravarValidadeToken => true;

    public bool HabilitaCertificado => true;

    public string LabelCertificado => "Certificado Digital";

    #endregion Config Chave/Senha/Certificado

    #region Config de Registro
    public bool HabilitaAtualizarCodigoDeBarras => false;

    public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
    #endregion Config de Registro


    public bool HabilitaParametros => true;

    public RegistroOnlinePixBradescoApiV20()
    {
        ParametrosApi = new()
        {
            new ParametroApi(){
                Nome = ParametroIDWebHook,
                Valor = string.Empty
            },
        };
    }
    /// <summary>
    /// Getter-only, so the list instance is fixed at construction, although its entries can still
    /// be changed.
    /// </summary>
    public List<IParametroApi> ParametrosApi { get; }

    #region Config de Cartão
    public List<string> BandeirasCartao => new List<string>();

    public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

    public string UrlCredenciamento => "";

    public bool HabilitaCredenciamento => false;
    #endregion Config de Cartão
}
