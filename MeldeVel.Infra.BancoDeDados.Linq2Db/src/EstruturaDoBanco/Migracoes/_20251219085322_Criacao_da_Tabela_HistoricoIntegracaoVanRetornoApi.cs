/*
 * Creates the HistoricoIntegracaoVanRetornoApi table on Up and drops it, with all its rows, on
 * Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20251219085322, "Criação da Tabela HistoricoIntegracaoVanRetornoApi")]
public class _20251219085322_Criacao_da_Tabela_HistoricoIntegracaoVanRetornoApi : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("HistoricoIntegracaoVanRetornoApi");

    public override void Up()
    {
        Create.Table(_nomeDaTabela)
        .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
        .WithColumn("ConteudoRetorno").AsString(4000).Nullable()
        .WithColumn("ConteudoEnvio").AsString(1000).Nullable()
        .WithColumn("TamanhoArquivo").AsInt64().Nullable()
        .WithColumn("DataProcesso").AsDateTime().Nullable()
        .WithColumn("HistoricoIntegracaoId").AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
