/*
 * Creates table CRD2, made of two 15-character text columns, only when it is absent, and drops it
 * on Down.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010600, TransactionBehavior.Default)]
    public class _20260101010600_CRD2_Criacao_de_tabela : Migration
    {
        public override void Up()
        {
            if (Schema.Table("CRD2").Exists()) return;

            Create
                .Table("CRD2")
                .WithColumn("CardCode").AsString(15).PrimaryKey()
                .WithColumn("PymCode").AsString(15).PrimaryKey();
        }

        public override void Down() => Delete.Table("CRD2");
    }
}
