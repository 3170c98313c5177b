/*
 * Adds GerarSegmentoF to the prefixed ContratoDePagamento table, with a false default built the
 * same way as for NaoGerarSegmentoF. Down drops the column, so this step can be reverted.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230308103401, "Alteração do Campo [NaoGerarSegmentoF] na Tabela ContratoDePagamento alterado para [GerarSegmentoF] e definido com false como padrão")]
public class _20230308103401_Alteracao_no_Campo_NaoGerarSegmentoF_na_Tabela_ContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("ContratoDePagamento");

    public override void Up()
    {
        var connectionType = PadraoParaInjecaoDependeciaDb.ResolveParaDb<Dominio.ContextoDaAplicacao.ITiposDeConexaoComBancoDeDados>(this);
        object defaultFalse = connectionType.EhHana ? RawSql.Insert("false") : 0;
        // EhHana feeds both AsBool and the default, so the column type and its default always
        // follow the same connection kind.
        Alter.Table(_nomeDaTabela).AddColumn("GerarSegmentoF").AsBool(connectionType.EhHana).WithDefaultValue(defaultFalse);
    }
    public override void Down()
    {
        Delete.Column("GerarSegmentoF").FromTable(_nomeDaTabela);
    }
}
