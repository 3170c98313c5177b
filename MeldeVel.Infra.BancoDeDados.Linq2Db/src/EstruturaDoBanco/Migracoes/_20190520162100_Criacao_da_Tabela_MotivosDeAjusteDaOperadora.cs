using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card operators' adjustment-reason table on a fresh company database, before the
/// first migration that alters it, with the columns of its entity but the four ledger-account
/// columns that later migrations add.
/// </summary>
[Migration(20190520162100, "Criação da tabela IV_IB_MotivosDeAjusteDaOperadora")]
public class _20190520162100_Criacao_da_Tabela_MotivosDeAjusteDaOperadora : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("MotivosDeAjusteDaOperadora");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsString(50).PrimaryKey("PK_" + _nomeDaTabela + "_Id").NotNullable()
            .WithColumn("ConsolidadorCodigo").AsString(10).Nullable()
            .WithColumn("OperadoraCodigo").AsString(10).Nullable()
            .WithColumn("Codigo").AsString(20).Nullable()
            .WithColumn("Descricao").AsString(200).Nullable()
            .WithColumn("TipoDeAjuste").AsString(50).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
