/*
 * Adds a nullable 20-character ParametroTransmissao text column to the prefixed
 * ContratoDePagamento table, and Down drops it again.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180410111515, "Criação do campo [ParametroTransmissao] na Tabela ContratoDePagamento")]
	public class _20180410111515_Criacao_Campo_Tabela_ContratoDePagamento : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

		#endregion Local Variables

		public override void Up()
		{
			// The column is nullable, so existing contract rows need no value when the column is
			// added.
			Create.Column("ParametroTransmissao")
				  .OnTable(_nomeDaTabela)
				  .AsString(20)
				  .Nullable();
		}

		public override void Down()
		{
			Delete.Column("ParametroTransmissao")
				  .FromTable(_nomeDaTabela);
		}
	}
}
