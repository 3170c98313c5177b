/*
 * Reads third-party NF-e records for SAP documents by joining each document table with the ObtaVan
 * NF-e and XML tables, then projecting the rows into NfeTerceiro. Both ObterPor overloads pick a
 * database and hand their ids to ObterQuery. ObterQuery groups the ids by document type, builds
 * one query per type against that type's table, and unions them into a single deferred query. The
 * single-id overload keeps only the first row with an authorized status, while the list overload
 * returns every row.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesObtaVan;

public class TodasAsNfeObtaVan : Repositorio<Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro>, Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan.ITodasAsNfeObtaVan
{
    /// <summary>
    /// Status values, compared as strings against StatusNota, that the single-id lookup accepts.
    /// </summary>
    private List<string> StatusObtaVanNfeAutorizada => ["2"];
    
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    
    private const int Zero = 0;


    public TodasAsNfeObtaVan(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        
    }

    public Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro? ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento)
    {
        // When the local company has no database name, the connected SAP company's database is
        // used.
        return Executar(empresaLocal.BancoDeDados  ?? _empresaDoSapConectada.CompanyDb, db =>
        {
            var nfeTerceiro = ObterQuery(db, [idDoDocumento]);
            
            // Returns null when no joined row has status "2". Rows with any other status are
            // skipped rather than returned.
            return nfeTerceiro.FirstOrDefault(x => StatusObtaVanNfeAutorizada.Contains(x.StatusNota));
        });
    }

    public List<Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idDoDocumento)
    {
        return Executar(empresaLocal.BancoDeDados  ?? _empresaDoSapConectada.CompanyDb, db =>
        {
            var nfeTerceiro = ObterQuery(db, idDoDocumento);

            // There is no status filter here, so rows of any status come back. ToList runs the
            // whole unioned query at this point.
            return nfeTerceiro.ToList();
        });        
    }

    
    
    
    private IQueryable<Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro> ObterQuery(DataConnection db, List<IdDoDocumento> idsDoDocumento)
    {
        var configNfe = ObterTabela<NfeConfigObtaVan>(db);
        
        // Each type gets its own group because each type's documents sit in a different table. For
        // example, ids (A,1), (A,2) and (B,5) give groups A:[1,2] and B:[5]. An empty list makes
        // First() below throw InvalidOperationException.
        var registrosBanco = idsDoDocumento.GroupBy(d => d.TipoDoDocumento) 
            .ToList(); 

        List<string> tipoDocumento = registrosBanco.Select(x => x.Key.ToString()).ToList();
        
        // These ids filter both the document table here and the NF-e rows further down.
        List<int> docEntriesDoPrimeiroRegistro = registrosBanco.First().Select(x => x.DocumentoId).ToList();
        
        var documentoSapQuery = ObterTabela<DocumentoDoSap>(db)
            .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(registrosBanco.First().Key))
            .Where(x => docEntriesDoPrimeiroRegistro.Contains(x.DocumentoId)); 
            

        var nfesQuery = ObterTabela<NfeObtaVan>(db);
            
        var innerQueryDoc = documentoSapQuery.InnerJoin(
            nfesQuery,
            (doc, nfe) => doc.DocumentoId == nfe.DocumentoId,
            (doc, nfe) => new { doc, nfe });
        
        var innerQueryXML = ObterTabela<NfeXmlObtaVan>(db);

        var nfe = innerQueryDoc.InnerJoin(
            innerQueryXML,
                (doc, xml) => doc.nfe.DocumentoId == xml.DocumentoId && doc.nfe.DocumentoTipo == xml.DocumentoTipo,
                (doc, xml) => new { doc.doc , doc.nfe , xml} 
                );

        var tipoDoPrimeiroRegistro = registrosBanco.First().Key.ToString();
        // The type filter on the NF-e side keeps NF-e rows for other types that share a
        // DocumentoId from joining to this table's documents.
        var nfeDoPrimeiroRegistro = nfe.Where(nfe => nfe.nfe.DocumentoTipo == tipoDoPrimeiroRegistro && docEntriesDoPrimeiroRegistro.Contains(nfe.nfe.DocumentoId)); 
        

        var nfesTerceiro = nfeDoPrimeiroRegistro.Select(doc => new Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro()
        {
            DocumentoId = doc.nfe.DocumentoId,
            DocumentoTipo = doc.nfe.DocumentoTipo,
            Chave = doc.nfe.Chave,
            DataEmissao =  doc.doc.DataDoDocumento,
            Numero = doc.doc.NumeroSerial.ToString(),
            ValorNota = doc.doc.ValorTotal,
            StatusNota = doc.nfe.StatusNfe.ToString(),
            Protocolo = doc.nfe.Protocolo,
            XmlNfe = doc.xml.XmlNfe,
            XmlRecibo = doc.xml.XmlRecibo,
            XmlCancelamento = doc.xml.XmlCancelamento,
            CaminhoPdf = configNfe.Where(c => (c.FilialId ?? 0) == doc.doc.FilialId || (c.FilialId ?? 0) == 0)
                            .Min(x => x.CaminhoPdf.ToString().Substring(0, 5000) ?? "")
        });
        
        
        
        // Starting at index 1 skips the first group, which was built above. With groups A and B,
        // only B goes through this loop.
        foreach (var registo in registrosBanco.Skip(Zero + 1))
        {
            var idDoDocumento = registo.Select(x => x.DocumentoId).ToList();
            var docQueryNVezes = ObterTabela<DocumentoDoSap>(db)
                .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(registo.Key))
                .Where(x => idDoDocumento.Contains(x.DocumentoId)); 
            

            var nfesQueryNVezes = ObterTabela<NfeObtaVan>(db);
            
            var innerQueryDocNVezes = docQueryNVezes.InnerJoin(
                nfesQueryNVezes,
                (doc, nfe) => doc.DocumentoId == nfe.DocumentoId,
                (doc, nfe) => new { doc, nfe });
            
            var innerQueryXMLNVezes = ObterTabela<NfeXmlObtaVan>(db);

            var nfeNvezes = innerQueryDocNVezes.InnerJoin(
                innerQueryXMLNVezes,
                (doc, xml) => doc.nfe.DocumentoId == xml.DocumentoId && doc.nfe.DocumentoTipo == xml.DocumentoTipo,
                (doc, xml) => new { doc.doc , doc.nfe , xml} 
            );

            var tipoDoRegistro = registo.Key.ToString();
            // The steps match the first-group query, but they use this group's table, type and
            // ids.
            var nfeDoRegistro = nfeNvezes.Where(nfe => nfe.nfe.DocumentoTipo == tipoDoRegistro && idDoDocumento.Contains(nfe.nfe.DocumentoId)); 
            

            var nfesTerceiroNVezes = nfeDoRegistro.Select(doc => new Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro()
            {
                DocumentoId = doc.nfe.DocumentoId,
                DocumentoTipo = doc.nfe.DocumentoTipo,
                Chave = doc.nfe.Chave,
                DataEmissao =  doc.doc.DataDoDocumento,
                Numero = doc.doc.NumeroSerial.ToString(),
                ValorNota = doc.doc.ValorTotal,
                StatusNota = doc.nfe.StatusNfe.ToString(),
                Protocolo = doc.nfe.Protocolo,
                XmlNfe = doc.xml.XmlNfe,
                XmlRecibo = doc.xml.XmlRecibo,
                XmlCancelamento = doc.xml.XmlCancelamento,
                CaminhoPdf = configNfe.Where(c => (c.FilialId ?? 0) == doc.doc.FilialId || (c.FilialId ?? 0) == 0)
                    .Min(x => x.CaminhoPdf.ToString().Substring(0, 5000) ?? "")
            });
            
            // Union removes duplicate rows, unlike Concat. The result stays deferred until a
            // caller materializes it.
            nfesTerceiro = nfesTerceiro.Union(nfesTerceiroNVezes);
        }
        
        return nfesTerceiro;
    }
}
