/*
 * Creates the prefixed ContratoBancarioDePagamentoParametroApi table, which holds name and value
 * pairs tied to a contract code. Down deletes the whole table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221206085945, "Criacao da Tabela ContratoBancarioDePagamentoParametroApi")]
public class _20221206085945_Criacao_Da_Tabela_ContratoBancarioDePagamentoParametroApi : Migration
{
    private readonly string _nomeDaTabela = "ContratoBancarioDePagamentoParametroApi".PrefixoDeTabela();

    public override void Up()
    {
        // Codigo is an identity primary key named "PK_" plus the prefixed table name. Nome is
        // non-Unicode with 100 characters, and Valor is Unicode with 500.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity().NotNullable()
            .WithColumn("ContratoCodigo").AsInt32().Nullable()
            .WithColumn("Nome").AsAnsiString(100).Nullable()
            .WithColumn("Valor").AsString(500).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
