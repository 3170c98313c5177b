/*
 * FluentMigrator migration that creates a parameters table with an identity key Codigo and a
 * nullable SalvaLogNoBanco flag, and drops it on rollback.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20190207080240, "Criação da Tabela Parâmetros Gerais")]
	public class _20190207080240_Criacao_Da_Tabela_Parametro_Gerais : Migration
	{
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ParametrosGerais");

		public override void Down()
		{
			Delete.Table(_nomeDaTabela);
		}

		public override void Up()
		{
			// The connection types must be resolved before building the table, because the
			// SalvaLogNoBanco column definition depends on the EhHana flag passed to AsBool.
			var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

			Create.Table(_nomeDaTabela)
				.WithColumn("Codigo")
				.AsInt32()
				.PrimaryKey("PK_" + _nomeDaTabela)
				.Identity()
				.WithColumn("SalvaLogNoBanco")
				.AsBool(tiposDeConexao.EhHana)
				.Nullable();
		}
	}
}
