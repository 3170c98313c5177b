/*
 * Maps DDA titles to the company database of the logged-in company and offers inserts, updates,
 * removals and lookups, each routed through the base repository with IEmpresaLogada.CompanyDb. The
 * filter classes each give an optional predicate, and the params overload of ObterPor joins the
 * non-null ones with AND before running a single query. The two existence checks look for any
 * title of a contract that has a given file name and file date, and the second one also accepts a
 * title with a given file hash.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;

/// <summary>
/// DDA titles imported from the banks' files (IV_IB_DDA), in the company database. The instalment and
/// incident lists and the display descriptions are not columns.
/// </summary>
public class TodosDda : Repositorio<Dda>, ITodosDda
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosDda(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Ignored members get no column, so they are neither read nor written and must be filled
    /// elsewhere after a load; Codigo is the identity key set by the database.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<Dda>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DDA"))
            .Ignore(d => d.ListaDeParcelas)
            .Ignore(d => d.ListaDeOcorrenciasDDA)
            .Ignore(d => d.StatusDescricao)
            .Ignore(d => d.FilialDescricao)
            .Ignore(d => d.ContratoDescricao)
            .Ignore(d => d.ContratoVinculoDescricao)
            .Ignore(d => d.CodigoDeProtestoDescricao)
            .Ignore(d => d.Codigo1DescontoDescricao)
            .Ignore(d => d.Codigo2DescontoDescricao)
            .Ignore(d => d.Codigo3DescontoDescricao)
            .Ignore(d => d.CodigoMultaDescricao)
            .Ignore(d => d.CodigoJurosMoraDescricao)
            .Ignore(d => d.ItemDeFormulario)
            .Property(d => d.Codigo).IsPrimaryKey().IsIdentity();
    }

    public void Incluir(Dda[] ddas) => Incluir(_empresaLogada.CompanyDb, ddas);

    public void Atualizar(Dda dda) => Atualizar(_empresaLogada.CompanyDb, dda);

    public void Remover(Dda dda) => Remover(_empresaLogada.CompanyDb, dda);

    /// <summary>
    /// Overloads are chosen by argument type: a string matches the company's bank code, while the
    /// int overload below matches StatusId, not Codigo.
    /// </summary>
    public IEnumerable<Dda> ObterPor(string codigoBanco) => ObterPor(_empresaLogada.CompanyDb, d => d.EmpresaCodigoBanco == codigoBanco);

    public IEnumerable<Dda> ObterPor(int statusId) => ObterPor(_empresaLogada.CompanyDb, d => d.StatusId == statusId);

    public IEnumerable<Dda> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// The filters are joined with AND; a filter that gives no expression adds no condition.
    /// </summary>
    public IEnumerable<Dda> ObterPor(params IFiltroDda[] filtros)
    {
        // Starts null so that the first usable expression becomes the whole predicate and nothing
        // is combined with null.
        Expression<Func<Dda, bool>> todosOsFiltros = null;
        // Example: a status filter for 3, a branch filter with an empty list and a contract filter
        // for 7 give StatusId == 3 AND CodigoDoContrato == 7, because the branch filter's null is
        // dropped.
        foreach (var expressao in filtros.Select(f => f.ObterExpressaoLambdaParaFiltro()).Where(e => e is not null))
            todosOsFiltros = todosOsFiltros is null ? expressao : todosOsFiltros.CombinarComAClausulaAnd(expressao);

        // The predicate is still null here when no filter was given or every filter returned null.
        return ObterPor(_empresaLogada.CompanyDb, todosOsFiltros);
    }

    public bool ExisteDdasParaOArquivoEBanco(int contratoCodigo, string nomeDoArquivo, DateTime dataArquivo)
    {
        // A non-null first match means at least one title exists; the file date is compared for
        // exact equality.
        return ObterSimplesPor(_empresaLogada.CompanyDb, d => d.CodigoDoContrato == contratoCodigo
                                                             && d.NomeDoArquivo == nomeDoArquivo
                                                             && d.DataDoArquivo == dataArquivo) is not null;
    }

    public bool ExisteDdasParaOArquivoEBanco(int contratoCodigo, string nomeDoArquivo, DateTime dataArquivo, string hashArquivo)
    {
        // Still limited to the contract: either the name and date pair or the hash alone is enough
        // for a match.
        return ObterSimplesPor(_empresaLogada.CompanyDb, d => d.CodigoDoContrato == contratoCodigo
                                                             && ((d.NomeDoArquivo == nomeDoArquivo && d.DataDoArquivo == dataArquivo)
                                                                 || d.HashDoArquivo == hashArquivo)) is not null;
    }
}
