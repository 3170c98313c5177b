using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Groupings attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodosOsVisaoFluxoAgrupamento : Repositorio<VisaoFluxoAgrupamento>, ITodosOsVisaoFluxoAgrupamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVisaoFluxoAgrupamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns only the rows of the given view. An id with no rows yields an empty list.
    /// </summary>
    public List<VisaoFluxoAgrupamento> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoAgrupamento>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoAgrupamento> agrupamentos)
    {
        Incluir(_empresaLogada.CompanyDb, agrupamentos.ToArray());
    }

    public void Atualizar(List<VisaoFluxoAgrupamento> agrupamentos)
    {
        Atualizar(_empresaLogada.CompanyDb, agrupamentos.ToArray());
    }

    public void Remover(List<VisaoFluxoAgrupamento> agrupamentos)
    {
        Remover(_empresaLogada.CompanyDb, agrupamentos.ToArray());
    }
}
