/*
 * Builds fixed test data for cheque-deposit repository tests: raw cheque and receivable rows as
 * dictionaries keyed by column name, plus DepositoChequeSap deposit and cancellation requests.
 * Public factory methods delegate to two private builders that fill every column with constant
 * values. Between cheques, only code, receivable, cancellation flag, deposit link and amount vary.
 * The shared constants link the pieces: cheques 1, 2, 3, 4 and 6 point at receivable 900, cheque 5
 * at 901. The requests reference cheques 1, 2 and 4, so a test can match rows to requests by code.
 */
using MeldeVel.Dominio.Sbo.DepositosCheque;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.DepositosCheque;

public static class DadosDeDepositoChequeParaTeste
{
    /// <summary>
    /// Each code becomes "CheckKey" and also yields "CheckNum" as 10000 plus the code, so code 1
    /// gives cheque number 10001.
    /// </summary>
    public const int CodigoDoChequeEmAberto = 1;
    public const int CodigoDoSegundoChequeEmAberto = 2;
    public const int CodigoDoChequeCancelado = 3;
    public const int CodigoDoChequeDepositado = 4;
    public const int CodigoDoChequeSemContaAReceber = 5;
    public const int CodigoDoChequeEmAbertoComDepositoNulo = 6;
    /// <summary>
    /// No builder here produces a row with code 999, so it matches none of the cheques below.
    /// </summary>
    public const int CodigoInexistente = 999;
    public const int ContaAReceberDoCheque = 900;
    /// <summary>
    /// Only receivable 900 gets a row, through ObterContaAReceberDoCheque, so cheque 5 refers to a
    /// receivable with no row built here.
    /// </summary>
    public const int ContaAReceberSemCheque = 901;
    public const int FilialDaContaAReceber = 3;
    public const int DepositoExistente = 77;
    public const string CodigoDoParceiroDoCheque = "C000001";
    /// <summary>
    /// Passing 0 stores "DpstAbs" = 0, while passing null leaves the key out entirely, so the
    /// fixtures cover both forms of an unlinked cheque.
    /// </summary>
    public const int SemDepositoVinculado = 0;
    /// <summary>
    /// Equals the number of requests ObterChequesParaDeposito returns.
    /// </summary>
    public const int QuantidadeDeChequesEmAberto = 2;
    public const int FilialInformadaNoDeposito = 3;
    public const int FilialNaoInformadaNoDeposito = 0;
    public const string ContaContabilDoBanco = "11201";
    public const string ContaContabilDoCheque = "11202";
    /// <summary>
    /// The same day as DataDoDeposito, written as year-month-day text.
    /// </summary>
    public const string DataDoDepositoNoFormatoDaServiceLayer = "2026-09-08";
    public const string ObservacaoCurtaDoDeposito = "Deposito de cheques do dia";

    /// <summary>
    /// Equals the literal amount given to ObterChequeEmAberto and the receivable's "DocTotal". The
    /// latter is stored as a double.
    /// </summary>
    public static readonly decimal ValorDoChequeEmAberto = 1500.55m;
    public static readonly DateTime DataDoDeposito = new(2026, 9, 8);
    /// <summary>
    /// A string of 300 'O' characters. It contrasts with the short observation so tests can
    /// exercise long text.
    /// </summary>
    public static readonly string ObservacaoLongaDoDeposito = new('O', 300);

    public static Dictionary<string, object> ObterChequeEmAberto()
         => ObterCheque(codigo: CodigoDoChequeEmAberto,
                        contaAReceber: ContaAReceberDoCheque,
                        cancelado: "N",
                        deposito: SemDepositoVinculado,
                        valor: 1500.55m);

    public static Dictionary<string, object> ObterSegundoChequeEmAberto()
         => ObterCheque(codigo: CodigoDoSegundoChequeEmAberto,
                        contaAReceber: ContaAReceberDoCheque,
                        cancelado: "N",
                        deposito: SemDepositoVinculado,
                        valor: 250.10m);

    /// <summary>
    /// Null makes ObterCheque omit "DpstAbs", unlike the 0 stored for cheques 1, 2 and 5.
    /// </summary>
    public static Dictionary<string, object> ObterChequeEmAbertoComDepositoNulo()
         => ObterCheque(codigo: CodigoDoChequeEmAbertoComDepositoNulo,
                        contaAReceber: ContaAReceberDoCheque,
                        cancelado: "N",
                        deposito: null,
                        valor: 660.60m);

    /// <summary>
    /// Marked "Y" in "Canceled" and has no "DpstAbs" key.
    /// </summary>
    public static Dictionary<string, object> ObterChequeCancelado()
         => ObterCheque(codigo: CodigoDoChequeCancelado,
                        contaAReceber: ContaAReceberDoCheque,
                        cancelado: "Y",
                        deposito: null,
                        valor: 320.20m);

    /// <summary>
    /// Linked to deposit 77, the same one ObterChequeParaCancelamento targets.
    /// </summary>
    public static Dictionary<string, object> ObterChequeDepositado()
         => ObterCheque(codigo: CodigoDoChequeDepositado,
                        contaAReceber: ContaAReceberDoCheque,
                        cancelado: "N",
                        deposito: DepositoExistente,
                        valor: 430.30m);

    /// <summary>
    /// Open and unlinked like cheque 1, but its "RcptNum" is 901 instead of 900.
    /// </summary>
    public static Dictionary<string, object> ObterChequeSemContaAReceber()
         => ObterCheque(codigo: CodigoDoChequeSemContaAReceber,
                        contaAReceber: ContaAReceberSemCheque,
                        cancelado: "N",
                        deposito: SemDepositoVinculado,
                        valor: 540.40m);

    public static Dictionary<string, object> ObterContaAReceberDoCheque()
         => ObterContaAReceber(numeroInterno: ContaAReceberDoCheque, filial: FilialDaContaAReceber);

    /// <summary>
    /// The branch is a parameter so one list can carry either FilialInformadaNoDeposito (3) or
    /// FilialNaoInformadaNoDeposito (0). Both requests share accounts, date and the long
    /// observation.
    /// </summary>
    public static List<DepositoChequeSap> ObterChequesParaDeposito(int filial)
         =>
         [
             new DepositoChequeSap
             {
                 Codigo = CodigoDoChequeEmAberto,
                 ContaContabilBanco = ContaContabilDoBanco,
                 ContaContabil = ContaContabilDoCheque,
                 DataDeposito = DataDoDeposito,
                 Observacao = ObservacaoLongaDoDeposito,
                 FilialId = filial
             },
             new DepositoChequeSap
             {
                 Codigo = CodigoDoSegundoChequeEmAberto,
                 ContaContabilBanco = ContaContabilDoBanco,
                 ContaContabil = ContaContabilDoCheque,
                 DataDeposito = DataDoDeposito,
                 Observacao = ObservacaoLongaDoDeposito,
                 FilialId = filial
             }
         ];

    /// <summary>
    /// A single request for cheque 1 with the short observation and branch 3.
    /// </summary>
    public static List<DepositoChequeSap> ObterChequesParaDepositoComObservacaoCurta()
         =>
         [
             new DepositoChequeSap
             {
                 Codigo = CodigoDoChequeEmAberto,
                 ContaContabilBanco = ContaContabilDoBanco,
                 ContaContabil = ContaContabilDoCheque,
                 DataDeposito = DataDoDeposito,
                 Observacao = ObservacaoCurtaDoDeposito,
                 FilialId = FilialInformadaNoDeposito
             }
         ];

    /// <summary>
    /// Sets only Codigo and DepositoId, pointing at cheque 4 and deposit 77. Every other property
    /// keeps its default.
    /// </summary>
    public static DepositoChequeSap ObterChequeParaCancelamento()
        => new()
        {
            Codigo = CodigoDoChequeDepositado,
            DepositoId = DepositoExistente
        };

    private static Dictionary<string, object> ObterCheque(int codigo,
                                                           int contaAReceber,
                                                           string cancelado,
                                                           int? deposito,
                                                           decimal valor)
    {
        // Every column except code, number, details, receivable, amount and cancellation flag has
        // the same value for all cheques.
        var cheque = new Dictionary<string, object>
        {
            ["CheckKey"] = codigo,
            ["CheckNum"] = 10000 + codigo,
            ["BankCountr"] = "BR",
            ["BankCode"] = "001",
            ["Branch"] = "1234",
            ["AcctNum"] = "99999",
            ["CashCheck"] = ContaContabilDoCheque,
            ["CheckDate"] = new DateTime(2026, 09, 01),
            ["Details"] = $"Cheque de teste {codigo}",
            ["CardCode"] = CodigoDoParceiroDoCheque,
            ["CardName"] = "Cliente Teste LTDA",
            ["RcptDate"] = new DateTime(2026, 09, 02),
            ["RcptNum"] = contaAReceber,
            ["CheckSum"] = valor,
            ["Canceled"] = cancelado,
            ["Converted"] = "N",
            ["Currency"] = "BRL",
            ["UserID"] = 1
        };

        // Adds the deposit column only when a value is given, 0 included.
        if (deposito.HasValue) cheque["DpstAbs"] = deposito.Value;

        return cheque;
    }

    /// <summary>
    /// Only "DocEntry", "DocNum" and "BPLId" depend on the arguments. "CashSum" and "DocTotal" are
    /// double literals, not decimals.
    /// </summary>
    private static Dictionary<string, object> ObterContaAReceber(int numeroInterno, int filial)
        => new()
        {
            ["DocEntry"] = numeroInterno,
            ["DocNum"] = numeroInterno,
            ["ObjType"] = "24",
            ["Canceled"] = "N",
            ["DocDate"] = new DateTime(2026, 09, 02),
            ["DocDueDate"] = new DateTime(2026, 09, 02),
            ["TaxDate"] = new DateTime(2026, 09, 02),
            ["CardCode"] = CodigoDoParceiroDoCheque,
            ["CardName"] = "Cliente Teste LTDA",
            ["CashAcct"] = ContaContabilDoCheque,
            ["CashSum"] = 0.0,
            ["DocTotal"] = 1500.55,
            ["DocCurr"] = "BRL",
            ["BPLId"] = filial
        };
}
