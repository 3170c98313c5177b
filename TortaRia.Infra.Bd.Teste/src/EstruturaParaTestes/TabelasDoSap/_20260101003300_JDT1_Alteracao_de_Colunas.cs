/*
 * Adds seventeen nullable columns to the JDT1 test table and removes them on rollback. Up does
 * nothing when JDT1 is absent, so the columns appear only where the table was created beforehand.
 * Up treats BalFcCred as the marker for the whole set: if that column exists, none of the columns
 * are added. Down checks and drops each column separately, so it also clears a table where only
 * some of them exist.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101003300)]
public class _20260101003300_JDT1_Alteracao_de_Colunas : Migration
{
    private readonly string _nomeDaTabela = "JDT1";
    public override void Up()
    {
        // Altering a missing table would fail when the expressions run, so a database without JDT1
        // is left unchanged.
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        // Only the first column is checked. Its presence is taken to mean the whole set was added
        // by an earlier run, so running Up a second time adds nothing.
        if (Schema.Table(_nomeDaTabela).Column("BalFcCred").Exists()) return;

        // Every column is nullable, so rows already in JDT1 get null in the new columns and need
        // no default value.
        Alter.Table(_nomeDaTabela)
            .AddColumn("BalFcCred").AsDouble().Nullable()
            .AddColumn("BalFcDeb").AsDouble().Nullable()
            .AddColumn("FCCredit").AsDouble().Nullable()
            .AddColumn("FCDebit").AsDouble().Nullable()
            .AddColumn("LineMemo").AsString(50).Nullable()
            .AddColumn("ProfitCode").AsString(20).Nullable()
            .AddColumn("OcrCode2").AsString(20).Nullable()
            .AddColumn("OcrCode3").AsString(20).Nullable()
            .AddColumn("OcrCode4").AsString(20).Nullable()
            .AddColumn("OcrCode5").AsString(20).Nullable()
            .AddColumn("U_CodigoDaReceita").AsString(20).Nullable()
            .AddColumn("U_CodigoBarras").AsString(254).Nullable()
            .AddColumn("U_IB_TipoImposto").AsInt32().Nullable()
            .AddColumn("U_LinhaDigitavel").AsString(254).Nullable()
            .AddColumn("U_QrCodePix").AsString(4000).Nullable()
            .AddColumn("PayBlock").AsString(1).Nullable()
            .AddColumn("UserSign").AsInt16().Nullable();
    }

    public override void Down()
    {
        // Each column is checked before it is dropped, so rollback completes even when some
        // columns were never added or have already been removed.
        if (Schema.Table(_nomeDaTabela).Column("BalFcCred").Exists()) Delete.Column("BalFcCred").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("BalFcDeb").Exists()) Delete.Column("BalFcDeb").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("FCCredit").Exists()) Delete.Column("FCCredit").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("FCDebit").Exists()) Delete.Column("FCDebit").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("LineMemo").Exists()) Delete.Column("LineMemo").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("ProfitCode").Exists()) Delete.Column("ProfitCode").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("OcrCode2").Exists()) Delete.Column("OcrCode2").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("OcrCode3").Exists()) Delete.Column("OcrCode3").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("OcrCode4").Exists()) Delete.Column("OcrCode4").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("OcrCode5").Exists()) Delete.Column("OcrCode5").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("U_CodigoDaReceita").Exists()) Delete.Column("U_CodigoDaReceita").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("U_CodigoBarras").Exists()) Delete.Column("U_CodigoBarras").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("U_IB_TipoImposto").Exists()) Delete.Column("U_IB_TipoImposto").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("U_LinhaDigitavel").Exists()) Delete.Column("U_LinhaDigitavel").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("U_QrCodePix").Exists()) Delete.Column("U_QrCodePix").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("PayBlock").Exists()) Delete.Column("PayBlock").FromTable(_nomeDaTabela);
        if (Schema.Table(_nomeDaTabela).Column("UserSign").Exists()) Delete.Column("UserSign").FromTable(_nomeDaTabela);
    }
}
