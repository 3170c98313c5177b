/*
 * Adds four nullable columns to the prefixed FilialDoContratoDePagamento table: one boolean with a
 * false default and three strings. The connection kind picks both the boolean's type flag and its
 * default, and Down drops all four columns.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230315152652, "Criação dos Campos [Transitoria, ContaDebito, ContaCredito, ObservacaoLcm] na Tabela ContratoDePagamento")]
public class _20230315152652_Criacao_de_Campos_na_Tabela_FilialDoContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("FilialDoContratoDePagamento");

    public override void Up()
    {
        var connectionType = PadraoParaInjecaoDependeciaDb.ResolveParaDb<Dominio.ContextoDaAplicacao.ITiposDeConexaoComBancoDeDados>(this);
        // HANA gets the unquoted literal false via RawSql.Insert, while other connections get the
        // integer 0.
        object defaultFalse = connectionType.EhHana ? RawSql.Insert("false") : 0;

        // Transitoria is nullable yet has a default, so inserts that omit it receive false, while
        // an explicit null is still accepted.
        Create.Column("Transitoria").OnTable(_nomeDaTabela).AsBool(connectionType.EhHana).Nullable().WithDefaultValue(defaultFalse);
        Create.Column("ContaDebito").OnTable(_nomeDaTabela).AsString(50).Nullable();
        Create.Column("ContaCredito").OnTable(_nomeDaTabela).AsString(50).Nullable();
        Create.Column("ObservacaoLcm").OnTable(_nomeDaTabela).AsString(4000).Nullable();
    }
    public override void Down()
    {
        Delete.Column("Transitoria").FromTable(_nomeDaTabela);
        Delete.Column("ContaDebito").FromTable(_nomeDaTabela);
        Delete.Column("ContaCredito").FromTable(_nomeDaTabela);
        Delete.Column("ObservacaoLcm").FromTable(_nomeDaTabela);
    }
}
