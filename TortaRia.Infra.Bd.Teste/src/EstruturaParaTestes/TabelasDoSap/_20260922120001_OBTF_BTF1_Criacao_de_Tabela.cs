/*
 * Defines a versioned FluentMigrator migration that builds two tables: a header table keyed by
 * BatchNum and TransId, and a line table keyed by those two columns plus Line_ID. Up creates the
 * header table before the line table, and Down drops them in reverse order. Each creation step
 * first checks the schema and returns without change when a table of that name already exists. The
 * table names live in two fields shared by Up, Down and both creation methods.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The version number places this migration among the others the runner finds, and
/// TransactionBehavior.Default leaves transaction handling to the runner's default.
/// </summary>
[Migration(20260922120001, TransactionBehavior.Default)]
public class _20260922120001_OBTF_BTF1_Criacao_de_Tabela : Migration
{
    /// <summary>
    /// Names are kept in fields so that Up, Down and the existence checks all use the same
    /// spelling.
    /// </summary>
    private readonly string _nomeDaTabelaDoPreLancamento = "OBTF";
    private readonly string _nomeDaTabelaDaLinha = "BTF1";

    public override void Up()
    {
        // The header table comes first, and Down undoes the two steps in the opposite order.
        CriarTabelaDoPreLancamento();
        CriarTabelaDaLinha();
    }

    public override void Down()
    {
        // The line table is dropped before the header table, which reverses the order used in Up.
        Delete.Table(_nomeDaTabelaDaLinha);

        Delete.Table(_nomeDaTabelaDoPreLancamento);
    }

    private void CriarTabelaDoPreLancamento()
    {
        // If the table already exists, the method returns early and leaves its columns as they
        // are, even when they differ from the ones below.
        if (Schema.Table(_nomeDaTabelaDoPreLancamento).Exists())
            return;

        // Calling PrimaryKey on both BatchNum and TransId makes one composite key, so no pair can
        // repeat. Every other column is nullable, so a row needs only those two values.
        // Decimal(19, 6) keeps 6 places after the point and up to 13 digits before it, as in
        // 1234567890123.123456.
        Create.Table(_nomeDaTabelaDoPreLancamento)
            .WithColumn("BatchNum")
            .AsInt32()
            .PrimaryKey()
            .WithColumn("TransId")
            .AsInt32()
            .PrimaryKey()
            .WithColumn("ObjType")
            .AsInt32()
            .Nullable()
            .WithColumn("Number")
            .AsInt32()
            .Nullable()
            .WithColumn("TaxDate")
            .AsDateTime()
            .Nullable()
            .WithColumn("DueDate")
            .AsDateTime()
            .Nullable()
            .WithColumn("RefDate")
            .AsDateTime()
            .Nullable()
            .WithColumn("BaseRef")
            .AsString(100)
            .Nullable()
            .WithColumn("Ref1")
            .AsString(100)
            .Nullable()
            .WithColumn("Ref2")
            .AsString(100)
            .Nullable()
            .WithColumn("Ref3")
            .AsString(100)
            .Nullable()
            .WithColumn("Memo")
            .AsString(254)
            .Nullable()
            .WithColumn("TransType")
            .AsInt32()
            .Nullable()
            .WithColumn("CreatedBy")
            .AsInt32()
            .Nullable()
            .WithColumn("LocTotal")
            .AsDecimal(19, 6)
            .Nullable()
            .WithColumn("Project")
            .AsString(20)
            .Nullable()
            .WithColumn("OrignCurr")
            .AsString(3)
            .Nullable()
            .WithColumn("BtfStatus")
            .AsString(1)
            .Nullable()
            .WithColumn("DataSource")
            .AsString(1)
            .Nullable();
    }

    private void CriarTabelaDaLinha()
    {
        // This guard runs separately from the header check, so one table can be created while the
        // other is skipped.
        if (Schema.Table(_nomeDaTabelaDaLinha).Exists())
            return;

        Create.Table(_nomeDaTabelaDaLinha)
            .WithColumn("BatchNum")
            .AsInt32()
            .PrimaryKey()
            .WithColumn("TransId")
            .AsInt32()
            .PrimaryKey()
            .WithColumn("Line_ID")
            .AsInt32()
            .PrimaryKey()
            .WithColumn("ObjType")
            .AsInt32()
            .Nullable()
            .WithColumn("TransType")
            .AsInt32()
            .Nullable()
            .WithColumn("CreatedBy")
            .AsInt32()
            .Nullable()
            .WithColumn("Account")
            .AsString(15)
            .Nullable()
            .WithColumn("Debit")
            .AsDecimal(19, 6)
            .Nullable()
            .WithColumn("Credit")
            .AsDecimal(19, 6)
            .Nullable()
            .WithColumn("BalDueDeb")
            .AsDecimal(19, 6)
            .Nullable()
            .WithColumn("BalDueCred")
            .AsDecimal(19, 6)
            .Nullable()
            .WithColumn("TaxDate")
            .AsDateTime()
            .Nullable()
            .WithColumn("DueDate")
            .AsDateTime()
            .Nullable()
            .WithColumn("RefDate")
            .AsDateTime()
            .Nullable()
            .WithColumn("BaseRef")
            .AsString(100)
            .Nullable()
            .WithColumn("LineMemo")
            .AsString(254)
            .Nullable()
            .WithColumn("Project")
            .AsString(20)
            .Nullable()
            .WithColumn("BPLId")
            .AsInt32()
            .Nullable()
            .WithColumn("ProfitCode")
            .AsString(20)
            .Nullable()
            .WithColumn("OcrCode2")
            .AsString(20)
            .Nullable()
            .WithColumn("OcrCode3")
            .AsString(20)
            .Nullable()
            .WithColumn("OcrCode4")
            .AsString(20)
            .Nullable()
            .WithColumn("OcrCode5")
            .AsString(20)
            .Nullable()
            .WithColumn("ExtrMatch")
            .AsInt32()
            .Nullable()
            .WithColumn("ShortName")
            .AsString(50)
            .Nullable()
            .WithColumn("DebCred")
            .AsString(1)
            .Nullable()
            .WithColumn("ContraAct")
            .AsString(15)
            .Nullable()
            .WithColumn("SourceLine")
            .AsInt32()
            .Nullable()
            .WithColumn("Closed")
            .AsString(1)
            .Nullable()
            .WithColumn("LineType")
            .AsInt32()
            .Nullable()
            .WithColumn("Ref1")
            .AsString(100)
            .Nullable()
            .WithColumn("Ref2")
            .AsString(100)
            .Nullable()
            .WithColumn("Ref3Line")
            .AsString(100)
            .Nullable();
    }
}
