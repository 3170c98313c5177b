/*
 * Adds the nullable ContasReceberAgrupado flag to the prefixed ContratosDeCartaoDeCredito table,
 * typed for HANA or another provider through the connection types resolved in Up; Down removes the
 * column.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190128162801, "Criação do Campo [ContasReceberAgrupado] na Tabela ContratosDeCartaoDeCredito")]
	public class _20190128162801_Criacao_de_Campo_na_Tabela_ContratosDeCartaoDeCredito : Migration
	{
		private readonly string _nomeDaTabela = PrefixoDeTabela("ContratosDeCartaoDeCredito");

		public override void Up()
		{
			// The connection types are resolved from this migration when Up runs, and only EhHana
			// is read from them.
			var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

			// On HANA the column is a TINYINT, elsewhere the provider's boolean type; the chained
			// Nullable() makes it accept null.
			Create.Column("ContasReceberAgrupado").OnTable(_nomeDaTabela).AsBool(ehHana: tiposDeConexaoComBancoDeDados.EhHana).Nullable();
		}

		public override void Down()
		{
			Delete.Column("ContasReceberAgrupado").FromTable(_nomeDaTabela);
		}
	}
}
