using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Flow items attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodosOsVisaoFluxoItemFluxo : Repositorio<VisaoFluxoItemFluxo>, ITodosOsVisaoFluxoItemFluxo
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVisaoFluxoItemFluxo(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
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
    public List<VisaoFluxoItemFluxo> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoItemFluxo>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoItemFluxo> itemsFluxo)
    {
        Incluir(_empresaLogada.CompanyDb, itemsFluxo.ToArray());
    }

    public void Atualizar(List<VisaoFluxoItemFluxo> itemsFluxo)
    {
        Atualizar(_empresaLogada.CompanyDb, itemsFluxo.ToArray());
    }

    public void Remover(List<VisaoFluxoItemFluxo> itemsFluxo)
    {
        Remover(_empresaLogada.CompanyDb, itemsFluxo.ToArray());
    }
}
