/*
 * Reads document installments from an installment table chosen per query, and sets their due dates
 * through a DI API transaction. Every reader funnels into ObterParcelas. It groups the ids by
 * document type and runs one query per installment table, plus one more query per installment for
 * each requested user field. AtualizarVencimentoDasParcelas groups installments by document, so
 * each document is loaded and updated once. All of this happens inside one transaction, which is
 * completed only if no exception escapes.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// Installments of the SAP documents, kept in the installment table of each document type
/// (OPCH -> PCH6, ORPC -> RPC6, ...); their due dates are changed through the DI API.
/// </summary>
public class TodasAsParcelasDosDocumentosDoSap : Repositorio<ParcelaDoDocumentoDoSap>, ITodasAsParcelasDosDocumentosDoSap
{
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodasAsParcelasDosDocumentosDoSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado, ITodasAsTemplateDeString todasAsTemplateDeString, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    /// <summary>
    /// Nothing is mapped fluently; each query sets its own table through TableName.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// A null parcelasIds means every installment of the documents, and a null camposDeUsuario
    /// means no user fields are read.
    /// </summary>
    private List<ParcelaDoDocumentoDoSap> ObterParcelas(string bancoDeDados, IEnumerable<IdDoDocumento> idsDosDocumentos,
        List<int> parcelasIds = null, string[] camposDeUsuario = null)
    {
        // When there are no ids, an empty list comes back before any connection is opened.
        if (idsDosDocumentos == null || !idsDosDocumentos.Any())
            return new List<ParcelaDoDocumentoDoSap>();

        // A null database name falls back to the connected company's database.
        return Executar(bancoDeDados ?? _empresaDoSapConectada.CompanyDb, db =>
        {
            var parcelas = new List<ParcelaDoDocumentoDoSap>();
            foreach (var documentosDoTipo in idsDosDocumentos.GroupBy(id => id.TipoDoDocumento))
            {
                var documentosIds = documentosDoTipo.Select(id => id.DocumentoId).ToList();
                // Drops the first letter of the header table and appends 6, so OPCH becomes PCH6.
                var tabela = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(documentosDoTipo.Key).Substring(1) + "6";
                var query = ObterTabela(db).TableName(tabela).Where(p => documentosIds.Contains(p.DocEntry));
                if (parcelasIds != null)
                    query = query.Where(p => parcelasIds.Contains(p.InstlmntID));

                var parcelasDoTipo = query.ToList();
                foreach (var parcela in parcelasDoTipo)
                {
                    // Each user field costs one extra query per installment: 10 installments and 2
                    // fields run 20 extra queries. Sql.Property reads the column by the given
                    // name, and a missing row leaves null in CamposDeUsuario.
                    foreach (var campo in camposDeUsuario ?? new string[0])
                    {
                        parcela.CamposDeUsuario[campo] = ObterTabela(db).TableName(tabela)
                            .Where(p => p.DocEntry == parcela.DocEntry && p.InstlmntID == parcela.InstlmntID)
                            .Select(p => Sql.Property<object>(p, campo))
                            .FirstOrDefault();
                    }
                }

                parcelas.AddRange(parcelasDoTipo);
            }

            return parcelas;
        });
    }

    public List<ParcelaDoDocumentoDoSap> ObterTodasPor(EmpresaLocal empresaLocal, IEnumerable<IdDoDocumento> idsDosDocumentos) =>
        ObterParcelas(empresaLocal?.BancoDeDados, idsDosDocumentos);

    /// <summary>
    /// Gives null when the installment is not found.
    /// </summary>
    public ParcelaDoDocumentoDoSap ObterPor(EmpresaLocal empresaLocal, IEnumerable<IdDoDocumento> idsDosDocumentos, int parcelaId) =>
        ObterParcelas(empresaLocal?.BancoDeDados, idsDosDocumentos, new List<int> { parcelaId }).FirstOrDefault();

    public ParcelaDoDocumentoDoSap ObterComCampoDeUsuario(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId, params string[] camposDeUsuario) =>
        ObterParcelas(empresaLocal?.BancoDeDados, new[] { idDoDocumento }, new List<int> { parcelaId }, camposDeUsuario).FirstOrDefault();

    /// <summary>
    /// Unlike the other readers, this one takes the database name directly and last; a null name
    /// falls back as above.
    /// </summary>
    public List<ParcelaDoDocumentoDoSap> ObterPorComCampoDeUsuario(List<IdDoDocumento> idsDosDocumentos, List<int> parcelasIds, string[] camposDeUsuario, string bancoDeDados = null) =>
        ObterParcelas(bancoDeDados, idsDosDocumentos, parcelasIds, camposDeUsuario);

    /// <summary>
    /// An installment is paid or closed when its status is closed or what was paid reaches its
    /// total.
    /// </summary>
    public bool EhParcelaPagaOuFechada(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId)
    {
        var parcela = ObterPor(empresaLocal, new[] { idDoDocumento }, parcelaId);
        // A missing installment counts as not paid. With PaidToDate 100 and InsTotal 100, the
        // installment counts as paid even while its status is open.
        return parcela != null && (parcela.DocStatusEnum == StatusDoDocumentoEnum.Fechado || parcela.PaidToDate >= parcela.InsTotal);
    }

    /// <summary>
    /// Sets the due date of the installments, one update a document (installment n is line n - 1
    /// of the DI API). A document missing in SAP is thrown; a refused update is thrown too, or,
    /// when desconsiderarBoletosInconsistentes, written in the installments' LogErros and handed back.
    /// </summary>
    public virtual List<DocumentoOuParcela> AtualizarVencimentoDasParcelas(EmpresaLocal empresaLocal, List<DocumentoOuParcela> parcelasDosDocumentos, bool desconsiderarBoletosInconsistentes)
    {
        // Collects the installments of refused documents, only when
        // desconsiderarBoletosInconsistentes is set.
        var parcelasComErro = new List<DocumentoOuParcela>();
        using (var transacao = _controleDeTransacao.Crie())
        {
            var company = transacao.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);
            // Grouping by type and document means each document is fetched and updated once,
            // however many of its installments change.
            foreach (var parcelasDoDocumento in parcelasDosDocumentos.GroupBy(p => new { p.TipoDeDocumento, p.DocumentoId }))
            {
                var documento = (SAPbobsCOM.Documents)company.GetBusinessObject((SAPbobsCOM.BoObjectTypes)parcelasDoDocumento.Key.TipoDeDocumento);
                // Throwing here stops every later document and skips Complete.
                if (!documento.GetByKey(parcelasDoDocumento.Key.DocumentoId))
                    throw new Exception($"Documento {parcelasDoDocumento.Key.DocumentoId} não encontrado no sap");

                foreach (var parcela in parcelasDoDocumento)
                {
                    documento.Installments.SetCurrentLine(parcela.ParcelaId - 1);
                    documento.Installments.DueDate = parcela.VencimentoDaParcela;
                }

                // Update returns 0 on success, and the loop moves on to the next document.
                if (documento.Update() == 0)
                    continue;

                var erro = company.GetLastErrorDescription();
                // Without the flag, the first refusal ends the loop and Complete is never reached.
                if (!desconsiderarBoletosInconsistentes)
                    throw new Exception(erro);

                // Every installment of the refused document gets the same error text, even those
                // whose new dates were valid.
                foreach (var parcela in parcelasDoDocumento)
                {
                    parcela.LogErros = erro;
                    parcelasComErro.Add(parcela);
                }
            }

            // Reached only when no exception escaped, which includes the case where some documents
            // were refused under the flag.
            transacao.Complete();
        }

        return parcelasComErro;
    }
}
