/*
 * Reads the NF-e rows the add-on keeps for SAP sales documents and returns them as NfeTerceiro
 * results. Requested ids are grouped by SAP object type, and each group is joined in one query
 * with its own SAP document table, which supplies the serial, date and total the add-on table
 * lacks. While mapping, each row is marked authorized from its status and code, and its type is
 * changed from the add-on's code to the SAP object type. The single lookup keeps only an
 * authorized row; the list lookup drops rows carrying an error code.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesSkil;

/// <summary>
/// The NF-e of the documents as the Skill add-on records them in its user table @SKL25NFE.
/// </summary>
public class TodasAsNfesSkil : Repositorio<NfeSkil>, ITodasAsNfesSkil
{
    /// <summary>
    /// Marks a row as authorized only together with CodigoSkilNfeAutorizada in the code column;
    /// either value alone is not enough.
    /// </summary>
    private const string StatusSkilNfeAutorizada = "3";
    /// <summary>
    /// Also the one non-empty error code the list lookup keeps, so an authorized row is never
    /// filtered out as failed.
    /// </summary>
    private const string CodigoSkilNfeAutorizada = "100";
    /// <summary>
    /// A longer protocol is cut to its first 100 characters during conversion.
    /// </summary>
    private const int TamanhoMaximoDoProtocolo = 100;

    /// <summary>
    /// The document type the add-on writes for each SAP object type; a type not listed has no NF-e
    /// in the add-on.
    /// </summary>
    private static readonly Dictionary<int, string> TiposDeDocumentoNoSkil = new()
    {
        [(int)ObjetoDeDocumentoEnum.NotaFiscalDeSaida] = "NS",
        [(int)ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida] = "DN"
    };

    /// <summary>
    /// Supplies the database when the local company names none.
    /// </summary>
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public TodasAsNfesSkil(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    /// <summary>
    /// Only the add-on's columns are mapped; number, value, date and the authorized flag are filled
    /// after the join, and the XML and path fields are never read here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<NfeSkil>()
            .HasTableName("@SKL25NFE")
            .Property(n => n.DocumentoId).HasColumnName("U_DocEntry").IsPrimaryKey()
            .Property(n => n.DocumentoTipo).HasColumnName("U_tipoDocumento")
            .Property(n => n.Chave).HasColumnName("U_ChaveAcesso")
            .Property(n => n.StatusNota).HasColumnName("U_inStatus")
            .Property(n => n.Protocolo).HasColumnName("U_ProtAut")
            .Property(n => n.CodigoErro).HasColumnName("U_cdErro")
            .Property(n => n.Numero).IsNotColumn()
            .Property(n => n.ValorNota).IsNotColumn()
            .Property(n => n.DataEmissao).IsNotColumn()
            .Property(n => n.XmlNfe).IsNotColumn()
            .Property(n => n.XmlRecibo).IsNotColumn()
            .Property(n => n.XmlCancelamento).IsNotColumn()
            .Property(n => n.CaminhoDanfe).IsNotColumn()
            .Property(n => n.CaminhoPdf).IsNotColumn()
            .Property(n => n.Autorizada).IsNotColumn();
    }

    /// <summary>
    /// The first authorized NF-e of the document (status and code both authorized), or null.
    /// </summary>
    public NfeTerceiro? ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento)
    {
        // Passes a one-item list so both lookups share the grouped query; a row with status "3"
        // but no code "100" is skipped, and then null is returned.
        var nfe = ObterRegistros(empresaLocal, [idDoDocumento]).FirstOrDefault(x => x.Autorizada);
        return nfe == null ? null : ConverterEmNfeTerceiro(nfe);
    }

    /// <summary>
    /// Every NF-e of the documents whatever its status, leaving out those the add-on marked with an
    /// error code.
    /// </summary>
    public List<NfeTerceiro> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos)
    {
        // Keeps a row whose error code is null, empty or "100"; e.g. codes null, "100" and "204"
        // keep the first two.
        return ObterRegistros(empresaLocal, idsDosDocumentos)
            .Where(x => string.IsNullOrEmpty(x.CodigoErro) || x.CodigoErro == CodigoSkilNfeAutorizada)
            .Select(ConverterEmNfeTerceiro)
            .ToList();
    }

    private List<NfeSkil> ObterRegistros(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos)
    {
        // Ids whose object type is not in TiposDeDocumentoNoSkil are dropped before grouping, so
        // they never produce a query or a result.
        var grupos = idsDosDocumentos
            .Where(d => TiposDeDocumentoNoSkil.ContainsKey(d.TipoDoDocumento))
            .GroupBy(d => d.TipoDoDocumento)
            .ToList();

        // Nothing left to look up, so the database is never opened; an empty input list also ends
        // here.
        if (grupos.Count == 0) return [];

        // Uses the local company's database, or the connected company's when that is null; all
        // groups run inside this one Executar call.
        return Executar(empresaLocal.BancoDeDados ?? _empresaDoSapConectada.CompanyDb, db =>
        {
            var nfes = new List<NfeSkil>();

            // Each document type is read from its own SAP table, so each group gets its own query.
            foreach (var grupo in grupos)
            {
                var ids = grupo.Select(x => x.DocumentoId).ToList();
                // Safe to index, because the groups were built only from types present in the
                // dictionary.
                var tipoNoSkil = TiposDeDocumentoNoSkil[grupo.Key];

                // The join matches on entry number alone, so the later filter on the add-on's type
                // code ("NS" or "DN") discards a row recorded for the other document type under
                // the same entry number.
                var linhas = ObterTabela<DocumentoDoSap>(db)
                    .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(grupo.Key))
                    .Where(doc => ids.Contains(doc.DocumentoId))
                    .InnerJoin(
                        ObterTabela(db),
                        (doc, nfe) => doc.DocumentoId == nfe.DocumentoId,
                        (doc, nfe) => new { doc.NumeroSerial, doc.DataDoDocumento, doc.ValorTotal, nfe })
                    .Where(x => x.nfe.DocumentoTipo == tipoNoSkil)
                    .ToList();

                nfes.AddRange(linhas.Select(x =>
                {
                    // Replaces the add-on's code with the SAP object type number as text, so
                    // callers get back the same type values they passed in.
                    x.nfe.DocumentoTipo = grupo.Key.ToString();
                    x.nfe.Numero = x.NumeroSerial.ToString();
                    x.nfe.DataEmissao = x.DataDoDocumento;
                    x.nfe.ValorNota = x.ValorTotal;
                    // Example: status "3" with code "100" gives true; status "3" with a null code,
                    // or status "2" with code "100", gives false.
                    x.nfe.Autorizada = x.nfe.StatusNota == StatusSkilNfeAutorizada && x.nfe.CodigoErro == CodigoSkilNfeAutorizada;
                    return x.nfe;
                }));
            }

            return nfes;
        });
    }

    /// <summary>
    /// Copies the row field by field, without CaminhoDanfe and Autorizada. A 130-character protocol
    /// becomes its first 100 characters; null or shorter protocols pass through unchanged.
    /// </summary>
    private static NfeTerceiro ConverterEmNfeTerceiro(NfeSkil nfe) => new()
    {
        DocumentoId = nfe.DocumentoId,
        DocumentoTipo = nfe.DocumentoTipo,
        Numero = nfe.Numero,
        ValorNota = nfe.ValorNota,
        DataEmissao = nfe.DataEmissao,
        Chave = nfe.Chave,
        StatusNota = nfe.StatusNota,
        Protocolo = nfe.Protocolo is { Length: > TamanhoMaximoDoProtocolo } ? nfe.Protocolo.Substring(0, TamanhoMaximoDoProtocolo) : nfe.Protocolo,
        XmlNfe = nfe.XmlNfe,
        XmlRecibo = nfe.XmlRecibo,
        XmlCancelamento = nfe.XmlCancelamento,
        CaminhoPdf = nfe.CaminhoPdf
    };
}
