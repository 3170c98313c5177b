/*
 * Drops the view IV_IB_View_ParcelaBaixadaDoSap and recreates it from an embedded script chosen by
 * database kind, one for SQL Server and one for HANA. Down is empty, so rolling back leaves the
 * recreated view in place.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190425115947, "Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP")]
    public class _20190425115947_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP : Migration
    {
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20190425115947_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Sql.sql";
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20190425115947_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Hana.sql";
        public override void Up()
        {
            // The view must already exist, because a DROP VIEW without an existence check raises
            // an error on both engines.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");

            // Only the script that matches the current connection runs. The two file names differ
            // only in their Sql/Hana suffix.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        public override void Down()
        {
        }
    }
}
