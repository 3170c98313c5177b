using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using System.Runtime.InteropServices;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.SaldosContaContabil;

/// <summary>
/// Provê os dados usados nos testes de <see cref="SaldoContaContabil"/>.
/// </summary>
/// <remarks>
/// O cenário simula um ponto de venda com matriz e filial na mesma base de dados:
///   1.º lançamento (dia 10/03/2026) — venda à vista de R$ 1.000,50 na matriz e depósito de R$ 250,25 do caixa no banco.
///   2.º lançamento (dia 20/03/2026) — venda à vista de R$ 500,75 na matriz, feita depois do depósito.
///   Extra (dia 10/03/2026) — venda à vista de R$ 300,50 na filial secundária.
///
/// As datas dos lançamentos ficam expostas como constantes para que os testes possam usá-las tanto na
/// preparação quanto nas asserções, sem que elas fiquem escritas em dois lugares.
/// </remarks>
public static class DadosDeSaldoContaContabilParaTeste
{
    /// <summary>Código da conta do caixa.</summary>
    public const string ContaDoCaixa = "1.1.01.001";

    /// <summary>Código da conta do banco.</summary>
    public const string ContaDoBanco = "1.1.02.001";

    /// <summary>Código da conta de receita.</summary>
    public const string ContaDeReceita = "3.1.01.001";

    /// <summary>Código de uma conta sem nenhum lançamento, marcada como relevante no fluxo de caixa mesmo assim.</summary>
    public const string ContaSemMovimento = "9.9.99.999";

    /// <summary>Filial matriz.</summary>
    public const int FilialMatriz = 1;

    /// <summary>Filial secundária.</summary>
    public const int FilialSecundaria = 2;

    /// <summary>Quantidade de saldos retornados pelas consultas agrupadas por data do lançamento.</summary>
    public const int QuantidadeDeSaldosAgrupados = 7;

    /// <summary>Quantidade de saldos das contas marcadas como relevantes no fluxo de caixa.</summary>
    public const int QuantidadeDeSaldosDeContasDeFluxoDeCaixa = 4;

    /// <summary>Quantidade de saldos das contas não relevantes no fluxo de caixa.</summary>
    public const int QuantidadeDeSaldosDeContasForaDoFluxoDeCaixa = 3;

    /// <summary>Quantidade de saldos do banco ao longo de todos os lançamentos.</summary>
    public const int QuantidadeDeSaldosDaContaDoBanco = 2;

    /// <summary>Quantidade de saldos anteriores ao segundo lançamento.</summary>
    public const int QuantidadeDeSaldosAnterioresAoSegundoLancamento = 5;

    /// <summary>Quantidade de saldos da filial secundária.</summary>
    public const int QuantidadeDeSaldosDaFilialSecundaria = 2;

    /// <summary>Quantidade de saldos do caixa e do banco da matriz anteriores ao segundo lançamento.</summary>
    public const int QuantidadeDeSaldosDoCaixaEDoBancoDaMatrizAntesDoSegundoLancamento = 2;

    /// <remarks>
    /// O Nome da conta é diferente do Código de propósito, para provar que o DTO recebe o campo correto.
    /// </remarks>
    private const string NomeDaContaDoCaixa = "Caixa Geral";
    /// <summary>
    /// Every name differs from its code for the same reason given for the cash account.
    /// </summary>
    private const string NomeDaContaDoBanco = "Banco Conta Movimento";
    private const string NomeDaContaDeReceita = "Receita de Vendas";
    private const string NomeDaContaSemMovimento = "Conta Sem Movimento";

    /// <summary>
    /// Accounts marked "Y" are expected back with ContaCaixa true, and "N" with false.
    /// </summary>
    private const string RelevanteNoFluxoDeCaixa = "Y";
    private const string NaoRelevanteNoFluxoDeCaixa = "N";

    /// <summary>
    /// Each transaction id groups one balanced pair of lines, a debit and a credit of the same
    /// amount.
    /// </summary>
    private const int TransacaoDaVendaAVistaNaMatriz = 1;
    private const int TransacaoDoDepositoDoCaixaNoBanco = 2;
    private const int TransacaoDaVendaAVistaPosterior = 3;
    private const int TransacaoDaVendaNaFilialSecundaria = 4;

    /// <summary>
    /// These double as span indexes and as Line_ID values 0 and 1 within each transaction.
    /// </summary>
    private const int PrimeiraLinha = 0;
    private const int SegundaLinha = 1;

    /// <summary>Data do primeiro lançamento.</summary>
    public static readonly DateTime DataDoPrimeiroLancamento = new(2026, 3, 10);

    /// <summary>Data do segundo lançamento.</summary>
    public static readonly DateTime DataDoSegundoLancamento = new(2026, 3, 20);

    /// <summary>
    /// Expected balances are debit minus credit per account, date and branch. Cash at head office
    /// on the first date is 1000.50 − 250.25 = 750.25. Revenue comes out negative, for example
    /// −1000.50.
    /// </summary>
    private static readonly decimal ValorDaVendaAVistaNaMatriz = 1000.50m;
    private static readonly decimal ValorDoDepositoDoCaixaNoBanco = 250.25m;
    private static readonly decimal ValorDaVendaAVistaPosterior = 500.75m;
    private static readonly decimal ValorDaVendaNaFilialSecundaria = 300.50m;

    public static List<Dictionary<string, object>> ObterContasContabeisParaTeste()
    {
        // SetCount fills the list with null slots. This count must equal the number of assignments
        // below, or a null row reaches the insert.
        var quantidadeDeContas = 4;
        var contasParaTeste = new List<Dictionary<string, object>>(quantidadeDeContas);
        CollectionsMarshal.SetCount(contasParaTeste, quantidadeDeContas);
        Span<Dictionary<string, object>> linhas = CollectionsMarshal.AsSpan(contasParaTeste);

        // ContaSemMovimento gets no journal lines, so it yields no balance even though it is
        // marked relevant. That is why the cash-flow count is 4, not 5.
        var posicao = PrimeiraLinha;
        linhas[posicao] = ObterColunasDaConta(ContaDoCaixa, NomeDaContaDoCaixa, RelevanteNoFluxoDeCaixa);
        posicao++;
        linhas[posicao] = ObterColunasDaConta(ContaDoBanco, NomeDaContaDoBanco, RelevanteNoFluxoDeCaixa);
        posicao++;
        linhas[posicao] = ObterColunasDaConta(ContaDeReceita, NomeDaContaDeReceita, NaoRelevanteNoFluxoDeCaixa);
        posicao++;
        linhas[posicao] = ObterColunasDaConta(ContaSemMovimento, NomeDaContaSemMovimento, RelevanteNoFluxoDeCaixa);

        return contasParaTeste;
    }

    public static List<Dictionary<string, object>> ObterLinhasDeLancamentoContabilParaTeste()
    {
        // Eight lines make four two-line transactions. The count must change together with the
        // assignments.
        var quantidadeDeLinhas = 8;
        var linhasParaTeste = new List<Dictionary<string, object>>(quantidadeDeLinhas);
        CollectionsMarshal.SetCount(linhasParaTeste, quantidadeDeLinhas);
        Span<Dictionary<string, object>> linhas = CollectionsMarshal.AsSpan(linhasParaTeste);

        var posicao = PrimeiraLinha;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDaVendaAVistaNaMatriz, PrimeiraLinha, ContaDoCaixa,
            debito: ValorDaVendaAVistaNaMatriz, credito: 0, DataDoPrimeiroLancamento, FilialMatriz);
        posicao++;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDaVendaAVistaNaMatriz, SegundaLinha, ContaDeReceita,
            debito: 0, credito: ValorDaVendaAVistaNaMatriz, DataDoPrimeiroLancamento, FilialMatriz);
        posicao++;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDoDepositoDoCaixaNoBanco, PrimeiraLinha, ContaDoCaixa,
            debito: 0, credito: ValorDoDepositoDoCaixaNoBanco, DataDoPrimeiroLancamento, FilialMatriz);
        posicao++;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDoDepositoDoCaixaNoBanco, SegundaLinha, ContaDoBanco,
            debito: ValorDoDepositoDoCaixaNoBanco, credito: 0, DataDoPrimeiroLancamento, FilialMatriz);
        posicao++;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDaVendaAVistaPosterior, PrimeiraLinha, ContaDoCaixa,
            debito: ValorDaVendaAVistaPosterior, credito: 0, DataDoSegundoLancamento, FilialMatriz);
        posicao++;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDaVendaAVistaPosterior, SegundaLinha, ContaDeReceita,
            debito: 0, credito: ValorDaVendaAVistaPosterior, DataDoSegundoLancamento, FilialMatriz);
        posicao++;
        // The branch sale debits the bank, not the cash account. Because of this the bank has 2
        // balances, one per branch, and cash has none in branch 2.
        linhas[posicao] = ObterColunasDaLinha(TransacaoDaVendaNaFilialSecundaria, PrimeiraLinha, ContaDoBanco,
            debito: ValorDaVendaNaFilialSecundaria, credito: 0, DataDoPrimeiroLancamento, FilialSecundaria);
        posicao++;
        linhas[posicao] = ObterColunasDaLinha(TransacaoDaVendaNaFilialSecundaria, SegundaLinha, ContaDeReceita,
            debito: 0, credito: ValorDaVendaNaFilialSecundaria, DataDoPrimeiroLancamento, FilialSecundaria);

        return linhasParaTeste;
    }

    public static List<SaldoContaContabil> ObterSaldosAgrupados()
    {
        // Seven groups: cash 2 (two dates), bank 2 (two branches), revenue 3. The public count
        // constants are derived from this: 4 relevant (cash plus bank), 3 not relevant, 5 on the
        // first date, 2 in branch 2, and 2 for cash and bank at head office on the first date.
        var quantidadeDeSaldos = 7;
        var saldosParaTeste = new List<SaldoContaContabil>(quantidadeDeSaldos);
        CollectionsMarshal.SetCount(saldosParaTeste, quantidadeDeSaldos);
        Span<SaldoContaContabil> saldos = CollectionsMarshal.AsSpan(saldosParaTeste);

        var posicao = PrimeiraLinha;
        saldos[posicao] = ObterSaldoDoCaixaNaMatrizNoPrimeiroLancamento();
        posicao++;
        saldos[posicao] = ObterSaldoDoCaixaNaMatrizNoSegundoLancamento();
        posicao++;
        saldos[posicao] = ObterSaldoDoBancoNaMatrizNoPrimeiroLancamento();
        posicao++;
        saldos[posicao] = ObterSaldoDoBancoNaFilialSecundariaNoPrimeiroLancamento();
        posicao++;
        saldos[posicao] = ObterSaldoDaReceitaNaMatrizNoPrimeiroLancamento();
        posicao++;
        saldos[posicao] = ObterSaldoDaReceitaNaMatrizNoSegundoLancamento();
        posicao++;
        saldos[posicao] = ObterSaldoDaReceitaNaFilialSecundariaNoPrimeiroLancamento();

        return saldosParaTeste;
    }

    /// <summary>Saldo do caixa na matriz no primeiro lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDoCaixaNaMatrizNoPrimeiroLancamento()
        => ObterSaldo(ContaDoCaixa, NomeDaContaDoCaixa, contaCaixa: true, saldo: 750.25m, DataDoPrimeiroLancamento, FilialMatriz);

    /// <summary>Saldo do caixa na matriz no segundo lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDoCaixaNaMatrizNoSegundoLancamento()
        => ObterSaldo(ContaDoCaixa, NomeDaContaDoCaixa, contaCaixa: true, saldo: 500.75m, DataDoSegundoLancamento, FilialMatriz);

    /// <summary>Saldo do banco na matriz no primeiro lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDoBancoNaMatrizNoPrimeiroLancamento()
        => ObterSaldo(ContaDoBanco, NomeDaContaDoBanco, contaCaixa: true, saldo: 250.25m, DataDoPrimeiroLancamento, FilialMatriz);

    /// <summary>Saldo do banco na filial secundária no primeiro lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDoBancoNaFilialSecundariaNoPrimeiroLancamento()
        => ObterSaldo(ContaDoBanco, NomeDaContaDoBanco, contaCaixa: true, saldo: 300.50m, DataDoPrimeiroLancamento, FilialSecundaria);

    /// <summary>Saldo da receita na matriz no primeiro lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDaReceitaNaMatrizNoPrimeiroLancamento()
        => ObterSaldo(ContaDeReceita, NomeDaContaDeReceita, contaCaixa: false, saldo: -1000.50m, DataDoPrimeiroLancamento, FilialMatriz);

    /// <summary>Saldo da receita na matriz no segundo lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDaReceitaNaMatrizNoSegundoLancamento()
        => ObterSaldo(ContaDeReceita, NomeDaContaDeReceita, contaCaixa: false, saldo: -500.75m, DataDoSegundoLancamento, FilialMatriz);

    /// <summary>Saldo da receita na filial secundária no primeiro lançamento.</summary>
    public static SaldoContaContabil ObterSaldoDaReceitaNaFilialSecundariaNoPrimeiroLancamento()
        => ObterSaldo(ContaDeReceita, NomeDaContaDeReceita, contaCaixa: false, saldo: -300.50m, DataDoPrimeiroLancamento, FilialSecundaria);

    /// <summary>
    /// Building balances only through this helper keeps ContaCaixa in step with the account's
    /// CfwRlvnt flag. Callers must pass true only for accounts seeded with "Y".
    /// </summary>
    private static SaldoContaContabil ObterSaldo(string conta, string contaNome, bool contaCaixa, decimal saldo,
        DateTime dataSaldo, int filialId)
        => new()
        {
            Conta = conta,
            ContaNome = contaNome,
            ContaCaixa = contaCaixa,
            Saldo = saldo,
            DataSaldo = dataSaldo,
            FilialId = filialId
        };

    /// <summary>
    /// The keys are the column names inserted into the chart-of-accounts table.
    /// </summary>
    private static Dictionary<string, object> ObterColunasDaConta(string codigo, string nome, string relevanteNoFluxoDeCaixa)
        => new()
        {
            ["AcctCode"] = codigo,
            ["AcctName"] = nome,
            ["CfwRlvnt"] = relevanteNoFluxoDeCaixa
        };

    /// <summary>
    /// TaxDate is the date balances are grouped by, and BPLId is the branch. Moving a line to
    /// another date or branch changes which expected balance it belongs to.
    /// </summary>
    private static Dictionary<string, object> ObterColunasDaLinha(int transacaoId, int linhaId, string contaContabil, decimal debito,
        decimal credito, DateTime dataLancamento, int filialId)
        => new()
        {
            ["TransId"] = transacaoId,
            ["Line_ID"] = linhaId,
            ["Account"] = contaContabil,
            ["Debit"] = debito,
            ["Credit"] = credito,
            ["TaxDate"] = dataLancamento,
            ["BPLId"] = filialId
        };
}
