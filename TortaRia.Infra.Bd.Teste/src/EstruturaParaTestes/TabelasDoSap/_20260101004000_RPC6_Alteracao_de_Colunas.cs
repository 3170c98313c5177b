/*
 * Adds six nullable columns of int, double and string types to the RPC6 test table, and Down
 * removes them again. A missing table makes both directions a no-op. U_IB_TipoImposto stands in
 * for the whole group when deciding whether to act.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004000)]
public class _20260101004000_RPC6_Alteracao_de_Colunas : Migration
{
    private readonly string _nomeDaTabela = "RPC6";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // If U_IB_TipoImposto already exists, Up returns without checking or adding the other five
        // columns.
        if (Schema.Table(_nomeDaTabela).Column("U_IB_TipoImposto").Exists())
            return;
        
        Alter.Table(_nomeDaTabela)
            .AddColumn("U_IB_TipoImposto").AsInt32().Nullable()
            .AddColumn("U_LinhaDigitavel").AsString(254).Nullable()
            .AddColumn("U_QrCodePix").AsString(4000).Nullable()
            .AddColumn("U_IV_Desconto").AsDouble().Nullable()
            .AddColumn("U_TipoTransfRealizar").AsInt32().Nullable()
            .AddColumn("U_IdentificadorFgts").AsString(16).Nullable();

    }

    public override void Down()
    {
        if(!Schema.Table(_nomeDaTabela).Exists())
            return;
        
        // Uses the same marker as Up, so Down drops all six columns only when U_IB_TipoImposto
        // exists.
        if(!Schema.Table(_nomeDaTabela).Column("U_IB_TipoImposto").Exists())
            return;
        
        Delete.Column("U_IB_TipoImposto").FromTable(_nomeDaTabela);
        Delete.Column("U_LinhaDigitavel").FromTable(_nomeDaTabela);
        Delete.Column("U_QrCodePix").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_Desconto").FromTable(_nomeDaTabela);
        Delete.Column("U_TipoTransfRealizar").FromTable(_nomeDaTabela);
        Delete.Column("U_IdentificadorFgts").FromTable(_nomeDaTabela);
    }
}
