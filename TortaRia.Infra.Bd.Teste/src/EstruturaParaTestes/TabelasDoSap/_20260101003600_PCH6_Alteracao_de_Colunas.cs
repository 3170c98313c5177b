/*
 * Adds six nullable columns to PCH6 (two Int32, one double, and strings of 254, 4000 and 16
 * characters) and drops them on rollback. Both directions return early when the table is missing,
 * and one marker column decides whether the whole set is handled.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// Finalidade: Adicionar campos bancários e taxa na PCH6 (reflexo da OPCH).
    /// </summary>
    [Migration(20260101003600)]
    public class _20260101003600_PCH6_Alteracao_de_Colunas : Migration
    {
        private readonly string _nomeDaTabela = "PCH6";

        public override void Up()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            // U_IB_TipoImposto stands for the whole set: if it exists, Up adds nothing.
            if (Schema.Table(_nomeDaTabela).Column("U_IB_TipoImposto").Exists()) return;

            // Every column is nullable, so they can be added to a table that already holds rows
            // without supplying defaults.
            Alter.Table(_nomeDaTabela)
                .AddColumn("U_IB_TipoImposto").AsInt32().Nullable()
                .AddColumn("U_LinhaDigitavel").AsString(254).Nullable()
                .AddColumn("U_QrCodePix").AsString(4000).Nullable()
                .AddColumn("U_IV_Desconto").AsDouble().Nullable()
                .AddColumn("U_TipoTransfRealizar").AsInt32().Nullable()
                .AddColumn("U_IdentificadorFgts").AsString(16).Nullable();
        }

        public override void Down()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            // The same marker gates Down; once it is present, the other five columns are dropped
            // without their own existence checks.
            if (!Schema.Table(_nomeDaTabela).Column("U_IB_TipoImposto").Exists()) return;

            Delete.Column("U_IB_TipoImposto").FromTable(_nomeDaTabela);
            Delete.Column("U_LinhaDigitavel").FromTable(_nomeDaTabela);
            Delete.Column("U_QrCodePix").FromTable(_nomeDaTabela);
            Delete.Column("U_IV_Desconto").FromTable(_nomeDaTabela);
            Delete.Column("U_TipoTransfRealizar").FromTable(_nomeDaTabela);
            Delete.Column("U_IdentificadorFgts").FromTable(_nomeDaTabela);
        }
    }
}
