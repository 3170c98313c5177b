/*
 * Stores and reads blocked-processing log entries in the logged-in company's database by
 * forwarding each call to the base repository with CompanyDb as the target. Inclusion takes one
 * entry at a time. Lookup takes a list of object ids and returns every entry whose ObjetoId is
 * among them.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.LogsBloqueioProcessamento;

/// <summary>
/// The log of the processings that were blocked (IV_IB_LogBloqueioProcessamento), in the logged-in
/// company database.
/// </summary>
public class TodosOsLogBloqueioProcessamento : Repositorio<LogBloqueioProcessamento>, ITodosOsLogBloqueioProcessamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsLogBloqueioProcessamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public void Incluir(LogBloqueioProcessamento logBloqueioProcessamento) => Incluir(_empresaLogada.CompanyDb, logBloqueioProcessamento);

    /// <summary>
    /// Contains on the captured list becomes a membership test against ObjetoId, so several object
    /// ids are looked up in one query.
    /// </summary>
    public List<LogBloqueioProcessamento> ObterBloqueiosProcessamentosPorObjetosIds(List<string> objetosIds) =>
        ObterPor(_empresaLogada.CompanyDb, l => objetosIds.Contains(l.ObjetoId));
}
