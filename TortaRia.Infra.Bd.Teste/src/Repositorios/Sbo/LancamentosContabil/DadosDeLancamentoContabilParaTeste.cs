/*
 * Builds accounting-entry header objects for four transactions, 9001 to 9004, each with its own
 * number, batch, document id, invoice and total. Entry 9003 points to 9002 through
 * TransacaoEstorno and repeats its Ref1, dates and total. Each variant starts from a new 9001
 * entry and changes one aspect: the lines added from DadosDeLancamentoContabilLinhaParaTeste, Ref1
 * and transaction code, Historico length, attachment, or the fields absent from the recordset
 * dictionary. Entries also come as dictionaries keyed by property names or, through ObterColunas,
 * by column names.
 */
using MeldeVel.Dominio.Sbo.LancamentosContabil;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

public static class DadosDeLancamentoContabilParaTeste
{
    /// <summary>
    /// Transaction ids of the four built entries. TransacaoInexistente (-1) belongs to none of
    /// them.
    /// </summary>
    public const int TransacaoDoLancamentoLiquidado = 9001;
    public const int TransacaoDoLancamentoEstornado = 9002;
    public const int TransacaoDoLancamentoDeEstorno = 9003;
    public const int TransacaoDoLancamentoForaDoPeriodo = 9004;
    public const int TransacaoInexistente = -1;

    /// <summary>
    /// Only ObterLancamentoComAnexo assigns this to AnexoId; no other builder assigns AnexoId.
    /// </summary>
    public const int AnexoDoLancamentoLiquidado = 42;

    /// <summary>
    /// ObterLancamentoComHistoricoLongo fills Historico with 300 'H' characters. That is 46 more
    /// than the 254 limit and 250 more than the 50 limit.
    /// </summary>
    public const int TamanhoDoHistoricoLongo = 300;
    public const int TamanhoMaximoDoHistoricoNoSap10 = 254;
    public const int TamanhoMaximoDoHistoricoAntesDoSap10 = 50;
    public const char CaractereDeEnchimentoDoHistorico = 'H';

    /// <summary>
    /// Shared values of entry 9001. Its lines reuse DocumentoDeReferenciaDoLancamentoLiquidado as
    /// Referencia1. DocumentoDeReferenciaSemCorrespondencia matches the Ref1 of no entry or line
    /// built in either class.
    /// </summary>
    public const string MoedaNacional = "BRL";
    public const string NumeroDaFaturaDoLancamentoLiquidado = "FAT-1001";
    public const string DocumentoDeReferenciaDoLancamentoLiquidado = "NF-1001";
    public const string DocumentoDeReferenciaSemCorrespondencia = "NF-0000";
    public const string HistoricoDoLancamentoLiquidado = "Liquidacao de boleto de cobranca";

    /// <summary>
    /// Values that every built entry uses. The first two and the project equal the private
    /// constants in DadosDeLancamentoContabilLinhaParaTeste, and ReferenciaDoLancamentoLiquidado
    /// equals the Referencia that all its lines carry.
    /// </summary>
    private const int TipoObjetoDoLancamentoContabil = 30;
    private const int TipoDeDocumentoDoLancamentoContabil = 30;
    private const string StatusEmAberto = "O";
    private const string OrigemInterna = "I";
    private const string ProjetoDoLancamento = "PRJ01";
    private const string CodigoDaTransacaoContabil = "TC01";
    private const string ReferenciaDoLancamentoLiquidado = "REF9001";

    /// <summary>
    /// The dates are static readonly because DateTime cannot be a const. Entries 9002 and 9003
    /// share the second date, and the third date fills all four dates of entry 9004.
    /// </summary>
    public static readonly DateTime DataDeReferenciaDoLancamentoLiquidado = new(2026, 3, 10);
    public static readonly DateTime DataDeReferenciaDoLancamentoEstornado = new(2026, 3, 12);
    public static readonly DateTime DataDeReferenciaForaDoPeriodo = new(2026, 6, 30);

    /// <summary>
    /// Base entry 9001, which every variant below starts from. Its Total of 1500.75 equals the sum
    /// of its debit line and of its credit line. It has TransacaoEstorno 0, an invoice number and a
    /// TaxaMoeda of 1, and its DataDocumento and DataVencimento differ from its reference date.
    /// </summary>
    public static LancamentoContabil ObterLancamentoLiquidado()
    {
        return new LancamentoContabil
        {
            TransacaoId = TransacaoDoLancamentoLiquidado,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            Numero = 1001,
            DataLancamento = DataDeReferenciaDoLancamentoLiquidado,
            DataReferencia = DataDeReferenciaDoLancamentoLiquidado,
            DataDocumento = new DateTime(2026, 3, 11),
            DataVencimento = new DateTime(2026, 3, 20),
            Referencia = ReferenciaDoLancamentoLiquidado,
            Ref1Lancamento = DocumentoDeReferenciaDoLancamentoLiquidado,
            Historico = HistoricoDoLancamentoLiquidado,
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 501,
            Total = 1500.75m,
            Projeto = ProjetoDoLancamento,
            MoedaCodigo = MoedaNacional,
            Status = StatusEmAberto,
            DataSource = OrigemInterna,
            NumeroLote = 77,
            TransacaoEstorno = 0,
            CodigoTransacao = CodigoDaTransacaoContabil,
            NumeroDaFatura = NumeroDaFaturaDoLancamentoLiquidado,
            TaxaMoeda = 1m
        };
    }

    /// <summary>
    /// Entry 9002 with a Total of 320.10 and Ref1 "NF-1002", equal to the amount and Referencia1 of
    /// ObterLinhaDoLancamentoEstornado. Its own TransacaoEstorno is 0.
    /// </summary>
    public static LancamentoContabil ObterLancamentoEstornado()
    {
        return new LancamentoContabil
        {
            TransacaoId = TransacaoDoLancamentoEstornado,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            Numero = 1002,
            DataLancamento = DataDeReferenciaDoLancamentoEstornado,
            DataReferencia = DataDeReferenciaDoLancamentoEstornado,
            DataDocumento = new DateTime(2026, 3, 12),
            DataVencimento = new DateTime(2026, 3, 22),
            Referencia = "REF9002",
            Ref1Lancamento = "NF-1002",
            Historico = "Baixa de conta a pagar",
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 502,
            Total = 320.10m,
            Projeto = ProjetoDoLancamento,
            MoedaCodigo = MoedaNacional,
            Status = StatusEmAberto,
            DataSource = OrigemInterna,
            NumeroLote = 78,
            TransacaoEstorno = 0,
            CodigoTransacao = CodigoDaTransacaoContabil,
            NumeroDaFatura = "FAT-1002",
            TaxaMoeda = 1m
        };
    }

    /// <summary>
    /// Entry 9003, whose TransacaoEstorno holds TransacaoDoLancamentoEstornado (9002). Its Ref1,
    /// dates and total repeat those of 9002, while its number, reference, history, document id,
    /// batch and invoice differ.
    /// </summary>
    public static LancamentoContabil ObterLancamentoDeEstorno()
    {
        return new LancamentoContabil
        {
            TransacaoId = TransacaoDoLancamentoDeEstorno,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            Numero = 1003,
            DataLancamento = DataDeReferenciaDoLancamentoEstornado,
            DataReferencia = DataDeReferenciaDoLancamentoEstornado,
            DataDocumento = new DateTime(2026, 3, 12),
            DataVencimento = new DateTime(2026, 3, 22),
            Referencia = "REF9003",
            Ref1Lancamento = "NF-1002",
            Historico = "Estorno de baixa de conta a pagar",
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 503,
            Total = 320.10m,
            Projeto = ProjetoDoLancamento,
            MoedaCodigo = MoedaNacional,
            Status = StatusEmAberto,
            DataSource = OrigemInterna,
            NumeroLote = 79,
            TransacaoEstorno = TransacaoDoLancamentoEstornado,
            CodigoTransacao = CodigoDaTransacaoContabil,
            NumeroDaFatura = "FAT-1003",
            TaxaMoeda = 1m
        };
    }

    /// <summary>
    /// Entry 9004, with all four dates set to DataDeReferenciaForaDoPeriodo and a Total of 12.90,
    /// matching ObterLinhaForaDoPeriodo.
    /// </summary>
    public static LancamentoContabil ObterLancamentoForaDoPeriodo()
    {
        return new LancamentoContabil
        {
            TransacaoId = TransacaoDoLancamentoForaDoPeriodo,
            TipoObjeto = TipoObjetoDoLancamentoContabil,
            Numero = 1004,
            DataLancamento = DataDeReferenciaForaDoPeriodo,
            DataReferencia = DataDeReferenciaForaDoPeriodo,
            DataDocumento = DataDeReferenciaForaDoPeriodo,
            DataVencimento = DataDeReferenciaForaDoPeriodo,
            Referencia = "REF9004",
            Ref1Lancamento = "NF-1004",
            Historico = "Tarifa bancaria",
            TipoDocumento = TipoDeDocumentoDoLancamentoContabil,
            DocumentoId = 504,
            Total = 12.90m,
            Projeto = ProjetoDoLancamento,
            MoedaCodigo = MoedaNacional,
            Status = StatusEmAberto,
            DataSource = OrigemInterna,
            NumeroLote = 80,
            TransacaoEstorno = 0,
            CodigoTransacao = CodigoDaTransacaoContabil,
            NumeroDaFatura = "FAT-1004",
            TaxaMoeda = 1m
        };
    }

    /// <summary>
    /// Entry 9001 with its debit and credit lines, added in LinhaId order 0 then 1. Debits and
    /// credits each total 1500.75.
    /// </summary>
    public static LancamentoContabil ObterLancamentoComLinhas()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado());
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeCreditoDoLancamentoLiquidado());

        return lancamento;
    }

    /// <summary>
    /// Adds the three lines of 9001 as LinhaId 2, 1, 0, so the list order is the reverse of LinhaId
    /// order.
    /// </summary>
    public static LancamentoContabil ObterLancamentoComLinhasForaDeOrdem()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterTerceiraLinhaDoLancamentoLiquidado());
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeCreditoDoLancamentoLiquidado());
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado());

        return lancamento;
    }

    /// <summary>
    /// Sets Ref1Lancamento and CodigoTransacao to string.Empty, while every other field matches
    /// entry 9001. No lines are added.
    /// </summary>
    public static LancamentoContabil ObterLancamentoSemDocumentoDeReferenciaENemCodigoDeTransacao()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Ref1Lancamento = string.Empty;
        lancamento.CodigoTransacao = string.Empty;

        return lancamento;
    }

    /// <summary>
    /// Starts from the entry with lines, so the 300-character Historico comes together with the
    /// debit and credit lines.
    /// </summary>
    public static LancamentoContabil ObterLancamentoComHistoricoLongo()
    {
        var lancamento = ObterLancamentoComLinhas();
        lancamento.Historico = new string(CaractereDeEnchimentoDoHistorico, TamanhoDoHistoricoLongo);

        return lancamento;
    }

    public static LancamentoContabil ObterLancamentoComAnexo()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.AnexoId = AnexoDoLancamentoLiquidado;

        return lancamento;
    }

    /// <summary>
    /// The debit line plus ObterSegundaLinhaSemIdentificacaoDeLinha, so both lines of entry 9001
    /// carry LinhaId 0.
    /// </summary>
    public static LancamentoContabil ObterLancamentoComDuasLinhasSemIdentificacaoDeLinha()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado());
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterSegundaLinhaSemIdentificacaoDeLinha());

        return lancamento;
    }

    /// <summary>
    /// Each of the next three variants gives entry 9001 exactly one line. Here that line is the
    /// third line, with LinhaId 2 and a 2.50 credit.
    /// </summary>
    public static LancamentoContabil ObterLancamentoDoBancoComOutraLinha()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterTerceiraLinhaDoLancamentoLiquidado());

        return lancamento;
    }

    /// <summary>
    /// The single line equals the first line of ObterLancamentoComLinhas (LinhaId 0, debit
    /// 1500.75).
    /// </summary>
    public static LancamentoContabil ObterLancamentoDoBancoComAMesmaLinhaDeDebito()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado());

        return lancamento;
    }

    /// <summary>
    /// The single line carries TransacaoId 9002 while the entry stays 9001.
    /// </summary>
    public static LancamentoContabil ObterLancamentoDoBancoComLinhaDeOutraTransacao()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDoLancamentoEstornado());

        return lancamento;
    }

    /// <summary>
    /// Clears the two filled properties that ObterCamposDoRecordsetDoLancamentoLiquidado leaves
    /// out: NumeroDaFatura becomes null and TaxaMoeda becomes 0.
    /// </summary>
    public static LancamentoContabil ObterLancamentoComoDevolvidoPelaDiApi()
    {
        var lancamento = ObterLancamentoLiquidado();
        lancamento.NumeroDaFatura = null;
        lancamento.TaxaMoeda = 0m;
        return lancamento;
    }

    /// <summary>
    /// Dictionary with 20 keys named after LancamentoContabil properties, filled from a new 9001
    /// entry. It has no NumeroDaFatura, TaxaMoeda, AnexoId or lines.
    /// </summary>
    public static Dictionary<string, object?> ObterCamposDoRecordsetDoLancamentoLiquidado()
    {
        var lancamento = ObterLancamentoLiquidado();

        return new Dictionary<string, object?>
        {
            ["TransacaoId"] = lancamento.TransacaoId,
            ["TipoObjeto"] = lancamento.TipoObjeto,
            ["Numero"] = lancamento.Numero,
            ["DataLancamento"] = lancamento.DataLancamento,
            ["DataDocumento"] = lancamento.DataDocumento,
            ["DataVencimento"] = lancamento.DataVencimento,
            ["DataReferencia"] = lancamento.DataReferencia,
            ["Referencia"] = lancamento.Referencia,
            ["Ref1Lancamento"] = lancamento.Ref1Lancamento,
            ["Historico"] = lancamento.Historico,
            ["TipoDocumento"] = lancamento.TipoDocumento,
            ["DocumentoId"] = lancamento.DocumentoId,
            ["Total"] = lancamento.Total,
            ["Projeto"] = lancamento.Projeto,
            ["MoedaCodigo"] = lancamento.MoedaCodigo,
            ["Status"] = lancamento.Status,
            ["DataSource"] = lancamento.DataSource,
            ["NumeroLote"] = lancamento.NumeroLote,
            ["TransacaoEstorno"] = lancamento.TransacaoEstorno,
            ["CodigoTransacao"] = lancamento.CodigoTransacao
        };
    }

    /// <summary>
    /// Column-keyed forms of the four base entries. Each wrapper builds a new entry, and none of
    /// them includes lines.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoLancamentoLiquidado()
    {
        return ObterColunas(ObterLancamentoLiquidado());
    }

    public static Dictionary<string, object?> ObterColunasDoLancamentoEstornado()
    {
        return ObterColunas(ObterLancamentoEstornado());
    }

    public static Dictionary<string, object?> ObterColunasDoLancamentoDeEstorno()
    {
        return ObterColunas(ObterLancamentoDeEstorno());
    }

    public static Dictionary<string, object?> ObterColunasDoLancamentoForaDoPeriodo()
    {
        return ObterColunas(ObterLancamentoForaDoPeriodo());
    }

    /// <summary>
    /// Maps an entry to 22 column-keyed values. MoedaCodigo fills both TransCurr and OrignCurr, and
    /// TaxDate takes DataDocumento. DataLancamento has no column, so RefDate is the only column
    /// with the reference date.
    /// </summary>
    private static Dictionary<string, object?> ObterColunas(LancamentoContabil lancamento)
    {
        return new Dictionary<string, object?>
        {
            ["TransId"] = lancamento.TransacaoId,
            ["ObjType"] = lancamento.TipoObjeto,
            ["Number"] = lancamento.Numero,
            ["RefDate"] = lancamento.DataReferencia,
            ["TaxDate"] = lancamento.DataDocumento,
            ["DueDate"] = lancamento.DataVencimento,
            ["BaseRef"] = lancamento.Referencia,
            ["Ref1"] = lancamento.Ref1Lancamento,
            ["Memo"] = lancamento.Historico,
            ["TransType"] = lancamento.TipoDocumento,
            ["CreatedBy"] = lancamento.DocumentoId,
            ["LocTotal"] = lancamento.Total,
            ["Project"] = lancamento.Projeto,
            ["TransCurr"] = lancamento.MoedaCodigo,
            ["OrignCurr"] = lancamento.MoedaCodigo,
            ["BtfStatus"] = lancamento.Status,
            ["DataSource"] = lancamento.DataSource,
            ["BatchNum"] = lancamento.NumeroLote,
            ["StornoToTr"] = lancamento.TransacaoEstorno,
            ["TransCode"] = lancamento.CodigoTransacao,
            ["U_IB_NumeroFaturaDDA"] = lancamento.NumeroDaFatura,
            ["TransRate"] = lancamento.TaxaMoeda
        };
    }
}
