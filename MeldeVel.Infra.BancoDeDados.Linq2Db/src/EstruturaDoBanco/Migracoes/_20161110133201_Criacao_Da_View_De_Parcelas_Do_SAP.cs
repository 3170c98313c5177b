/*
 * Creates the SAP installments view by running an embedded SQL script, and Down drops the view
 * named IV_IB_View_ParcelaDoSap.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using FluentMigrator;

    [Migration(20161110133201, "Criacao Da View De Parcelas Do SAP")]
    public class _20161110133201_Criacao_Da_View_De_Parcelas_Do_SAP : Migration
    {
         private readonly string _nomeDoArquivoDeScriptParaCriacaoDaView = "Criacao_da_view_de_Parcela_de_Pagamento_SAP_Para_SqlServer_e_Hana.sql";

        #region Overrides of Migration

        public override void Up()
        {
            // The same script file runs for each database type. IfDatabase limits each call to its
            // own target, so no view is created on any other database type.
            IfDatabase(BancoDeDados.ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaCriacaoDaView);
            IfDatabase(BancoDeDados.ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaCriacaoDaView);
        }

        public override void Down()
        {
            // The later recreations leave the view in place; going below this version drops it.
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaDoSap\"");
        }

        #endregion
    }
}
