/*
 * Defines a FluentMigrator migration that creates the CRD1 table for the test database structure
 * and removes it on rollback. Up and Down each check whether the table exists first, so running
 * either one against a database already in that state does nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator applies migrations in ascending order of this version number and records it once
/// applied. Default leaves transaction handling to the runner's usual setting.
/// </summary>
[Migration(20260101000600, TransactionBehavior.Default)]
public class _20260101000600_CRD1_Criacao_de_tabela : Migration {

    /// <summary>
    /// Shared by Up and Down so the existence checks, the creation and the deletion all target the
    /// same table.
    /// </summary>
    private readonly string _nomeDaTabela = "CRD1";

    public override void Up() {

        // An existing CRD1 is left untouched, even if its columns differ from the definition
        // below.
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        // Address, CardCode and AdresType together form a composite primary key, so each row is
        // identified by that combination. Every other column accepts null.
        Create.Table(_nomeDaTabela)
              .WithColumn("Address")               .AsString(50)  .PrimaryKey()
              .WithColumn("CardCode")              .AsString(15)  .PrimaryKey()
              .WithColumn("AdresType")             .AsString(1)   .PrimaryKey()
              .WithColumn("Street")                .AsString(100) .Nullable()
              .WithColumn("Block")                 .AsString(100) .Nullable()
              .WithColumn("ZipCode")               .AsString(20)  .Nullable()
              .WithColumn("City")                  .AsString(100) .Nullable()
              .WithColumn("County")                .AsString(100) .Nullable()
              .WithColumn("Country")               .AsString(3)   .Nullable()
              .WithColumn("State")                 .AsString(3)   .Nullable()
              .WithColumn("UserSign")              .AsInt16()     .Nullable()
              .WithColumn("LogInstanc")            .AsInt32()     .Nullable()
              .WithColumn("ObjType")               .AsString(20)  .Nullable()
              .WithColumn("LicTradNum")            .AsString(32)  .Nullable()
              .WithColumn("LineNum")               .AsInt32()     .Nullable()
              .WithColumn("TaxCode")               .AsString(8)   .Nullable()
              .WithColumn("Building")              .AsString(2000).Nullable()
              .WithColumn("Address2")              .AsString(50)  .Nullable()
              .WithColumn("Address3")              .AsString(50)  .Nullable()
              .WithColumn("AddrType")              .AsString(100) .Nullable()
              .WithColumn("StreetNo")              .AsString(100) .Nullable()
              .WithColumn("AltCrdName")            .AsString(100) .Nullable()
              .WithColumn("AltTaxId")              .AsString(32)  .Nullable()
              .WithColumn("TaxOffice")             .AsString(50)  .Nullable()
              .WithColumn("GlblLocNum")            .AsString(50)  .Nullable()
              .WithColumn("Ntnlty")                .AsString(100) .Nullable();
    }

    public override void Down() {

        // Skipping when the table is absent lets the rollback complete without error if the table
        // was never created or is already gone.
        if (!Schema.Table(_nomeDaTabela).Exists()) return;

        Delete.Table(_nomeDaTabela);
    }
}
