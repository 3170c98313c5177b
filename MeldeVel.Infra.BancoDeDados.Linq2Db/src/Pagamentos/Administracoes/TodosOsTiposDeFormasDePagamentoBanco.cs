using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The bank payment forms, as the migrations store them in IV_IB_TipoDeFormaDePagamentoBanco
/// (codes of TiposDeFormaDePagamentoBancoEnum).
/// </summary>
public class TodosOsTiposDeFormasDePagamentoBanco : Repositorio<TipoDeFormaDePagamentoBanco>, ITodosOsTiposDeFormasDePagamentoBanco
{
    /// <summary>
    /// CompanyDb is read on each call, so every query goes to the database of the company logged in
    /// at that moment.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsTiposDeFormasDePagamentoBanco(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TipoDeFormaDePagamentoBanco>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoDeFormaDePagamentoBanco"))
            .Property(t => t.Codigo).IsPrimaryKey()
            .Property(t => t.Descricao);
    }

    public List<KeyValuePair<int, string>> ObterTodos() =>
        Todos().Select(t => new KeyValuePair<int, string>(t.Codigo, t.Descricao)).ToList();

    /// <summary>
    /// Calls the base class's ObterTodos with the database name, not this class's parameterless
    /// one, then sorts by Codigo ascending.
    /// </summary>
    public IEnumerable<TipoDeFormaDePagamentoBanco> Todos() => ObterTodos(_empresaLogada.CompanyDb).OrderBy(t => t.Codigo);

    public TipoDeFormaDePagamentoBanco ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.Codigo == codigo);
}
