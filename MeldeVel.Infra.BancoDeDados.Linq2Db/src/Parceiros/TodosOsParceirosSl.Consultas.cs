/*
 * Reads business partners from the company's database with linq2db and writes them through Service
 * Layer requests. Most reads go through ObterCompletos. It picks the database, using the logged
 * company's when none is named, and runs a filter built by the caller over the
 * partner-with-document query. When OCRD has U_DadosCadastraisEnviados, it also attaches that user
 * field to each result. The constructor checks once whether OCRD has the category and sent-data
 * fields, and the category methods refuse to run without the category field. The document lookups
 * set ConfiguracaoFlags before querying, because the query reads the flag from that shared
 * property.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros
{
    /// <summary>
    /// Business partners read from the company's database like TodosOsParceiros, and written through
    /// the Service Layer (BusinessPartners) instead of the DI API.
    /// </summary>
    public partial class TodosOsParceirosSl
    {
        private const string TabelaDeParceiros = "OCRD";
        private const string CampoDaCategoriaFinanceira = "U_IB_Categ_Fin";
        private const string CampoDeDadosCadastraisEnviados = "U_DadosCadastraisEnviados";

        private readonly IEmpresaLogada _empresaLogada;
        private readonly IServiceLayerApi _serviceLayerApi;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly bool _colunaCategociaExiste;
        private readonly bool _colunaExisteDadosCadastraisEnviados;

        public TodosOsParceirosSl(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            IServiceLayerApi serviceLayerApi, ITodasAsTemplateDeString todasAsTemplateDeString,
            ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
            _serviceLayerApi = serviceLayerApi;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            // Both checks run once per instance against the logged company, so calls that pass
            // another bancoDeDados still rely on the logged company's columns.
            _colunaCategociaExiste = todosOsCamposDeUsuariosDoSap.ExisteCampo(empresaLogada, TabelaDeParceiros, CampoDaCategoriaFinanceira);
            _colunaExisteDadosCadastraisEnviados = todosOsCamposDeUsuariosDoSap.ExisteCampo(empresaLogada, TabelaDeParceiros, CampoDeDadosCadastraisEnviados);
        }

        /// <summary>
        /// How the document lists compare: with the root flag, company documents compare their
        /// first eight digits. Each document query sets it from its caller's argument.
        /// </summary>
        public ConfiguracaoDaConsultaDeParceiros ConfiguracaoFlags { get; } = new ConfiguracaoDaConsultaDeParceiros();

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            var parceiro = fluentMappingBuilder.Entity<Parceiro>();
            // U_IB_Categ_Fin is bound to CategoriaCodigo only when OCRD has it, so the mapping
            // never names a missing column. The category methods check the same flag through
            // GarantirCampoDaCategoria before querying.
            if (_colunaCategociaExiste)
                parceiro.Property(p => p.CategoriaCodigo).HasColumnName(CampoDaCategoriaFinanceira);
        }

        /// <summary>
        /// Returns the first partner with that code, or null when none matches. The query runs in
        /// bancoDeDados, or in the logged company's database when bancoDeDados is null or empty.
        /// </summary>
        public Parceiro ObterPor(string codigoDoParceiro, string bancoDeDados = null) =>
            ObterCompletos((q, _) => q.Where(p => p.Codigo == codigoDoParceiro), bancoDeDados).FirstOrDefault();

        public Parceiro ObterPor(string codigoDoParceiro, TipoDeParceiro tipoDeEndereco, string bancoDeDados = null)
        {
            // The enum becomes the stored type code compared with CodigoDoTipoDeParceiro, and both
            // the code and the type must match.
            var codigoDoTipo = ConsultaDeParceiros.CodigoDoTipo(tipoDeEndereco);
            return ObterCompletos((q, _) => q.Where(p => p.Codigo == codigoDoParceiro && p.CodigoDoTipoDeParceiro == codigoDoTipo), bancoDeDados).FirstOrDefault();
        }

        /// <summary>
        /// Wraps the one document in a list and passes false for the root flag, so the whole
        /// document is compared; the first match, or null, is returned.
        /// </summary>
        public Parceiro ObterPorCnpj(string cnpj, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido, string bancoDeDados = null) =>
            ObterListaPorCnpj(new List<string> { cnpj }, bancoDeDados, false, tipoDeParceiro).FirstOrDefault();

        public List<Parceiro> ObterTodosPor(List<string> listaDeCodigos, string bancoDeDados = null) =>
            ObterCompletos((q, _) => q.Where(p => listaDeCodigos.Contains(p.Codigo)), bancoDeDados);

        public List<Parceiro> ObterListaPorCnpj(List<string> cnpjsCpfSemFormato, string bancoDeDados = null, bool usarCnpjRaizNoDda = false, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido)
        {
            var documentos = ConsultaDeParceiros.DocumentosSemSimbolos(cnpjsCpfSemFormato);
            // When no document remains, an empty list is returned at once and the flag is left as
            // it was.
            if (!documentos.Any()) return new List<Parceiro>();

            var codigoDoTipo = ConsultaDeParceiros.CodigoDoTipo(tipoDeParceiro);
            // Must be set before the query, which reads it from ConfiguracaoFlags rather than from
            // an argument. It stays set for later calls until another document query sets it.
            ConfiguracaoFlags.UsarCnpjRaizNoDda = usarCnpjRaizNoDda;
            // A null type code passes no predicate, so partners of every type are returned.
            return ObterPorListaDeDocumentos(documentos, codigoDoTipo is null ? null : p => p.CodigoDoTipoDeParceiro == codigoDoTipo);
        }

        public List<Parceiro> ObterSimplesPorCnpj(List<string> cnpjsCpfSemFormato, string bancoDeDados = null, bool usarCnpjRaizNoDda = false, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido)
        {
            var documentos = ConsultaDeParceiros.DocumentosSemSimbolos(cnpjsCpfSemFormato);
            if (!documentos.Any()) return new List<Parceiro>();

            ConfiguracaoFlags.UsarCnpjRaizNoDda = usarCnpjRaizNoDda;
            // Uses the same guard and flag as ObterListaPorCnpj, but the type code, null or not,
            // goes straight to ObterPorListaDeCodigos.
            return ObterPorListaDeCodigos(documentos, ConsultaDeParceiros.CodigoDoTipo(tipoDeParceiro));
        }

        public List<Parceiro> ObterPorTipo(TipoDeParceiro tipoDeParceiro, string bancoDeDados = null)
        {
            var codigoDoTipo = ConsultaDeParceiros.CodigoDoTipo(tipoDeParceiro);
            return ObterCompletos((q, _) => q.Where(p => p.CodigoDoTipoDeParceiro == codigoDoTipo), bancoDeDados);
        }

        public Parceiro ObterComCampoDeUsuario(string codigoParceiro, string[] camposDeUsuario, string bancoDeDados = null)
        {
            // Picks the database the same way as ObterCompletos but attaches only the requested
            // user fields, joined back by CardCode. U_DadosCadastraisEnviados comes only if it is
            // among them.
            return Executar(string.IsNullOrEmpty(bancoDeDados) ? _empresaLogada.CompanyDb : bancoDeDados, db =>
            {
                var parceiros = ObterQueryParceiros(db).Where(p => p.Codigo == codigoParceiro).ToList();
                return parceiros.ComCamposDeUsuarios(db, new[] { "CardCode" }, camposDeUsuario, _todasAsTemplateDeString)
                    .FirstOrDefault();
            });
        }

        /// <summary>
        /// A fixed partner of the given type, for printing a sample slip; the table is not read.
        /// </summary>
        public Parceiro ObterParceiroParaTeste(TipoDeParceiro tipoDeParceiro = TipoDeParceiro.Cliente)
        {
            var parceiro = new Parceiro { TipoDeParceiro = tipoDeParceiro };
            // A type code of "S" gives "F00001", a null code gives "C00001", and any other code is
            // used as the prefix, e.g. "C" gives "C00001".
            parceiro.Codigo = (parceiro.CodigoDoTipoDeParceiro == "S" ? "F" : parceiro.CodigoDoTipoDeParceiro ?? "C") + "00001";
            parceiro.Nome = parceiro.RazaoSocial = parceiro.NomeFantasia = "Parceiro de Teste";
            return parceiro;
        }

        public List<Parceiro> ObterTodosSemCategoriaFinanceira()
        {
            GarantirCampoDaCategoria();
            // The guard throws before any query when the field is missing. A null and an empty
            // category both count as none.
            return ObterPorCategoria(p => p.CategoriaCodigo == null || p.CategoriaCodigo == string.Empty);
        }

        public List<Parceiro> ObterTodosPorCategoriaFinanceira(string categoriaCodigo)
        {
            GarantirCampoDaCategoria();
            return ObterPorCategoria(p => p.CategoriaCodigo == categoriaCodigo);
        }

        /// <summary>
        /// One Service Layer update per partner, carrying only the category field.
        /// </summary>
        public void AtualizarCategoriaFinanceira(List<Parceiro> parceiros, string categoriaCodigo)
        {
            // A null or empty list returns before the field check, so it never throws, even on a
            // company without the field.
            if (parceiros == null || !parceiros.Any()) return;
            GarantirCampoDaCategoria();

            var serviceLayer = _serviceLayerApi.ObterServiceLayer(null);
            foreach (var codigo in parceiros.Select(p => p.Codigo).Distinct())
            {
                var json = new JsonObject { [CampoDaCategoriaFinanceira] = categoriaCodigo };
                // Codes are made distinct above, so a partner listed twice is patched once. Each
                // PATCH is waited on before the next; a failed request is rethrown from Wait, and
                // the partners already patched stay changed.
                serviceLayer.Request($"BusinessPartners('{codigo}')").PatchAsync(json).Wait();
            }
        }

        /// <summary>
        /// Always runs in the logged company's database, with each filter applied by
        /// ConsultaDeParceiros.AplicarFiltros.
        /// </summary>
        public List<Parceiro> ObterPor(params IFiltroParceiro[] filtros) =>
            ObterCompletos((q, _) => ConsultaDeParceiros.AplicarFiltros(q, filtros), null);

        List<Parceiro> ITodasListaDeSelecao<Parceiro>.ObterPor(string campoDePesquisa, string valorParaPesquisa, List<CondicaoListaDeSelecao> condicaoLista, string bancoDeDados)
        {
            var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);
            var filtros = ConsultaDeParceiros.FiltrosDasCondicoes(condicaoLista);

            // When ObterExpressao gives null, the search term adds no predicate, and only the
            // filters built from condicaoLista restrict the result.
            return ObterCompletos((q, _) => ConsultaDeParceiros.AplicarFiltros(expressao is null ? q : q.Where(expressao), filtros), bancoDeDados);
        }

        public void Incluir(Parceiro parceiro)
        {
            var json = new JsonObject();
            json.AddNew("CardCode", parceiro.Codigo);
            json.AddNew("CardName", parceiro.Nome);
            json.AddNew("CardForeignName", parceiro.NomeFantasia);
            json.AddNew("AliasName", parceiro.Apelido);
            json.AddNew("CardType", ObterTipoDoParceiroNaServiceLayer(parceiro.TipoDeParceiro));
            json.AddNew("FederalTaxID", parceiro.CpfCnpj);
            json.AddNew("Phone1", parceiro.Telefone1);
            json.AddNew("Phone2", parceiro.Telefone2);
            json.AddNew("Cellular", parceiro.Celular);
            json.AddNew("EmailAddress", parceiro.Email);
            json.AddNew("ContactPerson", parceiro.CntctPrsn);
            json.AddNew("FreeText", parceiro.Observacoes);
            // User fields go in after the standard fields, each under its key as given.
            foreach (var campoDeUsuario in parceiro.CamposDeUsuario) json.AddNew(campoDeUsuario.Key, campoDeUsuario.Value);

            // The POST is waited on, so a failed request surfaces here as an exception from Wait.
            _serviceLayerApi.ObterServiceLayer(null).Request("BusinessPartners").PostAsync(json).Wait();
        }

        public void Remover(Parceiro parceiro) =>
            _serviceLayerApi.ObterServiceLayer(null).Request($"BusinessPartners('{parceiro.Codigo}')").DeleteAsync().Wait();

        private static string ObterTipoDoParceiroNaServiceLayer(TipoDeParceiro tipoDeParceiro)
        {
            // Fornecedor maps to cSupplier and Lead to cLid; every other value, Cliente and
            // NaoDefinido included, is sent as cCustomer.
            switch (tipoDeParceiro)
            {
                case TipoDeParceiro.Fornecedor: return "cSupplier";
                case TipoDeParceiro.Lead: return "cLid";
                default: return "cCustomer";
            }
        }

        private TResultado ExecutarBancoDeDados<TResultado>(Func<DataConnection, TResultado> consulta) =>
            Executar(_empresaLogada.CompanyDb, db => consulta(db));

        /// <summary>
        /// The filter receives both the base query and the connection, so it can build subqueries
        /// over other tables, as ObterPorCategoria does.
        /// </summary>
        private List<Parceiro> ObterCompletos(Func<IQueryable<Parceiro>, DataConnection, IQueryable<Parceiro>> consulta, string bancoDeDados)
        {
            return Executar(string.IsNullOrEmpty(bancoDeDados) ? _empresaLogada.CompanyDb : bancoDeDados, db =>
            {
                // ToList runs the query inside the callback that received db, and
                // ComCamposDeUsuarios then reads the extra field with the same connection.
                var parceiros = consulta(ObterQueryParceiros(db), db).ToList();
                return _colunaExisteDadosCadastraisEnviados
                    ? parceiros.ComCamposDeUsuarios(db, new[] { "CardCode" }, new[] { CampoDeDadosCadastraisEnviados }, _todasAsTemplateDeString)
                    : parceiros;
            });
        }

        private List<Parceiro> ObterPorCategoria(Expression<Func<Parceiro, bool>> daCategoria) =>
            ObterCompletos((q, db) =>
            {
                // The category predicate runs on the plain OCRD table, where CategoriaCodigo is
                // mapped. Only the codes it yields restrict the full query, through a Contains
                // subquery.
                var daTabela = ObterTabela(db).Where(daCategoria).Select(c => c.Codigo);
                return q.Where(p => daTabela.Contains(p.Codigo));
            }, null);

        private IQueryable<Parceiro> ObterQueryParceiros(DataConnection db) =>
            ConsultaDeParceiros.ComDocumento(ObterTabela(db), ObterTabela<DadosFiscaisDoParceiro>(db), false);

        /// <summary>
        /// Identical to ObterQueryParceiros except for the third argument given to
        /// ConsultaDeParceiros.ComDocumento.
        /// </summary>
        private IQueryable<Parceiro> ObterQueryCodigoParceiros(DataConnection db) =>
            ConsultaDeParceiros.ComDocumento(ObterTabela(db), ObterTabela<DadosFiscaisDoParceiro>(db), true);

        /// <summary>
        /// Throws a plain Exception naming the field and OCRD when the constructor found no
        /// category column.
        /// </summary>
        private void GarantirCampoDaCategoria()
        {
            if (!_colunaCategociaExiste)
                throw new Exception($"O campo de usuário [{CampoDaCategoriaFinanceira}] não existe na tabela [{TabelaDeParceiros}] da empresa.");
        }
    }

}
