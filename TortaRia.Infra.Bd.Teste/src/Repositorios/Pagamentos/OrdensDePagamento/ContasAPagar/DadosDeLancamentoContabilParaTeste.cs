/*
 * Builds accounting entries and their lines for tests: lines made by ObterLancamentoContabilLinha
 * can be put in a list and passed as linhas to ObterLancamentoContabil.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

public static class DadosDeLancamentoContabilParaTeste
{
    public static MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil ObterLancamentoContabil(
        int transacaoId = 0,
        string? historico = null,
        List<MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabilLinha>? linhas = null)
    {
        // A null linhas becomes a new empty list, so Linhas is never null; a passed list is
        // assigned by reference, not copied.
        return new MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil
        {
            TransacaoId = transacaoId,
            Historico = historico,
            Linhas = linhas ?? new(),
        };
    }

    /// <summary>
    /// With no arguments both accounts are null and DocumentoId is 0.
    /// </summary>
    public static MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabilLinha ObterLancamentoContabilLinha(
        string? contaContabil = null,
        string? contaContrapartida = null,
        int documentoId = 0)
    {
        return new MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabilLinha
        {
            ContaContabil = contaContabil,
            ContaContrapartida = contaContrapartida,
            DocumentoId = documentoId,
        };
    }
}
