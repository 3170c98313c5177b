/*
 * A migration that creates the table of individual debit return lines. Each row holds customer
 * identification, bank agency, due and movement dates, amount, currency, control number, return
 * and movement codes, and processing outcome. The table name comes from PrefixoDaCobranca. The
 * primary key and index names are built by prefixing it with "PK_" and "IDX_".
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20180316074856, "Criação da Tabela RetornoDeDebitoCcLinha")]
public class _20180316074856_Criacao_da_Tabela_RetornoDeDebitoCcLinha : Migration
{
    readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RetornoDeDebitoCcLinha");

    public override void Up()
    {
        // Every column except Id is nullable.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity()
            .WithColumn("RetornoId").AsInt32().Nullable().Indexed("IDX_" + _nomeDaTabela + "_RetornoId")
            .WithColumn("Situacao").AsInt32().Nullable()
            .WithColumn("Identificado").AsBool().Nullable()
            .WithColumn("TipoOcorrencia").AsString(10).Nullable()
            .WithColumn("Ocorrencia").AsString(150).Nullable()
            .WithColumn("ClienteNaEmpresa").AsString(30).Nullable()
            .WithColumn("AgenciaDebito").AsString(10).Nullable()
            .WithColumn("ClienteNoBanco").AsString(30).Nullable()
            .WithColumn("ClienteNaEmpresaNovo").AsString(30).Nullable()
            .WithColumn("DataVencimento").AsDate().Nullable()
            .WithColumn("ValorDebito").AsDecimal().Nullable()
            .WithColumn("DataMovimento").AsDate().Nullable()
            .WithColumn("CodigoMoeda").AsString(10).Nullable()
            .WithColumn("NumeroDeControle").AsString(50).Nullable()
            .WithColumn("CodigoDeRetorno").AsInt32().Nullable()
            .WithColumn("CodigoMovimento").AsInt32().Nullable()
            .WithColumn("NomeDoCliente").AsString(100).Nullable()
            .WithColumn("TipoCnpjCpf").AsInt32().Nullable()
            .WithColumn("CnpjCpf").AsString(20).Nullable()
            .WithColumn("CidadeDoCliente").AsString(100).Nullable()
            .WithColumn("UfDoCliente").AsString(10).Nullable()
            .WithColumn("Processado").AsBool().Nullable()
            .WithColumn("ErroDeProcessamento").AsString(150).Nullable();
    }

    public override void Down()
    {
        // The RetornoId index is dropped with the table, so it needs no separate delete.
        Delete.Table(_nomeDaTabela);
    }
}
