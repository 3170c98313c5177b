/*
 * Reads ParcelaDocumentoComBoleto rows from the database of the logged-in company. The
 * company-local mappings are registered through TodasAsEmpresaLocal so those queries can resolve.
 * Each read builds one query per document type through ObterQueryDocumentosComParcela and then
 * filters it by document id.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca
{
    public partial class TodasAsParcelaDocumentoComBoleto : Repositorio<ParcelaDocumentoComBoleto>, ITodasAsParcelaDocumentoComBoleto
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        private readonly IEmpresaLocalLogada _empresaLocalLogada;
        /// <summary>
        /// Its MapearEstrutura is reused here so this repository's mapping builder also knows the
        /// company-local entities.
        /// </summary>
        private readonly TodasAsEmpresaLocal _todasAsEmpresaLocal;

        public TodasAsParcelaDocumentoComBoleto(
            IControleDeTransacao controleDeTransacao,
            IBancoDeDadosAddon bancoDeDadosAddon,
            IEmpresaLocalLogada empresaLocalLogada,
            TodasAsEmpresaLocal todasAsEmpresaLocal,
            MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _empresaLocalLogada = empresaLocalLogada;
            _todasAsEmpresaLocal = todasAsEmpresaLocal;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            _todasAsEmpresaLocal.MapearEstrutura(fluentMappingBuilder);
        }

        public List<ParcelaDocumentoComBoleto> ObterPor(int documentoId, int tipoDocumento)
        {
            // The sign of the type is dropped, so -13 and 13 both query type 13. That absolute
            // value is used both to build the query and to filter.
            int tipoDoObjetoDoSap = Math.Abs(tipoDocumento);

            return Executar(_empresaLocalLogada.BancoDeDados, (db) =>
            {
                IQueryable<ParcelaDocumentoComBoleto> documentosParcelas = ObterQueryDocumentosComParcela(db, tipoDoObjetoDoSap);

                return documentosParcelas.Where(q => q.DocumentoId == documentoId && q.TipoDocumento == tipoDoObjetoDoSap).ToList();
            });
        }

        public List<ParcelaDocumentoComBoleto> ObterPor(List<int> documentoIds, List<int> tiposDocumento)
        {
            return Executar(_empresaLocalLogada.BancoDeDados, (db) =>
            {
                // First() throws InvalidOperationException when tiposDocumento is empty.
                int tipoDocumentoInicial = tiposDocumento.First();

                IQueryable<ParcelaDocumentoComBoleto> documentosParcelas = ObterQueryDocumentosComParcela(db, tipoDocumentoInicial);
                foreach (int tipo in tiposDocumento.Skip(1))
                {
                    // Union combines the per-type queries as a set, so identical rows from
                    // different types appear once.
                    documentosParcelas = documentosParcelas.Union(ObterQueryDocumentosComParcela(db, tipo));
                }

                // Only the id is filtered here. The type restriction comes entirely from each
                // per-type query, and unlike the single-document overload, the type values are not
                // made absolute.
                List<ParcelaDocumentoComBoleto> retorno = documentosParcelas.Where(s => documentoIds.Contains(s.DocumentoId)).ToList();
                return retorno;
            });
        }
    }
}
