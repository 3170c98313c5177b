using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card operators' code tables on a fresh database (the credit statuses, adjustment,
/// capture and transaction types of each consolidator and operator that the card import reads),
/// each with the columns of its entity (no migration creates them). The consolidator loads from
/// 20180403094101 on write their operators under other columns than the ones the operators'
/// mapping reads (consolidadorDeCartao, CodigoDaOperadora, Nome, NomeDaOperadora): they are copied
/// where those are empty, so the import finds each operator of its consolidator.
/// </summary>
[Migration(20261213220029, "Criação das tabelas de códigos das operadoras de cartão")]
public class _20261213220029_Criacao_das_Tabelas_De_Codigos_Das_Operadoras : Migration
{
    private static readonly string[] _nomesDasTabelas =
    {
        "StatusDeCreditoDaOperadora", "TiposDeAjusteDaOperadora", "TiposDeCapturaDaOperadora", "TiposDeTransacaoDaOperadora"
    };

    public override void Up()
    {
        foreach (var nomeDaTabela in _nomesDasTabelas.Select(BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela))
        {
            if (Schema.Table(nomeDaTabela).Exists())
                continue;

            Create.Table(nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + nomeDaTabela + "_Id").Identity().NotNullable()
                .WithColumn("ConsolidadorCodigo").AsString(254).Nullable()
                .WithColumn("OperadoraCodigo").AsString(254).Nullable()
                .WithColumn("Codigo").AsString(254).Nullable()
                .WithColumn("Descricao").AsString(254).Nullable();
        }

        Execute.Sql($"UPDATE \"{BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao")}\" SET " +
            "\"CodigoDoConsolidador\" = COALESCE(\"CodigoDoConsolidador\", \"consolidadorDeCartao\"), \"Codigo\" = COALESCE(\"Codigo\", \"CodigoDaOperadora\"), " +
            "\"Operadora\" = COALESCE(\"Operadora\", \"Nome\", \"NomeDaOperadora\")");
    }

    public override void Down()
    {
        foreach (var nomeDaTabela in _nomesDasTabelas.Select(BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela))
            if (Schema.Table(nomeDaTabela).Exists())
                Delete.Table(nomeDaTabela);
    }
}
