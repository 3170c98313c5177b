using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using System.Reflection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasPagar {
    [Collection("TestesMigracoesERepositorios")]
    public partial class TestesTodosOsContaPagarDoSap {
        /// <summary>
        /// Repository built from the fixture's real services, with a version mock that reports SAP
        /// 10 or later; only the database-backed tests use it.
        /// </summary>
        private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
        /// <summary>
        /// Gives direct access to the test database, so each test can clear and insert rows without
        /// going through the repository.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Company database name from the fixture's connection string; one test puts it into an
        /// EmpresaLocal to check the query path that receives a company.
        /// </summary>
        private readonly string _bancoDeDados;
        /// <summary>
        /// Table that every database test clears and then fills before querying, so rows left by
        /// other tests in the collection cannot change the counts.
        /// </summary>
        private const string TabelaContaPagar = "OVPM";

        /// <summary>
        /// Looks the private method up by its name string, with instance and non-public flags.
        /// Renaming it or making it static makes GetMethod return null, and the call then fails.
        /// Invoke wraps anything the method throws in a TargetInvocationException.
        /// </summary>
        private static void InvocarAtualizarItemFormularioLcmCasoNecessario(
            MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap servico,
            MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaAPagar,
            MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal) {
            MethodInfo metodo = typeof(MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap)
                .GetMethod("AtualizarItemFormularioLcmCasoNecessario", BindingFlags.Instance | BindingFlags.NonPublic)!;
            // The object array may hold nulls for both reference parameters, which is how the
            // null-account test reaches the method's early return.
            metodo.Invoke(servico, new object[] { contaAPagar, empresaLocal! });
        }

        /// <summary>
        /// Fakes a one-row DI API recordset whose fields carry the values of contaPagarRetornado.
        /// It then registers that recordset as the company's BoRecordset business object, so any
        /// later GetBusinessObject(BoRecordset) call in the test returns it. The mock is returned
        /// so a caller can add more setups or verifications.
        /// </summary>
        private static Mock<Recordset> ConfigurarRecordSetParaObterPor(
            Mock<ICompany> company,
            MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaPagarRetornado,
            bool incluirColunaAnexoId = true) {
            // Captured by the EoF and MoveNext closures. EoF reads false until the first MoveNext
            // sets it to true, so a reader that loops while not EoF sees exactly one record.
            bool eof = false;

            List<(string NomeCampo, object Valor)> campos = [
                ("NumeroInterno", contaPagarRetornado.NumeroInterno)
                ,("NumeroDocumento", contaPagarRetornado.NumeroDocumento)
                ,("TipoDocumento", contaPagarRetornado.TipoDocumento)
                ,("TransacaoId", contaPagarRetornado.TransacaoId)
                ,("DataDoDocumento", contaPagarRetornado.DataDoDocumento)
                ,("DataDeVencimento", contaPagarRetornado.DataDeVencimento)
                ,("DataDeLancamento", contaPagarRetornado.DataDeLancamento)
                ,("CodigoDoParceiro", contaPagarRetornado.CodigoDoParceiro)
                ,("NomeDoParceiro", contaPagarRetornado.NomeDoParceiro)
                ,("ValorPagamentoDinheiro", contaPagarRetornado.ValorPagamentoDinheiro)
                ,("ValorTotal", contaPagarRetornado.ValorTotal)
                ,("CodigoDaFilial", contaPagarRetornado.CodigoDaFilial)
                ,("ContaContabil", contaPagarRetornado.ContaContabil)
                ,("ContaContabilDinheiro", contaPagarRetornado.ContaContabilDinheiro)
                ,("ObervacoesDoDiario", contaPagarRetornado.ObervacoesDoDiario),
            ];
            // With the default true the recordset has 16 fields; passing false yields the 15
            // listed above. A test can use this to mimic a recordset that has no attachment
            // column.
            if (incluirColunaAnexoId)
                campos.Add(("AnexoId", contaPagarRetornado.AnexoId));

            // Count matches the list length, so a reader walking indexes 0 to Count-1 finds a
            // set-up Item for each position.
            Mock<Fields> fields = new Mock<Fields>();
            fields.Setup(x => x.Count).Returns(campos.Count);
            for (int i = 0; i < campos.Count; i++) {
                Mock<Field> field = new Mock<Field>();
                field.Setup(x => x.Name).Returns(campos[i].NomeCampo);
                // Values keep their CLR types (DateTime, decimal, int, string), so the code under
                // test receives them as it would from the recordset.
                field.Setup(x => x.Value).Returns(campos[i].Valor);
                // Each index gets its own Item setup returning a field mock that holds both the
                // column name and its value. The reader can therefore match columns by Name and
                // not by position.
                fields.Setup(x => x.Item(i)).Returns(field.Object);
            }

            Mock<Recordset> recordSet = new Mock<Recordset>();
            recordSet.Setup(x => x.Fields).Returns(fields.Object);
            // The lambda overload re-reads the captured flag on every call. Returns(eof) would
            // freeze the value at false and the reader would never stop.
            recordSet.Setup(x => x.EoF).Returns(() => eof);
            recordSet.Setup(x => x.MoveNext()).Callback(() => eof = true);

            company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(recordSet.Object);
            return recordSet;
        }

        /// <summary>
        /// Runs before every test because xUnit creates a new class instance per test; the fixture
        /// is shared across the collection. All migrations run first, so the tables exist before
        /// any insert.
        /// </summary>
        public TestesTodosOsContaPagarDoSap(TesteFixture fixture) {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

            // Reporting SAP 10 or later makes this repository map AnexoId, matching what the
            // DefinirExtrutura tests check for that version.
            Mock<ITodosSboVersion> todosSboVersion = new Mock<ITodosSboVersion>();
            todosSboVersion.Setup(x => x.EhSap10OuSuperior()).Returns(true);

            // Mixes real fixture services (company, transaction control, user, connection types,
            // mapping cache) with mocks for the accounting entry and chart of accounts lookups. As
            // a result, ObterPor by codes queries the real test database.
            _todosOsContaPagarDoSap = new MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap(
                fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>(),
                fixture.Provider.GetRequiredService<IControleDeTransacao>(),
                fixture.Provider.GetRequiredService<IUsuarioConectado>(),
                fixture.Provider.GetRequiredService<ITiposDeConexaoComBancoDeDados>(),
                Mock.Of<ITodosOsLancamentoContabilDoSap>(),
                new ConversaoContasAPagarEmXml(),
                todosSboVersion.Object,
                Mock.Of<ITodasAsContaContabilDoSap>(),
                fixture.Provider.GetRequiredService<MapeamentoCache>());

            // GetRequiredService already throws when the service is not registered, so the
            // coalesce only guards against a registered null.
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
                ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");

            // Fails construction when the connection string has no company database, because the
            // EmpresaLocal test needs that name.
            _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
                ?? throw new Exception("CompanyDb não configurado");
        }

        /// <summary>
        /// Builds a repository where every dependency is a mock except the XML converter and a
        /// fresh MapeamentoCache. Only the SAP version answer varies, which is all the mapping
        /// tests need.
        /// </summary>
        private static MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap CriarServicoComVersaoSap(bool ehSap10OuSuperior) {
            Mock<ITodosSboVersion> todosSboVersion = new Mock<ITodosSboVersion>();
            todosSboVersion.Setup(x => x.EhSap10OuSuperior()).Returns(ehSap10OuSuperior);

            return new MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap(
                Mock.Of<IEmpresaDoSapConectada>(),
                Mock.Of<IControleDeTransacao>(),
                Mock.Of<IUsuarioConectado>(),
                Mock.Of<ITiposDeConexaoComBancoDeDados>(),
                Mock.Of<ITodosOsLancamentoContabilDoSap>(),
                new ConversaoContasAPagarEmXml(),
                todosSboVersion.Object,
                Mock.Of<ITodasAsContaContabilDoSap>(),
                new MapeamentoCache());
        }

        /// <summary>
        /// Runs the private DefinirExtrutura against a brand-new MappingSchema so no mapping leaks
        /// between tests. Build() applies the fluent configuration to the schema; without it the
        /// descriptor would not reflect what DefinirExtrutura declared.
        /// </summary>
        private static LinqToDB.Mapping.EntityDescriptor InvocarDefinirExtruturaEObterDescriptor(MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap servico) {
            MappingSchema mappingSchema = new MappingSchema();
            FluentMappingBuilder builder = new FluentMappingBuilder(mappingSchema);
            MethodInfo metodo = typeof(MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap)
                .GetMethod("DefinirExtrutura", BindingFlags.Instance | BindingFlags.NonPublic)!;
            metodo.Invoke(servico, new object[] { builder });
            builder.Build();
            return mappingSchema.GetEntityDescriptor(typeof(MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar));
        }

        [Fact]
        public void DefinirExtrutura_deve_ignorar_anexoId_quando_versao_do_sap_e_anterior_a_10() {
            MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap servico = CriarServicoComVersaoSap(ehSap10OuSuperior: false);

            LinqToDB.Mapping.EntityDescriptor descriptor = InvocarDefinirExtruturaEObterDescriptor(servico);

            // With a version before 10 there must be no column whose member is AnexoId at all, not
            // merely a column with a different name.
            Assert.DoesNotContain(descriptor.Columns, c => c.MemberName == nameof(ContaPagar.AnexoId));
        }

        [Fact]
        public void DefinirExtrutura_deve_mapear_anexoId_para_atcEntry_quando_versao_do_sap_e_10_ou_superior() {
            MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap servico = CriarServicoComVersaoSap(ehSap10OuSuperior: true);

            LinqToDB.Mapping.EntityDescriptor descriptor = InvocarDefinirExtruturaEObterDescriptor(servico);

            // First throws when no AnexoId column exists, which fails the test before the column
            // name is checked.
            LinqToDB.Mapping.ColumnDescriptor coluna = descriptor.Columns.First(c => c.MemberName == nameof(ContaPagar.AnexoId));
            Assert.Equal("AtcEntry", coluna.ColumnName);
        }

        /// <summary>
        /// Bundles the DI API mocks and the service wired to them, so a test can set up returns and
        /// verify calls on the same instances the service uses; null! only silences the nullable
        /// warning until the properties are assigned.
        /// </summary>
        private sealed class Ambiente {
            public Mock<IControleDeTransacao> ControleDeTransacao { get; set; } = null!;
            public Mock<ICompany> Company { get; set; } = null!;
            public Mock<Payments> Payments { get; set; } = null!;
            public Mock<ITodosOsLancamentoContabilDoSap> TodosOsLancamentoContabilDoSap { get; set; } = null!;
            public Mock<ITodasAsContaContabilDoSap> TodasAsContaContabilDoSap { get; set; } = null!;
            public Mock<IEmpresaDoSapConectada> EmpresaDoSapConectada { get; set; } = null!;
            public Mock<ITodosSboVersion> TodosSboVersion { get; set; } = null!;
            public MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap Servico { get; set; } = null!;
        }

        [Fact]
        public void Deve_ser_possivel_obter_ContasPagar_pelos_Codigos() {
            // Each entry is a row keyed by database column name. DocEntry must be boxed as int, or
            // the cast throws InvalidCastException.
            List<Dictionary<string, object?>> contasPagar = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
            List<int> codigos = contasPagar.Select(c => (int)c["DocEntry"]!).ToList();

            // Clearing before inserting makes the expected count equal the number of test rows,
            // for example three rows in means three accounts out.
            _banco!.LimparTabela(TabelaContaPagar);
            contasPagar.ForEach(conta => _banco!.Inserir(TabelaContaPagar, conta));

            List<ContaPagar> listaDeContaPagarRetornada = _todosOsContaPagarDoSap.ObterPor(codigos);

            Assert.NotNull(listaDeContaPagarRetornada);
            Assert.Equal(contasPagar.Count, listaDeContaPagarRetornada.Count);

            foreach (Dictionary<string, object?> contaParaTeste in contasPagar) {
                ContaPagar contaEsperada = ObterContaPagarEsperada(contaParaTeste);
                // Single matches by NumeroInterno, so result order does not matter. It also fails
                // if the query returns the same document twice.
                ContaPagar resultado = listaDeContaPagarRetornada.Single(x => x.NumeroInterno == contaEsperada.NumeroInterno);

                ValidarContaPagar(contaEsperada, resultado);
            }
        }

        [Fact]
        public void Deve_ser_possivel_obter_ContasPagar_pelos_Codigos_informando_a_EmpresaLocal() {
            List<Dictionary<string, object?>> contasPagar = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
            List<int> codigos = contasPagar.Select(c => (int)c["DocEntry"]!).ToList();
            // Passes the fixture's company database name, checking that a query bound to a given
            // company still finds the same rows.
            var empresaLocal = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal() { BancoDeDados = _bancoDeDados };

            _banco.LimparTabela(TabelaContaPagar);
            contasPagar.ForEach(conta => _banco!.Inserir(TabelaContaPagar, conta));

            List<ContaPagar> listaDeContaPagarRetornada = _todosOsContaPagarDoSap.ObterPor(codigos, empresaLocal: empresaLocal);
            Assert.NotNull(listaDeContaPagarRetornada);
            Assert.Equal(contasPagar.Count, listaDeContaPagarRetornada.Count);

            foreach (Dictionary<string, object?> contaParaTeste in contasPagar) {
                ContaPagar contaEsperada = ObterContaPagarEsperada(contaParaTeste);
                ContaPagar resultado = listaDeContaPagarRetornada.Single(x => x.NumeroInterno == contaEsperada.NumeroInterno);

                ValidarContaPagar(contaEsperada, resultado);
            }
        }

        [Fact]
        public void Deve_ser_possivel_obter_ContasPagar_pelos_Codigos_quando_EmpresaLocal_informada_sem_BancoDeDados() {
            List<Dictionary<string, object?>> contasPagar = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
            List<int> codigos = contasPagar.Select(c => (int)c["DocEntry"]!).ToList();
            // BancoDeDados is left unset; the repository must still return every inserted row, as
            // in the test without an EmpresaLocal.
            var empresaLocalSemBanco = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal();

            _banco.LimparTabela(TabelaContaPagar);
            contasPagar.ForEach(conta => _banco!.Inserir(TabelaContaPagar, conta));

            List<ContaPagar> resultado = _todosOsContaPagarDoSap.ObterPor(codigos, empresaLocal: empresaLocalSemBanco);

            Assert.NotNull(resultado);
            Assert.Equal(contasPagar.Count, resultado.Count);

            foreach (Dictionary<string, object?> contaParaTeste in contasPagar) {
                ContaPagar contaEsperada = ObterContaPagarEsperada(contaParaTeste);
                ContaPagar item = resultado.Single(x => x.NumeroInterno == contaEsperada.NumeroInterno);

                ValidarContaPagar(contaEsperada, item);
            }
        }

        [Fact]
        public void Deve_ser_possivel_obter_lista_vazia_ao_buscar_ContasPagar_por_Codigos_inexistentes() {
            // One row is inserted so the table is not empty, which shows the empty result comes
            // from the filter on -1 and not from an empty table.
            Dictionary<string, object?> contaPagar = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
            _banco!.LimparTabela(TabelaContaPagar);
            _banco!.Inserir(TabelaContaPagar, contaPagar);

            List<ContaPagar> resultado = _todosOsContaPagarDoSap.ObterPor(new List<int> { -1 });

            Assert.NotNull(resultado);
            // The repository must return an empty list, not null, when no code matches.
            Assert.Empty(resultado);
        }

        [Fact]
        public void ObterPor_pelo_codigo_deve_retornar_null_quando_recordset_nao_possui_registro() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // EoF is true from the start, so the recordset reports no record and ObterPor by code
            // must return null.
            Mock<Recordset> recordSet = new Mock<Recordset>();
            recordSet.Setup(x => x.EoF).Returns(true);
            ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(recordSet.Object);

            ContaPagar? resultado = ambiente.Servico.ObterPor(10);

            Assert.Null(resultado);
        }

        [Fact]
        public void ObterPor_pelo_codigo_deve_retornar_a_contaPagar_preenchida_quando_recordset_possui_um_registro() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();

            // Every field gets a distinct non-default value so a field mapped to the wrong column
            // shows up in the assertions; the AnexoId column keeps its default.
            ContaPagar contaPagarRetornado = DadosDeContaPagarParaTeste.ObterContaPagar(
                numeroInterno: 10,
                numeroDocumento: 55,
                transacaoId: "18",
                tipoDocumento: ContaPagarTipoEnum.V,
                codigoDoParceiro: "F0002",
                nomeDoParceiro: "Fornecedor Teste",
                codigoDaFilial: 2,
                dataDoDocumento: new DateTime(2026, 2, 1),
                dataDeVencimento: new DateTime(2026, 1, 20),
                dataDeLancamento: new DateTime(2026, 2, 10),
                observacoesDoDiario: "Observação de teste",
                contaContabilDinheiro: "110000",
                valorPagamentoDinheiro: 999.90M,
                valorTotal: 1999.90M,
                contaContabil: "110000",
                projetoEntry: 555);

            // The default incluirColunaAnexoId is true, so the recordset has 16 fields with
            // AnexoId last.
            ConfigurarRecordSetParaObterPor(ambiente.Company, contaPagarRetornado);

            ContaPagar? resultado = ambiente.Servico.ObterPor(10);

            // Compares the 15 fields the fake recordset supplies; AnexoId is not asserted.
            ValidarContaPagarObtidaPelaDiApi(contaPagarRetornado, resultado);
        }

        [Fact]
        public void ObterPor_pelo_codigo_deve_finalizar_a_transacao_quando_companyDb_da_conexao_difere_do_empresaConectada() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // The logged-in user's company and the DI API connection's CompanyDB differ; the test
            // expects ObterPor to commit the DI API transaction exactly once even though no record
            // is found.
            ambiente.EmpresaDoSapConectada.Setup(x => x.CompanyDb).Returns("EMPRESA_DO_USUARIO_LOGADO");
            ambiente.Company.Setup(x => x.CompanyDB).Returns("EMPRESA_CONECTADA_PELA_DI_API");
            Mock<Recordset> r = new Mock<Recordset>();
            r.Setup(x => x.EoF).Returns(true);
            ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(r.Object);

            ambiente.Servico.ObterPor(10);

            ambiente.Company.Verify(x => x.EndTransaction(BoWfTransOpt.wf_Commit), Times.Once);
        }

        [Fact]
        public void Incluir_deve_definir_numeroDocumento_e_numeroInterno_quando_add_tem_sucesso() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // Add returning 0 is the DI API success code; the new key "123" is expected to become
            // the integer 123 in both number fields.
            ambiente.Payments.Setup(x => x.Add()).Returns(0);
            ambiente.Company.Setup(x => x.GetNewObjectKey()).Returns("123");
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

            ambiente.Servico.Incluir(contaAPagar);

            // Both fields take the same key, so NumeroDocumento equals NumeroInterno right after
            // inclusion.
            Assert.Equal(123, contaAPagar.NumeroDocumento);
            Assert.Equal(123, contaAPagar.NumeroInterno);
        }

        [Fact]
        public void Incluir_deve_completar_a_transacao_quando_add_tem_sucesso() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            ambiente.Payments.Setup(x => x.Add()).Returns(0);
            ambiente.Company.Setup(x => x.GetNewObjectKey()).Returns("123");
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

            ambiente.Servico.Incluir(contaAPagar);

            // Success must complete the transaction scope exactly once.
            ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Incluir_nao_deve_consultar_lancamento_contabil_quando_item_de_formulario_nao_informado() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            ambiente.Payments.Setup(x => x.Add()).Returns(0);
            ambiente.Company.Setup(x => x.GetNewObjectKey()).Returns("123");
            // The default test account has no form item, so Incluir must never ask for the
            // accounting entry.
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

            ambiente.Servico.Incluir(contaAPagar);

            ambiente.TodosOsLancamentoContabilDoSap.Verify(x => x.ObterPor(It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal>()), Times.Never);
        }

        [Fact]
        public void Incluir_deve_lancar_excecao_quando_add_falha() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // Add returns -1, a non-zero failure code; the error code and description then come
            // from GetLastErrorCode and GetLastErrorDescription.
            ambiente.Payments.Setup(x => x.Add()).Returns(-1);
            ambiente.Company.Setup(x => x.GetLastErrorCode()).Returns(-9);
            ambiente.Company.Setup(x => x.GetLastErrorDescription()).Returns("Parceiro inválido");
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

            Exception ex = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar));

            Assert.Contains("Parceiro inválido", ex.Message);
            // Besides throwing, Incluir records the DI API error code and message on the account
            // itself, so callers can read them after catching.
            Assert.Equal(-9, contaAPagar.CodigoDoErro);
            Assert.Contains("Parceiro inválido", contaAPagar.MensagemExcessao);
        }

        [Fact]
        public void Incluir_nao_deve_completar_a_transacao_quando_add_falha() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            ambiente.Payments.Setup(x => x.Add()).Returns(-1);
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

            // The exception is swallowed on purpose; only the absence of Complete is checked.
            Record.Exception(() => ambiente.Servico.Incluir(contaAPagar));

            // Without Complete the transaction scope is never confirmed.
            ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Never);
        }

        // ------------------------------------------------------------
        // AtualizarItemFormularioLcmCasoNecessario (método privado)
        // ------------------------------------------------------------

        [Fact]
        public void AtualizarItemFormularioLcmCasoNecessario_deve_retornar_sem_processar_quando_contaAPagar_e_nula() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();

            // Both arguments are null. A throw inside the private method would come back from
            // Invoke as TargetInvocationException and make ex non-null.
            Exception? ex = Record.Exception(() => InvocarAtualizarItemFormularioLcmCasoNecessario(ambiente.Servico, null!, null!));

            Assert.Null(ex);
            // The early return must happen before any accounting entry lookup.
            ambiente.TodosOsLancamentoContabilDoSap.Verify(x => x.ObterPor(It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal>()), Times.Never);
        }

        // ------------------------------------------------------------
        // Atualizar
        // ------------------------------------------------------------

        [Fact]
        public void Atualizar_deve_lancar_excecao_quando_documento_nao_encontrado_pelo_getByKey() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // Atualizar first reads the accounting entry with the flag true; any entry works here
            // because the failure comes from GetByKey.
            ambiente.TodosOsLancamentoContabilDoSap.Setup(x => x.ObterPor(It.IsAny<int>(), true, It.IsAny<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal>())).Returns(new LancamentoContabil());
            ambiente.Payments.Setup(x => x.GetByKey(10)).Returns(false);
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(numeroInterno: 10);

            Exception ex = Record.Exception(() => ambiente.Servico.Atualizar(contaAPagar));

            // The interpolated {10} renders as "10", so the expected text is "Documento 10 não
            // encontrado no Sap".
            Assert.Contains($"Documento {10} não encontrado no Sap", ex.Message);
        }

        [Fact]
        public void Atualizar_deve_definir_observacoesDoDiario_a_partir_do_historico_do_lancamento_quando_documento_encontrado() {
            //-------------Cenario: Atualizando o observacoesDoDiario da contaPagar a partir do histórico------------------
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // The entry's Historico is what Atualizar must copy into ObervacoesDoDiario before
            // calling Update.
            ambiente.TodosOsLancamentoContabilDoSap.Setup(x => x.ObterPor(It.IsAny<int>(), true, It.IsAny<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal>()))
                .Returns(new LancamentoContabil() { Historico = "Histórico do lançamento contábil" });
            ambiente.Payments.Setup(x => x.GetByKey(10)).Returns(true);
            // Update returns 0 so the flow finishes and the copied text can be checked afterwards.
            ambiente.Payments.Setup(x => x.Update()).Returns(0);
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(numeroInterno: 10);

            ambiente.Servico.Atualizar(contaAPagar);

            Assert.Equal("Histórico do lançamento contábil", contaAPagar.ObervacoesDoDiario);
        }

        [Fact]
        public void Atualizar_deve_lancar_excecao_quando_update_falha() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            ambiente.TodosOsLancamentoContabilDoSap.Setup(x => x.ObterPor(It.IsAny<int>(), true, It.IsAny<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal>()))
                .Returns(new LancamentoContabil());
            ambiente.Payments.Setup(x => x.GetByKey(10)).Returns(true);
            // Update returns -1, so Atualizar must raise an exception carrying the DI API error
            // description.
            ambiente.Payments.Setup(x => x.Update()).Returns(-1);
            ambiente.Company.Setup(x => x.GetLastErrorCode()).Returns(-7);
            ambiente.Company.Setup(x => x.GetLastErrorDescription()).Returns("Documento já cancelado");
            var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(numeroInterno: 10);

            Exception ex = Record.Exception(() => ambiente.Servico.Atualizar(contaAPagar));

            Assert.Contains("Documento já cancelado", ex.Message);
        }

        [Fact]
        public void Cancelar_deve_lancar_excecao_quando_objeto_de_pagamento_nao_e_criado() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // The cast to object? selects the value overload of Returns, because a bare null is
            // ambiguous between the value and factory overloads. A null payment object must stop
            // Cancelar with an exception.
            ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oVendorPayments)).Returns((object?)null);
            ContaPagar contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

            Exception ex = Record.Exception(() => ambiente.Servico.Cancelar(contaAPagar));

            Assert.Contains("Não foi possivel criar o objeto", ex.Message);
        }

        [Fact]
        public void Cancelar_deve_retornar_sem_completar_quando_getByKey_falso() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            // GetByKey false means the document does not exist; Cancelar returns quietly and never
            // completes the transaction.
            ambiente.Payments.Setup(x => x.GetByKey(10)).Returns(false);
            ContaPagar contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(numeroInterno: 10);

            ambiente.Servico.Cancelar(contaAPagar);

            ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Never);
        }

        [Fact]
        public void Cancelar_deve_lancar_excecao_quando_cancel_falha() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            ambiente.Payments.Setup(x => x.GetByKey(10)).Returns(true);
            // Cancel returns -1, so the error description from the company must appear in the
            // exception message.
            ambiente.Payments.Setup(x => x.Cancel()).Returns(-1);
            ambiente.Company.Setup(x => x.GetLastErrorCode()).Returns(-5);
            ambiente.Company.Setup(x => x.GetLastErrorDescription()).Returns("Erro ao cancelar pagamento");
            ContaPagar contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(numeroInterno: 10);

            Exception ex = Record.Exception(() => ambiente.Servico.Cancelar(contaAPagar));

            Assert.Contains("Erro ao cancelar pagamento", ex.Message);
        }

        [Fact]
        public void Cancelar_deve_completar_a_transacao_quando_cancel_tem_sucesso() {
            Ambiente ambiente = CriarAmbienteComDiApiMockada();
            ambiente.Payments.Setup(x => x.GetByKey(10)).Returns(true);
            // Cancel returns 0, the success code, and only then is Complete expected exactly once.
            ambiente.Payments.Setup(x => x.Cancel()).Returns(0);
            ContaPagar contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(numeroInterno: 10);

            ambiente.Servico.Cancelar(contaAPagar);

            ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        /// <summary>
        /// Turns a database row into the expected account. CashAcct feeds both ContaContabil and
        /// ContaContabilDinheiro, DocDate becomes DataDeLancamento and TaxDate becomes
        /// DataDoDocumento. Each cast needs the exact boxed type (a double in DocTotal would throw
        /// InvalidCastException), and a null value throws on ToString.
        /// </summary>
        static MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar ObterContaPagarEsperada(Dictionary<string, object?> contaParaTeste) => new MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar {
            NumeroInterno = (int)contaParaTeste["DocEntry"]!,
            NumeroDocumento = (int)contaParaTeste["DocNum"]!,
            TipoDocumento = contaParaTeste["ObjType"]!.ToString()!,
            CodigoDoParceiro = contaParaTeste["CardCode"]!.ToString()!,
            NomeDoParceiro = contaParaTeste["CardName"]!.ToString()!,
            CodigoDaFilial = (int)contaParaTeste["BPLId"]!,
            DataDeLancamento = (DateTime)contaParaTeste["DocDate"]!,
            DataDoDocumento = (DateTime)contaParaTeste["TaxDate"]!,
            DataDeVencimento = (DateTime)contaParaTeste["DocDueDate"]!,
            ObervacoesDoDiario = contaParaTeste["JrnlMemo"]!.ToString()!,
            ContaContabilDinheiro = contaParaTeste["CashAcct"]!.ToString()!,
            ContaContabil = contaParaTeste["CashAcct"]!.ToString()!,
            ValorPagamentoDinheiro = (decimal)contaParaTeste["CashSum"]!,
            ValorTotal = (decimal)contaParaTeste["DocTotal"]!,
            Projeto = contaParaTeste["PrjCode"]!.ToString()!,
            TransacaoId = (int)contaParaTeste["TransId"]!,
            Moeda = contaParaTeste["DocCurr"]!.ToString()!,
            TaxaMoeda = (decimal)contaParaTeste["DocRate"]!
        };

        /// <summary>
        /// Checks the 15 fields that ConfigurarRecordSetParaObterPor feeds through the fake
        /// recordset. Projeto, Moeda and TaxaMoeda are left out because that recordset does not
        /// supply them.
        /// </summary>
        void ValidarContaPagarObtidaPelaDiApi(MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaEsperada, MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar? resultado) {
            // After this assertion the compiler treats resultado as non-null for the comparisons
            // that follow.
            Assert.NotNull(resultado);
            Assert.Equal(contaEsperada.NumeroInterno, resultado.NumeroInterno);
            Assert.Equal(contaEsperada.NumeroDocumento, resultado.NumeroDocumento);
            Assert.Equal(contaEsperada.TipoDocumento, resultado.TipoDocumento);
            Assert.Equal(contaEsperada.TransacaoId, resultado.TransacaoId);
            Assert.Equal(contaEsperada.DataDoDocumento, resultado.DataDoDocumento);
            Assert.Equal(contaEsperada.DataDeVencimento, resultado.DataDeVencimento);
            Assert.Equal(contaEsperada.DataDeLancamento, resultado.DataDeLancamento);
            Assert.Equal(contaEsperada.CodigoDoParceiro, resultado.CodigoDoParceiro);
            Assert.Equal(contaEsperada.NomeDoParceiro, resultado.NomeDoParceiro);
            Assert.Equal(contaEsperada.ValorPagamentoDinheiro, resultado.ValorPagamentoDinheiro);
            Assert.Equal(contaEsperada.ValorTotal, resultado.ValorTotal);
            Assert.Equal(contaEsperada.CodigoDaFilial, resultado.CodigoDaFilial);
            Assert.Equal(contaEsperada.ContaContabil, resultado.ContaContabil);
            Assert.Equal(contaEsperada.ContaContabilDinheiro, resultado.ContaContabilDinheiro);
            Assert.Equal(contaEsperada.ObervacoesDoDiario, resultado.ObervacoesDoDiario);
        }

        /// <summary>
        /// Checks the 18 fields that come back from the database path, adding Projeto, TransacaoId,
        /// Moeda and TaxaMoeda to the common ones. AnexoId is not compared, since the test rows
        /// carry no attachment column.
        /// </summary>
        private void ValidarContaPagar(
            MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaEsperada,
            MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar resultado) {

            Assert.Equal(contaEsperada.NumeroInterno, resultado.NumeroInterno);
            Assert.Equal(contaEsperada.NumeroDocumento, resultado.NumeroDocumento);
            Assert.Equal(contaEsperada.TipoDocumento, resultado.TipoDocumento);
            Assert.Equal(contaEsperada.CodigoDoParceiro, resultado.CodigoDoParceiro);
            Assert.Equal(contaEsperada.NomeDoParceiro, resultado.NomeDoParceiro);
            Assert.Equal(contaEsperada.CodigoDaFilial, resultado.CodigoDaFilial);
            Assert.Equal(contaEsperada.DataDeLancamento, resultado.DataDeLancamento);
            Assert.Equal(contaEsperada.DataDoDocumento, resultado.DataDoDocumento);
            Assert.Equal(contaEsperada.DataDeVencimento, resultado.DataDeVencimento);
            Assert.Equal(contaEsperada.ObervacoesDoDiario, resultado.ObervacoesDoDiario);
            Assert.Equal(contaEsperada.ContaContabilDinheiro, resultado.ContaContabilDinheiro);
            Assert.Equal(contaEsperada.ContaContabil, resultado.ContaContabil);
            Assert.Equal(contaEsperada.ValorPagamentoDinheiro, resultado.ValorPagamentoDinheiro);
            Assert.Equal(contaEsperada.ValorTotal, resultado.ValorTotal);
            // Projeto comes from the row's PrjCode column through ObterContaPagarEsperada.
            Assert.Equal(contaEsperada.Projeto, resultado.Projeto);
            Assert.Equal(contaEsperada.TransacaoId, resultado.TransacaoId);
            // Moeda and TaxaMoeda come from DocCurr and DocRate; TaxaMoeda is compared as a
            // decimal, so the row must hold an exact decimal value.
            Assert.Equal(contaEsperada.Moeda, resultado.Moeda);
            Assert.Equal(contaEsperada.TaxaMoeda, resultado.TaxaMoeda);
        }

    }

}
