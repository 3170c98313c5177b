/*
 * Holds the fixed configuration of the Bradesco JSON boleto API for bank 237. This covers its
 * production and test token and registration URLs, the labels and on/off flags a configuration
 * screen reads, and which credentials apply. Client id and client secret are both enabled and
 * treated as secrets, the third key is disabled, and a digital certificate is required.
 * Parameters, card brands and accreditation are all switched off.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV33;

public class RegistroOnlineBradescoApiV33 : IRegistroOnlineCobrancaApi
{
    public RegistroOnlineBradescoApiV33()
    {
        // The list starts empty and nothing in this class fills it, which matches
        // HabilitaParametros being false.
        ParametrosApi = new List<IParametroApi>();
    }

    public string CodigoApi => "237_API_V3.3.2";
    public string DescricaoApi => "Bradesco Boleto Online V3.3.2 - JSON";
    public string BancoCodigo => "237";

    public bool ExibirUriToken => true;
    public string LabelUriToken => "URL do Token";
    /// <summary>
    /// RegistroOnlineBradescoComunicadorV33 hard-codes its JWT audience URLs separately, so editing
    /// these URIs does not change the audience.
    /// </summary>
    public string UriToken => "https://openapi.bradesco.com.br/auth/server/v1.1/token";
    public string UriTokenTeste => "https://proxy.api.prebanco.com.br/auth/server/v1.2/token";

    public bool ExibirUriRegistro => true;
    public string LabelUriRegistro => "URL de Emissão";
    public string UriRegistro => "https://openapi.bradesco.com.br/v1";
    public string UriRegistroTeste => "https://proxy.api.prebanco.com.br/v1";

    public bool ExibirToken => true;
    public string LabelToken => "Token";

    public bool HabilitaChaveAutenticacao1 => true;
    public bool ChaveAutenticacao1EhSenha => true;
    public string LabelChaveAutenticacao1 => "Cliente Id / Client Key";

    public bool HabilitaChaveAutenticacao2 => true;
    public bool ChaveAutenticacao2EhSenha => true;
    public string LabelChaveAutenticacao2 => "Cliente Secret";

    public bool HabilitaChaveAutenticacao3 => false;
    public bool ChaveAutenticacao3EhSenha => false;
    public string LabelChaveAutenticacao3 => "";

    public bool ExibirGravarValidadeToken => true;
    public bool HabilitaCertificado => true;
    public string LabelCertificado => "Certificado Digital";
    public bool HabilitaAtualizarCodigoDeBarras => true;

    public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

    public bool HabilitaParametros => false;
    public List<IParametroApi> ParametrosApi { get; }

    /// <summary>
    /// A new empty list is built on every read, so anything added to the returned list is lost.
    /// </summary>
    public List<string> BandeirasCartao => new List<string>();
    public string Pais => "BR";
    public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
    public string UrlCredenciamento => "";
    public bool HabilitaCredenciamento => false;
}
