using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Slip statuses attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodosOsVisaoFluxoStatusBoleto : Repositorio<VisaoFluxoStatusBoleto>, ITodosOsVisaoFluxoStatusBoleto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVisaoFluxoStatusBoleto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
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
    public List<VisaoFluxoStatusBoleto> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoStatusBoleto>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoStatusBoleto> statusBoletos)
    {
        Incluir(_empresaLogada.CompanyDb, statusBoletos.ToArray());
    }

    public void Atualizar(List<VisaoFluxoStatusBoleto> statusBoletos)
    {
        Atualizar(_empresaLogada.CompanyDb, statusBoletos.ToArray());
    }

    public void Remover(List<VisaoFluxoStatusBoleto> statusBoletos)
    {
        Remover(_empresaLogada.CompanyDb, statusBoletos.ToArray());
    }
}
