/*
 * Creates a four-column HLD1 table under migration version 20260101001900 and drops it on
 * rollback. Both Up and Down check for the table first, so running either one twice does nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101001900)]
    public class _20260101001900_HLD1_Criacao_de_Tabela : Migration
    {
        private const string NomeDaTabelaHld1 = "HLD1";
        
        public override void Up()
        {
            if (Schema.Table(NomeDaTabelaHld1).Exists()) return;

            // Every column is nullable and no key is declared, so a row may leave any field empty.
            Create.Table(NomeDaTabelaHld1)
                .WithColumn("HldCode").AsString(20).Nullable()
                .WithColumn("StrDate").AsDateTime().Nullable()
                .WithColumn("EndDate").AsDateTime().Nullable()
                .WithColumn("Rmrks").AsString(50).Nullable();
        }

        public override void Down()
        {
            if (!Schema.Table(NomeDaTabelaHld1).Exists()) return;

            Delete.Table(NomeDaTabelaHld1);
        }
    }
}
