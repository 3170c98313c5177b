/*
 * Stores and reads migrated-slip records in the add-on database. ObterPor returns the rows for a
 * list of slip ids, and Incluir inserts one record. Both use the database name from
 * IBancoDeDadosAddon at call time.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao;

/// <summary>
/// The slips migrated from another system (IV_IB_BoletoMigracao), in the add-on database.
/// </summary>
public class TodosOsBoletoMigracao : Repositorio<BoletoMigracao>, ITodosOsBoletoMigracao
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsBoletoMigracao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping for BoletoMigracao here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Slip ids that have no record are simply absent from the result.
    /// </summary>
    public List<BoletoMigracao> ObterPor(List<int> boletoIds) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, b => boletoIds.Contains(b.BoletoId));

    public void Incluir(BoletoMigracao boletoMigracao) => Incluir(_bancoDeDadosAddon.BancoDeDados, boletoMigracao);
}
