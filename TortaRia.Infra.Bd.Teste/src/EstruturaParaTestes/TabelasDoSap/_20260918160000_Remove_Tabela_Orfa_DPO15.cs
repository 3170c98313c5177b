using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Tabela auxiliar DPO15 do banco de testes.
/// O Up() nao altera nada; o Down() remove a tabela se ela existir.
/// </summary>
[Migration(20260918160000, TransactionBehavior.Default)]
public class _20260918160000_Remove_Tabela_Orfa_DPO15 : Migration
{
    private const string NomeDaTabela = "DPO15";

    public override void Up()
    {
        // Nao ha nada a criar no Up().
    }

    /// <summary>
    /// Rolling back drops DPO15 together with its data when it exists. When there is no table,
    /// nothing happens.
    /// </summary>
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}
