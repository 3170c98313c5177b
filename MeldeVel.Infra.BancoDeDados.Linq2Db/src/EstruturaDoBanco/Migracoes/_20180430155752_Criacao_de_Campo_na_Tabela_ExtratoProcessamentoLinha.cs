/*
 * Adds a nullable integer TransacaoIdentificada column to the prefixed ExtratoProcessamentoLinha
 * table, and Down removes it.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180430155752, "Criação do Campo [TransacaoIdentificada] na Tabela ExtratoProcessamentoLinha")]
	public class _20180430155752_Criacao_de_Campo_na_Tabela_ExtratoProcessamentoLinha : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamentoLinha");

		#endregion Local Variables

		public override void Up()
		{
			// The column is nullable, so lines that were already processed keep a null value.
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
