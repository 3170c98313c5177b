/*
 * Keeps the inherited readers and replaces the DI API due-date update with one Service Layer PATCH
 * per document. Each PATCH sends only the installment numbers and their new due dates. No
 * transaction is opened here, so each document's PATCH stands on its own.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// The installments read from the company database as in TodasAsParcelasDosDocumentosDoSap; their
/// due dates are changed through the Service Layer entity of the document type
/// (DocumentInstallments).
/// </summary>
public class TodasAsParcelasDosDocumentosDoSapSl : TodasAsParcelasDosDocumentosDoSap
{
    private readonly IServiceLayerApi _serviceLayerApi;

    public TodasAsParcelasDosDocumentosDoSapSl(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado, ITodasAsTemplateDeString todasAsTemplateDeString, IServiceLayerApi serviceLayerApi,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, empresaDoSapConectada, usuarioConectado, todasAsTemplateDeString, mapeamentoCache)
    {
        _serviceLayerApi = serviceLayerApi;
    }

    /// <summary>
    /// One update a document; a refusal is thrown, or, when desconsiderarBoletosInconsistentes,
    /// written in the installments' LogErros and handed back.
    /// </summary>
    public override List<DocumentoOuParcela> AtualizarVencimentoDasParcelas(EmpresaLocal empresaLocal, List<DocumentoOuParcela> parcelasDosDocumentos, bool desconsiderarBoletosInconsistentes)
    {
        var parcelasComErro = new List<DocumentoOuParcela>();
        // Grouping by type and document sends one request per document, however many of its
        // installments change.
        foreach (var parcelasDoDocumento in parcelasDosDocumentos.GroupBy(p => new { p.TipoDeDocumento, p.DocumentoId }))
        {
            // The Service Layer entity name is looked up by the document type.
            var recurso = TodosOsDocumentosDoSapSl.RecursosDaServiceLayer[parcelasDoDocumento.Key.TipoDeDocumento];
            // Installments are addressed by InstallmentId as they are, with no shift to 0-based
            // lines as in the DI API form.
            var documento = new
            {
                DocumentInstallments = parcelasDoDocumento.Select(p => new
                {
                    InstallmentId = p.ParcelaId,
                    DueDate = p.VencimentoDaParcela.ToString("yyyy-MM-dd")
                }).ToList()
            };

            // Without the flag, the exception escapes and later documents are not patched;
            // documents already patched are not undone by this method.
            try
            {
                _serviceLayerApi.ObterServiceLayer().Request($"{recurso}({parcelasDoDocumento.Key.DocumentoId})").PatchAsync(documento).Wait();
            }
            catch (Exception excecao) when (desconsiderarBoletosInconsistentes)
            {
                foreach (var parcela in parcelasDoDocumento)
                {
                    // Wait wraps failures in an AggregateException, so the inner exception's
                    // message is kept when there is one.
                    parcela.LogErros = (excecao.InnerException ?? excecao).Message;
                    parcelasComErro.Add(parcela);
                }
            }
        }

        return parcelasComErro;
    }
}
