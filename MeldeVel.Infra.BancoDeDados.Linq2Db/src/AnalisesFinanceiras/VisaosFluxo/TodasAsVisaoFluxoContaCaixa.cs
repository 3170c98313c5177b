/*
 * Keeps the cash accounts attached to a flow view as VisaoFluxoContaCaixa rows linked by
 * VisaoFluxoId, in the logged company's database. It follows the same pattern as the category
 * repository: ObterPor filters by view inside Executar and materializes the rows. The list-based
 * Incluir, Atualizar and Remover hand the whole list to the base class as an array.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

public class TodasAsVisaoFluxoContaCaixa : Repositorio<VisaoFluxoContaCaixa>, ITodasAsVisaoFluxoContaCaixa
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsVisaoFluxoContaCaixa(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<VisaoFluxoContaCaixa> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoContaCaixa>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    /// <summary>
    /// A null list throws before any database work, because ToArray is called on it first.
    /// </summary>
    public void Incluir(List<VisaoFluxoContaCaixa> contasCaixas)
    {
        Incluir(_empresaLogada.CompanyDb, contasCaixas.ToArray());
    }

    public void Atualizar(List<VisaoFluxoContaCaixa> contasCaixas)
    {
        Atualizar(_empresaLogada.CompanyDb, contasCaixas.ToArray());
    }

    public void Remover(List<VisaoFluxoContaCaixa> contasCaixas)
    {
        Remover(_empresaLogada.CompanyDb, contasCaixas.ToArray());
    }
}
