/*
 * Creates the table with an identity key and nullable columns when the table is missing, and drops
 * it on rollback. Up and Down both check for the table first, so either can run on a database in
 * either state without failing on a missing or duplicate table. The table name is computed once
 * per migration object and shared by both directions and by the key constraint name.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the transfer-between-accounts table on a fresh company database, before the first
/// migration that alters it, with the columns of its entity (those its mapping does not ignore) but
/// QuantidadeAssinaturas, which a later migration adds.
/// </summary>
[Migration(20190821102000, "Criação da tabela IV_IB_TransferenciaEntreConta")]
public class _20190821102000_Criacao_da_Tabela_TransferenciaEntreConta : Migration
{
    /// <summary>
    /// With a table name T, the key constraint below is named PK_T_Id.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TransferenciaEntreConta");

    public override void Up()
    {
        // When the table exists, Up returns before creating anything. Neither this column list nor
        // a changed length ever reaches an existing table, so altering one takes a separate
        // migration.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Id is an identity column, so inserts leave its value to the database.
        // ValorDaTransferencia as decimal(19, 6) keeps six places after the point and at most 13
        // before it, so 1234567890123.123456 fits and a fourteenth integer digit overflows. The
        // boolean columns are nullable, so code reading them must handle null as well as true and
        // false.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ContasAPagarCodigo").AsInt32().Nullable()
            .WithColumn("AutenticacaoDoPagamento").AsString(200).Nullable()
            .WithColumn("NossoNumeroBanco").AsString(50).Nullable()
            .WithColumn("DataDoPagamento").AsDateTime().Nullable()
            .WithColumn("ContratoDestino").AsInt32().Nullable()
            .WithColumn("ContratoOrigem").AsInt32().Nullable()
            .WithColumn("DataCriacaoPagamento").AsDateTime().Nullable()
            .WithColumn("DataLancamento").AsDateTime().Nullable()
            .WithColumn("DataTransferencia").AsDateTime().Nullable()
            .WithColumn("FavorecidoAgencia").AsString(20).Nullable()
            .WithColumn("FavorecidoBanco").AsString(10).Nullable()
            .WithColumn("FavorecidoConta").AsString(30).Nullable()
            .WithColumn("FavorecidoPaisBanco").AsString(10).Nullable()
            .WithColumn("FilialDestinoCodigo").AsInt32().Nullable()
            .WithColumn("Finalidade").AsString(100).Nullable()
            .WithColumn("FormaDePagamentoBanco").AsInt32().Nullable()
            .WithColumn("MeioDePagamento").AsInt32().Nullable()
            .WithColumn("UtilizarContaContabilProvisoria").AsBoolean().Nullable()
            .WithColumn("LcmDestino").AsInt32().Nullable()
            .WithColumn("MultiplasContasOrigem").AsBoolean().Nullable()
            .WithColumn("Observacao").AsString(1000).Nullable()
            .WithColumn("Operacao").AsString(100).Nullable()
            .WithColumn("ProjetoDestino").AsString(100).Nullable()
            .WithColumn("ProtocoloPagamentoOnline").AsString(100).Nullable()
            .WithColumn("Situacao").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("TipoDeTransfrencia").AsInt32().Nullable()
            .WithColumn("Usuario").AsString(100).Nullable()
            .WithColumn("ValorDaTransferencia").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorPorExtenso").AsString(500).Nullable();
    }

    public override void Down()
    {
        // Drops the table whenever it exists, rows included, even one that Up found already
        // present and left alone.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
