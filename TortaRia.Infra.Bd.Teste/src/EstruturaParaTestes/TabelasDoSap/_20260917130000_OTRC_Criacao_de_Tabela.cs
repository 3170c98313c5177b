/*
 * Creates the OTRC transaction-code table for the test database when it is absent, and drops it on
 * rollback only when it is present. Up and Down each check the live schema first, so running
 * either one twice does nothing instead of failing. FluentMigrator applies migrations in ascending
 * version order, so this one runs after the RCT1 migration.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;


/// <summary>
/// The description string is recorded with the version in the migration history.
/// </summary>
[Migration(20260917130000, "Criação da Tabela OTRC")]
public class _20260917130000_OTRC_Criacao_de_Tabela : Migration
{
    /// <summary>
    /// Up and Down both read this field, so the existence checks, the creation and the deletion all
    /// target the same table name.
    /// </summary>
    private readonly string _nomeDaTabela = "OTRC";

    /// <summary>
    /// Columns sized 1 hold a single character each, and the three default-account columns allow 15
    /// characters.
    /// </summary>
    public override void Up()
    {
        // When the table already exists, its columns and rows are left untouched, even if they
        // differ from the definition below.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // TrnsCode is the primary key, so each transaction code can appear only once.
        Create.Table(_nomeDaTabela)
            .WithColumn("TrnsCode").AsString(8).PrimaryKey()
            .WithColumn("TrnsCodDsc").AsString(254).Nullable()
            // The other columns of SAP's transaction codes, which the tests' rows fill.
            .WithColumn("AbsEntry").AsInt32().Nullable()
            .WithColumn("TrnsCodTyp").AsString(1).Nullable()
            .WithColumn("IsCntraTrns").AsString(1).Nullable()
            .WithColumn("ProdType").AsString(1).Nullable()
            .WithColumn("IsNtrInv").AsString(1).Nullable()
            .WithColumn("IsCrcUsd").AsString(1).Nullable()
            .WithColumn("IsRnRpt").AsString(1).Nullable()
            .WithColumn("IsEnblUp").AsString(1).Nullable()
            .WithColumn("IsEnblDwn").AsString(1).Nullable()
            .WithColumn("DnPrmtAlw").AsString(1).Nullable()
            .WithColumn("TaxAjAet").AsString(1).Nullable()
            .WithColumn("IsVtAcc").AsString(1).Nullable()
            .WithColumn("IsSytm").AsString(1).Nullable()
            .WithColumn("IsAGprn").AsString(1).Nullable()
            .WithColumn("LineMet").AsString(1).Nullable()
            .WithColumn("IsBlnc").AsString(1).Nullable()
            .WithColumn("DfltActCr").AsString(15).Nullable()
            .WithColumn("DfltActDb").AsString(15).Nullable()
            .WithColumn("DfltActGrp").AsString(15).Nullable()
            .WithColumn("IsObsol").AsString(1).Nullable()
            .WithColumn("UoMGroup").AsInt32().Nullable()
            .WithColumn("BatchNum").AsInt32().Nullable()
            .WithColumn("TrnsCodP").AsString(8).Nullable()
            .WithColumn("TrnsCodS").AsString(8).Nullable()
            .WithColumn("TSForAcc").AsString(8).Nullable()
            .WithColumn("VatRltUP").AsInt32().Nullable()
            .WithColumn("VatRltDn").AsInt32().Nullable()
            .WithColumn("IsDigSgn").AsString(1).Nullable()
            .WithColumn("SupOnly").AsString(1).Nullable()
            .WithColumn("UsrSign").AsInt32().Nullable()
            .WithColumn("CreateDate").AsDateTime().Nullable()
            .WithColumn("UpdateDate").AsDateTime().Nullable()
            .WithColumn("CreateTime").AsInt32().Nullable()
            .WithColumn("UpdateTime").AsInt32().Nullable();
    }

    public override void Down()
    {
        // Without this check, rolling back on a database that lacks OTRC would raise an error from
        // the delete.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Dropping the table also discards every row that was inserted into it.
        Delete.Table(_nomeDaTabela);
    }
}
