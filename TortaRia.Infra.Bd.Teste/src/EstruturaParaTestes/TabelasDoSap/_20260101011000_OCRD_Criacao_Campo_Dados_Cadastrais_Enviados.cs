/*
 * Adds the nullable one-character column U_DadosCadastraisEnviados to OCRD and drops it on
 * rollback, testing for the column before each change so either step can run more than once.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101011000)]
    public class _20260101011000_OCRD_Criacao_Campo_Dados_Cadastrais_Enviados : Migration
    {
        private const string NomeDaTabela = "OCRD";
        private const string NomeDaColuna = "U_DadosCadastraisEnviados";

        public override void Up()
        {
            if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists()) return;

            Alter.Table(NomeDaTabela)
                .AddColumn(NomeDaColuna).AsString(1).Nullable();
        }

        public override void Down()
        {
            // Down does nothing when the column is absent.
            if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists())
                Delete.Column(NomeDaColuna).FromTable(NomeDaTabela);
        }
    }
}
