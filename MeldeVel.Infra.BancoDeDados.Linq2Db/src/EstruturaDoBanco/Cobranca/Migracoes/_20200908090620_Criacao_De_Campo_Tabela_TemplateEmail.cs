/*
 * Adds a nullable Inativo flag column to the cobrança TemplateEmail table, choosing its default by
 * database type, and removes the column on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20200908090620, "Criação do campo [Inativo] tabela de [TemplateEmail]")]
    public class _20200908090620_Criacao_De_Campo_Tabela_TemplateEmail : Migration
    {
        public readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmail");

        public override void Up()
        {
            var tipoDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // HANA receives the literal false unquoted through RawSql.Insert, and every other
            // database receives the integer 0. The object cast gives both branches of the
            // conditional one type.
            var valorPadrao = tipoDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            Alter.Table(_nomeDaTabela).AddColumn("Inativo").AsBool(tipoDeConexaoComBancoDeDados.EhHana).Nullable().WithDefaultValue(valorPadrao);
        }

        public override void Down()
        {
            Delete.Column("Inativo").FromTable(_nomeDaTabela);
        }
    }
}
