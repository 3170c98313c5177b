/*
 * Adds a nullable four-character ANSI column, MoedaCodigo, to the prefixed RenegociacaoParcela
 * table. Down drops it again, discarding any values stored in it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220302123655, "Criação campos [MoedaCodigo] na tabela de [RenegociacaoParcela]")]
	public class _20220302123655_Criacao_Campo_Na_Tabela_De_RenegociacaoParcela : Migration
	{
		readonly string _nomeDaTabela = "RenegociacaoParcela".PrefixoDaCobranca();

		public override void Up()
		{
			// Because the column is nullable, it can be added to a table that already has rows
			// without needing a default.
			Alter.Table(_nomeDaTabela)
				.AddColumn("MoedaCodigo").AsAnsiString(4).Nullable();
		}

		public override void Down()
		{
			Delete.Column("MoedaCodigo").FromTable(_nomeDaTabela);
		}
	}
}
