/*
 * Recreates the IV_IB_View_ParcelaDoSap view by dropping it and then running an embedded SQL
 * script chosen for the current database engine.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180503082830, "Recriacao_Da_View_De_Parcelas_Do_SAP")]
	public class _20180503082830_Recriacao_Da_View_De_Parcelas_Do_SAP : Migration
	{
		#region Local Variables

		/// <summary>
		/// These names must match embedded resource scripts. One is used for SQL Server and the
		/// other for HANA.
		/// </summary>
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20180503082830_Recriacao_Da_View_De_Parcelas_Do_SAP_Sql.sql";
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20180503082830_Recriacao_Da_View_De_Parcelas_Do_SAP_Hana.sql";

		#endregion Local Variables

		public override void Up()
		{
			// The drop runs unconditionally on both engines and uses a quoted identifier, so the
			// view must already exist under exactly this name.
			Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaDoSap\"");
			// IfDatabase runs only the branch whose engine matches, so exactly one of the two
			// scripts recreates the view.
			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
		}

		public override void Down()
		{
		}
	}
}
