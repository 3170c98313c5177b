/*
 * Adds three nullable integer columns, LogoId, LogoAltura and LogoLargura, to the prefixed
 * RenegociacaoParametro table in one chained Alter.Table call. Down drops each of them in a
 * separate Delete.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220330115525, "Criação campos [LogoId, LogoAltura, LogoLargura] na tabela de [RenegociacaoParametro]")]
	public class _20220330115525_Criacao_Campo_Na_Tabela_De_RenegociacaoParametro : Migration
	{
		public readonly string _nomeDaTabela = "RenegociacaoParametro".PrefixoDaCobranca();

		public override void Up()
		{
			// Being nullable, the new columns need no default, and existing rows simply hold NULL
			// in all three.
			Alter.Table(_nomeDaTabela)
				.AddColumn("LogoId").AsInt32().Nullable()
				.AddColumn("LogoAltura").AsInt32().Nullable()
				.AddColumn("LogoLargura").AsInt32().Nullable();
		}

		public override void Down()
		{
			Delete.Column("LogoId").FromTable(_nomeDaTabela);
			Delete.Column("LogoAltura").FromTable(_nomeDaTabela);
			Delete.Column("LogoLargura").FromTable(_nomeDaTabela);
		}
	}
}
