/*
 * Adds four nullable columns to OJDT when the table exists and removes them on rollback, reading
 * the live schema before any change is queued, so a missing table or an earlier run ends Up
 * quietly.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// Finalidade: Adicionar colunas Ref1, U_IB_NumeroFaturaDDA, UserSign e SeriesStr na OJDT.
    /// </summary>
    [Migration(20260101003400)]
    public class _20260101003400_OJDT_Alteracao_de_Colunas : Migration
    {
        /// <summary>
        /// Table name shared by Up and Down, so both directions act on the same table.
        /// </summary>
        private readonly string _nomeDaTabela = "OJDT";

        public override void Up()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            // Ref1 alone stands for all four columns: if it already exists Up adds none of them,
            // even if the others are missing.
            if (Schema.Table(_nomeDaTabela).Column("Ref1").Exists()) return;

            Alter.Table(_nomeDaTabela)
                .AddColumn("Ref1").AsString(11).Nullable()
                .AddColumn("U_IB_NumeroFaturaDDA").AsString(50).Nullable()
                .AddColumn("UserSign").AsInt16().Nullable()
                .AddColumn("SeriesStr").AsString(3).Nullable();
        }

        public override void Down()
        {
            // Down checks each column separately, so it can also remove a partial set one column
            // at a time without failing on absent ones.
            if (Schema.Table(_nomeDaTabela).Column("Ref1").Exists())
                Delete.Column("Ref1").FromTable(_nomeDaTabela);

            if (Schema.Table(_nomeDaTabela).Column("U_IB_NumeroFaturaDDA").Exists())
                Delete.Column("U_IB_NumeroFaturaDDA").FromTable(_nomeDaTabela);

            if (Schema.Table(_nomeDaTabela).Column("UserSign").Exists())
                Delete.Column("UserSign").FromTable(_nomeDaTabela);

            if (Schema.Table(_nomeDaTabela).Column("SeriesStr").Exists())
                Delete.Column("SeriesStr").FromTable(_nomeDaTabela);
        }
    }
}
