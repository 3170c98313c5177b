using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Users attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodosOsVisaoFluxoUsuario : Repositorio<VisaoFluxoUsuario>, ITodosOsVisaoFluxoUsuario
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVisaoFluxoUsuario(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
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
    public List<VisaoFluxoUsuario> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoUsuario>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoUsuario> usuarios)
    {
        Incluir(_empresaLogada.CompanyDb, usuarios.ToArray());
    }

    public void Atualizar(List<VisaoFluxoUsuario> usuarios)
    {
        Atualizar(_empresaLogada.CompanyDb, usuarios.ToArray());
    }

    public void Remover(List<VisaoFluxoUsuario> usuarios)
    {
        Remover(_empresaLogada.CompanyDb, usuarios.ToArray());
    }
}
