/*
 * Adds the PermitirSomenteUmLoteNaRemessa flag column to the prefixed ContratoDePagamento table,
 * choosing its type by whether the connection is HANA; Down drops it again.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190116105929, "Criação do Campo [PermitirSomenteUmLoteNaRemessa] na Tabela ContratoDePagamento")]
	public class _20190116105929_Criacao_de_Campo_na_Tabela_ContratoDePagamento : Migration
	{
		/// <summary>
		/// Up and Down both use this prefixed name, so the column is added to and removed from the
		/// same table.
		/// </summary>
		private readonly string _nomeDaTabela = PrefixoDeTabela("ContratoDePagamento");

		public override void Up()
		{
			var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

			// On HANA the column is a TINYINT, elsewhere the provider's boolean type; the chained
			// Nullable() makes it accept null.
			Create.Column("PermitirSomenteUmLoteNaRemessa").OnTable(_nomeDaTabela).AsBool(ehHana: tiposDeConexaoComBancoDeDados.EhHana).Nullable();
		}

		public override void Down()
		{
			// Dropping the column also discards any values stored in it.
			Delete.Column("PermitirSomenteUmLoteNaRemessa").FromTable(_nomeDaTabela);
		}
	}
}
