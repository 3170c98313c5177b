/*
 * Creates the prefixed VisaoFluxoAgrupamento table with an identity key and three nullable
 * integers, VisaoFluxoId, TipoAgrupamento and Ordem, and Down drops it.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20211229095101, "Criação da Tabela VisaoFluxoAgrupamento")]
public class _20211229095101_Criacao_Da_Tabela_VisaoFluxoAgrupamento : Migration
{
    private readonly string _nomeDaTabela = "VisaoFluxoAgrupamento".PrefixoDeTabela();

    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
            .WithColumn("VisaoFluxoId").AsInt32().Nullable()
            .WithColumn("TipoAgrupamento").AsInt32().Nullable()
            .WithColumn("Ordem").AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
