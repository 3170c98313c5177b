using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the table of the card operators of each consolidator, where it is missing: no migration
/// creates it, and the consolidator loads from 20180403094101 on insert their operators into it,
/// under the column names each of them writes (the mapping reads CodigoDoConsolidador, Codigo and
/// Operadora).
/// </summary>
[Migration(20180403094090, "Criação da tabela [OperadorasDeCartao]")]
public class _20180403094090_Criacao_da_Tabela_OperadorasDeCartao : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("CodigoDoConsolidador").AsString(10).Nullable()
            .WithColumn("consolidadorDeCartao").AsString(10).Nullable()
            .WithColumn("Codigo").AsString(10).Nullable()
            .WithColumn("CodigoDaOperadora").AsString(10).Nullable()
            .WithColumn("Operadora").AsString(100).Nullable()
            .WithColumn("Nome").AsString(100).Nullable()
            .WithColumn("NomeDaOperadora").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
