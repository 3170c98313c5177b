/*
 * Recreates the view IV_IB_View_ParcelaDoSap by dropping it and running the embedded SQL Server or
 * HANA script that matches the current engine. It follows the same pattern as the two earlier view
 * migrations and supersedes their definition. Down is empty.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180207154701L, "Recriacao_Da_View_De_Parcelas_Do_SAP")]
    public class _20180207154701_Recriacao_Da_View_De_Parcelas_Do_SAP : Migration
    {
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20180207154701_Recriacao_Da_View_De_Parcelas_Do_SAP_Sql.sql";
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20180207154701_Recriacao_Da_View_De_Parcelas_Do_SAP_Hana.sql";

        public override void Up()
        {
            // The view must already exist, because this DROP statement has no guard.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaDoSap\"");

            // Each IfDatabase branch runs only on its own engine, so the two scripts must produce
            // equivalent views.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);

            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        /// <summary>
        /// Rollback leaves the view as Up created it.
        /// </summary>
        public override void Down()
        {

        }
    }
}
