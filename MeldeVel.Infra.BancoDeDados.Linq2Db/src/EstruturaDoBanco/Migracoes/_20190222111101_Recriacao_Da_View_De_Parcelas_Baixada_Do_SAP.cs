/*
 * Replaces the view IV_IB_View_ParcelaBaixadaDoSap. Up drops it with plain SQL accepted by both
 * databases, then runs the embedded script for the current database, SQL Server or HANA, to create
 * the new definition.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190222111101, "Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP")]
	public class _20190222111101_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP : Migration
	{
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL = "_20190222111101_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Sql.sql";
		private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana = "_20190222111101_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Hana.sql";

		public override void Up()
		{
			// The drop is unconditional, so Up expects the view created by migration
			// 20190121135401 to exist.
			Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");

			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(_nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
		}

		public override void Down()
		{
		}
	}
}
