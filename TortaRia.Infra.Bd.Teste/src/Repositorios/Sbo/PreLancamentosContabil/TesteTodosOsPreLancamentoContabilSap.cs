/*
 * Tests the repository that reads pre-postings (header table OBTF, line table BTF1) from a seeded
 * test database and writes new ones through mocked SAP DI API journal voucher objects. Query tests
 * reseed both tables through SemearPreLancamentos, call one of the three ObterPor overloads and
 * check the returned lots by count and lot number. Insertion tests build an AmbienteDoSap whose
 * mocked Add returns a chosen code and call Incluir. They then read back the properties the
 * repository assigned to the mocked header and line objects, or verify its calls on them and on
 * the mocked transaction control.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;
using Convert = System.Convert;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PreLancamentosContabil
{
    [Collection("TestesMigracoesERepositorios")]
    public partial class TesteTodosOsPreLancamentoContabilSap
    {
        /// <summary>
        /// Raw table names handed to the test database helper; SemearPreLancamentos empties and
        /// refills them in line/header order.
        /// </summary>
        private const string TabelaPreLancamento = "OBTF";
        private const string TabelaLinhaDoPreLancamento = "BTF1";
        /// <summary>
        /// Must equal the message Incluir throws when no SAP voucher object is available, because
        /// the test compares Exception.Message by equality.
        /// </summary>
        private const string MensagemDeFalhaAoCriarOObjetoDoSap = "Não foi possivel criar uma instancia do Pré-Lançamento contábil do SAP";
        /// <summary>
        /// Codes the mocked JournalVouchers.Add returns: 0 lets Incluir finish and return a lot, -1
        /// drives it into its error path.
        /// </summary>
        private const int RetornoDeSucessoDoSap = 0;
        private const int RetornoDeFalhaDoSap = -1;
        /// <summary>
        /// The failing-insert test expects Incluir to throw with "code - description" built from
        /// these two, giving "-5002 - Conta contabil invalida".
        /// </summary>
        private const int CodigoDoErroDoSap = -5002;
        private const string DescricaoDoErroDoSap = "Conta contabil invalida";
        /// <summary>
        /// Incluir returns 0 instead of a lot number when the pre-posting has no lines and nothing
        /// is sent.
        /// </summary>
        private const int LoteNaoEncontrado = 0;
        /// <summary>
        /// Seeded lots whose references match REF1-TORTARIA and REF3-TORTARIA whatever their
        /// status.
        /// </summary>
        private const int QuantidadeDeLotesComAsMesmasReferencias = 5;
        /// <summary>
        /// Of those lots, only 101 and 102 are open and have a line on account 11201.
        /// </summary>
        private const int QuantidadeDeLotesAbertosDaContaContabil = 2;
        /// <summary>
        /// Two lines lead to a single Lines.Add, that is the line count minus one.
        /// </summary>
        private const int QuantidadeDeLinhasAdicionadasParaDuasLinhas = 1;
        /// <summary>
        /// An empty project on a line means none was given; the repository then leaves ProjectCode
        /// unassigned, so it reads back as null.
        /// </summary>
        private const string ProjetoNaoInformadoNaLinha = "";

        /// <summary>
        /// Used by the query tests; insertion tests instead call the repository held in
        /// AmbienteDoSap.
        /// </summary>
        private readonly ITodosOsPreLancamentoContabilSap _todosOsPreLancamentoContabilSap;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// The real transaction control from the container, distinct from the mocked one in
        /// AmbienteDoSap whose Complete and RollBack calls are verified.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacaoReal;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly MapeamentoCache _mapeamentoCache;

        /// <summary>
        /// xUnit builds a new instance per test, so migrations run and services are resolved before
        /// every test; the shared collection makes these tests run one after another instead of
        /// reseeding the same tables at once.
        /// </summary>
        public TesteTodosOsPreLancamentoContabilSap(TesteFixture fixture)
        {
            // Migrations run first so that OBTF and BTF1 exist before any seeding.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            // Resolves the concrete repository type, so the container must register it as itself
            // and not only under its interface.
            _todosOsPreLancamentoContabilSap = fixture.Provider.GetRequiredService<TodosOsPreLancamentoContabilSap>() 
                                               ?? throw new Exception("Serviço ITodosOsPreLancamentoContabilSap não encontrado");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _controleDeTransacaoReal = fixture.Provider.GetRequiredService<IControleDeTransacao>();
            _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
            _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
            _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
        }

        #region ObterPeloNumeroDoLote

        [Fact]
        public void Deve_obter_o_pre_lancamento_pelo_numero_do_lote()
        {
            // Reseeding gives every query test the same fixed rows, whatever earlier tests left
            // behind.
            SemearPreLancamentos();

            var objetoEsperado = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoEsperadoDoBanco();

            // Lot 101 is a seeded lot; its whole header is compared field by field with the
            // expected object.
            var objetoDoBanco = _todosOsPreLancamentoContabilSap.ObterPor(101);

            ValidarPreLancamentoContabil(objetoEsperado, objetoDoBanco);
        }

        [Fact]
        public void Nao_deve_obter_o_pre_lancamento_quando_o_lote_nao_existir()
        {
            SemearPreLancamentos();

            // 999 is not a seeded lot number, so the lookup must return null rather than throw.
            var objetoDoBanco = _todosOsPreLancamentoContabilSap.ObterPor(999);

            Assert.Null(objetoDoBanco);
        }

        #endregion

        #region ObterTodasAsLinhasDosLotesComAsReferencias

        [Fact]
        public void Deve_obter_todos_os_pre_lancamentos_das_referencias_independente_do_status()
        {
            SemearPreLancamentos();

            // Every status is accepted here, which is why closed lots still count toward the five.
            var objetosDoBanco = _todosOsPreLancamentoContabilSap.ObterPor("REF1-TORTARIA", "REF3-TORTARIA");

            Assert.Equal(QuantidadeDeLotesComAsMesmasReferencias, objetosDoBanco.Count);
            Assert.DoesNotContain(objetosDoBanco, p => p.NumeroLote == 106);
        }

        [Fact]
        public void Nao_deve_obter_pre_lancamentos_quando_as_referencias_nao_existirem()
        {
            SemearPreLancamentos();

            // Only the first reference is unknown; the empty result shows both references must
            // match, not just one.
            var objetosDoBanco = _todosOsPreLancamentoContabilSap.ObterPor("REF-INEXISTENTE", "REF3-TORTARIA");

            Assert.Empty(objetosDoBanco);
        }

        #endregion

        #region ObterTodasAsLinhasDosLotesComAsReferenciasEStatus

        [Fact]
        public void Deve_obter_apenas_os_pre_lancamentos_abertos_da_conta_contabil()
        {
            SemearPreLancamentos();

            // Arguments are account code, reference 1, reference 3 and status, where "O" selects
            // open lots.
            var objetosDoBanco = _todosOsPreLancamentoContabilSap.ObterPor(
                "11201",
                "REF1-TORTARIA",
                "REF3-TORTARIA",
                "O");

            Assert.Equal(QuantidadeDeLotesAbertosDaContaContabil, objetosDoBanco.Count);
            Assert.Contains(objetosDoBanco, p => p.NumeroLote == 101);
            Assert.Contains(objetosDoBanco, p => p.NumeroLote == 102);
            Assert.DoesNotContain(objetosDoBanco, p => p.NumeroLote == 103);
            Assert.DoesNotContain(objetosDoBanco, p => p.NumeroLote == 104);
            Assert.DoesNotContain(objetosDoBanco, p => p.NumeroLote == 105);
        }

        [Fact]
        public void Nao_deve_obter_pre_lancamentos_de_uma_conta_contabil_sem_linhas()
        {
            SemearPreLancamentos();

            // Account 00000 has no seeded lines, so even valid references and status return
            // nothing.
            var objetosDoBanco = _todosOsPreLancamentoContabilSap.ObterPor(
                "00000",
                "REF1-TORTARIA",
                "REF3-TORTARIA",
                "O");

            Assert.Empty(objetosDoBanco);
        }

        #endregion

        #region IncluirNoSap

        [Fact]
        public void Deve_estourar_quando_o_sap_nao_criar_o_objeto_do_pre_lancamento()
        {
            var ambiente = CriarAmbienteSemOObjetoDoPreLancamento();
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            // Record.Exception captures the thrown exception instead of failing the test, so its
            // message can be compared.
            var exception = Record.Exception(() => ambiente.Repositorio.Incluir(preLancamento));

            Assert.Equal(MensagemDeFalhaAoCriarOObjetoDoSap, exception.Message);
        }

        [Fact]
        public void Nao_deve_enviar_ao_sap_o_pre_lancamento_sem_linhas()
        {
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            // With no lines nothing reaches SAP: Incluir returns early, so neither Add nor
            // Complete may be called.
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoSemLinhas();

            var retorno = ambiente.Repositorio.Incluir(preLancamento);

            Assert.Equal(LoteNaoEncontrado, retorno);
            ambiente.PreLancamentoDoSap.Verify(x => x.Add(), Times.Never());
            ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Never());
        }

        [Fact]
        public void Deve_estourar_com_o_erro_do_sap_quando_a_inclusao_falhar()
        {
            // Seeding keeps the database in the same state as in the success tests, so only the
            // Add return code differs.
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeFalhaDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            var exception = Record.Exception(() => ambiente.Repositorio.Incluir(preLancamento));

            // The message joins the SAP error code and description with " - ", and the transaction
            // must be rolled back exactly once.
            Assert.Equal($"{CodigoDoErroDoSap} - {DescricaoDoErroDoSap}", exception.Message);
            ambiente.ControleDeTransacao.Verify(x => x.RollBack(), Times.Once);
        }

        [Fact]
        public void Deve_retornar_o_maior_lote_aberto_apos_incluir_o_pre_lancamento()
        {
            // The mocked Add stores nothing, so the 102 returned below is the highest open lot
            // among the seeded rows, where 101 and 102 are open.
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            var retorno = ambiente.Repositorio.Incluir(preLancamento);

            Assert.Equal(102, retorno);
            // AtLeastOnce lets the repository complete more than one transaction scope during
            // Incluir.
            ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.AtLeastOnce);
        }

        [Fact]
        public void Deve_usar_a_referencia3_do_cabecalho_quando_a_linha_nao_tiver_referencia3()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            // A null reference 3 goes in; the test checks only that Incluir still succeeds and
            // returns the same lot 102.
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao(
                null,
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            var retorno = ambiente.Repositorio.Incluir(preLancamento);

            Assert.Equal(102, retorno);
        }

        [Fact]
        public void Deve_preencher_o_cabecalho_do_pre_lancamento_no_sap()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            // Built with a single line, so the mocked header and line hold exactly the values of
            // that one line.
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            ambiente.Repositorio.Incluir(preLancamento);

            // The header takes Reference1 and the project from the entry's first line data
            // ("REF1-TORTARIA", "PROJ01"), while Reference3 comes from the argument. VatDate
            // repeats the reference date.
            Assert.Equal("REF1-TORTARIA", ambiente.Lancamento.Object.Reference);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeVencimento, ambiente.Lancamento.Object.DueDate);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeLancamento, ambiente.Lancamento.Object.TaxDate);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeReferencia, ambiente.Lancamento.Object.ReferenceDate);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeReferencia, ambiente.Lancamento.Object.VatDate);
            Assert.Equal("Pre-lancamento contabil do TortaRia", ambiente.Lancamento.Object.Memo);
            Assert.Equal("REF3-TORTARIA", ambiente.Lancamento.Object.Reference3);
            Assert.Equal("PROJ01", ambiente.Lancamento.Object.ProjectCode);
        }

        [Fact]
        public void Deve_preencher_a_linha_do_pre_lancamento_no_sap()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            // SetupAllProperties stores each value the repository assigns, so the asserts below
            // read back exactly what was written to the single SAP line.
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            ambiente.Repositorio.Incluir(preLancamento);

            Assert.Equal("11201", ambiente.LinhasDoLancamento.Object.AccountCode);
            Assert.Equal("REF1-TORTARIA", ambiente.LinhasDoLancamento.Object.Reference1);
            Assert.Equal("Linha de debito do pre-lancamento", ambiente.LinhasDoLancamento.Object.LineMemo);
            // SAP line amounts are doubles, so the decimal 1500.55 is converted the same way
            // before comparing; Credit stays 0 on this debit line.
            Assert.Equal(Convert.ToDouble(1500.55m), ambiente.LinhasDoLancamento.Object.Debit);
            Assert.Equal(Convert.ToDouble(0), ambiente.LinhasDoLancamento.Object.Credit);
            // The line's two reference dates and its VAT date all take the pre-posting's reference
            // date.
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeReferencia, ambiente.LinhasDoLancamento.Object.ReferenceDate1);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeReferencia, ambiente.LinhasDoLancamento.Object.ReferenceDate2);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeReferencia, ambiente.LinhasDoLancamento.Object.VatDate);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeVencimento, ambiente.LinhasDoLancamento.Object.DueDate);
            Assert.Equal(DadosDePreLancamentoContabilParaTeste.DataDeLancamento, ambiente.LinhasDoLancamento.Object.TaxDate);
            // BPLID carries the filialDaLinha argument, 3, unchanged.
            Assert.Equal(3, ambiente.LinhasDoLancamento.Object.BPLID);
            Assert.Equal("PROJ02", ambiente.LinhasDoLancamento.Object.ProjectCode);
        }

        [Fact]
        public void Deve_preencher_os_centros_de_custo_da_linha_do_pre_lancamento_no_sap()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            ambiente.Repositorio.Incluir(preLancamento);

            Assert.Equal("CC01", ambiente.LinhasDoLancamento.Object.CostingCode);
            Assert.Equal("CC02", ambiente.LinhasDoLancamento.Object.CostingCode2);
            Assert.Equal("CC03", ambiente.LinhasDoLancamento.Object.CostingCode3);
            Assert.Equal("CC04", ambiente.LinhasDoLancamento.Object.CostingCode4);
            Assert.Equal("CC05", ambiente.LinhasDoLancamento.Object.CostingCode5);
        }

        [Fact]
        public void Nao_deve_preencher_os_centros_de_custo_quando_a_linha_nao_os_tiver()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02",
                comCentroDeCusto: false);

            ambiente.Repositorio.Incluir(preLancamento);

            // Unassigned string properties of the mock read back as null, so null shows the
            // repository skipped the cost centres rather than writing empty strings.
            Assert.Null(ambiente.LinhasDoLancamento.Object.CostingCode);
            Assert.Null(ambiente.LinhasDoLancamento.Object.CostingCode2);
            Assert.Null(ambiente.LinhasDoLancamento.Object.CostingCode3);
            Assert.Null(ambiente.LinhasDoLancamento.Object.CostingCode4);
            Assert.Null(ambiente.LinhasDoLancamento.Object.CostingCode5);
        }

        [Fact]
        public void Nao_deve_preencher_a_filial_quando_a_linha_nao_tiver_filial()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 0,
                projetoDaLinha: "PROJ02");

            ambiente.Repositorio.Incluir(preLancamento);

            // A branch of 0 means none; the repository leaves BPLID unassigned, so it keeps the
            // int default of 0.
            Assert.Equal(0, ambiente.LinhasDoLancamento.Object.BPLID);
        }

        [Fact]
        public void Nao_deve_preencher_o_projeto_quando_a_linha_nao_tiver_projeto()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: ProjetoNaoInformadoNaLinha);

            ambiente.Repositorio.Incluir(preLancamento);

            Assert.Null(ambiente.LinhasDoLancamento.Object.ProjectCode);
        }

        [Fact]
        public void Deve_adicionar_uma_linha_no_sap_para_cada_linha_alem_da_primeira()
        {
            SemearPreLancamentos();
            var ambiente = CriarAmbiente(RetornoDeSucessoDoSap);
            var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao(
                "REF3-TORTARIA",
                filialDaLinha: 3,
                projetoDaLinha: "PROJ02");

            ambiente.Repositorio.Incluir(preLancamento);

            // Besides the single Add, each row index 0 and 1 must be selected exactly once with
            // SetCurrentLine.
            ambiente.LinhasDoLancamento.Verify(x => x.Add(), Times.Exactly(QuantidadeDeLinhasAdicionadasParaDuasLinhas));
            ambiente.LinhasDoLancamento.Verify(x => x.SetCurrentLine(0), Times.Once);
            ambiente.LinhasDoLancamento.Verify(x => x.SetCurrentLine(1), Times.Once);
        }
        #endregion

        /// <summary>
        /// Compares each mapped header column of the expected and loaded pre-posting; NotNull comes
        /// first so a missing lot fails plainly instead of with a NullReferenceException.
        /// </summary>
        private void ValidarPreLancamentoContabil(PreLancamentoContabil objetoEsperado,
            PreLancamentoContabil objetoDoBanco)
        {
            Assert.NotNull(objetoDoBanco);
            Assert.Equal(objetoEsperado.NumeroLote, objetoDoBanco.NumeroLote);
            Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
            Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
            Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
            Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
            Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
            Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
            Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
            Assert.Equal(objetoEsperado.Ref1Lancamento, objetoDoBanco.Ref1Lancamento);
            Assert.Equal(objetoEsperado.Ref2Lancamento, objetoDoBanco.Ref2Lancamento);
            Assert.Equal(objetoEsperado.Ref3Lancamento, objetoDoBanco.Ref3Lancamento);
            Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
            Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
            Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Assert.Equal(objetoEsperado.Total, objetoDoBanco.Total);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.MoedaCodigo, objetoDoBanco.MoedaCodigo);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.DataSource, objetoDoBanco.DataSource);
        }

        /// <summary>
        /// Empties lines before headers and inserts headers before lines, so line rows are never
        /// present without their header rows while the tables are rebuilt.
        /// </summary>
        private void SemearPreLancamentos()
        {
            _banco.LimparTabela(TabelaLinhaDoPreLancamento);
            _banco.LimparTabela(TabelaPreLancamento);
            _banco.Inserir(TabelaPreLancamento, DadosDePreLancamentoContabilParaTeste.ObterPreLancamentosParaTeste());
            _banco.Inserir(TabelaLinhaDoPreLancamento, DadosDePreLancamentoContabilParaTeste.ObterLinhasParaTeste());
        }

        /// <summary>
        /// Builds the mock chain voucher to JournalEntries to Lines, the objects the repository
        /// reaches through the voucher, and Add returns the given code. Because a single lines mock
        /// stands for every row, SetCurrentLine switches nothing, so after several lines its
        /// properties hold the last values written.
        /// </summary>
        private AmbienteDoSap CriarAmbiente(int retornoDaInclusaoNoSap)
        {
            var linhasDoLancamento = new Mock<SAPbobsCOM.JournalEntries_Lines>();
            linhasDoLancamento.SetupAllProperties();

            var lancamento = new Mock<SAPbobsCOM.JournalEntries>();
            lancamento.SetupAllProperties();
            // Lines gets an explicit return so writes through the entry's Lines land on
            // linhasDoLancamento, where the tests read them.
            lancamento.Setup(x => x.Lines).Returns(linhasDoLancamento.Object);

            var preLancamentoDoSap = new Mock<SAPbobsCOM.JournalVouchers>();
            preLancamentoDoSap.Setup(x => x.JournalEntries).Returns(lancamento.Object);
            preLancamentoDoSap
                .Setup(x => x.Add())
                .Returns(retornoDaInclusaoNoSap);

            return MontarAmbiente(preLancamentoDoSap, lancamento, linhasDoLancamento);
        }

        /// <summary>
        /// Used by the test that expects Incluir to fail with MensagemDeFalhaAoCriarOObjetoDoSap
        /// when no voucher object exists.
        /// </summary>
        private AmbienteDoSap CriarAmbienteSemOObjetoDoPreLancamento()
            => MontarAmbiente(null, null, null);

        /// <summary>
        /// Bundles the repository under test with the mocks it works on, so a test can call
        /// Repositorio.Incluir and then inspect or verify each mock. The null! initialisers only
        /// silence nullable warnings; values are meant to come through init.
        /// </summary>
        private sealed class AmbienteDoSap
        {
            public Mock<IControleDeTransacao> ControleDeTransacao { get; init; } = null!;
            public Mock<SAPbobsCOM.ICompany> Company { get; init; } = null!;
            public Mock<SAPbobsCOM.JournalEntries> Lancamento { get; init; } = null!;
            public Mock<SAPbobsCOM.JournalEntries_Lines> LinhasDoLancamento { get; init; } = null!;
            public Mock<SAPbobsCOM.JournalVouchers> PreLancamentoDoSap { get; init; } = null!;
            public TodosOsPreLancamentoContabilSap Repositorio { get; init; } = null!;
        }
    }
}
