/*
 * Creates, on a database that lacks it, the customer transfer table. It has an identity key and
 * nullable columns for the transfer code, Pix key and type, payment authentication and bank
 * numbers, dates, payee bank details, purpose, status codes, user and amount. Both Up and Down
 * read the table name from one prefixed field, so they address the same table. Up returns when the
 * table exists, keeping its current columns, and Down drops the table only when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the customer-transfer table on a fresh company database, before the first migration that
/// alters it, with the columns of its entity that its mapping does not ignore, but
/// ItemDeFormulario, which a later migration adds.
/// </summary>
[Migration(20250228154600, "Criação da tabela IV_IB_TransferenciaParaCliente")]
public class _20250228154600_Criacao_da_Tabela_TransferenciaParaCliente : Migration
{
    /// <summary>
    /// Built once per instance; the key name is this name between PK_ and _Id.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TransferenciaParaCliente");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only Id is required, and the database generates it. Codes such as TipoChavePix, Situacao
        // and Status are Int32, text columns take up to 254 characters, and ValorDaTransferencia
        // holds 19 digits with 6 decimals.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("CodigoTransferenciaSap").AsInt32().Nullable()
            .WithColumn("ChavePix").AsString(254).Nullable()
            .WithColumn("TipoChavePix").AsInt32().Nullable()
            .WithColumn("TxIdPix").AsString(254).Nullable()
            .WithColumn("AutenticacaoDoPagamento").AsString(254).Nullable()
            .WithColumn("NossoNumeroBanco").AsString(254).Nullable()
            .WithColumn("DataLancamento").AsDateTime().Nullable()
            .WithColumn("CodigoCliente").AsString(254).Nullable()
            .WithColumn("ContratoOrigem").AsInt32().Nullable()
            .WithColumn("DataCriacaoPagamento").AsDateTime().Nullable()
            .WithColumn("DataDoPagamento").AsDateTime().Nullable()
            .WithColumn("DataTransferencia").AsDateTime().Nullable()
            .WithColumn("FavorecidoAgencia").AsString(254).Nullable()
            .WithColumn("FavorecidoBanco").AsString(254).Nullable()
            .WithColumn("FavorecidoConta").AsString(254).Nullable()
            .WithColumn("Finalidade").AsString(254).Nullable()
            .WithColumn("FormaDePagamentoBanco").AsInt32().Nullable()
            .WithColumn("NomeCliente").AsString(254).Nullable()
            .WithColumn("Observacao").AsString(254).Nullable()
            .WithColumn("QuantidadeAssinaturas").AsInt32().Nullable()
            .WithColumn("ProtocoloPagamentoOnline").AsString(254).Nullable()
            .WithColumn("Situacao").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("TipoDeTransfrencia").AsInt32().Nullable()
            .WithColumn("Usuario").AsString(254).Nullable()
            .WithColumn("ValorDaTransferencia").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorPorExtenso").AsString(254).Nullable();
    }

    public override void Down()
    {
        // Checked first, so that a rollback on a database without the table does not fail.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
