/*
 * Adds a nullable boolean ErroDeProcessamento column to the prefixed RetornoDeOrdemDePagamento
 * table, with the boolean mapping chosen by whether the connection targets HANA.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180419165019, "Criaçào do Campo [ErroDeProcessamento] na Tabela RetornoDeOrdemDePagamento")]
	public class _20180419165019_Criacao_Campo_Tabela_RetornoDeOrdemDePagamento : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RetornoDeOrdemDePagamento");

		#endregion Local Variables

		public override void Up()
		{
			// The connection-type service is resolved at run time so the column type can depend on
			// the target database.
			var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

			// The EhHana flag is passed to AsBool, so the column definition differs between HANA
			// and other databases.
			Create.Column("ErroDeProcessamento")
				  .OnTable(_nomeDaTabela)
				  .AsBool(tiposDeConexaoComBancoDeDados.EhHana)
				  .Nullable();
		}

		public override void Down()
		{
			Delete.Column("ErroDeProcessamento")
				  .FromTable(_nomeDaTabela);
		}
	}
}
