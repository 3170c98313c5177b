/*
 * Creates the OHEM table with the integer key empID and nullable name, job title and userId
 * columns. Creation is skipped when the table already exists, and on rollback the table is dropped
 * only if it is present.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The second argument is the migration's description; the version number alone sets its order
/// among the other migrations.
/// </summary>
[Migration(20260911165532, "Criação da Tabela OHEM")]
public class _20260911165532_OHEM_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabela = "OHEM";
    
    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        Create.Table(NomeDaTabela)
            .WithColumn("empID").AsInt32().PrimaryKey()
            .WithColumn("firstName").AsString(30).Nullable()
            .WithColumn("middleName").AsString(20).Nullable()
            .WithColumn("lastName").AsString(30).Nullable()
            .WithColumn("jobTitle").AsString(100).Nullable()
            .WithColumn("userId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}
