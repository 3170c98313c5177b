using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

/// <summary>
/// The slip segments, as stored in IV_IB_TipoSegmentoDoBoleto (codes of TipoSegmentoDeBoletoEnum).
/// </summary>
public class TodosTipoSegmentoDeBoleto : Repositorio<TipoSegmentoDoBoleto>, ITodosTipoSegmentoDeBoleto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosTipoSegmentoDeBoleto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // The table name is built by PrefixoDeTabela from the bare name.
        fluentMappingBuilder.Entity<TipoSegmentoDoBoleto>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoSegmentoDoBoleto"))
            .Property(l => l.Codigo).IsPrimaryKey()
            .Property(l => l.Descricao);
    }

    public List<KeyValuePair<int, string>> ObterTodos() =>
        Todos().Select(l => new KeyValuePair<int, string>(l.Codigo, l.Descricao)).ToList();

    public List<TipoSegmentoDoBoleto> Todos() => ObterTodos(_empresaLogada.CompanyDb).OrderBy(l => l.Codigo).ToList();

    /// <summary>
    /// Goes through ObterSimplesPor to get a single row instead of a list, matched on the primary
    /// key Codigo.
    /// </summary>
    public TipoSegmentoDoBoleto ObterPeloCodigo(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, l => l.Codigo == codigo);
}
