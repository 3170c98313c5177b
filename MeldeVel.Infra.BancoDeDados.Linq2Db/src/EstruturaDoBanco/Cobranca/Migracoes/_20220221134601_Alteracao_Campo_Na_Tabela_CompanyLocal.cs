/*
 * Raises three custom message columns of the prefixed CompanyLocal table to a common nullable
 * Unicode length of 5000 characters. Up alters them one after another with no existence check, so
 * each must already exist. Down, by contrast, looks each column up through Schema before changing
 * it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220221134601, "Alteracao no campo [MessageCustom, EmailMensagemNotaCustom, EmailMensagemPixCustom] da tabela CompanyLocal")]
	public class _20220221134601_Alteracao_Campo_na_Tabela_CompanyLocal : Migration
	{
		private readonly string _nomeDaTabela = "CompanyLocal".PrefixoDaCobranca();

		/// <summary>
		/// This one length is shared by all three columns in Up. Down uses its own literal sizes
		/// instead of this constant.
		/// </summary>
		private const int TamanhoDosCamposDeMensagem = 5000;

		public override void Up()
		{
			Alter.Column("MessageCustom").OnTable(_nomeDaTabela).AsString(TamanhoDosCamposDeMensagem).Nullable();

			Alter.Column("EmailMensagemNotaCustom").OnTable(_nomeDaTabela).AsString(TamanhoDosCamposDeMensagem).Nullable();

			Alter.Column("EmailMensagemPixCustom").OnTable(_nomeDaTabela).AsString(TamanhoDosCamposDeMensagem).Nullable();
		}

		/// <summary>
		/// Down restores the sizes the columns had before Up (3500, 2000 and 4000), keeping their
		/// data. Each change is guarded, so a missing column is skipped.
		/// </summary>
		public override void Down()
		{
			// Schema queries the live database, so each check reflects the columns present at the
			// moment Down runs.
			if (Schema.Table(_nomeDaTabela).Column("MessageCustom").Exists())
			{
				Alter.Column("MessageCustom").OnTable(_nomeDaTabela).AsString(3500).Nullable();
			}
			if (Schema.Table(_nomeDaTabela).Column("EmailMensagemNotaCustom").Exists())
			{
				Alter.Column("EmailMensagemNotaCustom").OnTable(_nomeDaTabela).AsString(2000).Nullable();
			}
			if (Schema.Table(_nomeDaTabela).Column("EmailMensagemPixCustom").Exists())
			{
				Alter.Column("EmailMensagemPixCustom").OnTable(_nomeDaTabela).AsString(4000).Nullable();
			}
		}
	}
}
