/*
 * Creates an OCHH table whose columns hold check, bank, card and receipt fields, keyed by
 * CheckKey, and drops it on rollback; each direction returns early when the table's presence
 * already matches its goal.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101010100)]
public class _20260101010100_OCHH_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OCHH";

    public override void Up()
    {
        // An existing table makes Up a no-op, without checking that its columns match these.
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        // Every column but CheckKey is nullable, so a row can be inserted with only the key;
        // CheckSum is decimal(19,6), which holds up to 13 integer digits and 6 decimal places, and
        // UserID is a 16-bit integer.
        Create.Table(_nomeDaTabela)
            .WithColumn("CheckKey").AsInt32().PrimaryKey()
            .WithColumn("CheckNum").AsInt32().Nullable()
            .WithColumn("BankCountr").AsString(3).Nullable()
            .WithColumn("BankCode").AsString(15).Nullable()
            .WithColumn("Branch").AsString(50).Nullable()
            .WithColumn("AcctNum").AsString(50).Nullable()
            .WithColumn("CashCheck").AsString(15).Nullable()
            .WithColumn("CheckDate").AsDateTime().Nullable()
            .WithColumn("Details").AsString(100).Nullable()
            .WithColumn("CardCode").AsString(15).Nullable()
            .WithColumn("CardName").AsString(100).Nullable()
            .WithColumn("RcptDate").AsDateTime().Nullable()
            .WithColumn("RcptNum").AsInt32().Nullable()
            .WithColumn("CheckSum").AsDecimal(19, 6).Nullable()
            .WithColumn("Canceled").AsString(1).Nullable()
            .WithColumn("Converted").AsString(1).Nullable()
            .WithColumn("DpstAbs").AsInt32().Nullable()
            .WithColumn("Currency").AsString(3).Nullable()
            .WithColumn("UserID").AsInt16().Nullable();
    }

    public override void Down()
    {
        // Since Up skips creation when the table already exists, Down still drops such a table
        // that Up did not create.
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        Delete.Table(_nomeDaTabela);
    }
}
