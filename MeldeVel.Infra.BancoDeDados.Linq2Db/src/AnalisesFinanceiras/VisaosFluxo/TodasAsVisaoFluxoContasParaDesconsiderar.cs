/*
 * Keeps the accounts to leave out of a flow view as VisaoFluxoContasParaDesconsiderar rows linked
 * by VisaoFluxoId, in the logged company's database. Unlike the category and cash account
 * repositories, ObterPor uses the base ObterPor with a predicate instead of an explicit Executar
 * query. Incluir also goes through the base IncluirBook rather than Incluir.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

public class TodasAsVisaoFluxoContasParaDesconsiderar : Repositorio<VisaoFluxoContasParaDesconsiderar>, ITodasAsVisaoFluxoContasParaDesconsiderar
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsVisaoFluxoContasParaDesconsiderar(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Atualizar, Incluir and Remover all convert the list to an array first, so a null list throws
    /// before any database call.
    /// </summary>
    public void Atualizar(List<VisaoFluxoContasParaDesconsiderar> contasParaDesconsiderar)
    {
        Atualizar(_empresaLogada.CompanyDb, contasParaDesconsiderar.ToArray());
    }

    public void Incluir(List<VisaoFluxoContasParaDesconsiderar> contasParaDesconsiderar)
    {
        IncluirBook(_empresaLogada.CompanyDb, contasParaDesconsiderar.ToArray());
    }

    public List<VisaoFluxoContasParaDesconsiderar> ObterPor(int visaoFluxoId)
    {
        return ObterPor(_empresaLogada.CompanyDb, c => c.VisaoFluxoId == visaoFluxoId);
    }

    public void Remover(List<VisaoFluxoContasParaDesconsiderar> contasParaDesconsiderar)
    {
        Remover(_empresaLogada.CompanyDb, contasParaDesconsiderar.ToArray());
    }
}
