/*
 * Builds the AdministracaoCreditoScoreCadastro table under the billing prefix and drops it on
 * rollback, skipping either step when it is not needed. The table is keyed by an identity Codigo,
 * and every other column, whether text, date, integer or flag, accepts null.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the credit-score registration data table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220037, "Criação da tabela IV_IB_AdministracaoCreditoScoreCadastro")]
public class _20261213220037_Criacao_da_Tabela_AdministracaoCreditoScoreCadastro : Migration
{
    /// <summary>
    /// The prefixed name is resolved once and reused by Up and Down, so both always target the same
    /// table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreCadastro");

    public override void Up()
    {
        // An existing table makes Up a no-op, so a column added to the list below is not applied
        // to databases that already have the table.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("NomeFantasia").AsString(254).Nullable()
            .WithColumn("DataNascimento").AsDateTime().Nullable()
            .WithColumn("Idade").AsInt32().Nullable()
            .WithColumn("Sexo").AsString(254).Nullable()
            .WithColumn("ObitoProvavel").AsBoolean().Nullable()
            .WithColumn("Rg").AsString(254).Nullable()
            .WithColumn("UfRg").AsString(254).Nullable()
            .WithColumn("SituacaoCadastral").AsString(254).Nullable()
            .WithColumn("DataSituacaoCadastral").AsDateTime().Nullable()
            .WithColumn("PorteEmpresa").AsString(254).Nullable()
            .WithColumn("NaturezaJuridica").AsString(254).Nullable()
            .WithColumn("Site").AsString(254).Nullable()
            .WithColumn("QuantidadeFuncionarios").AsInt32().Nullable()
            .WithColumn("NomeMae").AsString(254).Nullable()
            .WithColumn("CpfMae").AsString(254).Nullable();
    }

    public override void Down()
    {
        // The drop runs only if the table exists, so a repeated rollback does not fail.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
