/*
 * Reads TaxOne fiscal document rows from the "Doc" table, limited to documents owned by the TaxOne
 * entities of one company. Each query first asks the entity repository for the company's entities
 * and collects their IDs, because documents only link to a company through EntityId. It then
 * chooses the database the same way the entity repository does: the company database in cloud
 * environments, a fixed name otherwise. One query fetches a single document by type and number.
 * The other fetches authorized, non-cancelled documents for a list of type and number pairs.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne
{
    public class TodosOsTaxOneDocumento : Repositorio<TaxOneDocumento>, ITodosOsTaxOneDocumento
    {
        private readonly ITipoDeAmbiente _tipoDeAmbiente;
        private readonly ITodasAsTaxOneEntidade _todasAsTaxOneEntidade;
        /// <summary>
        /// Status IDs counted as authorized by ObterPorAutorizacao's filter; the getter builds a
        /// new list on every read.
        /// </summary>
        public List<int> StatusNfeNfseAutorizada { get { return new List<int> { 4, 24 }; } }

        /// <summary>
        /// Default database name used outside cloud environments; unlike the entity repository's
        /// copy it is readonly and never changes.
        /// </summary>
        private readonly string _bancoDeDadosTaxOne = "SBO_TaxOne";

        public TodosOsTaxOneDocumento(IControleDeTransacao controleDeTransacao, ITipoDeAmbiente tipoDeAmbiente, ITodasAsTaxOneEntidade todasAsTaxOneEntidade, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _tipoDeAmbiente = tipoDeAmbiente;
            _todasAsTaxOneEntidade = todasAsTaxOneEntidade;
        }

        /// <summary>
        /// LoteId (BatchId) is the identity primary key. EmpresaId holds the entity Codigo the
        /// queries filter on, and TipoDocumento, DocumentoId, StatusId and EhCancelada are the
        /// other columns they test.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder.Entity<TaxOneDocumento>()
                .HasTableName("Doc")
                .Property(p => p.LoteId).HasColumnName("BatchId").IsPrimaryKey().IsIdentity()
                .Property(p => p.LoteIdModificado).HasColumnName("BatchIdUpdated")
                .Property(p => p.EmpresaId).HasColumnName("EntityId")
                .Property(p => p.TipoDocumento).HasColumnName("DocType")
                .Property(p => p.DocumentoId).HasColumnName("DocEntry")
                .Property(p => p.DataCriacao).HasColumnName("CreateDate")
                .Property(p => p.ChaveNfe).HasColumnName("KeyNfe")
                .Property(p => p.StatusId).HasColumnName("StatusId")
                .Property(p => p.EhManual).HasColumnName("IsManual")
                .Property(p => p.SerialNfSe).HasColumnName("SerialNfSe")
                .Property(p => p.EhCancelada).HasColumnName("IsCancel")
                .Property(p => p.CodigoCancelamento).HasColumnName("CancelId")
                .Property(p => p.EhArquivoTexto).HasColumnName("IsText")
                .Property(p => p.NaturezaDaOperacao).HasColumnName("TypeOperation")
                .Property(p => p.CodigoIbgePrestador).HasColumnName("IbgeCodeOperation")
                .Property(p => p.NumeroRps).HasColumnName("NumRPS")
                .Property(p => p.LoteDeEnvio).HasColumnName("BatchGroupedId")
                .Property(p => p.NfseASerSubstituida).HasColumnName("BatchIdSub")
                .Property(p => p.NumeroTransmissao).HasColumnName("NumTransmiting")
                .Property(p => p.EhSubstituicao).HasColumnName("IsSubstituicao")
                .Property(p => p.EnderecoPrestacao).HasColumnName("DeliveryAddress")
                .Property(p => p.DataDeEmissao).HasColumnName("DataDeEmissao")
                .Property(p => p.DataDeAutorizacao).HasColumnName("DataAutorizacao")
                .Property(p => p.NumeroLoteCustomizado).HasColumnName("NumeroLoteCustomizado")
                .Property(p => p.SequencialLoteCustomizado).HasColumnName("SequencialLoteCustomizado")

                .Property(p => p.CnpjPrestador).HasColumnName("CnpjPrestador")
                .Property(p => p.InscricaoMunicipalPrestador).HasColumnName("InscricaoMunicipalPrestador")
                .Property(p => p.RazaoSocialPrestador).HasColumnName("RazaoSocialPrestador")
                .Property(p => p.EnderecoPrestador).HasColumnName("EnderecoPrestador")
                .Property(p => p.MunicipioPrestador).HasColumnName("MunicipioPrestador")
                .Property(p => p.UfPrestador).HasColumnName("UfPrestador")
                .Property(p => p.IbgePrestador).HasColumnName("IbgePrestador")
                .Property(p => p.CepPrestador).HasColumnName("CepPrestador")
                .Property(p => p.TelefonePrestador).HasColumnName("TelefonePrestador")

                .Property(p => p.CpfCnpjTomador).HasColumnName("CpfCnpjTomador")
                .Property(p => p.InscricaoMunicipalTomador).HasColumnName("InscricaoMunicipalTomador")
                .Property(p => p.RazaoSocialTomador).HasColumnName("RazaoSocialTomador")
                .Property(p => p.LogradouroTomador).HasColumnName("LogradouroTomador")
                .Property(p => p.NumeroEnderecoTomador).HasColumnName("NumeroEnderecoTomador")
                .Property(p => p.BairroTomador).HasColumnName("BairroTomador")
                .Property(p => p.CidadeTomador).HasColumnName("CidadeTomador")
                .Property(p => p.UfTomador).HasColumnName("UfTomador")
                .Property(p => p.IbgeTomador).HasColumnName("IbgeTomador")
                .Property(p => p.CepTomador).HasColumnName("CepTomador")
                .Property(p => p.TelefoneTomador).HasColumnName("TelefoneTomador")
                .Property(p => p.EmailTomador).HasColumnName("EmailTomador")

                .Property(p => p.ItemListaServico).HasColumnName("ItemListaServico")
                .Property(p => p.Discriminacao).HasColumnName("Discriminacao")
                .Property(p => p.ValorPis).HasColumnName("ValorPis")
                .Property(p => p.ValorCofins).HasColumnName("ValorCofins")
                .Property(p => p.ValorIr).HasColumnName("ValorIr")
                .Property(p => p.ValorInss).HasColumnName("ValorInss")
                .Property(p => p.ValorCsll).HasColumnName("ValorCsll")
                .Property(p => p.ValorDeducoes).HasColumnName("ValorDeducoes")
                .Property(p => p.ValorDescontoIncondicionado).HasColumnName("ValorDescontoIncondicionado")
                .Property(p => p.ValorDescontoCondicionado).HasColumnName("ValorDescontoCondicionado")
                .Property(p => p.ValorOutrasRetencoes).HasColumnName("ValorOutrasRetencoes")
                .Property(p => p.ValorServico).HasColumnName("ValorServico")
                .Property(p => p.ValorLiquido).HasColumnName("ValorLiquido")
                .Property(p => p.ValorAliquotaIss).HasColumnName("ValorAliquotaIss")
                .Property(p => p.ValorIss).HasColumnName("ValorIss")
                .Property(p => p.IssRetido).HasColumnName("IssRetido")
                .Property(p => p.QtdServicos).HasColumnName("QtdServicos");
        }

        /// <summary>
        /// Restricts the lookup to documents whose EntityId belongs to one of the company's
        /// entities; if the company has no entities, the ID list is empty and the filter matches
        /// nothing.
        /// </summary>
        public TaxOneDocumento? ObterPor(IEmpresaLocal empresaLocal, int tipoDocumento, int documentoId)
        {
            // Entities are looked up by the company database name, which in cloud mode also makes
            // the entity repository read from that database.
            var entidades = _todasAsTaxOneEntidade.ObterPor(empresaLocal.BancoDeDados);
            var entidadesIds = entidades.Select(t => t.Codigo).ToList();

            string bancoDeDados = _tipoDeAmbiente.AmbienteCloud ? empresaLocal.BancoDeDados : _bancoDeDadosTaxOne;

            // ObterSimplesPor returns a single document or null; the match needs all three
            // conditions: owning entity, document type and document number.
            return ObterSimplesPor(bancoDeDados, s => entidadesIds.Contains(s.EmpresaId) && s.TipoDocumento == tipoDocumento && s.DocumentoId == documentoId);
        }

        /// <summary>
        /// Returns documents that match one of the given ID pairs, have status 4 or 24 from
        /// StatusNfeNfseAutorizada, and have IsCancel false or null; an empty idsDocumento yields
        /// an empty list because the final Any check matches nothing.
        /// </summary>
        public List<TaxOneDocumento> ObterPorAutorizacao(IEmpresaLocal empresaLocal, List<IdDoDocumento> idsDocumento)
        {
            var entidades = _todasAsTaxOneEntidade.ObterPor(empresaLocal.BancoDeDados);
            var entidadesIds = entidades.Select(t => t.Codigo).ToList();

            string bancoDeDados = _tipoDeAmbiente.AmbienteCloud ? empresaLocal.BancoDeDados : _bancoDeDadosTaxOne;

            // Splits the pairs into separate number and type lists, with each type kept once via
            // GroupBy, so the main filter can use simple Contains tests.
            var documentosids = idsDocumento.Select(d => d.DocumentoId).ToList();
            var documentosTipos = idsDocumento.GroupBy(d => d.TipoDoDocumento).Select(d => d.Key).ToList();

            // The separate Contains tests match any combination of listed numbers and types. For
            // pairs (10, 13) and (20, 14), a row with number 10 and type 14 passes them, so the
            // Where on the next lines re-checks every row against the exact pairs and drops it. A
            // null IsCancel counts as not cancelled.
            return ObterPor(bancoDeDados, s => entidadesIds.Contains(s.EmpresaId) && documentosids.Contains(s.DocumentoId)
            && documentosTipos.Contains(s.TipoDocumento) && StatusNfeNfseAutorizada.Contains(s.StatusId) && (s.EhCancelada == false || s.EhCancelada == null))
                .Where(s => idsDocumento.Any(d => d.DocumentoId == s.DocumentoId && d.TipoDoDocumento == s.TipoDocumento)).ToList();
        }
    }
}
