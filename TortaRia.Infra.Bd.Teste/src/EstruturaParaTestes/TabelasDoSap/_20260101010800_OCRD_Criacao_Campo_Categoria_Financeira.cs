/*
 * Adds the nullable 50-character column U_IB_Categ_Fin to the existing OCRD table and removes it
 * on rollback, with an existence check in each direction.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010800)]
    public class _20260101010800_OCRD_Criacao_Campo_Categoria_Financeira : Migration
    {
        private const string NomeDaTabela = "OCRD";
        private const string NomeDaColuna = "U_IB_Categ_Fin";

        public override void Up()
        {
            // Returns early when the column is already present, so a second add is never issued.
            if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists()) return;

            Alter.Table(NomeDaTabela)
                .AddColumn(NomeDaColuna).AsString(50).Nullable();
        }

        public override void Down()
        {
            if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists())
                Delete.Column(NomeDaColuna).FromTable(NomeDaTabela);
        }
    }
}
