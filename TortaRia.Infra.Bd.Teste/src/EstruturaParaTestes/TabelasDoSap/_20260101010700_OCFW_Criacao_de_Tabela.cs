/*
 * Creates the OCFW table through FluentMigrator with an integer key and two nullable text columns,
 * and drops it on rollback.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010700)]
    public class _20260101010700_OCFW_Criacao_de_Tabela : Migration
    {
        private readonly string _nomeDaTabela = "OCFW";

        public override void Up()
        {
            // Skips creation when the table already exists, so Up leaves a table made elsewhere
            // untouched.
            if (Schema.Table(_nomeDaTabela).Exists()) return;

            Create.Table(_nomeDaTabela)
                .WithColumn("CFWId").AsInt32().PrimaryKey()
                .WithColumn("CFWName").AsString(100).Nullable()
                .WithColumn("Postable").AsString(1).Nullable();
        }

        public override void Down()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            Delete.Table(_nomeDaTabela);
        }
    }
}
