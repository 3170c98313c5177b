/*
 * Creates the table ExtratoConfiguracaoParametroApi, with an identity primary key and nullable
 * category, name and value columns, and Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231227284545, "Criacao da Tabela ExtratoConfiguracaoParametroApi")]
public class _20231227284545_Criacao_Da_Tabela_ExtratoConfiguracaoParametroApi : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoParametroApi");

    public override void Up()
    {
        // Codigo is an identity primary key, so inserts leave it out and the database assigns it.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}").Identity()
            .NotNullable()
            .WithColumn("IdDaCategoria").AsInt32().Nullable()
            .WithColumn("Nome").AsAnsiString(100).Nullable()
            .WithColumn("Valor").AsString(500).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
