/*
 * Payment methods are read through the base repository. Each query first resolves its database: a
 * named database wins, and a null name falls back to the logged company's database. Direction and
 * medium enums are never compared directly. They are first turned into the codes stored in the
 * table by setting them on a temporary FormaDePagamento and reading back its code property, so the
 * entity alone defines the mapping. The overloads then funnel into the filtered ObterPor, with the
 * selection-list overload building its expression in the base class.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.FormasDePagamento;

/// <summary>
/// The SAP payment methods (OPYM), in the logged company's database unless another is named.
/// </summary>
public class TodasAsFormasDePagamento : Repositorio<FormaDePagamento>, ITodasAsFormasDePagamento, ITodasListaDeSelecao<FormaDePagamento>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsFormasDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only null falls back to the company database; an empty string is passed through as a name.
    /// </summary>
    private string Banco(string bancoDeDados) => bancoDeDados ?? _empresaLogada.CompanyDb;

    /// <summary>
    /// The stored codes of a direction: I for incoming, O for outgoing; null for Nenhum (any).
    /// </summary>
    private static string CodigoDoTipo(TiposDaFormaDePagamento tipo) => new FormaDePagamento { TipoDePagamento = tipo }.CodigoDoTipoDePagamento;

    /// <summary>
    /// Same conversion as CodigoDoTipo, for the medium: the entity produces the stored medium code.
    /// </summary>
    private static string CodigoDoMeio(MeiosDaFormaDePagamento meio) => new FormaDePagamento { MeioDePagamento = meio }.CodigoDoMeioDeDePagamento;

    /// <summary>
    /// The single medium is wrapped in a list. When that medium is Nenhum, the list overload drops
    /// it and filters by direction alone.
    /// </summary>
    public List<FormaDePagamento> ObterPorTipo(TiposDaFormaDePagamento formaDePagamento, MeiosDaFormaDePagamento meioDePagamento, string bancoDeDados = null) =>
        ObterPor(formaDePagamento, new List<MeiosDaFormaDePagamento> { meioDePagamento }, bancoDeDados);

    /// <summary>
    /// Unlike the other queries, this overload always reads the logged company's database.
    /// </summary>
    public List<FormaDePagamento> ObterPorTipo(TiposDaFormaDePagamento pagamento)
    {
        // The code is computed before the lambda, so the query captures a ready string and does
        // not need to translate CodigoDoTipo.
        var tipo = CodigoDoTipo(pagamento);
        return ObterPor(_empresaLogada.CompanyDb, f => f.CodigoDoTipoDePagamento == tipo);
    }

    public FormaDePagamento ObterPor(string codigo, string bancoDeDados = null) =>
        ObterSimplesPor(Banco(bancoDeDados), f => f.Codigo == codigo);

    /// <summary>
    /// A null or empty list returns an empty result at once, without a database call.
    /// </summary>
    public List<FormaDePagamento> ObterPor(List<string> codigos, string bancoDeDados = null) =>
        codigos is null || !codigos.Any() ? new List<FormaDePagamento>() : ObterPor(Banco(bancoDeDados), f => codigos.Contains(f.Codigo));

    public List<FormaDePagamento> ObterPor(TiposDaFormaDePagamento formaDePagamento, List<MeiosDaFormaDePagamento> meioDePagamento, string bancoDeDados = null)
    {
        var tipo = CodigoDoTipo(formaDePagamento);
        // Nenhum is removed, the rest become codes, and duplicates collapse. For example, the same
        // medium listed twice plus Nenhum yields a single code.
        var meios = meioDePagamento.Where(m => m != MeiosDaFormaDePagamento.Nenhum).Select(CodigoDoMeio).Distinct().ToList();
        // When no medium code is left, the query filters only on the direction code instead of
        // matching an empty list.
        return meios.Any()
            ? ObterPor(Banco(bancoDeDados), f => f.CodigoDoTipoDePagamento == tipo && meios.Contains(f.CodigoDoMeioDeDePagamento))
            : ObterPor(Banco(bancoDeDados), f => f.CodigoDoTipoDePagamento == tipo);
    }

    /// <summary>
    /// The selection list: the rows whose field holds the value, under the list's conditions. A
    /// condition on no code (Nenhum's, null) restricts nothing.
    /// </summary>
    public List<FormaDePagamento> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // A null list stays null through the null-conditional, and conditions whose
        // ValorDaPropriedade is null are removed.
        var condicoes = condicaoLista?.Where(c => c.ValorDaPropriedade != null).ToList();
        // base. selects the repository's own ObterPor, not one of this class's overloads.
        return base.ObterPor(Banco(bancoDeDados), ObterExpressao(campoDePesquisa, valorParaPesquisa, condicoes));
    }
}
