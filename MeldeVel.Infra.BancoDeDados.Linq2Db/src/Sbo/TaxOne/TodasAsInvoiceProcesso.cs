/*
 * Reads TaxOne's NF-e process rows for a local company and completes them with data from the
 * matching SAP documents. Rows are limited to the TaxOne entities tied to the company's database
 * and to the authorized status ids; the list lookup also drops cancelled rows. The process table
 * is read from the business database on cloud setups and from the shared TaxOne database
 * otherwise. The SAP documents always come from the company's own database, and ComDadosDaNota
 * fills date, serial, total and series with one query per document type.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne;

/// <summary>
/// The NF-e transmissions of TaxOne (its Process table), read for the TaxOne entities of a local
/// company: only authorized, not cancelled ones count.
/// </summary>
public class TodasAsInvoiceProcesso : Repositorio<InvoiceProcesso>, ITodasAsInvoiceProcesso
{
    /// <summary>
    /// Tells whether the setup is cloud, which decides the database that holds the process table.
    /// </summary>
    private readonly ITipoDeAmbiente _tipoDeAmbiente;
    /// <summary>
    /// Lists the TaxOne entities of a company database; their codes are the CompanyId values a
    /// process must carry.
    /// </summary>
    private readonly ITodasAsTaxOneEntidade _todasAsTaxOneEntidade;
    /// <summary>
    /// Process status ids accepted as authorized; a row with any other status is never returned by
    /// either lookup.
    /// </summary>
    private static readonly List<int> StatusNfeAutorizada = new() { 4, 24 };
    private const string BancoDeDadosTaxOne = "SBO_TaxOne";

    public TodasAsInvoiceProcesso(IControleDeTransacao controleDeTransacao, ITipoDeAmbiente tipoDeAmbiente,
        ITodasAsTaxOneEntidade todasAsTaxOneEntidade, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _tipoDeAmbiente = tipoDeAmbiente;
        _todasAsTaxOneEntidade = todasAsTaxOneEntidade;
    }

    /// <summary>
    /// The last six properties are not columns; ComDadosDaNota fills them from the SAP document
    /// after the read.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<InvoiceProcesso>()
            .HasTableName("Process")
            .Property(p => p.NumeroLote).HasColumnName("BatchId").IsPrimaryKey().IsIdentity()
            .Property(p => p.EmpresaId).HasColumnName("CompanyId")
            .Property(p => p.TipoDocumento).HasColumnName("DocType")
            .Property(p => p.DocumentoId).HasColumnName("DocEntry")
            .Property(p => p.DataCriacao).HasColumnName("CreateDate")
            .Property(p => p.ChaveNfe).HasColumnName("KeyNfe")
            .Property(p => p.Status).HasColumnName("StatusId")
            .Property(p => p.Manual).HasColumnName("IsManual")
            .Property(p => p.Cancelada).HasColumnName("IsCanceled")
            .Property(p => p.ChargeBack).HasColumnName("IsChargeBack")
            .Property(p => p.Inutilizada).HasColumnName("IsDisabling")
            .Property(p => p.EnderecoEntrega).HasColumnName("DeliveryAddress")
            .Property(p => p.NumeroProtocolo).HasColumnName("ProtocolNumber")
            .Property(p => p.ModeloId).HasColumnName("ModelId")
            .Property(p => p.VersaoLayoutId).HasColumnName("LayoutVersionId")
            .Property(p => p.VersaoLayout).HasColumnName("LayoutVersion")
            .Property(p => p.TipoEmissao).HasColumnName("EmissionTypeId")
            .Property(p => p.EntidadeLocalRetirada).HasColumnName("EntidadeRetiradaId")
            .Property(p => p.DestinoOperacao).HasColumnName("DestinoOperacao")
            .Property(p => p.EmailCopia).HasColumnName("EmailCopia")
            .Property(p => p.GeraTagDecolucaoIpi).HasColumnName("GenerateTagDevolutionIpi")
            .Property(p => p.NaoDestacarDescontoRodape).HasColumnName("NotPrintFooterDisc")
            .Property(p => p.DataDeAutorizacao).HasColumnName("DataDeAutorizacao")
            .Property(p => p.TipoDeDocumentoEnum).IsNotColumn()
            .Property(p => p.StatusEnum).IsNotColumn()
            .Property(p => p.DataEmissao).IsNotColumn()
            .Property(p => p.NumeroSerial).IsNotColumn()
            .Property(p => p.ValorTotal).IsNotColumn()
            .Property(p => p.SerieNotaFiscal).IsNotColumn();
    }

    /// <summary>
    /// On cloud setups TaxOne's tables are in the business database, otherwise in the shared one.
    /// </summary>
    private string BancoDeDados(IEmpresaLocal empresaLocal) => _tipoDeAmbiente.AmbienteCloud ? empresaLocal.BancoDeDados : BancoDeDadosTaxOne;

    /// <summary>
    /// Looks up the entities by the company's database name and keeps only their codes for the
    /// CompanyId filter; with no entities, no process can match.
    /// </summary>
    private List<int> EntidadesIds(IEmpresaLocal empresaLocal) =>
        _todasAsTaxOneEntidade.ObterPor(empresaLocal.BancoDeDados).Select(t => t.Codigo).ToList();

    /// <summary>
    /// Unlike the list lookup, this one does not exclude cancelled processes. Without a match it
    /// returns null; otherwise the process goes in a one-item list so ComDadosDaNota can complete
    /// it.
    /// </summary>
    public InvoiceProcesso ObterPor(IEmpresaLocal empresaLocal, int tipoDocumento, int documentoId)
    {
        var entidadesIds = EntidadesIds(empresaLocal);
        var processo = ObterSimplesPor(BancoDeDados(empresaLocal), p => entidadesIds.Contains(p.EmpresaId) && p.TipoDocumento == tipoDocumento
            && p.DocumentoId == documentoId && StatusNfeAutorizada.Contains(p.Status));
        return processo == null ? null : ComDadosDaNota(empresaLocal, [processo]).First();
    }

    public List<InvoiceProcesso> ObterPorAutorizacao(IEmpresaLocal empresaLocal, List<IdDoDocumento> idsDocumento)
    {
        var entidadesIds = EntidadesIds(empresaLocal);
        // Ids and distinct types become two plain lists for the SQL filter; duplicate ids only
        // repeat a Contains value.
        var documentosIds = idsDocumento.Select(d => d.DocumentoId).ToList();
        var documentosTipos = idsDocumento.Select(d => d.TipoDoDocumento).Distinct().ToList();
        return ComDadosDaNota(empresaLocal, ObterPor(BancoDeDados(empresaLocal), p => entidadesIds.Contains(p.EmpresaId) && documentosIds.Contains(p.DocumentoId)
            && documentosTipos.Contains(p.TipoDocumento) && StatusNfeAutorizada.Contains(p.Status) && !p.Cancelada));
    }

    /// <summary>
    /// The issue date, serial, total and series of each process come from its SAP document (the
    /// table of its document type, in the company database).
    /// </summary>
    private List<InvoiceProcesso> ComDadosDaNota(IEmpresaLocal empresaLocal, List<InvoiceProcesso> processos)
    {
        // One query per document type, because each type lives in its own SAP table; an empty
        // process list runs no query.
        foreach (var grupo in processos.GroupBy(p => p.TipoDocumento))
        {
            var ids = grupo.Select(p => p.DocumentoId).ToList();
            // Always the company database, even when the processes came from the shared TaxOne
            // database.
            var documentos = Executar(empresaLocal.BancoDeDados, db => ObterTabela<DocumentoDoSap>(db)
                .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(grupo.Key))
                .Where(d => ids.Contains(d.DocumentoId))
                .Select(d => new { d.DocumentoId, d.DataDoDocumento, d.NumeroSerial, d.ValorTotal, d.Serie })
                .ToList());

            foreach (var processo in grupo)
            {
                // A process whose SAP document is not found keeps its date, serial, total and
                // series unset instead of failing.
                var documento = documentos.FirstOrDefault(d => d.DocumentoId == processo.DocumentoId);
                if (documento == null) continue;
                processo.DataEmissao = documento.DataDoDocumento;
                processo.NumeroSerial = documento.NumeroSerial.ToString();
                processo.ValorTotal = documento.ValorTotal;
                processo.SerieNotaFiscal = documento.Serie;
            }
        }

        // The same list is returned, with its items changed in place.
        return processos;
    }
}
