/*
 * Adds ExibirSomenteTituloFilialUsuario to the cobrança ParametrosGerais table, with a default of
 * false on HANA and 0 elsewhere. Up and Down both check the live schema first, so each direction
 * can run again without error.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20210201125001, "Criação de Campo [ExibirSomenteTituloFilialUsuario] na Tabela Parâmetros Gerais")]
    public class _20210201125001_Criacao_De_Campo_Na_Tabela_Parametro_Geral : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ParametrosGerais");

        public override void Up()
        {
            var tipoDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            var valorPadrao = tipoDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            // Up skips creation when the column already exists, so a rerun does not fail on a
            // duplicate column.
            if (!Schema.Table(_nomeDaTabela).Column("ExibirSomenteTituloFilialUsuario").Exists())
                Create.Column("ExibirSomenteTituloFilialUsuario").OnTable(_nomeDaTabela)
                    .AsBool(tipoDeConexaoComBancoDeDados.EhHana).WithDefaultValue(valorPadrao);

        }

        public override void Down()
        {
            // Down deletes the column only when it is present, so a second rollback does not fail.
            if (Schema.Table(_nomeDaTabela).Column("ExibirSomenteTituloFilialUsuario").Exists())
                Delete.Column("ExibirSomenteTituloFilialUsuario").FromTable(_nomeDaTabela);
        }
    }
}
