/*
 * Reads third-party service invoice (NFS-e) records for SAP documents and fills in the owning
 * company's tax id (CNPJ). Both public lookups load the company details for the local database
 * first. They then run the query built by ObterQuery on that database's connection. ObterQuery
 * groups the requested ids by document type, builds one join query per type against that type's
 * document table, and combines them with Union. When a record comes back with no CNPJ and multiple
 * branches are not enabled, the company-wide CNPJ from the details is copied onto it.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesObtaVan
{
    /// <summary>
    /// Repository over NfseTerceiro that projects rows from the NfseObtaVan table joined with SAP
    /// document, branch and company-detail tables.
    /// </summary>
    public class TodasAsNfseObtaVan : Repositorio<NfseTerceiro>, ITodasAsNfseObtaVan
    {
        /// <summary>
        /// Supplies the per-database company details (CNPJ and the multiple-branches flag) used to
        /// fill records that have no CNPJ.
        /// </summary>
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;

        /// <summary>
        /// Status codes that count as an authorized invoice; the single-document lookup keeps only
        /// records whose StatusNota is in this list.
        /// </summary>
        private List<string> StatusObtaVanNfseAutorizada
            => new()
            {
                "2"
            };

        public TodasAsNfseObtaVan(IControleDeTransacao controleDeTransacao,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            MapeamentoCache mapeamentoCache
            ) : base(controleDeTransacao, mapeamentoCache)
        {
            _detalhesDaEmpresa = detalhesDaEmpresa;
        }

        /// <summary>
        /// No fluent mappings are registered for this repository.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        public NfseTerceiro? ObterPor(Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento)
        {
            // Loaded before Executar so the delegate can use it without a second lookup on the
            // connection.
            DetalheDaEmpresa detalheDaEmpresa = _detalhesDaEmpresa.Obter(empresaLocal.BancoDeDados);

            return Executar(empresaLocal.BancoDeDados, db =>
            {
                IQueryable<NfseTerceiro> query = ObterQuery(db!, [idDoDocumento]);
                // StatusNota is the numeric Status column turned into text, so a record with
                // Status 2 yields "2" and matches; no match gives null.
                NfseTerceiro? nfse = query.FirstOrDefault(x => StatusObtaVanNfseAutorizada.Contains(x.StatusNota!));

                // The CNPJ is filled only for a found record whose projected CNPJ is empty, and
                // only when the company runs without multiple branches; otherwise it stays empty.
                if (nfse != null && string.IsNullOrEmpty(nfse.EmpresaCnpj) && !detalheDaEmpresa.MultiplasFiliaisAtivada)
                {
                    nfse.EmpresaCnpj = detalheDaEmpresa.Cnpj;
                }

                return nfse;
            })!;
        }

        public List<NfseTerceiro> ObterPor(Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, List<IdDoDocumento> idDoDocumento)
        {
            DetalheDaEmpresa detalheDaEmpresa = _detalhesDaEmpresa.Obter(empresaLocal.BancoDeDados);
            return Executar(empresaLocal.BancoDeDados, db =>
            {
                IQueryable<NfseTerceiro> query = ObterQuery(db!, idDoDocumento);
                // Enumerating the query here runs the SQL while the connection from Executar is
                // still in use; unlike the single lookup, no status filter is applied.
                List<NfseTerceiro> nfses = [.. query];

                nfses.ForEach(n =>
                {
                    if (string.IsNullOrEmpty(n.EmpresaCnpj) && !detalheDaEmpresa.MultiplasFiliaisAtivada)
                    {
                        n.EmpresaCnpj = detalheDaEmpresa.Cnpj;
                    }
                });

                return nfses;
            })!;
        }

        /// <summary>
        /// Requires at least one id: grouped.First() throws on an empty list. Example: ids (type
        /// 13, 100), (13, 101), (14, 200) give a group 13 with [100, 101] and a group 14 with
        /// [200]. Group 13 builds the first query, and the loop adds group 14 through Union.
        /// </summary>
        private IQueryable<NfseTerceiro> ObterQuery(DataConnection db, List<IdDoDocumento> idsDoDocumento)
        {
            var grouped = idsDoDocumento
                .GroupBy(d => (int)d.TipoDoDocumento)
                .ToList();

            // The numeric document types become strings because they are compared with the invoice
            // record's string type column. For example, ids of types 13 and 14 give "13" and "14".
            // Each group filters the invoice records on its own type only.
            var tipoDocumento = grouped.Select(x => x.Key.ToString()).ToList();

            // The first group seeds the combined query, so there is always a query to which the
            // later groups can be added with Union.
            var firstGroup = grouped.First();
            var docEntriesDoPrimeiroRegistro = firstGroup
                .Select(x => x.DocumentoId)
                .ToList();
            // Compared with the NfseObtaVan TipoDocumento text column, which keeps ids of one type
            // from matching invoice rows of another type that share the same DocumentoId.
            var tipoDoPrimeiroGrupo = firstGroup.Key.ToString();

            ITable<Filial> tFilial = ObterTabela<Filial>(db);
            ITable<DetalheDaEmpresa> tDetalhes = ObterTabela<DetalheDaEmpresa>(db);

            // Pairs every branch with every company-detail row (the join condition is always
            // true), so each branch row also carries the company CNPJ as a fallback.
            var baseQuery = tFilial
                .LeftJoin(
                    tDetalhes,
                    (filial, detalhe) => true,
                    (filial, detalhe) => new
                    {
                        filial,
                        detalhe
                    }
                );

            // The physical table is chosen at run time from the group's document type, and only
            // the group's DocumentoIds are read.
            var documentosPrincipais = ObterTabela<DocumentoDoSap>(db)
                .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(firstGroup.Key))
                .Where(x => docEntriesDoPrimeiroRegistro.Contains(x.DocumentoId));

            IQueryable<NfseTerceiro> queryPorTipo;
            {
                // Inner join keeps only documents that have an invoice record. The left join to
                // branches keeps documents whose FilialId has no branch.
                var query = documentosPrincipais
                    .InnerJoin(
                        ObterTabela<NfseObtaVan>(db),
                        (doc, nfse) => nfse.DocumentoId == doc.DocumentoId,
                        (doc, nfse) => new
                        {
                            doc,
                            nfse
                        }
                    )
                    .LeftJoin(
                        baseQuery,
                        (doc, sboEmpresa) => doc.doc.FilialId == sboEmpresa.filial.Codigo,
                        (doc, sboEmpresa) => new
                        {
                            doc.doc,
                            doc.nfse,
                            sboEmpresa
                        }
                    )
                    .Where(nfse => nfse.nfse.TipoDocumento == tipoDoPrimeiroGrupo &&
                        docEntriesDoPrimeiroRegistro.Contains(nfse.nfse.DocumentoId))
                    .Select(doc => new NfseTerceiro
                    {
                        DocumentoId = doc.nfse.DocumentoId,
                        DocumentoTipo = doc.nfse.TipoDocumento,
                        Chave = doc.nfse.ChaveAcesso,
                        DataEmissao = doc.doc.DataDoDocumento,
                        Numero = doc.doc.NumeroSerial.ToString(),
                        ValorNota = doc.doc.ValorTotal,
                        StatusNota = doc.nfse.Status.ToString()!,
                        Protocolo = doc.nfse.Protocolo,
                        NumeroRps = doc.nfse.NumeroRps,
                        LinkNfse = doc.nfse.LinkNfse,
                        Modelo = doc.nfse.Modelo,
                        CodRetorno = doc.nfse.CodRetorno,
                        EmpresaCnpj = !string.IsNullOrEmpty(doc.sboEmpresa!.filial.Cnpj) ? doc.sboEmpresa.filial.Cnpj : doc.sboEmpresa.detalhe.Cnpj,
                        NumeroNfse = doc.nfse.NumeroNfse
                    });

                queryPorTipo = query;
            }

            // Each remaining type repeats the first group's query against its own document table
            // and type string.
            foreach (var outroGrupo in grouped.Skip(1))
            {
                var idDoDocumento = outroGrupo.Select(x => x.DocumentoId).ToList();
                var tipoDoGrupo = outroGrupo.Key.ToString();

                documentosPrincipais = ObterTabela<DocumentoDoSap>(db)
                    .TableName(TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(outroGrupo.Key))
                    .Where(x => idDoDocumento.Contains(x.DocumentoId));

                var queryDb = documentosPrincipais
                    .InnerJoin(
                        ObterTabela<NfseObtaVan>(db),
                        (doc, nfse) => nfse.DocumentoId == doc.DocumentoId,
                        (doc, nfse) => new
                        {
                            doc,
                            nfse
                        }
                    )
                    .LeftJoin(
                        baseQuery,
                        (doc, sboEmpresa) => doc.doc.FilialId == sboEmpresa.filial.Codigo,
                        (doc, sboEmpresa) => new
                        {
                            doc.doc,
                            doc.nfse,
                            sboEmpresa
                        }
                    )
                    .Where(nfse =>
                        nfse.nfse.TipoDocumento == tipoDoGrupo &&
                        idDoDocumento.Contains(nfse.nfse.DocumentoId))
                    .Select(doc => new NfseTerceiro
                    {
                        DocumentoId = doc.nfse.DocumentoId,
                        DocumentoTipo = doc.nfse.TipoDocumento,
                        Chave = doc.nfse.ChaveAcesso,
                        DataEmissao = doc.doc.DataDoDocumento,
                        Numero = doc.doc.NumeroSerial.ToString(),
                        ValorNota = doc.doc.ValorTotal,
                        StatusNota = doc.nfse.Status.ToString()!,
                        Protocolo = doc.nfse.Protocolo,
                        NumeroRps = doc.nfse.NumeroRps,
                        LinkNfse = doc.nfse.LinkNfse,
                        Modelo = doc.nfse.Modelo,
                        CodRetorno = doc.nfse.CodRetorno,
                        EmpresaCnpj = !string.IsNullOrEmpty(doc.sboEmpresa!.filial.Cnpj) ? doc.sboEmpresa.filial.Cnpj : doc.sboEmpresa.detalhe.Cnpj,
                        NumeroNfse = doc.nfse.NumeroNfse
                    });

                // Union is translated to SQL UNION, which also removes duplicate result rows
                // across the per-type queries.
                queryPorTipo = queryPorTipo.Union(queryDb);
            }

            // Still unexecuted; each caller materializes it inside its own Executar delegate.
            return queryPorTipo;
        }
    }
}
