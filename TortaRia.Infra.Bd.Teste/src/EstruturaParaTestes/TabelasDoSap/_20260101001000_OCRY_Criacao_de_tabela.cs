/*
 * Creates the OCRY table when migrating up and drops it when migrating down. Either step is
 * skipped if the table is already present or already absent, so running it again does not raise an
 * error.
 */
using FluentMigrator;
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator applies migrations in ascending version order, so this number runs this migration
/// after the OCNT one.
/// </summary>
[Migration(20260101001000)]
public class _20260101001000_OCRY_Criacao_de_tabela : Migration
{
    private readonly string _nomeDaTabela = "OCRY";
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            return;
        }
        // Code is the only column that must hold a value. No primary key or unique constraint is
        // declared, so the schema itself accepts repeated Code values.
        Create.Table(_nomeDaTabela)
            .WithColumn("Code").AsString(3).NotNullable()
            .WithColumn("Name").AsString(100).Nullable()
            .WithColumn("AddrFormat").AsInt16().Nullable()
            .WithColumn("UserSign").AsInt16().Nullable()
            .WithColumn("IsEC").AsString(1).Nullable()
            .WithColumn("ReportCode").AsString(3).Nullable()
            .WithColumn("TaxIdDigts").AsInt16().Nullable()
            .WithColumn("BnkCodDgts").AsInt32().Nullable()
            .WithColumn("BnkBchDgts").AsInt32().Nullable()
            .WithColumn("BnkActDgts").AsInt32().Nullable()
            .WithColumn("BnkCtKDgts").AsInt32().Nullable()
            .WithColumn("ValDomAcct").AsString(3).Nullable()
            .WithColumn("ValIban").AsString(1).Nullable()
            .WithColumn("IsBlackLst").AsString(1).Nullable()
            .WithColumn("UICCode").AsString(3).Nullable()
            .WithColumn("CntCodNum").AsString(4).Nullable()
            .WithColumn("Siscomex").AsString(3).Nullable()
            ;
    }//Up
    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
        {
            return;
        }
        Delete.Table(_nomeDaTabela);

    }//Down
}
