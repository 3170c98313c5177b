/*
 * Creates the instalment table and then the wallet table, each only when it is missing, so a
 * database that already has one still receives the other. Both tables are keyed by an Int32 Code
 * with no Identity, so tests must supply Code on insert. All other columns are nullable. The
 * instalment table holds U_DocEntry, U_ObjType, U_Parcela, U_Valor and the business-partner
 * fields. The wallet table holds the bank, agency, account, numbering and ledger-account strings
 * and the decimal(19, 6) columns U_PrDesc to U_VlMulta. Down drops both tables unconditionally.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The earlier add-on's wallets and slip instalments under the user-table names that the B1Bank repositories and
/// their tests use; the columns are those of the @SPBZ_IB_ tables of the B1Bank migration.
/// </summary>
[Migration(20260101020004)]
public class _20260101020004_DRARORIO_IB_CARTEIRA_TITULOS1_Criacao_Das_Tabelas : Migration
{
    /// <summary>
    /// Names begin with "@", so SQL that uses them has to quote them, as FluentMigrator does for
    /// these calls.
    /// </summary>
    private const string TabelaDeCarteiras = "@DRARORIO_IB_CARTEIRA";
    private const string TabelaDeParcelas = "@DRARORIO_IB_TITULOS1";

    public override void Up()
    {
        // The if governs only the Create statement that follows. Up carries on either way, so the
        // wallet check below runs even when the instalment table was already there.
        if (!Schema.Table(TabelaDeParcelas).Exists())
            Create.Table(TabelaDeParcelas)
                .WithColumn("Code").AsInt32().PrimaryKey()
                .WithColumn("U_DocEntry").AsInt32().Nullable()
                .WithColumn("U_ObjType").AsInt32().Nullable()
                .WithColumn("U_NumNf").AsString(30).Nullable()
                .WithColumn("U_Parcela").AsInt32().Nullable()
                .WithColumn("U_Valor").AsDecimal(19, 6).Nullable()
                .WithColumn("U_BPLID").AsInt32().Nullable()
                .WithColumn("U_CardCode").AsString(30).Nullable()
                .WithColumn("U_CardName").AsString(200).Nullable();

        // This return ends Up. Any table added after this line would be skipped whenever the
        // wallet table already exists, so a new table needs its own guard placed above it.
        if (Schema.Table(TabelaDeCarteiras).Exists()) return;
        // U_SeqRem and the U_NNum strings sit beside the ledger-account columns U_CtBanco to
        // U_CtTitDes. Each column keeps the type and size given here, and a test insert that
        // exceeds a size, such as more than 30 characters in U_CodCart, fails.
        Create.Table(TabelaDeCarteiras)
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

    public override void Down()
    {
        // Wallets are dropped before instalments, the reverse of creation. There is no existence
        // check, unlike Up.
        Delete.Table(TabelaDeCarteiras);
        Delete.Table(TabelaDeParcelas);
    }
}
