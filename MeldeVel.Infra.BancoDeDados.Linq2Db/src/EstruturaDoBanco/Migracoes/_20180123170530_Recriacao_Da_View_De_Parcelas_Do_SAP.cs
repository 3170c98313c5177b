/*
 * Replaces the view IV_IB_View_ParcelaDoSap. Up drops it and then runs an embedded script that
 * recreates it, picking the SQL Server or the HANA script by the current database engine. Down is
 * empty, so rolling back leaves whatever view Up created.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180123170530L, "Recriacao_Da_View_De_Parcelas_Do_SAP")]
    public class _20180123170530_Recriacao_Da_View_De_Parcelas_Do_SAP : Migration
    {
        /// <summary>
        /// These are embedded resource names, one per engine, and they must match the script files
        /// built into the assembly.
        /// </summary>
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20180123170530_Recriacao_Da_View_De_Parcelas_Do_SAP_Sql.sql";
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20180123170530_Recriacao_Da_View_De_Parcelas_Do_SAP_Hana.sql";

        public override void Up()
        {
            // The drop has no existence check and runs on both engines, so it expects the view to
            // be present before the script recreates it.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaDoSap\"");

            // Only the block whose engine matches the current connection runs, so exactly one of
            // the two scripts is applied.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);

            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        public override void Down()
        {
            
        }
    }
}
