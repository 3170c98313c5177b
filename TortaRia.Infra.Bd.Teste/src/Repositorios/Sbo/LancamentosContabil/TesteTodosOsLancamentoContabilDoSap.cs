using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil
{
    [Collection("TestesMigracoesERepositorios")]
    public partial class TesteTodosOsLancamentoContabilDoSap
    {
        /// <summary>
        /// Table names used to clear and seed the database; OJDT is also looked for in an exception
        /// text to show that a query really targeted the header table.
        /// </summary>
        private const string TabelaDoLancamentoContabil = "OJDT";
        private const string TabelaDaLinhaDoLancamentoContabil = "JDT1";
        /// <summary>
        /// These two fragments are expected only on SQL Server: the no-lock read hint and a
        /// database name followed by an empty schema. The HANA test asserts that both are absent.
        /// </summary>
        private const string TrechoDeLeituraSemBloqueio = "with(nolock)";
        private const string SeparadorDeSchemaOmitidoDoSqlServer = "..";
        /// <summary>
        /// This column is expected in the query and in the mapping only when the SBO version mock
        /// reports SAP 10 or later.
        /// </summary>
        private const string ColunaDoAnexoDoLancamento = "AtcEntry";
        /// <summary>
        /// User field read through ObterPorComCampoDeUsuario; the seeded header row for 9001 is
        /// expected to hold FAT-1001 in it.
        /// </summary>
        private const string CampoDeUsuarioDoNumeroDaFatura = "U_IB_NumeroFaturaDDA";
        /// <summary>
        /// This exact message is expected for include, update and cancel whenever the transaction
        /// control mock comes only from ConfigurarControleDeTransacao, with no journal entry mock
        /// supplied.
        /// </summary>
        private const string MensagemDeObjetoNaoCriado = "Não foi possivel criar o objeto para o lancamento contábil";
        private const string TrechoDaMensagemDeLancamentoNaoEncontrado = "não encontrado";
        /// <summary>
        /// The SAP mock reports this error code and text on failure; the failure tests check that
        /// the repository copies both into the exception message.
        /// </summary>
        private const int CodigoDeErroDoSap = 131;
        private const string DescricaoDoErroDoSap = "Lancamento contabil recusado pelo SAP";
        /// <summary>
        /// Return codes fed to the mocked SAP operation: 0 drives the success path and -1 drives
        /// the error path.
        /// </summary>
        private const int RetornoDeSucessoDoSap = 0;
        private const int RetornoDeFalhaDoSap = -1;
        /// <summary>
        /// Line counts reported by the mocked journal entry; zero lines makes Cancelar skip the SAP
        /// Cancel call but still complete the transaction.
        /// </summary>
        private const int NenhumaLinhaNoLancamentoDoSap = 0;
        private const int UmaLinhaNoLancamentoDoSap = 1;
        /// <summary>
        /// The mocked company returns this key as a string from GetNewObjectKey, and Incluir is
        /// expected to return it as the int 8888.
        /// </summary>
        private const int TransacaoCriadaPeloSap = 8888;
        /// <summary>
        /// Matches the two line rows, one debit and one credit, that
        /// ConfigurarRecordsetDoLancamento sets up.
        /// </summary>
        private const int QuantidadeDeLinhasDoLancamentoLiquidado = 2;
        /// <summary>
        /// InvocarDefinirExtrutura looks this name up by reflection. If the repository method is
        /// renamed without updating this constant, both mapping tests fail.
        /// </summary>
        private const string NomeDoMetodoDeDefinicaoDaEstrutura = "DefinirExtrutura";
        /// <summary>
        /// Declared nullable but filled with GetRequiredService, which throws instead of returning
        /// null. Once the constructor finishes, each field is set, which is why the tests use the
        /// null-forgiving operator.
        /// </summary>
        private readonly TodosOsLancamentoContabilDoSap? _todosOsLancamentoContabilDoSap;
        private readonly IBancoDeDadosParaTeste? _banco;
        /// <summary>
        /// Both names come from IDbConnectionString: CompanyDb is the database the queries are
        /// expected to name, and BancoDeDadosDoAddon is used as a local company whose database
        /// lacks the SAP tables.
        /// </summary>
        private readonly string? _bancoDeDadosDaEmpresa;
        private readonly string? _bancoDeDadosSemAsTabelasDoSap;
        private readonly IEmpresaDoSapConectada? _empresaDoSapConectada;
        private readonly IUsuarioConectado? _usuarioConectado;
        private readonly MeldeVel.Dominio.Templates.ITodasAsTemplateDeString? _todasAsTemplateDeString;
        private readonly MapeamentoCache? _mapeamentoCache;
        private readonly ConversaoDeLancamentoContabilEmXml? _conversaoDeLancamentoContabilEmXml;

        /// <summary>
        /// xUnit builds a new instance for each test, so the migrations run again before every
        /// test, ahead of any seeding or querying.
        /// </summary>
        public TesteTodosOsLancamentoContabilDoSap(TesteFixture fixture)
        {
            fixture.Provider!.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _todosOsLancamentoContabilDoSap = fixture.Provider!.GetRequiredService<TodosOsLancamentoContabilDoSap>();
            _banco = fixture.Provider!.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDeDadosDaEmpresa = fixture.Provider!.GetRequiredService<IDbConnectionString>().CompanyDb;
            _bancoDeDadosSemAsTabelasDoSap = fixture.Provider!.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
            _empresaDoSapConectada = fixture.Provider!.GetRequiredService<IEmpresaDoSapConectada>();
            _usuarioConectado = fixture.Provider!.GetRequiredService<IUsuarioConectado>();
            _todasAsTemplateDeString = fixture.Provider!.GetRequiredService<MeldeVel.Dominio.Templates.ITodasAsTemplateDeString>();
            _mapeamentoCache = fixture.Provider!.GetRequiredService<MapeamentoCache>();
            _conversaoDeLancamentoContabilEmXml = fixture.Provider!.GetRequiredService<ConversaoDeLancamentoContabilEmXml>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_lancamento_contabil_com_as_linhas_pela_di_api()
        {
            LancamentoContabil lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoComoDevolvidoPelaDiApi();
            Mock<ICompany> company = new Mock<ICompany>();
            // Supplies one header row and two line rows, so a fetch with lines is expected to
            // yield exactly two lines.
            ConfigurarRecordsetDoLancamento(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: false);

            // comLinhas true makes the repository also load the lines, and those are expected to
            // be the two recordset line rows.
            LancamentoContabil? objeto = repositorio.ObterPor(9001, comLinhas: true);

            Assert.NotNull(objeto);
            ValidarLancamentoContabil(lancamentoEsperado, objeto);
            Assert.Equal(QuantidadeDeLinhasDoLancamentoLiquidado, objeto.Linhas.Count);
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_lancamento_contabil_sem_as_linhas_pela_di_api()
        {
            LancamentoContabil lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoComoDevolvidoPelaDiApi();
            Mock<ICompany> company = new Mock<ICompany>();
            ConfigurarRecordsetDoLancamento(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: false);

            // With comLinhas false, Linhas must stay empty even though the mocked recordset holds
            // line rows.
            LancamentoContabil? objeto = repositorio.ObterPor(9001, comLinhas: false);

            Assert.NotNull(objeto);
            ValidarLancamentoContabil(lancamentoEsperado, objeto);
            Assert.Empty(objeto.Linhas);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_pela_di_api_um_lancamento_contabil_inexistente()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            // An empty recordset models a missing entry, and the repository must return null
            // instead of throwing.
            ConfigurarRecordsetVazio(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: false);

            LancamentoContabil? objeto = repositorio.ObterPor(-1, comLinhas: true);

            Assert.Null(objeto);
        }

        [Fact]
        public void Deve_montar_a_consulta_do_lancamento_com_leitura_sem_bloqueio_no_sql_server()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            // The returned builder holds the query text that ObterPor sends to the mocked
            // recordset, so the SQL can be inspected without a real SAP.
            StringBuilder consultaExecutada = ConfigurarRecordsetVazio(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: false);

            repositorio.ObterPor(9001, comLinhas: true);

            Assert.Contains(TrechoDeLeituraSemBloqueio, consultaExecutada.ToString());
            // For a company database named EMPRESA, this expects the text "EMPRESA".., a quoted
            // database name followed by an empty schema.
            Assert.Contains($"\"{_bancoDeDadosDaEmpresa}\"{SeparadorDeSchemaOmitidoDoSqlServer}", consultaExecutada.ToString());
        }

        [Fact]
        public void Deve_montar_a_consulta_do_lancamento_sem_leitura_sem_bloqueio_no_hana()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            StringBuilder consultaExecutada = ConfigurarRecordsetVazio(company);
            // Only ehHana differs from the SQL Server test, so any difference in the query comes
            // from the connection type.
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: true);

            repositorio.ObterPor(9001, comLinhas: true);

            Assert.DoesNotContain(TrechoDeLeituraSemBloqueio, consultaExecutada.ToString());
            Assert.DoesNotContain($"\"{_bancoDeDadosDaEmpresa}\"{SeparadorDeSchemaOmitidoDoSqlServer}", consultaExecutada.ToString());
        }

        [Fact]
        public void Deve_incluir_a_coluna_do_anexo_na_consulta_do_lancamento_a_partir_do_sap_dez()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            StringBuilder consultaExecutada = ConfigurarRecordsetVazio(company);
            // Only the version flag differs from the next test; the query is expected to select
            // AtcEntry only when the flag is true.
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: true, ehHana: false);

            repositorio.ObterPor(9001, comLinhas: true);

            Assert.Contains(ColunaDoAnexoDoLancamento, consultaExecutada.ToString());
        }

        [Fact]
        public void Nao_deve_incluir_a_coluna_do_anexo_na_consulta_do_lancamento_antes_do_sap_dez()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            StringBuilder consultaExecutada = ConfigurarRecordsetVazio(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: false);

            repositorio.ObterPor(9001, comLinhas: true);

            Assert.DoesNotContain(ColunaDoAnexoDoLancamento, consultaExecutada.ToString());
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_lancamentos_contabeis_de_uma_lista_de_transacoes()
        {
            // The requested ids are expected among the seeded header rows. The result count must
            // equal the request count, and each returned TransacaoId must be one of the requested
            // ids.
            SemearLancamentosELinhas();
            List<int> transacoes = new List<int> { 9001, 9002 };

            List<LancamentoContabil> objetos = _todosOsLancamentoContabilDoSap!.ObterPor(transacoes);

            Assert.Equal(transacoes.Count, objetos.Count);
            Assert.All(objetos, lancamento => Assert.Contains(lancamento.TransacaoId, transacoes));
        }

        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_os_lancamentos_de_uma_lista_de_transacoes_vazia()
        {
            SemearLancamentosELinhas();

            // An empty id list must produce an empty list rather than an error, even though rows
            // exist.
            List<LancamentoContabil> objetos = _todosOsLancamentoContabilDoSap!.ObterPor(new List<int>());

            Assert.Empty(objetos);
        }

        [Fact]
        public void Deve_estourar_ao_obter_os_lancamentos_contabeis_em_banco_sem_as_tabelas_do_sap()
        {
            // The local company points at the add-on database, which lacks the SAP tables, so the
            // query fails. The exception text naming OJDT shows that this overload queries the
            // database of the given empresaLocal.
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap!);
            List<int> transacoes = new List<int> { 9001 };

            Exception? exception = Record.Exception(() => _todosOsLancamentoContabilDoSap!.ObterPor(transacoes, empresaLocal));

            Assert.NotNull(exception);
            Assert.Contains(TabelaDoLancamentoContabil, exception.ToString());
        }

        [Fact]
        public void Deve_devolver_os_lancamentos_sem_consultar_campo_de_usuario_quando_nenhum_campo_e_informado()
        {
            SemearLancamentosELinhas();
            List<int> transacoes = new List<int> { 9001 };
            // With no user fields requested, the result must still match the settled entry field
            // by field.
            LancamentoContabil lancamentoEsperado = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            List<LancamentoContabil> objetos = _todosOsLancamentoContabilDoSap!.ObterPorComCampoDeUsuario(transacoes, Array.Empty<string>());

            Assert.Single(objetos);
            ValidarLancamentoContabil(lancamentoEsperado, objetos.First());
        }

        [Fact]
        public void Deve_preencher_o_campo_de_usuario_do_lancamento_quando_o_campo_e_informado()
        {
            SemearLancamentosELinhas();
            List<int> transacoes = new List<int> { 9001 };

            // CamposDeUsuario is cast to Dictionary, and that cast throws if another type comes
            // back. Equal<object> compares the boxed value with the string.
            List<LancamentoContabil> objetos = _todosOsLancamentoContabilDoSap!.ObterPorComCampoDeUsuario(transacoes, new[] { CampoDeUsuarioDoNumeroDaFatura });

            Assert.Single(objetos);
            Assert.Equal<object>("FAT-1001", ((Dictionary<string, object>)objetos.First().CamposDeUsuario)[CampoDeUsuarioDoNumeroDaFatura]);
        }

        [Fact]
        public void Deve_preencher_o_campo_de_usuario_do_lancamento_da_empresa_local_informada()
        {
            SemearLancamentosELinhas();
            // Same check as the previous test, but through the overload that takes empresaLocal,
            // pointed at the company database, so the value must be the same.
            EmpresaLocal empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa!);
            List<int> transacoes = new List<int> { 9001 };

            List<LancamentoContabil> objetos = _todosOsLancamentoContabilDoSap!.ObterPorComCampoDeUsuario(transacoes, new[] { CampoDeUsuarioDoNumeroDaFatura }, empresaLocal);

            Assert.Single(objetos);
            Assert.Equal<object>("FAT-1001", ((Dictionary<string, object>)objetos.First().CamposDeUsuario)[CampoDeUsuarioDoNumeroDaFatura]);
        }

        [Fact]
        public void Deve_ser_possivel_incluir_o_lancamento_contabil_pela_di_api()
        {
            LancamentoContabil objeto = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            // A success return and one line drive the happy path, and the transaction must be
            // completed exactly once.
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, RetornoDeSucessoDoSap, UmaLinhaNoLancamentoDoSap);
            // The new key arrives as text, so Incluir must turn it into the int it returns.
            company.Setup(x => x.GetNewObjectKey()).Returns(TransacaoCriadaPeloSap.ToString());
            var repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            int retornoDoUltimaTransacao = repositorio.Incluir(objeto);

            Assert.Equal(TransacaoCriadaPeloSap, retornoDoUltimaTransacao);
            controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Deve_estourar_ao_incluir_quando_o_sap_nao_devolve_o_objeto_de_lancamento_contabil()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            // This control has no journal entry mock behind it, and Incluir is expected to fail
            // with the object-not-created message.
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarControleDeTransacao(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Incluir(lancamento));

            Assert.NotNull(exception);
            Assert.Equal(MensagemDeObjetoNaoCriado, exception.Message);
        }

        [Fact]
        public void Deve_estourar_ao_incluir_quando_o_sap_recusa_a_adicao_do_lancamento()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            // The -1 return makes the mocked SAP add fail, and the message must contain both error
            // code 131 and its description.
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, RetornoDeFalhaDoSap, UmaLinhaNoLancamentoDoSap);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Incluir(lancamento));

            Assert.NotNull(exception);
            Assert.Contains(CodigoDeErroDoSap.ToString(), exception.Message);
            Assert.Contains(DescricaoDoErroDoSap, exception.Message);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_o_lancamento_contabil_pela_di_api()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            // Two separate instances come from the same factory: the first is the new state and
            // the second plays the role of the entry read from the database.
            LancamentoContabil lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, RetornoDeSucessoDoSap, UmaLinhaNoLancamentoDoSap);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            repositorio.Atualizar(lancamento, lancamentoDoBanco);

            controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Deve_estourar_ao_atualizar_um_lancamento_contabil_nao_encontrado_no_sap()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            LancamentoContabil lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            // With encontraOLancamento false, the lookup of the existing entry fails. The message
            // must say not found and include 9001.
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, RetornoDeSucessoDoSap, UmaLinhaNoLancamentoDoSap, encontraOLancamento: false);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Atualizar(lancamento, lancamentoDoBanco));

            Assert.NotNull(exception);
            Assert.Contains(TrechoDaMensagemDeLancamentoNaoEncontrado, exception.Message);
            Assert.Contains(9001.ToString(), exception.Message);
        }

        [Fact]
        public void Deve_estourar_ao_atualizar_quando_o_sap_recusa_a_atualizacao_do_lancamento()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            LancamentoContabil lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, RetornoDeFalhaDoSap, UmaLinhaNoLancamentoDoSap);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Atualizar(lancamento, lancamentoDoBanco));

            Assert.NotNull(exception);
            Assert.Contains(CodigoDeErroDoSap.ToString(), exception.Message);
            Assert.Contains(DescricaoDoErroDoSap, exception.Message);
        }

        [Fact]
        public void Deve_estourar_ao_atualizar_quando_o_sap_nao_devolve_o_objeto_de_lancamento_contabil()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            LancamentoContabil lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
            Mock<ICompany> company = new Mock<ICompany>();
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarControleDeTransacao(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Atualizar(lancamento, lancamentoDoBanco));

            Assert.NotNull(exception);
            Assert.Equal(MensagemDeObjetoNaoCriado, exception.Message);
        }

        [Fact]
        public void Deve_ser_possivel_cancelar_o_lancamento_contabil_pela_di_api()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
            Mock<ICompany> company = new Mock<ICompany>();
            // This overload takes the journal entry mock from the test, so Cancel calls can be
            // verified on it afterwards.
            Mock<JournalEntries> journalEntries = new Mock<JournalEntries>();
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, journalEntries, RetornoDeSucessoDoSap, UmaLinhaNoLancamentoDoSap);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            repositorio.Cancelar(lancamento);

            journalEntries.Verify(x => x.Cancel(), Times.Once);
            controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Nao_deve_cancelar_no_sap_o_lancamento_contabil_que_nao_tem_linhas()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

            Mock<ICompany> company = new Mock<ICompany>();
            Mock<JournalEntries> journalEntries = new Mock<JournalEntries>();
            // With zero lines, SAP Cancel must never run, but the transaction is still completed
            // once.
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, journalEntries, RetornoDeSucessoDoSap, NenhumaLinhaNoLancamentoDoSap);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            repositorio.Cancelar(lancamento);

            journalEntries.Verify(x => x.Cancel(), Times.Never);
            controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Deve_estourar_ao_cancelar_quando_o_sap_recusa_o_cancelamento_do_lancamento()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
            Mock<ICompany> company = new Mock<ICompany>();
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarLancamentoDoSap(company, RetornoDeFalhaDoSap, UmaLinhaNoLancamentoDoSap);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Cancelar(lancamento));

            Assert.NotNull(exception);
            Assert.Contains(CodigoDeErroDoSap.ToString(), exception.Message);
            Assert.Contains(DescricaoDoErroDoSap, exception.Message);
        }

        [Fact]
        public void Deve_estourar_ao_cancelar_quando_o_sap_nao_devolve_o_objeto_de_lancamento_contabil()
        {
            LancamentoContabil lancamento = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
            Mock<ICompany> company = new Mock<ICompany>();
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarControleDeTransacao(company);
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, controleDeTransacao);

            Exception? exception = Record.Exception(() => repositorio.Cancelar(lancamento));

            Assert.NotNull(exception);
            Assert.Equal(MensagemDeObjetoNaoCriado, exception.Message);
        }

        [Fact]
        public void Deve_indicar_que_o_lancamento_ja_foi_cancelado_quando_existe_lancamento_de_estorno()
        {
            SemearLancamentosELinhas();

            // Among the seeded rows, 9002 is expected to have a reversal entry and so reads as
            // already cancelled; the next test expects 9001 to have none.
            bool ehCancelado = _todosOsLancamentoContabilDoSap!.LancamentoJaCancelado(9002);

            Assert.True(ehCancelado);
        }

        [Fact]
        public void Deve_indicar_que_o_lancamento_nao_foi_cancelado_quando_nao_existe_lancamento_de_estorno()
        {
            SemearLancamentosELinhas();

            bool ehCancelado = _todosOsLancamentoContabilDoSap!.LancamentoJaCancelado(9001);

            Assert.False(ehCancelado);
        }

        [Fact]
        public void Deve_mapear_a_coluna_do_anexo_do_lancamento_contabil_a_partir_do_sap_dez()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: true, ehHana: false);
            // A fresh MappingSchema keeps the application's cached mapping out of the check. Build
            // must run before GetEntityDescriptor so that the fluent definitions have reached the
            // schema.
            MappingSchema mapeamentoDoBanco = new MappingSchema();
            FluentMappingBuilder construtorDeMapeamento = new FluentMappingBuilder(mapeamentoDoBanco);

            InvocarDefinirExtrutura(repositorio, construtorDeMapeamento);
            construtorDeMapeamento.Build();

            // First throws InvalidOperationException if AnexoId is not mapped, so a missing column
            // fails the test before the assertion is reached.
            ColumnDescriptor coluna = mapeamentoDoBanco.GetEntityDescriptor(typeof(LancamentoContabil))
                .Columns
                .First(coluna => coluna.MemberName == nameof(LancamentoContabil.AnexoId));
            Assert.Equal(ColunaDoAnexoDoLancamento, coluna.ColumnName);
        }

        [Fact]
        public void Nao_deve_mapear_a_coluna_do_anexo_do_lancamento_contabil_antes_do_sap_dez()
        {
            Mock<ICompany> company = new Mock<ICompany>();
            TodosOsLancamentoContabilDoSap repositorio = MontarRepositorioComDiApi(company, ehSap10OuSuperior: false, ehHana: false);
            MappingSchema mapeamentoDoBanco = new MappingSchema();
            FluentMappingBuilder construtorDeMapeamento = new FluentMappingBuilder(mapeamentoDoBanco);

            InvocarDefinirExtrutura(repositorio, construtorDeMapeamento);
            construtorDeMapeamento.Build();

            Assert.DoesNotContain(mapeamentoDoBanco.GetEntityDescriptor(typeof(LancamentoContabil)).Columns,
                coluna => coluna.MemberName == nameof(LancamentoContabil.AnexoId));
        }

        [Fact]
        public void Deve_guardar_os_campos_de_usuario_atribuidos_ao_repositorio()
        {
            Dictionary<string, object> camposDeUsuario = new Dictionary<string, object> { { CampoDeUsuarioDoNumeroDaFatura, "FAT-1001" } };

            // Sets the property on the repository resolved from the container, and Assert.Equal
            // compares the two dictionaries by content.
            _todosOsLancamentoContabilDoSap!.CamposDeUsuario = camposDeUsuario;

            Assert.Equal(camposDeUsuario, (Dictionary<string, object>)_todosOsLancamentoContabilDoSap.CamposDeUsuario);
        }

        /// <summary>
        /// Calls the non-public mapping method by name. If the name or binding flags stop matching,
        /// GetMethod returns null and Invoke then throws a NullReferenceException. Exceptions
        /// raised inside the method arrive wrapped in TargetInvocationException.
        /// </summary>
        private static void InvocarDefinirExtrutura(TodosOsLancamentoContabilDoSap repositorio, FluentMappingBuilder construtorDeMapeamento)
        {
            MethodInfo definirExtrutura = typeof(TodosOsLancamentoContabilDoSap)
                .GetMethod(NomeDoMetodoDeDefinicaoDaEstrutura, BindingFlags.Instance | BindingFlags.NonPublic)!;

            definirExtrutura.Invoke(repositorio, new object[] { construtorDeMapeamento });
        }

        /// <summary>
        /// Builds a repository for the query tests. The transaction control comes from
        /// ConfigurarControleDeTransacao, and only the HANA and SAP 10 flags vary. Unlike the other
        /// overload, this one sets no CompanyDB on the company mock.
        /// </summary>
        private TodosOsLancamentoContabilDoSap MontarRepositorioComDiApi(Mock<ICompany> company, bool ehSap10OuSuperior, bool ehHana)
        {
            Mock<IControleDeTransacao> controleDeTransacao = ConfigurarControleDeTransacao(company);
            Mock<ITiposDeConexaoComBancoDeDados> tiposDeConexao = new Mock<ITiposDeConexaoComBancoDeDados>();
            tiposDeConexao.Setup(x => x.IsHana()).Returns(ehHana);
            return MontarRepositorio(controleDeTransacao, tiposDeConexao, ehSap10OuSuperior);
        }

        /// <summary>
        /// Builds a repository for the write tests with a control prepared by the caller. It always
        /// uses SQL Server before SAP 10 and sets CompanyDB on the company mock to the test company
        /// database.
        /// </summary>
        private TodosOsLancamentoContabilDoSap MontarRepositorioComDiApi(Mock<ICompany> company, Mock<IControleDeTransacao> controleDeTransacao)
        {
            Mock<ITiposDeConexaoComBancoDeDados> tiposDeConexao = new Mock<ITiposDeConexaoComBancoDeDados>();
            tiposDeConexao.Setup(x => x.IsHana()).Returns(false);
            company.Setup(x => x.CompanyDB).Returns(_bancoDeDadosDaEmpresa);
            return MontarRepositorio(controleDeTransacao, tiposDeConexao, ehSap10OuSuperior: false);
        }

        /// <summary>
        /// Gives the lines repository and the main repository the same transaction control and
        /// connection type mocks, so both see the same mocked SAP. The remaining dependencies are
        /// the services resolved in the constructor.
        /// </summary>
        private TodosOsLancamentoContabilDoSap MontarRepositorio(Mock<IControleDeTransacao> controleDeTransacao, Mock<ITiposDeConexaoComBancoDeDados> tiposDeConexao, bool ehSap10OuSuperior)
        {
            Mock<ITodosSboVersion> versoesDoSboMock = new Mock<ITodosSboVersion>();
            // Only the version flag is set up; any other ITodosSboVersion member returns Moq's
            // default value.
            versoesDoSboMock.Setup(x => x.EhSap10OuSuperior()).Returns(ehSap10OuSuperior);
            TodosOsLancamentoContabilLinhaDoSap repositorioDasLinhas = new TodosOsLancamentoContabilLinhaDoSap(
                controleDeTransacao.Object,
                _empresaDoSapConectada!,
                _usuarioConectado!,
                tiposDeConexao.Object,
                _todasAsTemplateDeString!,
                _mapeamentoCache!);
            return new TodosOsLancamentoContabilDoSap(
                _empresaDoSapConectada!,
                controleDeTransacao.Object,
                _usuarioConectado!,
                _conversaoDeLancamentoContabilEmXml!,
                tiposDeConexao.Object,
                repositorioDasLinhas,
                _todasAsTemplateDeString!,
                versoesDoSboMock.Object,
                _mapeamentoCache!);
        }

        /// <summary>
        /// Creates a fresh JournalEntries mock for tests that don't verify calls on it and passes
        /// it to the overload that takes one; encontraOLancamento defaults to true.
        /// </summary>
        private Mock<IControleDeTransacao> ConfigurarLancamentoDoSap(Mock<ICompany> company, int retornoDoSap, int quantidadeDeLinhas, bool encontraOLancamento = true)
        {
            Mock<JournalEntries> journalEntries = new Mock<JournalEntries>();
            return ConfigurarLancamentoDoSap(company, journalEntries, retornoDoSap, quantidadeDeLinhas, encontraOLancamento);
        }

        /// <summary>
        /// Empty result set: ObterPor finds nothing, but the returned builder still records the
        /// query that was sent.
        /// </summary>
        private static StringBuilder ConfigurarRecordsetVazio(Mock<ICompany> company)
        {
            return ConfigurarRecordset(company, new List<Dictionary<string, object>>());
        }

        private static void ConfigurarRecordsetDoLancamento(Mock<ICompany> company)
        {
            // The first list is the header recordset and the second is the lines recordset, with
            // the debit line before the credit line.
            ConfigurarRecordset(
                company,
                new List<Dictionary<string, object>> { DadosDeLancamentoContabilParaTeste.ObterCamposDoRecordsetDoLancamentoLiquidado() },
                new List<Dictionary<string, object>> { DadosDeLancamentoContabilLinhaParaTeste.ObterCamposDoRecordsetDaLinhaDeDebito(), DadosDeLancamentoContabilLinhaParaTeste.ObterCamposDoRecordsetDaLinhaDeCredito() });
        }

        /// <summary>
        /// Builds one mocked recordset field: indice is converted to int to pick the name, and the
        /// name picks the value. For example, names ["A", "B"] with indice 1 give a field named B
        /// holding campos["B"]. An index past the list or a name missing from campos throws.
        /// </summary>
        private static Field MontarCampo(List<string> nomesDosCampos, Dictionary<string, object> campos, object indice)
        {
            string nomeDoCampo = nomesDosCampos[Convert.ToInt32(indice)];
            Mock<Field> field = new Mock<Field>();
            field.Setup(x => x.Name).Returns(nomeDoCampo);
            field.Setup(x => x.Value).Returns(campos[nomeDoCampo]);
            return field.Object;
        }

        /// <summary>
        /// Empties both tables first, so rows left by earlier tests can't change the counts or the
        /// cancellation checks. It then inserts three header rows (settled, reversed and the
        /// reversal entry) followed by one debit line and one credit line.
        /// </summary>
        private void SemearLancamentosELinhas()
        {
            _banco!.LimparTabela(TabelaDoLancamentoContabil);
            _banco.LimparTabela(TabelaDaLinhaDoLancamentoContabil);
            _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoLiquidado());
            _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoEstornado());
            _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoDeEstorno());
            _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeDebito());
            _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeCredito());
        }

        /// <summary>
        /// Compares every header field, AnexoId included, but neither Linhas nor CamposDeUsuario,
        /// so callers check lines on their own.
        /// </summary>
        private void ValidarLancamentoContabil(LancamentoContabil objetoEsperado, LancamentoContabil objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
            Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
            Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
            Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
            Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
            Assert.Equal(objetoEsperado.DataDocumento, objetoDoBanco.DataDocumento);
            Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
            Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
            Assert.Equal(objetoEsperado.Ref1Lancamento, objetoDoBanco.Ref1Lancamento);
            Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
            Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
            Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Assert.Equal(objetoEsperado.Total, objetoDoBanco.Total);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.MoedaCodigo, objetoDoBanco.MoedaCodigo);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.DataSource, objetoDoBanco.DataSource);
            Assert.Equal(objetoEsperado.NumeroLote, objetoDoBanco.NumeroLote);
            Assert.Equal(objetoEsperado.TransacaoEstorno, objetoDoBanco.TransacaoEstorno);
            Assert.Equal(objetoEsperado.CodigoTransacao, objetoDoBanco.CodigoTransacao);
            Assert.Equal(objetoEsperado.NumeroDaFatura, objetoDoBanco.NumeroDaFatura);
            Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
            Assert.Equal(objetoEsperado.AnexoId, objetoDoBanco.AnexoId);
        }
    }
}
