/*
 * Supplies fixed data for external reconciliation tests. It holds a table name, default account
 * and partner codes, and a dictionary row for that table. A ReconciliacaoExternaSap builder uses
 * optional parameters so each test overrides only the values it checks.
 */
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesExternas;

public static class DadosDeReconciliacaoExternaParaTeste
{
    public const string TabelaReconciliacao = "OMTH";
    public const string ContaContabilPadrao = "111000";
    public const string ParceiroCodigoPadrao = "F000001";

    /// <summary>
    /// Builds a row as a column-name-to-value dictionary with only the match number and the account
    /// column filled.
    /// </summary>
    public static Dictionary<string, object> ObterLinhaOmth(int matchNum, string contaContabil)
    {
        return new Dictionary<string, object>
        {
            {"MatchNum", matchNum},
            {"MthAcctCod", contaContabil}
        };
    }

    /// <summary>
    /// contaContabil is written to both the header and its single Linha, so the two always agree
    /// unless the caller edits one afterwards.
    /// </summary>
    public static ReconciliacaoExternaSap ObterReconciliacaoExternaSap(
        TipoReconcilicaoExternaEnum tipo = TipoReconcilicaoExternaEnum.ContaContabil,
        int reconciliacaoId = 0,
        string contaContabil = ContaContabilPadrao,
        string parceiroCodigo = ParceiroCodigoPadrao,
        int sequenciaExtrato = 1,
        int transacaoId = 500,
        int transacaoLinhaId = 1,
        string referencia = "REF-001")
    {
        return new ReconciliacaoExternaSap
        {
            ReconciliacaoId = reconciliacaoId,
            ContaContabil = contaContabil,
            TipoEnum = tipo,
            Linha = new ReconciliacaoExternaLinhaSap
            {
                ContaContabil = contaContabil,
                ParceiroCodigo = parceiroCodigo,
                SequenciaExtrato = sequenciaExtrato,
                TransacaoId = transacaoId,
                TransacaoLinhaId = transacaoLinhaId,
                Referencia = referencia
            }
        };
    }
}
