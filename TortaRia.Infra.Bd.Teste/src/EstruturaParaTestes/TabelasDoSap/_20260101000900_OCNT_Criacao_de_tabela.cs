/*
 * Creates the OCNT table when migrating up and drops it when migrating down. Each direction first
 * checks whether the table exists, so repeating either step leaves the schema unchanged instead of
 * failing.
 */
using FluentMigrator;
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101000900)] 
public class _20260101000900_OCNT_Criacao_de_tabela : Migration
{
    private readonly string _nomeDaTabela = "OCNT";
    public override void Up()
    {
        // An existing OCNT table is kept as it is, even if its columns differ from those defined
        // below.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            return;
        }
        // AbsId is the primary key and the only column that cannot be null.
        Create.Table(_nomeDaTabela)
            .WithColumn("AbsId").AsInt32().PrimaryKey()
            .WithColumn("Code").AsString(7).Nullable()
            .WithColumn("Country").AsString(3).Nullable()
            .WithColumn("State").AsString(3).Nullable()
            .WithColumn("Name").AsString(100).Nullable()
            .WithColumn("TaxZone").AsString(1).Nullable()
            .WithColumn("IbgeCode").AsString(10).Nullable()
            .WithColumn("GiaCode").AsString(10).Nullable()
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
