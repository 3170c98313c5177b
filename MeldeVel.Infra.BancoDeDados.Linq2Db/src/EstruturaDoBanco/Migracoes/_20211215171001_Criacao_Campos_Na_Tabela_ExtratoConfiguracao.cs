/*
 * Adds eleven nullable columns to the prefixed ExtratoConfiguracao table: one boolean, two
 * integers, one date-time, one 100-character string and six 4000-character strings. Up first
 * resolves the connection-type configuration, and its EhHana flag is passed to the AsBool
 * extension for the only boolean column. Down deletes exactly those eleven columns, so rolling
 * back discards any values stored in them.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20211215171001, "Criação do Campo [ExtratoOnlineApi......] na tabela ExtratoConfiguracao")]
public class _20211215171001_Criacao_Campos_Na_Tabela_ExtratoConfiguracao : Migration
{
    private readonly string _nomeDaTabela = "ExtratoConfiguracao".PrefixoDeTabela();

    public override void Up()
    {
        // Resolution happens inside Up, when the migration runs, because the boolean column
        // definition below depends on the connection type in use.
        var configuracaoDoBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        // The EhHana flag goes to the AsBool extension from the static import, while every other
        // column here uses FluentMigrator's own type methods.
        Create.Column("ExtratoOnlineApi").OnTable(_nomeDaTabela).AsBool(configuracaoDoBancoDeDados.EhHana).Nullable();
        Create.Column("TipoAmbienteApi").OnTable(_nomeDaTabela).AsInt32().Nullable();
        Create.Column("VersaoApi").OnTable(_nomeDaTabela).AsString(100).Nullable();
        // The three key columns, both URL columns and the token column get 4000 characters, while
        // the version column gets only 100.
        Create.Column("ChaveAutenticacao1Api").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("ChaveAutenticacao2Api").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("ChaveAutenticacao3Api").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("UrlTokenApi").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("UrlProcessoApi").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("TokenApi").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("ValidadeTokenApi").OnTable(_nomeDaTabela).AsDateTime().Nullable();
        Create.Column("CertificadoApi").OnTable(_nomeDaTabela).AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Column("ExtratoOnlineApi").FromTable(_nomeDaTabela);
        Delete.Column("TipoAmbienteApi").FromTable(_nomeDaTabela);
        Delete.Column("VersaoApi").FromTable(_nomeDaTabela);
        Delete.Column("ChaveAutenticacao1Api").FromTable(_nomeDaTabela);
        Delete.Column("ChaveAutenticacao2Api").FromTable(_nomeDaTabela);
        Delete.Column("ChaveAutenticacao3Api").FromTable(_nomeDaTabela);
        Delete.Column("UrlTokenApi").FromTable(_nomeDaTabela);
        Delete.Column("UrlProcessoApi").FromTable(_nomeDaTabela);
        Delete.Column("TokenApi").FromTable(_nomeDaTabela);
        Delete.Column("ValidadeTokenApi").FromTable(_nomeDaTabela);
        Delete.Column("CertificadoApi").FromTable(_nomeDaTabela);
    }
}
