using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Adiciona as colunas auxiliares PymntGroup, VolumDscnt, LatePyChrg e InstNum na tabela OCTG do banco de testes.
/// O script é idempotente: verifica se a tabela existe e se as colunas já existem antes de alterar.
/// </summary>
[Migration(20260918143500, "Adiciona colunas de condição de pagamento na tabela OCTG")]
public class _20260918143500_OCTG_Adiciona_Colunas_Condicao_De_Pagamento : Migration
{
    private readonly string _nomeDaTabela = "OCTG";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only PymntGroup is checked. If it exists, all four columns are treated as present; if it
        // is missing, all four are added together in one Alter.
        if (Schema.Table(_nomeDaTabela).Column("PymntGroup").Exists())
            return;

        Alter.Table(_nomeDaTabela)
            .AddColumn("PymntGroup").AsString(100).Nullable()
            .AddColumn("VolumDscnt").AsDecimal().Nullable()
            .AddColumn("LatePyChrg").AsDecimal().Nullable()
            .AddColumn("InstNum").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // PymntGroup is the marker for the whole group, so its absence means none of the four
        // columns are removed.
        if (!Schema.Table(_nomeDaTabela).Column("PymntGroup").Exists())
            return;

        // The four deletes mirror the single Alter in Up and assume all four columns exist
        // together.
        Delete.Column("PymntGroup").FromTable(_nomeDaTabela);
        Delete.Column("VolumDscnt").FromTable(_nomeDaTabela);
        Delete.Column("LatePyChrg").FromTable(_nomeDaTabela);
        Delete.Column("InstNum").FromTable(_nomeDaTabela);
    }
}
