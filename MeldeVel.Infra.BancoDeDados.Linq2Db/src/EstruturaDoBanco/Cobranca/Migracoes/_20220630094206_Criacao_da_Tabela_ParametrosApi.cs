/*
 * Creates the prefixed ParametrosApi table with an identity key, Codigo, and nullable ContratoId,
 * Nome and Valor columns. Down drops the table along with its rows.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220630094206, "Criação da Tabela ParametrosApi")]
	public class _20220630094206_Criacao_da_Tabela_ParametrosApi : Migration
	{
		readonly string _nomeDaTabela = "ParametrosApi".PrefixoDaCobranca();

		public override void Up()
		{
			Create
				.Table(_nomeDaTabela)
				.WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity()
				.WithColumn("ContratoId").AsInt32().Nullable()
				.WithColumn("Nome").AsString(100).Nullable()
				.WithColumn("Valor").AsString(500).Nullable();
		}

		public override void Down()
		{
			Delete.Table(_nomeDaTabela);
		}
	}
}
