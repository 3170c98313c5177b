/*
 * Adds two nullable date-time columns, DataDocumento and DataVencimento, to the
 * AdministracaoDeCredito table, whose name gets the PrefixoDaCobranca prefix.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// FluentMigrator applies migrations in ascending version order, so this runs before version
/// 20230606160039, which drops DataVencimento.
/// </summary>
[Migration(20230606160038, "Inclusão de Campo na Tabela AdministracaoDeCredito")]
public class _20230606160038_Inclusao_De_Campo_Na_Tabela_De_AdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCredito".PrefixoDaCobranca();
    public override void Up()
    {
        // Nullable lets the column be added to a table that already has rows; those rows hold
        // NULL.
        Alter.Table(_nomeDaTabela).AddColumn("DataDocumento").AsDateTime().Nullable();
        Alter.Table(_nomeDaTabela).AddColumn("DataVencimento").AsDateTime().Nullable();
    }

    public override void Down()
    {
    }
}
