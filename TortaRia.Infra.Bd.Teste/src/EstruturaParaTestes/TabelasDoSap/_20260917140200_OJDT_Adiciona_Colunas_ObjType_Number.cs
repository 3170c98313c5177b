using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Adiciona as colunas auxiliares ObjType e Number na tabela OJDT do banco de testes.
/// O script é idempotente: verifica se a tabela existe e se as colunas já existem antes de alterar.
/// </summary>
[Migration(20260917140200, "Adiciona as colunas ObjType e Number na tabela de fixture OJDT")]
public class _20260917140200_OJDT_Adiciona_Colunas_ObjType_Number : Migration
{
    private readonly string _nomeDaTabela = "OJDT";

    public override void Up()
    {
        // When OJDT is absent nothing is added; this step never creates the table.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Each column is checked on its own, so a table that already has one of them gets only the
        // other.
        if (!Schema.Table(_nomeDaTabela).Column("ObjType").Exists())
        {
            Alter.Table(_nomeDaTabela)
                .AddColumn("ObjType").AsString(20).Nullable();
        }

        if (!Schema.Table(_nomeDaTabela).Column("Number").Exists())
        {
            Alter.Table(_nomeDaTabela)
                .AddColumn("Number").AsInt32().Nullable();
        }
    }

    /// <summary>
    /// Down removes only Number; ObjType is left in place after rollback.
    /// </summary>
    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Column("Number").Exists())
            return;

        Delete.Column("Number").FromTable(_nomeDaTabela);
    }
}
