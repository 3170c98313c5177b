/*
 * Supplies a fixed ExtratoConfiguracaoCategoriaConta for repository tests in two matching forms: a
 * domain object, and a dictionary keyed by the same property names. Both methods take the same
 * three optional arguments and fill every other member from the same private constants. With equal
 * arguments, the dictionary therefore describes exactly the object's values.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeExtratoConfiguracaoCategoriaContaParaTeste
{
    /// <summary>
    /// These defaults are public so tests can refer to the values used when those arguments are
    /// omitted. The private members below are fixed and callers cannot override them.
    /// </summary>
    public const int CategoriaIdPadrao = 1;
    public const string ContaBancariaPadrao = "12345-6";
    public const string ContaContabilPadrao = "1.1.01.002";
    private const string Agencia = "0001-9";
    private const string ContaTransitoria = "1.1.09.001";
    private const string Projeto = "PRJ-FIN";
    private const string Dimensao1 = "DIM1-ADM";
    private const string Dimensao2 = "DIM2-SP";
    private const string Dimensao3 = "DIM3-MATRIZ";
    private const string Dimensao4 = "DIM4-FIN";
    private const string Dimensao5 = "DIM5-TES";

    /// <summary>
    /// Only CategoriaId, ContaBancaria and ContaContabil vary between calls; Agencia,
    /// ContaTransitoria, Projeto and the five dimensions are always the constants above.
    /// </summary>
    public static ExtratoConfiguracaoCategoriaConta ObterExtratoConfiguracaoCategoriaConta(int categoriaId = CategoriaIdPadrao, string contaBancaria = ContaBancariaPadrao, string contaContabil = ContaContabilPadrao)
    {
        return new ExtratoConfiguracaoCategoriaConta
        {
            CategoriaId = categoriaId,
            Agencia = Agencia,
            ContaBancaria = contaBancaria,
            ContaContabil = contaContabil,
            ContaTransitoria = ContaTransitoria,
            Projeto = Projeto,
            Dimensao1 = Dimensao1,
            Dimensao2 = Dimensao2,
            Dimensao3 = Dimensao3,
            Dimensao4 = Dimensao4,
            Dimensao5 = Dimensao5
        };
    }

    /// <summary>
    /// Keys come from nameof, so renaming a property renames the key too, and values are stored
    /// unchanged. For example, categoriaId 5 gives CategoriaId 5, Agencia "0001-9" and
    /// ContaBancaria "12345-6".
    /// </summary>
    public static Dictionary<string, object> ObterExtratoConfiguracaoCategoriaContaParaTeste(int categoriaId = CategoriaIdPadrao, string contaBancaria = ContaBancariaPadrao, string contaContabil = ContaContabilPadrao)
    {
        return new Dictionary<string, object>
        {
            [nameof(ExtratoConfiguracaoCategoriaConta.CategoriaId)] = categoriaId,
            [nameof(ExtratoConfiguracaoCategoriaConta.Agencia)] = Agencia,
            [nameof(ExtratoConfiguracaoCategoriaConta.ContaBancaria)] = contaBancaria,
            [nameof(ExtratoConfiguracaoCategoriaConta.ContaContabil)] = contaContabil,
            [nameof(ExtratoConfiguracaoCategoriaConta.ContaTransitoria)] = ContaTransitoria,
            [nameof(ExtratoConfiguracaoCategoriaConta.Projeto)] = Projeto,
            [nameof(ExtratoConfiguracaoCategoriaConta.Dimensao1)] = Dimensao1,
            [nameof(ExtratoConfiguracaoCategoriaConta.Dimensao2)] = Dimensao2,
            [nameof(ExtratoConfiguracaoCategoriaConta.Dimensao3)] = Dimensao3,
            [nameof(ExtratoConfiguracaoCategoriaConta.Dimensao4)] = Dimensao4,
            [nameof(ExtratoConfiguracaoCategoriaConta.Dimensao5)] = Dimensao5
        };
    }
}
