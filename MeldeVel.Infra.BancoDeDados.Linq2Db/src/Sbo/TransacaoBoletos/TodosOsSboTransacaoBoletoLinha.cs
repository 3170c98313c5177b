/*
 * Reads lines of SAP bill-of-exchange transactions by bill number from the logged-in company's
 * database, adding no fluent mapping of its own.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TransacaoBoletos;

/// <summary>
/// The lines of the bill-of-exchange transactions of SAP (BOT1), in the logged-in company database.
/// </summary>
public class TodosOsSboTransacaoBoletoLinha : Repositorio<SboTransacaoBoletoLinha>, ITodosOsSboTransacaoBoletoLinha
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboTransacaoBoletoLinha(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Matches on NumeroBoleto, not on a transaction id, and returns the single line
    /// ObterSimplesPor finds in the logged-in company's database.
    /// </summary>
    public SboTransacaoBoletoLinha ObterPor(int numeroBoleto) => ObterSimplesPor(_empresaLogada.CompanyDb, l => l.NumeroBoleto == numeroBoleto);
}
