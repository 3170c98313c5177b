/*
 * Creates, on a database that lacks it, the instalment table for customer transfers: an identity
 * key and nullable columns for document numbers, customer, dates, amounts, branch, status, project
 * and currency. Up and Down share one prefixed table name held in a field, so both always address
 * the same table. Up leaves an existing table untouched and Down drops the table only when it is
 * present, so neither fails on a database in either state.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the customer-transfer instalment table on a fresh company database, before the first
/// migration that alters it, with the columns of its entity, but TransacaoId and ChaveDeAcesso,
/// which later migrations add.
/// </summary>
[Migration(20230320074125, "Criação da tabela IV_IB_TransferenciaParaClienteParcela")]
public class _20230320074125_Criacao_da_Tabela_TransferenciaParaClienteParcela : Migration
{
    /// <summary>
    /// Built once per instance by the prefix helper, and the key name is derived from it: for a
    /// table named T the key is PK_T_Id.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TransferenciaParaClienteParcela");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only Id is required, and the database generates it. Decimal columns hold 19 digits with
        // 6 after the point, so up to 13 before it, as in 1234567890123.123456.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("TransferenciaId").AsInt32().Nullable()
            .WithColumn("NumeroInterno").AsInt32().Nullable()
            .WithColumn("NumeroManual").AsInt32().Nullable()
            .WithColumn("NumeroDocumento").AsInt32().Nullable()
            .WithColumn("NumeroNota").AsInt32().Nullable()
            .WithColumn("CodigoDoTipoDeDocumento").AsInt32().Nullable()
            .WithColumn("DescricaoTipoDeDocumento").AsString(100).Nullable()
            .WithColumn("CodigoCliente").AsString(100).Nullable()
            .WithColumn("NomeCliente").AsString(100).Nullable()
            .WithColumn("DataLancamento").AsDateTime().Nullable()
            .WithColumn("DataVencimento").AsDateTime().Nullable()
            .WithColumn("DataDocumento").AsDateTime().Nullable()
            .WithColumn("TotalNota").AsDecimal(19, 6).Nullable()
            .WithColumn("NumeroDaParcela").AsInt32().Nullable()
            .WithColumn("ValorParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("SaldoParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("TotalAPagar").AsDecimal(19, 6).Nullable()
            .WithColumn("CodigoDaFilial").AsInt32().Nullable()
            .WithColumn("CodigoDoStatusDaParcela").AsString(100).Nullable()
            .WithColumn("Observacao").AsString(100).Nullable()
            .WithColumn("Projeto").AsString(100).Nullable()
            .WithColumn("TaxaMoeda").AsDecimal(19, 6).Nullable()
            .WithColumn("Moeda").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
