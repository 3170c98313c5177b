/*
 * Builds approval-signature test data in two shapes that share the same defaults. One is a domain
 * object for repository calls, and the other is a dictionary keyed by the entity's property names
 * for raw table inserts. Both stamp DataAssinatura with DateTime.Today and use a fixed signature
 * text.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AprovacoesPagamento;

public static class DadosDeAssinaturasAprovacaoParaTeste
{
    public static MeldeVel.Dominio.Pagamentos.AprovacoesPagamento.AssinaturasAprovacao ObterAssinaturaAprovacao(
    string    codigoDocumento = "DOC-001"
    , string  nomeUsuario     = "usuario.teste"
    ) => new MeldeVel.Dominio.Pagamentos.AprovacoesPagamento.AssinaturasAprovacao
    {
        NomeUsuario     = nomeUsuario
        , DataAssinatura  = DateTime.Today
        , CodigoDocumento = codigoDocumento
        , Assinatura      = "Assinatura de teste"
    };

    /// <summary>
    /// Mirrors ObterAssinaturaAprovacao value for value, so a row inserted from this dictionary and
    /// read back compares equal to an object built by that method on the same day.
    /// </summary>
    public static Dictionary<string, object> ObterAssinaturaAprovacaoParaTeste(
    string    codigoDocumento = "DOC-001"
    , string  nomeUsuario     = "usuario.teste"
    ) => new()
    {
        {"NomeUsuario"    , nomeUsuario}
        , {"DataAssinatura"  , DateTime.Today}
        , {"CodigoDocumento" , codigoDocumento}
        , {"Assinatura"      , "Assinatura de teste" }
    };

    /// <summary>
    /// Only CodigoDocumento is set and every other property keeps its default, since the caller
    /// reads nothing else from it.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.AprovacoesPagamento.AssinaturasAprovacao ObterAssinaturaAprovacaoParaFiltro(
    string codigoDocumento = "DOC-100"
    ) => new MeldeVel.Dominio.Pagamentos.AprovacoesPagamento.AssinaturasAprovacao
    {
        CodigoDocumento = codigoDocumento
    };
}
