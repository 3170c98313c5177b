/*
 * Supplies one ExtratoConfiguracaoCategoria for repository tests, both as a domain object and as a
 * dictionary of expected values. Callers can choose only the configuration id, category code and
 * category description; every other member comes from the private constants. The object receives
 * enum constants through the members ending in Enum. The dictionary holds their integer values
 * under the members without that suffix, so the two forms describe one record through different
 * members.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeExtratoConfiguracaoCategoriaParaTeste
{
    /// <summary>
    /// Defaults of the three arguments the builders accept; they are public so tests can compare
    /// results against them.
    /// </summary>
    public const int ConfiguracaoIdPadrao = 1;
    public const string CategoriaCodigoPadrao = "TARIFA";
    public const string CategoriaDescricaoPadrao = "Tarifas Bancarias";
    /// <summary>
    /// Each enum constant is assigned as an enum in the object and cast to int in the dictionary,
    /// so changing one here changes both forms together.
    /// </summary>
    private const ExtratoTipoOperacaoEnum TipoOperacao = ExtratoTipoOperacaoEnum.Debito;
    private const ExtratoOrigemDaContaContabilEnum OrigemDaContaContabil = ExtratoOrigemDaContaContabilEnum.ExtratoContaContabilDefinidaNaCategoria;
    private const string ContaContabil = "4.1.01.001";
    private const string ContaContabilDescricao = "Despesas com Tarifas Bancarias";
    private const ExtratoTipoLancamentoEnum TipoLancamento = ExtratoTipoLancamentoEnum.LancamentoContabil;
    private const ExtratoCriterioConciliacaoEnum CriterioConciliacao = ExtratoCriterioConciliacaoEnum.DataEValor;
    private const string Projeto = "PRJ-FIN";
    private const string Dimensao1 = "DIM1-ADM";
    private const string Dimensao2 = "DIM2-SP";
    private const string Dimensao3 = "DIM3-MATRIZ";
    private const string Dimensao4 = "DIM4-FIN";
    private const string Dimensao5 = "DIM5-TES";
    private const ExtratoTransacaoIdentificadaEnum TransacaoIdentificada = ExtratoTransacaoIdentificadaEnum.ContaDaEmpresaOuContaDoParceiro;
    private const string ContaTransitoria = "1.1.09.001";
    private const string ContaTransitoriaDescricao = "Conta Transitoria de Extrato";
    /// <summary>
    /// A plain integer copied unchanged into both forms, unlike the enum constants around it.
    /// </summary>
    private const int ItemDeFormularioPadrao = 4;
    private const string CodigoTransacao = "TRF105";
    private const ExtratoGerarCreditoRegistroNaoIdentificadoEnum GerarCreditoRegistroNaoIdentificado = ExtratoGerarCreditoRegistroNaoIdentificadoEnum.Sim;

    /// <summary>
    /// Sets 21 members: three from the arguments and the rest from the constants above.
    /// TipoOperacaoEnum, OrigemDaContaContabilEnum, TipoLancamentoEnum, CriterioConciliacaoEnum,
    /// TransacaoIdentificadaEnum and TipoGerarCreditoRegistroNaoIdentificadoEnum receive enum
    /// values.
    /// </summary>
    public static ExtratoConfiguracaoCategoria ObterExtratoConfiguracaoCategoria(int configuracaoId = ConfiguracaoIdPadrao, string categoriaCodigo = CategoriaCodigoPadrao, string categoriaDescricao = CategoriaDescricaoPadrao)
    {
        return new ExtratoConfiguracaoCategoria
        {
            ConfiguracaoId = configuracaoId,
            CategoriaCodigo = categoriaCodigo,
            CategoriaDescricao = categoriaDescricao,
            TipoOperacaoEnum = TipoOperacao,
            OrigemDaContaContabilEnum = OrigemDaContaContabil,
            ContaContabil = ContaContabil,
            ContaContabilDescricao = ContaContabilDescricao,
            TipoLancamentoEnum = TipoLancamento,
            CriterioConciliacaoEnum = CriterioConciliacao,
            Projeto = Projeto,
            Dimensao1 = Dimensao1,
            Dimensao2 = Dimensao2,
            Dimensao3 = Dimensao3,
            Dimensao4 = Dimensao4,
            Dimensao5 = Dimensao5,
            TransacaoIdentificadaEnum = TransacaoIdentificada,
            ContaTransitoria = ContaTransitoria,
            ContaTransitoriaDescricao = ContaTransitoriaDescricao,
            ItemDeFormularioPadrao = ItemDeFormularioPadrao,
            CodigoTransacao = CodigoTransacao,
            TipoGerarCreditoRegistroNaoIdentificadoEnum = GerarCreditoRegistroNaoIdentificado
        };
    }

    /// <summary>
    /// Takes the same three optional arguments as ObterExtratoConfiguracaoCategoria, so calling
    /// both with equal arguments yields matching data for a test to compare.
    /// </summary>
    public static Dictionary<string, object> ObterExtratoConfiguracaoCategoriaParaTeste(int configuracaoId = ConfiguracaoIdPadrao, string categoriaCodigo = CategoriaCodigoPadrao, string categoriaDescricao = CategoriaDescricaoPadrao)
    {
        // Keys come from nameof on the members without the Enum suffix, such as TipoOperacao,
        // OrigemContaContabil and CriterioDeConcilicao. Each enum constant is stored as its int
        // value, so a comparison against this dictionary expects numbers, not enum values. The
        // string and integer entries equal those given to the object.
        return new Dictionary<string, object>
        {
            [nameof(ExtratoConfiguracaoCategoria.ConfiguracaoId)] = configuracaoId,
            [nameof(ExtratoConfiguracaoCategoria.CategoriaCodigo)] = categoriaCodigo,
            [nameof(ExtratoConfiguracaoCategoria.CategoriaDescricao)] = categoriaDescricao,
            [nameof(ExtratoConfiguracaoCategoria.TipoOperacao)] = (int)TipoOperacao,
            [nameof(ExtratoConfiguracaoCategoria.OrigemContaContabil)] = (int)OrigemDaContaContabil,
            [nameof(ExtratoConfiguracaoCategoria.ContaContabil)] = ContaContabil,
            [nameof(ExtratoConfiguracaoCategoria.ContaContabilDescricao)] = ContaContabilDescricao,
            [nameof(ExtratoConfiguracaoCategoria.TipoLancamento)] = (int)TipoLancamento,
            [nameof(ExtratoConfiguracaoCategoria.CriterioDeConcilicao)] = (int)CriterioConciliacao,
            [nameof(ExtratoConfiguracaoCategoria.Projeto)] = Projeto,
            [nameof(ExtratoConfiguracaoCategoria.Dimensao1)] = Dimensao1,
            [nameof(ExtratoConfiguracaoCategoria.Dimensao2)] = Dimensao2,
            [nameof(ExtratoConfiguracaoCategoria.Dimensao3)] = Dimensao3,
            [nameof(ExtratoConfiguracaoCategoria.Dimensao4)] = Dimensao4,
            [nameof(ExtratoConfiguracaoCategoria.Dimensao5)] = Dimensao5,
            [nameof(ExtratoConfiguracaoCategoria.TransacaoIdentificada)] = (int)TransacaoIdentificada,
            [nameof(ExtratoConfiguracaoCategoria.ContaTransitoria)] = ContaTransitoria,
            [nameof(ExtratoConfiguracaoCategoria.ContaTransitoriaDescricao)] = ContaTransitoriaDescricao,
            [nameof(ExtratoConfiguracaoCategoria.ItemDeFormularioPadrao)] = ItemDeFormularioPadrao,
            [nameof(ExtratoConfiguracaoCategoria.CodigoTransacao)] = CodigoTransacao,
            [nameof(ExtratoConfiguracaoCategoria.TipoGerarCreditoRegistroNaoIdentificado)] = (int)GerarCreditoRegistroNaoIdentificado
        };
    }
}
