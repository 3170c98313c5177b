/*
 * Defines a FluentMigrator migration that makes sure the prefixed ReturnOfBank table exists with a
 * fixed set of columns. When the table is already there, Up adds each column through a helper that
 * is called once per column. When the table is absent, Up creates it in a single statement with
 * the same column definitions. Down drops the table only if it exists. The two branches of Up list
 * the same columns, so they have to be edited together.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


/// <summary>
/// The number is the migration version; FluentMigrator applies migrations in ascending version
/// order and records each applied version so it is not run again.
/// </summary>
[Migration(20260115144501, "Criação da tabela IV_IB_ReturnBank")]
public class _20260115144501_Criacao_da_Tabela_ReturnOfBank : Migration
{
    /// <summary>
    /// Computed once per instance and shared by Up and Down, so both always target the same
    /// prefixed table name.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnOfBank");

    public override void Up()
    {
        // Branching on existence lets Up run against a database where the table was already
        // created, instead of failing on a duplicate CREATE TABLE.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // The null-conditional chaining means that whenever the helper returns null, no column
            // definition is chained for that name.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Status")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContractBank")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?.AsString(100).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TotalDebitBank")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DebitBankManual")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TotalDebitBankManual")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "EnableCenterCost")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OcrCode")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OcrCode2")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OcrCode3")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OcrCode4")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OcrCode5")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NotAccountExpense")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NotAddJournalEntryWithoutValue")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ReturnDateFile")?.AsDateTime().Nullable();
            // This column holds processing error text, so it gets a much larger length (4000) than
            // the other string columns (10 or 100).
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ErroProcessamento")?.AsString(4000).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NrTentativaProcessamento")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "UsuarioProcesso")?.AsString(100).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DataProcesso")?.AsDateTime().Nullable();

        }
        else
        {
            // Each column and option here matches the per-column calls above; a column added in
            // only one branch would exist only in databases that took that path.
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                .WithColumn("Status").AsInt32().Nullable()
                .WithColumn("ContractBank").AsInt32().Nullable()
                .WithColumn("Description").AsString(100).Nullable()
                .WithColumn("TotalDebitBank").AsDecimal().Nullable()
                .WithColumn("DebitBankManual").AsBoolean().Nullable()
                .WithColumn("TotalDebitBankManual").AsDecimal().Nullable()
                .WithColumn("EnableCenterCost").AsBoolean().Nullable()
                .WithColumn("OcrCode").AsString(10).Nullable()
                .WithColumn("OcrCode2").AsString(10).Nullable()
                .WithColumn("OcrCode3").AsString(10).Nullable()
                .WithColumn("OcrCode4").AsString(10).Nullable()
                .WithColumn("OcrCode5").AsString(10).Nullable()
                .WithColumn("NotAccountExpense").AsBoolean().Nullable()
                .WithColumn("NotAddJournalEntryWithoutValue").AsBoolean().Nullable()
                .WithColumn("ReturnDateFile").AsDateTime().Nullable()
                .WithColumn("ErroProcessamento").AsString(4000).Nullable()
                .WithColumn("NrTentativaProcessamento").AsInt32().Nullable()
                .WithColumn("UsuarioProcesso").AsString(100).Nullable()
                .WithColumn("DataProcesso").AsDateTime().Nullable()
                ;
        }
    }

    /// <summary>
    /// Down drops the whole table, including any columns it held before this migration ran.
    /// </summary>
    public override void Down()
    {
        // The existence check keeps rollback from failing when the table is already gone.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
