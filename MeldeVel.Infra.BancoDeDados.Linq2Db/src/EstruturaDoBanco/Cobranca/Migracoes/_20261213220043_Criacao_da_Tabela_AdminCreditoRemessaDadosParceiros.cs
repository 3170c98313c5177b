/*
 * Builds the AdminCreditoRemessaDadosParceiros table under the billing prefix, with one row per
 * remittance header, and drops it on rollback. Both Up and Down check whether the table exists
 * first, so either direction can run against a database in any state.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the partner-data remittance table of the credit administration on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220043, "Criação da tabela IV_IB_AdminCreditoRemessaDadosParceiros")]
public class _20261213220043_Criacao_da_Tabela_AdminCreditoRemessaDadosParceiros : Migration
{
    /// <summary>
    /// The name is resolved once per instance and reused by Up and Down.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdminCreditoRemessaDadosParceiros");

    public override void Up()
    {
        // An existing table makes Up a no-op.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("DataRemessa").AsDateTime().Nullable()
            .WithColumn("ConvenioId").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("Usuario").AsString(254).Nullable()
            .WithColumn("SequenciaRemessa").AsInt32().Nullable()
            .WithColumn("LayoutRemessa").AsString(254).Nullable()
            .WithColumn("TipoMovimentoId").AsInt32().Nullable();
    }

    public override void Down()
    {
        // The drop is skipped when the table is absent.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
