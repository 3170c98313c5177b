/*
 * Static fixtures of nota fiscal data for the repository tests: named constants plus factory
 * methods that build a NotaFiscalSap header and its lines, expenses, instalments and references
 * from them. Every call returns new objects, so a test can change what it gets without affecting
 * other tests. Lists come back in a fixed order. Callers can compare what a repository returns
 * against the same constants, without keeping values of their own.
 */
using MeldeVel.Dominio.Sbo.NotasFiscal;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NotasFiscal;

public static class DadosDeNotaFiscalParaTeste
{
    public const string CodigoDoParceiro = "C000001";
    public const string NomeDoParceiro = "Cliente Teste LTDA";
    /// <summary>
    /// The line's UtilizacaoCodigo is a string, and the next constant is the same code as an int.
    /// That way a test can check a value read back in either form.
    /// </summary>
    public const string UtilizacaoCodigoDaLinha = "301";
    public const int UtilizacaoCodigoDaLinhaComoInteiro = 301;
    public const int SemUtilizacaoCodigo = 0;
    /// <summary>
    /// Both document ids are arbitrary and differ from every other id in this file. A check against
    /// one of them cannot match the wrong record by chance.
    /// </summary>
    public const int DocumentoIdCriado = 4321;
    public const int FilialDaNota = 3;
    public const int DocumentoIdParaCancelar = 8765;
    public const int TipoDeNotaItens = 0;
    public const int TipoDeNotaOutro = 99;

    public const string Comentario = "Observacao de teste";
    public const double DescontoPercentual = 5.5;
    public const string ObservacaoDoDiario = "Diario de teste";
    public const int SequenciaCodigo = 55;
    public const int CondicaoDePagamento = 7;
    public const string FormaDePagamento = "30";
    public const string ContaControleDaNota = "1.01.01";
    public const int CodigoDoVendedor = 12;

    public const int LinhaId1 = 1;
    public const int LinhaId2 = 2;
    public const string ItemCodigo1 = "ITEM001";
    public const string ItemCodigo2 = "ITEM002";
    public const string ItemDescricao1 = "Produto Um";
    public const string ItemDescricao2 = "Produto Dois";
    public const double Quantidade1 = 2;
    public const double Quantidade2 = 3;
    public const double Preco1 = 100.50;
    public const double Preco2 = 200.75;
    /// <summary>
    /// Each line total is its quantity times its price: 2 × 100.50 = 201.00 here, and 3 × 200.75 =
    /// 602.25 below.
    /// </summary>
    public const double TotalLinha1 = 201.00;
    public const double TotalLinha2 = 602.25;
    public const string ContaRazao1 = "1.02.01";
    public const string ContaRazao2 = "1.02.02";
    public const string CodigoImposto1 = "ICMS";
    public const string CodigoImposto2 = "IPI";

    public const int DespesaCodigo1 = 10;
    public const int DespesaCodigo2 = 20;
    public const double TotalDespesa1 = 15;
    public const double TotalDespesa2 = 25;

    /// <summary>
    /// A single instalment at 100 percent carries the whole value of 1000.
    /// </summary>
    public const double PercentualDaParcela = 100;
    public const double ValorDaParcela = 1000;
    public const string ChaveDoCampoDeUsuario = "U_Teste";
    public const string ValorDoCampoDeUsuario = "ValorTeste";

    /// <summary>
    /// 999999 lies outside the type codes used in ObterReferenciasDeTodosOsTipos, so a reference of
    /// an unmapped type can be built.
    /// </summary>
    public const int TipoDeDocumentoDesconhecido = 999999;
    public const int DocumentoIdDaLinha = 5678;

    public const int DocumentoIdReferenciaNotaFiscal = 1;
    public const int DocumentoIdReferenciaAdiantamento = 2;
    public const int DocumentoIdReferenciaLancamentoContabil = 3;
    public const int DocumentoIdReferenciaNotaDeCredito = 4;
    public const int DocumentoIdReferenciaTipoDesconhecido = 5;

    public const int OutroDocumentoIdDaLinha = 6789;
    public const int OutroDocumentoIdReferencia = 6;
    public const double OutroTotalDaDespesa = 99.90;
    public const double OutroValorDaParcela = 500;

    /// <summary>
    /// DateTime has no compile-time constant, so the dates are static readonly fields and cannot be
    /// parameter defaults. ObterParcela works around this with a nullable parameter.
    /// </summary>
    public static readonly DateTime DataDoDocumento = new DateTime(2026, 9, 10);
    public static readonly DateTime DataDeVencimento = new DateTime(2026, 9, 20);
    public static readonly DateTime DataDeVencimentoDaParcela = new DateTime(2026, 10, 10);
    public static readonly DateTime OutraDataDeVencimentoDaParcela = new DateTime(2026, 11, 10);

    /// <summary>
    /// Builds the minimal header plus one line by default. Passing false gives a header with an
    /// empty Linhas collection.
    /// </summary>
    public static NotaFiscalSap ObterNotaFiscalParaIncluir(bool comLinha = true)
    {
        var nota = new NotaFiscalSap
        {
            ParceiroCodigo = CodigoDoParceiro,
            ParceiroNome = NomeDoParceiro,
            DataDoDocumento = DataDoDocumento,
            DataVencimento = DataDeVencimento,
            FilialId = FilialDaNota
        };

        // Add relies on NotaFiscalSap creating its Linhas collection itself, because this object
        // initializer never assigns it.
        if (comLinha)
            nota.Linhas.Add(new NotaFiscalLinhaSap { UtilizacaoCodigo = UtilizacaoCodigoDaLinha });

        return nota;
    }

    public static NotaFiscalSap ObterNotaFiscalParaCancelar() => new()
    {
        DocumentoId = DocumentoIdParaCancelar
    };

    /// <summary>
    /// Fills every header field that has a constant. Unlike ObterNotaFiscalParaIncluir, it has no
    /// line unless comLinha is true.
    /// </summary>
    public static NotaFiscalSap ObterNotaFiscalComCabecalhoCompleto(bool comLinha = false)
    {
        var nota = new NotaFiscalSap
        {
            TipoDeNota = TipoDeNotaItens,
            DataDoDocumento = DataDoDocumento,
            DataVencimento = DataDeVencimento,
            ParceiroCodigo = CodigoDoParceiro,
            ParceiroNome = NomeDoParceiro,
            Comentarios = Comentario,
            DescontoPercentual = DescontoPercentual,
            ObservacaoDiario = ObservacaoDoDiario,
            SequenciaCodigo = SequenciaCodigo,
            FilialId = FilialDaNota,
            CondicaoDePagamento = CondicaoDePagamento,
            FormaDePagto = FormaDePagamento,
            ContaControle = ContaControleDaNota,
            CodigoVendedor = CodigoDoVendedor
        };

        if (comLinha)
            nota.Linhas.Add(new NotaFiscalLinhaSap { UtilizacaoCodigo = UtilizacaoCodigoDaLinha });

        return nota;
    }

    /// <summary>
    /// Leaves DocumentoId and UtilizacaoCodigo at their default values. Compare
    /// ObterLinhaComDocumento, which sets both.
    /// </summary>
    public static NotaFiscalLinhaSap ObterLinhaSemUtilizacaoNemDocumento() => new();

    public static NotaFiscalSap ObterNotaFiscalDoBancoVazia() => new();

    /// <summary>
    /// Document and line ids can be overridden, so several distinct lines with the same content can
    /// be built. Every other field comes from the "1" constants.
    /// </summary>
    public static NotaFiscalLinhaSap ObterLinhaCompleta(int documentoId = DocumentoIdDaLinha, int linhaId = LinhaId1) => new()
    {
        DocumentoId = documentoId,
        LinhaId = linhaId,
        ItemCodigo = ItemCodigo1,
        ItemDescricao = ItemDescricao1,
        Quantidade = Quantidade1,
        Preco = Preco1,
        ContaRazao = ContaRazao1,
        CodigoImposto = CodigoImposto1,
        UtilizacaoCodigo = UtilizacaoCodigoDaLinha,
        TotalLinha = TotalLinha1,
        SujeitoIrf = true
    };

    public static NotaFiscalDespesaSap ObterDespesa(int despesaCodigo = DespesaCodigo1, double totalDaLinha = TotalDespesa1) => new()
    {
        DespesaCodigo = despesaCodigo,
        TotalDaLinha = totalDaLinha
    };

    /// <summary>
    /// A null date falls back to DataDeVencimentoDaParcela. Percentual is always
    /// PercentualDaParcela, whatever value is passed.
    /// </summary>
    public static NotaFiscalParcelaSap ObterParcela(DateTime? dataVencimento = null, double valorParcela = ValorDaParcela) => new()
    {
        DataVencimento = dataVencimento ?? DataDeVencimentoDaParcela,
        Percentual = PercentualDaParcela,
        ValorParcela = valorParcela
    };

    /// <summary>
    /// The default type 13 matches the first entry of ObterReferenciasDeTodosOsTipos.
    /// </summary>
    public static NotaFiscalReferenciaSap ObterReferencia(int documentoId = DocumentoIdReferenciaNotaFiscal, int documentoTipo = 13) => new()
    {
        DocumentoId = documentoId,
        DocumentotTipo = documentoTipo
    };

    public static NotaFiscalLinhaSap ObterLinhaComDocumento() => new()
    {
        DocumentoId = DocumentoIdDaLinha,
        UtilizacaoCodigo = UtilizacaoCodigoDaLinha
    };

    /// <summary>
    /// Lines come in descending LinhaId order, 2 then 1. A check that pairs them with results by
    /// position has to account for that order.
    /// </summary>
    public static List<NotaFiscalLinhaSap> ObterLinhasParaTeste() =>
    [
        new NotaFiscalLinhaSap
        {
            LinhaId = LinhaId2,
            ItemCodigo = ItemCodigo2,
            ItemDescricao = ItemDescricao2,
            Quantidade = Quantidade2,
            Preco = Preco2,
            ContaRazao = ContaRazao2,
            CodigoImposto = CodigoImposto2,
            UtilizacaoCodigo = UtilizacaoCodigoDaLinha,
            TotalLinha = TotalLinha2,
            SujeitoIrf = false
        },
        new NotaFiscalLinhaSap
        {
            LinhaId = LinhaId1,
            ItemCodigo = ItemCodigo1,
            ItemDescricao = ItemDescricao1,
            Quantidade = Quantidade1,
            Preco = Preco1,
            ContaRazao = ContaRazao1,
            CodigoImposto = CodigoImposto1,
            UtilizacaoCodigo = UtilizacaoCodigoDaLinha,
            TotalLinha = TotalLinha1,
            SujeitoIrf = true
        }
    ];

    /// <summary>
    /// Like the lines, expenses come in reverse code order: 20 first, then 10.
    /// </summary>
    public static List<NotaFiscalDespesaSap> ObterDespesasParaTeste() =>
    [
        new NotaFiscalDespesaSap { DespesaCodigo = DespesaCodigo2, TotalDaLinha = TotalDespesa2 },
        new NotaFiscalDespesaSap { DespesaCodigo = DespesaCodigo1, TotalDaLinha = TotalDespesa1 }
    ];

    public static List<NotaFiscalParcelaSap> ObterParcelasParaTeste() =>
    [
        new NotaFiscalParcelaSap
        {
            DataVencimento = DataDeVencimentoDaParcela,
            Percentual = PercentualDaParcela,
            ValorParcela = ValorDaParcela,
            CamposDeUsuario = { [ChaveDoCampoDeUsuario] = ValorDoCampoDeUsuario }
        }
    ];

    /// <summary>
    /// Builds one reference for each type code handled here, plus one with
    /// TipoDeDocumentoDesconhecido. Each reference gets a different DocumentoId from 1 to 5.
    /// </summary>
    public static List<NotaFiscalReferenciaSap> ObterReferenciasDeTodosOsTipos() =>
    [
        new NotaFiscalReferenciaSap { DocumentoId = DocumentoIdReferenciaNotaFiscal, DocumentotTipo = 13 },
        new NotaFiscalReferenciaSap { DocumentoId = DocumentoIdReferenciaAdiantamento, DocumentotTipo = 203 },
        new NotaFiscalReferenciaSap { DocumentoId = DocumentoIdReferenciaLancamentoContabil, DocumentotTipo = 30 },
        new NotaFiscalReferenciaSap { DocumentoId = DocumentoIdReferenciaNotaDeCredito, DocumentotTipo = 14 },
        new NotaFiscalReferenciaSap { DocumentoId = DocumentoIdReferenciaTipoDesconhecido, DocumentotTipo = TipoDeDocumentoDesconhecido }
    ];
}
