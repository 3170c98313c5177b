using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180523115601, "Recriação da View View_ComprovanteDeCartaoSap")]
    public class _20180523115601_Recriacao_view_ComprovanteDeCartao_SAP : Migration
    {
        private const string NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapSql = "_20180523115601_Recriacao_Da_View_ComprovanteDeCartaoSap_Sql.sql";
        private const string NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapHana = "_20180523115601_Recriacao_Da_View_ComprovanteDeCartaoSap_Hana.sql";

        public override void Up()
        {
            // No earlier migration creates this view, so it is dropped only where it exists.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql("IF OBJECT_ID('IV_IB_View_ComprovanteDeCartaoSap', 'V') IS NOT NULL DROP VIEW \"IV_IB_View_ComprovanteDeCartaoSap\"");
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql("DO BEGIN DECLARE n INT; SELECT COUNT(*) INTO n FROM \"SYS\".\"VIEWS\" WHERE \"SCHEMA_NAME\" = CURRENT_SCHEMA AND \"VIEW_NAME\" = 'IV_IB_View_ComprovanteDeCartaoSap'; IF :n > 0 THEN EXEC 'DROP VIEW \"IV_IB_View_ComprovanteDeCartaoSap\"'; END IF; END");

            // Only the script that matches the database in use runs, so the SQL Server and HANA
            // scripts must both define the view.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapSql);
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapHana);
        }

        /// <summary>
        /// The later recreation leaves the view in place; going below this version drops it, as no
        /// earlier migration has it.
        /// </summary>
        public override void Down()
        {
            Execute.Sql("DROP VIEW \"IV_IB_View_ComprovanteDeCartaoSap\"");
        }
    }
}
