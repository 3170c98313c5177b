/*
 * Recreates the IV_IB_View_ComprovanteDeCartaoSap view by dropping it and then running an embedded
 * definition script that matches the current database engine.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190404113201, "Recriação da View View_ComprovanteDeCartaoSap")]
	public class _20190404113201_Recriacao_view_ComprovanteDeCartao_SAP : Migration
	{
		/// <summary>
		/// Each constant names an embedded resource script, one used on SQL Server and one on HANA.
		/// </summary>
		private const string NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapSql = "_20190404113201_Recriacao_Da_View_ComprovanteDeCartaoSap_Sql.sql";

		private const string NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapHana = "_20190404113201_Recriacao_Da_View_ComprovanteDeCartaoSap_Hana.sql";

		public override void Up()
		{
			// The view is dropped on every engine before recreation, so it must already exist
			// under this quoted name.
			Execute.Sql("DROP VIEW \"IV_IB_View_ComprovanteDeCartaoSap\"");
			// IfDatabase limits each script to its engine, so exactly one definition recreates the
			// view.
			IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapSql);
			IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapHana);
		}

		public override void Down()
		{
		}
	}
}
