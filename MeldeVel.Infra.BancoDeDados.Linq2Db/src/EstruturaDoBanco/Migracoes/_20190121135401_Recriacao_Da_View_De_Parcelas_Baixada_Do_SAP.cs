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
			// No earlier migration creates this view, so it is dropped only where it exists.
			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql("IF OBJECT_ID('IV_IB_View_ParcelaBaixadaDoSap', 'V') IS NOT NULL DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql("DO BEGIN DECLARE n INT; SELECT COUNT(*) INTO n FROM \"SYS\".\"VIEWS\" WHERE \"SCHEMA_NAME\" = CURRENT_SCHEMA AND \"VIEW_NAME\" = 'IV_IB_View_ParcelaBaixadaDoSap'; IF :n > 0 THEN EXEC 'DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"'; END IF; END");

			// Only the script for the current database runs; the file names have to match the
			// embedded resource names exactly.
			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
		}

		public override void Down()
		{
			// The later recreations leave the view in place; going below this version drops it, as no
			// earlier migration has it.
			Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");
		}
	}
}
