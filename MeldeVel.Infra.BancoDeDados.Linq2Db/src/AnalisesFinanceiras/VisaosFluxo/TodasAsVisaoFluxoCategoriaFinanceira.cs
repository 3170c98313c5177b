/*
 * Keeps the financial categories attached to a flow view as VisaoFluxoCategoriaFinanceira rows in
 * the logged company's database, each pointing to its view through VisaoFluxoId. ObterPor loads
 * all rows of one view. The Incluir, Atualizar and Remover overloads take a whole list and pass it
 * as an array to the matching Repositorio base method in a single call.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

public class TodasAsVisaoFluxoCategoriaFinanceira : Repositorio<VisaoFluxoCategoriaFinanceira>, ITodasAsVisaoFluxoCategoriaFinanceira
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsVisaoFluxoCategoriaFinanceira(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// A view with no categories yields an empty list rather than null, because the query result is
    /// materialized with ToList.
    /// </summary>
    public List<VisaoFluxoCategoriaFinanceira> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoCategoriaFinanceira>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoCategoriaFinanceira> categorias)
    {
        Incluir(_empresaLogada.CompanyDb, categorias.ToArray());
    }

    public void Atualizar(List<VisaoFluxoCategoriaFinanceira> categorias)
    {
        Atualizar(_empresaLogada.CompanyDb, categorias.ToArray());
    }

    public void Remover(List<VisaoFluxoCategoriaFinanceira> categorias)
    {
        Remover(_empresaLogada.CompanyDb, categorias.ToArray());
    }
}
