/*
 * Holds the Down half of a partial FluentMigrator migration, which drops the ADM1 table and then
 * the OADM table.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    public partial class _20260101001800_OADM_ADM1_Criacao_De_Tabela : Migration
    {
        private readonly string NomeDaTabela_OADM = "OADM";
        private readonly string NomeDaTabela_Adm1 = "ADM1";
        public _20260101001800_OADM_ADM1_Criacao_De_Tabela()
        {
        }

        public override void Down()
        {
            // Each drop is guarded by an existence check, so Down still succeeds when either table
            // is already gone.
            if (Schema.Table(NomeDaTabela_Adm1).Exists()) Delete.Table(NomeDaTabela_Adm1);
            if (Schema.Table(NomeDaTabela_OADM).Exists()) Delete.Table(NomeDaTabela_OADM);
        }
    }
}
