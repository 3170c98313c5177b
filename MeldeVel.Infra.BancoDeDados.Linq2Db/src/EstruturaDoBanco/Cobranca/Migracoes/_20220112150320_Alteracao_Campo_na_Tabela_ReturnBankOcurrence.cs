/*
 * Redefines OccurrenceCode on the prefixed ReturnBankOcurrence table as a nullable Unicode string
 * of 20 characters, the same definition this column gets in ReturnOfBankConfiguration.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	/// <summary>
	/// This version is higher than the ReturnOfBankConfiguration change, so FluentMigrator applies
	/// it afterwards when both are pending.
	/// </summary>
	[Migration(20220112150320, "Alteração do campo [OccurrenceCode] para tipo string na tabela ReturnBankOcurrence")]
	public class _20220112150320_Alteracao_Campo_na_Tabela_ReturnBankOcurrence : Migration
	{
		private readonly string _nomeDaTabela = "ReturnBankOcurrence".PrefixoDaCobranca();

		public override void Up()
		{
			Alter.Column("OccurrenceCode").OnTable(_nomeDaTabela).AsString(20).Nullable();
		}

		public override void Down() { }
	}
}
