using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Branches attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodasAsVisaoFluxoFilial : Repositorio<VisaoFluxoFilial>, ITodasAsVisaoFluxoFilial
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsVisaoFluxoFilial(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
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
    public List<VisaoFluxoFilial> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoFilial>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoFilial> filiais)
    {
        Incluir(_empresaLogada.CompanyDb, filiais.ToArray());
    }

    public void Atualizar(List<VisaoFluxoFilial> filiais)
    {
        Atualizar(_empresaLogada.CompanyDb, filiais.ToArray());
    }

    public void Remover(List<VisaoFluxoFilial> filiais)
    {
        Remover(_empresaLogada.CompanyDb, filiais.ToArray());
    }
}
