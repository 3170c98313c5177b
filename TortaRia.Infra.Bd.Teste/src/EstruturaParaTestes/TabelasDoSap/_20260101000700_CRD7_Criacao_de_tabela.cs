/*
 * Creates the CRD7 test table with FluentMigrator and drops it on rollback. Both directions check
 * whether the table exists first, so each one does nothing when its work is already done.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator applies migrations in ascending version order, and the default transaction
/// behaviour leaves wrapping to the runner's settings.
/// </summary>
[Migration(20260101000700, TransactionBehavior.Default)]
public class _20260101000700_CRD7_Criacao_de_tabela : Migration
{
    /// <summary>
    /// Up and Down share this name, so they check and change the same table.
    /// </summary>
    private readonly string _nomeDaTabela = "CRD7";

    public _20260101000700_CRD7_Criacao_de_tabela() { }

    public override void Up()
    {
        // An existing CRD7 is left as it is, even if its columns differ from those below.
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        // CardCode, Address and the one-character AddrType together form a composite primary key,
        // so there is one row for each combination; every other column is nullable.
        Create.Table(_nomeDaTabela)
            .WithColumn("CardCode").AsString(25).PrimaryKey()
            .WithColumn("Address").AsString(50).PrimaryKey()
            .WithColumn("TaxId0").AsString(100).Nullable()
            .WithColumn("TaxId1").AsString(100).Nullable()
            .WithColumn("TaxId2").AsString(100).Nullable()
            .WithColumn("TaxId3").AsString(100).Nullable()
            .WithColumn("TaxId4").AsString(100).Nullable()
            .WithColumn("TaxId5").AsString(100).Nullable()
            .WithColumn("TaxId6").AsString(100).Nullable()
            .WithColumn("TaxId7").AsString(100).Nullable()
            .WithColumn("TaxId8").AsString(100).Nullable()
            .WithColumn("TaxId9").AsString(100).Nullable()
            .WithColumn("CNAEId").AsInt32().Nullable()
            .WithColumn("TaxId10").AsString(100).Nullable()
            .WithColumn("TaxId11").AsString(100).Nullable()
            .WithColumn("AddrType").AsString(1).PrimaryKey()
            .WithColumn("ECCNo").AsString(40).Nullable()
            .WithColumn("CERegNo").AsString(40).Nullable()
            .WithColumn("CERange").AsString(60).Nullable()
            .WithColumn("CEDivis").AsString(60).Nullable()
            .WithColumn("CEComRate").AsString(60).Nullable()
            .WithColumn("LogInstanc").AsInt32().Nullable()
            .WithColumn("SefazDate").AsDateTime().Nullable()
            .WithColumn("TaxId12").AsString(50).Nullable()
            .WithColumn("TaxId13").AsString(100).Nullable();
    }

    public override void Down()
    {
        // Rolling back when the table is already gone does nothing; otherwise the table and all
        // its rows are deleted.
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        Delete.Table(_nomeDaTabela);
    }
}
