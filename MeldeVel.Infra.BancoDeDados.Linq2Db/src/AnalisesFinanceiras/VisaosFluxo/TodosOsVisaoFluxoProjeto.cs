using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Projects attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodosOsVisaoFluxoProjeto : Repositorio<VisaoFluxoProjeto>, ITodosOsVisaoFluxoProjeto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVisaoFluxoProjeto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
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
    public List<VisaoFluxoProjeto> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoProjeto>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoProjeto> projetos)
    {
        Incluir(_empresaLogada.CompanyDb, projetos.ToArray());
    }

    public void Atualizar(List<VisaoFluxoProjeto> projetos)
    {
        Atualizar(_empresaLogada.CompanyDb, projetos.ToArray());
    }

    public void Remover(List<VisaoFluxoProjeto> projetos)
    {
        Remover(_empresaLogada.CompanyDb, projetos.ToArray());
    }
}
