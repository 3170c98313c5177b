/*
 * Creates the Process table once, keyed by a 64-bit BatchId with every other column nullable. Up
 * leaves an existing table alone and Down drops it only when present, so both can run on a
 * database in either state. TransactionBehavior.Default in the attribute has FluentMigrator run
 * the migration inside the runner's transaction.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// TaxOne's NF-e transmissions (Process) in the company database, beside its Entidade and Doc:
    /// on a cloud setup TodasAsInvoiceProcesso reads them there.
    /// </summary>
    [Migration(20260924100003, TransactionBehavior.Default)]
    public class _20260924100003_Process_Criacao_de_Tabela : Migration
    {
        /// <summary>
        /// A readonly instance field rather than a constant; Up and Down both read it, so renaming
        /// the table here changes both.
        /// </summary>
        private readonly string _nomeDaTabela = "Process";

        public override void Up()
        {
            // Only the name is checked, so an existing Process table keeps whatever columns it
            // has.
            if (Schema.Table(_nomeDaTabela).Exists()) return;

            // BatchId is a primary key without Identity, so test rows must supply it. Unlike the
            // Int32 identifiers beside it, it is Int64. The string sizes cap test data, as in 200
            // characters for KeyNfe and 4 for ModelId.
            Create.Table(_nomeDaTabela)
                .WithColumn("BatchId").AsInt64().PrimaryKey()
                .WithColumn("CompanyId").AsInt32().Nullable()
                .WithColumn("DocType").AsInt32().Nullable()
                .WithColumn("DocEntry").AsInt32().Nullable()
                .WithColumn("CreateDate").AsDateTime().Nullable()
                .WithColumn("DataDeAutorizacao").AsDateTime().Nullable()
                .WithColumn("KeyNfe").AsString(200).Nullable()
                .WithColumn("StatusId").AsInt32().Nullable()
                .WithColumn("IsManual").AsBoolean().Nullable()
                .WithColumn("IsCanceled").AsBoolean().Nullable()
                .WithColumn("IsChargeBack").AsBoolean().Nullable()
                .WithColumn("IsDisabling").AsBoolean().Nullable()
                .WithColumn("DeliveryAddress").AsString(200).Nullable()
                .WithColumn("ProtocolNumber").AsString(200).Nullable()
                .WithColumn("ModelId").AsString(4).Nullable()
                .WithColumn("LayoutVersionId").AsInt32().Nullable()
                .WithColumn("LayoutVersion").AsString(6).Nullable()
                .WithColumn("EmissionTypeId").AsInt32().Nullable()
                .WithColumn("EntidadeRetiradaId").AsInt32().Nullable()
                .WithColumn("DestinoOperacao").AsInt32().Nullable()
                .WithColumn("EmailCopia").AsString(240).Nullable()
                .WithColumn("GenerateTagDevolutionIpi").AsBoolean().Nullable()
                .WithColumn("NotPrintFooterDisc").AsBoolean().Nullable();
        }

        public override void Down()
        {
            // The existence check makes Down a no-op where the table was never created.
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            Delete.Table(_nomeDaTabela);
        }
    }
}
