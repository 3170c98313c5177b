/*
 * Stores the lines of bank-statement processings in the logged company's database. Lines are read
 * by their ids, by account, or by one or several ProcessamentoId values, optionally only those
 * with a pre-entry. Deletion can target given lines or every line of a set of processings.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos;

/// <summary>
/// The lines of each statement processing (IV_IB_ExtratoProcessamentoLinha), linked by ProcessamentoId, in the company database.
/// </summary>
public class TodosOsExtratoProcessamentoLinha : Repositorio<ExtratoProcessamentoLinha>, ITodosOsExtratoProcessamentoLinha
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoProcessamentoLinha(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ExtratoProcessamentoLinha> ObterPor(int[] ids) => ObterPor(_empresaLogada.CompanyDb, l => ids.Contains(l.Id));

    /// <summary>
    /// Matches Conta exactly, across all processings.
    /// </summary>
    public List<ExtratoProcessamentoLinha> ObterPorConta(string contaBancaria) => ObterPor(_empresaLogada.CompanyDb, l => l.Conta == contaBancaria);

    /// <summary>
    /// This is the single-processing form. In the array overload with preLancamento true, for
    /// processings {7, 9}, a line of 7 with PreLancamento 12 stays and one with 0 is left out. With
    /// false, !preLancamento is true and every line of 7 and 9 returns.
    /// </summary>
    public List<ExtratoProcessamentoLinha> ObterTodosPor(int processamentoId) => ObterPor(_empresaLogada.CompanyDb, l => l.ProcessamentoId == processamentoId);

    /// <summary>
    /// The lines of the given processings; with preLancamento, only those that have a pre-entry.
    /// </summary>
    public List<ExtratoProcessamentoLinha> ObterTodosPor(int[] processamentoId, bool preLancamento = false) =>
        ObterPor(_empresaLogada.CompanyDb, l => processamentoId.Contains(l.ProcessamentoId) && (!preLancamento || l.PreLancamento > 0));

    public void Incluir(params ExtratoProcessamentoLinha[] linhas) => Incluir(_empresaLogada.CompanyDb, linhas);

    public void Atualizar(params ExtratoProcessamentoLinha[] linhas) => Atualizar(_empresaLogada.CompanyDb, linhas);

    public void Remover(params ExtratoProcessamentoLinha[] linhas) => Remover(_empresaLogada.CompanyDb, linhas);

    /// <summary>
    /// Removes every line of the given processings by predicate, without loading them, and an empty
    /// array removes nothing.
    /// </summary>
    public void RemoverTodos(int[] processamentoIds) => Remover(_empresaLogada.CompanyDb, l => processamentoIds.Contains(l.ProcessamentoId));
}
