/*
 * Drops IV_IB_View_ParcelaBaixadaDoSap again and recreates it from this migration's own SQL Server
 * or HANA embedded script. Down is empty, so rolling back keeps the version created here.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190430100313, "Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP")]
    public class _20190430100313_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP : Migration
    {
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20190430100313_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Sql.sql";
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20190430100313_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Hana.sql";

        public override void Up()
        {
            // The drop has no existence check. It depends on the view that migration
            // 20190425115947 recreated.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");

            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        public override void Down()
        {
        }
    }
}
