/*
 * Reads, adds and deletes the history entries of processed bank statements in the logged company's
 * database, selecting them by ExtratoId.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos;

/// <summary>
/// The history of each processed statement (IV_IB_ExtratoProcessamentoHistorico), linked by ExtratoId, in the company database.
/// </summary>
public class TodosOsExtratoProcessamentoHistorico : Repositorio<ExtratoProcessamentoHistorico>, ITodosOsProcessamentoExtratoHistorico
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoProcessamentoHistorico(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only filtro.ExtratoId narrows the result.
    /// </summary>
    public List<ExtratoProcessamentoHistorico> ObterPor(FiltraExtratoProcessamentoHistorico filtro) =>
        ObterPor(_empresaLogada.CompanyDb, h => h.ExtratoId == filtro.ExtratoId);

    /// <summary>
    /// The list is handed to the base Incluir as one array.
    /// </summary>
    public void Incluir(List<ExtratoProcessamentoHistorico> extratoProcessamentoHistorico) => Incluir(_empresaLogada.CompanyDb, extratoProcessamentoHistorico.ToArray());

    /// <summary>
    /// Deletes all history entries of one statement, matched by ExtratoId, without loading them; a
    /// statement with no history deletes nothing.
    /// </summary>
    public void Remover(int CodigoExtrato) => Remover(_empresaLogada.CompanyDb, h => h.ExtratoId == CodigoExtrato);
}
