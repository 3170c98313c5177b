/*
 * Adds the same eleven nullable columns to each of OPCH, ODPO and ORPC, then adds two decimal
 * columns to ODPO alone. Each step checks first, so a rerun leaves tables that already have the
 * columns untouched. For the eleven, the check looks only at Model, so a table that has Model is
 * skipped as a whole. For the pair, it looks only at PaidSumSc. Down removes all thirteen without
 * checking.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The columns of the purchase documents (OPCH, ODPO, ORPC) that MeldeVel.Dominio's DocumentoDoSap maps and the tables lacked, with
/// the types of that mapping, and the paid and applied down-payment sums of ODPO that AdiantamentoFornecedor maps.
/// </summary>
[Migration(20260101020009)]
public class _20260101020009_Documentos_De_Compra_Adiciona_Colunas_Do_Documento_Do_Sap : Migration
{
    /// <summary>
    /// Up and Down both walk this array, so a table added here gains the eleven columns in Up and
    /// loses them in Down.
    /// </summary>
    private static readonly string[] Documentos = { "OPCH", "ODPO", "ORPC" };

    public override void Up()
    {
        foreach (var tabela in Documentos)
        {
            // Model stands for the whole group: if it exists, the other ten are assumed present
            // and none is added.
            if (Schema.Table(tabela).Column("Model").Exists()) continue;
            Alter.Table(tabela)
                .AddColumn("Model").AsInt32().Nullable()
                .AddColumn("SeqCode").AsInt32().Nullable()
                .AddColumn("Installmnt").AsInt32().Nullable()
                .AddColumn("Address").AsString(254).Nullable()
                .AddColumn("TransId").AsInt32().Nullable()
                .AddColumn("DiscPrcnt").AsDecimal(19, 6).Nullable()
                .AddColumn("FatherCard").AsString(15).Nullable()
                .AddColumn("FatherType").AsString(1).Nullable()
                .AddColumn("AtcEntry").AsInt32().Nullable()
                .AddColumn("CtlAccount").AsString(15).Nullable()
                .AddColumn("Max1099").AsDecimal(19, 6).Nullable();
        }
        // This runs after the loop and apart from it, so ODPO gains PaidSumSc and DpmApplSc even
        // when the loop skipped ODPO.
        if (!Schema.Table("ODPO").Column("PaidSumSc").Exists())
            Alter.Table("ODPO")
                .AddColumn("PaidSumSc").AsDecimal(19, 6).Nullable()
                .AddColumn("DpmApplSc").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        // The same eleven names are removed from every table in the array. Each Delete.Column call
        // lists every column to drop from that table.
        foreach (var tabela in Documentos)
            Delete.Column("Model").Column("SeqCode").Column("Installmnt").Column("Address").Column("TransId").Column("DiscPrcnt")
                .Column("FatherCard").Column("FatherType").Column("AtcEntry").Column("CtlAccount").Column("Max1099").FromTable(tabela);
        // ODPO's own pair is removed last, mirroring Up.
        Delete.Column("PaidSumSc").Column("DpmApplSc").FromTable("ODPO");
    }
}
