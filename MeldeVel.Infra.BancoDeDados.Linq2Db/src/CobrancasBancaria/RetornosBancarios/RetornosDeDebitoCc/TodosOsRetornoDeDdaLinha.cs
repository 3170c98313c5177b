/*
 * Reads and writes the lines of account-debit returns in the add-on database, selecting and
 * deleting them by the parent RetornoId or by their own Id. Inserts go one line at a time so that
 * each line gets its generated Id.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc;

/// <summary>
/// The debits read from each account-debit return file (IV_IB_RetornoDeDebitoCcLinha), in the add-on database.
/// </summary>
public class TodosOsRetornoDeDdaLinha : Repositorio<RetornoDeDebitoCcLinha>, ITodosOsRetornoDeDebitoCcLinha
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoDeDdaLinha(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<RetornoDeDebitoCcLinha> ObterTodosPor(List<int> retornosIds) => ObterPor(Banco, l => retornosIds.Contains(l.RetornoId));

    /// <summary>
    /// Lines are inserted in list order. If one insert throws, the earlier lines have already been
    /// sent to the database and carry their Ids.
    /// </summary>
    public void Incluir(List<RetornoDeDebitoCcLinha> linhas) => linhas.ForEach(l => l.Id = Convert.ToInt32(IncluirComIdentity(Banco, l)));

    public void Atualizar(List<RetornoDeDebitoCcLinha> linhas) => Atualizar(Banco, linhas.ToArray());

    public void Remover(List<RetornoDeDebitoCcLinha> linhas)
    {
        // Projecting to plain ints first lets the delete predicate test ids only, and an empty
        // list matches no row.
        var ids = linhas.Select(l => l.Id).ToList();
        Remover(Banco, l => ids.Contains(l.Id));
    }

    public void RemoverTodosPor(List<int> retornosIds) => Remover(Banco, l => retornosIds.Contains(l.RetornoId));
}
