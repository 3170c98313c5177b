/*
 * Adds a nullable integer TransacaoIdentificada column to the prefixed
 * ExtratoConfiguracaoCategoria table, and Down removes it.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180430154934, "Criação do Campo [TransacaoIdentificada] na Tabela ExtratoConfiguracaoCategoria")]
	public class _20180430154934_Criacao_de_Campo_na_Tabela_ExtratoConfiguracaoCategoria : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoCategoria");

		#endregion Local Variables

		public override void Up()
		{
			// The column is nullable, so rows that already exist keep a null value after the
			// migration.
			Create.Column("TransacaoIdentificada")
				  .OnTable(_nomeDaTabela)
				  .AsInt32()
				  .Nullable();
		}

		public override void Down()
		{
			Delete.Column("TransacaoIdentificada")
				  .FromTable(_nomeDaTabela);
		}
	}
}
