/*
 * Reads and writes payment return records through the base Repositorio, always in the logged-in
 * company's database. The mapping stores StatusEnum in the Status column and leaves the display
 * and helper properties unstored. Incluir writes the generated code back onto the record. The two
 * Existe methods let a caller check whether a file for a contract in a given month was already
 * read. ObterPor turns a set of filter objects into one AND expression for the base query.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento;

/// <summary>
/// The payment return files read for each contract (IV_IB_RetornoDeOrdemDePagamento).
/// </summary>
public class TodosOsRetornosDePagamento : Repositorio<RetornoDeOrdemDePagamento>, ITodosOsRetornoDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsRetornosDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<RetornoDeOrdemDePagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RetornoDeOrdemDePagamento"))
            .Property(r => r.Codigo).IsPrimaryKey().IsIdentity()
            .Property(r => r.StatusEnum).HasColumnName("Status")
            .Property(r => r.StatusId).IsNotColumn()
            .Property(r => r.StatusDescricao).IsNotColumn()
            .Property(r => r.ContratoDescricao).IsNotColumn()
            .Property(r => r.ArquivoCodigo).IsNotColumn()
            .Property(r => r.CodigoDaOcorrencia).IsNotColumn()
            .Property(r => r.CodigoDaOcorrenciaDoRetornoDeOrdemDePagamento).IsNotColumn()
            .Property(r => r.CodigoOrdemDePagamentoManual).IsNotColumn();
    }

    public List<RetornoDeOrdemDePagamento> ObterTodosPorCodigoDoContrato(int codigoDoContrato) =>
        ObterPor(_empresaLogada.CompanyDb, r => r.CodigoDoContrato == codigoDoContrato);

    /// <summary>
    /// The contract's returns in a status, oldest first; a limit above zero caps the rows, and a
    /// number of attempts keeps only the returns tried fewer times than it.
    /// </summary>
    public List<RetornoDeOrdemDePagamento> ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento tiposDeStatus, int codigoDoContrato,
        int limiteDeLinhas = 0, int? nrTentativaProcessamento = null)
    {
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela =>
        {
            var consulta = tabela.Where(r => r.StatusEnum == tiposDeStatus && r.CodigoDoContrato == codigoDoContrato);
            // The attempt limit is strict. With 3, returns tried 0, 1 or 2 times stay, and one
            // tried 3 times is left out.
            if (nrTentativaProcessamento.HasValue)
                consulta = consulta.Where(r => r.NrTentativaProcessamento < nrTentativaProcessamento.Value);
            // Ordering comes before Take, so the cap keeps the lowest codes. With a limit of 10
            // and 25 matches, the first 10 by code are returned. A limit of 0 or below reads every
            // match.
            consulta = consulta.OrderBy(r => r.Codigo);
            if (limiteDeLinhas > 0)
                consulta = consulta.Take(limiteDeLinhas);
            // The list is built inside the callback, so the query runs before ExecutarComTabela
            // returns.
            return consulta.ToList();
        });
    }

    public List<RetornoDeOrdemDePagamento> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// A null code returns null without querying.
    /// </summary>
    public RetornoDeOrdemDePagamento ObterPeloCodigo(int? codigo) =>
        codigo is null ? null : ObterSimplesPor(_empresaLogada.CompanyDb, r => r.Codigo == codigo.Value);

    public int Incluir(RetornoDeOrdemDePagamento ordemDePagamento)
    {
        // The value returned by IncluirComIdentity is converted to int and set on the record. The
        // same code is then returned.
        ordemDePagamento.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, ordemDePagamento));
        return ordemDePagamento.Codigo;
    }

    /// <summary>
    /// An empty array matches no record, so nothing is removed.
    /// </summary>
    public void Remover(int[] codigos) => Remover(_empresaLogada.CompanyDb, r => codigos.Contains(r.Codigo));

    public void Atualizar(RetornoDeOrdemDePagamento ordemDePagamento) => Atualizar(_empresaLogada.CompanyDb, ordemDePagamento);

    public bool ExisteRetornoComNomeDeArquivoECodigoDeContrato(int codigoDeContrato, string nomeDoArquivo, DateTime dataArquivo)
    {
        // Year times 100 plus month gives a six-digit month key whose last two digits are the
        // month, so the day and time of the file date are ignored. The file name must match
        // exactly.
        var anoMes = dataArquivo.Year * 100 + dataArquivo.Month;
        return ObterSimplesPor(_empresaLogada.CompanyDb,
            r => r.CodigoDoContrato == codigoDeContrato && r.Descricao == nomeDoArquivo && r.AnoMesArquivo == anoMes) != null;
    }

    public bool ExisteRetornoComMesmoHashECodigoDeContrato(int codigoDeContrato, string nomeDoArquivo, DateTime dataArquivo, string hashArquivo)
    {
        // Uses the same month key as above and also requires an equal HashArquivo. A file with the
        // same name but another hash is not found here.
        var anoMes = dataArquivo.Year * 100 + dataArquivo.Month;
        return ObterSimplesPor(_empresaLogada.CompanyDb,
            r => r.CodigoDoContrato == codigoDeContrato && r.Descricao == nomeDoArquivo && r.AnoMesArquivo == anoMes
                 && r.HashArquivo == hashArquivo) != null;
    }

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every return.
    /// </summary>
    public List<RetornoDeOrdemDePagamento> ObterPor(params IFiltraRetornoDeOrdemDePagamento[] filtros)
    {
        // Starts as null. The first non-null filter becomes the expression, and each later one is
        // joined to it with CombinarComAClausulaAnd. Example: with the contract and status filters
        // set and the date filter empty, the result is contract AND status.
        Expression<Func<RetornoDeOrdemDePagamento, bool>> expressao = null;
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }
}
