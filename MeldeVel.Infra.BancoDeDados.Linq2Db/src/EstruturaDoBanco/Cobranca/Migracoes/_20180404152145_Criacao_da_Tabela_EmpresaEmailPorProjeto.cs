/*
 * FluentMigrator migration that creates a table holding company database, project, contact and
 * email columns, and drops it on rollback. The table name is computed once per instance through
 * PrefixoDaCobranca, so Up and Down address the same table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20180404152145, "Criação da Tabela EmpresaEmailPorProjeto")]
	public class _20180404152145_Criacao_da_Tabela_EmpresaEmailPorProjeto : Migration
	{
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("EmpresaEmailPorProjeto");

		public override void Up()
		{
			// Id is an identity primary key, and the four text columns allow null and hold at most
			// 100 characters.
			Create.Table(_nomeDaTabela)
				.WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
				.WithColumn("BancoDeDadosDaEmpresa").AsString(100).Nullable()
				.WithColumn("Projeto").AsString(100).Nullable()
				.WithColumn("Contato").AsString(100).Nullable()
				.WithColumn("Email").AsString(100).Nullable()
				;
		}

		public override void Down()
		{
			Delete.Table(_nomeDaTabela);
		}
	}
}
