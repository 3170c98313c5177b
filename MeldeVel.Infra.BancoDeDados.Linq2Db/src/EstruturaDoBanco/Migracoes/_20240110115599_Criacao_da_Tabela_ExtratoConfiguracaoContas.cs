using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the bank-statement configuration account table on a fresh company database, before the
/// first migration that alters it, with the columns of its entity, but CertificadoApi,
/// ChaveAutenticacao1Api, ChaveAutenticacao2Api, ChaveAutenticacao3Api, CodigoDaFilial, TokenApi
/// and ValidadeTokenApi, which later migrations add.
/// </summary>
[Migration(20240110115599, "Criação da tabela IV_IB_ExtratoConfiguracaoContas")]
public class _20240110115599_Criacao_da_Tabela_ExtratoConfiguracaoContas : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoContas");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("IdDaConfiguracao").AsInt32().Nullable()
            .WithColumn("BancoCodigo").AsString(100).Nullable()
            .WithColumn("Agencia").AsString(100).Nullable()
            .WithColumn("Conta").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
