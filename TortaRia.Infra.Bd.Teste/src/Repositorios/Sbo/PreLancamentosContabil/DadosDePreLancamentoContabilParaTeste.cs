/*
 * Supplies fixed test data in two shapes: raw rows as string-keyed dictionaries whose keys are
 * column names, and domain objects of PreLancamentoContabil and PreLancamentoContabilLinha.
 * ObterPreLancamentosParaTeste and ObterLinhasParaTeste build six header rows and seven line rows
 * through the private builders at the end. Those builders fill every column from the shared
 * constants and vary only the lot number, transaction id, Ref3, status, account and Ref1.
 * ObterPreLancamentoEsperadoDoBanco and ObterLinhaEsperadaDoBanco return the objects that the rows
 * for lot 101 map to, while the inclusion builders return new records that carry no lot or
 * transaction id. All state is constants and static readonly values, so every call returns fresh
 * objects with identical contents.
 */
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PreLancamentosContabil;

/// <summary>
/// Each lot number constant pairs with the transaction id constant of the same suffix, 101 with
/// 1001 up to 106 with 1006. Apart from those numbers, each other lot differs from lot 101 in at
/// most one value of its header or debit line.
/// </summary>
public static class DadosDePreLancamentoContabilParaTeste
{
    /// <summary>
    /// Lot 101 is the only lot given both a debit line and a credit line, and it is the source of
    /// the expected header and line objects.
    /// </summary>
    public const int NumeroLoteAberto = 101;
    /// <summary>
    /// Lot 102 has the same open status "O", Ref3 and debit account as 101, and differs only in its
    /// numbers and in having no credit line.
    /// </summary>
    public const int NumeroLoteAbertoMaior = 102;
    /// <summary>
    /// Lot 103 is the only header row with status "C"; every other row gets "O".
    /// </summary>
    public const int NumeroLoteCancelado = 103;
    /// <summary>
    /// Lot 104's debit line uses account 99999 instead of 11201.
    /// </summary>
    public const int NumeroLoteDeOutraContaContabil = 104;
    /// <summary>
    /// Lot 105's debit line carries Ref1 "REF1-DIVERGENTE", while its header keeps "REF1-TORTARIA"
    /// in both BaseRef and Ref1.
    /// </summary>
    public const int NumeroLoteComReferenciaDivergenteNaLinha = 105;
    /// <summary>
    /// Lot 106's header has Ref3 "REF3-OUTRO", but its line's Ref3Line is still "REF3-TORTARIA",
    /// because ObterLinha always writes Referencia3DoLancamento there.
    /// </summary>
    public const int NumeroLoteDeOutraReferencia3 = 106;
    /// <summary>
    /// No row built here uses 999, so a lookup with it finds nothing in this data.
    /// </summary>
    public const int NumeroLoteInexistente = 999;

    public const int TransacaoIdDoLoteAberto = 1001;
    public const int TransacaoIdDoLoteAbertoMaior = 1002;
    public const int TransacaoIdDoLoteCancelado = 1003;
    public const int TransacaoIdDoLoteDeOutraContaContabil = 1004;
    public const int TransacaoIdDoLoteComReferenciaDivergenteNaLinha = 1005;
    public const int TransacaoIdDoLoteDeOutraReferencia3 = 1006;

    /// <summary>
    /// These are the Line_ID values: every lot's debit line gets 0, and only lot 101 has a line
    /// with 1.
    /// </summary>
    public const int LinhaIdDoDebito = 0;
    public const int LinhaIdDoCredito = 1;

    /// <summary>
    /// Ref1 is written to both BaseRef and Ref1 of every header row and to BaseRef of every line
    /// row.
    /// </summary>
    public const string Referencia1DoLancamento = "REF1-TORTARIA";
    public const string Referencia3DoLancamento = "REF3-TORTARIA";
    public const string Referencia3DeOutroLancamento = "REF3-OUTRO";
    public const string Referencia1DivergenteNaLinha = "REF1-DIVERGENTE";
    public const string ReferenciaInexistente = "REF-INEXISTENTE";

    /// <summary>
    /// 11201 and 21101 are the debit and credit accounts of lot 101 and of the balanced inclusion
    /// record.
    /// </summary>
    public const string ContaContabilDoDebito = "11201";
    public const string ContaContabilDoCredito = "21101";
    public const string ContaContabilDeOutroLancamento = "99999";
    public const string ContaContabilInexistente = "00000";

    /// <summary>
    /// ObjType 28 is written on every header row and every line row alike.
    /// </summary>
    public const int TipoObjetoDoPreLancamento = 28;
    public const int NumeroDoPreLancamento = 55;

    /// <summary>
    /// Holds the same text as Referencia1DoLancamento.
    /// </summary>
    public const string ReferenciaDoPreLancamento = "REF1-TORTARIA";
    public const string Referencia2DoLancamento = "REF2-TORTARIA";

    public const string HistoricoDoPreLancamento = "Pre-lancamento contabil do TortaRia";
    public const int TipoDocumentoDoPreLancamento = 30;
    public const int DocumentoIdDoPreLancamento = 7788;
    public const string ProjetoDoPreLancamento = "PROJ01";
    public const string MoedaDoPreLancamento = "BRL";
    public const string DataSourceDoPreLancamento = "I";

    public const string HistoricoDaLinha = "Linha de debito do pre-lancamento";
    public const string ProjetoDaLinha = "PROJ02";
    public const int FilialDaLinha = 3;
    public const int FilialNaoInformadaNaLinha = 0;
    public const string CentroDeCustoDaLinha = "CC01";
    public const string CentroDeCusto2DaLinha = "CC02";
    public const string CentroDeCusto3DaLinha = "CC03";
    public const string CentroDeCusto4DaLinha = "CC04";
    public const string CentroDeCusto5DaLinha = "CC05";
    public const int ExtratoCodigoDaLinha = 4321;
    public const string ParceiroDaLinha = "F000001";
    public const string NaturezaDeDebito = "D";
    public const string NaturezaDeCredito = "C";
    /// <summary>
    /// Holds the same account as ContaContabilDoCredito, so every line, the credit line included,
    /// names 21101 as its contra account.
    /// </summary>
    public const string ContaContrapartidaDaLinha = "21101";
    public const int LinhaOrigemDaLinha = 9;
    public const string LinhaFechada = "N";
    public const int TipoLinhaDaLinha = 0;
    public const string Referencia2DaLinha = "REF2-LINHA";

    /// <summary>
    /// These strings name the same days as the DateTime fields below, in yyyy-MM-dd form.
    /// </summary>
    public const string DataDeLancamentoNoFormatoDaServiceLayer = "2026-09-10";
    public const string DataDeVencimentoNoFormatoDaServiceLayer = "2026-09-20";
    public const string DataDeReferenciaNoFormatoDaServiceLayer = "2026-09-15";

    /// <summary>
    /// These dates are built at midnight with DateTimeKind.Unspecified. TaxDate, DueDate and
    /// RefDate of every row take these values.
    /// </summary>
    public static readonly DateTime DataDeLancamento = new(2026, 09, 10);
    public static readonly DateTime DataDeVencimento = new(2026, 09, 20);
    public static readonly DateTime DataDeReferencia = new(2026, 09, 15);

    /// <summary>
    /// TotalDoPreLancamento and ValorDebitoDaLinha equal the 1500.55 literal that the builders
    /// write into LocTotal, Debit and Credit.
    /// </summary>
    public static readonly decimal TotalDoPreLancamento = 1500.55m;
    public static readonly decimal ValorDebitoDaLinha = 1500.55m;
    public static readonly decimal ValorCreditoDaLinha = 0m;
    /// <summary>
    /// The two balances add up to the line total: 1200.40 + 300.15 = 1500.55. Every line row, the
    /// credit line included, gets these same balances.
    /// </summary>
    public static readonly decimal SaldoDebitoDaLinha = 1200.40m;
    public static readonly decimal SaldoCreditoDaLinha = 300.15m;

    /// <summary>
    /// Returns a new list of six header rows in lot order 101 to 106. Every row uses Ref3
    /// "REF3-TORTARIA" except 106, and status "O" except 103.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterPreLancamentosParaTeste()
        => [
            ObterPreLancamento(NumeroLoteAberto, TransacaoIdDoLoteAberto, Referencia3DoLancamento, "O"),
            ObterPreLancamento(NumeroLoteAbertoMaior, TransacaoIdDoLoteAbertoMaior, Referencia3DoLancamento, "O"),
            ObterPreLancamento(NumeroLoteCancelado, TransacaoIdDoLoteCancelado, Referencia3DoLancamento, "C"),
            ObterPreLancamento(NumeroLoteDeOutraContaContabil, TransacaoIdDoLoteDeOutraContaContabil, Referencia3DoLancamento, "O"),
            ObterPreLancamento(NumeroLoteComReferenciaDivergenteNaLinha, TransacaoIdDoLoteComReferenciaDivergenteNaLinha, Referencia3DoLancamento, "O"),
            ObterPreLancamento(NumeroLoteDeOutraReferencia3, TransacaoIdDoLoteDeOutraReferencia3, Referencia3DeOutroLancamento, "O"),
        ];

    /// <summary>
    /// Returns seven line rows: two for lot 101 (debit with Line_ID 0, credit with Line_ID 1) and
    /// one debit line for each of lots 102 to 106. Every header row therefore has at least one
    /// line.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterLinhasParaTeste()
        => [
            ObterLinhaDeDebito(NumeroLoteAberto, TransacaoIdDoLoteAberto, ContaContabilDoDebito, Referencia1DoLancamento),
            ObterLinhaDeCredito(NumeroLoteAberto, TransacaoIdDoLoteAberto),
            ObterLinhaDeDebito(NumeroLoteAbertoMaior, TransacaoIdDoLoteAbertoMaior, ContaContabilDoDebito, Referencia1DoLancamento),
            ObterLinhaDeDebito(NumeroLoteCancelado, TransacaoIdDoLoteCancelado, ContaContabilDoDebito, Referencia1DoLancamento),
            ObterLinhaDeDebito(NumeroLoteDeOutraContaContabil, TransacaoIdDoLoteDeOutraContaContabil, ContaContabilDeOutroLancamento, Referencia1DoLancamento),
            ObterLinhaDeDebito(NumeroLoteComReferenciaDivergenteNaLinha, TransacaoIdDoLoteComReferenciaDivergenteNaLinha, ContaContabilDoDebito, Referencia1DivergenteNaLinha),
            ObterLinhaDeDebito(NumeroLoteDeOutraReferencia3, TransacaoIdDoLoteDeOutraReferencia3, ContaContabilDoDebito, Referencia1DoLancamento),
        ];

    /// <summary>
    /// Builds a balanced two-line record with no lot or transaction id: the debit line on 11201 and
    /// the credit line on 21101 each carry 1500.55. The defaults equal Referencia3DoLancamento,
    /// FilialDaLinha and ProjetoDaLinha. The parameters change only the lines, so other values make
    /// the line Ref3 or project differ from the header's Ref3 "REF3-TORTARIA" and project "PROJ01".
    /// With comCentroDeCusto false, all five cost centre fields become null on both lines.
    /// </summary>
    public static PreLancamentoContabil ObterPreLancamentoParaInclusao(
        string referencia3DaLinha = "REF3-TORTARIA",
        int filialDaLinha = 3,
        string projetoDaLinha = "PROJ02",
        bool comCentroDeCusto = true
    ) => new()
    {
        Referencia = "REF1-TORTARIA",
        DataVencimento = DataDeVencimento,
        DataLancamento = DataDeLancamento,
        DataReferencia = DataDeReferencia,
        Historico = HistoricoDoPreLancamento,
        Ref3Lancamento = Referencia3DoLancamento,
        Projeto = ProjetoDoPreLancamento,
        Linhas =
        [
            new PreLancamentoContabilLinha
            {
                // Both lines share the same reference, history, dates, branch, project and cost
                // centres; only the account and the debit and credit amounts differ.
                ContaContabil = ContaContabilDoDebito,
                Referencia = Referencia1DoLancamento,
                Referencia3 = referencia3DaLinha,
                Historico = HistoricoDaLinha,
                ValorDebito = 1500.55m,
                ValorCredito = 0m,
                DataReferencia = DataDeReferencia,
                DataVencimento = DataDeVencimento,
                DataLancamento = DataDeLancamento,
                FilialId = filialDaLinha,
                Projeto = projetoDaLinha,
                CentroDeCusto = comCentroDeCusto ? CentroDeCustoDaLinha : null,
                CentroDeCusto2 = comCentroDeCusto ? CentroDeCusto2DaLinha : null,
                CentroDeCusto3 = comCentroDeCusto ? CentroDeCusto3DaLinha : null,
                CentroDeCusto4 = comCentroDeCusto ? CentroDeCusto4DaLinha : null,
                CentroDeCusto5 = comCentroDeCusto ? CentroDeCusto5DaLinha : null,
            },
            new PreLancamentoContabilLinha
            {
                ContaContabil = ContaContabilDoCredito,
                Referencia = Referencia1DoLancamento,
                Referencia3 = referencia3DaLinha,
                Historico = HistoricoDaLinha,
                ValorDebito = 0m,
                ValorCredito = 1500.55m,
                DataReferencia = DataDeReferencia,
                DataVencimento = DataDeVencimento,
                DataLancamento = DataDeLancamento,
                FilialId = filialDaLinha,
                Projeto = projetoDaLinha,
                CentroDeCusto = comCentroDeCusto ? CentroDeCustoDaLinha : null,
                CentroDeCusto2 = comCentroDeCusto ? CentroDeCusto2DaLinha : null,
                CentroDeCusto3 = comCentroDeCusto ? CentroDeCusto3DaLinha : null,
                CentroDeCusto4 = comCentroDeCusto ? CentroDeCusto4DaLinha : null,
                CentroDeCusto5 = comCentroDeCusto ? CentroDeCusto5DaLinha : null,
            },
        ],
    };

    /// <summary>
    /// Takes the same arguments and defaults as ObterPreLancamentoParaInclusao.
    /// </summary>
    public static PreLancamentoContabil ObterPreLancamentoComUmaLinhaParaInclusao(
        string referencia3DaLinha = "REF3-TORTARIA",
        int filialDaLinha = 3,
        string projetoDaLinha = "PROJ02",
        bool comCentroDeCusto = true
    )
    {
        var preLancamento = ObterPreLancamentoParaInclusao(referencia3DaLinha, filialDaLinha, projetoDaLinha, comCentroDeCusto);
        // Replaces the list with a new one that holds only the debit line, so the result has
        // 1500.55 in debit and nothing in credit. First() has a line to return here because the
        // source record always has two.
        preLancamento.Linhas = [preLancamento.Linhas.First()];
        return preLancamento;
    }

    /// <summary>
    /// The header fields match ObterPreLancamentoParaInclusao, but Linhas is never assigned and
    /// keeps whatever initial value PreLancamentoContabil gives it.
    /// </summary>
    public static PreLancamentoContabil ObterPreLancamentoSemLinhas() => new()
    {
        Referencia = "REF1-TORTARIA",
        DataVencimento = DataDeVencimento,
        DataLancamento = DataDeLancamento,
        DataReferencia = DataDeReferencia,
        Historico = HistoricoDoPreLancamento,
        Ref3Lancamento = Referencia3DoLancamento,
        Projeto = ProjetoDoPreLancamento,
    };

    /// <summary>
    /// Mirrors the row built for lot 101 by ObterPreLancamento, mapping BatchNum to NumeroLote,
    /// TaxDate to DataLancamento, BaseRef to Referencia, TransType to TipoDocumento, CreatedBy to
    /// DocumentoId, LocTotal to Total, OrignCurr to MoedaCodigo and BtfStatus to Status. Referencia
    /// and Ref1Lancamento both take "REF1-TORTARIA" because the row repeats that text in BaseRef
    /// and Ref1.
    /// </summary>
    public static PreLancamentoContabil ObterPreLancamentoEsperadoDoBanco() => new()
    {
        NumeroLote = NumeroLoteAberto,
        TransacaoId = TransacaoIdDoLoteAberto,
        TipoObjeto = TipoObjetoDoPreLancamento,
        Numero = NumeroDoPreLancamento,
        DataLancamento = DataDeLancamento,
        DataVencimento = DataDeVencimento,
        DataReferencia = DataDeReferencia,
        Referencia = "REF1-TORTARIA",
        Ref1Lancamento = "REF1-TORTARIA",
        Ref2Lancamento = Referencia2DoLancamento,
        Ref3Lancamento = Referencia3DoLancamento,
        Historico = HistoricoDoPreLancamento,
        TipoDocumento = TipoDocumentoDoPreLancamento,
        DocumentoId = DocumentoIdDoPreLancamento,
        Total = 1500.55m,
        Projeto = ProjetoDoPreLancamento,
        MoedaCodigo = MoedaDoPreLancamento,
        Status = "O",
        DataSource = "I",
    };

    /// <summary>
    /// Mirrors lot 101's debit line row with Line_ID 0, mapping BPLId to FilialId, ProfitCode and
    /// OcrCode2 to 5 to the five cost centres, ExtrMatch to ExtratoCodigo, ShortName to
    /// ParceiroCodigo, DebCred to Natureza, ContraAct to ContaContrapartida, SourceLine to
    /// LinhaOrigem and Ref3Line to Referencia3. Referencia and Referencia1 both hold Ref1, since
    /// BaseRef and Ref1 carry the same text for this lot.
    /// </summary>
    public static PreLancamentoContabilLinha ObterLinhaEsperadaDoBanco() => new()
    {
        NumeroLote = NumeroLoteAberto,
        TransacaoId = TransacaoIdDoLoteAberto,
        TipoObjeto = TipoObjetoDoPreLancamento,
        LinhaId = LinhaIdDoDebito,
        TipoDocumento = TipoDocumentoDoPreLancamento,
        DocumentoId = DocumentoIdDoPreLancamento,
        ContaContabil = ContaContabilDoDebito,
        ValorDebito = ValorDebitoDaLinha,
        ValorCredito = ValorCreditoDaLinha,
        SaldoDebito = SaldoDebitoDaLinha,
        SaldoCredito = SaldoCreditoDaLinha,
        DataLancamento = DataDeLancamento,
        DataVencimento = DataDeVencimento,
        DataReferencia = DataDeReferencia,
        Referencia = Referencia1DoLancamento,
        Historico = HistoricoDaLinha,
        Projeto = ProjetoDaLinha,
        FilialId = FilialDaLinha,
        CentroDeCusto = CentroDeCustoDaLinha,
        CentroDeCusto2 = CentroDeCusto2DaLinha,
        CentroDeCusto3 = CentroDeCusto3DaLinha,
        CentroDeCusto4 = CentroDeCusto4DaLinha,
        CentroDeCusto5 = CentroDeCusto5DaLinha,
        ExtratoCodigo = ExtratoCodigoDaLinha,
        ParceiroCodigo = ParceiroDaLinha,
        Natureza = NaturezaDeDebito,
        ContaContrapartida = ContaContrapartidaDaLinha,
        LinhaOrigem = LinhaOrigemDaLinha,
        Fechado = LinhaFechada,
        TipoLinha = TipoLinhaDaLinha,
        Referencia1 = Referencia1DoLancamento,
        Referencia2 = Referencia2DaLinha,
        Referencia3 = Referencia3DoLancamento,
    };

    /// <summary>
    /// Only the lot, transaction id, Ref3 and status vary; every other column holds the same
    /// constant on all six rows. Two rows built with the same Ref3 and status are therefore
    /// identical apart from their numbers.
    /// </summary>
    private static Dictionary<string, object?> ObterPreLancamento(
        int numeroLote,
        int transacaoId,
        string referencia3,
        string status
    ) => new()
    {
        ["BatchNum"] = numeroLote,
        ["TransId"] = transacaoId,
        ["ObjType"] = TipoObjetoDoPreLancamento,
        ["Number"] = NumeroDoPreLancamento,
        ["TaxDate"] = DataDeLancamento,
        ["DueDate"] = DataDeVencimento,
        ["RefDate"] = DataDeReferencia,
        ["BaseRef"] = Referencia1DoLancamento,
        ["Ref1"] = Referencia1DoLancamento,
        ["Ref2"] = Referencia2DoLancamento,
        ["Ref3"] = referencia3,
        ["Memo"] = HistoricoDoPreLancamento,
        ["TransType"] = TipoDocumentoDoPreLancamento,
        ["CreatedBy"] = DocumentoIdDoPreLancamento,
        ["LocTotal"] = 1500.55m,
        ["Project"] = ProjetoDoPreLancamento,
        ["OrignCurr"] = MoedaDoPreLancamento,
        ["BtfStatus"] = status,
        ["DataSource"] = DataSourceDoPreLancamento,
    };

    /// <summary>
    /// Builds a debit line: Line_ID 0, 1500.55 in Debit, 0 in Credit and DebCred "D".
    /// </summary>
    private static Dictionary<string, object?> ObterLinhaDeDebito(
        int numeroLote,
        int transacaoId,
        string contaContabil,
        string referencia1
    ) => ObterLinha(numeroLote, transacaoId, LinhaIdDoDebito, contaContabil, referencia1, 1500.55m, 0m, NaturezaDeDebito);

    /// <summary>
    /// Builds a credit line: Line_ID 1, account 21101, Ref1 "REF1-TORTARIA", 0 in Debit, 1500.55 in
    /// Credit and DebCred "C".
    /// </summary>
    private static Dictionary<string, object?> ObterLinhaDeCredito(
        int numeroLote,
        int transacaoId
    ) => ObterLinha(numeroLote, transacaoId, LinhaIdDoCredito, ContaContabilDoCredito, Referencia1DoLancamento, 0m, 1500.55m, NaturezaDeCredito);

    /// <summary>
    /// Values are stored boxed as object?, so the int, decimal, DateTime and string columns keep
    /// their CLR types. BaseRef and Ref3Line are fixed to the shared references, while Ref1 follows
    /// the argument, which is how lot 105's divergent Ref1 reaches only the Ref1 column.
    /// </summary>
    private static Dictionary<string, object?> ObterLinha(
        int numeroLote,
        int transacaoId,
        int linhaId,
        string contaContabil,
        string referencia1,
        decimal valorDebito,
        decimal valorCredito,
        string natureza
    ) => new()
    {
        ["BatchNum"] = numeroLote,
        ["TransId"] = transacaoId,
        ["Line_ID"] = linhaId,
        ["ObjType"] = TipoObjetoDoPreLancamento,
        ["TransType"] = TipoDocumentoDoPreLancamento,
        ["CreatedBy"] = DocumentoIdDoPreLancamento,
        ["Account"] = contaContabil,
        ["Debit"] = valorDebito,
        ["Credit"] = valorCredito,
        ["BalDueDeb"] = 1200.40m,
        ["BalDueCred"] = 300.15m,
        ["TaxDate"] = DataDeLancamento,
        ["DueDate"] = DataDeVencimento,
        ["RefDate"] = DataDeReferencia,
        ["BaseRef"] = Referencia1DoLancamento,
        ["LineMemo"] = HistoricoDaLinha,
        ["Project"] = ProjetoDaLinha,
        ["BPLId"] = FilialDaLinha,
        ["ProfitCode"] = CentroDeCustoDaLinha,
        ["OcrCode2"] = CentroDeCusto2DaLinha,
        ["OcrCode3"] = CentroDeCusto3DaLinha,
        ["OcrCode4"] = CentroDeCusto4DaLinha,
        ["OcrCode5"] = CentroDeCusto5DaLinha,
        ["ExtrMatch"] = ExtratoCodigoDaLinha,
        ["ShortName"] = ParceiroDaLinha,
        ["DebCred"] = natureza,
        ["ContraAct"] = ContaContrapartidaDaLinha,
        ["SourceLine"] = LinhaOrigemDaLinha,
        ["Closed"] = LinhaFechada,
        ["LineType"] = TipoLinhaDaLinha,
        ["Ref1"] = referencia1,
        ["Ref2"] = Referencia2DaLinha,
        ["Ref3Line"] = Referencia3DoLancamento,
    };
}
