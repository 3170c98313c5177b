/*
 * Adds a boolean EnviarEmAnexoXml column to the prefixed TemplateEmail table, picking its type and
 * default by database kind just as the HabilitarPropriedadeDados migration does. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
	[Migration(20220620140404, "Criação de campo [EnviarEmAnexoXml] na tabela [TemplateEmail]")]
	public class _20220620140404_Criacao_De_Campo_Enviar_Xml_Na_Tabela_TemplateEmail : Migration
	{
		readonly string _nomeDaTabela = "TemplateEmail".PrefixoDaCobranca();

		public override void Up()
		{
			var _tipoBanco = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

			object valorPadrao = _tipoBanco.EhHana ? RawSql.Insert("false") : (object)0;

			// Unlike that migration, no Nullable is chained here, so existing rows receive the
			// false or 0 default.
			Alter.Table(_nomeDaTabela).AddColumn("EnviarEmAnexoXml").AsBool(_tipoBanco.EhHana).WithDefaultValue(valorPadrao);
		}

		public override void Down()
		{
			Delete.Column("EnviarEmAnexoXml").FromTable(_nomeDaTabela);
		}
	}
}
