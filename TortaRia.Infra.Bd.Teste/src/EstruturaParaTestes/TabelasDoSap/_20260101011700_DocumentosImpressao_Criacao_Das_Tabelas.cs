/*
 * Builds test tables that mirror tables of an external system for the document printing code, and
 * makes the same changes on any run against a database where some of them already exist. Up first
 * creates three standalone tables, each only if its name is absent. It then adds columns to the
 * existing OPCH and PCH6 tables, one at a time, through a shared helper that skips any column
 * already present. Neither OPCH nor PCH6 is created here, so both must exist before Up runs.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator orders migrations by this number and records it once applied, so the runner
/// executes Up a single time per database.
/// </summary>
[Migration(20260101011700)]
public class _20260101011700_DocumentosImpressao_Criacao_Das_Tabelas : Migration
{
    public override void Up()
    {
        // No table here has a foreign key to another, so the order of these calls carries no
        // dependency.
        CriarTabelaDeModelos();
        CriarTabelaDeEndereco();
        CriarTabelaDeImpostos();

        ComplementarDocumento();
        ComplementarParcelas();
    }

    private void CriarTabelaDeModelos()
    {
        // The check covers the table name only; an existing ONFM with different columns is left
        // untouched.
        if (Schema.Table("ONFM").Exists())
            return;

        Create.Table("ONFM")
            .WithColumn("AbsEntry").AsInt32().PrimaryKey()
            .WithColumn("NfmCode").AsString(20).Nullable()
            .WithColumn("NfmName").AsString(100).Nullable()
            .WithColumn("NfmDescrip").AsString(200).Nullable();
    }

    private void CriarTabelaDeEndereco()
    {
        if (Schema.Table("PCH12").Exists())
            return;

        // DocEntry is the primary key, so this table holds at most one row per DocEntry value.
        Create.Table("PCH12")
            .WithColumn("DocEntry").AsInt32().PrimaryKey()
            .WithColumn("ObjectType").AsInt32().Nullable()
            .WithColumn("TaxId0").AsString(100).Nullable()
            .WithColumn("TaxId4").AsString(100).Nullable()
            .WithColumn("AddrTypeS").AsString(20).Nullable()
            .WithColumn("StreetS").AsString(200).Nullable()
            .WithColumn("StreetNoS").AsString(30).Nullable()
            .WithColumn("BlockS").AsString(100).Nullable()
            .WithColumn("BuildingS").AsString(100).Nullable()
            .WithColumn("County").AsString(30).Nullable()
            .WithColumn("CityS").AsString(100).Nullable()
            .WithColumn("ZipCodeS").AsString(20).Nullable()
            .WithColumn("StateS").AsString(3).Nullable()
            .WithColumn("CountryS").AsString(3).Nullable()
            .WithColumn("StateB").AsString(3).Nullable()
            .WithColumn("CountyB").AsString(30).Nullable();
    }

    private void CriarTabelaDeImpostos()
    {
        if (Schema.Table("OWHT").Exists())
            return;

        // Both columns are nullable and no primary key is declared, so duplicate or all-null rows
        // are accepted.
        Create.Table("OWHT")
            .WithColumn("WTCode").AsString(20).Nullable()
            .WithColumn("WTTypeId").AsString(155).Nullable();
    }

    private void ComplementarDocumento()
    {
        // Each addition is wrapped in a lambda so the Alter expression is only registered with the
        // migration when the column is missing. Building it eagerly would queue an ALTER that
        // fails on a database that already has the column.
        AdicionarColunaSeNaoExistir("OPCH", "U_BoeServiceStatus", () =>
            Alter.Table("OPCH").AddColumn("U_BoeServiceStatus").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_BoeStatus", () =>
            Alter.Table("OPCH").AddColumn("U_BoeStatus").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_DanfeServiceStatus", () =>
            Alter.Table("OPCH").AddColumn("U_DanfeServiceStatus").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_XmlServiceStatus", () =>
            Alter.Table("OPCH").AddColumn("U_XmlServiceStatus").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_BoeSavedByService", () =>
            Alter.Table("OPCH").AddColumn("U_BoeSavedByService").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_NrTentaGerarBoleto", () =>
            Alter.Table("OPCH").AddColumn("U_NrTentaGerarBoleto").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_GenerateBoeByServ", () =>
            Alter.Table("OPCH").AddColumn("U_GenerateBoeByServ").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_NrImpressaoNfe", () =>
            Alter.Table("OPCH").AddColumn("U_NrImpressaoNfe").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_BoletoGeradoServ", () =>
            Alter.Table("OPCH").AddColumn("U_BoletoGeradoServ").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_WB_RouteNumber", () =>
            Alter.Table("OPCH").AddColumn("U_WB_RouteNumber").AsString(100).Nullable());

        // The only boolean column added to OPCH.
        AdicionarColunaSeNaoExistir("OPCH", "U_TX_PDV_NF_21_22_Gerado", () =>
            Alter.Table("OPCH").AddColumn("U_TX_PDV_NF_21_22_Gerado").AsBoolean().Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_IB_NumeroFaturaDDA", () =>
            Alter.Table("OPCH").AddColumn("U_IB_NumeroFaturaDDA").AsString(100).Nullable());

        AdicionarColunaSeNaoExistir("OPCH", "U_TX_NDfe", () =>
            Alter.Table("OPCH").AddColumn("U_TX_NDfe").AsString(100).Nullable());
    }

    private void ComplementarParcelas()
    {
        // Decimal(19, 6) allows 13 digits before the point and 6 after, so 1234567890123.123456
        // fits.
        AdicionarColunaSeNaoExistir("PCH6", "InsTotalFC", () =>
            Alter.Table("PCH6").AddColumn("InsTotalFC").AsDecimal(19, 6).Nullable());

        AdicionarColunaSeNaoExistir("PCH6", "PaidFC", () =>
            Alter.Table("PCH6").AddColumn("PaidFC").AsDecimal(19, 6).Nullable());

        AdicionarColunaSeNaoExistir("PCH6", "U_IB_GerarBoleto", () =>
            Alter.Table("PCH6").AddColumn("U_IB_GerarBoleto").AsString(1).Nullable());

        AdicionarColunaSeNaoExistir("PCH6", "U_IB_FormaPgto", () =>
            Alter.Table("PCH6").AddColumn("U_IB_FormaPgto").AsString(30).Nullable());

        AdicionarColunaSeNaoExistir("PCH6", "U_ParcelamentoCartao", () =>
            Alter.Table("PCH6").AddColumn("U_ParcelamentoCartao").AsInt32().Nullable());

        AdicionarColunaSeNaoExistir("PCH6", "U_InformacaoCobranca", () =>
            Alter.Table("PCH6").AddColumn("U_InformacaoCobranca").AsString(500).Nullable());
    }

    /// <summary>
    /// If the table itself is missing, the column check reports false, adicionar runs, and the
    /// ALTER fails in the database.
    /// </summary>
    private void AdicionarColunaSeNaoExistir(string tabela, string coluna, System.Action adicionar)
    {
        if (!Schema.Table(tabela).Column(coluna).Exists())
            adicionar();
    }

    public override void Down()
    {
    }
}
