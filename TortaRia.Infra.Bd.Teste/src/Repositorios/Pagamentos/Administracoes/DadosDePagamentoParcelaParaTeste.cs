/*
 * Builds fixed test data for one payment installment in three shapes: a PagamentoParcela entity
 * inside a one-element list, a dictionary of the same fields keyed by property name, and a list of
 * two such dictionaries. All three read the shared private constants, so changing a constant
 * changes every shape at once. Literals such as TipoDocumento 18 and Moeda "BRL" are repeated in
 * each method and must be edited in each. Dates come from DateTime.Today at call time, so data
 * built on different days differs, and each call returns new objects with no state kept between
 * calls.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDePagamentoParcelaParaTeste
{
    /// <summary>
    /// Every shape pairs this with PercentualParcelaIntegral (100), so the single row's
    /// ValorParcela equals the whole TotalDoPagamento.
    /// </summary>
    private const string CondicaoPagamentoParcelaUnica = "30 DIAS";
    /// <summary>
    /// The two-row method uses this only for its first row and the literal 1002-1 for the second.
    /// </summary>
    private const string NumeroNotaPadrao = "1001-1";
    private const string SerieStrPadrao = "1";
    /// <summary>
    /// Same text as DadosDeParcelaAbertaDoSapParaTeste.CodigoDoFornecedor; only the first row of
    /// ObterPagamentoParcelasParaTeste uses it, while the second carries F000002.
    /// </summary>
    private const string ParceiroCodigoPadrao = "F000001";
    private const string ParceiroNomePadrao = "Empresa Teste LTDA";
    private const string FormaPagamentoPadrao = "1";
    /// <summary>
    /// Same value as the BPLId marked Matriz in DadosDeParcelaAbertaDoSapParaTeste.
    /// </summary>
    private const int FilialMatriz = 1;
    private const int TipoJurosSimples = 1;
    private const string ProjetoPadrao = "PROJ001";
    private const string Dimensao1Padrao = "DIM1";
    private const string Dimensao2Padrao = "DIM2";
    private const string Dimensao3Padrao = "DIM3";
    private const string Dimensao4Padrao = "DIM4";
    private const string Dimensao5Padrao = "DIM5";
    private const string ObervacoesDoDiarioPadrao = "Observação de teste";
    /// <summary>
    /// This string and the two after it are copied verbatim into every row; nothing here checks
    /// their length or format.
    /// </summary>
    private const string ChaveDeAcessoPadrao = "35200714200166000166550010000000046550010000";
    private const string CodigoDeBarrasPadrao = "00190000090114351004791020150008291070026000";
    private const string LinhaDigitavelPadrao = "00190.00009 09011.435100 47910.201500 0 82910700260";
    private const int TipoImpostoRetidoNaFonte = 1;
    private const int ItemDeFormularioPadrao = 1;
    /// <summary>
    /// Every row in every method carries this ContaPagarId and the LancamentoRiscoSacadoId below,
    /// both rows of the two-row list included, so these fields never tell rows apart.
    /// </summary>
    private const int ContaPagarIdPadrao = 1001;
    private const int LancamentoRiscoSacadoIdPadrao = 2001;
    /// <summary>
    /// The zero fine and zero mora total are fixed values and are not derived from PorcentagemMulta
    /// (2) or PorcentagemJurosMora (1) below.
    /// </summary>
    private static readonly decimal ValorMultaPadrao = 0m;
    private static readonly decimal ValorTotalJurosMoraPadrao = 0m;
    private static readonly decimal PercentualParcelaIntegral = 100m;
    /// <summary>
    /// The discount percentage and discount value are independent fixed numbers: with the default
    /// total of 500, 5 percent would be 25, yet ValorDoDesconto stays 10 because nothing here
    /// computes one from the other.
    /// </summary>
    private static readonly decimal PorcentagemDescontoPadrao = 5m;
    private static readonly decimal ValorDoDescontoPadrao = 10m;
    private static readonly decimal PorcentagemMultaPadrao = 2m;
    private static readonly decimal PorcentagemJurosMoraPadrao = 1m;
    private static readonly decimal ValorDoImpostoRetidoPadrao = 15m;
    /// <summary>
    /// The foreign-currency figures are also fixed, so TotalMoedaEstrangeira stays 100 and
    /// TaxaMoedaCorrente stays 5.25 whatever totalDoPagamento is passed.
    /// </summary>
    private static readonly decimal PercentualDescontoMoedaEstrangeiraPadrao = 3m;
    private static readonly decimal ValorDescontoMoedaEstrangeiraPadrao = 20m;
    private static readonly decimal TotalMoedaEstrangeiraPadrao = 100m;
    private static readonly decimal TaxaMoedaCorrentePadrao = 5.25m;

    /// <summary>
    /// Obtém a lista de PagamentoParcela para inserção em massa
    /// </summary>
    /// <param name="pagamentoCodigo">Código do pagamento para associar às parcelas</param>
    /// <param name="totalDoPagamento">Valor total do pagamento</param>
    /// <returns>Lista de objetos PagamentoParcela</returns>
    public static List<PagamentoParcela> ObterListaDePagamentoParcelaParaIncluir(long pagamentoCodigo,
        decimal totalDoPagamento = 500m)
    {
        // TotalAPagar, TotalDoPagamento, ValorParcela and ValorPago all take totalDoPagamento, so
        // with the default 500 each is 500 and with 1250.75 each is 1250.75. Every other field
        // comes from a constant or from DateTime.Today, and DataVencimento falls five days later.
        // The total is not checked, so a zero or negative value passes through unchanged.
        var pagamentoParcela = new PagamentoParcela
        {
            PagamentoCodigo = pagamentoCodigo,
            TipoDocumento = 18,
            DocumentoId = 1,
            ParcelaId = 1,
            NumeroNota = NumeroNotaPadrao,
            SerieStr = SerieStrPadrao,
            ParceiroCodigo = ParceiroCodigoPadrao,
            ParceiroNome = ParceiroNomePadrao,
            DataDocumento = DateTime.Today,
            DataLancamento = DateTime.Today,
            DataVencimento = DateTime.Today.AddDays(5),
            FormaPagamento = FormaPagamentoPadrao,
            TotalAPagar = totalDoPagamento,
            ValorMulta = ValorMultaPadrao,
            ValorTotalJurosMora = ValorTotalJurosMoraPadrao,
            TotalDoPagamento = totalDoPagamento,
            Moeda = "BRL",
            CondicaoPagamento = CondicaoPagamentoParcelaUnica,
            PercentualParcela = PercentualParcelaIntegral,
            ValorParcela = totalDoPagamento,
            ValorPago = totalDoPagamento,
            FilialId = FilialMatriz,
            PorcentagemDesconto = PorcentagemDescontoPadrao,
            ValorDoDesconto = ValorDoDescontoPadrao,
            PorcentagemMulta = PorcentagemMultaPadrao,
            PorcentagemJurosMora = PorcentagemJurosMoraPadrao,
            TipoJuros = TipoJurosSimples,
            ValorDoImpostoRetido = ValorDoImpostoRetidoPadrao,
            PercentualDescontoMoedaEstrangeira = PercentualDescontoMoedaEstrangeiraPadrao,
            ValorDescontoMoedaEstrangeira = ValorDescontoMoedaEstrangeiraPadrao,
            TotalMoedaEstrangeira = TotalMoedaEstrangeiraPadrao,
            Projeto = ProjetoPadrao,
            Dimensao1 = Dimensao1Padrao,
            Dimensao2 = Dimensao2Padrao,
            Dimensao3 = Dimensao3Padrao,
            Dimensao4 = Dimensao4Padrao,
            Dimensao5 = Dimensao5Padrao,
            ObervacoesDoDiario = ObervacoesDoDiarioPadrao,
            ChaveDeAcesso = ChaveDeAcessoPadrao,
            CodigoDeBarras = CodigoDeBarrasPadrao,
            LinhaDigitavel = LinhaDigitavelPadrao,
            TipoImposto = TipoImpostoRetidoNaFonte,
            ItemDeFormulario = ItemDeFormularioPadrao,
            TaxaMoedaCorrente = TaxaMoedaCorrentePadrao,
            ContaPagarId = ContaPagarIdPadrao,
            LancamentoRiscoSacadoId = LancamentoRiscoSacadoIdPadrao
        };

        // The collection expression creates a new List with exactly one element on each call, so a
        // caller can add rows or change the entity without affecting later calls.
        return [pagamentoParcela];
    }

    /// <summary>
    /// Obtém os dados de uma parcela de pagamento para inserção nas tabelas
    /// </summary>
    /// <param name="pagamentoCodigo">Código do pagamento ao qual a parcela pertence</param>
    /// <param name="totalDoPagamento">Valor total do pagamento</param>
    /// <returns>Dicionário com os dados da parcela</returns>
    public static Dictionary<string, object> ObterPagamentoParcelaParaTeste(long pagamentoCodigo,
        decimal totalDoPagamento = 500m)
    {
        // This dictionary has the same keys and values as the entity built above, with each key
        // spelled exactly as the matching PagamentoParcela property. The default Dictionary
        // comparer is case-sensitive, so lookups must use that exact spelling. Values are boxed
        // with their C# types: TipoDocumento is an int, the amounts are decimal and the dates are
        // DateTime.
        return new Dictionary<string, object>
        {
            { "PagamentoCodigo", pagamentoCodigo },
            { "TipoDocumento", 18 },
            { "DocumentoId", 1 },
            { "ParcelaId", 1 },
            { "NumeroNota", NumeroNotaPadrao },
            { "SerieStr", SerieStrPadrao },
            { "ParceiroCodigo", ParceiroCodigoPadrao },
            { "ParceiroNome", ParceiroNomePadrao },
            { "DataDocumento", DateTime.Today },
            { "DataLancamento", DateTime.Today },
            { "DataVencimento", DateTime.Today.AddDays(5) },
            { "FormaPagamento", FormaPagamentoPadrao },
            { "TotalAPagar", totalDoPagamento },
            { "ValorMulta", ValorMultaPadrao },
            { "ValorTotalJurosMora", ValorTotalJurosMoraPadrao },
            { "TotalDoPagamento", totalDoPagamento },
            { "Moeda", "BRL" },
            { "CondicaoPagamento", CondicaoPagamentoParcelaUnica },
            { "PercentualParcela", PercentualParcelaIntegral },
            { "ValorParcela", totalDoPagamento },
            { "ValorPago", totalDoPagamento },
            { "FilialId", FilialMatriz },
            { "PorcentagemDesconto", PorcentagemDescontoPadrao },
            { "ValorDoDesconto", ValorDoDescontoPadrao },
            { "PorcentagemMulta", PorcentagemMultaPadrao },
            { "PorcentagemJurosMora", PorcentagemJurosMoraPadrao },
            { "TipoJuros", TipoJurosSimples },
            { "ValorDoImpostoRetido", ValorDoImpostoRetidoPadrao },
            { "PercentualDescontoMoedaEstrangeira", PercentualDescontoMoedaEstrangeiraPadrao },
            { "ValorDescontoMoedaEstrangeira", ValorDescontoMoedaEstrangeiraPadrao },
            { "TotalMoedaEstrangeira", TotalMoedaEstrangeiraPadrao },
            { "Projeto", ProjetoPadrao },
            { "Dimensao1", Dimensao1Padrao },
            { "Dimensao2", Dimensao2Padrao },
            { "Dimensao3", Dimensao3Padrao },
            { "Dimensao4", Dimensao4Padrao },
            { "Dimensao5", Dimensao5Padrao },
            { "ObervacoesDoDiario", ObervacoesDoDiarioPadrao },
            { "ChaveDeAcesso", ChaveDeAcessoPadrao },
            { "CodigoDeBarras", CodigoDeBarrasPadrao },
            { "LinhaDigitavel", LinhaDigitavelPadrao },
            { "TipoImposto", TipoImpostoRetidoNaFonte },
            { "ItemDeFormulario", ItemDeFormularioPadrao },
            { "TaxaMoedaCorrente", TaxaMoedaCorrentePadrao },
            { "ContaPagarId", ContaPagarIdPadrao },
            { "LancamentoRiscoSacadoId", LancamentoRiscoSacadoIdPadrao }
        };
    }

    /// <summary>
    /// Obtém múltiplas parcelas de pagamento para inserção em massa
    /// </summary>
    /// <param name="pagamentoCodigo">Código do pagamento pai</param>
    /// <returns>Lista de dicionários com os dados das parcelas</returns>
    public static List<Dictionary<string, object>> ObterPagamentoParcelasParaTeste(long pagamentoCodigo)
    {
        // Returns two rows for the same pagamentoCodigo. Both share ParcelaId 1 and differ in
        // DocumentoId (1 and 2), NumeroNota, partner, due date (today plus 5 and plus 10) and
        // amount (500 and 1000). The amounts are literals rather than a parameter, and the first
        // row matches ObterPagamentoParcelaParaTeste(pagamentoCodigo) called with its default
        // total.
        return
        [
            new Dictionary<string, object>
            {
                { "PagamentoCodigo", pagamentoCodigo },
                { "TipoDocumento", 18 },
                { "DocumentoId", 1 },
                { "ParcelaId", 1 },
                { "NumeroNota", NumeroNotaPadrao },
                { "SerieStr", SerieStrPadrao },
                { "ParceiroCodigo", ParceiroCodigoPadrao },
                { "ParceiroNome", ParceiroNomePadrao },
                { "DataDocumento", DateTime.Today },
                { "DataLancamento", DateTime.Today },
                { "DataVencimento", DateTime.Today.AddDays(5) },
                { "FormaPagamento", FormaPagamentoPadrao },
                { "TotalAPagar", 500m },
                { "ValorMulta", ValorMultaPadrao },
                { "ValorTotalJurosMora", ValorTotalJurosMoraPadrao },
                { "TotalDoPagamento", 500m },
                { "Moeda", "BRL" },
                { "CondicaoPagamento", CondicaoPagamentoParcelaUnica },
                { "PercentualParcela", PercentualParcelaIntegral },
                { "ValorParcela", 500m },
                { "ValorPago", 500m },
                { "FilialId", FilialMatriz },
                { "PorcentagemDesconto", PorcentagemDescontoPadrao },
                { "ValorDoDesconto", ValorDoDescontoPadrao },
                { "PorcentagemMulta", PorcentagemMultaPadrao },
                { "PorcentagemJurosMora", PorcentagemJurosMoraPadrao },
                { "TipoJuros", TipoJurosSimples },
                { "ValorDoImpostoRetido", ValorDoImpostoRetidoPadrao },
                { "PercentualDescontoMoedaEstrangeira", PercentualDescontoMoedaEstrangeiraPadrao },
                { "ValorDescontoMoedaEstrangeira", ValorDescontoMoedaEstrangeiraPadrao },
                { "TotalMoedaEstrangeira", TotalMoedaEstrangeiraPadrao },
                { "Projeto", ProjetoPadrao },
                { "Dimensao1", Dimensao1Padrao },
                { "Dimensao2", Dimensao2Padrao },
                { "Dimensao3", Dimensao3Padrao },
                { "Dimensao4", Dimensao4Padrao },
                { "Dimensao5", Dimensao5Padrao },
                { "ObervacoesDoDiario", ObervacoesDoDiarioPadrao },
                { "ChaveDeAcesso", ChaveDeAcessoPadrao },
                { "CodigoDeBarras", CodigoDeBarrasPadrao },
                { "LinhaDigitavel", LinhaDigitavelPadrao },
                { "TipoImposto", TipoImpostoRetidoNaFonte },
                { "ItemDeFormulario", ItemDeFormularioPadrao },
                { "TaxaMoedaCorrente", TaxaMoedaCorrentePadrao },
                { "ContaPagarId", ContaPagarIdPadrao },
                { "LancamentoRiscoSacadoId", LancamentoRiscoSacadoIdPadrao }
            },
            new Dictionary<string, object>
            {
                { "PagamentoCodigo", pagamentoCodigo },
                { "TipoDocumento", 18 },
                { "DocumentoId", 2 },
                { "ParcelaId", 1 },
                { "NumeroNota", "1002-1" },
                { "SerieStr", SerieStrPadrao },
                { "ParceiroCodigo", "F000002" },
                { "ParceiroNome", "Empresa Teste 2 LTDA" },
                { "DataDocumento", DateTime.Today },
                { "DataLancamento", DateTime.Today },
                { "DataVencimento", DateTime.Today.AddDays(10) },
                { "FormaPagamento", FormaPagamentoPadrao },
                { "TotalAPagar", 1000m },
                { "ValorMulta", ValorMultaPadrao },
                { "ValorTotalJurosMora", ValorTotalJurosMoraPadrao },
                { "TotalDoPagamento", 1000m },
                { "Moeda", "BRL" },
                { "CondicaoPagamento", CondicaoPagamentoParcelaUnica },
                { "PercentualParcela", PercentualParcelaIntegral },
                { "ValorParcela", 1000m },
                { "ValorPago", 1000m },
                { "FilialId", FilialMatriz },
                { "PorcentagemDesconto", PorcentagemDescontoPadrao },
                { "ValorDoDesconto", ValorDoDescontoPadrao },
                { "PorcentagemMulta", PorcentagemMultaPadrao },
                { "PorcentagemJurosMora", PorcentagemJurosMoraPadrao },
                { "TipoJuros", TipoJurosSimples },
                { "ValorDoImpostoRetido", ValorDoImpostoRetidoPadrao },
                { "PercentualDescontoMoedaEstrangeira", PercentualDescontoMoedaEstrangeiraPadrao },
                { "ValorDescontoMoedaEstrangeira", ValorDescontoMoedaEstrangeiraPadrao },
                { "TotalMoedaEstrangeira", TotalMoedaEstrangeiraPadrao },
                { "Projeto", ProjetoPadrao },
                { "Dimensao1", Dimensao1Padrao },
                { "Dimensao2", Dimensao2Padrao },
                { "Dimensao3", Dimensao3Padrao },
                { "Dimensao4", Dimensao4Padrao },
                { "Dimensao5", Dimensao5Padrao },
                { "ObervacoesDoDiario", ObervacoesDoDiarioPadrao },
                { "ChaveDeAcesso", ChaveDeAcessoPadrao },
                { "CodigoDeBarras", CodigoDeBarrasPadrao },
                { "LinhaDigitavel", LinhaDigitavelPadrao },
                { "TipoImposto", TipoImpostoRetidoNaFonte },
                { "ItemDeFormulario", ItemDeFormularioPadrao },
                { "TaxaMoedaCorrente", TaxaMoedaCorrentePadrao },
                { "ContaPagarId", ContaPagarIdPadrao },
                { "LancamentoRiscoSacadoId", LancamentoRiscoSacadoIdPadrao }
            }
        ];
    }
}
