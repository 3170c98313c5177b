/*
 * Provides test fixtures for the bank collection slip repository tests. Builder methods create
 * domain objects (slips, standalone slips, history entries, installments, document ids, contracts,
 * invoice model reports, local companies), with each argument defaulting to zero, false or null.
 * List methods return raw rows as string-keyed dictionaries, so a test can insert them or compare
 * them column by column. The raw rows point at each other through shared values: installment rows
 * through BoeId and DocEntry, history rows through BillOfExchange and DocEntry. Every member
 * builds new objects on each call, so a test can change a result without affecting other tests.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

/// <summary>
/// The class keeps no state: no fields and no static initialisation, only expression-bodied
/// members. Tests can call its methods in any order and as often as they like.
/// </summary>
public static class DadosDeBoletosDeCobrancaParaTeste
{
    #region Helpers

    /// <summary>
    /// The builder copies every argument straight into the matching property. It changes only two
    /// kinds of value. A null date is turned into default(DateTime), which is DateTime.MinValue, so
    /// an omitted date never stays null. A null parcelas argument becomes a new empty list, so
    /// Parcelas is never null. A list that is passed in is stored by reference, not copied. For
    /// example, ObterBoletoDeCobranca(codigo: 5, valorDaParcela: 100m) gives Codigo 5 and
    /// ValorDaParcela 100, all five dates at DateTime.MinValue, and no installments.
    /// </summary>
    public static BoletoDeCobranca ObterBoletoDeCobranca(int codigo = 0, int empresaId = 0, int contratoId = 0,
        int documentoId = 0, int tipoDeDocumento = 0, int parcelaId = 0, int status = 0, int situacao = 0,
        int tipoCobranca = 0, string? nossoNumero = null, string? numeroDeControle = null,
        string? parceiroCodigo = null, string? projeto = null, string? meioDePagamento = null,
        string? serialDaNf = null, string? numeroNfse = null, string? txIdPix = null, string? ufCobranca = null,
        string? codigoMunicipioCobranca = null, string? inscricaoParceiro = null, DateTime? dataLancamento = null,
        DateTime? dataDocumento = null, DateTime? dataVencimento = null, DateTime? dataDoPagamento = null,
        DateTime? dataGeracaoBoleto = null, string? observacoes = null, bool parcelasAgrupadas = false,
        List<BoletoDeCobrancaParcela>? parcelas = null, string? informacoesParcelas = null,
        decimal valorDaParcela = 0m, decimal impostoRetinoNoPagamento = 0m, decimal valorBrutoParcelas = 0m) => new BoletoDeCobranca
    {
        Codigo = codigo,
        EmpresaId = empresaId,
        ContratoId = contratoId,
        DocumentoId = documentoId,
        TipoDeDocumento = tipoDeDocumento,
        ParcelaId = parcelaId,
        Status = status,
        Situacao = situacao,
        TipoCobranca = tipoCobranca,
        NossoNumero = nossoNumero,
        NumeroDeControle = numeroDeControle,
        ParceiroCodigo = parceiroCodigo,
        Projeto = projeto,
        MeioDePagamento = meioDePagamento,
        SerialDaNf = serialDaNf,
        NumeroNfse = numeroNfse,
        TxIdPix = txIdPix,
        UfCobranca = ufCobranca,
        CodigoMunicipioCobranca = codigoMunicipioCobranca,
        InscricaoParceiro = inscricaoParceiro,
        DataLancamento = dataLancamento ?? default,
        DataDocumento = dataDocumento ?? default,
        DataVencimento = dataVencimento ?? default,
        DataDoPagamento = dataDoPagamento ?? default,
        DataGeracaoBoleto = dataGeracaoBoleto ?? default,
        Observacoes = observacoes,
        ParcelasAgrupadas = parcelasAgrupadas,
        Parcelas = parcelas ?? new List<BoletoDeCobrancaParcela>(),
        InformacoesParcelas = informacoesParcelas,
        ValorDaParcela = valorDaParcela,
        ImpostoRetinoNoPagamento = impostoRetinoNoPagamento,
        ValorBrutoParcelas = valorBrutoParcelas
    };

    /// <summary>
    /// Dados crus (dicionário) de boletos.
    /// Cada boleto é o seu próprio dicionário, assim o teste pode comparar coluna a coluna.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterBoletos() => new()
    {
        new Dictionary<string, object?>
        {
            // There are three slip rows. Rows one and three carry only the core columns. Row two
            // also fills the extended column set, so a mapping test can check every optional
            // column against one row. Row three differs from the others in CompanyID (2), DocType
            // (14), ContractBank (8), Status (5) and PayMethodCode (PIX), which lets filters
            // separate it. Row one has a DataDocumento key but row three has none. Only row two
            // has IsInstGrouped true, and its InstallmentValue is 200 while its ValueDocument is
            // 250. Keys are compared with the dictionary's default case-sensitive comparer, so
            // they must match column names exactly.
            ["DocEntry"] = 10,
            ["DocType"] = 13,
            ["InstallmentID"] = 1,
            ["CompanyID"] = 1,
            ["OurNumber"] = "1000019",
            ["CardCode"] = "CLI-01",
            ["ContractBank"] = 7,
            ["Status"] = 1,
            ["Situation"] = 3,
            ["DueDate"] = new DateTime(2026, 8, 10),
            ["DocDate"] = new DateTime(2026, 7, 10),
            ["DateCreate"] = new DateTime(2026, 7, 10),
            ["DataDocumento"] = new DateTime(2026, 7, 10),
            ["ControlKey"] = "CTRL-1",
            ["PayMethodCode"] = "BOL",
            ["Project"] = "PRJ-1",
            ["Uf"] = "SP",
            ["UfCobranca"] = "SP",
            ["Document"] = "NF-10",
            ["NumeroNfse"] = "NFSE-10",
            ["TxIdPix"] = "PIX-1",
            ["CardFName"] = "CLI-01",
            ["CardName"] = "CLI-01",
            ["InscricaoParceiro"] = "12.345.678/0001-90",
            ["NumberOfPrints"] = 0,
            ["NumberOfEmailSent"] = 0,
            ["NumberOfBoeSent"] = 0,
            ["BoeSavedByService"] = false,
            ["ErroAoEnviarEmail"] = false,
            ["InstallmentValue"] = 100m,
            ["IsInstGrouped"] = false
        },
        new Dictionary<string, object?>
        {
            ["DocEntry"] = 20,
            ["DocType"] = 13,
            ["InstallmentID"] = 2,
            ["CompanyID"] = 1,
            ["OurNumber"] = "1000027",
            ["CardCode"] = "CLI-02",
            ["ContractBank"] = 7,
            ["Status"] = 1,
            ["Situation"] = 3,
            ["DueDate"] = new DateTime(2026, 9, 10),
            ["DocDate"] = new DateTime(2026, 8, 10),
            ["DateCreate"] = new DateTime(2026, 8, 10),
            ["ControlKey"] = "CTRL-2",
            ["PayMethodCode"] = "BOL",
            ["Project"] = "PRJ-1",
            ["Uf"] = "SP",
            ["UfCobranca"] = "SP",
            ["Document"] = "NF-20",
            ["NumeroNfse"] = "NFSE-20",
            ["TxIdPix"] = "PIX-2",
            ["CardFName"] = "CLI-02",
            ["CardName"] = "CLI-02",
            ["InscricaoParceiro"] = "12.345.678/0001-90",
            ["NumberOfPrints"] = 0,
            ["NumberOfEmailSent"] = 0,
            ["NumberOfBoeSent"] = 0,
            ["BoeSavedByService"] = false,
            ["ErroAoEnviarEmail"] = false,
            ["InstallmentValue"] = 200m,
            ["IsInstGrouped"] = true,

            ["Correction"] = 5m,
            ["InterestContractual"] = 2m,
            ["InterestDayOfContract"] = 1m,
            ["FineContract"] = 3m,
            ["ValueAbatment"] = 4m,
            ["ValueDiscount"] = 6m,
            ["ValueFineLate"] = 7m,
            ["ValueInterestDaysOfLate"] = 8m,
            ["OtherIncreases"] = 9m,
            ["ValueDocument"] = 250m,
            ["DigitalLine"] = "34191790010104351004791020150008188770000020000",
            ["ModeId"] = 2,
            ["Comments"] = "Boleto padrão",
            ["PayDocEntry"] = 50,
            ["SituationByHand"] = false,
            ["NumberOfDanfeSent"] = 0,
            ["NumberOfXmlSent"] = 0,
            ["BoeCurrency"] = "BRL",
            ["IsForeignCurrency"] = false,
            ["BoeGeneretedBy"] = 1,
            ["WithholdingTaxLine"] = 0m,
            ["LinhaDigitavelRecalculada"] = false,
            ["DataDeEnvio"] = new DateTime(2026, 8, 11),
            ["AdvanceDocEntry"] = 0,
            ["Desconto2"] = 0m,
            ["Desconto3"] = 0m,
            ["DataDoPagamento"] = new DateTime(2026, 9, 8),
            ["QueryNfse"] = "SELECT 1",
            ["DescontoFinanceiro"] = 0m,
            ["QrCodePix"] = "QRCODE-2",
            ["LinkUrlPix"] = "https://pix.exemplo.com/2",
            ["EhNotaFiscalTipoServico"] = false,
            ["TipoCobranca"] = 4,
            ["ErroProcessamentoOnLine"] = "",
            ["CondicaoDePagamentoCodigo"] = 1,
            ["CodigoMunicipioCobranca"] = "3550308",
            ["BeneficiarioFinalCodigo"] = "BEN-01",
            ["BeneficiarioFinalNome"] = "Beneficiário Final",
            ["ParcelamentoCartao"] = 0,
            ["DataEnvioRecorrente"] = new DateTime(2026, 8, 12),
            ["InformacaoCobranca"] = "Info cobrança",
            ["TaxaMoeda"] = 1m,
            ["NumeroDaFatura"] = "FAT-20",
            ["DataDocumento"] = new DateTime(2026, 8, 9),
            ["NossoNumeroCorrespondente"] = "CORR-1000027",
            ["DespesaCartorio"] = 0m,
            ["CodigoLcmDespesasCartorio"] = 0,
            ["BoletoRenegociacaoAlternativa"] = false,
            ["ModeloDaNota"] = 1,
            ["CodigoModeloDaNota"] = "MOD-1",
            ["ChaveBoletoApi"] = "CHAVE-2",
            ["UltimaOcorrenciaErroEnvioEmail"] = "",
            ["DataCredito"] = new DateTime(2026, 9, 11),
            ["ValorPago"] = 200m,
            ["ValorJurosPago"] = 0m,
            ["ValorMultaPaga"] = 0m,
            ["ValorDescontoConcedido"] = 0m,
            ["ValorAbatimentoConcedido"] = 0m,
            ["TaxaBancaria"] = 1.5m,
            ["ContaVinculadaRetorno"] = "CONTA-01",
            ["DataOcorrencia"] = new DateTime(2026, 9, 9)

        },
        new Dictionary<string, object?>
        {
            ["DocEntry"] = 30,
            ["DocType"] = 14,
            ["InstallmentID"] = 1,
            ["CompanyID"] = 2,
            ["OurNumber"] = "2000015",
            ["CardCode"] = "CLI-01",
            ["ContractBank"] = 8,
            ["Status"] = 5,
            ["Situation"] = 3,
            ["DueDate"] = new DateTime(2026, 10, 10),
            ["DocDate"] = new DateTime(2026, 9, 10),
            ["DateCreate"] = new DateTime(2026, 9, 10),
            ["ControlKey"] = "CTRL-3",
            ["PayMethodCode"] = "PIX",
            ["Project"] = "PRJ-2",
            ["Uf"] = "RJ",
            ["UfCobranca"] = "RJ",
            ["Document"] = "NF-30",
            ["NumeroNfse"] = "NFSE-30",
            ["TxIdPix"] = "PIX-3",
            ["CardFName"] = "CLI-01",
            ["CardName"] = "CLI-01",
            ["InscricaoParceiro"] = "98.765.432/0001-10",
            ["NumberOfPrints"] = 0,
            ["NumberOfEmailSent"] = 0,
            ["NumberOfBoeSent"] = 0,
            ["BoeSavedByService"] = false,
            ["ErroAoEnviarEmail"] = false,
            ["InstallmentValue"] = 300m,
            ["IsInstGrouped"] = false
        }
    };

    /// <summary>
    /// Parcelas diretas dos boletos.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterParcelas() => new()
    {
        new Dictionary<string, object?>
        {
            // There are three installment rows. Two have BoeId 1: DocEntry 10 with value 100 and
            // DocEntry 11 with value 50, which add up to 150 for that BoeId. One row has BoeId 2:
            // DocEntry 20 with value 200. No row uses BoeId 3. These rows spell the installment
            // column InstallmentId, while the slip rows use InstallmentID, so each list must be
            // read with its own key spelling.
            ["BoeId"] = 1, ["DocEntry"] = 10, ["DocType"] = 13, ["InstallmentId"] = 1,
            ["InstallmentValue"] = 100m, ["CompanyID"] = 1, ["Document"] = "NF-10"
        },
        new Dictionary<string, object?>
        {
            ["BoeId"] = 1, ["DocEntry"] = 11, ["DocType"] = 13, ["InstallmentId"] = 2,
            ["InstallmentValue"] = 50m, ["CompanyID"] = 1, ["Document"] = "NF-11"
        },
        new Dictionary<string, object?>
        {
            ["BoeId"] = 2, ["DocEntry"] = 20, ["DocType"] = 13, ["InstallmentId"] = 1,
            ["InstallmentValue"] = 200m, ["CompanyID"] = 1, ["Document"] = "NF-20"
        }
    };

    /// <summary>
    /// Histórico dos boletos.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterHistoricos() => new()
    {
        new Dictionary<string, object?>
        {
            // There are three history rows. The first two share BillOfExchange 1 and differ in
            // Status (1 then 2), TemplateId (10 then 20) and AutoComments. Only the second has
            // ErroEnvioEmailTemplate true, a non-empty OcorrenciaBanco and non-empty JSON columns.
            // The third row, for BillOfExchange 2, leaves out Comments, DocType, DocEntry,
            // CompanyId, DataDeEnvio, TipoDeAmbiente, OcorrenciaBanco and the JSON columns, so it
            // supplies fewer columns than the other two. DateCreate rises from row to row, so
            // sorting by that column gives the list order.
            ["BillOfExchange"] = 1, ["Status"] = 1, ["Situation"] = 3, ["AutoComments"] = "Gerado",
            ["Comments"] = "Observação gerado", ["UserName"] = "manager", ["DateCreate"] = new DateTime(2026, 8, 10),
            ["DocType"] = 13, ["DocEntry"] = 10, ["CompanyId"] = 1, ["DataDeEnvio"] = new DateTime(2026, 8, 10),
            ["TipoDeAmbiente"] = 1, ["TemplateId"] = 10, ["ErroEnvioEmailTemplate"] = false,
            ["OcorrenciaBanco"] = "", ["JsonEnviadoNaApi"] = "", ["JsonRetornoApi"] = ""
        },
        new Dictionary<string, object?>
        {
            ["BillOfExchange"] = 1, ["Status"] = 2, ["Situation"] = 3, ["AutoComments"] = "Remessa",
            ["Comments"] = "Observação remessa", ["UserName"] = "manager", ["DateCreate"] = new DateTime(2026, 8, 11),
            ["DocType"] = 13, ["DocEntry"] = 10, ["CompanyId"] = 1, ["DataDeEnvio"] = new DateTime(2026, 8, 11),
            ["TipoDeAmbiente"] = 1, ["TemplateId"] = 20, ["ErroEnvioEmailTemplate"] = true,
            ["OcorrenciaBanco"] = "Falha no envio", ["JsonEnviadoNaApi"] = "{}", ["JsonRetornoApi"] = "{}"
        },
        new Dictionary<string, object?>
        {
            ["BillOfExchange"] = 2, ["Status"] = 1, ["Situation"] = 3, ["AutoComments"] = "Gerado",
            ["UserName"] = "manager", ["DateCreate"] = new DateTime(2026, 8, 12), ["TemplateId"] = 10,
            ["ErroEnvioEmailTemplate"] = false
        }
    };

    /// <summary>
    /// Boletos avulsos.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterBoletosAvulsos() => new()
    {
        new Dictionary<string, object?>
        {
            // There are three standalone slip rows. Rows one and two hold only the required
            // columns. Row three also fills every optional column: TipoId, partner name, contract,
            // ValoMulta, JurosContratual, Desconto, Observacoes, Log, ErroProcessamento and
            // NossoNumero. ParceiroCodigo CLI-01 and EmpresaId 1 each match rows one and three.
            // FormaDePagamento PIX matches rows two and three. A filter on any of these values
            // therefore returns two rows.
            ["ParcelaId"] = 1, ["Data"] = new DateTime(2026, 8, 10), ["StatusId"] = 1,
            ["ParceiroCodigo"] = "CLI-01", ["EmpresaId"] = 1, ["FormaDePagamento"] = "BOL",
            ["DataVencimento"] = new DateTime(2026, 9, 10), ["ValorDaParcela"] = 100m
        },
        new Dictionary<string, object?>
        {
            ["ParcelaId"] = 2, ["Data"] = new DateTime(2026, 8, 11), ["StatusId"] = 2,
            ["ParceiroCodigo"] = "CLI-02", ["EmpresaId"] = 2, ["FormaDePagamento"] = "PIX",
            ["DataVencimento"] = new DateTime(2026, 10, 10), ["ValorDaParcela"] = 200m
        },
        new Dictionary<string, object?>
        {
            ["ParcelaId"] = 3, ["Data"] = new DateTime(2026, 8, 12), ["StatusId"] = 1,
            ["ParceiroCodigo"] = "CLI-01", ["EmpresaId"] = 1, ["FormaDePagamento"] = "PIX",
            ["DataVencimento"] = new DateTime(2026, 11, 10), ["ValorDaParcela"] = 300m,
            ["TipoId"] = 1, ["ParceiroNome"] = "Cliente Um", ["ContratoId"] = 7, ["ContratoDescricao"] = "Contrato 7",
            ["ValoMulta"] = 10m, ["JurosContratual"] = 5m, ["Desconto"] = 2m, ["Observacoes"] = "Boleto avulso de teste",
            ["Log"] = "", ["ErroProcessamento"] = false, ["NossoNumero"] = "AVULSO-3"
        }
    };

    /// <summary>
    /// Unlike ObterBoletoDeCobranca, this builder passes Data and DataVencimento through unchanged,
    /// so an omitted date stays null on the returned object. Every other argument is also copied as
    /// given, with no checks and no derived values.
    /// </summary>
    public static BoletoAvulso ObterBoletoAvulso(int codigo = 0, int parcelaId = 0, DateTime? data = null,
        int statusId = 0, int tipoId = 0, string? parceiroCodigo = null, string? parceiroNome = null,
        int contratoId = 0, string? contratoDescricao = null, int empresaId = 0, string? formaDePagamento = null,
        DateTime? dataVencimento = null, decimal valorDaParcela = 0m, decimal valoMulta = 0m,
        decimal jurosContratual = 0m, decimal desconto = 0m, string? observacoes = null, string? log = null,
        bool erroProcessamento = false, string? nossoNumero = null) => new BoletoAvulso
    {
        Codigo = codigo,
        ParcelaId = parcelaId,
        Data = data,
        StatusId = statusId,
        TipoId = tipoId,
        ParceiroCodigo = parceiroCodigo,
        ParceiroNome = parceiroNome,
        ContratoId = contratoId,
        ContratoDescricao = contratoDescricao,
        EmpresaId = empresaId,
        FormaDePagamento = formaDePagamento,
        DataVencimento = dataVencimento,
        ValorDaParcela = valorDaParcela,
        ValoMulta = valoMulta,
        JurosContratual = jurosContratual,
        Desconto = desconto,
        Observacoes = observacoes,
        Log = log,
        ErroProcessamento = erroProcessamento,
        NossoNumero = nossoNumero
    };

    /// <summary>
    /// Here data is a non-nullable DateTime that defaults to default(DateTime), while dataDeEnvio
    /// is nullable and passes through as null when omitted. Id and BoletoId are taken as given.
    /// Nothing links BoletoId to a slip built elsewhere, so the test must keep those numbers
    /// consistent itself.
    /// </summary>
    public static BoletoDeCobrancaHistorico ObterHistorico(int id = 0, int boletoId = 0, int status = 0, int situacao = 0,
        string? mensagem = null, string? obervacao = null, string? usuario = null, DateTime data = default,
        int tipoDocumento = 0, int docContasReceber = 0, int empresaId = 0, DateTime? dataDeEnvio = null,
        int tipoDeAmbiente = 0, int templateId = 0, bool erroEnvioEmailTemplate = false, string? ocorrenciaBanco = null,
        string? jsonEnviadoNaApi = null, string? jsonRetornoApi = null) => new BoletoDeCobrancaHistorico
    {
        Id = id, BoletoId = boletoId, Status = status, Situacao = situacao, Mensagem = mensagem, Obervacao = obervacao,
        Usuario = usuario, Data = data, TipoDocumento = tipoDocumento, DocContasReceber = docContasReceber,
        EmpresaId = empresaId, DataDeEnvio = dataDeEnvio, TipoDeAmbiente = tipoDeAmbiente, TemplateId = templateId,
        ErroEnvioEmailTemplate = erroEnvioEmailTemplate, OcorrenciaBanco = ocorrenciaBanco,
        JsonEnviadoNaApi = jsonEnviadoNaApi, JsonRetornoApi = jsonRetornoApi
    };

    /// <summary>
    /// Each money value is stored separately. ValorDaParcela, ValorDoDocumento, discounts,
    /// interest, fine and withheld tax are not derived from one another, so a test that expects
    /// them to add up must pass consistent numbers.
    /// </summary>
    public static BoletoDeCobrancaParcela ObterParcela(int id = 0, int boletoId = 0, int documentoId = 0,
        int tipoDocumento = 0, string? serialNota = null, int parcela = 0, decimal valorDaParcela = 0m,
        decimal valorDoDesconto = 0m, decimal valorDoDocumento = 0m, decimal valorDeJuros = 0m,
        decimal valorImpostoRetidoPagamento = 0m, int empresaId = 0, string? numeroNfse = null,
        decimal valorDeMulta = 0m) => new BoletoDeCobrancaParcela
    {
        Id = id, BoletoId = boletoId, DocumentoId = documentoId, TipoDocumento = tipoDocumento, SerialNota = serialNota,
        Parcela = parcela, ValorDaParcela = valorDaParcela, ValorDoDesconto = valorDoDesconto,
        ValorDoDocumento = valorDoDocumento, ValorDeJuros = valorDeJuros,
        ValorImpostoRetidoPagamento = valorImpostoRetidoPagamento, EmpresaId = empresaId, NumeroNfse = numeroNfse,
        ValorDeMulta = valorDeMulta
    };

    /// <summary>
    /// This builds the raw row for inserting an installment, using the same column keys as the rows
    /// from ObterParcelas plus the value columns. It has no id parameter, so the row carries BoeId
    /// but no key of its own. valorDeJuros is stored under FineValue, and valorDeMulta has its own
    /// ValorDeMulta key. For example, ObterParcelaParaInsercao(boletoId: 1, parcela: 2,
    /// valorDaParcela: 50m) gives BoeId 1, InstallmentId 2 and InstallmentValue 50, with the other
    /// numbers 0 and Document and NumeroNfse null.
    /// </summary>
    public static Dictionary<string, object?> ObterParcelaParaInsercao(int boletoId = 0, int documentoId = 0,
        int tipoDocumento = 0, string? serialNota = null, int parcela = 0, decimal valorDaParcela = 0m,
        decimal valorDoDesconto = 0m, decimal valorDoDocumento = 0m, decimal valorDeJuros = 0m,
        decimal valorImpostoRetidoPagamento = 0m, int empresaId = 0, string? numeroNfse = null,
        decimal valorDeMulta = 0m) => new Dictionary<string, object?>
        {
            ["BoeId"] = boletoId, ["DocEntry"] = documentoId, ["DocType"] = tipoDocumento,
            ["Document"] = serialNota, ["InstallmentId"] = parcela, ["InstallmentValue"] = valorDaParcela,
            ["DicountValue"] = valorDoDesconto, ["DocumentValue"] = valorDoDocumento, ["FineValue"] = valorDeJuros,
            ["WithholdingTaxLine"] = valorImpostoRetidoPagamento, ["CompanyID"] = empresaId,
            ["NumeroNfse"] = numeroNfse, ["ValorDeMulta"] = valorDeMulta
        };

    /// <summary>
    /// The builder sets only the document number and type. Both default to 0.
    /// </summary>
    public static IdDoDocumento ObterIdDoDocumento(int documentoId = 0, int tipoDoDocumento = 0) =>
        new IdDoDocumento { DocumentoId = documentoId, TipoDoDocumento = tipoDoDocumento };

    /// <summary>
    /// Only DocumentoId is set. Every other property keeps whatever value DocumentoOuParcela gives
    /// it when created.
    /// </summary>
    public static DocumentoOuParcela ObterDocumentoOuParcela(int documentoId = 0) =>
        new DocumentoOuParcela { DocumentoId = documentoId };

    /// <summary>
    /// Only the invoice model report query is set. All other contract properties keep their values
    /// from object creation.
    /// </summary>
    public static ContratoBancario ObterContratoBancario(string? queryRelatorioModeloFatura = null) =>
        new ContratoBancario { QueryRelatorioModeloFatura = queryRelatorioModeloFatura };

    /// <summary>
    /// When no slip is passed, the builder calls ObterBoletoDeCobranca() with all defaults, so
    /// BoletoDeCobranca is never null. That default slip has an empty installment list and
    /// DateTime.MinValue dates. The stream is stored by reference and is neither copied nor
    /// disposed here, so the caller still owns it.
    /// </summary>
    public static RelatorioModeloFatura ObterRelatorioModeloFatura(string? nome = null,
        BoletoDeCobranca? boletoDeCobranca = null, MemoryStream? relatorioImagem = null) =>
        new RelatorioModeloFatura
        {
            Nome = nome,
            BoletoDeCobranca = boletoDeCobranca ?? ObterBoletoDeCobranca(),
            RelatorioImagem = relatorioImagem
        };

    /// <summary>
    /// All four arguments are copied as given. The name and database fields default to null and the
    /// numeric codes to 0.
    /// </summary>
    public static EmpresaLocal ObterEmpresaLocal(int codigo = 0, string? bancoDeDados = null,
        int codigoDaFilial = 0, string? nomeDaEmpresa = null) => new EmpresaLocal
        {
            Codigo = codigo, BancoDeDados = bancoDeDados, CodigoDaFilial = codigoDaFilial, NomeDaEmpresa = nomeDaEmpresa
        };

    #endregion
}
