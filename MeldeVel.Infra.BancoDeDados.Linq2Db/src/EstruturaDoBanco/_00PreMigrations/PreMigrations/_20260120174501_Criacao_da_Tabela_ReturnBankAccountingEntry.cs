/*
 * FluentMigrator migration for the prefixed ReturnBankAccountingEntry table, which has an identity
 * integer key plus nullable integer, decimal and datetime2 columns. Up creates the whole table
 * when it is absent. When the table exists, Up asks the helper for each column in turn and defines
 * only those it hands back, and no data is inserted. Down drops the table if present.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260120174501, "Criação da tabela IV_IB_ReturnBankAccountingEntry")]
public class _20260120174501_Criacao_da_Tabela_ReturnBankAccountingEntry : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnBankAccountingEntry");
    public override void Up()
    {
        var tabelaExiste = Schema.Table(_nomeDaTabela).Exists();

        if (tabelaExiste)
        {
            // Identity lets the database generate ID, so inserts leave this column out; a null
            // result from the helper skips the definition.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ReturnOfBank")?.AsInt32().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "LcmDocEntry")?.AsInt32().Nullable();

            // AsDecimal without arguments takes FluentMigrator's default precision and scale, so
            // LcmDebit and LcmCredit share that range.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "LcmDebit")?.AsDecimal().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "LcmCredit")?.AsDecimal().Nullable();
            
            // DataLancamento is the only date column and may be null, like every column except ID.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DataLancamento")?.AsDateTime2().Nullable();
        }
        else
        {
            // The new-table branch declares the same columns and types as the branch above, so
            // both paths end with the same schema.
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable()
                .WithColumn("ReturnOfBank").AsInt32().Nullable()
                .WithColumn("LcmDocEntry").AsInt32().Nullable()
                .WithColumn("LcmDebit").AsDecimal().Nullable()
                .WithColumn("LcmCredit").AsDecimal().Nullable()
                .WithColumn("DataLancamento").AsDateTime2().Nullable();
        }
    }

    public override void Down()
    {
        // Down drops the whole table, including rows that were there before Up ran.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
