/*
 * Reads and writes statement-processing records in the logged-in company's database, passing
 * `_empresaLogada.CompanyDb` to the base `Repositorio` helpers on every call. The filtered
 * `ObterPor` first joins the filters' lambdas into one AND predicate. When an account filter is
 * present, it then counts each processing's lines whose account matches and drops processings with
 * no match. Finally it projects the rows back into entities. The existence checks match bank code,
 * description and date only. `AtualizarStatusEUsuario` changes a row with a direct UPDATE, without
 * loading it first.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos;

public class TodosOsExtratoProcessamento : Repositorio<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento>,
    Dominio.ConciliacaoBancaria.Processamento.ITodosOsExtratoProcessamento
{
    /// <summary>
    /// Its `CompanyDb` value is read at each call and chooses the database every query and write
    /// runs against.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoProcessamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache) :
        base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento ObterPor(int id)
    {
        // Looks up a single processing by `Id` through the base `ObterSimplesPor`, scoped to the
        // company database.
        return ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Id == id);
    }

    public List<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento> ObterPor(
        params IFiltraExtratoProcessamento[] filtros)
    {
        // The predicate is built before the query and is null when no filter yields an expression,
        // including an empty `filtros` array.
        var todosOsFiltros = MontaExpressaoDeFiltroParaConciliacao(filtros);
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            IQueryable<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento> queryPrincipal =
                ObterTabela<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento>(db);

            // A null predicate adds no WHERE clause, so every processing in the table is a
            // candidate.
            if (todosOsFiltros != null)
            {
                queryPrincipal = queryPrincipal
                    .Where(todosOsFiltros);
            }

            var filtroPorConta = filtros.OfType<IFiltraExtratoProcessamentoPorContaBancaria>().FirstOrDefault();

            var queryLinha = ObterTabela<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>(db);
            // Both branches project the same anonymous shape so the conditional type-checks.
            // Without an account filter, `linhas` is the constant 1, so the later `linhas > 0`
            // keeps every row. With one, `linhas` counts this processing's lines whose account,
            // with hyphens removed, contains the filter value or is contained in it. For example,
            // a line account "1234-5" becomes "12345", which matches the filter values "12345",
            // "345" and "0012345". The filter value itself keeps any hyphens.
            var queryFiltraConta = filtroPorConta == null
                ? (from prc in queryPrincipal
                    select new
                    {
                        prc.Id,
                        prc.BancoCodigo,
                        prc.ConfiguracaoExtratoId,
                        prc.DataExtrato,
                        prc.DataDeCriacao,
                        prc.Descricao,
                        prc.UsuarioProcesso,
                        prc.Status,
                        prc.ErroDeProcessamento,
                        prc.NrTentativaProcessamento,
                        prc.DataArquivo,
                        prc.HashArquivo,
                        prc.SaldoInicial,
                        linhas = 1
                    })
                : (from prc in queryPrincipal
                    select new
                    {
                        prc.Id,
                        prc.BancoCodigo,
                        prc.ConfiguracaoExtratoId,
                        prc.DataExtrato,
                        prc.DataDeCriacao,
                        prc.Descricao,
                        prc.UsuarioProcesso,
                        prc.Status,
                        prc.ErroDeProcessamento,
                        prc.NrTentativaProcessamento,
                        prc.DataArquivo,
                        prc.HashArquivo,
                        prc.SaldoInicial,
                        linhas = queryLinha.Count(x => x.ProcessamentoId == prc.Id && (x.Conta.Replace("-", "")
                                                                                           .Contains(
                                                                                               filtroPorConta
                                                                                                   .ContaBancaria) ||
                                                                                       filtroPorConta
                                                                                           .ContaBancaria
                                                                                           .Contains(
                                                                                               x.Conta.Replace("-",
                                                                                                   ""))))
                    });

            // Keeps only processings with at least one matching line, then rebuilds the entity
            // from the selected columns. `ToList` runs the query before `Executar` returns.
            return (from qr in queryFiltraConta
                where qr.linhas > 0
                select new Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento
                {
                    Id = qr.Id,
                    Descricao = qr.Descricao,
                    Status = qr.Status,
                    BancoCodigo = qr.BancoCodigo,
                    ConfiguracaoExtratoId = qr.ConfiguracaoExtratoId,
                    DataArquivo = qr.DataArquivo,
                    DataExtrato = qr.DataExtrato,
                    DataDeCriacao = qr.DataDeCriacao,
                    HashArquivo = qr.HashArquivo,
                    SaldoInicial = qr.SaldoInicial,
                    UsuarioProcesso = qr.UsuarioProcesso,
                    ErroDeProcessamento = qr.ErroDeProcessamento,
                    NrTentativaProcessamento = qr.NrTentativaProcessamento
                }).ToList();
        });
    }

    /// <summary>
    /// Folds each filter's lambda into one predicate with `CombinarComAClausulaAnd`, skipping
    /// filters that return null. For example, filters giving A, null and B produce A AND B, while a
    /// single non-null lambda is returned unchanged.
    /// </summary>
    private static System.Linq.Expressions.Expression<Func<Dominio.ConciliacaoBancaria.Processamento
        .ExtratoProcessamento, bool>>? MontaExpressaoDeFiltroParaConciliacao(
        params IFiltraExtratoProcessamento[] filtros)
    {
        System.Linq.Expressions.Expression<Func<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento,
            bool>>? todosOsFiltros = null;
        foreach (var filtro in filtros)
        {
            var filtroExpressao =
                filtro.ObterExpressaoLambdaParaFiltro();
            if (filtroExpressao != null)
                todosOsFiltros = todosOsFiltros != null
                    ? todosOsFiltros.CombinarComAClausulaAnd(filtroExpressao)
                    : filtroExpressao;
        }

        return todosOsFiltros;
    }

    public int Incluir(Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento extratoMovimento)
    {
        // `IncluirComIdentity` returns the generated identity, which is narrowed to int.
        // `Convert.ToInt32` throws `OverflowException` if the value is out of range.
        var retorno = IncluirComIdentity(_empresaLogada.CompanyDb, extratoMovimento);
        return Convert.ToInt32(retorno);
    }

    public void Atualizar(params Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento[] extratoMovimento)
    {
        // Passes the whole array to the base overload for the company database.
        Atualizar(_empresaLogada.CompanyDb, extratoMovimento);
    }

    public void Remover(params Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento[] extratoMovimento)
    {
        // Passes the whole array to the base removal for the company database.
        Remover(_empresaLogada.CompanyDb, extratoMovimento);
    }

    /// <summary>
    /// Matches a processing by bank code, description (the file name) and `DataExtrato` equal to
    /// the date part of `dataArquivo`. A time of day on the argument is therefore ignored.
    /// </summary>
    public bool ExisteProcessamentoDeExtratoParaOArquivoEBanco(string banco, string nomeDoArquivo,
        DateTime dataArquivo)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var extratos =
                ObterTabela<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento>(db);

            var extrato = extratos.FirstOrDefault(s => s.BancoCodigo == banco && s.Descricao == nomeDoArquivo &&
                                                       s.DataExtrato == dataArquivo.Date);
            return extrato != null;
        });
    }

    /// <summary>
    /// Same as the overload above, but it also requires `HashArquivo` to be equal, so the same file
    /// name and day with different content is not reported as existing.
    /// </summary>
    public bool ExisteProcessamentoDeExtratoParaOArquivoEBanco(string banco, string nomeDoArquivo,
        DateTime dataArquivo, string hashArquivo)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var extratos =
                ObterTabela<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento>(db);

            var extrato = extratos.FirstOrDefault(s => s.BancoCodigo == banco && s.Descricao == nomeDoArquivo &&
                                                       s.DataExtrato == dataArquivo.Date &&
                                                       s.HashArquivo == hashArquivo);
            return extrato != null;
        });
    }

    public void AtualizarStatusEUsuario(int id, ExtratoProcessamentoStatusEnum statusEnum,
        string usuariProcesso)
    {
        ExecutarComBancoETabela<Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamento>(
            _empresaLogada.CompanyDb,
            (sap, table) =>
            {
                // `Status` is set through its integer value.
                var statusn = Convert.ToInt32(statusEnum);

                // Sends a single UPDATE filtered by `id`. If no row has that id, nothing changes
                // and no error is raised here. `DataDeCriacao` is overwritten with the server's
                // local `DateTime.Now`. The affected-row count is discarded, and the callback
                // returns null.
                var pagamentoProcessamentoUpdate = table.Where(p => p.Id == id)
                    .Set(p => p.Status, statusn)
                    .Set(p => p.UsuarioProcesso, usuariProcesso)
                    .Set(p => p.DataDeCriacao, DateTime.Now).Update();
                return null;
            });
    }
}
