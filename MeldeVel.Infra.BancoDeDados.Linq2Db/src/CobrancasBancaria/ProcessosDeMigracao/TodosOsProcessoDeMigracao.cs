/*
 * Reads and updates migration-process records in the add-on database. It can fetch one record by
 * Codigo, fetch all of them, or write back a given record.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao;

/// <summary>
/// The data migration processes (IV_IB_ProcessoDeMigracao), in the add-on database.
/// </summary>
public class TodosOsProcessoDeMigracao : Repositorio<ProcessoDeMigracao>, ITodosOsProcessoDeMigracao
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsProcessoDeMigracao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// No fluent mapping is added for ProcessoDeMigracao here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Evaluated on each use, so every query asks _bancoDeDadosAddon for the database name current
    /// at that moment.
    /// </summary>
    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public ProcessoDeMigracao ObterPor(int codigo) => ObterSimplesPor(Banco, p => p.Codigo == codigo);

    public List<ProcessoDeMigracao> ObterTodos() => ObterTodos(Banco);

    /// <summary>
    /// Writes the record through the inherited Atualizar on the add-on database.
    /// </summary>
    public void Atualizar(ProcessoDeMigracao processoDeMigracao) => Atualizar(Banco, processoDeMigracao);
}
