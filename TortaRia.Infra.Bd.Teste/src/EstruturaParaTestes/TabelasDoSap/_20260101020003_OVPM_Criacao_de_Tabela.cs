/*
 * Creates the OVPM table for the tests with DocEntry as its only key and every other column
 * nullable. A test row therefore needs only DocEntry plus the columns the test reads. Up does
 * nothing when a table with that name already exists and leaves its columns as they are. Down
 * drops the table without checking.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The outgoing payments, with the columns that the payables mappings and queries read (BoeAbs: the
/// bill of exchange that View_ParcelaBaixadaDoSap joins).
/// </summary>
[Migration(20260101020003)]
public class _20260101020003_OVPM_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabela = "OVPM";

    public override void Up()
    {
        // Only the table's presence is tested, not its columns, so an existing OVPM without BoeAbs
        // stays without it.
        if (Schema.Table(NomeDaTabela).Exists()) return;

        // DocEntry is a primary key without Identity, so every insert must supply it. The
        // decimal(19, 6) amounts hold up to 13 digits before the point and 6 after, as in
        // 1234567890123.123456.
        Create.Table(NomeDaTabela)
            .WithColumn("DocEntry").AsInt32().PrimaryKey()
            .WithColumn("DocNum").AsInt32().Nullable()
            .WithColumn("DocType").AsString(1).Nullable()
            .WithColumn("Canceled").AsString(1).Nullable()
            .WithColumn("ObjType").AsString(20).Nullable()
            .WithColumn("DocDate").AsDateTime().Nullable()
            .WithColumn("DocDueDate").AsDateTime().Nullable()
            .WithColumn("TaxDate").AsDateTime().Nullable()
            .WithColumn("CardCode").AsString(15).Nullable()
            .WithColumn("CardName").AsString(100).Nullable()
            .WithColumn("Address").AsString(254).Nullable()
            .WithColumn("BPLId").AsInt32().Nullable()
            .WithColumn("BPLName").AsString(100).Nullable()
            .WithColumn("CashAcct").AsString(15).Nullable()
            .WithColumn("CashSum").AsDecimal(19, 6).Nullable()
            .WithColumn("DocTotal").AsDecimal(19, 6).Nullable()
            .WithColumn("DocCurr").AsString(3).Nullable()
            .WithColumn("DocRate").AsDecimal(19, 6).Nullable()
            .WithColumn("PrjCode").AsString(20).Nullable()
            .WithColumn("TransId").AsInt32().Nullable()
            .WithColumn("JrnlMemo").AsString(50).Nullable()
            .WithColumn("AtcEntry").AsInt32().Nullable()
            .WithColumn("BoeAbs").AsInt32().Nullable();
    }

    public override void Down()
    {
        // There is no existence check here, unlike Up.
        Delete.Table(NomeDaTabela);
    }
}
