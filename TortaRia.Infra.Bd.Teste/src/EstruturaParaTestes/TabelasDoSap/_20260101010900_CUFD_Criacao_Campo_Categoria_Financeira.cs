/*
 * Inserts one CUFD row built by DadosPadraoDeCampoDeUsuarioParaTeste, and on rollback deletes the
 * rows whose TableID is OCRD and AliasID is IB_Categ_Fin; neither step checks for existing rows
 * first.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010900)]
    public class _20260101010900_CUFD_Criacao_Campo_Categoria_Financeira : Migration
    {
        public override void Up()
        {
            Insert.IntoTable("CUFD")
                .Row(DadosPadraoDeCampoDeUsuarioParaTeste.ObterCampoDeCategoriaFinanceiraDoParceiro());
        }

        public override void Down()
        {
            Delete.FromTable("CUFD")
                .Row(new { TableID = "OCRD", AliasID = "IB_Categ_Fin" });
        }
    }
}
