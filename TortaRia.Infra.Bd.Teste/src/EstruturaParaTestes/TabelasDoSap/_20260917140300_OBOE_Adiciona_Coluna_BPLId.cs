using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Adiciona a coluna auxiliar BPLId na tabela OBOE do banco de testes.
/// O script é idempotente: verifica se a tabela existe e se a coluna já existe antes de alterar.
/// </summary>
[Migration(20260917140300, "Adiciona a coluna BPLId na tabela de fixture OBOE")]
public class _20260917140300_OBOE_Adiciona_Coluna_BPLId : Migration
{
    private readonly string _nomeDaTabela = "OBOE";

    public override void Up()
    {
        // When OBOE is absent Up does nothing; this step never creates the table.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // An existing BPLId is left as it is, whatever its type, so a rerun does not fail.
        if (Schema.Table(_nomeDaTabela).Column("BPLId").Exists())
            return;

        Alter.Table(_nomeDaTabela)
            .AddColumn("BPLId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Column("BPLId").Exists())
            return;

        Delete.Column("BPLId").FromTable(_nomeDaTabela);
    }
}
