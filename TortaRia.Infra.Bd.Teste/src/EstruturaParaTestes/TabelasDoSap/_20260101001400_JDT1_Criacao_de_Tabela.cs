/*
 * Defines a FluentMigrator migration that creates the JDT1 test table with sixteen columns on Up
 * and drops it on Down. The runner orders it by the version in the attribute, so it runs just
 * before the OJDT migration. Both directions check whether the table exists first, so running
 * either one again does nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101001400)]
public class _20260101001400_JDT1_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string _nomeDaTabelaDoSap = "JDT1";

    public override void Up()
    {
        // An existing JDT1 is kept as it is, and its columns are not compared or altered.
        if (Schema.Table(_nomeDaTabelaDoSap).Exists()) return;

        // Only TransId and Line_ID reject nulls, and no primary key or index is declared.
        Create.Table(_nomeDaTabelaDoSap)
            .WithColumn("CreatedBy").AsInt32().Nullable()
            .WithColumn("TransType").AsString(20).Nullable()
            .WithColumn("ShortName").AsString(15).Nullable()
            .WithColumn("RefDate").AsDateTime().Nullable()
            .WithColumn("DueDate").AsDateTime().Nullable()
            .WithColumn("SourceLine").AsInt16().Nullable()
            .WithColumn("Credit").AsDouble().Nullable()
            .WithColumn("Debit").AsDouble().Nullable()
            .WithColumn("BalDueCred").AsDouble().Nullable()
            .WithColumn("BalDueDeb").AsDouble().Nullable()
            .WithColumn("BPLId").AsInt32().Nullable()
            .WithColumn("BaseRef").AsString(11).Nullable()
            .WithColumn("BPLName").AsString(100).Nullable()
            .WithColumn("TransId").AsInt32().NotNullable()
            .WithColumn("Line_ID").AsInt32().NotNullable()
            .WithColumn("Project").AsString(100).Nullable();

    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabelaDoSap).Exists()) return;

        Delete.Table(_nomeDaTabelaDoSap);
    }
}
