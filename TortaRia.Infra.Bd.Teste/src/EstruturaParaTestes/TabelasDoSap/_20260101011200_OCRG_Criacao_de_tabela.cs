/*
 * Creates the OCRG table with the integer key GroupCode and a nullable 100-character GroupName,
 * and drops it on rollback.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101011200)]
    public class _20260101011200_OCRG_Criacao_de_tabela : Migration
    {
        private const string NomeDaTabela = "OCRG";

        public override void Up()
        {
            if (Schema.Table(NomeDaTabela).Exists()) return;

            Create.Table(NomeDaTabela)
                .WithColumn("GroupCode").AsInt32().PrimaryKey()
                .WithColumn("GroupName").AsString(100).Nullable();
        }

        public override void Down()
        {
            // Drops OCRG without first checking that it exists.
            Delete.Table(NomeDaTabela);
        }
    }
}
