/*
 * Adds a boolean column, HabilitarPropriedadeDados, to the prefixed ParametrosGerais table,
 * choosing its type and default by whether the connection is HANA. The connection kind comes from
 * ITiposDeConexaoComBancoDeDados, which is resolved for this migration inside Up, so it is read
 * only when Up runs.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20220610174701, "Criação de Campo [HabilitarPropriedadeDados] na Tabela Parâmetros Gerais")]
    public class _20220610174701_Criacao_De_Campo_Na_Tabela_Parametro_Geral : Migration
    {
        readonly string _nomeDaTabela = "ParametrosGerais".PrefixoDaCobranca();

        public override void Up()
        {
            var _tipoBanco = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // RawSql.Insert writes false into the SQL unquoted rather than as a string literal.
            // The (object) cast gives both branches of the conditional the same type.
            object valorPadrao = _tipoBanco.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("HabilitarPropriedadeDados").OnTable(_nomeDaTabela).AsBool(_tipoBanco.EhHana).WithDefaultValue(valorPadrao).Nullable();
        }

        public override void Down()
        {
            Delete.Column("HabilitarPropriedadeDados").FromTable(_nomeDaTabela);
        }
    }
}
