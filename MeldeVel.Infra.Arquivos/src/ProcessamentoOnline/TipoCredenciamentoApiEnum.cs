/*
 * Values for the TipoCredenciamento setting of an online bank process; Nenhum is zero, the
 * default.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// InternoExterno covers both internal and external credentialing.
    /// </summary>
    public enum TipoCredenciamentoApiEnum
    {
        Nenhum = 0,
        Interno = 1,
        Externo = 2,
        /// <summary>
        /// Value 3 equals Interno | Externo bitwise, though the enum has no Flags attribute.
        /// </summary>
        InternoExterno = 3,
        DdaOnlineGerouCredencamento = 4,
        DdaOnlineGerouError = 5,
        DominioSistemaGestao = 6,
        PagamentoPorWebHook = 7,
        RetornarLinkParaRedirecionamento = 8,
        AbrirViaBrowser = 9
    }
}
