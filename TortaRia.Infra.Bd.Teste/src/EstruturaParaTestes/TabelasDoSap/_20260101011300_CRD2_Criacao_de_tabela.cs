/*
 * Creates CRD2 keyed on the pair of 15-character strings CardCode and PymCode, since both carry
 * PrimaryKey; rollback drops it without checking that it exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101011300)]
    public class _20260101011300_CRD2_Criacao_de_tabela : Migration
    {
        public override void Up()
        {
            if (Schema.Table("CRD2").Exists()) return;

            Create.Table("CRD2")
                .WithColumn("CardCode").AsString(15).PrimaryKey()
                .WithColumn("PymCode").AsString(15).PrimaryKey();
        }

        public override void Down() => Delete.Table("CRD2");
    }
}
