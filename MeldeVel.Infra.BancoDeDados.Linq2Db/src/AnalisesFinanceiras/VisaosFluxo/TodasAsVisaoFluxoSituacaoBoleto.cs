using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// Slip situations attached to a cash-flow view and linked to it by VisaoFluxoId, in the logged-in
/// company database.
/// </summary>
public class TodasAsVisaoFluxoSituacaoBoleto : Repositorio<VisaoFluxoSituacaoBoleto>, ITodasAsVisaoFluxoSituacaoBoleto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsVisaoFluxoSituacaoBoleto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(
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
    public List<VisaoFluxoSituacaoBoleto> ObterPor(int visaoFluxoId)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            var query = ObterTabela<VisaoFluxoSituacaoBoleto>(db)
                .Where(x => x.VisaoFluxoId == visaoFluxoId);
            return query.ToList();
        });
    }

    public void Incluir(List<VisaoFluxoSituacaoBoleto> situacoesBoleto)
    {
        Incluir(_empresaLogada.CompanyDb, situacoesBoleto.ToArray());
    }

    public void Atualizar(List<VisaoFluxoSituacaoBoleto> situacoesBoleto)
    {
        Atualizar(_empresaLogada.CompanyDb, situacoesBoleto.ToArray());
    }

    public void Remover(List<VisaoFluxoSituacaoBoleto> situacoesBoleto)
    {
        Remover(_empresaLogada.CompanyDb, situacoesBoleto.ToArray());
    }
}
