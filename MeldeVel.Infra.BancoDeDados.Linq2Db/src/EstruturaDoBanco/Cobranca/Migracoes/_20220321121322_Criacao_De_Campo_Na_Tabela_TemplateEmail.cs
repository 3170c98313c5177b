/*
 * Adds an integer TipoId column to the prefixed TemplateEmail table, defaulting to the Notificacao
 * member of TemplateEmailTipoEnum. Down removes it.
 */
using FluentMigrator;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220321121322, "Criação de campo [TipoId] na tabela [TemplateEmail]")]
	public class _20220321121322_Criacao_De_Campo_Na_Tabela_TemplateEmail : Migration
	{
		public readonly string _nomeDaTabela = "TemplateEmail".PrefixoDaCobranca();

		public override void Up()
		{
			// No Nullable is chained, so rows that already exist receive the default, which is the
			// enum value converted by To<int>.
			Alter.Table(_nomeDaTabela).AddColumn("TipoId").AsInt32().WithDefaultValue(TemplateEmailTipoEnum.Notificacao.To<int>());
		}

		public override void Down()
		{
			Delete.Column("TipoId").FromTable(_nomeDaTabela);
		}
	}
}
