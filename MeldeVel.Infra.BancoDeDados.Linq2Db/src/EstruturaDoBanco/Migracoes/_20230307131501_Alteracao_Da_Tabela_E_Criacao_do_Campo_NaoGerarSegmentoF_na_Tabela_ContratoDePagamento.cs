/*
 * Adds the boolean column NaoGerarSegmentoF to the prefixed ContratoDePagamento table. The
 * column's type flag and its default value both depend on the connection kind that is resolved
 * when the migration runs.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230307131501, "Implementação do Campo [NaoGerarSegmentoF] na Tabela ContratoDePagamento")]
public class _20230307131501_Alteracao_Da_Tabela_E_Criacao_do_Campo_NaoGerarSegmentoF_na_Tabela_ContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("ContratoDePagamento");

    public override void Up()
    {
        // The connection kind is resolved through the migration instance, and both the default and
        // the AsBool argument below depend on it.
        var connectionType = PadraoParaInjecaoDependeciaDb.ResolveParaDb<Dominio.ContextoDaAplicacao.ITiposDeConexaoComBancoDeDados>(this);
        // On HANA the default goes through RawSql.Insert, so the keyword false lands unquoted in
        // the DDL; other connections get the integer 0.
        object defaultFalse = connectionType.EhHana ? RawSql.Insert("false") : 0;
        Create.Column("NaoGerarSegmentoF").OnTable(_nomeDaTabela).AsBool(connectionType.EhHana).WithDefaultValue(defaultFalse);
    }
    public override void Down()
    {
    }
}
