/*
 * Reads and updates document headers whose table depends on the document type. Every query is
 * therefore built per type, and several types are joined with Concat, which linq2db turns into
 * UNION ALL. Reads by id, by filters and with user fields use linq2db on the given company's
 * database, or on the connected company's when none is given. ObterPorDiApi and AtualizarAnexo
 * instead go through a DI API company inside a transaction. The Atualizar methods share one
 * private helper that runs one bulk UPDATE per document type, setting flags to Sim or raising
 * counters in SQL.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Linq;
using LinqToDB.Mapping;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using System.Reflection;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

/// <summary>
/// Headers of the SAP documents, kept in the table of each document type (OPCH, ORPC, OINV, ...);
/// documents of several types are read with UNION ALL over their tables.
/// </summary>
public class TodosOsDocumentosDoSap : Repositorio<DocumentoDoSap>, ITodosOsDocumentosDoSap
{
    /// <summary>
    /// The value written into the flag columns to mark them as set.
    /// </summary>
    private const int Sim = 1;
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    /// <summary>
    /// The mapped columns of the header, each read under the name of its property.
    /// </summary>
    private static readonly string ColunasDoDocumento = string.Join(", ", typeof(DocumentoDoSap).GetProperties()
        .Select(p => (Propriedade: p.Name, Coluna: p.GetCustomAttribute<ColumnAttribute>()?.Name))
        .Where(c => c.Coluna != null)
        .Select(c => $"\"{c.Coluna}\" AS \"{c.Propriedade}\""));

    public TodosOsDocumentosDoSap(IControleDeTransacao controleDeTransacao, IUsuarioConectado usuarioConectado,
        IEmpresaDoSapConectada empresaDoSapConectada, ITodasAsTemplateDeString todasAsTemplateDeString,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _usuarioConectado = usuarioConectado;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    /// <summary>
    /// Column names come from the attributes on DocumentoDoSap, and the table is set per query
    /// through TableName.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// A null company, or a null database name, falls back to the connected company.
    /// </summary>
    private string BancoDe(EmpresaLocal empresaLocal) => empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb;

    private IQueryable<DocumentoDoSap> ObterTabelaDoTipo(DataConnection db, int tipoDoDocumento) =>
        ObterTabela(db).TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(tipoDoDocumento));

    /// <summary>
    /// Gives null for an empty id list, so every caller checks for ids first.
    /// </summary>
    private IQueryable<DocumentoDoSap> ObterDocumentos(DataConnection db, IEnumerable<IdDoDocumento> idsDosDocumentos)
    {
        IQueryable<DocumentoDoSap> query = null;
        foreach (var documentosDoTipo in idsDosDocumentos.GroupBy(id => id.TipoDoDocumento))
        {
            var documentosIds = documentosDoTipo.Select(id => id.DocumentoId).ToList();
            var documentos = ObterTabelaDoTipo(db, documentosDoTipo.Key).Where(d => documentosIds.Contains(d.DocumentoId));
            // Two document types give two SELECTs over their own tables, joined by UNION ALL.
            query = query == null ? documentos : query.Concat(documentos);
        }

        return query;
    }

    /// <summary>
    /// An empty list ([]) asks for documents by id, not by filters (the ids' forms come first).
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public List<DocumentoDoSap> ObterPor(EmpresaLocal empresaLocal, params IdDoDocumento[] idsDosDocumentos)
    {
        // Null or no ids give an empty list without touching the database.
        if (idsDosDocumentos == null || !idsDosDocumentos.Any())
            return new List<DocumentoDoSap>();

        return Executar(BancoDe(empresaLocal), db => ObterDocumentos(db, idsDosDocumentos).ToList());
    }

    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public DocumentoDoSap ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento) =>
        ObterPor(empresaLocal, new[] { idDoDocumento }).FirstOrDefault();

    /// <summary>
    /// The type filter names the tables; the other filters are applied to each of them, then the
    /// order, the documents already paged and the row limit to the union.
    /// </summary>
    public List<DocumentoDoSap> ObterPor(EmpresaLocal empresaLocal, params IFiltroDocumentoSap[] filtros)
    {
        // Only the first type filter counts. Without one, or with no types in it, the call throws
        // before any query runs.
        var filtroPorTipo = filtros.OfType<IFiltroDocumentoSapPorTipo>().FirstOrDefault();
        if (filtroPorTipo == null || filtroPorTipo.Tipos == null || !filtroPorTipo.Tipos.Any())
            throw new Exception("Tipos de Documentos não informados!");

        return Executar(BancoDe(empresaLocal), db =>
        {
            IQueryable<DocumentoDoSap> query = null;
            // Distinct keeps a repeated type from reading its table twice.
            foreach (var tipo in filtroPorTipo.Tipos.Distinct())
            {
                var documentos = ObterTabelaDoTipo(db, tipo);
                // The type filter is skipped by reference, and a filter whose expression is null
                // adds no condition.
                foreach (var filtro in filtros.Where(f => f != filtroPorTipo))
                {
                    var expressao = filtro.ObterExpressaoParaFiltro();
                    if (expressao != null)
                        documentos = documentos.Where(expressao);
                }

                query = query == null ? documentos : query.Concat(documentos);
            }

            // Without an order filter, the union has no ORDER BY. DocumentoId breaks ties between
            // equal dates, which gives paging a fixed order.
            var ordem = filtros.OfType<IFiltroDocumentoSapPorOrder>().FirstOrDefault()?.TipoOrdenacao;
            if (ordem == TipoOrdenacaoEnum.CrescenteDaDataDoDocumento)
                query = query.OrderBy(d => d.DataDoDocumento).ThenBy(d => d.DocumentoId);
            else if (ordem == TipoOrdenacaoEnum.DecrescenteDaDataDoDocumento)
                query = query.OrderByDescending(d => d.DataDoDocumento).ThenByDescending(d => d.DocumentoId);

            // Skip comes before Take, so 50 paged rows and a limit of 25 return rows 51 to 75 of
            // the ordered union. A value of zero or less skips nothing or sets no limit.
            var paginados = filtros.OfType<IFiltroDocumentoSapPorTotalPaginados>().FirstOrDefault();
            if (paginados != null && paginados.RegistrosPaginados > 0)
                query = query.Skip(paginados.RegistrosPaginados);

            var limite = filtros.OfType<IFiltroDocumentoSapPorLimitarLinha>().FirstOrDefault();
            if (limite != null && limite.LimiteRegistro > 0)
                query = query.Take(limite.LimiteRegistro);

            return query.ToList();
        });
    }

    public DocumentoDoSap ObterComCampoDeUsuario(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, params string[] camposDeUsuario) =>
        ObterComCampoDeUsuario(empresaLocal, new List<IdDoDocumento> { idDoDocumento }, camposDeUsuario).FirstOrDefault();

    /// <summary>
    /// The documents with the values of the requested user fields (columns named U_...) in
    /// CamposDeUsuario.
    /// </summary>
    public List<DocumentoDoSap> ObterComCampoDeUsuario(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos, params string[] camposDeUsuario)
    {
        // Null or no ids give an empty list without touching the database.
        if (idsDosDocumentos == null || !idsDosDocumentos.Any())
            return new List<DocumentoDoSap>();

        return Executar(BancoDe(empresaLocal), db =>
        {
            // The headers are read first. Each requested user field then costs one query per
            // document, run against that document's own type table.
            var documentos = ObterDocumentos(db, idsDosDocumentos).ToList();
            foreach (var documento in documentos)
            {
                foreach (var campo in camposDeUsuario ?? new string[0])
                {
                    // Sql.Property uses the field name as a column name. A document that is gone
                    // since the first read leaves null.
                    documento.CamposDeUsuario[campo] = ObterTabelaDoTipo(db, documento.DocumentoTipo)
                        .Where(d => d.DocumentoId == documento.DocumentoId)
                        .Select(d => Sql.Property<object>(d, campo))
                        .FirstOrDefault();
                }
            }

            return documentos;
        });
    }

    /// <summary>
    /// The header read through the DI API, from the table of the document's type; null when it is
    /// not there.
    /// </summary>
    public virtual DocumentoDoSap ObterPorDiApi(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento)
    {
        // The transaction is completed only after the read; an exception skips Complete.
        using var controle = _controleDeTransacao.Crie();
        var company = controle.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var tabela = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(idDoDocumento.TipoDoDocumento);
        // Runs through the DI API company instead of linq2db. It selects the reflected column list
        // from the type's table by DocEntry, and gives null when no row comes back.
        var documento = company.SqlExecute<DocumentoDoSap>(
            $"SELECT {ColunasDoDocumento} FROM \"{tabela}\" WHERE \"DocEntry\" = {idDoDocumento.DocumentoId}").FirstOrDefault();
        controle.Complete();
        return documento;
    }

    /// <summary>
    /// Points the document at its attachment (AttachmentEntry) through the DI API. A document that
    /// SAP does not find is left alone; a refused update is thrown.
    /// </summary>
    public virtual void AtualizarAnexo(DocumentoDoSap documentoDoSap)
    {
        using var controle = _controleDeTransacao.Crie();
        var company = controle.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var documento = (Documents)company.GetBusinessObject((BoObjectTypes)documentoDoSap.DocumentoTipo);
        // A document SAP does not find is skipped, and the transaction still completes.
        if (documento.GetByKey(documentoDoSap.DocumentoId))
        {
            documento.AttachmentEntry = documentoDoSap.AnexoId;
            // A nonzero result from Update becomes an exception that carries the last DI API
            // error.
            if (documento.Update() != 0)
                company.ThrowExceptionForLastError($"Erro ao atualizar o anexo do documento [{documentoDoSap.DocumentoId}]");
        }

        controle.Complete();
    }

    /// <summary>
    /// A missing document counts as not closed, because null never equals Fechado.
    /// </summary>
    public bool EhDocumentoFechado(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento) =>
        ObterPor(empresaLocal, idDoDocumento)?.DocStatusEnum == StatusDoDocumentoEnum.Fechado;

    private void Atualizar(EmpresaLocal empresaLocal, IEnumerable<IdDoDocumento> idsDosDocumentos,
        Func<IUpdatable<DocumentoDoSap>, IUpdatable<DocumentoDoSap>> atualizacao)
    {
        // Null ids do nothing. This also covers the null that AtualizarComoErroGeracaoBoleto
        // passes on for a null list.
        if (idsDosDocumentos == null)
            return;

        Executar(BancoDe(empresaLocal), db =>
        {
            foreach (var documentosDoTipo in idsDosDocumentos.GroupBy(id => id.TipoDoDocumento))
            {
                var documentosIds = documentosDoTipo.Select(id => id.DocumentoId).ToList();
                // Runs one UPDATE per document type, limited to the listed ids; an id listed twice
                // still updates its row once.
                atualizacao(ObterTabelaDoTipo(db, documentosDoTipo.Key).Where(d => documentosIds.Contains(d.DocumentoId)).AsUpdatable()).Update();
            }

            // The update counts are dropped; 0 only gives Executar a value to return.
            return 0;
        });
    }

    public void AtualizarComoBoletoGeradoPeloServico(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos) =>
        Atualizar(empresaLocal, idsDosDocumentos, d => d.Set(x => x.BoletoGeradoPeloServico, Sim));

    public void AtualizarComoDanfeImpresso(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento) =>
        Atualizar(empresaLocal, new[] { idDoDocumento }, d => d
            .Set(x => x.DanfeImpresso, Sim)
            .Set(x => x.NrImpressaoNfeNfse, x => x.NrImpressaoNfeNfse + 1));

    public void AtualizarComoDanfeImpressoEmLote(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos) =>
        Atualizar(empresaLocal, idsDosDocumentos, d => d
            .Set(x => x.DanfeImpresso, Sim)
            .Set(x => x.BoletoSalvo, Sim)
            .Set(x => x.NrImpressaoNfeNfse, x => x.NrImpressaoNfeNfse + 1));

    public void AtualizarComoErroGeracaoBoleto(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosOuParcelas) =>
        Atualizar(empresaLocal, documentosOuParcelas?.Select(IdDe), d => d
            .Set(x => x.NrTentativaGerarBoleto, x => x.NrTentativaGerarBoleto + 1));

    public void AtualizarNotaComoBoletoSalvoNoDisco(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos) =>
        Atualizar(empresaLocal, idsDosDocumentos, d => d.Set(x => x.BoletoSalvo, Sim));

    public void AtualizarStatusDanfeBoletoXml(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
    {
        // The statuses go in as their int values, and the boleto status fills both StatusBoleto
        // and StatusBoletoServico.
        var statusBoleto = (int)documentoOuParcela.StatusBoletoEnum;
        var statusDanfe = (int)documentoOuParcela.StatusDanfeEnum;
        var statusXml = (int)documentoOuParcela.StatusXmlEnum;
        Atualizar(empresaLocal, new[] { IdDe(documentoOuParcela) }, d => d
            .Set(x => x.StatusBoleto, statusBoleto)
            .Set(x => x.StatusBoletoServico, statusBoleto)
            .Set(x => x.StatusDanfe, statusDanfe)
            .Set(x => x.StatusXml, statusXml));
    }

    /// <summary>
    /// Keeps only the type and document id, so an installment maps onto its document's header.
    /// </summary>
    private static IdDoDocumento IdDe(DocumentoOuParcela documentoOuParcela) =>
        new IdDoDocumento { TipoDoDocumento = documentoOuParcela.TipoDeDocumento, DocumentoId = documentoOuParcela.DocumentoId };
}
