/*
 * Drops the view IV_IB_View_ParcelaBaixadaDoSap and rebuilds it from an embedded SQL script picked
 * per database, SQL Server or Hana.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190701095901, "Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP")]
    public class _20190701095901_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP : Migration
    {
        public override void Up()
        {
            // Runs on every database, so the view must already exist or the migration stops here
            // before either script runs.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");

            IfDatabase(BancoDeDados.ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);

            IfDatabase(BancoDeDados.ConstantesDoBancoDados.HanaForMigration)
                .Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        public override void Down() {}

        /// <summary>
        /// nameof gives the bare class name, so this is
        /// "_20190701095901_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Sql.sql"; renaming the
        /// class changes which embedded resource is looked up.
        /// </summary>
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL =
            $"{nameof(_20190701095901_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP)}_Sql.sql";

        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana =
            $"{nameof(_20190701095901_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP)}_Hana.sql";
    }
}
