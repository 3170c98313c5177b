/*
 * Static test fixtures for the code that sends receivable payments to the Service Layer and reads
 * them back. They describe what a test feeds in and what it expects out. Inputs include domain
 * accounts, cards, cheques, ledger entries, settings and the exceptions a call can raise. Expected
 * payloads are built as ordered lists of (field, value) pairs. The section helpers combine into
 * one header through ObterCamposIniciais, and nested collections become dictionaries through
 * ComoObjetoJson. Dates are rendered with FormatarData and money is converted from decimal to
 * double, so the expected payload matches the JSON shape field by field.
 */
using System.Globalization;
using System.Reflection;
using B1SLayer;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers;

/// <summary>
/// Holds only constants and factory methods, with no mutable state. Each factory returns a new
/// instance, so a test may change what it gets without affecting other tests.
/// </summary>
public static class DadosDeContaReceberDaServiceLayerParaTeste
{
    /// <summary>
    /// Every expected date passes through this pattern in FormatarData, giving a four-digit year,
    /// two-digit month and two-digit day joined by hyphens.
    /// </summary>
    public const string FormatoDeDataDaServiceLayer = "yyyy-MM-dd";

    /// <summary>
    /// Boolean fields in the expected payload use these two string markers rather than true or
    /// false.
    /// </summary>
    public const string IndicadorNao = "tNO";
    public const string IndicadorSim = "tYES";
    /// <summary>
    /// Header DocType values; ObterCamposIniciais compares against TipoDoDocumentoConta to decide
    /// whether partner fields are expected.
    /// </summary>
    public const string TipoDoDocumentoCliente = "rCustomer";
    public const string TipoDoDocumentoConta = "rAccount";
    public const string TipoDoDocumentoFornecedor = "rSupplier";
    /// <summary>
    /// Property names under which the nested card, cheque, account and invoice collections appear
    /// in the payload.
    /// </summary>
    public const string CampoDosCartoes = "PaymentCreditCards";
    public const string CampoDosCheques = "PaymentChecks";
    public const string CampoDasContas = "PaymentAccounts";
    public const string CampoDasNotas = "PaymentInvoices";
    public const string CampoDaContaDoCheque = "CheckAccount";
    /// <summary>
    /// Identifiers mirrored between the raw record in ObterContaGravadaNoSap and the domain object
    /// in ObterContaEsperadaDoSap, so a mapping test can match them one to one.
    /// </summary>
    public const int NumeroDoDocumentoRetornadoPelaServiceLayer = 3501;
    public const int NumeroInternoDaContaNoSap = 7801;
    public const int NumeroInternoInexistente = -1;
    public const int NumeroInternoInformado = 999;
    public const int NumeroDoDocumentoParaCancelar = 3502;
    /// <summary>
    /// The same object type in both forms: the string as it appears in the raw record's ObjType and
    /// the integer expected in TipoDocumento.
    /// </summary>
    public const string TipoDeObjetoDoContasAReceber = "24";
    public const int TipoDeObjetoDoContasAReceberNumerico = 24;
    public const int TransacaoDaContaNoSap = 4001;
    public const int NumeroDoBoletoDaContaNoSap = 61;
    public const int ChaveDoBoletoDaContaNoSap = 62;
    /// <summary>
    /// Two history length limits paired with a 300-character history, which is longer than both.
    /// </summary>
    public const int LimiteDoHistoricoNoSap10 = 254;
    public const int LimiteDoHistoricoNoSap9 = 50;
    public const int TamanhoDoHistoricoLongo = 300;
    public const char CaractereDoHistoricoLongo = 'H';
    /// <summary>
    /// A string of 300 copies of 'H', so any cut to 254 or 50 characters shows up directly in its
    /// length.
    /// </summary>
    public static readonly string ObservacaoLongaDoDiario = new(CaractereDoHistoricoLongo, TamanhoDoHistoricoLongo);
    public const int CodigoDoCartaoNoSap = 4;
    public const int OutroCodigoDoCartaoNoSap = 5;
    public const string ContaContabilDoCartaoNoSap = "1.01.05.01";
    public const string OutraContaContabilDoCartaoNoSap = "1.01.05.02";
    public const int PrimeiraLinhaAtribuidaAoCartao = 0;
    public const int SegundaLinhaAtribuidaAoCartao = 1;
    /// <summary>
    /// Budget error code with and without its sign; ObterCodigoDoErroSemSinal(-10) yields "10",
    /// which equals this unsigned constant written as text.
    /// </summary>
    public const int CodigoDoErroDeOrcamento = -10;
    public const int CodigoDoErroDeOrcamentoSemSinal = 10;
    public const string MensagemDeOrcamentoAnual = "O valor excede o orçamento anual para a conta";
    public const string MensagemDeErroQualquer = "Parceiro invalido";
    public const string SeparadorDoCodigoDoErro = "-";
    /// <summary>
    /// Item 12 is the value a test assigns, 0 stands for an item that was not given, and 3 is the
    /// default each ledger line starts with.
    /// </summary>
    public const int NumeroZerado = 0;
    public const int TransacaoDoLancamento = 4101;
    public const int ItemDeFormulario = 12;
    public const int ItemDeFormularioNaoInformado = 0;
    public const int ItemDeFormularioOriginalDaLinha = 3;
    /// <summary>
    /// The first two codes appear in ObterContasContabeisDoSap with flags "Y" and "N". The third
    /// code is absent from that list. The fourth is the offset account on every ledger line.
    /// </summary>
    public const string ContaRelevanteNoFluxoDeCaixa = "2.01.01";
    public const string ContaNaoRelevanteNoFluxoDeCaixa = "2.01.02";
    public const string ContaInexistenteNoSap = "2.01.03";
    public const string ContaDeContrapartida = "2.02.01";
    public const string RelevanteNoFluxoDeCaixa = "Y";
    public const string NaoRelevanteNoFluxoDeCaixa = "N";
    /// <summary>
    /// A card code that matches neither card code defined above.
    /// </summary>
    public const int CodigoDoCartaoInexistenteNoSap = 77;

    /// <summary>
    /// Captures the HResult the runtime gives a plain Exception, so expectations follow the runtime
    /// instead of a hard-coded number.
    /// </summary>
    public static readonly int CodigoDoErroPadrao = new Exception().HResult;
    public const decimal ValorTotalDaContaNoSap = 1500.55m;

    /// <summary>
    /// Raw record as the Service Layer returns it. Amounts are doubles, because decimal does not
    /// survive as a JSON number type. TaxDate comes from the caller, and ObterContaEsperadaDoSap
    /// expects DadosDeContaReceberParaTeste.DataDoDocumento there, so a mapping test must pass that
    /// date.
    /// </summary>
    public static Dictionary<string, object?> ObterContaGravadaNoSap(DateTime dataDoDocumento) => new()
    {
        ["DocEntry"] = NumeroInternoDaContaNoSap,
        ["DocNum"] = NumeroDoDocumentoRetornadoPelaServiceLayer,
        ["ObjType"] = TipoDeObjetoDoContasAReceber,
        ["CashAcct"] = "1.01.01.01",
        ["CardCode"] = "C00001",
        ["CardName"] = "Cliente de Teste",
        ["CashSum"] = Convert.ToDouble(150.75m),
        ["DocTotal"] = Convert.ToDouble(ValorTotalDaContaNoSap),
        ["DocDueDate"] = DadosDeContaReceberParaTeste.DataDeVencimento,
        ["DocDate"] = DadosDeContaReceberParaTeste.DataDeLancamento,
        ["TaxDate"] = dataDoDocumento,
        ["BPLId"] = 3,
        ["PrjCode"] = "PRJ001",
        ["JrnlMemo"] = "Recebimento de teste",
        ["TransId"] = TransacaoDaContaNoSap,
        ["BoeNum"] = NumeroDoBoletoDaContaNoSap,
        ["BoeAbs"] = ChaveDoBoletoDaContaNoSap,
        ["DocCurr"] = "R$"
    };

    /// <summary>
    /// Domain object the raw record should map to. CashAcct feeds both ContaContabil and
    /// ContaContabilDinheiro, CashSum 150.75 feeds both ValorPago and ValorPagamentoDinheiro, and
    /// ObjType "24" becomes the integer 24.
    /// </summary>
    public static ContaReceber ObterContaEsperadaDoSap() => new()
    {
        NumeroInterno = NumeroInternoDaContaNoSap,
        DocNumero = NumeroDoDocumentoRetornadoPelaServiceLayer,
        TipoDocumento = TipoDeObjetoDoContasAReceberNumerico,
        ContaContabil = "1.01.01.01",
        ContaContabilDinheiro = "1.01.01.01",
        ParceiroCodigo = "C00001",
        ParceiroNome = "Cliente de Teste",
        ValorPago = 150.75m,
        ValorPagamentoDinheiro = 150.75m,
        ValorTotal = ValorTotalDaContaNoSap,
        DataVencimento = DadosDeContaReceberParaTeste.DataDeVencimento,
        DataLancamento = DadosDeContaReceberParaTeste.DataDeLancamento,
        DataDocumento = DadosDeContaReceberParaTeste.DataDoDocumento,
        FilialCodigo = 3,
        Projeto = "PRJ001",
        ObservacaoDiario = "Recebimento de teste",
        TransacaoId = TransacaoDaContaNoSap,
        BoletoNumero = NumeroDoBoletoDaContaNoSap,
        ChaveBoleto = ChaveDoBoletoDaContaNoSap,
        Moeda = "R$"
    };

    public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados) => new()
    {
        BancoDeDados = bancoDeDados
    };

    /// <summary>
    /// The default of false leaves the budget-warning bypass off, so a test must opt in to check
    /// that budget messages are ignored.
    /// </summary>
    public static ParametroGeral ObterParametroGeral(bool ignorarAvisoDeOrcamento = false) => new()
    {
        IgnorarAvisoDeOrcamentoDoSap = ignorarAvisoDeOrcamento
    };

    public static SboCartaoDeCredito ObterCartaoDoSap(int codigo = CodigoDoCartaoNoSap, string contaContabil = ContaContabilDoCartaoNoSap) => new()
    {
        Codigo = codigo,
        ContaContabil = contaContabil
    };

    /// <summary>
    /// Builds the card with id 1 and voucher "COMP001", then replaces CartaoId. The caller's code
    /// is then the one looked up, for example 77 for the card that is not found.
    /// </summary>
    public static ContaReceberCartao ObterCartao(
        int codigoDoCartao,
        TipoRecebimentoCartaoEnum meioDeCaptura = TipoRecebimentoCartaoEnum.Regular,
        bool gerarComprovantes = true)
    {
        var cartao = DadosDeContaReceberParaTeste.ObterCartao(1, meioDeCaptura, gerarComprovantes, "COMP001");
        cartao.CartaoId = codigoDoCartao;
        return cartao;
    }

    public static ContaAReceberCheque ObterChequeSemInformacoes() => new();

    /// <summary>
    /// Starts from an account with no payment collections and then forces Cheques to null, so null
    /// handling is tested no matter what the builder puts there.
    /// </summary>
    public static ContaReceber ObterContaComChequesNulos()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null);
        conta.Cheques = null;
        return conta;
    }

    public static ContaReceber ObterContaComNotasNulas()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null);
        conta.Notas = null;
        return conta;
    }

    /// <summary>
    /// Keeps a single outgoing-invoice line: document 500, installment 2. All optional header
    /// fields are cleared, and FilialCodigo is set to 0, so tests can check how nulls and zero are
    /// carried into the payload.
    /// </summary>
    public static ContaReceber ObterContaSemCamposOpcionais()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, 0m, null, 0m, null, null, null,
            [DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.NotaFiscalDeSaida, 500, 2, null)]);

        conta.Projeto = null;
        conta.FilialCodigo = 0;
        conta.ObservacaoDiario = null;
        conta.Moeda = null;
        conta.ParceiroNome = null;
        conta.CentroDeCusto = null;
        conta.CentroDeCusto2 = null;
        conta.CentroDeCusto3 = null;
        conta.CentroDeCusto4 = null;
        conta.CentroDeCusto5 = null;

        return conta;
    }

    /// <summary>
    /// Two cases: Cheques forced to null, and an account built with no cheque argument. Both must
    /// be treated as having no cheques.
    /// </summary>
    public static TheoryData<ContaReceber> ObterContasSemCheques() =>
    [
        ObterContaComChequesNulos(),
        DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null)
    ];

    public static TheoryData<ContaReceber> ObterContasSemNotas() =>
    [
        ObterContaComNotasNulas(),
        DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null)
    ];

    /// <summary>
    /// Adds a null account in front of the two cases without cheques. Code under test must handle
    /// null input as well.
    /// </summary>
    public static TheoryData<ContaReceber?> ObterContasNulasOuSemCheques() =>
    [
        null,
        ObterContaComChequesNulos(),
        DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null)
    ];

    public static TheoryData<ContaReceber?> ObterContasNulasOuSemNotas() =>
    [
        null,
        ObterContaComNotasNulas(),
        DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null)
    ];

    /// <summary>
    /// Two cases where no form item applies: a null account, and one whose ItemDeFormulario is 0.
    /// </summary>
    public static TheoryData<ContaReceber?> ObterContasSemItemDeFormulario() =>
    [
        null,
        ObterContaComItemDeFormulario(ItemDeFormularioNaoInformado)
    ];

    public static string ObterMensagemDeCartaoNaoEncontrado(int codigoDoCartao) => $"Cartão de codigo [{codigoDoCartao}] não encontrado no SAP";
    /// <summary>
    /// Passes the parameter name "contaReceberTipoEnum" and the rejected value, with a null
    /// message, so the runtime's default message text is used. Tests can then compare the whole
    /// message.
    /// </summary>
    public static ArgumentOutOfRangeException ObterExcecaoDeTipoNaoSuportado(ContaReceberTipoEnum tipo) => new("contaReceberTipoEnum", tipo, null);
    public static NullReferenceException ObterExcecaoDeReferenciaNula() => new();

    /// <summary>
    /// Account with no cash, transfer, card, cheque or invoice data, usable with any receivable
    /// type.
    /// </summary>
    public static ContaReceber ObterContaSemFormasDePagamento(ContaReceberTipoEnum tipo = ContaReceberTipoEnum.Cliente) =>
        DadosDeContaReceberParaTeste.ObterContaReceber(tipo, null, 0m, null, 0m, null, null, null, null);

    /// <summary>
    /// Fully populated account: transfer of 150.5, one regular card, a manual cheque of 200.5 and
    /// one invoice. It gets NumeroInterno 999 so the number given can be told apart from the 7801
    /// returned by the Service Layer.
    /// </summary>
    public static ContaReceber ObterContaIgualAoBanco()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m,
            DadosDeContaReceberParaTeste.ObterTransferencia(150.5m),
            [DadosDeContaReceberParaTeste.ObterCartao(1, TipoRecebimentoCartaoEnum.Regular, true, "COMP001")],
            [DadosDeContaReceberParaTeste.ObterCheque(true, 200.5m, "Cheque de teste", "001", "12345", "0001", "1.01.01.03", null)],
            [DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.NotaFiscalDeSaida, 500, 2, null)]);

        conta.NumeroInterno = NumeroInternoInformado;
        return conta;
    }

    /// <summary>
    /// Eight budget warning texts: Portuguese and English, annual and monthly, "exceeds" and "about
    /// to exceed". Each should be recognised as a budget warning.
    /// </summary>
    public static TheoryData<string> ObterMensagensDeOrcamento() =>
    [
        MensagemDeOrcamentoAnual,
        "Amount exceeds annual budget for account",
        "O valor excede o orçamento mensal para a conta",
        "Amount exceeds monthly budget for account",
        "Prestes a exceder o orçamento mensal para a conta",
        "About to exceed the monthly budget for the account",
        "Prestes a exceder o orçamento anual para a conta",
        "About to exceed the annual budget for the account"
    ];

    /// <summary>
    /// Prefixes the code and a hyphen, e.g. -10 with "Parceiro invalido" gives "-10-Parceiro
    /// invalido".
    /// </summary>
    public static string ObterMensagemComCodigoDoErro(int codigoDoErro, string mensagem) => $"{codigoDoErro}{SeparadorDoCodigoDoErro}{mensagem}";

    public static string ObterCodigoDoErroSemSinal(int codigoDoErro) => Math.Abs(codigoDoErro).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Plain exception carrying the budget message, with HResult set to -10.
    /// </summary>
    public static Exception ObterExcecaoDeOrcamento() => new(MensagemDeOrcamentoAnual)
    {
        HResult = CodigoDoErroDeOrcamento
    };

    /// <summary>
    /// Wraps the budget exception, so tests can check that it is found inside an
    /// AggregateException.
    /// </summary>
    public static AggregateException ObterExcecaoAgregadaDeOrcamento() => new([ObterExcecaoDeOrcamento()]);

    /// <summary>
    /// Has no inner exceptions, which covers the case where nothing can be unwrapped.
    /// </summary>
    public static AggregateException ObterExcecaoAgregadaSemExcecaoInterna() => new();

    /// <summary>
    /// SLException exposes no public constructor taking error details, so the non-public one is
    /// called by reflection. It takes the message, the error details and a null inner exception. If
    /// no constructor matches those three arguments, Activator.CreateInstance throws
    /// MissingMethodException.
    /// </summary>
    public static SLException ObterExcecaoDaServiceLayerDeOrcamento()
    {
        var detalhesDoErro = new SLErrorDetails
        {
            Code = CodigoDoErroDeOrcamento.ToString(CultureInfo.InvariantCulture),
            Message = new SLErrorMessage { Value = MensagemDeOrcamentoAnual }
        };

        var excecao = (SLException)Activator.CreateInstance(
            typeof(SLException),
            BindingFlags.Instance | BindingFlags.NonPublic,
            binder: null,
            args: [MensagemDeOrcamentoAnual, detalhesDoErro, null],
            culture: CultureInfo.InvariantCulture)!;

        // HResult is set after construction, so the exception carries -10 both in the error
        // details code and in HResult.
        excecao.HResult = CodigoDoErroDeOrcamento;

        return excecao;
    }

    /// <summary>
    /// Anonymous object shaped like the Service Layer error body, error.code plus
    /// error.message.lang and value, for serialising into an HTTP error response.
    /// </summary>
    public static object ObterRespostaDeErroDaServiceLayer(string mensagem) => new
    {
        error = new
        {
            code = CodigoDoErroDeOrcamento,
            message = new
            {
                lang = "pt-br",
                value = mensagem
            }
        }
    };

    /// <summary>
    /// TransacaoId is set to 4101, the same transaction as ObterLancamentoContabil, so the account
    /// can be linked to that ledger entry.
    /// </summary>
    public static ContaReceber ObterContaComItemDeFormulario(int itemDeFormulario = ItemDeFormulario)
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", 150.75m, null, 0m, null, null, null, null);
        conta.ItemDeFormulario = itemDeFormulario;
        conta.TransacaoId = TransacaoDoLancamento;
        return conta;
    }

    /// <summary>
    /// Three lines: one in a cash-flow relevant account, one in a non-relevant account, one in an
    /// account missing from ObterContasContabeisDoSap. Each line starts with item 3.
    /// </summary>
    public static LancamentoContabil ObterLancamentoContabil() => new()
    {
        TransacaoId = TransacaoDoLancamento,
        Linhas =
        [
            ObterLinhaDoLancamento(ContaRelevanteNoFluxoDeCaixa),
            ObterLinhaDoLancamento(ContaNaoRelevanteNoFluxoDeCaixa),
            ObterLinhaDoLancamento(ContaInexistenteNoSap)
        ]
    };

    public static LancamentoContabilLinha ObterLinhaDoLancamento(string contaContabil) => new()
    {
        ContaContabil = contaContabil,
        ContaContrapartida = ContaDeContrapartida,
        ItemDeFormularioPadrao = ItemDeFormularioOriginalDaLinha
    };

    /// <summary>
    /// The three line accounts followed by the offset account once per line. The duplicates are
    /// kept, so the list has six entries.
    /// </summary>
    public static List<string> ObterContasDoLancamento() =>
    [
        ContaRelevanteNoFluxoDeCaixa,
        ContaNaoRelevanteNoFluxoDeCaixa,
        ContaInexistenteNoSap,
        ContaDeContrapartida,
        ContaDeContrapartida,
        ContaDeContrapartida
    ];

    /// <summary>
    /// Returns only two of the three line accounts; 2.01.03 is left out to represent an account
    /// that does not exist.
    /// </summary>
    public static List<ContaContabilDoSap> ObterContasContabeisDoSap() =>
    [
        new() { Codigo = ContaRelevanteNoFluxoDeCaixa, RelevanteNoFluxoDeCaixa = RelevanteNoFluxoDeCaixa },
        new() { Codigo = ContaNaoRelevanteNoFluxoDeCaixa, RelevanteNoFluxoDeCaixa = NaoRelevanteNoFluxoDeCaixa }
    ];

    /// <summary>
    /// After the form item is applied, only the first line, the one with flag "Y", should hold 12.
    /// The non-relevant and missing accounts keep 3.
    /// </summary>
    public static List<int> ObterItensDeFormularioEsperadosDasLinhas() =>
    [
        ItemDeFormulario,
        ItemDeFormularioOriginalDaLinha,
        ItemDeFormularioOriginalDaLinha
    ];

    /// <summary>
    /// The unchanged state: all three lines keep the default 3, as expected when no form item
    /// applies.
    /// </summary>
    public static List<int> ObterItensDeFormularioOriginaisDasLinhas() =>
    [
        ItemDeFormularioOriginalDaLinha,
        ItemDeFormularioOriginalDaLinha,
        ItemDeFormularioOriginalDaLinha
    ];

    /// <summary>
    /// Header fields in payload order. The three dates are formatted as text, and project, branch,
    /// remarks and currency are copied as given, nulls and 0 included.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDoCabecalho(ContaReceber conta, string tipoDoDocumento) =>
    [
        ("DocType", tipoDoDocumento),
        ("DueDate", FormatarData(conta.DataVencimento)),
        ("DocDate", FormatarData(conta.DataLancamento)),
        ("TaxDate", FormatarData(conta.DataDocumento)),
        ("ProjectCode", conta.Projeto),
        ("BPLID", conta.FilialCodigo),
        ("JournalRemarks", conta.ObservacaoDiario),
        ("DocCurrency", conta.Moeda)
    ];
    /// <summary>
    /// Used only when the account carries a number of its own, such as 999 from
    /// ObterContaIgualAoBanco.
    /// </summary>
    public static (string Campo, object? Valor) ObterCampoDoNumeroDoDocumento(int numeroInterno) => ("DocNum", numeroInterno);
    /// <summary>
    /// Constant flags and payment settings expected on every header, whatever the account holds.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposFixos() =>
    [
        ("HandWritten", IndicadorNao),
        ("Printed", IndicadorNao),
        ("LocalCurrency", IndicadorNao),
        ("SplitTransaction", IndicadorNao),
        ("ApplyVAT", IndicadorNao),
        ("CurrencyIsLocal", IndicadorNao),
        ("Proforma", IndicadorNao),
        ("IsPayToBank", IndicadorNao),
        ("PaymentPriority", "bopp_Priority_6"),
        ("PaymentType", "bopt_None")
    ];

    public static List<(string Campo, object? Valor)> ObterCamposDoParceiro(ContaReceber conta) =>
    [
        ("CardCode", conta.ParceiroCodigo),
        ("CardName", conta.ParceiroNome)
    ];

    /// <summary>
    /// Order is header, then fixed fields, then partner fields. The partner fields CardCode and
    /// CardName are left out only for the account type. Customer, the default, and supplier both
    /// include them.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposIniciais(ContaReceber conta, string tipoDoDocumento = TipoDoDocumentoCliente)
    {
        var campos = ObterCamposDoCabecalho(conta, tipoDoDocumento)
            .Concat(ObterCamposFixos())
            .ToList();

        return tipoDoDocumento == TipoDoDocumentoConta ? campos : campos.Concat(ObterCamposDoParceiro(conta)).ToList();
    }

    /// <summary>
    /// The amount goes out as a double, e.g. 150.75m becomes 150.75.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDoDinheiro(string contaDoDinheiro, decimal valorDoDinheiro) =>
    [
        ObterCampoDaContaDoDinheiro(contaDoDinheiro),
        ("CashSum", Convert.ToDouble(valorDoDinheiro))
    ];

    public static (string Campo, object? Valor) ObterCampoDaContaDoDinheiro(string contaDoDinheiro) => ("CashAccount", contaDoDinheiro);

    /// <summary>
    /// Transfer account, amount as a double, date as text and reference.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDaTransferencia(ContaAReceberTransferencia transferencia) =>
    [
        ("TransferAccount", transferencia.ContaContabil),
        ("TransferSum", Convert.ToDouble(transferencia.ValorTotal)),
        ("TransferDate", FormatarData(transferencia.DataTransferencia)),
        ("TransferReference", transferencia.Referencia)
    ];

    /// <summary>
    /// Turns each card field list into a dictionary and puts all of them under PaymentCreditCards,
    /// keeping the order of the arguments.
    /// </summary>
    public static (string Campo, object? Valor) ObterCampoDosCartoes(params List<(string Campo, object? Valor)>[] cartoes) => (CampoDosCartoes,
        cartoes.Select(ComoObjetoJson).ToList());

    /// <summary>
    /// CreditAcct comes first, then any card type fields the caller passes, then the common card
    /// fields. Passing no type fields leaves CreditType out.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDoCartao(
        ContaReceberCartao cartao, string contaContabilDoCartao,
        params (string Campo, object? Valor)[] tipoDoCartao) =>
    [
        new("CreditAcct", contaContabilDoCartao),
        ..tipoDoCartao,
        ..ObterCamposDoCartaoSemContaETipo(cartao)
    ];

    public static (string Campo, object? Valor) ObterCampoDoTipoDoCartao(string tipoDoCartao) => ("CreditType", tipoDoCartao);

    /// <summary>
    /// Smallest expected card: account, type and card id only, with the account read from the card
    /// itself rather than from the registered card.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposSempreEnviadosDoCartao(ContaReceberCartao cartao, string tipoDoCartao) =>
    [
        new("CreditAcct", cartao.CreditAcct),
        ObterCampoDoTipoDoCartao(tipoDoCartao),
        new("CreditCard", cartao.CartaoId)
    ];

    /// <summary>
    /// CreditSum 100.46 and AdditionalPaymentSum 33.33 are fixed literals here, not read from the
    /// card.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDoCartaoSemContaETipo(ContaReceberCartao cartao)
    {
        List<(string Campo, object? Valor)> campos =
        [
            new("CreditCard", cartao.CartaoId),
            new("VoucherNum", cartao.Comprovante),
            new("PaymentMethodCode", cartao.MeioDePagamentoId),
            new("CardValidUntil", FormatarData(cartao.ValidadeCartao)),
            new("CreditCardNumber", cartao.NumeroDoCartao),
            new("NumOfPayments", cartao.Parcelas),
            new("FirstPaymentDue", FormatarData(cartao.VecimentoParcela1)),
            new("ConfirmationNum", cartao.NumeroNsu),
            new("CreditSum", Convert.ToDouble(100.46m)),
            new("AdditionalPaymentSum", Convert.ToDouble(33.33m))
        ];

        // SplitPayments "tYES" is appended last, and only when GerarComprovantes is true.
        // Otherwise no SplitPayments field appears.
        return cartao.GerarComprovantes ? [.. campos, new("SplitPayments", IndicadorSim)] : campos;
    }

    public static (string Campo, object? Valor) ObterCampoDosCheques(params List<(string Campo, object? Valor)>[] cheques) => (CampoDosCheques,
        cheques.Select(ComoObjetoJson).ToList());

    public static (string Campo, object? Valor) ObterCampoDaContaDoCheque(ContaReceber conta) => (CampoDaContaDoCheque, conta.ContaContabilCheque);

    /// <summary>
    /// Bank data, due date as text, notes, account and amount come first. Extra fields from the
    /// caller always go at the end.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDoCheque(
        ContaAReceberCheque cheque,
        params (string Campo, object? Valor)[] camposAdicionais)
    {
        List<(string Campo, object? Valor)> campos =
        [
            new("BankCode", cheque.CodigoDoBanco),
            new("AccounttNum", cheque.ContaCorrente),
            new("CountryCode", cheque.PaisDoBanco),
            new("Branch", cheque.Agencia),
            new("DueDate", FormatarData(cheque.DataVencimento)),
            new("Details", cheque.Observacao),
            new(CampoDaContaDoCheque, cheque.ContaContabil),
            new("CheckSum", Convert.ToDouble(cheque.Valor))
        ];

        // ManualCheck is added only for manual cheques. It falls between CheckSum and CheckNumber,
        // so field order differs by one position between the two cases.
        if (cheque.ChequeManual) campos.Add(new("ManualCheck", IndicadorSim));

        campos.Add(new("CheckNumber", cheque.NumeroCheque));
        campos.Add(new("Trnsfrable", cheque.CodigoEndosso));

        return [.. campos, .. camposAdicionais];
    }

    /// <summary>
    /// Always a single account entry. SumPaid and GrossAmount both get the same amount, so 150.75m
    /// gives 150.75 in each.
    /// </summary>
    public static (string Campo, object? Valor) ObterCampoDasContas(
        ContaReceber conta, decimal valorPago) =>
    (
        CampoDasContas,
        new List<Dictionary<string, object?>>
        {
            ComoObjetoJson(
            [
                new("AccountCode", conta.ContaContabil),
                new("SumPaid", Convert.ToDouble(valorPago)),
                new("GrossAmount", Convert.ToDouble(valorPago))
            ])
        }
    );

    public static (string Campo, object? Valor) ObterCampoDasNotas(params List<(string Campo, object? Valor)>[] notas) => (CampoDasNotas,
        notas.Select(ComoObjetoJson).ToList());

    /// <summary>
    /// InstallmentId is sent only when enviaParcela is true, while DocLine always carries
    /// ParcelaId. Cost centre fields and then user fields are appended last, in the order given.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDaNota(
        ContaReceberNota nota, string tipoDaNota, bool enviaParcela,
        List<(string Campo, object? Valor)> centrosDeCusto, params (string Campo, object? Valor)[] camposDeUsuario)
    {
        List<(string Campo, object? Valor)> campos =
        [
            new("DocEntry", nota.DocumentoId),
            new("InvoiceType", tipoDaNota)
        ];

        if (enviaParcela) campos.Add(new("InstallmentId", nota.ParcelaId));

        return
        [
            .. campos,
            new("DocLine", nota.ParcelaId),
            new("SumApplied", Convert.ToDouble(nota.ValorTotal)),
            new("PaidSum", Convert.ToDouble(nota.ValorPago)),
            new("AppliedFC", Convert.ToDouble(nota.ValorMotantePagamento)),
            new("TotalDiscount", Convert.ToDouble(nota.ValorDesconto)),
            .. centrosDeCusto,
            .. camposDeUsuario
        ];
    }

    /// <summary>
    /// Maps CentroDeCusto through CentroDeCusto5 to DistributionRule through DistributionRule5,
    /// with nulls kept as null values.
    /// </summary>
    public static List<(string Campo, object? Valor)> ObterCamposDosCentrosDeCusto(ContaReceber conta) =>
    [
        new("DistributionRule", conta.CentroDeCusto),
        new("DistributionRule2", conta.CentroDeCusto2),
        new("DistributionRule3", conta.CentroDeCusto3),
        new("DistributionRule4", conta.CentroDeCusto4),
        new("DistributionRule5", conta.CentroDeCusto5)
    ];

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated key, so each field list passed in must
    /// have unique field names.
    /// </summary>
    public static Dictionary<string, object?> ComoObjetoJson(List<(string Campo, object? Valor)> campos)
    {
        var objetoJson = new Dictionary<string, object?>();
        foreach (var (campo, valor) in campos) objetoJson.Add(campo, valor);
        return objetoJson;
    }

    /// <summary>
    /// Invariant culture keeps the hyphens and digits fixed whatever the current culture is, so the
    /// text matches the Service Layer format.
    /// </summary>
    public static string FormatarData(DateTime data) => data.ToString(FormatoDeDataDaServiceLayer, CultureInfo.InvariantCulture);
}
