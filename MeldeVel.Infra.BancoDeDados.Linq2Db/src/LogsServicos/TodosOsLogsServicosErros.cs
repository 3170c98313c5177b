/*
 * Persists service error logs in the add-on database and makes sure their table exists before any
 * write. Incluir and RemoverPor both call CriarTabelaCasoNecessario first. That method asks
 * ITodasAsVersaoDoBancoDeDados whether the table is there and creates it from the LogServicoErro
 * mapping only when it is missing. Reads go straight to the base repository: one log by code, all
 * logs, the logs of one service, or the logs within a date range.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.LogsServicos;

/// <summary>
/// The errors the services log (IV_IB_LogsServicosErros), in the add-on database; migration
/// 20261213220051 creates the table, and CriarTabelaCasoNecessario does where the database lacks it
/// (HANA's CREATE TABLE has no IF NOT EXISTS).
/// </summary>
public class TodosOsLogsServicosErros : Repositorio<LogServicoErro>, ITodosOsLogsServicosErros
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly ITodasAsVersaoDoBancoDeDados _todasAsVersaoDoBancoDeDados;

    public TodosOsLogsServicosErros(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        ITodasAsVersaoDoBancoDeDados todasAsVersaoDoBancoDeDados, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _todasAsVersaoDoBancoDeDados = todasAsVersaoDoBancoDeDados;
    }

    /// <summary>
    /// Codigo is an identity key, so the database assigns it. The text columns get fixed lengths,
    /// which CreateTable uses when it builds the table.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<LogServicoErro>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LogsServicosErros"))
            .Property(l => l.Codigo).IsPrimaryKey().IsIdentity()
            .Property(l => l.NomeServico).HasLength(500)
            .Property(l => l.MensagemErro).HasLength(4000)
            .Property(l => l.Erro).HasLength(4000)
            .Property(l => l.IdArquivo).HasLength(4000);
    }

    public LogServicoErro ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.Codigo == codigo);

    public List<LogServicoErro> ObterTodos() => ObterTodos(_bancoDeDadosAddon.BancoDeDados);

    public List<LogServicoErro> ObterPor(string nomeServico) => ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.NomeServico == nomeServico);

    /// <summary>
    /// Both bounds are inclusive, so a log dated exactly dataFinal is returned.
    /// </summary>
    public List<LogServicoErro> ObterPor(DateTime dataInicio, DateTime dataFinal) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.DataErro >= dataInicio && l.DataErro <= dataFinal);

    public void Incluir(LogServicoErro logServicoErro)
    {
        CriarTabelaCasoNecessario();
        Incluir(_bancoDeDadosAddon.BancoDeDados, logServicoErro);
    }

    public void CriarTabelaCasoNecessario()
    {
        // The existence check runs first, so the CREATE statement is issued only for a missing
        // table.
        if (_todasAsVersaoDoBancoDeDados.ExisteATabelaNoBancoDeDados(_bancoDeDadosAddon.BancoDeDados, ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LogsServicosErros")))
            return;
        Executar(_bancoDeDadosAddon.BancoDeDados, db =>
        {
            db.CreateTable<LogServicoErro>(tableOptions: TableOptions.CreateIfNotExists);
            return true;
        });
    }

    /// <summary>
    /// Removes the logs written before dataLog.
    /// </summary>
    public void RemoverPor(DateTime dataLog)
    {
        CriarTabelaCasoNecessario();
        // The comparison is strict, so a log dated exactly dataLog is kept. For example, a dataLog
        // at midnight of a day removes only logs from before that instant.
        Remover(_bancoDeDadosAddon.BancoDeDados, l => l.DataErro < dataLog);
    }
}
