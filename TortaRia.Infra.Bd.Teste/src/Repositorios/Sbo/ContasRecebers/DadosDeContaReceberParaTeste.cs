/*
 * Test data for incoming-payment repository tests. Constants and static readonly dates hold fixed
 * sample values, and the builder methods turn them into ContaReceber, transfer, card, cheque and
 * note objects, with optional arguments overriding single fields. The ObterElementos methods build
 * ordered lists of element-name and string-value pairs from those same objects, which tests can
 * compare against. Every date and number in those lists goes through FormatarData or FormatarValor
 * so the text does not depend on the thread culture. The TheoryData methods feed parameterized
 * tests with variants that differ from the defaults in exactly one field. There is no mutable
 * shared state.
 */
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers;

public static class DadosDeContaReceberParaTeste
{
    public const string VersaoDoObjetoDaDiApi = "2";
    /// <summary>
    /// Date pattern used by FormatarData: year, month and day as eight digits with no separators.
    /// </summary>
    public const string FormatoDeDataDoSap = "yyyyMMdd";
    /// <summary>
    /// Flag strings written as element values: IndicadorNao for every fixed flag, and IndicadorSim
    /// for the manual-cheque and split-payments flags.
    /// </summary>
    public const string IndicadorNao = "tNO";
    public const string IndicadorSim = "tYES";
    public const string TipoDoDocumentoCliente = "rCustomer";
    public const string TipoDoDocumentoConta = "rAccount";
    public const string TipoDoDocumentoFornecedor = "rSupplier";
    public const string ElementoTipoDoDocumento = "DocType";
    /// <summary>
    /// Second element name that ObterElementosDoCabecalhoDoPagamento emits with the same
    /// document-type value as ElementoTipoDoDocumento.
    /// ObterElementosDoCabecalhoDoPagamentoDeCliente filters on both names, so renaming either one
    /// changes both lists.
    /// </summary>
    public const string ElementoTipoDoDocumentoDuplicado = "DocTypte";
    public const string ContaContabil = "1.01.01.01";
    /// <summary>
    /// Same digits as ContaContabil with two spaces on each side.
    /// </summary>
    public const string ContaContabilComEspacos = "  1.01.01.01  ";
    public const string ContaContabilDoDinheiro = "1.01.01.02";
    public const string ContaContabilDoCheque = "1.01.01.03";
    public const string CodigoDoParceiro = "C00001";
    public const string NomeDoParceiro = "Cliente de Teste";
    public const string Projeto = "PRJ001";
    public const int CodigoDaFilial = 3;
    public const string ObservacaoDoDiario = "Recebimento de teste";
    public const string Moeda = "R$";
    public const string CentroDeCusto = "CC01";
    public const string CentroDeCusto2 = "CC02";
    public const string CentroDeCusto3 = "CC03";
    public const string CentroDeCusto4 = "CC04";
    public const string CentroDeCusto5 = "CC05";
    public const string ContaContabilDaTransferencia = "1.01.02.01";
    public const string ReferenciaDaTransferencia = "TED123";
    public const string ContaDeCreditoDoCartao = "1.01.03.01";
    public const int CodigoDoCartao = 4;
    public const string ComprovanteDoCartao = "COMP001";
    public const int CodigoDoMeioDePagamento = 7;
    public const string NumeroDoCartao = "4111";
    public const int QuantidadeDeParcelasDoCartao = 3;
    public const string NumeroNsu = "NSU001";
    public const string TipoDeCartaoRegular = "cr_Regular";
    public const string TipoDeCartaoTelefone = "cr_Telephone";
    public const string TipoDeCartaoInternet = "cr_InternetTransaction";
    public const string CodigoDoBancoDoCheque = "001";
    public const string PaisDoBancoDoCheque = "BR";
    public const string ContaCorrenteDoCheque = "12345";
    public const string AgenciaDoCheque = "0001";
    public const int NumeroDoCheque = 1001;
    public const string ObservacaoDoCheque = "Cheque de teste";
    public const string CodigoDeEndossoDoCheque = "N";
    public const string OutroCodigoDoBancoDoCheque = "237";
    public const string OutraContaCorrenteDoCheque = "54321";
    public const string OutraAgenciaDoCheque = "0002";
    public const string OutraContaContabilDoCheque = "1.01.01.09";
    public const int PrimeiraLinhaDoCartao = 1;
    public const int OutraLinhaDoCartao = 9;
    public const string OutroComprovanteDoCartao = "COMP999";
    public const int OutroCodigoDoDocumento = 999;
    public const int OutroCodigoDaParcela = 9;
    public const int CodigoDoDocumento = 500;
    public const int CodigoDaParcela = 2;
    public const string TipoDeNotaFiscal = "it_Invoice";
    public const string TipoDeAdiantamento = "it_DownPayment";
    public const string TipoDeLancamentoContabil = "it_JournalEntry";
    public const string TipoDeNotaDeCredito = "it_CredItnote";
    public const decimal ValorPago = 150.75m;
    public const decimal ValorPagoEmDinheiro = 80.25m;
    public const decimal TaxaDaMoeda = 5.25m;
    public const decimal ValorDaTransferencia = 150.50m;
    /// <summary>
    /// The card object stores the unrounded amounts, but ObterElementosDoCartao emits the rounded
    /// constants: 100.456 becomes "100.46" and 33.333 becomes "33.33". Changing one value of a pair
    /// without the other breaks that match.
    /// </summary>
    public const decimal ValorRecebidoNoCartao = 100.456m;
    public const decimal ValorRecebidoNoCartaoArredondado = 100.46m;
    public const decimal ValorDasDemaisParcelasDoCartao = 33.333m;
    public const decimal ValorDasDemaisParcelasDoCartaoArredondado = 33.33m;
    public const decimal ValorDoCheque = 200.50m;
    public const decimal ValorTotalDaNota = 300.50m;
    public const decimal ValorPagoDaNota = 250.25m;
    public const decimal ValorDoMontanteDaNota = 10.50m;
    public const decimal ValorDoDescontoEmMoedaEstrangeiraDaNota = 1.50m;
    public const decimal ValorDoDescontoDaNota = 2.75m;
    /// <summary>
    /// DateTime cannot be const, so the dates are static readonly.
    /// </summary>
    public static readonly DateTime DataDeLancamento = new(2026, 9, 1);
    public static readonly DateTime DataDoDocumento = new(2026, 9, 2);
    public static readonly DateTime DataDeVencimento = new(2026, 9, 30);
    public static readonly DateTime DataDaTransferencia = new(2026, 9, 3);
    public static readonly DateTime ValidadeDoCartao = new(2030, 12, 31);
    public static readonly DateTime VencimentoDaPrimeiraParcelaDoCartao = new(2026, 10, 1);
    public static readonly DateTime VencimentoDoCheque = new(2026, 10, 15);

    /// <summary>
    /// Builds a receivable with every header field taken from the constants. Only the type,
    /// account, paid amount, cash data and child collections can be overridden. ContaContabilCheque
    /// is always ContaContabilDoCheque whatever the arguments. A null list argument becomes an
    /// empty list, so the returned object never has null collections;
    /// ObterContaReceberComChequesNulos has to assign null after construction.
    /// </summary>
    public static ContaReceber ObterContaReceber(
        ContaReceberTipoEnum tipo = ContaReceberTipoEnum.Cliente,
        string contaContabil = ContaContabil,
        decimal valorPago = ValorPago,
        string? contaContabilDoDinheiro = null,
        decimal valorPagoEmDinheiro = 0m,
        ContaAReceberTransferencia? transferencia = null,
        List<ContaReceberCartao>? cartoes = null,
        List<ContaAReceberCheque>? cheques = null,
        List<ContaReceberNota>? notas = null)
    {
        return new ContaReceber
        {
            TipoObjeto = tipo,
            ContaContabil = contaContabil,
            ValorPago = valorPago,
            ContaContabilDinheiro = contaContabilDoDinheiro,
            ValorPagoDinheiro = valorPagoEmDinheiro,
            ContaContabilCheque = ContaContabilDoCheque,
            ParceiroCodigo = CodigoDoParceiro,
            ParceiroNome = NomeDoParceiro,
            DataLancamento = DataDeLancamento,
            DataDocumento = DataDoDocumento,
            DataVencimento = DataDeVencimento,
            Projeto = Projeto,
            FilialCodigo = CodigoDaFilial,
            ObservacaoDiario = ObservacaoDoDiario,
            Moeda = Moeda,
            TaxaMoeda = TaxaDaMoeda,
            CentroDeCusto = CentroDeCusto,
            CentroDeCusto2 = CentroDeCusto2,
            CentroDeCusto3 = CentroDeCusto3,
            CentroDeCusto4 = CentroDeCusto4,
            CentroDeCusto5 = CentroDeCusto5,
            Transferencia = transferencia,
            CartoesCredito = cartoes ?? [],
            Cheques = cheques ?? [],
            Notas = notas ?? []
        };
    }

    /// <summary>
    /// Transfer with fixed account, date and reference. Only the total can be overridden, with a
    /// default of 150.50.
    /// </summary>
    public static ContaAReceberTransferencia ObterTransferencia(decimal valorTotal = ValorDaTransferencia)
    {
        return new ContaAReceberTransferencia
        {
            ContaContabil = ContaContabilDaTransferencia,
            ValorTotal = valorTotal,
            DataTransferencia = DataDaTransferencia,
            Referencia = ReferenciaDaTransferencia
        };
    }

    /// <summary>
    /// The line number is the only required argument. The capture type, split flag and voucher are
    /// optional and every other field is fixed. ValorRecebido and ValorDemaisParcelas keep their
    /// unrounded values here.
    /// </summary>
    public static ContaReceberCartao ObterCartao(
        int linha,
        TipoRecebimentoCartaoEnum meioDeCaptura = TipoRecebimentoCartaoEnum.Regular,
        bool gerarComprovantes = true,
        string comprovante = ComprovanteDoCartao)
    {
        return new ContaReceberCartao
        {
            LinhaId = linha,
            CreditAcct = ContaDeCreditoDoCartao,
            MeioCaptura = meioDeCaptura,
            CartaoId = CodigoDoCartao,
            Comprovante = comprovante,
            MeioDePagamentoId = CodigoDoMeioDePagamento,
            ValidadeCartao = ValidadeDoCartao,
            NumeroDoCartao = NumeroDoCartao,
            Parcelas = QuantidadeDeParcelasDoCartao,
            VecimentoParcela1 = VencimentoDaPrimeiraParcelaDoCartao,
            NumeroNsu = NumeroNsu,
            ValorRecebido = ValorRecebidoNoCartao,
            ValorDemaisParcelas = ValorDasDemaisParcelasDoCartao,
            GerarComprovantes = gerarComprovantes
        };
    }

    /// <summary>
    /// Each string argument defaults to its constant, so a caller can change one bank key and keep
    /// the rest. ObterChequesDoBancoComUmaChaveDiferente relies on this. A null camposDeUsuario
    /// becomes an empty dictionary.
    /// </summary>
    public static ContaAReceberCheque ObterCheque(
        bool chequeManual = true,
        decimal valor = ValorDoCheque,
        string observacao = ObservacaoDoCheque,
        string codigoDoBanco = CodigoDoBancoDoCheque,
        string contaCorrente = ContaCorrenteDoCheque,
        string agencia = AgenciaDoCheque,
        string contaContabil = ContaContabilDoCheque,
        Dictionary<string, object>? camposDeUsuario = null)
    {
        return new ContaAReceberCheque
        {
            CodigoDoBanco = codigoDoBanco,
            PaisDoBanco = PaisDoBancoDoCheque,
            ContaCorrente = contaCorrente,
            Agencia = agencia,
            ContaContabil = contaContabil,
            ChequeManual = chequeManual,
            NumeroCheque = NumeroDoCheque,
            Valor = valor,
            DataVencimento = VencimentoDoCheque,
            Observacao = observacao,
            CodigoEndosso = CodigoDeEndossoDoCheque,
            CamposDeUsuario = camposDeUsuario ?? []
        };
    }

    /// <summary>
    /// Note with the default outgoing-invoice type, document 500 and installment 2. The amounts
    /// always come from the constants. A null camposDeUsuario becomes an empty dictionary.
    /// </summary>
    public static ContaReceberNota ObterNota(
        ObjetoDeDocumentoEnum tipoDoDocumento = ObjetoDeDocumentoEnum.NotaFiscalDeSaida,
        int documento = CodigoDoDocumento,
        int parcela = CodigoDaParcela,
        Dictionary<string, object>? camposDeUsuario = null)
    {
        return new ContaReceberNota
        {
            DocumentoId = documento,
            TipoDeDocumentoEnum = tipoDoDocumento,
            ParcelaId = parcela,
            ValorTotal = ValorTotalDaNota,
            ValorPago = ValorPagoDaNota,
            ValorMotantePagamento = ValorDoMontanteDaNota,
            ValorDescontoFc = ValorDoDescontoEmMoedaEstrangeiraDaNota,
            ValorDesconto = ValorDoDescontoDaNota,
            CamposDeUsuario = camposDeUsuario ?? []
        };
    }

    /// <summary>
    /// Turns pairs into a dictionary keyed by field name. With no arguments it returns an empty
    /// dictionary. ToDictionary throws if a name repeats or is null.
    /// </summary>
    public static Dictionary<string, object> ObterCamposDeUsuario(params (string campo, object valor)[] campos)
    {
        return campos.ToDictionary(campo => campo.campo, campo => campo.valor);
    }

    /// <summary>
    /// The eleven flag and code pairs that do not depend on the receivable. They follow the same
    /// relative order they have inside ObterElementosDoCabecalhoDoPagamento.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosFixosDoPagamento()
    {
        return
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
            ("PaymentType", "bopt_None"),
            ("DocObjectCode", "bopot_IncomingPayments")
        ];
    }

    /// <summary>
    /// Full header for a given document-type string. DocDate comes from DataLancamento and TaxDate
    /// from DataDocumento. BPLID is the branch number in invariant text (3 gives "3"). DocRate uses
    /// the decimal overload, so 5.25 gives "5.25". The document type appears at the start and again
    /// after BPLID.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDoCabecalhoDoPagamento(
        ContaReceber conta,
        string tipoDoDocumento)
    {
        return
        [
            (ElementoTipoDoDocumento, tipoDoDocumento),
            ("HandWritten", IndicadorNao),
            ("Printed", IndicadorNao),
            ("DocDate", FormatarData(conta.DataLancamento)),
            ("LocalCurrency", IndicadorNao),
            ("SplitTransaction", IndicadorNao),
            ("ApplyVAT", IndicadorNao),
            ("CurrencyIsLocal", IndicadorNao),
            ("Proforma", IndicadorNao),
            ("IsPayToBank", IndicadorNao),
            ("PaymentPriority", "bopp_Priority_6"),
            ("PaymentType", "bopt_None"),
            ("DocObjectCode", "bopot_IncomingPayments"),
            ("TaxDate", FormatarData(conta.DataDocumento)),
            ("ProjectCode", conta.Projeto),
            ("BPLID", conta.FilialCodigo.ToString(System.Globalization.CultureInfo.InvariantCulture)),
            (ElementoTipoDoDocumentoDuplicado, tipoDoDocumento),
            ("JournalRemarks", conta.ObservacaoDiario),
            ("DocCurrency", conta.Moeda),
            ("DocRate", FormatarValor(conta.TaxaMoeda))
        ];
    }

    /// <summary>
    /// Header for a customer payment. Both document-type entries are removed, so the type string
    /// passed in never reaches the result, and the remaining pairs keep their order.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDoCabecalhoDoPagamentoDeCliente(
        ContaReceber conta)
    {
        return ObterElementosDoCabecalhoDoPagamento(conta, TipoDoDocumentoCliente)
            .Where(elemento =>
                elemento.elemento != ElementoTipoDoDocumento &&
                elemento.elemento != ElementoTipoDoDocumentoDuplicado)
            .ToList();
    }

    /// <summary>
    /// DueDate comes from DataVencimento, not from the posting or document date.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDoParceiro(ContaReceber conta)
    {
        return
        [
            ("DueDate", FormatarData(conta.DataVencimento)),
            ("CardCode", conta.ParceiroCodigo),
            ("CardName", conta.ParceiroNome)
        ];
    }

    /// <summary>
    /// Cash account pair followed by CashSum. The amount uses the decimal overload, so 80.25 gives
    /// "80.25".
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDoDinheiro(
        string? contaDoDinheiro,
        decimal valorDoDinheiro)
    {
        return
        [
            ObterElementoDaContaDoDinheiro(contaDoDinheiro),
            ("CashSum", FormatarValor(valorDoDinheiro))
        ];
    }

    /// <summary>
    /// The ! operator only suppresses the nullable warning. A null account still produces a pair
    /// whose value is null.
    /// </summary>
    public static (string elemento, string valor) ObterElementoDaContaDoDinheiro(string? contaDoDinheiro)
    {
        return ("CashAccount", contaDoDinheiro!);
    }

    /// <summary>
    /// Reads ContaContabilCheque, which ObterContaReceber always sets to ContaContabilDoCheque.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDaContaDoCheque(ContaReceber conta)
    {
        return
        [
            ("CheckAccount", conta.ContaContabilCheque!)
        ];
    }

    /// <summary>
    /// TransferSum goes through double, so trailing zeros of the decimal scale are lost. 150.50m
    /// becomes "150.5", where the decimal overload would give "150.50". As in the cash pair, ! does
    /// not stop a null reference from reaching the list.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDaTransferencia(
        ContaAReceberTransferencia transferencia)
    {
        return
        [
            ("TransferAccount", transferencia.ContaContabil),
            ("TransferSum", FormatarValor(Convert.ToDouble(transferencia.ValorTotal))),
            ("TransferDate", FormatarData(transferencia.DataTransferencia)),
            ("TransferReference", transferencia.Referencia!)
        ];
    }

    /// <summary>
    /// The amount is a separate argument rather than conta.ValorPago, so a test can supply a
    /// different total. SumPaid and GrossAmount both receive it; 150.75 gives "150.75" for each.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDaContaDoPagamento(
        ContaReceber conta,
        decimal valorPago)
    {
        return
        [
            ("AccountCode", conta.ContaContabil),
            ("SumPaid", FormatarValor(valorPago)),
            ("GrossAmount", FormatarValor(valorPago))
        ];
    }

    /// <summary>
    /// Thirteen pairs from the card. The integer ids and counts use invariant text. CreditSum and
    /// AdditionalPaymentSum come from the rounded constants, not from the card, so a card built
    /// with other amounts still yields "100.46" and "33.33". SplitPayments is IndicadorSim only
    /// when GerarComprovantes is true.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDoCartao(
        ContaReceberCartao cartao,
        string tipoDoCartao)
    {
        return
        [
            ("CreditAcct", cartao.CreditAcct),
            ("CreditType", tipoDoCartao),
            ("CreditCard", cartao.CartaoId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
            ("VoucherNum", cartao.Comprovante),
            ("PaymentMethodCode", cartao.MeioDePagamentoId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
            ("CardValidUntil", FormatarData(cartao.ValidadeCartao)),
            ("CreditCardNumber", cartao.NumeroDoCartao),
            ("NumOfPayments", cartao.Parcelas.ToString(System.Globalization.CultureInfo.InvariantCulture)),
            ("FirstPaymentDue", FormatarData(cartao.VecimentoParcela1)),
            ("ConfirmationNum", cartao.NumeroNsu),
            ("CreditSum", FormatarValor(ValorRecebidoNoCartaoArredondado)),
            ("AdditionalPaymentSum", FormatarValor(ValorDasDemaisParcelasDoCartaoArredondado)),
            ("SplitPayments", cartao.GerarComprovantes ? IndicadorSim : IndicadorNao)
        ];
    }

    /// <summary>
    /// The four card pairs that do not depend on optional card data: account, capture type, card id
    /// and split flag.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosSempreEnviadosDoCartao(
        ContaReceberCartao cartao,
        string tipoDoCartao)
    {
        return
        [
            ("CreditAcct", cartao.CreditAcct),
            ("CreditType", tipoDoCartao),
            ("CreditCard", cartao.CartaoId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
            ("SplitPayments", cartao.GerarComprovantes ? IndicadorSim : IndicadorNao)
        ];
    }

    /// <summary>
    /// Eight bank and amount pairs, then any pairs passed in, then the cheque number and
    /// endorsement code. The optional pairs therefore land between CheckSum and CheckNumber, for
    /// example ObterElementoDoChequeManual or nothing. CheckSum goes through double, so 200.50m
    /// becomes "200.5".
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDoCheque(
        ContaAReceberCheque cheque,
        params (string elemento, string valor)[] indicadorDeChequeManual)
    {
        return
        [
            .. new List<(string elemento, string valor)>
            {
                ("BankCode", cheque.CodigoDoBanco),
                ("AccounttNum", cheque.ContaCorrente),
                ("CountryCode", cheque.PaisDoBanco),
                ("Branch", cheque.Agencia),
                ("DueDate", FormatarData(cheque.DataVencimento)),
                ("Details", cheque.Observacao),
                ("CheckAccount", cheque.ContaContabil),
                ("CheckSum", FormatarValor(Convert.ToDouble(cheque.Valor)))
            },
            .. indicadorDeChequeManual,
            .. new List<(string elemento, string valor)>
            {
                ("CheckNumber", cheque.NumeroCheque.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                ("Trnsfrable", cheque.CodigoEndosso)
            }
        ];
    }

    /// <summary>
    /// The pair that marks a cheque as manual. It is passed to ObterElementosDoCheque when the
    /// expected list must contain it.
    /// </summary>
    public static (string elemento, string valor) ObterElementoDoChequeManual()
    {
        return ("ManualCheck", IndicadorSim);
    }

    /// <summary>
    /// DocEntry and InvoiceType come first, then any optional pairs such as
    /// ObterElementoDaParcelaDaNota, then DocLine and the amounts. DocLine and the optional
    /// InstallmentId both take ParcelaId. SumApplied takes ValorTotal and AppliedFC takes
    /// ValorMotantePagamento. All amounts use the decimal overload and keep their scale, so 300.50m
    /// gives "300.50" and 10.50m gives "10.50".
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDaNota(
        ContaReceberNota nota,
        string tipoDaNota,
        params (string elemento, string valor)[] parcelaDaNota)
    {
        return
        [
            .. new List<(string elemento, string valor)>
            {
                ("DocEntry", nota.DocumentoId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                ("InvoiceType", tipoDaNota)
            },
            .. parcelaDaNota,
            .. new List<(string elemento, string valor)>
            {
                ("DocLine", nota.ParcelaId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                ("SumApplied", FormatarValor(nota.ValorTotal)),
                ("PaidSum", FormatarValor(nota.ValorPago)),
                ("AppliedFC", FormatarValor(nota.ValorMotantePagamento)),
                ("TotalDiscountFC", FormatarValor(nota.ValorDescontoFc)),
                ("TotalDiscount", FormatarValor(nota.ValorDesconto))
            }
        ];
    }

    /// <summary>
    /// Installment pair built from ParcelaId. It is meant to be spread into ObterElementosDaNota.
    /// </summary>
    public static (string elemento, string valor) ObterElementoDaParcelaDaNota(ContaReceberNota nota)
    {
        return ("InstallmentId", nota.ParcelaId.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The two note pairs that do not depend on the note's amounts: invoice type and DocLine from
    /// ParcelaId.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosSempreEnviadosDaNota(
        ContaReceberNota nota,
        string tipoDaNota)
    {
        return
        [
            ("InvoiceType", tipoDaNota),
            ("DocLine", nota.ParcelaId.ToString(System.Globalization.CultureInfo.InvariantCulture))
        ];
    }

    /// <summary>
    /// Maps the five cost centres, in order, to DistributionRule through DistributionRule5.
    /// </summary>
    public static List<(string elemento, string valor)> ObterElementosDosCentrosDeCusto(ContaReceber conta)
    {
        return
        [
            ("DistributionRule", conta.CentroDeCusto),
            ("DistributionRule2", conta.CentroDeCusto2),
            ("DistributionRule3", conta.CentroDeCusto3),
            ("DistributionRule4", conta.CentroDeCusto4),
            ("DistributionRule5", conta.CentroDeCusto5)
        ];
    }

    /// <summary>
    /// Four cheques, each differing from the default cheque only in bank code, current account,
    /// branch or accounting account.
    /// </summary>
    public static TheoryData<ContaAReceberCheque> ObterChequesDoBancoComUmaChaveDiferente()
    {
        var dados = new TheoryData<ContaAReceberCheque>();

        dados.Add(ObterCheque(codigoDoBanco: OutroCodigoDoBancoDoCheque));
        dados.Add(ObterCheque(contaCorrente: OutraContaCorrenteDoCheque));
        dados.Add(ObterCheque(agencia: OutraAgenciaDoCheque));
        dados.Add(ObterCheque(contaContabil: OutraContaContabilDoCheque));

        return dados;
    }

    /// <summary>
    /// Two cards: one with another line and the default voucher, and one with the first line and
    /// another voucher. Each changes one of the two fields while the other keeps its default.
    /// </summary>
    public static TheoryData<ContaReceberCartao> ObterCartoesDoBancoComUmaChaveDiferente()
    {
        var dados = new TheoryData<ContaReceberCartao>();

        dados.Add(ObterCartao(OutraLinhaDoCartao, comprovante: ComprovanteDoCartao));
        dados.Add(ObterCartao(PrimeiraLinhaDoCartao, comprovante: OutroComprovanteDoCartao));

        return dados;
    }

    /// <summary>
    /// Two notes: one with another document number and one with another installment. Each keeps the
    /// other key at its default.
    /// </summary>
    public static TheoryData<ContaReceberNota> ObterNotasDoBancoComUmaChaveDiferente()
    {
        var dados = new TheoryData<ContaReceberNota>();

        dados.Add(ObterNota(documento: OutroCodigoDoDocumento));
        dados.Add(ObterNota(parcela: OutroCodigoDaParcela));

        return dados;
    }

    /// <summary>
    /// Three cases with no cheques: a null receivable, a receivable whose Cheques is null, and one
    /// whose Cheques is the empty list that ObterContaReceber substitutes for null.
    /// </summary>
    public static TheoryData<ContaReceber?> ObterContasSemCheques()
    {
        var dados = new TheoryData<ContaReceber?>();
        dados.Add(null);
        dados.Add(ObterContaReceberComChequesNulos());
        dados.Add(ObterContaReceber(valorPago: ValorPago));

        return dados;
    }

    /// <summary>
    /// Null is assigned after construction because the builder replaces a null cheque argument with
    /// an empty list.
    /// </summary>
    public static ContaReceber ObterContaReceberComChequesNulos()
    {
        var conta = ObterContaReceber(valorPago: ValorPago);
        conta.Cheques = null;
        return conta;
    }

    /// <summary>
    /// The invariant culture keeps the Gregorian calendar and ASCII digits whatever the thread
    /// culture is.
    /// </summary>
    public static string FormatarData(DateTime data)
    {
        return data.ToString(FormatoDeDataDoSap, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Decimal text keeps the value's scale, so 150.50m gives "150.50". The invariant culture
    /// forces a period as the separator, where a culture such as pt-BR would write a comma.
    /// </summary>
    public static string FormatarValor(decimal valor)
    {
        return valor.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Double text drops trailing zeros, so 150.5 gives "150.5". Callers that convert a decimal
    /// first get this shorter form.
    /// </summary>
    public static string FormatarValor(double valor)
    {
        return valor.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
