/*
 * Creates the OCPR table keyed by the integer CntctCode, with nullable CardCode, name, contact and
 * custom-field columns, and drops it on rollback.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101011100)]
    public class _20260101011100_OCPR_Criacao_de_tabela : Migration
    {
        private const string NomeDaTabela = "OCPR";

        public override void Up()
        {
            // Leaves an existing OCPR untouched, so the column layout below applies only when this
            // migration creates the table.
            if (Schema.Table(NomeDaTabela).Exists()) return;

            Create.Table(NomeDaTabela)
                .WithColumn("CntctCode").AsInt32().PrimaryKey()
                .WithColumn("CardCode").AsString(15).Nullable()
                .WithColumn("FirstName").AsString(50).Nullable()
                .WithColumn("MiddleName").AsString(50).Nullable()
                .WithColumn("LastName").AsString(50).Nullable()
                .WithColumn("U_TX_IdFiscalAut").AsString(32).Nullable()
                .WithColumn("U_EhBeneficPag").AsBoolean().Nullable()
                .WithColumn("E_MailL").AsString(100).Nullable()
                .WithColumn("Tel1").AsString(20).Nullable()
                .WithColumn("Tel2").AsString(20).Nullable()
                .WithColumn("Name").AsString(90).Nullable()
                .WithColumn("Cellolar").AsString(50).Nullable();
        }

        public override void Down()
        {
            // Unlike Up, Down has no existence check, so it drops OCPR even when Up skipped
            // creating it.
            Delete.Table(NomeDaTabela);
        }
    }
}
