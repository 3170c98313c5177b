/*
 * FluentMigrator migration that creates a table named Doc, with a 64-bit primary key BatchId and a
 * long list of nullable integer, date, boolean, text and decimal columns. Delete.Table drops that
 * table on rollback. Up and Down both check whether the table exists before acting, so either one
 * can run against a database that is already in the target state without failing. Both methods
 * read the same table-name field.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// FluentMigrator orders migrations by this version number and records it once it is applied.
    /// TransactionBehavior.None means the runner opens no transaction around Up or Down.
    /// </summary>
    [Migration(20260924100002, TransactionBehavior.None)]
    public class _20260924100002_Doc_Criacao_de_Tabela : FluentMigrator.Migration
    {
        /// <summary>
        /// Up and Down both read this field, so changing it retargets creation and deletion
        /// together.
        /// </summary>
        private readonly string _nomeDaTabela = "Doc";
        /// <summary>
        /// The early return means an existing Doc table is left as is. Its columns are never
        /// compared with the definition below, so a table with a different shape passes silently,
        /// and the migration is still recorded as applied.
        /// </summary>
        public override void Up()
        {
            // Só cria se não existir
            if (Schema.Table(_nomeDaTabela).Exists()) return;


            // Only BatchId is required, because it is the primary key. Every other column is
            // nullable, so a row can be inserted with just BatchId. The decimal columns use
            // precision 19 and scale 6, which allows 13 digits before the point and 6 after, for
            // example 1234567890123.123456. Each AsString length sets the column size, such as 2
            // for the Uf columns and 2000 for Discriminacao.
            Create
                .Table(_nomeDaTabela)
                  .WithColumn("BatchId").AsInt64().PrimaryKey()
                    .WithColumn("BatchIdUpdated").AsInt64().Nullable()
                    .WithColumn("EntityId").AsInt32().Nullable()
                    .WithColumn("DocType").AsInt32().Nullable()
                    .WithColumn("DocEntry").AsInt32().Nullable()
                    .WithColumn("CreateDate").AsDateTime().Nullable()
                    .WithColumn("KeyNfe").AsString(200).Nullable()
                    .WithColumn("StatusId").AsInt32().Nullable()
                    .WithColumn("IsManual").AsBoolean().Nullable()
                    .WithColumn("SerialNfSe").AsString(30).Nullable()
                    .WithColumn("IsCancel").AsBoolean().Nullable()
                    .WithColumn("CancelId").AsInt32().Nullable()
                    .WithColumn("IsText").AsBoolean().Nullable()
                    .WithColumn("TypeOperation").AsInt32().Nullable()
                    .WithColumn("IbgeCodeOperation").AsInt32().Nullable()
                    .WithColumn("NumRPS").AsInt32().Nullable()
                    .WithColumn("BatchGroupedId").AsInt64().Nullable()
                    .WithColumn("BatchIdSub").AsInt64().Nullable()
                    .WithColumn("NumTransmiting").AsInt32().Nullable()
                    .WithColumn("IsSubstituicao").AsBoolean().Nullable()
                    .WithColumn("DeliveryAddress").AsString(200).Nullable()
                    .WithColumn("DataDeEmissao").AsDateTime().Nullable()
                    .WithColumn("DataAutorizacao").AsDateTime().Nullable()
                    .WithColumn("NumeroLoteCustomizado").AsInt64().Nullable()
                    .WithColumn("SequencialLoteCustomizado").AsInt64().Nullable()
                    .WithColumn("CnpjPrestador").AsString(14).Nullable()
                    .WithColumn("InscricaoMunicipalPrestador").AsString(20).Nullable()
                    .WithColumn("RazaoSocialPrestador").AsString(200).Nullable()
                    .WithColumn("EnderecoPrestador").AsString(200).Nullable()
                    .WithColumn("MunicipioPrestador").AsString(60).Nullable()
                    .WithColumn("UfPrestador").AsString(2).Nullable()
                    .WithColumn("IbgePrestador").AsInt32().Nullable()
                    .WithColumn("CepPrestador").AsString(10).Nullable()
                    .WithColumn("TelefonePrestador").AsString(20).Nullable()
                    .WithColumn("CpfCnpjTomador").AsString(14).Nullable()
                    .WithColumn("InscricaoMunicipalTomador").AsString(20).Nullable()
                    .WithColumn("RazaoSocialTomador").AsString(200).Nullable()
                    .WithColumn("LogradouroTomador").AsString(60).Nullable()
                    .WithColumn("NumeroEnderecoTomador").AsString(10).Nullable()
                    .WithColumn("BairroTomador").AsString(60).Nullable()
                    .WithColumn("CidadeTomador").AsString(60).Nullable()
                    .WithColumn("UfTomador").AsString(2).Nullable()
                    .WithColumn("IbgeTomador").AsInt32().Nullable()
                    .WithColumn("CepTomador").AsString(10).Nullable()
                    .WithColumn("TelefoneTomador").AsString(20).Nullable()
                    .WithColumn("EmailTomador").AsString(100).Nullable()
                    .WithColumn("ItemListaServico").AsString(20).Nullable()
                    .WithColumn("Discriminacao").AsString(2000).Nullable()
                    .WithColumn("ValorPis").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorCofins").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorIr").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorInss").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorCsll").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorDeducoes").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorDescontoIncondicionado").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorDescontoCondicionado").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorOutrasRetencoes").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorServico").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorLiquido").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorAliquotaIss").AsDecimal(19, 6).Nullable()
                    .WithColumn("ValorIss").AsDecimal(19, 6).Nullable()
                    .WithColumn("IssRetido").AsDecimal(19, 6).Nullable()
                    .WithColumn("QtdServicos").AsDecimal(19, 6).Nullable();
        }

        /// <summary>
        /// Down mirrors Up. It returns without doing anything when the table is missing, so rolling
        /// back a database where Doc was never created or was already dropped does not throw.
        /// </summary>
        public override void Down()
        {
            // Só apaga se existir
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            // Dropping the table discards every row in it, and nothing here copies the data
            // elsewhere first.
            Delete.Table(_nomeDaTabela);
        }
    }
}
