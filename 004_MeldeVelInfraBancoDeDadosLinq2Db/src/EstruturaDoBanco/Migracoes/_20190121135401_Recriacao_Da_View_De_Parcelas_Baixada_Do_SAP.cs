using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	/// <summary>
	/// Drops and rebuilds the view from an embedded script for each database; a later migration
	/// drops and rebuilds it again.
	/// </summary>
	[Migration(20190121135401, "Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP")]
	public class _20190121135401_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP : Migration
	{
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20190121135401_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Sql.sql";
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20190121135401_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Hana.sql";

		public override void Up()
		{
			// The DROP runs with no existence check, so the view has to exist before this
			// migration runs.
			Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");

			// Only the script for the current database runs; the file names have to match the
			// embedded resource names exactly.
			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
		}

		public override void Down()
		{
		}
	}
}
