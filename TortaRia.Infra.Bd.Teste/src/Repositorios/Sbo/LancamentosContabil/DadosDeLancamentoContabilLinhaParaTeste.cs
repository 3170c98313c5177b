/*
 * Builds accounting-entry line objects and dictionary forms of them for the repository tests in
 * this namespace. Three base builders each return a new debit, credit or third line of transaction
 * 9001. The other line builders call one of them and overwrite a few fields; this does not affect
 * later calls, because every call constructs a new object. Each line can also be returned as a
 * dictionary, keyed either by LancamentoContabilLinha property names or, through ObterColunas, by
 * column names, so expected objects and faked rows come from the same values. Transaction ids,
 * dates and Ref1 come from DadosDeLancamentoContabilParaTeste.
 */
using MeldeVel.Dominio.Sbo.LancamentosContabil;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

public static class DadosDeLancamentoContabilLinhaParaTeste
{
    /// <summary>
    /// The bank account and the counterpart account point at each other. The debit line books
    /// ContaContabilDoBanco with ContaContabilDeContrapartida as its ContaContrapartida, and the
    /// credit and third lines do the reverse. ContaContabilSemMovimento is given to no line built
    /// in this class.
    /// </summary>
    public const string ContaContabilDoBanco = "1.1.01.001";
    public const string ContaContabilDeContrapartida = "2.1.01.001";
    public const string ContaContabilSemMovimento = "9.9.99.999";

    public const int LinhaDoDebito = 0;
    public const int LinhaDoCredito = 1;
    public const int TerceiraLinha = 2;
    public const int LinhaInexistente = 99;

    /// <summary>
    /// The debit line carries CodigoDoExtratoNaoConciliado (0) and ItemDeFluxoDeCaixaDoDebito (5).
    /// The credit and third lines carry CodigoDoExtratoConciliado (88) and
    /// ItemDeFluxoDeCaixaNaoInformado (0).
    /// </summary>
    public const int CodigoDoExtratoConciliado = 88;
    public const int CodigoDoExtratoNaoConciliado = 0;
    public const int ItemDeFluxoDeCaixaDoDebito = 5;
    public const int ItemDeFluxoDeCaixaNaoInformado = 0;

    /// <summary>
    /// The debit line holds these values as they are. The credit and third lines append "-C" to the
    /// billing text, so they carry "COB-9001-C". The tax type 3 appears only on the debit line, and
    /// only the debit and third lines use MoedaEstrangeira.
    /// </summary>
    public const string InformacaoDeCobrancaDaLinhaDeDebito = "COB-9001";
    public const int TipoDeImpostoDaLinhaDeDebito = 3;
    public const string MoedaEstrangeira = "USD";

    /// <summary>
    /// The first two values and ProjetoDoLancamento equal the private constants of
    /// DadosDeLancamentoContabilParaTeste (30, 30 and "PRJ01"), so each line repeats its header's
    /// values. TipoDeLinhaPadrao (0) fills LinhaOrigem and TipoLinha on every line, and also
    /// TipoImposto on the credit and third lines.
    /// </summary>
    private const int TipoObjetoDoLancamentoContabil = 30;
    private const int TipoDeDocumentoDoLancamentoContabil = 30;
    private const int TipoDeLinhaPadrao = 0;
    private const int FilialPadrao = 1;
    private const string NaturezaDebito = "D";
    private const string NaturezaCredito = "C";
    private const string LinhaNaoFechada = "N";
    private const string ParceiroDoLancamento = "F0001";
    private const string CentroDeCustoPrincipal = "CC01";
    private const string ProjetoDoLancamento = "PRJ01";

    /// <summary>
    /// Debit side of transaction 9001. It puts 1500.75 on the bank account, with an equal open
    /// debit balance and no credit, and adds a foreign part of USD 300.15 as both amount and
    /// balance. Every optional field is filled. The recordset dictionary,
    /// ObterColunasDaLinhaDeDebito and five of the derived line builders start from this object.
    /// </summary>
    public static LancamentoContabilLinha ObterLinhaDeDebitoDoLancamentoLiquidado()
    {
        return new LancamentoContabilLinha
        {
            TransacaoId = DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            LinhaId = LinhaDoDebito,
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 501,
            ContaContabil = ContaContabilDoBanco,
            ValorDebito = 1500.75m,
            ValorCredito = 0m,
            SaldoDebito = 1500.75m,
            SaldoCredito = 0m,
            DataLancamento = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            DataVencimento = new DateTime(2026, 3, 20),
            DataReferencia = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            Referencia = "REF9001",
            Historico = "Credito de boleto liquidado",
            Projeto = ProjetoDoLancamento,
            FilialId = FilialPadrao,
            CentroDeCusto = CentroDeCustoPrincipal,
            CentroDeCusto2 = "CC02",
            CentroDeCusto3 = "CC03",
            CentroDeCusto4 = "CC04",
            CentroDeCusto5 = "CC05",
            ExtratoCodigo = CodigoDoExtratoNaoConciliado,
            ParceiroCodigo = ParceiroDoLancamento,
            Natureza = NaturezaDebito,
            ContaContrapartida = ContaContabilDeContrapartida,
            LinhaOrigem = TipoDeLinhaPadrao,
            Fechado = LinhaNaoFechada,
            TipoLinha = TipoDeLinhaPadrao,
            Referencia1 = DadosDeLancamentoContabilParaTeste.DocumentoDeReferenciaDoLancamentoLiquidado,
            Referencia2 = $"REF2-{DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado}",
            Referencia3 = $"REF3-{DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado}",
            InformacaoCobranca = InformacaoDeCobrancaDaLinhaDeDebito,
            TipoImposto = TipoDeImpostoDaLinhaDeDebito,
            Moeda = MoedaEstrangeira,
            ValorDebitoEstrangeiro = 300.15m,
            SaldoEstrangeiro = 300.15m,
            ValorCreditoEstrangeiro = 0m,
            ItemDeFormularioPadrao = ItemDeFluxoDeCaixaDoDebito
        };
    }

    /// <summary>
    /// Credit side of transaction 9001 and the mirror of the debit line: 1500.75 credited to the
    /// counterpart account, so debits and credits both total 1500.75. It also differs in
    /// ExtratoCodigo (88), Historico and the "-C" billing text. Its Moeda is string.Empty, and its
    /// tax type, foreign amounts and ItemDeFormularioPadrao are all 0.
    /// </summary>
    public static LancamentoContabilLinha ObterLinhaDeCreditoDoLancamentoLiquidado()
    {
        return new LancamentoContabilLinha
        {
            TransacaoId = DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            LinhaId = LinhaDoCredito,
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 501,
            ContaContabil = ContaContabilDeContrapartida,
            ValorDebito = 0m,
            ValorCredito = 1500.75m,
            SaldoDebito = 0m,
            SaldoCredito = 1500.75m,
            DataLancamento = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            DataVencimento = new DateTime(2026, 3, 20),
            DataReferencia = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            Referencia = "REF9001",
            Historico = "Debito de boleto liquidado",
            Projeto = ProjetoDoLancamento,
            FilialId = FilialPadrao,
            CentroDeCusto = CentroDeCustoPrincipal,
            CentroDeCusto2 = "CC02",
            CentroDeCusto3 = "CC03",
            CentroDeCusto4 = "CC04",
            CentroDeCusto5 = "CC05",
            ExtratoCodigo = CodigoDoExtratoConciliado,
            ParceiroCodigo = ParceiroDoLancamento,
            Natureza = NaturezaCredito,
            ContaContrapartida = ContaContabilDoBanco,
            LinhaOrigem = TipoDeLinhaPadrao,
            Fechado = LinhaNaoFechada,
            TipoLinha = TipoDeLinhaPadrao,
            Referencia1 = DadosDeLancamentoContabilParaTeste.DocumentoDeReferenciaDoLancamentoLiquidado,
            Referencia2 = $"REF2-{DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado}",
            Referencia3 = $"REF3-{DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado}",
            InformacaoCobranca = $"{InformacaoDeCobrancaDaLinhaDeDebito}-C",
            TipoImposto = TipoDeLinhaPadrao,
            Moeda = string.Empty,
            ValorDebitoEstrangeiro = 0m,
            SaldoEstrangeiro = 0m,
            ValorCreditoEstrangeiro = 0m,
            ItemDeFormularioPadrao = ItemDeFluxoDeCaixaNaoInformado
        };
    }

    /// <summary>
    /// Third line of transaction 9001 with LinhaId 2: a 2.50 credit to the counterpart account and
    /// 0.50 in foreign credit under USD, while the foreign debit and balance are 0. Together with
    /// the debit and credit lines, credits total 1500.75 + 2.50 = 1503.25 against 1500.75 of
    /// debits.
    /// </summary>
    public static LancamentoContabilLinha ObterTerceiraLinhaDoLancamentoLiquidado()
    {
        return new LancamentoContabilLinha
        {
            TransacaoId = DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            LinhaId = TerceiraLinha,
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 501,
            ContaContabil = ContaContabilDeContrapartida,
            ValorDebito = 0m,
            ValorCredito = 2.50m,
            SaldoDebito = 0m,
            SaldoCredito = 2.50m,
            DataLancamento = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            DataVencimento = new DateTime(2026, 3, 20),
            DataReferencia = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            Referencia = "REF9001",
            Historico = "Tarifa do boleto liquidado",
            Projeto = ProjetoDoLancamento,
            FilialId = FilialPadrao,
            CentroDeCusto = CentroDeCustoPrincipal,
            CentroDeCusto2 = "CC02",
            CentroDeCusto3 = "CC03",
            CentroDeCusto4 = "CC04",
            CentroDeCusto5 = "CC05",
            ExtratoCodigo = CodigoDoExtratoConciliado,
            ParceiroCodigo = ParceiroDoLancamento,
            Natureza = NaturezaCredito,
            ContaContrapartida = ContaContabilDoBanco,
            LinhaOrigem = TipoDeLinhaPadrao,
            Fechado = LinhaNaoFechada,
            TipoLinha = TipoDeLinhaPadrao,
            Referencia1 = DadosDeLancamentoContabilParaTeste.DocumentoDeReferenciaDoLancamentoLiquidado,
            Referencia2 = $"REF2-{DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado}",
            Referencia3 = $"REF3-{DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoLiquidado}",
            InformacaoCobranca = $"{InformacaoDeCobrancaDaLinhaDeDebito}-C",
            TipoImposto = TipoDeLinhaPadrao,
            Moeda = MoedaEstrangeira,
            ValorDebitoEstrangeiro = 0m,
            SaldoEstrangeiro = 0m,
            ValorCreditoEstrangeiro = 0.50m,
            ItemDeFormularioPadrao = ItemDeFluxoDeCaixaNaoInformado
        };
    }

    /// <summary>
    /// Takes the credit line and gives it LinhaId 0 and the debit line's ItemDeFormularioPadrao
    /// (5). Beside the debit line, transaction 9001 then has two lines sharing LinhaId 0 but with
    /// different accounts and sides.
    /// </summary>
    public static LancamentoContabilLinha ObterSegundaLinhaSemIdentificacaoDeLinha()
    {
        var linha = ObterLinhaDeCreditoDoLancamentoLiquidado();
        linha.LinhaId = LinhaDoDebito;
        linha.ItemDeFormularioPadrao = ItemDeFluxoDeCaixaDoDebito;
        return linha;
    }

    /// <summary>
    /// Moves the debit line to transaction 9002 and its reference date, with Ref1 "NF-1002" and
    /// 320.10 as debit and open debit balance, which matches the Total of ObterLancamentoEstornado.
    /// Fields not reassigned keep the debit line's values, including the foreign-currency ones.
    /// </summary>
    public static LancamentoContabilLinha ObterLinhaDoLancamentoEstornado()
    {
        var linha = ObterLinhaDeDebitoDoLancamentoLiquidado();
        linha.TransacaoId = DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoEstornado;
        linha.DataLancamento = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoEstornado;
        linha.DataReferencia = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoEstornado;
        linha.Referencia1 = "NF-1002";
        linha.ValorDebito = 320.10m;
        linha.SaldoDebito = 320.10m;
        return linha;
    }

    /// <summary>
    /// Same starting point as the previous builder, but under transaction 9003. The 320.10 moves to
    /// ValorCredito, while ValorDebito and SaldoDebito become 0. Every field not reassigned here
    /// keeps the debit line's value.
    /// </summary>
    public static LancamentoContabilLinha ObterLinhaDoLancamentoDeEstorno()
    {
        var linha = ObterLinhaDeDebitoDoLancamentoLiquidado();
        linha.TransacaoId = DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoDeEstorno;
        linha.DataLancamento = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoEstornado;
        linha.DataReferencia = DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoEstornado;
        linha.Referencia1 = "NF-1002";
        linha.ValorCredito = 320.10m;
        linha.ValorDebito = 0m;
        linha.SaldoDebito = 0m;
        return linha;
    }

    /// <summary>
    /// Debit line under transaction 9004 and DataDeReferenciaForaDoPeriodo, with 12.90 as debit and
    /// open balance. This matches the Total of ObterLancamentoForaDoPeriodo.
    /// </summary>
    public static LancamentoContabilLinha ObterLinhaForaDoPeriodo()
    {
        var linha = ObterLinhaDeDebitoDoLancamentoLiquidado();
        linha.TransacaoId = DadosDeLancamentoContabilParaTeste.TransacaoDoLancamentoForaDoPeriodo;
        linha.DataLancamento = DadosDeLancamentoContabilParaTeste.DataDeReferenciaForaDoPeriodo;
        linha.DataReferencia = DadosDeLancamentoContabilParaTeste.DataDeReferenciaForaDoPeriodo;
        linha.Referencia1 = "NF-1004";
        linha.ValorDebito = 12.90m;
        linha.SaldoDebito = 12.90m;
        return linha;
    }

    /// <summary>
    /// Resets exactly the seven properties that ObterCamposDoRecordsetDaLinhaDeDebito leaves out to
    /// null or 0. The result holds only values that the recordset dictionary also holds.
    /// </summary>
    public static LancamentoContabilLinha ObterLinhaDeDebitoComoDevolvidaPelaDiApi()
    {
        var linha = ObterLinhaDeDebitoDoLancamentoLiquidado();
        linha.InformacaoCobranca = null;
        linha.TipoImposto = 0;
        linha.Moeda = null;
        linha.ValorDebitoEstrangeiro = 0m;
        linha.SaldoEstrangeiro = 0m;
        linha.ValorCreditoEstrangeiro = 0m;
        linha.ItemDeFormularioPadrao = 0;
        return linha;
    }

    /// <summary>
    /// Dictionary with 32 keys named after LancamentoContabilLinha properties, filled from a new
    /// debit line. It omits InformacaoCobranca, TipoImposto, Moeda, the three foreign amounts and
    /// ItemDeFormularioPadrao.
    /// </summary>
    public static Dictionary<string, object?> ObterCamposDoRecordsetDaLinhaDeDebito()
    {
        var linha = ObterLinhaDeDebitoDoLancamentoLiquidado();

        return new Dictionary<string, object?>
        {
            ["TransacaoId"] = linha.TransacaoId,
            ["TipoObjeto"] = linha.TipoObjeto,
            ["LinhaId"] = linha.LinhaId,
            ["TipoDocumento"] = linha.TipoDocumento,
            ["DocumentoId"] = linha.DocumentoId,
            ["ContaContabil"] = linha.ContaContabil,
            ["ValorDebito"] = linha.ValorDebito,
            ["ValorCredito"] = linha.ValorCredito,
            ["SaldoDebito"] = linha.SaldoDebito,
            ["SaldoCredito"] = linha.SaldoCredito,
            ["DataLancamento"] = linha.DataLancamento,
            ["DataVencimento"] = linha.DataVencimento,
            ["DataReferencia"] = linha.DataReferencia,
            ["Referencia"] = linha.Referencia,
            ["Historico"] = linha.Historico,
            ["Projeto"] = linha.Projeto,
            ["FilialId"] = linha.FilialId,
            ["CentroDeCusto"] = linha.CentroDeCusto,
            ["CentroDeCusto2"] = linha.CentroDeCusto2,
            ["CentroDeCusto3"] = linha.CentroDeCusto3,
            ["CentroDeCusto4"] = linha.CentroDeCusto4,
            ["CentroDeCusto5"] = linha.CentroDeCusto5,
            ["ExtratoCodigo"] = linha.ExtratoCodigo,
            ["ParceiroCodigo"] = linha.ParceiroCodigo,
            ["Natureza"] = linha.Natureza,
            ["ContaContrapartida"] = linha.ContaContrapartida,
            ["LinhaOrigem"] = linha.LinhaOrigem,
            ["Fechado"] = linha.Fechado,
            ["TipoLinha"] = linha.TipoLinha,
            ["Referencia1"] = linha.Referencia1,
            ["Referencia2"] = linha.Referencia2,
            ["Referencia3"] = linha.Referencia3
        };
    }

    public static Dictionary<string, object?> ObterCamposDoRecordsetDaLinhaDeCredito()
    {
        // Starts from the debit dictionary and overwrites the ten keys whose values differ between
        // the two lines. Every other key already holds the same value on both lines (transaction,
        // dates, references, cost centers, partner), so the result matches the credit line key for
        // key.
        var campos = ObterCamposDoRecordsetDaLinhaDeDebito();
        var linha = ObterLinhaDeCreditoDoLancamentoLiquidado();

        campos["LinhaId"] = linha.LinhaId;
        campos["ContaContabil"] = linha.ContaContabil;
        campos["ValorDebito"] = linha.ValorDebito;
        campos["ValorCredito"] = linha.ValorCredito;
        campos["SaldoDebito"] = linha.SaldoDebito;
        campos["SaldoCredito"] = linha.SaldoCredito;
        campos["Historico"] = linha.Historico;
        campos["ExtratoCodigo"] = linha.ExtratoCodigo;
        campos["Natureza"] = linha.Natureza;
        campos["ContaContrapartida"] = linha.ContaContrapartida;

        return campos;
    }

    /// <summary>
    /// Each column-keyed wrapper builds a new line and passes it to ObterColunas, so changing a
    /// returned dictionary never touches another call's result.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDaLinhaDeDebito()
    {
        return ObterColunas(ObterLinhaDeDebitoDoLancamentoLiquidado());
    }

    public static Dictionary<string, object?> ObterColunasDaLinhaDeCredito()
    {
        return ObterColunas(ObterLinhaDeCreditoDoLancamentoLiquidado());
    }

    public static Dictionary<string, object?> ObterColunasDaLinhaDoLancamentoEstornado()
    {
        return ObterColunas(ObterLinhaDoLancamentoEstornado());
    }

    public static Dictionary<string, object?> ObterColunasDaLinhaDoLancamentoDeEstorno()
    {
        return ObterColunas(ObterLinhaDoLancamentoDeEstorno());
    }

    public static Dictionary<string, object?> ObterColunasDaLinhaForaDoPeriodo()
    {
        return ObterColunas(ObterLinhaForaDoPeriodo());
    }

    /// <summary>
    /// Maps a line to 38 column-keyed values: the 32 recordset fields under column names, plus the
    /// two U_ columns for the billing text and tax type and the four foreign-currency columns.
    /// ItemDeFormularioPadrao has no column, and TaxDate takes DataLancamento, whereas the header
    /// mapping puts DataDocumento there.
    /// </summary>
    private static Dictionary<string, object?> ObterColunas(LancamentoContabilLinha linha)
    {
        return new Dictionary<string, object?>
        {
            ["TransId"] = linha.TransacaoId,
            ["ObjType"] = linha.TipoObjeto,
            ["Line_ID"] = linha.LinhaId,
            ["TransType"] = linha.TipoDocumento,
            ["CreatedBy"] = linha.DocumentoId,
            ["Account"] = linha.ContaContabil,
            ["Debit"] = linha.ValorDebito,
            ["Credit"] = linha.ValorCredito,
            ["BalDueDeb"] = linha.SaldoDebito,
            ["BalDueCred"] = linha.SaldoCredito,
            ["TaxDate"] = linha.DataLancamento,
            ["DueDate"] = linha.DataVencimento,
            ["RefDate"] = linha.DataReferencia,
            ["BaseRef"] = linha.Referencia,
            ["LineMemo"] = linha.Historico,
            ["Project"] = linha.Projeto,
            ["BPLId"] = linha.FilialId,
            ["ProfitCode"] = linha.CentroDeCusto,
            ["OcrCode2"] = linha.CentroDeCusto2,
            ["OcrCode3"] = linha.CentroDeCusto3,
            ["OcrCode4"] = linha.CentroDeCusto4,
            ["OcrCode5"] = linha.CentroDeCusto5,
            ["ExtrMatch"] = linha.ExtratoCodigo,
            ["ShortName"] = linha.ParceiroCodigo,
            ["DebCred"] = linha.Natureza,
            ["ContraAct"] = linha.ContaContrapartida,
            ["SourceLine"] = linha.LinhaOrigem,
            ["Closed"] = linha.Fechado,
            ["LineType"] = linha.TipoLinha,
            ["Ref1"] = linha.Referencia1,
            ["Ref2"] = linha.Referencia2,
            ["Ref3Line"] = linha.Referencia3,
            ["U_InformacaoCobranca"] = linha.InformacaoCobranca,
            ["U_IB_TipoImposto"] = linha.TipoImposto,
            ["FCCurrency"] = linha.Moeda,
            ["FCDebit"] = linha.ValorDebitoEstrangeiro,
            ["BalFcDeb"] = linha.SaldoEstrangeiro,
            ["FCCredit"] = linha.ValorCreditoEstrangeiro
        };
    }
}
