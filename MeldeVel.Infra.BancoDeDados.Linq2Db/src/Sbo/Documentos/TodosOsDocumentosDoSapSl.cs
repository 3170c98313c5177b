using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// The SAP documents read and flagged in the company database as in TodosOsDocumentosDoSap; the
/// attachment of a document is set through the Service Layer entity of its type.
/// </summary>
public class TodosOsDocumentosDoSapSl : TodosOsDocumentosDoSap
{
    internal static readonly Dictionary<int, string> RecursosDaServiceLayer = new()
    {
        [(int)ObjetoDeDocumentoEnum.NotaFiscalDeSaida] = "Invoices",
        [(int)ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida] = "CreditNotes",
        [(int)ObjetoDeDocumentoEnum.Order] = "Orders",
        [(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada] = "PurchaseInvoices",
        [(int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra] = "PurchaseCreditNotes",
        [(int)ObjetoDeDocumentoEnum.NotaFiscalDeSaidaDeDowPayment] = "DownPayments",
        [(int)ObjetoDeDocumentoEnum.NotaFiscalDeEntradaDeDowPayment] = "PurchaseDownPayments",
    };

    private readonly IServiceLayerApi _serviceLayerApi;

    public TodosOsDocumentosDoSapSl(IControleDeTransacao controleDeTransacao, IUsuarioConectado usuarioConectado,
        IEmpresaDoSapConectada empresaDoSapConectada, ITodasAsTemplateDeString todasAsTemplateDeString,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, IServiceLayerApi serviceLayerApi,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, usuarioConectado, empresaDoSapConectada, todasAsTemplateDeString,
            tiposDeConexaoComBancoDeDados, mapeamentoCache)
    {
        _serviceLayerApi = serviceLayerApi;
    }

    /// <summary>
    /// With no DI API, the header is read from the document's table in the company database.
    /// </summary>
    public override DocumentoDoSap ObterPorDiApi(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento) =>
        ObterPor(empresaLocal, idDoDocumento);

    /// <summary>
    /// Sets the attachment (AttachmentEntry) of the document; a refusal of the Service Layer is
    /// thrown.
    /// </summary>
    public override void AtualizarAnexo(DocumentoDoSap documentoDoSap)
    {
        var recurso = RecursosDaServiceLayer[documentoDoSap.DocumentoTipo];
        _serviceLayerApi.ObterServiceLayer()
            .Request($"{recurso}({documentoDoSap.DocumentoId})")
            .PatchAsync(new { AttachmentEntry = documentoDoSap.AnexoId })
            .Wait();
    }
}
