/*
 * Mirrors the OPCH step for ODPO: one nullable 50-character column plus five nullable 20-character
 * cost-center columns are added when the table exists and removed on rollback. Schema reads happen
 * before any change is queued, so a missing table makes either step return without error.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// Finalidade: Adicionar colunas U_IB_NumeroFaturaDDA e combinações de centro de custo na ODPO.
    /// </summary>
    [Migration(20260101003700)]
    public class _20260101003700_ODPO_Alteracao_de_Colunas : Migration
    {
        private readonly string _nomeDaTabela = "ODPO";

        public override void Up()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            // Presence of U_IB_NumeroFaturaDDA is taken to mean all six columns exist, so Up adds
            // none of them.
            if (Schema.Table(_nomeDaTabela).Column("U_IB_NumeroFaturaDDA").Exists()) return;

            Alter.Table(_nomeDaTabela)
                .AddColumn("U_IB_NumeroFaturaDDA").AsString(50).Nullable()
                .AddColumn("U_IV_IB_CentroDeCusto1").AsString(20).Nullable()
                .AddColumn("U_IV_IB_CentroDeCusto2").AsString(20).Nullable()
                .AddColumn("U_IV_IB_CentroDeCusto3").AsString(20).Nullable()
                .AddColumn("U_IV_IB_CentroDeCusto4").AsString(20).Nullable()
                .AddColumn("U_IV_IB_CentroDeCusto5").AsString(20).Nullable();
        }

        public override void Down()
        {
            if (!Schema.Table(_nomeDaTabela).Exists()) return;
            // Without the marker Down does nothing; with it, all six drops are queued, and the
            // five cost-center drops are not checked one by one.
            if (!Schema.Table(_nomeDaTabela).Column("U_IB_NumeroFaturaDDA").Exists()) return;

            Delete.Column("U_IB_NumeroFaturaDDA").FromTable(_nomeDaTabela);
            Delete.Column("U_IV_IB_CentroDeCusto1").FromTable(_nomeDaTabela);
            Delete.Column("U_IV_IB_CentroDeCusto2").FromTable(_nomeDaTabela);
            Delete.Column("U_IV_IB_CentroDeCusto3").FromTable(_nomeDaTabela);
            Delete.Column("U_IV_IB_CentroDeCusto4").FromTable(_nomeDaTabela);
            Delete.Column("U_IV_IB_CentroDeCusto5").FromTable(_nomeDaTabela);
        }
    }
}
