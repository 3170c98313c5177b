/*
 * Reads the NFS-e rows the add-on keeps for SAP documents and returns them as NfseTerceiro
 * results. Ids are grouped by SAP object type, and each group is joined with its SAP document
 * table for serial, date and total. A left join with the branch table then adds the branch's CNPJ.
 * The company details are read once before the queries and supply the CNPJ when a branch has none.
 * The single lookup keeps only status "10001"; the list lookup returns every row.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesSkil;

/// <summary>
/// The NFS-e of the documents as the Skill add-on records them in its user table
/// @SKILL_NOFSNFSE001 (one row a document entry; the table holds no document type).
/// </summary>
public class TodasAsNfsesSkil : Repositorio<NfseSkil>, ITodasAsNfsesSkil
{
    /// <summary>
    /// The only status the single-document lookup accepts as authorized; no error code is checked.
    /// </summary>
    private const string StatusSkilNfseAutorizada = "10001";

    /// <summary>
    /// Source of the company CNPJ used when a document's branch has no CNPJ.
    /// </summary>
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;

    public TodasAsNfsesSkil(IControleDeTransacao controleDeTransacao, IDetalhesDaEmpresa detalhesDaEmpresa, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _detalhesDaEmpresa = detalhesDaEmpresa;
    }

    /// <summary>
    /// Type, value and date are not columns; they are taken from the SAP document during the query.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<NfseSkil>()
            .HasTableName("@SKILL_NOFSNFSE001")
            .Property(n => n.DocumentoId).HasColumnName("U_NrDocEntry").IsPrimaryKey()
            .Property(n => n.Chave).HasColumnName("U_NrRetNFSE")
            .Property(n => n.StatusNota).HasColumnName("U_CdStatus")
            .Property(n => n.Protocolo).HasColumnName("U_CdProtocoloNFSE")
            .Property(n => n.Numero).HasColumnName("U_NrNFSE")
            .Property(n => n.NumeroRps).HasColumnName("U_NrRPS")
            .Property(n => n.HoraEmissao).HasColumnName("U_HoraEmiss")
            .Property(n => n.DocumentoTipo).IsNotColumn()
            .Property(n => n.ValorNota).IsNotColumn()
            .Property(n => n.DataEmissao).IsNotColumn();
    }

    /// <summary>
    /// The first authorized NFS-e of the document, or null.
    /// </summary>
    public NfseTerceiro? ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento)
    {
        // If no row for the document has status "10001", null is returned even when other rows
        // exist.
        return ObterRegistros(empresaLocal, [idDoDocumento]).FirstOrDefault(x => x.StatusNota == StatusSkilNfseAutorizada);
    }

    /// <summary>
    /// Every NFS-e of the documents, whatever its status.
    /// </summary>
    public List<NfseTerceiro> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos)
    {
        return ObterRegistros(empresaLocal, idsDosDocumentos);
    }

    private List<NfseTerceiro> ObterRegistros(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos)
    {
        // Every object type is grouped and queried, with no type filter; an empty list returns
        // before the company details or the database are touched.
        var grupos = idsDosDocumentos.GroupBy(d => d.TipoDoDocumento).ToList();
        if (grupos.Count == 0) return [];

        // Read once, outside the loop, and shared by the results of every group.
        DetalheDaEmpresa detalheDaEmpresa = _detalhesDaEmpresa.Obter(empresaLocal.BancoDeDados);

        // Uses the local company's database with no fallback to another company.
        return Executar(empresaLocal.BancoDeDados, db =>
        {
            var nfses = new List<NfseTerceiro>();

            // Each document type is read from its own SAP table, so each group gets its own query.
            foreach (var grupo in grupos)
            {
                var ids = grupo.Select(x => x.DocumentoId).ToList();

                // The add-on join is on entry number only. The left join keeps a document whose
                // branch code matches no branch; CnpjDaFilial then comes back null.
                var linhas = ObterTabela<DocumentoDoSap>(db)
                    .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(grupo.Key))
                    .Where(doc => ids.Contains(doc.DocumentoId))
                    .InnerJoin(
                        ObterTabela(db),
                        (doc, nfse) => doc.DocumentoId == nfse.DocumentoId,
                        (doc, nfse) => new { doc, nfse })
                    .LeftJoin(
                        ObterTabela<Filial>(db),
                        (x, filial) => x.doc.FilialId == filial.Codigo,
                        (x, filial) => new { x.doc.NumeroSerial, x.doc.DataDoDocumento, x.doc.ValorTotal, x.nfse, CnpjDaFilial = filial!.Cnpj })
                    .ToList();

                // Numero is the SAP document's serial, while NumeroNfse is the number the add-on
                // stored for the service invoice.
                nfses.AddRange(linhas.Select(x => new NfseTerceiro
                {
                    DocumentoId = x.nfse.DocumentoId,
                    DocumentoTipo = grupo.Key.ToString(),
                    Numero = x.NumeroSerial.ToString(),
                    ValorNota = x.ValorTotal,
                    DataEmissao = x.DataDoDocumento,
                    Chave = x.nfse.Chave,
                    StatusNota = x.nfse.StatusNota,
                    Protocolo = x.nfse.Protocolo,
                    NumeroRps = x.nfse.NumeroRps,
                    NumeroNfse = x.nfse.Numero,
                    HoraEmissao = x.nfse.HoraEmissao,
                    // The branch's CNPJ first; the company's when the branch has none.
                    EmpresaCnpj = !string.IsNullOrEmpty(x.CnpjDaFilial) ? x.CnpjDaFilial : detalheDaEmpresa.Cnpj
                }));
            }

            return nfses;
        });
    }
}
