using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The automatic-payment user fields of the purchase instalments (PCH6, DPO6, RPC6), with the types that 004's
/// TodosOsParametrosCriacaoDeCampoDeUsuario gives them (U_IV_AutoPay is added by 20260101020005); the open-instalment
/// queries of the payments read them when the payments are generated automatically.
/// </summary>
[Migration(20260101020008)]
public class _20260101020008_Parcelas_De_Compra_Adiciona_Campos_Do_Pagamento_Automatico : Migration
{
    private static readonly string[] Parcelas = { "PCH6", "DPO6", "RPC6" };

    public override void Up()
    {
        foreach (var tabela in Parcelas)
        {
            if (Schema.Table(tabela).Column("U_IV_ContratoID").Exists()) continue;
            Alter.Table(tabela)
                .AddColumn("U_IV_ContratoID").AsInt32().Nullable()
                .AddColumn("U_IV_MeioPagto").AsString(2).Nullable()
                .AddColumn("U_IV_DataPagamento").AsDateTime().Nullable()
                .AddColumn("U_IV_Banco").AsString(10).Nullable()
                .AddColumn("U_IV_Agencia").AsString(10).Nullable()
                .AddColumn("U_IV_Conta").AsString(15).Nullable()
                .AddColumn("U_IV_StatusProcesso").AsString(2).Nullable()
                .AddColumn("U_IV_NrTentaGerarPagamento").AsInt32().Nullable()
                .AddColumn("U_IV_LogErro").AsString(100).Nullable();
        }
    }

    public override void Down()
    {
        foreach (var tabela in Parcelas)
            Delete.Column("U_IV_ContratoID").Column("U_IV_MeioPagto").Column("U_IV_DataPagamento").Column("U_IV_Banco")
                .Column("U_IV_Agencia").Column("U_IV_Conta").Column("U_IV_StatusProcesso").Column("U_IV_NrTentaGerarPagamento")
                .Column("U_IV_LogErro").FromTable(tabela);
    }
}
