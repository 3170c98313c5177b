/*
 * Builds the AdministracaoCreditoScoreDebito table under the billing prefix, with one row per debt
 * linked by ScoreCodigo, and drops it on rollback. Both directions check whether the table exists
 * first, so reruns do nothing.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the credit-score debt table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220040, "Criação da tabela IV_IB_AdministracaoCreditoScoreDebito")]
public class _20261213220040_Criacao_da_Tabela_AdministracaoCreditoScoreDebito : Migration
{
    /// <summary>
    /// The name is computed once per instance, so Up and Down agree on it.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreDebito");

    public override void Up()
    {
        // If the table already exists, Up returns and does not compare or alter its columns.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("Contrato").AsString(254).Nullable()
            .WithColumn("TipoDebito").AsString(254).Nullable()
            .WithColumn("Valor").AsDecimal(19, 6).Nullable()
            .WithColumn("DataInclusao").AsDateTime().Nullable()
            .WithColumn("DataVencimento").AsDateTime().Nullable()
            .WithColumn("Uf").AsString(254).Nullable()
            .WithColumn("Cidade").AsString(254).Nullable()
            .WithColumn("Credor").AsString(254).Nullable();
    }

    public override void Down()
    {
        // The drop runs only when the table exists, so a second rollback does not fail.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
