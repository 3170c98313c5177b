/*
 * Defines a FluentMigrator migration for the test schema's CUFD table. Up adds the LinkedTo and
 * ValorPadrao string columns, each only if it is not already present. It then redeclares fifteen
 * existing columns with their same types and sizes, but as nullable. Down drops the two added
 * columns and sets the same fifteen columns back to NOT NULL, in the same order.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator applies migrations in ascending order of this version number and records it once
/// applied, so the number must stay unique across the assembly.
/// </summary>
[Migration(20260914165302)]
public class _20260914165302_CUFD_Adiciona_Colunas_LinkedTo_E_ValorPadrao_E_Correcao_De_Nullable : Migration
{
    /// <summary>
    /// Names the target table, shared by Up and Down so both act on the same table.
    /// </summary>
    private readonly string _nomeDaTabelaDoSap = "CUFD";
    /// <summary>
    /// Kept as fields because each name is used twice: once in the existence check in Up and once
    /// in the drop in Down.
    /// </summary>
    private readonly string _colunaLinkedTo = "LinkedTo";
    private readonly string _colunaValorPadrao = "ValorPadrao";

    public override void Up()
    {
        // The existence check lets Up run against a table that already has the column, where a
        // plain AddColumn would fail because the column is already there.
        if (Schema.Table(_nomeDaTabelaDoSap).Column(_colunaLinkedTo).Exists() == false)
            Alter
                .Table(_nomeDaTabelaDoSap)
                .AddColumn(_colunaLinkedTo)
                .AsString(20)
                .Nullable();

        if (Schema.Table(_nomeDaTabelaDoSap).Column(_colunaValorPadrao).Exists() == false)
            Alter
                .Table(_nomeDaTabelaDoSap)
                .AddColumn(_colunaValorPadrao)
                .AsString(254)
                .Nullable();

        // AlterColumn redefines the whole column, so the type and size are restated to match the
        // current definition; only nullability is meant to change, and a different size here would
        // also resize the column.
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Descr")
            .AsString(30)
            .Nullable();

        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("TypeID")
            .AsString(1)
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("EditType")
            .AsString(1)
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("SizeID")
            .AsInt16()
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("EditSize")
            .AsInt16()
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Dflt")
            .AsString(254)
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("NotNull")
            .AsString(1)
            .Nullable(); 
       
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("IndexID")
            .AsString(1)
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("RTable")
            .AsString(20)
            .Nullable();
        
        // RField is redeclared as a 16-bit integer, not as a string like RTable.
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("RField")
            .AsInt16()
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Action")
            .AsString(1)
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Sys")
            .AsString(1)
            .Nullable();
        
        // DfltDate is the only date column in the list; it stays a DateTime and only becomes
        // nullable.
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("DfltDate")
            .AsDateTime()
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("RelUDO")
            .AsString(20)
            .Nullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("ValidRule")
            .AsString(254)
            .Nullable();
    }

    public override void Down()
    {
        // These drops run without an existence check, so Down removes both columns even if they
        // were already there before Up ran.
        Delete
            .Column(_colunaLinkedTo)
            .FromTable(_nomeDaTabelaDoSap);

        Delete
            .Column(_colunaValorPadrao)
            .FromTable(_nomeDaTabelaDoSap);

        // Making a column NOT NULL fails on the database if any row holds a null in it, so nulls
        // written after Up must be cleared first.
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Descr")
            .AsString(30)
            .NotNullable();

        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("TypeID")
            .AsString(1)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("EditType")
            .AsString(1)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("SizeID")
            .AsInt16()
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("EditSize")
            .AsInt16()
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Dflt")
            .AsString(254)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("NotNull")
            .AsString(1)
            .NotNullable(); 
       
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("IndexID")
            .AsString(1)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("RTable")
            .AsString(20)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("RField")
            .AsInt16()
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Action")
            .AsString(1)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("Sys")
            .AsString(1)
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("DfltDate")
            .AsDateTime()
            .NotNullable();
        
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("RelUDO")
            .AsString(20)
            .NotNullable();
        
        // This mirrors the last alteration in Up, so after Down all fifteen columns are NOT NULL
        // again.
        Alter
            .Table(_nomeDaTabelaDoSap)
            .AlterColumn("ValidRule")
            .AsString(254)
            .NotNullable();
    }
}
