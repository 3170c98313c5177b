/*
 * Supplies an ExtratoConfiguracaoHistoricoContaContabil for repository tests, both as a domain
 * object and as a dictionary of expected values keyed by property name. Both forms are built from
 * the same optional arguments and defaults.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste
{
    /// <summary>
    /// Public defaults for the four arguments, so tests can check results without repeating the
    /// literals. Only ContaContabilDescricao below stays fixed.
    /// </summary>
    public const int CategoriaIdPadrao = 1;
    public const int ContaIdPadrao = 1;
    public const string HistoricoPadrao = "TARIFA BANCARIA";
    public const string ContaContabilPadrao = "4.1.01.001";
    private const string ContaContabilDescricao = "Despesas bancarias";

    public static ExtratoConfiguracaoHistoricoContaContabil ObterExtratoConfiguracaoHistoricoContaContabil(
        int categoriaId = CategoriaIdPadrao,
        int contaId = ContaIdPadrao,
        string historico = HistoricoPadrao,
        string contaContabil = ContaContabilPadrao)
    {
        // Sets all five members. CategoriaId and ContaId are separate arguments that both default
        // to 1.
        return new ExtratoConfiguracaoHistoricoContaContabil
        {
            CategoriaId = categoriaId,
            ContaId = contaId,
            Historico = historico,
            ContaContabil = contaContabil,
            ContaContabilDescricao = ContaContabilDescricao
        };
    }

    public static Dictionary<string, object> ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(
        int categoriaId = CategoriaIdPadrao,
        int contaId = ContaIdPadrao,
        string historico = HistoricoPadrao,
        string contaContabil = ContaContabilPadrao)
    {
        return new Dictionary<string, object>
        {
            [nameof(ExtratoConfiguracaoHistoricoContaContabil.CategoriaId)] = categoriaId,
            [nameof(ExtratoConfiguracaoHistoricoContaContabil.ContaId)] = contaId,
            [nameof(ExtratoConfiguracaoHistoricoContaContabil.Historico)] = historico,
            [nameof(ExtratoConfiguracaoHistoricoContaContabil.ContaContabil)] = contaContabil,
            [nameof(ExtratoConfiguracaoHistoricoContaContabil.ContaContabilDescricao)] = ContaContabilDescricao
        };
    }
}
