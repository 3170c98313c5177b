using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Adiciona a coluna auxiliar ObjType na tabela JDT1 do banco de testes.
/// O script é idempotente: verifica se a tabela existe e se a coluna já existe antes de alterar.
/// </summary>
[Migration(20260917140100, "Adiciona a coluna ObjType na tabela de fixture JDT1")]
public class _20260917140100_JDT1_Adiciona_Coluna_ObjType : Migration
{
    private readonly string _nomeDaTabela = "JDT1";

    public override void Up()
    {
        // When JDT1 is absent Up does nothing; this step only extends the table and never creates
        // it.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Skipping an existing ObjType lets a rerun finish without a duplicate-column error.
        if (Schema.Table(_nomeDaTabela).Column("ObjType").Exists())
            return;

        Alter.Table(_nomeDaTabela)
            .AddColumn("ObjType").AsString(20).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Column("ObjType").Exists())
            return;

        Delete.Column("ObjType").FromTable(_nomeDaTabela);
    }
}
