/*
 * Redefines OccurrenceCode on the prefixed ReturnOfBankConfiguration table as a nullable Unicode
 * string of up to 20 characters. When Up runs, the database converts any existing values to that
 * type.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220112150155, "Alteração do campo [OccurrenceCode] para tipo string na tabela ReturnOfBankConfiguration")]
	public class _20220112150155_Alteracao_Campo_na_Tabela_ReturnOfBankConfiguration : Migration
	{
		private readonly string _nomeDaTabela = "ReturnOfBankConfiguration".PrefixoDaCobranca();

		public override void Up()
		{
			Alter.Column("OccurrenceCode").OnTable(_nomeDaTabela).AsString(20).Nullable();
		}

		public override void Down() { }
	}
}
