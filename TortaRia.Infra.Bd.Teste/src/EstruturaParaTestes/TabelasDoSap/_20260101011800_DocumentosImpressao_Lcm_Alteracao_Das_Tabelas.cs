/*
 * Adds nullable columns to the existing OJDT and JDT1 tables in the test database. Each column is
 * added only when it is absent, so the migration can run against a schema that already has some or
 * all of them. Up passes each column definition as a delegate to AdicionarColunaSeNaoExistir,
 * which checks the schema and runs the delegate only when the column is missing. Down leaves the
 * columns in place.
 */
using System;
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101011800)]
public class _20260101011800_DocumentosImpressao_Lcm_Alteracao_Das_Tabelas : Migration
{
    public override void Up()
    {
        AdicionarColunaSeNaoExistir("OJDT", "ObjType", () =>
            Alter.Table("OJDT").AddColumn("ObjType").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OJDT", "Project", () =>
            Alter.Table("OJDT").AddColumn("Project").AsString(100).Nullable());

        AdicionarColunaSeNaoExistir("OJDT", "U_IB_NumeroFaturaDDA", () =>
            Alter.Table("OJDT").AddColumn("U_IB_NumeroFaturaDDA").AsString(100).Nullable());

        // JDT1
        AdicionarColunaSeNaoExistir("JDT1", "ObjType", () =>
            Alter.Table("JDT1").AddColumn("ObjType").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("JDT1", "Account", () =>
            Alter.Table("JDT1").AddColumn("Account").AsString(30).Nullable());

        AdicionarColunaSeNaoExistir("JDT1", "LineMemo", () =>
            Alter.Table("JDT1").AddColumn("LineMemo").AsString(500).Nullable());

        AdicionarColunaSeNaoExistir("JDT1", "Ref1", () =>
            Alter.Table("JDT1").AddColumn("Ref1").AsString(100).Nullable());

        AdicionarColunaSeNaoExistir("JDT1", "U_InformacaoCobranca", () =>
            Alter.Table("JDT1").AddColumn("U_InformacaoCobranca").AsString(500).Nullable());

        AdicionarColunaSeNaoExistir("JDT1", "FCDebit", () =>
            Alter.Table("JDT1").AddColumn("FCDebit").AsDecimal(19, 6).Nullable());
        
        AdicionarColunaSeNaoExistir("JDT1", "FCCredit", () =>
            Alter.Table("JDT1").AddColumn("FCCredit").AsDecimal(19, 6).Nullable());
        
        AdicionarColunaSeNaoExistir("JDT1", "BalFcDeb", () =>
            Alter.Table("JDT1").AddColumn("BalFcDeb").AsDecimal(19, 6).Nullable());
    }

    /// <summary>
    /// The Schema check queries the database while Up runs, so it sees the state before this
    /// migration's own changes. Both tables must already exist: a missing table counts as a missing
    /// column, and the Alter then targets a table that is not there.
    /// </summary>
    private void AdicionarColunaSeNaoExistir(string tabela, string coluna, Action adicionar)
    {
        if (!Schema.Table(tabela).Column(coluna).Exists())
            adicionar();
    }

    public override void Down()
    {
        // Não remove as colunas para evitar perda de dados.
    }
}
