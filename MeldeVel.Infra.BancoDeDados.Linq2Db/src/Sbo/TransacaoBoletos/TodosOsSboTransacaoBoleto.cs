/*
 * Reads SAP bill-of-exchange transactions by id from the logged-in company's database, adding no
 * fluent mapping of its own.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TransacaoBoletos;

/// <summary>
/// The bill-of-exchange transactions of SAP (OBOT), in the logged-in company database.
/// </summary>
public class TodosOsSboTransacaoBoleto : Repositorio<SboTransacaoBoleto>, ITodosOsSboTransacaoBoleto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboTransacaoBoleto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Filters on TransacaoId in the logged-in company's database; callers cannot choose another
    /// database.
    /// </summary>
    public SboTransacaoBoleto ObterPor(int transacaoId) => ObterSimplesPor(_empresaLogada.CompanyDb, t => t.TransacaoId == transacaoId);
}
