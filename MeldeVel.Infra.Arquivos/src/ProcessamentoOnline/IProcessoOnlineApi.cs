/*
 * Read-only description of one API integration: its code, bank and country, the production and
 * test URIs, and for each settings field whether it is shown or enabled, its label, and whether a
 * key is a password.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public interface IProcessoOnlineApi
    {
        string CodigoApi { get; }
        string DescricaoApi { get; }
        string BancoCodigo { get; }
        string Pais { get; }
        bool ExibirUriToken { get; }
        string LabelUriToken { get; }
        string UriToken { get; }
        string UriTokenTeste { get; }
        bool ExibirUriRegistro { get; }
        string LabelUriRegistro { get; }
        string UriRegistro { get; }
        string UriRegistroTeste { get; }
        bool ExibirToken { get; }
        string LabelToken { get; }
        /// <summary>
        /// The three authentication keys follow the same pattern of enable flag, password flag and
        /// label, matching ChaveAutenticacao1 to 3 on IProcessoOnline.
        /// </summary>
        bool HabilitaChaveAutenticacao1 { get; }
        bool ChaveAutenticacao1EhSenha { get; }
        string LabelChaveAutenticacao1 { get; }
        bool HabilitaChaveAutenticacao2 { get; }
        bool ChaveAutenticacao2EhSenha { get; }
        string LabelChaveAutenticacao2 { get; }
        bool HabilitaChaveAutenticacao3 { get; }
        bool ChaveAutenticacao3EhSenha { get; }
        string LabelChaveAutenticacao3 { get; }
        bool ExibirGravarValidadeToken { get; }
        bool HabilitaCertificado { get; }
        string LabelCertificado { get; }
        TipoCredenciamentoApiEnum TipoCredenciamento { get; }
        string UrlCredenciamento { get; }
        bool HabilitaCredenciamento { get; }
    }
}
