/*
 * Creates the NFN1 test table, keyed by an integer SeqCode with nullable SeqName, Model and BPLId
 * columns, unless the table already exists, and Down drops it only when it is present.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260925100000)]
public class _20260925100000_NFN1_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "NFN1";

    public override void Up()
    {
        // An existing NFN1 is left untouched, even if its columns differ from the ones declared
        // below.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("SeqCode").AsInt32().PrimaryKey()
            .WithColumn("SeqName").AsString(60).Nullable()
            .WithColumn("Model").AsString(20).Nullable()
            .WithColumn("BPLId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}
