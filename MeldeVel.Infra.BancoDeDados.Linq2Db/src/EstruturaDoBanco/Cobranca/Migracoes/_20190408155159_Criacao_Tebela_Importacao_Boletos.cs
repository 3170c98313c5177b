/*
 * FluentMigrator migration that creates a table of boleto import records, each with a date, file
 * name, user name and integer status code, and drops it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20190408155159, "Criação tabela ImportacaoBoletos")]
	public class _20190408155159_Criacao_Tebela_Importacao_Boletos : Migration
	{
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BoletosImportacao");

		public override void Up()
		{
			// Codigo is an identity primary key and is also marked NotNullable, while every other
			// column accepts null.
			Create.Table(_nomeDaTabela)
				.WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
				.NotNullable()
				.WithColumn("DataImportacao").AsDateTime().Nullable()
				.WithColumn("NomeArquivo").AsString(100).Nullable()
				.WithColumn("NomeUsuario").AsString(100).Nullable()
				.WithColumn("CodigoStatus").AsInt32().Nullable()
				;
		}

		public override void Down()
		{
			Delete.Table(_nomeDaTabela);
		}
	}
}
