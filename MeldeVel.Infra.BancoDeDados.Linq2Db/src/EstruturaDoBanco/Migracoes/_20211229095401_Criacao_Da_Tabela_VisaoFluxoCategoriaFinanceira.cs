/*
 * Creates the prefixed VisaoFluxoCategoriaFinanceira table with an identity key, a nullable
 * integer VisaoFluxoId and two nullable strings, and Down drops it.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20211229095401, "Criação da Tabela VisaoFluxoCategoriaFinanceira")]
public class _20211229095401_Criacao_Da_Tabela_VisaoFluxoCategoriaFinanceira : Migration
{
    private readonly string _nomeDaTabela = "VisaoFluxoCategoriaFinanceira".PrefixoDeTabela();

    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
            .WithColumn("VisaoFluxoId").AsInt32().Nullable()
            .WithColumn("CategoriaId").AsString(50).Nullable()
            .WithColumn("CategoriaNome").AsString(100).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
