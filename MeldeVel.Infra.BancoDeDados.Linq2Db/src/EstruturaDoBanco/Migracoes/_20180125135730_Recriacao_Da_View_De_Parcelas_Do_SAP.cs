/*
 * Drops and recreates the view IV_IB_View_ParcelaDoSap from an engine-specific embedded script, in
 * the same way as the earlier migration with this name. Running it again lets the latest script
 * definition replace the previous one. Down does nothing.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180125135730L, "Recriacao_Da_View_De_Parcelas_Do_SAP")]
    public class _20180125135730_Recriacao_Da_View_De_Parcelas_Do_SAP : Migration
    {
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20180125135730_Recriacao_Da_View_De_Parcelas_Do_SAP_Sql.sql";
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20180125135730_Recriacao_Da_View_De_Parcelas_Do_SAP_Hana.sql";

        public override void Up()
        {
            // The drop must come first because the scripts create the view under the same name.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaDoSap\"");

            // The SQL Server and HANA branches run different files, so both scripts must be kept
            // in step when the view changes.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);

            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        /// <summary>
        /// Rolling back does not restore the view definition that came before this migration.
        /// </summary>
        public override void Down()
        {
            
        }
    }
}
