/*
 * Adds the nullable 50-character column SwiftNum to the ODSC table and removes it on rollback,
 * each only after checking whether the column exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101011400)]
    public class _20260101011400_ODSC_Criacao_Campo_SwiftNum : Migration
    {
        private const string Tabela = "ODSC";
        private const string Coluna = "SwiftNum";

        public override void Up()
        {
            if (!Schema.Table(Tabela).Column(Coluna).Exists())
            {
                // Runs only when SwiftNum is missing, so an ODSC that already has it is left as
                // is.
                Alter.Table(Tabela)
                    .AddColumn(Coluna).AsString(50).Nullable()
                    ;
            }
        }

        public override void Down()
        {
            if (Schema.Table(Tabela).Column(Coluna).Exists())
            {
                Delete.Column(Coluna).FromTable(Tabela);
            }
        }
    }
}
