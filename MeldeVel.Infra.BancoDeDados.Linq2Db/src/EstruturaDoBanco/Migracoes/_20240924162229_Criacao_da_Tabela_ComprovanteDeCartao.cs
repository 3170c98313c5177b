/*
 * Creates, on a database that lacks it, the card receipt table. It has an identity key and
 * nullable columns for the receipt, instalment, NSU and sales summary numbers, the sale, due,
 * recognition, process and cancellation dates, match flags, sale and payment movement links, bank
 * account details, and chargeback and cancellation details. Up and Down share the prefixed name
 * from one field; Up skips an existing table and Down drops it only when present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card receipt table on a fresh company database, before the first migration that
/// alters it, with the columns of its entity, but Origem, which later migrations add.
/// </summary>
[Migration(20240924162229, "Criação da tabela IV_IB_ComprovanteDeCartao")]
public class _20240924162229_Criacao_da_Tabela_ComprovanteDeCartao : Migration
{
    /// <summary>
    /// Built once per instance; the key name is PK_ plus this name plus _Id.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ComprovanteDeCartao");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Reconhecido and ConciliadoManual are Int32 columns, not booleans, and every text column
        // is limited to 100 characters.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ComprovanteId").AsInt32().Nullable()
            .WithColumn("Comprovante").AsString(100).Nullable()
            .WithColumn("Parcela").AsString(100).Nullable()
            .WithColumn("NumeroDoDocNsu").AsString(100).Nullable()
            .WithColumn("NumeroDoResumoDeVenda").AsString(100).Nullable()
            .WithColumn("DataDoResumoDeVenda").AsDateTime().Nullable()
            .WithColumn("DataDeVencimento").AsDateTime().Nullable()
            .WithColumn("DataReconhecimento").AsDateTime().Nullable()
            .WithColumn("DataDoProcesso").AsDateTime().Nullable()
            .WithColumn("DataCancelamento").AsDateTime().Nullable()
            .WithColumn("Reconhecido").AsInt32().Nullable()
            .WithColumn("ConciliadoManual").AsInt32().Nullable()
            .WithColumn("MovimentoVendaId").AsInt32().Nullable()
            .WithColumn("MovimentoPagamentoId").AsInt32().Nullable()
            .WithColumn("Banco").AsString(100).Nullable()
            .WithColumn("Agencia").AsString(100).Nullable()
            .WithColumn("ContaCorrente").AsString(100).Nullable()
            .WithColumn("NumeroDoProcessoDeChargeBack").AsString(100).Nullable()
            .WithColumn("MotivoCancelamento").AsString(100).Nullable()
            .WithColumn("OrigemCancelamento").AsString(100).Nullable();
    }

    public override void Down()
    {
        // The check keeps a rollback from failing where the table is absent.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
