/*
 * Builds fixed internal SAP reconciliation fixtures for repository tests. The constants hold the
 * values tests can assert against. ObterReconciliacaoParaIncluir builds a full reconciliation for
 * insertion, with overridable type, branch, lines and ledger account, and by default uses the two
 * lines from ObterLinhasDaReconciliacao. ObterReconciliacaoParaCancelar sets only the number.
 * Every call creates new objects, unless a caller passes its own list.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesInterna;

public static class DadosDeReconciliacaoInternaSapParaTeste
{
    public static readonly DateTime DataDaReconciliacao = new DateTime(2026, 09, 28);
    public static readonly DateTime DataDoLancamentoDaPrimeiraTransacao = new DateTime(2026, 09, 25);
    public static readonly DateTime DataDoLancamentoDaSegundaTransacao = new DateTime(2026, 09, 26);
    public const string ContaRazaoDaReconciliacao = "1.01.01.02.01";
    public const int FilialInformada = 2;
    /// <summary>
    /// Zero is passed as filialId to build a reconciliation with no branch set.
    /// </summary>
    public const int SemFilialInformada = 0;
    public const int NumeroDaReconciliacaoParaCancelamento = 3131;

    public const int NumeroDaPrimeiraTransacao = 1001;
    public const int IdDaLinhaDaPrimeiraTransacao = 0;
    public const double ValorDaPrimeiraConciliacao = 150.75;

    public const int NumeroDaSegundaTransacao = 1002;
    public const int IdDaLinhaDaSegundaTransacao = 1;
    public const double ValorDaSegundaConciliacao = 89.90;

    public static ReconciliacaoInternaSap ObterReconciliacaoParaIncluir(
        TipoReconcilicaoInternaEnum tipo = TipoReconcilicaoInternaEnum.PorConta,
        int filialId = FilialInformada,
        List<ReconciliacaoInternaSapLinha>? linhas = null,
        string contaRazao = ContaRazaoDaReconciliacao)
    {
        return new ReconciliacaoInternaSap
        {
            TipoEnum = tipo,
            DataReconciliacao = DataDaReconciliacao,
            ContaRazao = contaRazao,
            FilialId = filialId,
            Linhas = linhas ?? ObterLinhasDaReconciliacao()
        };
    }

    public static List<ReconciliacaoInternaSapLinha> ObterLinhasDaReconciliacao()
    {
        // The first line is a debit of 150.75 and the second a credit of 89.90. They also differ
        // in transaction number, line id and posting date, so a test can tell them apart after a
        // round trip.
        return
        [
            new ReconciliacaoInternaSapLinha
            {
                NumeroTransacao = NumeroDaPrimeiraTransacao,
                TrasacaoIdLinha = IdDaLinhaDaPrimeiraTransacao,
                ValorConciliacao = ValorDaPrimeiraConciliacao,
                DataLancamento = DataDoLancamentoDaPrimeiraTransacao,
                DebitoCreditoEnum = TipoDebitoCreditoEnum.Debito
            },
            new ReconciliacaoInternaSapLinha
            {
                NumeroTransacao = NumeroDaSegundaTransacao,
                TrasacaoIdLinha = IdDaLinhaDaSegundaTransacao,
                ValorConciliacao = ValorDaSegundaConciliacao,
                DataLancamento = DataDoLancamentoDaSegundaTransacao,
                DebitoCreditoEnum = TipoDebitoCreditoEnum.Credito
            }
        ];
    }
    /// <summary>
    /// Copies every value of the first default line except the debit or credit side, so a test can
    /// vary just that one field.
    /// </summary>
    public static ReconciliacaoInternaSapLinha ObterLinhaDaReconciliacao(TipoDebitoCreditoEnum debitoCredito)
    {
        return new ReconciliacaoInternaSapLinha
        {
            NumeroTransacao = NumeroDaPrimeiraTransacao,
            TrasacaoIdLinha = IdDaLinhaDaPrimeiraTransacao,
            ValorConciliacao = ValorDaPrimeiraConciliacao,
            DataLancamento = DataDoLancamentoDaPrimeiraTransacao,
            DebitoCreditoEnum = debitoCredito
        };
    }


    public static ReconciliacaoInternaSap ObterReconciliacaoParaCancelar()
    {
        return new ReconciliacaoInternaSap
        {
            Numero = NumeroDaReconciliacaoParaCancelamento
        };
    }
}
