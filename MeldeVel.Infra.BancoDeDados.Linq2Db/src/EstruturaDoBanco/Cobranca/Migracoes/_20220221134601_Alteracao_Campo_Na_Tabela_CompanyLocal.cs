using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220221134601, "Alteracao no campo [MessageCustom, EmailMensagemNotaCustom, EmailMensagemPixCustom] da tabela CompanyLocal")]
	public class _20220221134601_Alteracao_Campo_na_Tabela_CompanyLocal : Migration
	{
		private readonly string _nomeDaTabela = "CompanyLocal".PrefixoDaCobranca();

		/// <summary>
		/// One size shared by all three message columns, so they stay in step.
		/// </summary>
		private const int TamanhoDosCamposDeMensagem = 5000;

		/// <summary>
		/// Widens three existing columns to nullable strings of 5000. The columns are altered, not
		/// created, so they must already exist.
		/// </summary>
		public override void Up()
		{
			Alter.Column("MessageCustom").OnTable(_nomeDaTabela).AsString(TamanhoDosCamposDeMensagem).Nullable();

			Alter.Column("EmailMensagemNotaCustom").OnTable(_nomeDaTabela).AsString(TamanhoDosCamposDeMensagem).Nullable();

			Alter.Column("EmailMensagemPixCustom").OnTable(_nomeDaTabela).AsString(TamanhoDosCamposDeMensagem).Nullable();
		}

		/// <summary>
		/// Down drops the columns, and their data with them, instead of restoring the old sizes.
		/// Each drop is guarded, so a missing column is skipped.
		/// </summary>
		public override void Down()
		{
			if (Schema.Table(_nomeDaTabela).Column("MessageCustom").Exists())
			{
				Delete.Column("MessageCustom").FromTable(_nomeDaTabela);
			}
			if (Schema.Table(_nomeDaTabela).Column("EmailMensagemNotaCustom").Exists())
			{
				Delete.Column("EmailMensagemNotaCustom").FromTable(_nomeDaTabela);
			}
			if (Schema.Table(_nomeDaTabela).Column("EmailMensagemPixCustom").Exists())
			{
				Delete.Column("EmailMensagemPixCustom").FromTable(_nomeDaTabela);
			}
		}
	}
}
