/*
 * Builds matched test fixtures for SAP documents in four scenarios: open, closed, cancelled and
 * purchase credit note. For each scenario one method returns a dictionary keyed by SAP column
 * names, and a twin returns the DocumentoDoSap those columns should map to. Both twins pass the
 * same argument list to two private builders, ObterColunasDoDocumento and ObterDocumento, which
 * fill every non-varying field from the shared constants, so the pair agrees value for value. The
 * scenarios differ only in id, type, status, cancel flag, document number, document date, partner,
 * total and NF-e number. Two further methods return a short field set for the open document and
 * open-document columns under any id and type.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeDocumentoDoSapParaTeste
{
    /// <summary>
    /// Ids 700 to 703 are the DocEntry values of the four scenarios; DocumentoIdInexistente (799)
    /// lies outside that set, so no fixture built here carries it.
    /// </summary>
    public const int DocumentoIdEmAberto = 700;
    public const int DocumentoIdFechado = 701;
    public const int DocumentoIdCancelado = 702;
    public const int DocumentoIdDaNotaDeCreditoDeCompra = 703;
    public const int DocumentoIdInexistente = 799;

    /// <summary>
    /// Values for the DocStatus and CANCELED columns. The cancelled scenario keeps StatusAberto and
    /// sets only CanceladoSim, so status and cancel flag vary independently: status alone cannot
    /// separate the open and cancelled fixtures, only the cancel flag can.
    /// </summary>
    public const string StatusAberto = "O";
    public const string StatusFechado = "C";
    public const string CanceladoNao = "N";
    public const string CanceladoSim = "Y";

    /// <summary>
    /// The principal supplier is on the open, closed and credit-note fixtures; only the cancelled
    /// fixture uses the other supplier, so a partner code splits them three to one.
    /// </summary>
    public const string ParceiroCodigoDoFornecedorPrincipal = "F0001";
    public const string ParceiroCodigoDoOutroFornecedor = "F0002";
    /// <summary>
    /// Column name of the user field that holds the NF-e number; it is public so tests can refer to
    /// the column, and ObterColunasDoDocumento uses it as the dictionary key instead of a literal.
    /// </summary>
    public const string CampoDeUsuarioDoNumeroDaNfe = "U_TX_NDfe";

    /// <summary>
    /// Only the open document's NF-e number is public; the other three stay private and reach tests
    /// only through the built fixtures.
    /// </summary>
    public const string NumeroDaNfeDoDocumentoEmAberto = "NFE-0001";
    private const string NumeroDaNfeDoDocumentoFechado = "NFE-0002";
    private const string NumeroDaNfeDoDocumentoCancelado = "NFE-0003";
    private const string NumeroDaNfeDaNotaDeCreditoDeCompra = "NFE-0004";

    /// <summary>
    /// Document numbers 1001 to 1004 are unique per scenario, so a number match finds exactly one
    /// fixture; ObterColunasDoDocumentoDaParcela reuses 1001, so its rows share the open document's
    /// number.
    /// </summary>
    public const int NumeroDocumentoEmAberto = 1001;
    public const int NumeroDocumentoFechado = 1002;
    public const int NumeroDocumentoCancelado = 1003;
    public const int NumeroDocumentoDaNotaDeCreditoDeCompra = 1004;

    /// <summary>
    /// Serial and series are shared by every fixture; SerieDoDocumento is also the "Seria" value in
    /// ObterCamposDaConsultaDoDiApi, while ObservacaoEmBrancoNaConsulta is used only there, in
    /// place of ObservacaoDoDocumento.
    /// </summary>
    private const int NumeroSerialDoDocumento = 3001;
    private const string SerieDoDocumento = "001";
    private const string ObservacaoEmBrancoNaConsulta = "";

    /// <summary>
    /// ModeloIdDoDocumento is an int in the expected entity, but the column dictionary stores it
    /// through ToString, so the mapping under test has to turn that text back into the same int.
    /// </summary>
    private const int ModeloIdDoDocumento = 55;
    private const int SequenciaIdDoDocumento = 7;
    private const int NumeroDeParcelasDoDocumento = 3;
    private const string NumeroDeReferenciaDoCliente = "REF-CLIENTE-01";
    private const string NomeDoFornecedor = "Fornecedor de Teste";
    private const string ObservacaoDoDocumento = "Observacao do documento de teste";
    private const string FormaDePagamentoDoDocumento = "BOLETO";
    private const int FilialIdDoDocumento = 2;
    private const string EnderecoDoDocumento = "Rua de Teste, 100 - Sao Paulo";

    /// <summary>
    /// Service status and counter values, written unchanged to the U_ columns and to the matching
    /// entity properties; the four status values (2, 1, 3, 4) are distinct, so a mix-up among those
    /// columns shows as a mismatch.
    /// </summary>
    private const int StatusDoBoletoServico = 2;
    private const int StatusDoBoleto = 1;
    private const int StatusDaDanfe = 3;
    private const int StatusDoXml = 4;
    private const int BoletoNaoSalvoPeloServico = 0;
    private const int TentativasDeGeracaoDeBoleto = 1;
    private const int DanfeNaoImpresso = 0;
    private const int GeracaoAutomaticaDeBoletoLigada = 1;
    private const int NumeroDeImpressoesDaNfe = 2;
    private const int BoletoNaoGeradoPeloServico = 0;

    /// <summary>
    /// Remaining header values shared by every fixture; each feeds one column in
    /// ObterColunasDoDocumento and the property at the same position in ObterDocumento.
    /// </summary>
    private const string ProjetoDoDocumento = "PROJ01";
    private const string MoedaDoDocumento = "BRL";
    private const int CondicaoDePagamentoDoDocumento = 4;
    private const int TransacaoIdDoDocumento = 8001;
    private const int TipoDeTransporteDoDocumento = 6;
    private const string NumeroDaRotaDoDocumento = "ROTA-01";
    private const string TipoDeItemServicoDoDocumento = "S";
    private const int CodigoDoVendedorDoDocumento = 9;
    private const string ConsolidadorCodigoDoDocumento = "C0001";
    private const string ConsolidadorTipoDoDocumento = "C";
    private const string BloqueioDePagamentoDoDocumento = "N";
    private const string ObservacaoDeAberturaDoDocumento = "Observacao de abertura do documento";
    private const string ObservacaoDeEncerramentoDoDocumento = "Observacao de encerramento do documento";
    private const bool PdfDoModelo2122Gerado = true;
    private const string NumeroDaFaturaDeDda = "FATURA-DDA-01";
    private const string CodigoDoEnderecoDeEntregaDoDocumento = "ENTREGA-01";
    private const int AnexoIdDoDocumento = 4001;
    private const string ContaControleDoDocumento = "2.1.1.01";

    /// <summary>
    /// Totals are per scenario; only the open total is public so tests can assert on it. The
    /// foreign-currency total and rate are shared, so DocTotalFC × DocRate = 360 × 5 = 1800 equals
    /// DocTotal for the open fixture only.
    /// </summary>
    public static readonly decimal ValorTotalDoDocumentoEmAberto = 1800.00m;
    private static readonly decimal ValorTotalDoDocumentoFechado = 950.00m;
    private static readonly decimal ValorTotalDoDocumentoCancelado = 300.00m;
    private static readonly decimal ValorTotalDaNotaDeCreditoDeCompra = 150.00m;
    private static readonly decimal ValorTotalEmMoedaEstrangeira = 360.00m;
    private static readonly decimal TaxaDaMoedaDoDocumento = 5.00m;
    private static readonly decimal ValorPagoAteAData = 100.00m;
    private static readonly decimal DescontoPercentualDoDocumento = 10.00m;
    private static readonly decimal ImpostoRetidoDoDocumento = 20.00m;
    private static readonly decimal ValorTotalMaximoDoDocumento = 2000.00m;

    /// <summary>
    /// Each scenario has its own document date, written to TaxDate, while the posting date
    /// (DocDate) and due date (DocDueDate) are the same for all four.
    /// </summary>
    private static readonly DateTime DataDoDocumentoEmAberto = new DateTime(2026, 3, 1);
    private static readonly DateTime DataDoDocumentoFechado = new DateTime(2026, 3, 5);
    private static readonly DateTime DataDoDocumentoCancelado = new DateTime(2026, 3, 10);
    private static readonly DateTime DataDoDocumentoDaNotaDeCreditoDeCompra = new DateTime(2026, 3, 15);
    private static readonly DateTime DataDoLancamentoDoDocumento = new DateTime(2026, 2, 25);
    private static readonly DateTime DataDeVencimentoDoDocumento = new DateTime(2026, 4, 30);

    /// <summary>
    /// Open scenario: type 18 (TipoDaNotaFiscalDeEntrada), open status, not cancelled, principal
    /// supplier. The argument list must stay identical to the one in
    /// ObterDocumentoEmAbertoEsperado, or the columns and the expected entity drift apart.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoDocumentoEmAberto()
    {
        return ObterColunasDoDocumento(DocumentoIdEmAberto, 18, StatusAberto, CanceladoNao, NumeroDocumentoEmAberto, DataDoDocumentoEmAberto, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDoDocumentoEmAberto, NumeroDaNfeDoDocumentoEmAberto);
    }

    public static DocumentoDoSap ObterDocumentoEmAbertoEsperado()
    {
        return ObterDocumento(DocumentoIdEmAberto, 18, StatusAberto, CanceladoNao, NumeroDocumentoEmAberto, DataDoDocumentoEmAberto, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDoDocumentoEmAberto, NumeroDaNfeDoDocumentoEmAberto);
    }

    /// <summary>
    /// Closed scenario: same type and supplier as the open one, differing in id, status, number,
    /// date, total and NF-e number.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoDocumentoFechado()
    {
        return ObterColunasDoDocumento(DocumentoIdFechado, 18, StatusFechado, CanceladoNao, NumeroDocumentoFechado, DataDoDocumentoFechado, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDoDocumentoFechado, NumeroDaNfeDoDocumentoFechado);
    }

    public static DocumentoDoSap ObterDocumentoFechadoEsperado()
    {
        return ObterDocumento(DocumentoIdFechado, 18, StatusFechado, CanceladoNao, NumeroDocumentoFechado, DataDoDocumentoFechado, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDoDocumentoFechado, NumeroDaNfeDoDocumentoFechado);
    }

    /// <summary>
    /// Cancelled scenario: status stays open and only CANCELED is "Y", with the other supplier.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoDocumentoCancelado()
    {
        return ObterColunasDoDocumento(DocumentoIdCancelado, 18, StatusAberto, CanceladoSim, NumeroDocumentoCancelado, DataDoDocumentoCancelado, ParceiroCodigoDoOutroFornecedor, ValorTotalDoDocumentoCancelado, NumeroDaNfeDoDocumentoCancelado);
    }

    public static DocumentoDoSap ObterDocumentoCanceladoEsperado()
    {
        return ObterDocumento(DocumentoIdCancelado, 18, StatusAberto, CanceladoSim, NumeroDocumentoCancelado, DataDoDocumentoCancelado, ParceiroCodigoDoOutroFornecedor, ValorTotalDoDocumentoCancelado, NumeroDaNfeDoDocumentoCancelado);
    }

    /// <summary>
    /// Credit-note scenario: the only fixture with type 19 (TipoDaNotaDeCreditoDeCompra), otherwise
    /// open, not cancelled and from the principal supplier, so type 19 isolates it.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoDocumentoDaNotaDeCreditoDeCompra()
    {
        return ObterColunasDoDocumento(DocumentoIdDaNotaDeCreditoDeCompra, 19, StatusAberto, CanceladoNao, NumeroDocumentoDaNotaDeCreditoDeCompra, DataDoDocumentoDaNotaDeCreditoDeCompra, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDaNotaDeCreditoDeCompra, NumeroDaNfeDaNotaDeCreditoDeCompra);
    }

    public static DocumentoDoSap ObterDocumentoDaNotaDeCreditoDeCompraEsperado()
    {
        return ObterDocumento(DocumentoIdDaNotaDeCreditoDeCompra, 19, StatusAberto, CanceladoNao, NumeroDocumentoDaNotaDeCreditoDeCompra, DataDoDocumentoDaNotaDeCreditoDeCompra, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDaNotaDeCreditoDeCompra, NumeroDaNfeDaNotaDeCreditoDeCompra);
    }

    /// <summary>
    /// Field set keyed by domain-side names rather than SAP columns, filled from the open scenario.
    /// Unlike the column dictionary, DocumentoTipo holds the int 18 rather than text, and
    /// Observacao takes ObservacaoEmBrancoNaConsulta instead of the fixture's comment.
    /// </summary>
    public static Dictionary<string, object?> ObterCamposDaConsultaDoDiApi()
    {
        return new Dictionary<string, object?>
        {
            ["DocumentoId"] = DocumentoIdEmAberto,
            ["DocumentoTipo"] = 18,
            ["NumeroDocumento"] = NumeroDocumentoEmAberto,
            ["ParceiroCodigo"] = ParceiroCodigoDoFornecedorPrincipal,
            ["ValorTotal"] = ValorTotalDoDocumentoEmAberto,
            ["Observacao"] = ObservacaoEmBrancoNaConsulta,
            ["Seria"] = SerieDoDocumento
        };
    }

    /// <summary>
    /// Open-scenario columns under a DocEntry and ObjType chosen by the caller. For example, (705,
    /// 19) gives DocEntry 705, ObjType "19" and DocNum 1001, with the open document's total and
    /// NF-e number, so rows built this way differ only in id and type.
    /// </summary>
    public static Dictionary<string, object?> ObterColunasDoDocumentoDaParcela(int documentoId, int tipoDoDocumento)
    {
        return ObterColunasDoDocumento(documentoId, tipoDoDocumento, StatusAberto, CanceladoNao, NumeroDocumentoEmAberto, DataDoDocumentoEmAberto, ParceiroCodigoDoFornecedorPrincipal, ValorTotalDoDocumentoEmAberto, NumeroDaNfeDoDocumentoEmAberto);
    }

    /// <summary>
    /// Turns one scenario into a row keyed by SAP column names, in the same order as the properties
    /// that ObterDocumento sets. ObjType and Model go in as strings (type 18 becomes "18"), and
    /// every other value keeps its C# type. A field added here needs the same constant added to
    /// ObterDocumento, or the expected entity stops matching.
    /// </summary>
    private static Dictionary<string, object?> ObterColunasDoDocumento(int documentoId, int tipoDoDocumento, string status, string cancelado, int numeroDocumento, DateTime dataDoDocumento, string parceiroCodigo, decimal valorTotal, string numeroDaNfe)
    {
        return new Dictionary<string, object?>
        {
            ["DocEntry"] = documentoId,
            ["ObjType"] = tipoDoDocumento.ToString(),
            ["DocStatus"] = status,
            ["CANCELED"] = cancelado,
            ["DocNum"] = numeroDocumento,
            ["Serial"] = NumeroSerialDoDocumento,
            ["SeriesStr"] = SerieDoDocumento,
            ["Model"] = ModeloIdDoDocumento.ToString(),
            ["SeqCode"] = SequenciaIdDoDocumento,
            ["Installmnt"] = NumeroDeParcelasDoDocumento,
            ["NumAtCard"] = NumeroDeReferenciaDoCliente,
            ["TaxDate"] = dataDoDocumento,
            ["DocDate"] = DataDoLancamentoDoDocumento,
            ["DocDueDate"] = DataDeVencimentoDoDocumento,
            ["CardCode"] = parceiroCodigo,
            ["CardName"] = NomeDoFornecedor,
            ["Comments"] = ObservacaoDoDocumento,
            ["PeyMethod"] = FormaDePagamentoDoDocumento,
            ["DocTotal"] = valorTotal,
            ["BPLId"] = FilialIdDoDocumento,
            ["Address"] = EnderecoDoDocumento,
            ["U_BoeServiceStatus"] = StatusDoBoletoServico,
            ["U_BoeStatus"] = StatusDoBoleto,
            ["U_DanfeServiceStatus"] = StatusDaDanfe,
            ["U_XmlServiceStatus"] = StatusDoXml,
            ["U_BoeSavedByService"] = BoletoNaoSalvoPeloServico,
            ["U_NrTentaGerarBoleto"] = TentativasDeGeracaoDeBoleto,
            ["U_DanfePrintedByServ"] = DanfeNaoImpresso,
            ["U_GenerateBoeByServ"] = GeracaoAutomaticaDeBoletoLigada,
            ["U_NrImpressaoNfe"] = NumeroDeImpressoesDaNfe,
            ["U_BoletoGeradoServ"] = BoletoNaoGeradoPeloServico,
            ["Project"] = ProjetoDoDocumento,
            ["DocTotalFC"] = ValorTotalEmMoedaEstrangeira,
            ["DocCur"] = MoedaDoDocumento,
            ["GroupNum"] = CondicaoDePagamentoDoDocumento,
            ["DocRate"] = TaxaDaMoedaDoDocumento,
            ["PaidToDate"] = ValorPagoAteAData,
            ["TransId"] = TransacaoIdDoDocumento,
            ["DiscPrcnt"] = DescontoPercentualDoDocumento,
            ["TrnspCode"] = TipoDeTransporteDoDocumento,
            ["U_WB_RouteNumber"] = NumeroDaRotaDoDocumento,
            ["DocType"] = TipoDeItemServicoDoDocumento,
            ["SlpCode"] = CodigoDoVendedorDoDocumento,
            ["WTSum"] = ImpostoRetidoDoDocumento,
            ["FatherCard"] = ConsolidadorCodigoDoDocumento,
            ["FatherType"] = ConsolidadorTipoDoDocumento,
            ["PayBlock"] = BloqueioDePagamentoDoDocumento,
            ["Header"] = ObservacaoDeAberturaDoDocumento,
            ["Footer"] = ObservacaoDeEncerramentoDoDocumento,
            ["U_TX_PDV_NF_21_22_Gerado"] = PdfDoModelo2122Gerado,
            ["U_IB_NumeroFaturaDDA"] = NumeroDaFaturaDeDda,
            ["ShipToCode"] = CodigoDoEnderecoDeEntregaDoDocumento,
            ["AtcEntry"] = AnexoIdDoDocumento,
            ["CtlAccount"] = ContaControleDoDocumento,
            [CampoDeUsuarioDoNumeroDaNfe] = numeroDaNfe,
            ["Max1099"] = ValorTotalMaximoDoDocumento
        };
    }

    /// <summary>
    /// Builds the DocumentoDoSap that the columns of ObterColunasDoDocumento should map to, listing
    /// properties in the same order as those columns. For example, DocEntry gives DocumentoId,
    /// TaxDate gives DataDoDocumento, DocDate gives DataDoLancamento, the NF-e user field gives
    /// NumeroNfeNfse and Max1099 gives ValorTotalMax.
    /// </summary>
    private static DocumentoDoSap ObterDocumento(int documentoId, int tipoDoDocumento, string status, string cancelado, int numeroDocumento, DateTime dataDoDocumento, string parceiroCodigo, decimal valorTotal, string numeroDaNfe)
    {
        return new DocumentoDoSap
        {
            DocumentoId = documentoId,
            DocumentoTipo = tipoDoDocumento,
            Status = status,
            Cancelado = cancelado,
            NumeroDocumento = numeroDocumento,
            NumeroSerial = NumeroSerialDoDocumento,
            Serie = SerieDoDocumento,
            ModeloId = ModeloIdDoDocumento,
            SequenciaId = SequenciaIdDoDocumento,
            NrParcelas = NumeroDeParcelasDoDocumento,
            NumeroRefCliente = NumeroDeReferenciaDoCliente,
            DataDoDocumento = dataDoDocumento,
            DataDoLancamento = DataDoLancamentoDoDocumento,
            DataDeVencimento = DataDeVencimentoDoDocumento,
            ParceiroCodigo = parceiroCodigo,
            ParceiroNome = NomeDoFornecedor,
            Observacao = ObservacaoDoDocumento,
            FormaDePagamento = FormaDePagamentoDoDocumento,
            ValorTotal = valorTotal,
            FilialId = FilialIdDoDocumento,
            Endereco = EnderecoDoDocumento,
            StatusBoletoServico = StatusDoBoletoServico,
            StatusBoleto = StatusDoBoleto,
            StatusDanfe = StatusDaDanfe,
            StatusXml = StatusDoXml,
            BoletoSalvo = BoletoNaoSalvoPeloServico,
            NrTentativaGerarBoleto = TentativasDeGeracaoDeBoleto,
            DanfeImpresso = DanfeNaoImpresso,
            GeracaoAutomaticaBoleto = GeracaoAutomaticaDeBoletoLigada,
            NrImpressaoNfeNfse = NumeroDeImpressoesDaNfe,
            BoletoGeradoPeloServico = BoletoNaoGeradoPeloServico,
            Projeto = ProjetoDoDocumento,
            ValorTotalFc = ValorTotalEmMoedaEstrangeira,
            MoedaCodigo = MoedaDoDocumento,
            CondicaoDePagamentoCodigo = CondicaoDePagamentoDoDocumento,
            TaxaMoeda = TaxaDaMoedaDoDocumento,
            PagoAteData = ValorPagoAteAData,
            TransacaoId = TransacaoIdDoDocumento,
            DescontoPercentual = DescontoPercentualDoDocumento,
            TipoDeTransporte = TipoDeTransporteDoDocumento,
            NumeroDaRota = NumeroDaRotaDoDocumento,
            TipoDeItemServicoId = TipoDeItemServicoDoDocumento,
            CodigoVendendor = CodigoDoVendedorDoDocumento,
            ImpostoRetido = ImpostoRetidoDoDocumento,
            ConsolidadorCodigo = ConsolidadorCodigoDoDocumento,
            ConsolidadorTipo = ConsolidadorTipoDoDocumento,
            BloqueioDePagamento = BloqueioDePagamentoDoDocumento,
            ObservacaoAbertura = ObservacaoDeAberturaDoDocumento,
            ObservacaoEncerramento = ObservacaoDeEncerramentoDoDocumento,
            PdfModelo2122Gerado = PdfDoModelo2122Gerado,
            NumeroDaFatura = NumeroDaFaturaDeDda,
            CodigoDoEnderecoDeEntrega = CodigoDoEnderecoDeEntregaDoDocumento,
            AnexoId = AnexoIdDoDocumento,
            ContaControle = ContaControleDoDocumento,
            NumeroNfeNfse = numeroDaNfe,
            ValorTotalMax = ValorTotalMaximoDoDocumento
        };
    }
}
