/*
 * Adds nullable user columns to the purchase document tables OPCH, ODPO and ORPC and to their
 * installment tables PCH6, DPO6 and RPC6. Up and Down both derive a pair of table names from a
 * three-letter code, so each code yields one document table and one installment table. Every
 * column is checked against the live schema, so Up leaves columns that already exist alone and
 * Down skips columns that are absent. The column arrays and constants are shared by both
 * directions, so any column listed there is added by Up and removed by Down.
 */
using System;
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Adiciona ao schema sintetico os campos de usuario do addon nos documentos de compra
/// (OPCH, ODPO, ORPC) e nas respectivas parcelas de vencimento (PCH6, DPO6, RPC6).
/// </summary>
[Migration(20260930090001)]
public class _20260930090001_Campos_De_Usuario_Do_Addon_Nos_Documentos_E_Parcelas : Migration
{
    /// <summary>
    /// Appended to the three-letter code to name the installment table; for example, PCH becomes
    /// PCH6.
    /// </summary>
    private const string SufixoDaTabelaDeParcela = "6";

    private static readonly string[] ColunasInteirasDoDocumento =
    {
        "U_BoeStatus", "U_BoeServiceStatus", "U_DanfeServiceStatus", "U_XmlServiceStatus",
        "U_BoeSavedByService", "U_NrTentaGerarBoleto", "U_DanfePrintedByServ",
        "U_GenerateBoeByServ", "U_NrImpressaoNfe", "U_BoletoGeradoServ",
    };

    private static readonly string[] ColunasTextoDoDocumento =
    {
        "U_WB_RouteNumber", "U_TX_NDfe", "U_IB_NumeroFaturaDDA",
    };

    private const string ColunaBooleanaDoDocumento = "U_TX_PDV_NF_21_22_Gerado";

    private const string ColunaGerarBoletoDaParcela = "U_IB_GerarBoleto";
    private const string ColunaFormaDePagamentoDaParcela = "U_IB_FormaPgto";
    private const string ColunaParcelamentoCartaoDaParcela = "U_ParcelamentoCartao";
    private const string ColunaInformacaoCobrancaDaParcela = "U_InformacaoCobranca";

    /// <summary>
    /// Stored as Decimal(19, 6), which gives up to 13 digits before the point and 6 after it.
    /// </summary>
    private static readonly string[] ColunasDecimaisDaParcela =
    {
        "InsTotalFC", "PaidFC",
    };

    public override void Up()
    {
        AdicionarCamposDeUsuario("PCH");
        AdicionarCamposDeUsuario("DPO");
        AdicionarCamposDeUsuario("RPC");
    }

    private void AdicionarCamposDeUsuario(string sufixoDoDocumento)
    {
        // For PCH this updates OPCH first and then PCH6, so the document table always comes before
        // its installment table.
        AdicionarCamposDeUsuarioNoDocumento("O" + sufixoDoDocumento);
        AdicionarCamposDeUsuarioNaParcela(sufixoDoDocumento + SufixoDaTabelaDeParcela);
    }

    private void AdicionarCamposDeUsuarioNoDocumento(string nomeDaTabela)
    {
        foreach (var coluna in ColunasInteirasDoDocumento)
            AdicionarColunaSeNaoExistir(nomeDaTabela, coluna, () => Alter.Table(nomeDaTabela).AddColumn(coluna).AsInt32().Nullable());

        // All three text columns share a length of 50 characters.
        foreach (var coluna in ColunasTextoDoDocumento)
            AdicionarColunaSeNaoExistir(nomeDaTabela, coluna, () => Alter.Table(nomeDaTabela).AddColumn(coluna).AsString(50).Nullable());

        // Booleans are mapped with AsBoolean, whose actual column type depends on the database
        // provider.
        AdicionarColunaSeNaoExistir(nomeDaTabela, ColunaBooleanaDoDocumento, () => Alter.Table(nomeDaTabela).AddColumn(ColunaBooleanaDoDocumento).AsBoolean().Nullable());
    }

    private void AdicionarCamposDeUsuarioNaParcela(string nomeDaTabela)
    {
        // U_IB_GerarBoleto is a fixed-length one-character string, unlike the variable-length text
        // columns around it.
        AdicionarColunaSeNaoExistir(nomeDaTabela, ColunaGerarBoletoDaParcela, () => Alter.Table(nomeDaTabela).AddColumn(ColunaGerarBoletoDaParcela).AsFixedLengthString(1).Nullable());
        AdicionarColunaSeNaoExistir(nomeDaTabela, ColunaFormaDePagamentoDaParcela, () => Alter.Table(nomeDaTabela).AddColumn(ColunaFormaDePagamentoDaParcela).AsString(50).Nullable());
        AdicionarColunaSeNaoExistir(nomeDaTabela, ColunaParcelamentoCartaoDaParcela, () => Alter.Table(nomeDaTabela).AddColumn(ColunaParcelamentoCartaoDaParcela).AsInt32().Nullable());
        AdicionarColunaSeNaoExistir(nomeDaTabela, ColunaInformacaoCobrancaDaParcela, () => Alter.Table(nomeDaTabela).AddColumn(ColunaInformacaoCobrancaDaParcela).AsString(254).Nullable());

        foreach (var coluna in ColunasDecimaisDaParcela)
            AdicionarColunaSeNaoExistir(nomeDaTabela, coluna, () => Alter.Table(nomeDaTabela).AddColumn(coluna).AsDecimal(19, 6).Nullable());
    }

    /// <summary>
    /// Takes the Alter as a delegate so the expression is built, and so queued in the migration,
    /// only when the column is missing; building it before the check would queue it no matter what
    /// the check found.
    /// </summary>
    private void AdicionarColunaSeNaoExistir(string nomeDaTabela, string coluna, Action adicionar)
    {
        if (Schema.Table(nomeDaTabela).Column(coluna).Exists())
            return;

        adicionar();
    }

    public override void Down()
    {
        // Removal runs over the same three codes in the same order as Up, with each document table
        // handled before its installment table.
        RemoverCamposDeUsuario("PCH");
        RemoverCamposDeUsuario("DPO");
        RemoverCamposDeUsuario("RPC");
    }

    private void RemoverCamposDeUsuario(string sufixoDoDocumento)
    {
        RemoverCamposDeUsuarioDoDocumento("O" + sufixoDoDocumento);
        RemoverCamposDeUsuarioDaParcela(sufixoDoDocumento + SufixoDaTabelaDeParcela);
    }

    private void RemoverCamposDeUsuarioDoDocumento(string nomeDaTabela)
    {
        foreach (var coluna in ColunasInteirasDoDocumento)
            RemoverColunaSeExistir(nomeDaTabela, coluna);

        foreach (var coluna in ColunasTextoDoDocumento)
            RemoverColunaSeExistir(nomeDaTabela, coluna);

        RemoverColunaSeExistir(nomeDaTabela, ColunaBooleanaDoDocumento);
    }

    private void RemoverCamposDeUsuarioDaParcela(string nomeDaTabela)
    {
        RemoverColunaSeExistir(nomeDaTabela, ColunaGerarBoletoDaParcela);
        RemoverColunaSeExistir(nomeDaTabela, ColunaFormaDePagamentoDaParcela);
        RemoverColunaSeExistir(nomeDaTabela, ColunaParcelamentoCartaoDaParcela);
        RemoverColunaSeExistir(nomeDaTabela, ColunaInformacaoCobrancaDaParcela);

        foreach (var coluna in ColunasDecimaisDaParcela)
            RemoverColunaSeExistir(nomeDaTabela, coluna);
    }

    private void RemoverColunaSeExistir(string nomeDaTabela, string coluna)
    {
        if (!Schema.Table(nomeDaTabela).Column(coluna).Exists())
            return;

        Delete.Column(coluna).FromTable(nomeDaTabela);
    }
}
