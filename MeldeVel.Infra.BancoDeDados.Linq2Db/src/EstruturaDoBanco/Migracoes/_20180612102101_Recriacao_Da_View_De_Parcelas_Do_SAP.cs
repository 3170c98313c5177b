/*
 * Recreates the IV_IB_View_ParcelaDoSap view again, dropping the existing view and running a newer
 * embedded script for SQL Server or HANA.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180612102101, "Recriacao_Da_View_De_Parcelas_Do_SAP")]
	public class _20180612102101_Recriacao_Da_View_De_Parcelas_Do_SAP : Migration
	{
		/// <summary>
		/// These resource names differ from the earlier view migration, so this version's scripts
		/// define the view from now on.
		/// </summary>
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20180612102101_Recriacao_Da_View_De_Parcelas_Do_SAP_Sql.sql";
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20180612102101_Recriacao_Da_View_De_Parcelas_Do_SAP_Hana.sql";

		public override void Up()
		{
			// The drop is unconditional, so the view left by the earlier recreation must be
			// present when this runs.
			Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaDoSap\"");
			// Only the script for the matching engine runs, keeping the view definition specific
			// to SQL Server or HANA.
			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
		}

		public override void Down()
		{
		}
	}
}
