/*
 * Tests the customer installment repository and the filter objects it accepts. The database tests
 * clear three tables, seed a partner, a journal entry and one entry line through
 * DadosParcelaClienteParaTeste, then call ITodasAsParcelasClientes.ObterPor with zero, one or two
 * filters and check that the seeded installment comes back. The logic tests use no database: they
 * build two installments in memory, compile a filter's expression and run it through LINQ Where,
 * expecting exactly one survivor, which ValidarParcelaCliente compares property by property.
 * Filters that are switched off or given no bounds are checked to return a null expression
 * instead.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ParcelaClientes
{
    /// <summary>
    /// Tests in the same xUnit collection run one at a time and share the collection's fixture, so
    /// these tests can clear and reseed the same tables without colliding with other repository or
    /// migration tests in that collection.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsParcelasClientes
    {
        /// <summary>
        /// Repository under test, resolved once per test instance from the fixture's service
        /// provider.
        /// </summary>
        private readonly ITodasAsParcelasClientes _todasAsParcelasClientes;
        /// <summary>
        /// Test database helper used to empty and seed tables by name; its state persists between
        /// tests, which is why every database test clears before seeding.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;

        /// <summary>
        /// Table names passed to the helper's LimparTabela and Inserir calls below.
        /// </summary>
        private const string TabelaParceiro = "OCRD";
        private const string TabelaLancamentoContabil = "OJDT";
        private const string TabelaLancamentoContabilLinha = "JDT1";
        /// <summary>
        /// The database tests assert on CodigoCliente and DocumentoId, so they pass only if the
        /// rows built by DadosParcelaClienteParaTeste carry these same values.
        /// </summary>
        private const string CodigoCliente = "C000001";
        private const int TransacaoId = 700;
        private const int DocumentoId = 200;
        private const int NumeroDaParcela = 1;

        private const decimal SaldoDaParcela = 1500m;

        /// <summary>
        /// The fixture is supplied by xUnit through the collection, so every test class in the
        /// collection resolves services from the same provider.
        /// </summary>
        public TesteTodasAsParcelasClientes(TesteFixture fixture)
        {
            // GetRequiredService throws when the service is not registered, so construction fails
            // before any test runs if the repository is missing from the container.
            _todasAsParcelasClientes = fixture.Provider
                .GetRequiredService<ITodasAsParcelasClientes>()
                ?? throw new Exception("Serviço ITodasAsParcelasClientes não encontrados");

            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        /// <summary>
        /// Empties the line table first, then the entry table, then the partner table, the reverse
        /// of the insertion order in MontarParcelaClienteAberta, so rows that sit on top of the
        /// others are removed before the ones they were inserted after.
        /// </summary>
        private void LimparTabelasDoCenario()
        {
            // Each database test calls this before seeding, so rows left by earlier tests cannot
            // satisfy or distort the Contains assertions.
            _banco.LimparTabela(TabelaLancamentoContabilLinha);
            _banco.LimparTabela(TabelaLancamentoContabil);
            _banco.LimparTabela(TabelaParceiro);
        }

        /// <summary>
        /// Inserts one partner, one journal entry and one entry line, in that order; the optional
        /// document type is passed only to the line row, and every caller here uses the default.
        /// </summary>
        private void MontarParcelaClienteAberta(int tipoDocumento = 30)
        {
            // Partner row goes first so the entry and line rows inserted next are added after it
            // exists.
            _banco.Inserir(TabelaParceiro, DadosParcelaClienteParaTeste.ObterParceiro());
            _banco.Inserir(TabelaLancamentoContabil, DadosParcelaClienteParaTeste.ObterLancamentoContabil());
            // Only the line builder receives tipoDocumento, so changing the default changes the
            // seeded line and nothing else.
            _banco.Inserir(TabelaLancamentoContabilLinha, DadosParcelaClienteParaTeste.ObterLancamentoContabilLinha(tipoDocumento));
        }

        #region ObterPor sem filtro

        [Fact]
        public void Deve_ser_possivel_obter_parcelas_de_cliente_sem_nenhum_filtro()
        {
            // Clear then seed, so the only installment data present is the one built by
            // MontarParcelaClienteAberta.
            LimparTabelasDoCenario();
            MontarParcelaClienteAberta();

            // With no filters the repository returns every installment it finds; the test checks
            // the seeded one is among them by internal number and customer code.
            var parcelas = _todasAsParcelasClientes.ObterPor();

            Assert.NotEmpty(parcelas);
            Assert.Contains(parcelas, p => p.NumeroInterno == DocumentoId && p.CodigoCliente == CodigoCliente);
        }

        #endregion

        #region FiltroParcelasClientePorCodigoCliente

        [Fact]
        public void Deve_ser_possivel_obter_parcelas_de_cliente_por_filtro_de_codigo_cliente()
        {
            LimparTabelasDoCenario();
            MontarParcelaClienteAberta();

            // Filters on the partner code; the value matches the seeded partner, so the seeded
            // installment must survive.
            var filtro = new FiltroParcelasClientePorCodigoCliente
            {
                CodigoParceiro = CodigoCliente
            };

            var parcelas = _todasAsParcelasClientes.ObterPor(filtro);

            Assert.NotEmpty(parcelas);
            Assert.Contains(parcelas, p => p.CodigoCliente == CodigoCliente);
        }

        #endregion

        #region FiltroParcelasClientePorFilial + SaldoPositivo

        [Fact]
        public void Deve_ser_possivel_obter_parcelas_de_cliente_combinando_filtro_de_filial_e_de_saldo_positivo()
        {
            LimparTabelasDoCenario();
            MontarParcelaClienteAberta();

            // Two filters are passed together; the seeded installment must survive both the branch
            // list containing 1 and the positive-balance condition for the Contains assertion to
            // hold.
            var filtroDeFilial = new FiltroParcelasClientePorFilial
            {
                CodigosDaFilial = new List<int> { 1 }
            };
            var filtroDeSaldoPositivo = new FiltroParcelasClientePorSaldoPositivo
            {
                FiltrasSaldoPositivo = true
            };

            // ObterPor takes any number of filters, so the same call shape works with one, two or
            // none.
            var parcelas = _todasAsParcelasClientes.ObterPor(filtroDeFilial, filtroDeSaldoPositivo);

            Assert.NotEmpty(parcelas);
            Assert.Contains(parcelas, p => p.CodigoCliente == CodigoCliente);
        }

        #endregion

        #region FiltroParcelasClientePorNumeroDoDocumento

        [Fact]
        public void Deve_ser_possivel_obter_parcelas_de_cliente_por_filtro_de_numero_do_documento()
        {
            LimparTabelasDoCenario();
            MontarParcelaClienteAberta();

            // DocumentoId is used both as the filter value and as the expected NumeroInterno, so
            // the filter is expected to match on the internal number.
            var filtro = new FiltroParcelasClientePorNumeroDoDocumento
            {
                NumeroDoDocumento = DocumentoId
            };

            var parcelas = _todasAsParcelasClientes.ObterPor(filtro);

            Assert.NotEmpty(parcelas);
            Assert.Contains(parcelas, p => p.NumeroInterno == DocumentoId);
        }

        #endregion

        #region FiltroParcelasClientePorBloqueioDePagamento - lógica (sem banco)

        [Fact]
        public void FiltroPorBloqueioDePagamento_quando_nao_filtra_bloqueio_deve_excluir_bloqueadas()
        {
            // Two installments that differ only in the third argument, "Y" for the first and "N"
            // for the second.
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "Y", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // With blocking filtering turned off the expression still exists and drops the "Y"
            // installment, leaving only the one built with "N".
            var filtro = new FiltroParcelasClientePorBloqueioDePagamento { FiltrasBloqueioDePagamento = false };
            // Each logic test compiles the filter's expression into a delegate and applies it to
            // an in-memory list, which checks the filter's own predicate without the query
            // provider.
            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            // The survivor is parcelas[1], the "N" row, unlike the other logic tests, which keep
            // parcelas[0].
            ValidarParcelaCliente(parcelas[1], resultado.First());
        }

        [Fact]
        public void FiltroPorBloqueioDePagamento_quando_filtra_bloqueio_deve_retornar_nulo()
        {
            // With blocking filtering turned on the filter returns no expression at all, so it
            // adds no condition; calling Compile on that result would throw, so callers must check
            // for null first.
            var filtro = new FiltroParcelasClientePorBloqueioDePagamento { FiltrasBloqueioDePagamento = true };

            var expressao = filtro.ObterExpressaoLambdaParaFiltro();

            Assert.Null(expressao);
        }

        #endregion

        #region FiltroParcelasClientePorCodigoCliente - lógica (sem banco)

        [Fact]
        public void FiltroPorCodigoCliente_deve_filtrar_pelo_codigo_do_cliente()
        {
            // Same document and status, different customer codes, so only the code can separate
            // them.
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, "C0001", "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, "C0002", "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // Keeps "C0001" and drops "C0002", so exactly the first row survives.
            var filtro = new FiltroParcelasClientePorCodigoCliente { CodigoParceiro = "C0001" };
            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        #endregion

        #region FiltroParcelasClientePorDataDocumento - lógica (sem banco)

        [Fact]
        public void FiltroPorDataDocumento_deve_filtrar_com_inicio_e_termino()
        {
            // Worked window: dates today and today minus 30 are tested against the range from
            // today minus 1 to today plus 1; only today falls inside.
            var dataComAtraso = DateTime.Today;
            var dataForaDoIntervalo = DateTime.Today.AddDays(-30);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataComAtraso, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataForaDoIntervalo, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // Both bounds set, so the expression checks the document date against each of them.
            var filtro = new FiltroParcelasClientePorDataDocumento
            {
                DataDeInicio = DateTime.Today.AddDays(-1),
                DataDeTermino = DateTime.Today.AddDays(1)
            };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        [Fact]
        public void FiltroPorDataDocumento_deve_retornar_nulo_quando_sem_datas()
        {
            // With neither date set the filter returns null instead of an always-true expression.
            var filtro = new FiltroParcelasClientePorDataDocumento();

            var expressao = filtro.ObterExpressaoLambdaParaFiltro();

            Assert.Null(expressao);
        }

        [Fact]
        public void FiltroPorDataDocumento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
        {
            // Upper bound only: the row dated today must pass and the row dated today plus 5 must
            // not, so the end date is inclusive.
            var dataParaFiltrar = DateTime.Today;
            var dataQueNaoDevePassar = DateTime.Today.AddDays(5);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataParaFiltrar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataQueNaoDevePassar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // Only DataDeTermino is set, so the expression carries no lower bound.
            var filtro = new FiltroParcelasClientePorDataDocumento { DataDeTermino = DateTime.Today };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        [Fact]
        public void FiltroPorDataDocumento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
        {
            // Lower bound only: the row dated today must pass and the row dated today minus 30
            // must not, so the start date is inclusive.
            var dataParaFiltrar = DateTime.Today;
            var dataQueNaoDevePassar = DateTime.Today.AddDays(-30);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataParaFiltrar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataQueNaoDevePassar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            var filtro = new FiltroParcelasClientePorDataDocumento { DataDeInicio = DateTime.Today };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        #endregion

        #region FiltroParcelasClientePorDataLancamento - lógica (sem banco)

        [Fact]
        public void FiltroPorDataLancamento_filtra_por_DataDocumento_e_nao_por_DataLancamento()
        {
            // O filtro está implementado sobre DataDocumento, não sobre DataLancamento.
            // Este teste registra esse comportamento.
            var dataEmUso = DateTime.Today;
            // Row 0 gets today as the fourth argument and today minus 60 as the fifth; row 1 gets
            // them swapped, so whichever date field the filter reads decides which row survives.
            var dataEmLancamento = DateTime.Today.AddDays(-60);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataEmUso, dataEmLancamento, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataEmLancamento, dataEmUso, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            var filtro = new FiltroParcelasClientePorDataLancamento
            {
                DataDeInicio = DateTime.Today.AddDays(-1),
                DataDeTermino = DateTime.Today.AddDays(1)
            };

            // Only row 0 survives the window of today minus 1 to today plus 1, which shows the
            // filter reads the field filled from the fourth argument.
            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        [Fact]
        public void FiltroPorDataLancamento_deve_retornar_nulo_quando_sem_datas()
        {
            // No bounds set, so the filter is expected to return null, as the document-date filter
            // does.
            var filtro = new FiltroParcelasClientePorDataLancamento();

            var expressao = filtro.ObterExpressaoLambdaParaFiltro();

            Assert.Null(expressao);
        }

        [Fact]
        public void FiltroPorDataLancamento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
        {
            // Same inclusive upper-bound case as for the document date: today passes, today plus 5
            // does not.
            var dataParaFiltrar = DateTime.Today;
            var dataQueNaoDevePassar = DateTime.Today.AddDays(5);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataParaFiltrar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataQueNaoDevePassar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            var filtro = new FiltroParcelasClientePorDataLancamento { DataDeTermino = DateTime.Today };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        [Fact]
        public void FiltroPorDataLancamento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
        {
            // Same inclusive lower-bound case: today passes, today minus 30 does not.
            var dataParaFiltrar = DateTime.Today;
            var dataQueNaoDevePassar = DateTime.Today.AddDays(-30);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataParaFiltrar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataQueNaoDevePassar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            var filtro = new FiltroParcelasClientePorDataLancamento { DataDeInicio = DateTime.Today };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        #endregion

        #region FiltroParcelasClientePorDataVencimento - lógica (sem banco)
        [Fact]
        public void FiltroPorDataVencimento_deve_filtrar_com_inicio_e_termino()
        {
            // Due dates are passed by name, so the dates set through the positional arguments keep
            // the helper's defaults and do not take part in the comparison.
            var dataComAtraso = DateTime.Today;
            var dataForaDoIntervalo = DateTime.Today.AddDays(-30);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataVencimento: dataComAtraso, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataVencimento: dataForaDoIntervalo, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // Window from today minus 1 to today plus 1 keeps the row due today and drops the one
            // due 30 days earlier.
            var filtro = new FiltroParcelasClientePorDataVencimento
            {
                DataDeInicio = DateTime.Today.AddDays(-1),
                DataDeTermino = DateTime.Today.AddDays(1)
            };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        [Fact]
        public void FiltroPorDataVencimento_deve_retornar_nulo_quando_sem_datas()
        {
            // Without dates the due-date filter also returns null.
            var filtro = new FiltroParcelasClientePorDataVencimento();

            var expressao = filtro.ObterExpressaoLambdaParaFiltro();

            Assert.Null(expressao);
        }

        [Fact]
        public void FiltroPorDataVencimento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
        {
            // Upper bound of today keeps the row due today and drops the one due five days later,
            // so the end date is inclusive.
            var dataParaFiltrar = DateTime.Today;
            var dataQueNaoDevePassar = DateTime.Today.AddDays(5);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataVencimento: dataParaFiltrar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataVencimento: dataQueNaoDevePassar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            var filtro = new FiltroParcelasClientePorDataVencimento { DataDeTermino = DateTime.Today };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        [Fact]
        public void FiltroPorDataVencimento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
        {
            // Lower bound of today keeps the row due today and drops the one due 30 days earlier,
            // so the start date is inclusive.
            var dataParaFiltrar = DateTime.Today;
            var dataQueNaoDevePassar = DateTime.Today.AddDays(-30);
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataVencimento: dataParaFiltrar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", dataVencimento: dataQueNaoDevePassar, codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            var filtro = new FiltroParcelasClientePorDataVencimento { DataDeInicio = DateTime.Today };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }
        #endregion

        #region FiltroParcelasClientePorFilial - lógica (sem banco)

        [Fact]
        public void FiltroPorFilial_deve_filtrar_pela_lista_de_filiais()
        {
            // Rows differ only in branch code, 1 and 2.
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida, codigoDaFilial: 1),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida, codigoDaFilial: 2)
            };

            // Membership test against a list: with only 1 in the list, the branch-2 row is
            // dropped.
            var filtro = new FiltroParcelasClientePorFilial { CodigosDaFilial = new List<int> { 1 } };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        #endregion

        #region FiltroParcelasClientePorNumeroDoDocumento - lógica (sem banco)

        [Fact]
        public void FiltroPorNumeroDoDocumento_deve_filtrar_pelo_numero_interno()
        {
            // Internal numbers 1 and 2 are passed as the first argument, replacing DocumentoId.
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(1, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(2, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // Single-number filter: 1 keeps the first row and rejects 2.
            var filtro = new FiltroParcelasClientePorNumeroDoDocumento { NumeroDoDocumento = 1 };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        #endregion

        #region FiltroParcelasClientePorNumeroDoDocumentos - lógica (sem banco)

        [Fact]
        public void FiltroPorNumeroDoDocumentos_deve_filtrar_pela_lista_de_numeros_internos()
        {
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(1, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(2, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida)
            };

            // List form of the number filter: a list holding only 1 keeps the first row, as the
            // single-number filter does.
            var filtro = new FiltroParcelasClientePorNumeroDoDocumentos { NumeroDoDocumentos = new List<int> { 1 } };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        #endregion

        #region FiltroParcelasClientePorSaldoPositivo - lógica (sem banco)

        [Fact]
        public void FiltroPorSaldoPositivo_quando_ligado_deve_filtrar_saldo_maior_que_zero()
        {
            // Balances 100 and 0: the zero balance must be rejected, so the comparison is strictly
            // greater than zero.
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida, saldoParcela: 100m),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida, saldoParcela: 0m)
            };

            // When switched on, the filter yields an expression that keeps positive balances only.
            var filtro = new FiltroParcelasClientePorSaldoPositivo { FiltrasSaldoPositivo = true };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        [Fact]
        public void FiltroPorSaldoPositivo_quando_desligado_deve_retornar_nulo()
        {
            // When switched off, no expression is produced, as with the blocking and date filters.
            var filtro = new FiltroParcelasClientePorSaldoPositivo { FiltrasSaldoPositivo = false };

            var expressao = filtro.ObterExpressaoLambdaParaFiltro();

            Assert.Null(expressao);
        }

        #endregion

        #region FiltroParcelasClientePorTipoDeDocumento - lógica (sem banco)

        [Fact]
        public void FiltroPorTipoDeDocumento_deve_filtrar_pela_lista_de_tipos()
        {
            // One row is a NotaFiscalDeSaida and the other a RecebimentoPorConta, so the type is
            // the only difference.
            var parcelas = new List<ParcelaCliente>
            {
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida),
                DadosParcelaClienteParaTeste.ObterParcelaCliente(DocumentoId, CodigoCliente, "N", codigoDoTipoDeDocumento: TiposDeDocumentosDaParcelaClienteEnum.RecebimentoPorConta)
            };

            // A list with only NotaFiscalDeSaida keeps the first row and drops the
            // RecebimentoPorConta one.
            var filtro = new FiltroParcelasClientePorTipoDeDocumento
            {
                TiposDeDocumentosDaParcelas = new List<TiposDeDocumentosDaParcelaClienteEnum>
                {
                    TiposDeDocumentosDaParcelaClienteEnum.NotaFiscalDeSaida
                }
            };

            var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

            Assert.Single(resultado);
            ValidarParcelaCliente(parcelas[0], resultado.First());
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Compares the expected and actual installments one property at a time with xUnit
        /// equality, so a failure reports the first mismatching value; the second parameter also
        /// receives in-memory results from the logic tests.
        /// </summary>
        private static void ValidarParcelaCliente(ParcelaCliente objetoEsperado, ParcelaCliente objetoDoBanco)
        {
            // A property added to ParcelaCliente is compared here only if a matching line is
            // added.
            Assert.Equal(objetoEsperado.NumeroInterno, objetoDoBanco.NumeroInterno);
            Assert.Equal(objetoEsperado.NumeroDocumento, objetoDoBanco.NumeroDocumento);
            Assert.Equal(objetoEsperado.NumeroManual, objetoDoBanco.NumeroManual);
            Assert.Equal(objetoEsperado.NumeroNota, objetoDoBanco.NumeroNota);
            Assert.Equal(objetoEsperado.CodigoDoTipoDeDocumento, objetoDoBanco.CodigoDoTipoDeDocumento);
            Assert.Equal(objetoEsperado.DescricaoTipoDeDocumento, objetoDoBanco.DescricaoTipoDeDocumento);
            Assert.Equal(objetoEsperado.CodigoCliente, objetoDoBanco.CodigoCliente);
            Assert.Equal(objetoEsperado.NomeCliente, objetoDoBanco.NomeCliente);
            // Dates are compared exactly, including the time part, so the filter tests rely on
            // DateTime.Today values with no time component.
            Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
            Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
            Assert.Equal(objetoEsperado.DataDocumento, objetoDoBanco.DataDocumento);
            // Money values are compared with decimal equality, so 1500m and 1500.00m are equal
            // here.
            Assert.Equal(objetoEsperado.TotalNota, objetoDoBanco.TotalNota);
            Assert.Equal(objetoEsperado.NumeroDaParcela, objetoDoBanco.NumeroDaParcela);
            Assert.Equal(objetoEsperado.ValorParcela, objetoDoBanco.ValorParcela);
            Assert.Equal(objetoEsperado.SaldoParcela, objetoDoBanco.SaldoParcela);
            Assert.Equal(objetoEsperado.TotalAPagar, objetoDoBanco.TotalAPagar);
            Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
            Assert.Equal(objetoEsperado.CodigoDoStatusDaParcela, objetoDoBanco.CodigoDoStatusDaParcela);
            Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
            Assert.Equal(objetoEsperado.Moeda, objetoDoBanco.Moeda);
            // Holds the value the blocking filter reads, which is why the blocking test can tell
            // the "Y" and "N" rows apart after this comparison.
            Assert.Equal(objetoEsperado.CodigoBloqueioPagamento, objetoDoBanco.CodigoBloqueioPagamento);
            Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
            // Last property compared; the order of these lines does not matter, since each
            // assertion is independent.
            Assert.Equal(objetoEsperado.FilialCombo, objetoDoBanco.FilialCombo);
        }

        #endregion
    }
}
