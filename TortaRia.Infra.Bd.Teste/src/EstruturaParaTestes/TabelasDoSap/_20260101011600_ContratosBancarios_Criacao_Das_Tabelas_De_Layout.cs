/*
 * Creates two layout tables with FluentMigrator, each only when it is absent, so rerunning Up
 * skips tables already present. Their binary columns are added in a separate step because the
 * column type differs between SQL Server and HANA. Down drops whichever of the two tables exists.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The number sets this migration's place in the run order and the version recorded once it is
/// applied.
/// </summary>
[Migration(20260101011600)]
public class _20260101011600_ContratosBancarios_Criacao_Das_Tabelas_De_Layout : Migration
{
    public override void Up()
    {
        if (!Schema.Table("IV_IB_ContractBankLayout").Exists())
        {
            Create.Table("IV_IB_ContractBankLayout")
                .WithColumn("ID").AsInt32().PrimaryKey().NotNullable()
                .WithColumn("UseQuery").AsBoolean().Nullable()
                .WithColumn("Query").AsString(4000).Nullable();

            // Added after Create.Table because the type depends on the engine, which the fluent
            // table chain cannot branch on.
            CriarColunaBinaria("IV_IB_ContractBankLayout", "Layout");
            CriarColunaBinaria("IV_IB_ContractBankLayout", "LeyoutVerso");
        }

        if (!Schema.Table("IV_IB_ContractBankLayoutCustom").Exists())
        {
            Create.Table("IV_IB_ContractBankLayoutCustom")
                .WithColumn("Id").AsInt32().PrimaryKey().NotNullable()
                .WithColumn("LayoutName").AsString(200).Nullable();

            CriarColunaBinaria("IV_IB_ContractBankLayoutCustom", "HtmlFrente");
            CriarColunaBinaria("IV_IB_ContractBankLayoutCustom", "HtmlVerso");
        }
    }

    /// <summary>
    /// Each IfDatabase block runs only when the active processor matches its constant, so on any
    /// other engine the column is not created.
    /// </summary>
    private void CriarColunaBinaria(string tabela, string coluna)
    {
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Create.Column(coluna).OnTable(tabela).AsBinary(int.MaxValue).Nullable();

        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Create.Column(coluna).OnTable(tabela).AsCustom("BLOB").Nullable();
    }

    public override void Down()
    {
        // Drops in the reverse order of creation.
        if (Schema.Table("IV_IB_ContractBankLayoutCustom").Exists())
            Delete.Table("IV_IB_ContractBankLayoutCustom");

        if (Schema.Table("IV_IB_ContractBankLayout").Exists())
            Delete.Table("IV_IB_ContractBankLayout");
    }
}
