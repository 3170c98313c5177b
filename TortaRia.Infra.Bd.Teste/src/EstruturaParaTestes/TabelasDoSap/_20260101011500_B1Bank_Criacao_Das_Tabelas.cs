/*
 * A FluentMigrator migration that builds five tables in a test database: @SPBZ_IB_TITULOS,
 * @SPBZ_IB_TITULOS1, @SPBZ_IB_CARTEIRA, @ASPBZ_CNAB_LAYOUT and @ASPBZ_CNAB_LAYOUT1. Up calls one
 * private method per table, and each method returns early when its table already exists, so a
 * rerun against a partly built schema only adds the absent tables. Down drops the same five tables
 * in the reverse of Up's order, skipping any that are missing. No foreign keys or indexes beyond
 * primary keys are declared.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The runner orders migrations by this version number and records it once applied, so changing the
/// number makes the migration look new to a database that already ran it.
/// </summary>
[Migration(20260101011500)]
public class _20260101011500_B1Bank_Criacao_Das_Tabelas : Migration
{
    public override void Up()
    {
        // Nothing links the tables, so any creation order would work; Down mirrors this order in
        // reverse.
        CriarBoletos();
        CriarParcelas();
        CriarCarteiras();
        CriarLayouts();
        CriarLinhasDosLayouts();
    }

    public override void Down()
    {
        // Down also drops a table that existed before Up ran, even though Up skipped creating it.
        ExcluirSeExistir("@ASPBZ_CNAB_LAYOUT1");
        ExcluirSeExistir("@ASPBZ_CNAB_LAYOUT");
        ExcluirSeExistir("@SPBZ_IB_CARTEIRA");
        ExcluirSeExistir("@SPBZ_IB_TITULOS1");
        ExcluirSeExistir("@SPBZ_IB_TITULOS");
    }

    private void CriarBoletos()
    {
        // An existing table is left as it is, with no columns added or altered, even if its shape
        // differs from the definition below.
        if (Schema.Table("@SPBZ_IB_TITULOS").Exists()) return;

        // Only Code is required, as an integer primary key with no identity, so every insert must
        // supply it. All other columns accept null, so a row can hold just the fields it uses.
        // Money columns use decimal(19, 6): up to 13 digits before the point and 6 after, so
        // 1234.5 is stored as 1234.500000.
        Create.Table("@SPBZ_IB_TITULOS")
            .WithColumn("Code").AsInt32().PrimaryKey()
            .WithColumn("U_Gerado").AsString(1).Nullable()
            .WithColumn("U_Enviado").AsString(1).Nullable()
            .WithColumn("U_Confirm").AsString(1).Nullable()
            .WithColumn("U_Liquida").AsString(1).Nullable()
            .WithColumn("U_Rejeit").AsString(1).Nullable()
            .WithColumn("U_Cancelad").AsString(1).Nullable()
            .WithColumn("U_BaiManu").AsString(1).Nullable()
            .WithColumn("U_LiqCartor").AsString(1).Nullable()
            .WithColumn("U_DescDupl").AsString(1).Nullable()
            .WithColumn("U_NossoNum").AsString(30).Nullable()
            .WithColumn("U_IdEmp").AsString(30).Nullable()
            .WithColumn("U_ObjType").AsString(20).Nullable()
            .WithColumn("U_DocEntry").AsInt32().Nullable()
            .WithColumn("U_NumNf").AsString(30).Nullable()
            .WithColumn("U_CardCode").AsString(30).Nullable()
            .WithColumn("U_CardName").AsString(200).Nullable()
            .WithColumn("U_CodCart").AsString(30).Nullable()
            .WithColumn("U_BPLID").AsInt32().Nullable()
            .WithColumn("U_DtVenc").AsDateTime().Nullable()
            .WithColumn("U_DtLanc").AsDateTime().Nullable()
            .WithColumn("U_Parcela").AsInt32().Nullable()
            .WithColumn("U_Valor").AsDecimal(19, 6).Nullable()
            .WithColumn("U_VlDesc").AsDecimal(19, 6).Nullable()
            .WithColumn("U_VlImp").AsDecimal(19, 6).Nullable()
            .WithColumn("U_VlBruto").AsDecimal(19, 6).Nullable()
            .WithColumn("U_LinhaDig").AsString(100).Nullable()
            .WithColumn("U_Demo").AsString(250).Nullable()
            .WithColumn("U_CrEntry").AsInt32().Nullable()
            .WithColumn("U_Agrup").AsString(1).Nullable()
            .WithColumn("U_DtGer").AsDateTime().Nullable()
            .WithColumn("U_EspecCod").AsString(20).Nullable()
            .WithColumn("U_Especie").AsString(100).Nullable();
    }

    private void CriarParcelas()
    {
        if (Schema.Table("@SPBZ_IB_TITULOS1").Exists()) return;

        // U_ObjType is an integer here but a 20-character string in @SPBZ_IB_TITULOS. Any
        // comparison between the two tables' columns needs a conversion.
        Create.Table("@SPBZ_IB_TITULOS1")
             .WithColumn("Code").AsInt32().PrimaryKey()
             .WithColumn("U_DocEntry").AsInt32().Nullable()
             .WithColumn("U_ObjType").AsInt32().Nullable()
             .WithColumn("U_NumNf").AsString(30).Nullable()
             .WithColumn("U_Parcela").AsInt32().Nullable()
             .WithColumn("U_Valor").AsDecimal(19, 6).Nullable()
             .WithColumn("U_BPLID").AsInt32().Nullable()
             .WithColumn("U_CardCode").AsString(30).Nullable()
             .WithColumn("U_CardName").AsString(200).Nullable();
    }

    private void CriarCarteiras()
    {
        if (Schema.Table("@SPBZ_IB_CARTEIRA").Exists()) return;

        // CreateDate is the only column here without the U_ prefix. Queries must use that exact
        // name.
        Create.Table("@SPBZ_IB_CARTEIRA")
            .WithColumn("Code").AsInt32().PrimaryKey()
            .WithColumn("U_CodCart").AsString(30).Nullable()
            .WithColumn("CreateDate").AsDateTime().Nullable()
            .WithColumn("U_DesCart").AsString(100).Nullable()
            .WithColumn("U_TpCarteira").AsInt32().Nullable()
            .WithColumn("U_CodCed").AsString(30).Nullable()
            .WithColumn("U_CamRem").AsString(250).Nullable()
            .WithColumn("U_CamRet").AsString(250).Nullable()
            .WithColumn("U_TpLayRem").AsString(30).Nullable()
            .WithColumn("U_TpLayRet").AsString(30).Nullable()
            .WithColumn("U_InstCai").AsString(250).Nullable()
            .WithColumn("U_SeqRem").AsInt32().Nullable()
            .WithColumn("U_NomArq").AsString(100).Nullable()
            .WithColumn("U_ForArq").AsString(100).Nullable()
            .WithColumn("U_BPLID").AsInt32().Nullable()
            .WithColumn("U_CodBanco").AsString(10).Nullable()
            .WithColumn("U_Agencia").AsString(20).Nullable()
            .WithColumn("U_Conta").AsString(30).Nullable()
            .WithColumn("U_NumCart").AsString(30).Nullable()
            .WithColumn("U_BcGerNum").AsString(1).Nullable()
            .WithColumn("U_NNumIni").AsString(30).Nullable()
            .WithColumn("U_NNumFin").AsString(30).Nullable()
            .WithColumn("U_NNumUlt").AsString(30).Nullable()
            .WithColumn("U_CtBanco").AsString(30).Nullable()
            .WithColumn("U_CtTaxas").AsString(30).Nullable()
            .WithColumn("U_FlagTrans").AsString(1).Nullable()
            .WithColumn("U_CtTrans").AsString(30).Nullable()
            .WithColumn("U_CtTitDes").AsString(30).Nullable()
            .WithColumn("U_DtBai").AsInt32().Nullable()
            .WithColumn("U_BcEmBol").AsString(1).Nullable()
            .WithColumn("U_TamLay").AsString(20).Nullable()
            .WithColumn("U_Soma_Tax").AsString(1).Nullable()
            .WithColumn("U_TpEnd").AsString(20).Nullable()
            .WithColumn("U_PrDesc").AsDecimal(19, 6).Nullable()
            .WithColumn("U_PrJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("U_PrMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("U_VlDesc").AsDecimal(19, 6).Nullable()
            .WithColumn("U_VlJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("U_VlMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("U_DiasCobJuros").AsInt32().Nullable()
            .WithColumn("U_DiasCobMulta").AsInt32().Nullable();
    }

    private void CriarLayouts()
    {
        if (Schema.Table("@ASPBZ_CNAB_LAYOUT").Exists()) return;

        // Unlike the other keys, Code here is a 30-character string, so layouts are keyed by text,
        // not by number.
        Create.Table("@ASPBZ_CNAB_LAYOUT")
             .WithColumn("Code").AsString(30).PrimaryKey()
             .WithColumn("U_cdBanco").AsString(10).Nullable()
             .WithColumn("U_nmBanco").AsString(100).Nullable()
             .WithColumn("U_numCart").AsString(30).Nullable()
             .WithColumn("U_TamLay").AsString(20).Nullable();
    }

    private void CriarLinhasDosLayouts()
    {
        if (Schema.Table("@ASPBZ_CNAB_LAYOUT1").Exists()) return;

        // No primary key is declared, so the same Code and LineId pair can appear more than once.
        // The two columns are not nullable, so every line needs both. Start position and size are
        // stored as strings, and readers must parse them before using them as numbers.
        Create.Table("@ASPBZ_CNAB_LAYOUT1")
             .WithColumn("Code").AsString(30)
             .WithColumn("LineId").AsString(10)
             .WithColumn("U_Ativo").AsString(1).Nullable()
             .WithColumn("U_nmCampo").AsString(100).Nullable()
             .WithColumn("U_psIni").AsString(10).Nullable()
             .WithColumn("U_Tamanho").AsString(10).Nullable()
             .WithColumn("U_Sessao").AsString(30).Nullable();
    }

    /// <summary>
    /// Checking Exists first keeps Down from failing on a table that was never created or was
    /// already removed.
    /// </summary>
    private void ExcluirSeExistir(string tabela)
    {
        if (Schema.Table(tabela).Exists())
            Delete.Table(tabela);
    }
}
