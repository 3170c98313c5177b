using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the services' error log table (which the log repository also creates before its first insert) on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220051, "Criação da tabela IV_IB_LogsServicosErros")]
public class _20261213220051_Criacao_da_Tabela_LogsServicosErros : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("LogsServicosErros");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("NomeServico").AsString(500).Nullable()
            .WithColumn("MensagemErro").AsString(4000).Nullable()
            .WithColumn("Erro").AsString(4000).Nullable()
            .WithColumn("DataErro").AsDateTime().Nullable()
            .WithColumn("IdArquivo").AsString(4000).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
