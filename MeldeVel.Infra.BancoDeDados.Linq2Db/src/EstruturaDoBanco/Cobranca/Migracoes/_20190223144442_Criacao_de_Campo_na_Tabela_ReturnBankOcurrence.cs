/*
 * FluentMigrator migration that adds four nullable columns to an existing table: an integer
 * ParcelaId, a decimal ValorDaParcela and two dates.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20190223144442, "Criação dos campos [] na tabela ReturnBankOcurrence")]
	public class _20190223144442_Criacao_de_Campo_na_Tabela_ReturnBankOcurrence : Migration
	{
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ReturnBankOcurrence");

		public override void Up()
		{
			// Each column is nullable, so rows already in the table stay valid when the column is
			// added without a default value.
			Create
				.Column("ParcelaId")
				.OnTable(_nomeDaTabela)
				.AsInt32()
				.Nullable()
				;

			Create
				.Column("ValorDaParcela")
				.OnTable(_nomeDaTabela)
				.AsDecimal()
				.Nullable()
				;

			Create
				.Column("VencimentoBoleto")
				.OnTable(_nomeDaTabela)
				.AsDateTime()
				.Nullable()
				;

			Create
				.Column("DataDoDocumento")
				.OnTable(_nomeDaTabela)
				.AsDateTime()
				.Nullable()
				;
		}

		public override void Down()
		{
			// Each Delete undoes one Create from Up, so after rollback the table has none of the
			// four columns.
			Delete.Column("ParcelaId").FromTable(_nomeDaTabela);
			Delete.Column("ValorDaParcela").FromTable(_nomeDaTabela);
			Delete.Column("VencimentoBoleto").FromTable(_nomeDaTabela);
			Delete.Column("DataDoDocumento").FromTable(_nomeDaTabela);
		}
	}
}
