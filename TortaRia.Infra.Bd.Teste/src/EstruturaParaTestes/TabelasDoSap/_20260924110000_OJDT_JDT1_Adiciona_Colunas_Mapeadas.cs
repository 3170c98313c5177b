/*
 * Adds nullable columns to the OJDT and JDT1 test tables, with one typed helper call per column in
 * Up and two name arrays that drive Down. Each helper skips a column that already exists, so Up
 * can run over a schema that already has some of these columns. Up fills OJDT before JDT1, and
 * Down walks the arrays and drops whichever listed columns currently exist. The explicit calls
 * drive Up while the arrays drive Down, so a new column must be added in both places for Down to
 * undo it. Both tables must already exist, because neither direction checks for them.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Adiciona ao schema sintetico as colunas do lancamento contabil (OJDT) e de suas linhas (JDT1)
/// usadas pelos testes de integracao, somente quando ainda nao existem.
/// </summary>
[Migration(20260924110000)]
public class _20260924110000_OJDT_JDT1_Adiciona_Colunas_Mapeadas : Migration
{
    private const string TabelaDoLancamentoContabil = "OJDT";
    private const string TabelaDaLinhaDoLancamentoContabil = "JDT1";

    /// <summary>
    /// Must name exactly the columns added by AdicionarColunasDoLancamentoContabil, because Down
    /// removes only what is listed here.
    /// </summary>
    private static readonly string[] ColunasDoLancamentoContabil =
    {
        "ObjType", "Number", "Ref1", "Project", "DataSource", "BatchNum", "StornoToTr",
        "TransCode", "U_IB_NumeroFaturaDDA", "OrignCurr", "AtcEntry",
    };

    /// <summary>
    /// JDT1 counterpart of the array above, and it must stay matched with
    /// AdicionarColunasDaLinhaDoLancamentoContabil.
    /// </summary>
    private static readonly string[] ColunasDaLinhaDoLancamentoContabil =
    {
        "ObjType", "Account", "TaxDate", "LineMemo", "ProfitCode", "OcrCode2", "OcrCode3",
        "OcrCode4", "OcrCode5", "ExtrMatch", "DebCred", "ContraAct", "Closed", "LineType",
        "Ref1", "Ref2", "Ref3Line", "U_InformacaoCobranca", "U_IB_TipoImposto", "FCCurrency",
        "FCDebit", "BalFcDeb", "FCCredit",
    };

    public override void Up()
    {
        AdicionarColunasDoLancamentoContabil();
        AdicionarColunasDaLinhaDoLancamentoContabil();
    }

    public override void Down()
    {
        // Drops every listed column that exists when Down runs, including a column that was
        // already present before Up and was therefore skipped by it.
        RemoverColunas(TabelaDoLancamentoContabil, ColunasDoLancamentoContabil);
        RemoverColunas(TabelaDaLinhaDoLancamentoContabil, ColunasDaLinhaDoLancamentoContabil);
    }

    private void AdicionarColunasDoLancamentoContabil()
    {
        AdicionarInteiro(TabelaDoLancamentoContabil, "ObjType");
        AdicionarInteiro(TabelaDoLancamentoContabil, "Number");
        AdicionarTexto(TabelaDoLancamentoContabil, "Ref1", 100);
        AdicionarTexto(TabelaDoLancamentoContabil, "Project", 100);
        AdicionarTexto(TabelaDoLancamentoContabil, "DataSource", 1);
        AdicionarInteiro(TabelaDoLancamentoContabil, "BatchNum");
        AdicionarInteiro(TabelaDoLancamentoContabil, "StornoToTr");
        AdicionarTexto(TabelaDoLancamentoContabil, "TransCode", 20);
        AdicionarTexto(TabelaDoLancamentoContabil, "U_IB_NumeroFaturaDDA", 100);
        AdicionarTexto(TabelaDoLancamentoContabil, "OrignCurr", 20);
        AdicionarInteiro(TabelaDoLancamentoContabil, "AtcEntry");
    }

    private void AdicionarColunasDaLinhaDoLancamentoContabil()
    {
        AdicionarInteiro(TabelaDaLinhaDoLancamentoContabil, "ObjType");
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "Account", 15);
        AdicionarData(TabelaDaLinhaDoLancamentoContabil, "TaxDate");
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "LineMemo", 254);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "ProfitCode", 20);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "OcrCode2", 20);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "OcrCode3", 20);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "OcrCode4", 20);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "OcrCode5", 20);
        AdicionarInteiro(TabelaDaLinhaDoLancamentoContabil, "ExtrMatch");
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "DebCred", 1);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "ContraAct", 15);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "Closed", 1);
        AdicionarInteiro(TabelaDaLinhaDoLancamentoContabil, "LineType");
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "Ref1", 100);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "Ref2", 100);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "Ref3Line", 100);
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "U_InformacaoCobranca", 254);
        AdicionarInteiro(TabelaDaLinhaDoLancamentoContabil, "U_IB_TipoImposto");
        AdicionarTexto(TabelaDaLinhaDoLancamentoContabil, "FCCurrency", 20);
        // FCDebit, BalFcDeb and FCCredit go through AdicionarDecimal, so they are created as
        // double columns rather than fixed-point decimals.
        AdicionarDecimal(TabelaDaLinhaDoLancamentoContabil, "FCDebit");
        AdicionarDecimal(TabelaDaLinhaDoLancamentoContabil, "BalFcDeb");
        AdicionarDecimal(TabelaDaLinhaDoLancamentoContabil, "FCCredit");
    }

    /// <summary>
    /// Each Adicionar helper checks the live schema before queuing the Alter, so running Up again
    /// adds nothing for columns already present. Every added column is nullable, so existing rows
    /// need no value.
    /// </summary>
    private void AdicionarInteiro(string tabela, string coluna)
    {
        if (Schema.Table(tabela).Column(coluna).Exists())
            return;

        Alter.Table(tabela).AddColumn(coluna).AsInt32().Nullable();
    }

    private void AdicionarTexto(string tabela, string coluna, int tamanho)
    {
        if (Schema.Table(tabela).Column(coluna).Exists())
            return;

        Alter.Table(tabela).AddColumn(coluna).AsString(tamanho).Nullable();
    }

    private void AdicionarData(string tabela, string coluna)
    {
        if (Schema.Table(tabela).Column(coluna).Exists())
            return;

        Alter.Table(tabela).AddColumn(coluna).AsDateTime().Nullable();
    }

    /// <summary>
    /// Maps the column with AsDouble, a floating-point type, with no precision or scale.
    /// </summary>
    private void AdicionarDecimal(string tabela, string coluna)
    {
        if (Schema.Table(tabela).Column(coluna).Exists())
            return;

        Alter.Table(tabela).AddColumn(coluna).AsDouble().Nullable();
    }

    private void RemoverColunas(string tabela, string[] colunas)
    {
        foreach (var coluna in colunas)
        {
            // Columns that are already absent are skipped, so Down can run over a table that was
            // only partly migrated.
            if (!Schema.Table(tabela).Column(coluna).Exists())
                continue;

            Delete.Column(coluna).FromTable(tabela);
        }
    }
}
