/*
 * Adds a nullable boolean NaoBloquearCodigoBarrasSegmentoGoverno column to the prefixed
 * ContratoDePagamento table, with a default of true whose literal depends on whether the database
 * is HANA.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180516090602, "Criacao de Campo na Tabela ContratoDePagamento")]
	public class _20180516090602_Criacao_de_Campo_na_Tabela_ContratoDePagamento : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

		#endregion Local Variables

		public override void Up()
		{
			var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

			// On HANA, RawSql.Insert places the text true into the SQL as written rather than as a
			// quoted value. Other databases get the integer 1 instead.
			object valorPadrao = tiposDeConexaoComBancoDeDados.EhHana
									 ? FluentMigrator.RawSql.Insert("true")
									 : 1;

			// The type follows the same EhHana choice as the default, so the default literal fits
			// the column's boolean representation.
			Create.Column("NaoBloquearCodigoBarrasSegmentoGoverno")
				  .OnTable(_nomeDaTabela)
				  .AsBool(tiposDeConexaoComBancoDeDados.EhHana)
				  .Nullable()
				  .WithDefaultValue(valorPadrao);
		}

		public override void Down()
		{
			Delete.Column("NaoBloquearCodigoBarrasSegmentoGoverno")
				  .FromTable(_nomeDaTabela);
		}
	}
}
