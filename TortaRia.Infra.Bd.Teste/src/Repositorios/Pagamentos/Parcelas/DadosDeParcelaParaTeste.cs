/*
 * Builds fresh in-memory Parcela and Pagamento objects for repository tests, with no shared state
 * between calls. Each list method returns two parcels that differ in exactly one field, so a test
 * can apply one filter and expect one parcel kept and the other dropped. Date fixtures are
 * computed from DateTime.Today on every call, so their absolute values move with the clock and
 * only their offsets are fixed. The last three methods return single objects, and their amounts,
 * ids and status fields can be matched in assertions.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Parcelas;

public static class DadosDeParcelaParaTeste
{
    /// <summary>
    /// Target-typed new() gives a Parcela with only its declared defaults set, for tests that need
    /// an object without meaningful data.
    /// </summary>
    public static Parcela ObterParcelaVazia() => new();
    
    /// <summary>
    /// The pair differs only in CodigoBloqueioPagamento, "Y" against "N", so a blocking filter
    /// should return exactly one of them.
    /// </summary>
    public static List<Parcela> ObterParcelasComBloqueioDePagamento()
    {
        List<Parcela> parcelas = 
        [
            new Parcela { CodigoBloqueioPagamento = "Y" },
            new Parcela { CodigoBloqueioPagamento = "N" },
        ];
        return parcelas;
    }

    /// <summary>
    /// Both parcels share NumeroDaParcela 1 and CodigoDoTipoDeDocumento 18 and differ only in
    /// NumeroInterno. A key filter returns a single parcel only if it compares NumeroInterno as
    /// well as the other two fields.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorChave()
    {
        List<Parcela> parcelas =
        [
            new Parcela { NumeroInterno = 1, NumeroDaParcela = 1, CodigoDoTipoDeDocumento = 18 },
            new Parcela { NumeroInterno = 2, NumeroDaParcela = 1, CodigoDoTipoDeDocumento = 18 },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorChaveDeNfe()
    {
        List<Parcela> parcelas =
        [
            new Parcela { ChaveDeAcesso = "CHAVE-1" },
            new Parcela { ChaveDeAcesso = "CHAVE-2" },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorFornecedor()
    {
        List<Parcela> parcelas =
        [
            new Parcela { CodigoFornecedor = "F0001" },
            new Parcela { CodigoFornecedor = "F0002" },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorFilial()
    {
        List<Parcela> parcelas =
        [
            new Parcela { CodigoDaFilial = 1 },
            new Parcela { CodigoDaFilial = 2 },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorFormaPagamento()
    {
        List<Parcela> parcelas =
        [
            new Parcela { FormaDePagamento = "TED" },
            new Parcela { FormaDePagamento = "BOLETO" },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorGrupoParceiro()
    {
        List<Parcela> parcelas =
        [
            new Parcela { GrupoParceiro = 1 },
            new Parcela { GrupoParceiro = 2 },
        ];
        return parcelas;
    }

    /// <summary>
    /// The dates are today and 30 days earlier, so an interval whose start falls between them keeps
    /// today's parcel and excludes the older one.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorLancamentoComIntervalo()
    {
        List<Parcela> parcelas =
        [
            new Parcela { DataLancamento = DateTime.Today },
            new Parcela { DataLancamento = DateTime.Today.AddDays(-30) },
        ];
        return parcelas;
    }

    /// <summary>
    /// Here the second date is 5 days ahead, so an end bound at today, with no start bound, keeps
    /// the first parcel and rejects the future one.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorLancamentoApenasAteTermino()
    {
        List<Parcela> parcelas =
        [
            new Parcela { DataLancamento = DateTime.Today },
            new Parcela { DataLancamento = DateTime.Today.AddDays(5) },
        ];
        return parcelas;
    }

    /// <summary>
    /// The data matches the interval case. With only a start bound set between the two dates, the
    /// parcel from 30 days back must be excluded.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorLancamentoApenasAPartirDoInicio()
    {
        List<Parcela> parcelas =
        [
            new Parcela { DataLancamento = DateTime.Today },
            new Parcela { DataLancamento = DateTime.Today.AddDays(-30) },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorNumeroDaNota()
    {
        List<Parcela> parcelas =
        [
            new Parcela { NumeroNota = 100 },
            new Parcela { NumeroNota = 200 },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorNumeroDoDocumento()
    {
        List<Parcela> parcelas =
        [
            new Parcela { NumeroInterno = 1 },
            new Parcela { NumeroInterno = 2 },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorNumRefFornecedor()
    {
        List<Parcela> parcelas =
        [
            new Parcela { NumRefFornecedor = "REF-1" },
            new Parcela { NumRefFornecedor = "REF-2" },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorPagamento()
    {
        List<Parcela> parcelas =
        [
            new Parcela { CodigoDoPagamento = 10 },
            new Parcela { CodigoDoPagamento = 20 },
        ];
        return parcelas;
    }

    /// <summary>
    /// Unlike the plain payment fixture, the second parcel has CodigoDoPagamento 0. This lets a
    /// test tell a parcel carrying a payment code from one with the zero value.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorPagamentoVinculado()
    {
        List<Parcela> parcelas =
        [
            new Parcela { CodigoDoPagamento = 10 },
            new Parcela { CodigoDoPagamento = 0 },
        ];
        return parcelas;
    }

    public static List<Parcela> ObterParcelasParaFiltroPorProjeto()
    {
        List<Parcela> parcelas =
        [
            new Parcela { Projeto = "PROJ1" },
            new Parcela { Projeto = "PROJ2" },
        ];
        return parcelas;
    }

    /// <summary>
    /// Aberto and Fechado are the two enum values a status filter has to separate.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorStatusDaParcela()
    {
        List<Parcela> parcelas =
        [
            new Parcela { Status = StatusDaParcela.Aberto },
            new Parcela { Status = StatusDaParcela.Fechado },
        ];
        return parcelas;
    }

    /// <summary>
    /// The pair differs only in the integer StatusProcessamento, 1 against 0.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorStatusProcessamento()
    {
        List<Parcela> parcelas =
        [
            new Parcela { StatusProcessamento = 1 },
            new Parcela { StatusProcessamento = 0 },
        ];
        return parcelas;
    }

    /// <summary>
    /// This repeats the launch-date fixtures on DataVencimento: today and 30 days back, for a
    /// two-sided interval.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorVencimentoComIntervalo()
    {
        List<Parcela> parcelas =
        [
            new Parcela { DataVencimento = DateTime.Today },
            new Parcela { DataVencimento = DateTime.Today.AddDays(-30) },
        ];
        return parcelas;
    }

    /// <summary>
    /// The second due date is 5 days ahead, to exercise a filter with only an end bound.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorVencimentoApenasAteTermino()
    {
        List<Parcela> parcelas =
        [
            new Parcela { DataVencimento = DateTime.Today },
            new Parcela { DataVencimento = DateTime.Today.AddDays(5) },
        ];
        return parcelas;
    }

    /// <summary>
    /// The due dates are identical to the interval case. The filter under test sets only the start
    /// bound.
    /// </summary>
    public static List<Parcela> ObterParcelasParaFiltroPorVencimentoApenasAPartirDoInicio()
    {
        List<Parcela> parcelas =
        [
            new Parcela { DataVencimento = DateTime.Today },
            new Parcela { DataVencimento = DateTime.Today.AddDays(-30) },
        ];
        return parcelas;
    }

    /// <summary>
    /// The header and its single PagamentoParcela agree on the figures. ValorDoBoleto, TotalAPagar
    /// and TotalDoPagamento are all 500m, and both due dates are today plus 5 days, so header
    /// totals can be checked against the parcel sum.
    /// </summary>
    public static Pagamento ObterPagamentoVinculadoAoBoletoParaTeste()
    {
        var pagamento = new Pagamento
        {
            BoletoId = 9500,
            CodigoBarras = "00190000090123456789012345678901234567890900",
            Vencimento = DateTime.Today.AddDays(5),
            ValorDoBoleto = 500m,
            StatusId = 1,
            Usuario = "usuario.vinculo",
            Moeda = "BRL",
            Parcelas =
            [
                new PagamentoParcela
                {
                    // DocumentoId 1, ParcelaId 1 and TipoDocumento 18 repeat the first parcel of
                    // ObterParcelasParaFiltroPorChave, which lets the link be checked against that
                    // parcel's key.
                    DocumentoId = 1,
                    ParcelaId = 1,
                    TipoDocumento = 18,
                    DataDocumento = DateTime.Today,
                    DataLancamento = DateTime.Today,
                    DataVencimento = DateTime.Today.AddDays(5),
                    TotalAPagar = 500m,
                    TotalDoPagamento = 500m
                }
            ]
        };
        return pagamento;
    }

    /// <summary>
    /// NumeroInterno is fixed at 1, and the optional parameters override the remaining fields. For
    /// example, ObterParcelaParaComprovante(valorMulta: 10m) yields TotalAPagar 500m, ValorMulta
    /// 10m, NumeroManual 1001, every other amount 0m and the NotaFiscalDeEntrada type.
    /// </summary>
    public static Parcela ObterParcelaParaComprovante(
        TiposDeDocumentosDaParcelaEnum tipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada,
        int numeroManual = 1001,
        decimal totalAPagar = 500m,
        decimal valorDoJurosMora = 0m,
        decimal valorMulta = 0m,
        decimal valorDoDesconto = 0m,
        decimal valorDoImpostoRetido = 0m)
        => new()
        {
            NumeroInterno = 1,
            NumeroManual = numeroManual,
            TipoDeDocumento = tipoDeDocumento,
            TotalAPagar = totalAPagar,
            ValorDoJurosMora = valorDoJurosMora,
            ValorMulta = valorMulta,
            ValorDoDesconto = valorDoDesconto,
            ValorDoImpostoRetido = valorDoImpostoRetido
        };

    /// <summary>
    /// The parcel is identified by NumeroInterno 1, NumeroDaParcela 1 and NotaFiscalDeEntrada. It
    /// starts in the Erro processing state with one attempt and the LogErro text "erro-teste", so
    /// an update test can compare these fields before and after.
    /// </summary>
    public static Parcela ObterParcelaParaAtualizarStatusProcessamentoParaTeste()
        => new()
        {
            NumeroInterno = 1,
            NumeroDaParcela = 1,
            TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada,
            NrTentativasGerarPagamento = 1,
            StatusProcessamentoEnum = StatusProcessamentoEnum.Erro,
            LogErro = "erro-teste"
        };
}
