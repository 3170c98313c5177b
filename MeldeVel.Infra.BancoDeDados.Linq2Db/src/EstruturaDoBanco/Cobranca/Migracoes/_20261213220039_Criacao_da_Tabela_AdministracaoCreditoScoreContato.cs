/*
 * Builds the AdministracaoCreditoScoreContato table under the billing prefix and drops it on
 * rollback. Both Up and Down first check whether the table exists, so either one can be repeated
 * without error.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the credit-score contact table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220039, "Criação da tabela IV_IB_AdministracaoCreditoScoreContato")]
public class _20261213220039_Criacao_da_Tabela_AdministracaoCreditoScoreContato : Migration
{
    /// <summary>
    /// The name is resolved once and shared by Up and Down.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreContato");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("Telefone").AsString(254).Nullable()
            .WithColumn("TipoContato").AsInt32().Nullable()
            .WithColumn("Relacao").AsString(254).Nullable()
            .WithColumn("NaoPertube").AsBoolean().Nullable()
            .WithColumn("UltimoContato").AsString(254).Nullable()
            .WithColumn("WhatsApp").AsBoolean().Nullable()
            .WithColumn("Email").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
