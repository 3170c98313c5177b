/*
 * Creates the OACT and OACP tables in the test database through FluentMigrator, with Up calling
 * one private helper per table and Down dropping both. Every create and every drop first checks
 * whether the table exists. Running Up on a schema that already has either table, or Down on one
 * that lacks it, skips that table instead of failing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator applies migrations in ascending order of this version number and rolls them back
/// in descending order.
/// </summary>
[Migration(20260915091001)]
public class _20260915091001_OACT_OACP_Criacao_de_Tabela : Migration
{
    /// <summary>
    /// The table names are kept in fields so that Up and Down refer to the same strings.
    /// </summary>
    private readonly string _nomeDaTabelaContaContabil = "OACT";
    private readonly string _nomeDaTabelaContaDeteminacaoRazao = "OACP";

    public override void Up()
    {
        CriarTabelaContaContabil();
        CriarTabelaContaDeteminacaoRazao();
    }


    private void CriarTabelaContaContabil()
    {
        // Returns early when OACT already exists, so its existing columns are left as they are
        // even if they differ from the definition below.
        if (Schema.Table(_nomeDaTabelaContaContabil).Exists()) return;

        // AcctCode is the only required column, as primary key, and every other column is
        // nullable, so a test row needs nothing but AcctCode.
        Create.Table(_nomeDaTabelaContaContabil)
            .WithColumn("AcctCode").AsString(15).PrimaryKey()
            .WithColumn("AcctName").AsString(100).Nullable()
            .WithColumn("Levels").AsInt32().Nullable()
            .WithColumn("ActType").AsString(1).Nullable()
            .WithColumn("ValidFor").AsString(1).Nullable()
            .WithColumn("ValidFrom").AsDateTime().Nullable()
            .WithColumn("ValidTo").AsDateTime().Nullable()
            .WithColumn("FrozenFor").AsString(1).Nullable()
            .WithColumn("FrozenFrom").AsDateTime().Nullable()
            .WithColumn("FrozenTo").AsDateTime().Nullable()
            .WithColumn("CurrTotal").AsDouble().Nullable()
            .WithColumn("BPLId").AsInt32().Nullable()
            .WithColumn("VATRegNum").AsString(32).Nullable()
            .WithColumn("CfwRlvnt").AsString(1).Nullable()
            .WithColumn("LocManTran").AsString(1).Nullable()
            .WithColumn("Postable").AsString(1).Nullable()
            .WithColumn("Finanse").AsString(1).Nullable()
            .WithColumn("ActCurr").AsString(3).Nullable()
            .WithColumn("ActId").AsString(20).Nullable();
    }

    private void CriarTabelaContaDeteminacaoRazao()
    {
        if (Schema.Table(_nomeDaTabelaContaDeteminacaoRazao).Exists()) return;

        // LinkAct_1 and LinkAct_2 have the same length, 15, as OACT.AcctCode, but no foreign key
        // is declared, so their values are not checked against OACT.
        Create.Table(_nomeDaTabelaContaDeteminacaoRazao)
            .WithColumn("AbsEntry").AsInt32().PrimaryKey()
            .WithColumn("PeriodCat").AsString(3).Nullable()
            .WithColumn("LinkAct_1").AsString(15).Nullable()
            .WithColumn("LinkAct_2").AsString(15).Nullable();
    }

    public override void Down()
    {
        // Drops the tables in the reverse of their creation order, OACP then OACT, and checks each
        // one separately, so Down still removes one table when the other is already gone.
        if (Schema.Table(_nomeDaTabelaContaDeteminacaoRazao).Exists())
            Delete.Table(_nomeDaTabelaContaDeteminacaoRazao);

        if (Schema.Table(_nomeDaTabelaContaContabil).Exists())
            Delete.Table(_nomeDaTabelaContaContabil);

    }
}
