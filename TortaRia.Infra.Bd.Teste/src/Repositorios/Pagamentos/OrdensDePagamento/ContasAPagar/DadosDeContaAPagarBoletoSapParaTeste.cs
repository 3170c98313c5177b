/*
 * Builds in-memory domain objects for tests of the payable-bill repository: a bank contract,
 * payment methods of several kinds, instalments, and a boleto-based bill that combines them.
 * ObterContaAPagar calls ObterParcela and ObterMeioDePagamentoTransferencia to fill any part the
 * caller leaves null, so the smaller builders also serve as its defaults. Each payment-method
 * builder gets its validator from a Moq Mock.Of with no setups, and every date is relative to
 * DateTime.Today. The class holds no state, and each call returns new instances, so tests can
 * change what they receive without affecting one another.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

/// <summary>
/// Builders for a payable bill and its parts. Every parameter has a default, so a test passes only
/// the fields it asserts on and the rest stay fixed and predictable.
/// </summary>
public static class DadosDeContaAPagarBoletoSapParaTeste
{
    /// <summary>
    /// Defaults match the company bank account builder (bank "001", account "12345-6", branch
    /// "0001-0", country "BR"), so a contract and an account built without arguments describe the
    /// same account.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento ObterContrato(
        string codigoDoBanco = "001",
        string contaCorrente = "12345-6",
        string paisDoBanco = "BR",
        string? contaBancariaId = null,
        string agencia = "0001-0",
        string? agenciaDigito = null,
        string? contaDigito = null)
    {
        // Copies each argument into the contract unchanged. ContaBancariaId, AgenciaDigito and
        // ContaDigito stay null unless the caller passes them, so a test that checks those columns
        // must set them explicitly.
        return new MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento
        {
            CodigoDoBanco = codigoDoBanco,
            ContaCorrente = contaCorrente,
            PaisDoBanco = paisDoBanco,
            ContaBancariaId = contaBancariaId,
            Agencia = agencia,
            AgenciaDigito = agenciaDigito,
            ContaDigito = contaDigito
        };
    }

    /// <summary>
    /// The Mock.Of setup fixes TipoDePagamento to TiposDeMeioPagamento.NaoConfigurado. Mock.Of
    /// creates a new mock on each call, so two tests never share one instance.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.Administracoes.IMeioDePagamento ObterMeioDePagamentoNaoImplementado()
    {
        // Moq returns an object whose TipoDePagamento is NaoImplementado and whose other members
        // hold Moq defaults, for tests of the path with no real payment method.
        return Mock.Of<MeldeVel.Dominio.Pagamentos.Administracoes.IMeioDePagamento>(x =>
            x.TipoDePagamento == MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeMeioPagamento.NaoConfigurado);
    }

    /// <summary>
    /// DataDePagamento is three days after the run date, not a fixed date. An assertion should
    /// therefore compare against DateTime.Today.AddDays(3). A test that runs across midnight can
    /// see the value shift by one day between building and asserting.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.MeioDePagamentoTransferencia ObterMeioDePagamentoTransferencia(
        bool restrigirProjeto = false, string? projeto = null)
    {
        // The validator is a Moq mock with no setups, so its validation results come from Moq
        // defaults rather than real rules.
        return new MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.MeioDePagamentoTransferencia(Mock.Of<FluentValidation.IValidator<MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.MeioDePagamentoTransferencia>>())
        {
            DataDePagamento = DateTime.Today.AddDays(3),
            RestrigirProjeto = restrigirProjeto,
            Projeto = projeto
        };
    }

    /// <summary>
    /// Has the same shape as the transfer builder. It sets only the date and the project
    /// restriction, so TipoDePagamento is whatever the MeioDePagamentoBoleto constructor or its
    /// property default gives.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.MeioDePagamentoBoleto ObterMeioDePagamentoBoleto(
        bool restrigirProjeto = false, string? projeto = null)
    {
        return new MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.MeioDePagamentoBoleto(Mock.Of<FluentValidation.IValidator<MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.MeioDePagamentoBoleto>>())
        {
            DataDePagamento = DateTime.Today.AddDays(3),
            RestrigirProjeto = restrigirProjeto,
            Projeto = projeto
        };
    }

    public static MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes.MeioDePagamentoPixQrCode ObterMeioDePagamentoPixQrCode(
        bool restrigirProjeto = false, string? projeto = null)
    {
        // Unlike the other method builders in this class, this one sets TipoDePagamento explicitly
        // in the initializer, to PixQrCode. Tests of this method do not depend on what the
        // constructor assigns.
        return new MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes.MeioDePagamentoPixQrCode(Mock.Of<FluentValidation.IValidator<MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes.MeioDePagamentoPixQrCode>>())
        {
            TipoDePagamento = MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeMeioPagamento.PixQrCode,
            DataDePagamento = DateTime.Today.AddDays(3),
            RestrigirProjeto = restrigirProjeto,
            Projeto = projeto
        };
    }

    public static MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras.MeioDePagamentoTributoSemCodigoDeBarra ObterMeioDePagamentoTributoSemCodigoDeBarra(
        bool restrigirProjeto = false, string? projeto = null)
    {
        // Like the others, the mocked validator has no rules. A test that persists this object
        // exercises the mapping only, not validation. The date is again today plus three days.
        return new MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras.MeioDePagamentoTributoSemCodigoDeBarra(Mock.Of<FluentValidation.IValidator<MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras.MeioDePagamentoTributoSemCodigoDeBarra>>())
        {
            DataDePagamento = DateTime.Today.AddDays(3),
            RestrigirProjeto = restrigirProjeto,
            Projeto = projeto
        };
    }

    /// <summary>
    /// RestrigirProjeto and Projeto are passed in independently. A caller can combine true with a
    /// null project, and the builder does not reject that combination.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao.MeioDePagamentoOrdemDePagamentoADisposicao ObterMeioDePagamentoOrdemDePagamentoADisposicao(
        bool restrigirProjeto = false, string? projeto = null)
    {
        return new MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao.MeioDePagamentoOrdemDePagamentoADisposicao(Mock.Of<FluentValidation.IValidator<MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao.MeioDePagamentoOrdemDePagamentoADisposicao>>())
        {
            DataDePagamento = DateTime.Today.AddDays(3),
            RestrigirProjeto = restrigirProjeto,
            Projeto = projeto
        };
    }

    /// <summary>
    /// By default the bill has nothing discounted or withheld, and the foreign-currency total
    /// equals the local one (500 and 500).
    /// </summary>
    public static Parcela ObterParcela(
        int numeroInterno = 1,
        short numeroDaParcela = 1,
        TiposDeDocumentosDaParcelaEnum tipoDeDocumento = TiposDeDocumentosDaParcelaEnum.ContaAReceber,
        decimal totalAPagar = 500m,
        decimal valorDoDesconto = 0m,
        decimal totalMoedaEstrangeira = 500m,
        decimal valorDoImpostoRetido = 0m,
        decimal valorDescontoMoedaEstrangeira = 0m,
        string? dimensao1 = null,
        string? dimensao2 = null,
        string? dimensao3 = null,
        string? dimensao4 = null,
        string? dimensao5 = null,
        string? projeto = null,
        string? nomeFornecedor = "Fornecedor Da Parcela")
    {
        // TotalDoPagamento is copied from totalAPagar and is not reduced by the discount or the
        // withheld tax. For example, totalAPagar 500 with valorDoDesconto 20 still gives
        // TotalDoPagamento 500. Any test that expects a net figure must set the values to match.
        return new Parcela
        {
            NumeroInterno = numeroInterno,
            NumeroDaParcela = numeroDaParcela,
            TipoDeDocumento = tipoDeDocumento,
            TotalAPagar = totalAPagar,
            ValorDoDesconto = valorDoDesconto,
            TotalMoedaEstrangeira = totalMoedaEstrangeira,
            ValorDoImpostoRetido = valorDoImpostoRetido,
            ValorDescontoMoedaEstrangeira = valorDescontoMoedaEstrangeira,
            TotalDoPagamento = totalAPagar,
            Dimensao1 = dimensao1,
            Dimensao2 = dimensao2,
            Dimensao3 = dimensao3,
            Dimensao4 = dimensao4,
            Dimensao5 = dimensao5,
            Projeto = projeto,
            NomeFornecedor = nomeFornecedor
        };
    }

    /// <summary>
    /// With no arguments this gives one default instalment paid by transfer, not by boleto,
    /// although the payment object is a Boleto.
    /// </summary>
    public static MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar.ContaAPagarBoletoSap ObterContaAPagar(
        MeldeVel.Dominio.Pagamentos.Administracoes.IMeioDePagamento? meioDePagamento = null,
        List<Parcela>? parcelas = null,
        string codigoDoParceiro = "F0001",
        string nomeDoParceiro = "Fornecedor Teste",
        string? observacoes = null,
        string? obervacoesDoDiario = null,
        string? formaDePagamentoDoBoleto = null,
        int codigoDaFilial = 0)
    {
        // The ?? operators replace only null arguments. Passing an empty list keeps Parcelas
        // empty, and omitting it gives a new one-item list holding ObterParcela() with its
        // defaults (NumeroInterno 1, TotalAPagar 500). CodigoDoBoleto is always 900, and
        // DataDeLancamento is today. A null meioDePagamento becomes a new transfer method dated
        // three days ahead, wrapped in a new Boleto.
        return new MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar.ContaAPagarBoletoSap
        {
            CodigoDoBoleto = 900,
            CodigoDoParceiro = codigoDoParceiro,
            NomeDoParceiro = nomeDoParceiro,
            Observacoes = observacoes,
            ObervacoesDoDiario = obervacoesDoDiario,
            FormaDePagamentoDoBoleto = formaDePagamentoDoBoleto,
            CodigoDaFilial = codigoDaFilial,
            DataDeLancamento = DateTime.Today,
            Parcelas = parcelas ?? [ObterParcela()],
            Pagamento = new MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto
            {
                MeioDePagamento = meioDePagamento ?? ObterMeioDePagamentoTransferencia()
            }
        };
    }
}
