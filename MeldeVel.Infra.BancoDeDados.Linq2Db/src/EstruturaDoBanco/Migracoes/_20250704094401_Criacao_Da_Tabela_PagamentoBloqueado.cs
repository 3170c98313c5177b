/*
 * A FluentMigrator migration that creates a table in Up, with an identity 64-bit key and five
 * columns not marked nullable, and drops it in Down only if the table is present.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;


[Migration(20250704094401, "Criação da Tabela PagamentoBloqueado")]
public class _20250704094401_Criacao_Da_Tabela_PagamentoBloqueado : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentoBloqueado");

    public override void Up()
    {
        // Only Id has no explicit value from the caller. Each insert must supply DocumentoId,
        // TipoDocumento, ParcelaId, Usuario and DataBloqueio because none is marked nullable.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id")
            .AsInt64()
            .PrimaryKey("PK_" + _nomeDaTabela + "_Id")
            .Identity()
            .WithColumn("DocumentoId")
            .AsInt32()
            .WithColumn("TipoDocumento")
            .AsInt32()
            .WithColumn("ParcelaId")
            .AsInt32()
            .WithColumn("Usuario")
            .AsString(100)
            .WithColumn("DataBloqueio")
            .AsDateTime();
    }

    public override void Down()
    {
        // This check makes the rollback return quietly, not fail, when the table is already gone.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}
