/*
 * Adds the nullable integer column DiasParaFiltroDeMovimentosDeCartao to the prefixed
 * ParametrosGerais table with a default of 30. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220414150218, "Criação de Campo [DiasParaFiltroDeMovimentosDeCartao] na Tabela Parâmetros Gerais")]
	public class _20220414150218_Criacao_De_Campo_De_Movimento_Na_Tabela_Parametro_Geral : Migration
	{
		readonly string _nomeDaTabela = "ParametrosGerais".PrefixoDaCobranca();

		public override void Up()
		{
			// Create.Column is FluentMigrator's single-column form of Alter.Table(...).AddColumn.
			// The default of 30 applies to inserts that omit the column.
			Create.Column("DiasParaFiltroDeMovimentosDeCartao").OnTable(_nomeDaTabela).AsInt32().Nullable().WithDefaultValue(30);
		}

		public override void Down()
		{
			Delete.Column("DiasParaFiltroDeMovimentosDeCartao").FromTable(_nomeDaTabela);
		}
	}
}
