using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.Boletos;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasEntreContas;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasParaClientes;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;
using MeldeVel.Dominio;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ComprovantesDePagamento;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time rather than in parallel. The database tests
    /// need this because they clear and refill shared tables and leave their rows behind.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsComprovantes
    {
        /// <summary>
        /// Kept so the database tests can pull real IControleDeTransacao, IEmpresaLogada and
        /// MapeamentoCache from its provider and hand them to CriarAmbiente.
        /// </summary>
        private readonly TesteFixture _fixture;
        /// <summary>
        /// Test-database helper used here only to clear tables and insert seed rows, each row given
        /// as a column-name to value dictionary.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Service built on bare Mock.Of stubs. Only the first four tests use it, since the helpers
        /// they call need no lookup data.
        /// </summary>
        private readonly TodosOsComprovantes _servico;

        // Nomes de tabelas e constantes compartilhados entre os testes reais do banco
        private const string TabelaBoleto = "OBOE";
        private const string TabelaContasAPagar = "OVPM";
        private const string TabelaPagamentoDoBoleto = "IV_IB_Pagamento";
        private const string TabelaLancamentoContabil = "OJDT";
        /// <summary>
        /// Passed to the directory overloads. The print tests also verify that this exact string
        /// reaches SalvaPdfComprovanteEObterDiretorio.
        /// </summary>
        private const string DiretorioDeSaidaFake = "dir-teste";
        /// <summary>
        /// Used as the code of both the filial returned by ITodasAsFiliais.ObterPor and the company
        /// detail in CriarAmbiente, so the two mocks agree.
        /// </summary>
        private const int CodigoDaFilialDeDestino = 1;
        /// <summary>
        /// Returned by the mocked PDF save, which never creates the file. ObterComprovanteParaTeste
        /// is expected to copy it into CaminhoComprovante.
        /// </summary>
        private const string CaminhoComprovanteFake = "caminho-fake-inexistente.pdf";

        /// <summary>
        /// xUnit supplies the fixture and builds a new instance of this class for every test, so
        /// _servico and its stubs start fresh each time.
        /// </summary>
        public TesteTodosOsComprovantes(TesteFixture fixture)
        {
            _fixture = fixture;
            // GetRequiredService throws when the provider has no IBancoDeDadosParaTeste
            // registration, which would fail every test in the class at construction.
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

            // Only this dependency and ITodosOsParametrosGerais get explicit setups here: an empty
            // code/description list and a null general parameter. Every other stub answers with
            // Moq defaults.
            var mockTiposDeMeioDePagamento = new Mock<ITodosOsTiposDeFormasDePagamentoBanco>();
            mockTiposDeMeioDePagamento.Setup(x => x.ObterTodos())
                .Returns(new List<KeyValuePair<int, string>>());

            var mockTodosOsParametrosGerais = new Mock<ITodosOsParametrosGerais>();
            mockTodosOsParametrosGerais.Setup(x => x.Obter()).Returns((ParametroGeral?)null);

            // The same argument list is repeated in CriarAmbiente, so a constructor change must be
            // mirrored in both places. Here IEmpresaLogada has no CompanyDb setup and
            // MapeamentoCache is a fresh instance.
            _servico = new TodosOsComprovantes(
                Mock.Of<ITodosOsParceiros>(),
                Mock.Of<ITodosOsBancos>(),
                Mock.Of<IServicoDeConfiguracoesDoSap>(),
                Mock.Of<ITodasAsFiliais>(),
                Mock.Of<IDetalhesDaEmpresa>(),
                Mock.Of<ITodosOsDadosFiscaisDoParceiro>(),
                Mock.Of<ITodosOsTiposDeMeioDePgto>(),
                Mock.Of<ITodosOsContratos>(),
                Mock.Of<IEmpresaLogada>(),
                Mock.Of<ITodasAsContasBancariasDaEmpresa>(),
                Mock.Of<IControleDeTransacao>(),
                Mock.Of<ITodosOsParametros>(),
                Mock.Of<IImpressaoDeComprovante>(),
                Mock.Of<ITodasAsParcelas>(),
                Mock.Of<ITodosOsEnumeradores>(),
                Mock.Of<ITodasAsContasBancariasDoParceiro>(),
                mockTiposDeMeioDePagamento.Object,
                Mock.Of<ITodosOsAnexosSbo>(),
                Mock.Of<ITodosOsParceiroContato>(),
                mockTodosOsParametrosGerais.Object,
                new MapeamentoCache(),
                Mock.Of<IServicoDeTransferenciaParaCliente>()
            );
        }

        #region Métodos internos de apoio aos testes unitários (Mocks)

        [Fact]
        public void ObterFormaDePagamento_deve_retornar_a_chave_pix_quando_ehChavePix()
        {
            // With the first argument true, the chave comes back as given, "chave-pix-123", and
            // the agency "6789" and account "12345" are ignored.
            var resultado = _servico.ObterFormaDePagamento(true, "chave-pix-123", "6789", "12345");

            Assert.Equal("chave-pix-123", resultado);
        }

        [Fact]
        public void ObterFormaDePagamento_deve_retornar_agencia_e_conta_quando_nao_ehChavePix()
        {
            // With false, the third and fourth arguments are joined by " / ". So "6789" and
            // "12345" give "6789 / 12345", and the chave is ignored.
            var resultado = _servico.ObterFormaDePagamento(false, "chave-pix-123", "6789", "12345");

            Assert.Equal("6789 / 12345", resultado);
        }

        [Fact]
        public void ObterCampos_nao_deve_lancar_excecao_com_comprovante_nulo()
        {
            // The cast fixes the null argument's static type to ComprovantePagamento. The call
            // must return a non-null collection instead of throwing when there is no receipt.
            var resultado = _servico.ObterCampos((ComprovantePagamento)null);

            Assert.NotNull(resultado);
        }

        [Fact]
        public void ObterCampos_deve_incluir_o_valor_do_titulo_formatado()
        {
            // Builds a receipt with payer name null and title value 1234.56. The assertion below
            // checks only that a "ValorTitulo" key exists in the result.
            var comprovante = DadosDeComprovantePagamentoParaTeste.ObterComprovantePagamento(null, 1234.56m);

            var resultado = _servico.ObterCampos(comprovante);

            Assert.Contains(resultado, c => c.Key == "ValorTitulo");
        }

        [Fact]
        public void ObterCamposEValoresParaComprovante_deve_retornar_apenas_campos_do_comprovante()
        {
            var comprovante = DadosDeComprovantePagamentoParaTeste.ObterComprovantePagamento("Pagador Teste", 500m);

            // Called with ehTeste false. Each key returned must match a public property name of
            // ComprovantePagamento, so any key the method adds that is not such a property fails
            // this test.
            var resultado = _servico.ObterCamposEValoresParaComprovante(comprovante, false);

            Assert.NotNull(resultado);
            // GetProperties without binding flags lists public instance and static properties, and
            // the name comparison here is case-sensitive.
            Assert.True(resultado.Keys.All(chave =>
                typeof(ComprovantePagamento).GetProperties().Any(p => p.Name == chave)));
        }

        /// <summary>
        /// Bundles every mock CriarAmbiente creates together with the service wired to them. A test
        /// can add a later Setup on one mock, and Moq answers with the most recent matching setup.
        /// </summary>
        private sealed class Ambiente
        {
            public Mock<ITodosOsParceiros> Parceiros { get; init; }
            public Mock<ITodosOsBancos> Bancos { get; init; }
            public Mock<IServicoDeConfiguracoesDoSap> ConfiguracoesDoSap { get; init; }
            public Mock<ITodasAsFiliais> Filiais { get; init; }
            public Mock<IDetalhesDaEmpresa> DetalhesDaEmpresa { get; init; }
            public Mock<ITodosOsDadosFiscaisDoParceiro> DadosFiscais { get; init; }
            public Mock<ITodosOsTiposDeMeioDePgto> TiposDeMeioDePgto { get; init; }
            public Mock<ITodosOsContratos> Contratos { get; init; }
            public Mock<ITodasAsContasBancariasDaEmpresa> ContasBancariasDaEmpresa { get; init; }
            public Mock<ITodosOsParametros> Parametros { get; init; }
            public Mock<IImpressaoDeComprovante> ImpressaoDeComprovante { get; init; }
            public Mock<ITodasAsParcelas> Parcelas { get; init; }
            public Mock<ITodosOsEnumeradores> Enumeradores { get; init; }
            public Mock<ITodasAsContasBancariasDoParceiro> ContasBancariasDoParceiro { get; init; }
            public Mock<ITodosOsAnexosSbo> AnexosSbo { get; init; }
            public Mock<IServicoDeTransferenciaParaCliente> ServicoDeTransferenciaParaCliente { get; init; }
            public Mock<ITodosOsParceiroContato> ParceiroContato { get; init; }
            /// <summary>
            /// Always holds the mocked company, even when CriarAmbiente received a real one. In
            /// that case, setups made through this property do not reach Servico.
            /// </summary>
            public Mock<IEmpresaLogada> EmpresaLogada { get; init; }
            public TodosOsComprovantes Servico { get; init; }
        }

        /// <summary>
        /// Builds a fresh service on consistent canned data. Each of the three optional arguments
        /// lets a database test swap in a real service; when one is null, a mock or a new
        /// MapeamentoCache is used instead.
        /// </summary>
        private static Ambiente CriarAmbiente(
            IControleDeTransacao controleDeTransacao = null,
            IEmpresaLogada empresaLogadaReal = null,
            MapeamentoCache mapeamentoCache = null)
        {
            // Any partner-list lookup yields one partner, "F000001" "Favorecido Teste LTDA", built
            // from "001", "6789" and "12345", the same values used by the ObterFormaDePagamento
            // tests.
            var parceiros = new Mock<ITodosOsParceiros>();
            parceiros
                .Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<string>()))
                .Returns(new List<Parceiro>
                {
                    DadosDeParceiroParaTeste.ObterParceiro("F000001", "Favorecido Teste LTDA", "001", "6789", "12345")
                });
            // Single lookups return a partner built from the same arguments, so single and batch
            // paths see matching data.
            parceiros
                .Setup(x => x.ObterPor(It.IsAny<string>(), It.IsAny<string>()))
                .Returns(DadosDeParceiroParaTeste.ObterParceiro("F000001", "Favorecido Teste LTDA", "001", "6789", "12345"));

            // Bank "001" is the only bank. It matches the code of the company account and of every
            // contract built in these tests.
            var bancos = new Mock<ITodosOsBancos>();
            bancos
                .Setup(x => x.ObterTodos())
                .Returns(new List<Banco> { DadosDeBancoParaTeste.ObterBanco("001", "Banco Teste") });
            bancos
                .Setup(x => x.ObterPor(It.IsAny<string>(), It.IsAny<string>()))
                .Returns(DadosDeBancoParaTeste.ObterBanco("001", "Banco Teste"));

            var configuracoesDoSap = new Mock<IServicoDeConfiguracoesDoSap>();
            // Multi-branch is off by default. The GerarComprovantes_Boletos filial tests switch it
            // on to reach ITodasAsFiliais.ObterPor.
            configuracoesDoSap.Setup(x => x.MultiFilialEstaHabilitado()).Returns(false);

            var filiais = new Mock<ITodasAsFiliais>();
            // No filiais are listed unless a test supplies one, as the TransferenciasEntreContas
            // multi-branch tests do.
            filiais.Setup(x => x.ObterTodas(It.IsAny<string>()))
                .Returns(new List<Filial>());
            // Any code returns filial CodigoDaFilialDeDestino with company name "Empresa Teste".
            // The filial-not-found test overrides only the contract's own code, with null.
            filiais.Setup(x => x.ObterPor(It.IsAny<int>()))
                .Returns(DadosDeFilialParaTeste.ObterFilial(CodigoDaFilialDeDestino, "Filial Teste", "Empresa Teste"));

            var detalhesDaEmpresa = new Mock<IDetalhesDaEmpresa>();
            // The final false is the argument the TransferenciasEntreContas multi-branch tests
            // flip to true.
            detalhesDaEmpresa.Setup(x => x.Obter(It.IsAny<string>()))
                .Returns(DadosDeDetalheDaEmpresaParaTeste.ObterDetalheDaEmpresa(CodigoDaFilialDeDestino, "Empresa Teste", false));

            var dadosFiscais = new Mock<ITodosOsDadosFiscaisDoParceiro>();
            // No fiscal data is found: the batch lookup gives an empty list and the default lookup
            // gives null for any partner.
            dadosFiscais.Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<TipoDeEnderecoEnum>(), It.IsAny<string>()))
                .Returns(new List<DadosFiscaisDoParceiro>());
            dadosFiscais.Setup(x => x.ObterPadraoPor(It.IsAny<string>(), It.IsAny<string>()))
                .Returns((MeldeVel.Dominio.Parceiros.DadosFiscaisDoParceiro)null);

            var tiposDeMeioDePgto = new Mock<ITodosOsTiposDeMeioDePgto>();
            // Every payment-method code resolves to a Transferencia type described as
            // "Transferência".
            tiposDeMeioDePgto.Setup(x => x.ObterPeloCodigo(It.IsAny<int>()))
                .Returns(DadosDeTipoDeMeioDePagamentoParaTeste.ObterTipoDeMeioDePagamento(TiposDeMeioPagamento.Transferencia, "Transferência"));

            // Left without setups. Each test that reaches a contract lookup sets ObterPor(int[])
            // or ObterPor(int) itself, because different entry points call different overloads.
            var contratos = new Mock<ITodosOsContratos>();

            var contasBancariasDaEmpresa = new Mock<ITodasAsContasBancariasDaEmpresa>();
            // A single company bank account under bank code "001".
            contasBancariasDaEmpresa.Setup(x => x.ObterTodas())
                .Returns(new List<ContaBancariaDaEmpresa> { DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa("001") });

            var parametros = new Mock<ITodosOsParametros>();
            // Parameters are null by default. Tests replace them with a Parametro carrying only
            // the flag under test, such as UtilizarNomeDaFilial, PermitirCnpjCpfTerceiro or
            // NaoUtilizarFuncionalidadeBoletosSap.
            parametros.Setup(x => x.Obter()).Returns((Parametro?)null);

            var impressaoDeComprovante = new Mock<IImpressaoDeComprovante>();
            // Matches any receipt list, directory and stream, null directory included because
            // It.IsAny matches null, and returns the fake path without writing anything.
            impressaoDeComprovante.Setup(x => x.SalvaPdfComprovanteEObterDiretorio(
                    It.IsAny<List<ComprovantePagamento>>(), It.IsAny<string>(), It.IsAny<System.IO.MemoryStream>()))
                .Returns(CaminhoComprovanteFake);

            var parcelas = new Mock<ITodasAsParcelas>();
            // Any boleto number yields one parcela taken from the receipt test data.
            parcelas.Setup(x => x.ObtemParcelaVinculadaAoBoletoPor(It.IsAny<int>()))
                .Returns(new List<MeldeVel.Dominio.Pagamentos.Parcelas.Parcela>
                {
                    Repositorios.Pagamentos.Parcelas.DadosDeParcelaParaTeste.ObterParcelaParaComprovante()
                });

            var enumeradores = new Mock<ITodosOsEnumeradores>();
            // No meio-de-pagamento enumerators, so description lookups find nothing unless a test
            // supplies one, as the TransferenciasEntreContas description test does.
            enumeradores.Setup(x => x.ObterTodos<TiposDeMeioPagamento>())
                .Returns(new List<BaseParaEnumerador<TiposDeMeioPagamento>>());

            var contasBancariasDoParceiro = new Mock<ITodasAsContasBancariasDoParceiro>();
            // One partner bank account, "C000001" on bank "001", returned for any partner list and
            // filter.
            contasBancariasDoParceiro.Setup(x => x.ObterPor(It.IsAny<List<string>>(), It.IsAny<string>()))
                .Returns(new List<ContaBancariaDoParceiro>
                {
                    DadosDeContaBancariaDoParceiroParaTeste.ObterContaBancariaDoParceiro("C000001", "001", true)
                });

            var tiposDeMeioDePagamento = new Mock<ITodosOsTiposDeFormasDePagamentoBanco>();
            // The same empty code/description list the class constructor uses.
            tiposDeMeioDePagamento.Setup(x => x.ObterTodos())
                .Returns(new List<KeyValuePair<int, string>>());

            var anexosSbo = new Mock<ITodosOsAnexosSbo>();
            // No attachment is found for any key.
            anexosSbo.Setup(x => x.ObterPor(It.IsAny<string>()))
                .Returns((AnexoSbo?)null);

            var servicoDeTransferenciaParaCliente = new Mock<IServicoDeTransferenciaParaCliente>();
            // The transfer-to-customer parcel lookup returns an empty list for any id list.
            servicoDeTransferenciaParaCliente.Setup(x => x.ObterTransferenciaClienteParcelasPor(It.IsAny<List<int>>()))
                .Returns(new List<TransferenciaParaClienteParcela>());

            var parceiroContato = new Mock<ITodosOsParceiroContato>();
            // The default contact has an empty second value. The beneficiary test replaces it with
            // one carrying a CNPJ, then checks which argument the lookup received.
            parceiroContato.Setup(x => x.ObterPor(It.IsAny<int>(), It.IsAny<string>()))
                .Returns(DadosDeParceiroContatoParaTeste.ObterParceiroContato("Contato Padrão", ""));

            var empresaLogada = new Mock<IEmpresaLogada>();
            // ObterCamposEValoresParaComprovante with ehTeste true is expected to return this
            // CompanyDb as NomeEmpresa.
            empresaLogada.Setup(x => x.CompanyDb).Returns("EMPRESA_TESTE");

            var mockTodosOsParametrosGerais = new Mock<ITodosOsParametrosGerais>();
            // Null general parameters, as in the class constructor.
            mockTodosOsParametrosGerais.Setup(x => x.Obter()).Returns((ParametroGeral?)null);

            // The ?? fallbacks apply only when the caller passed null. A database test therefore
            // gets real transaction control, logged-in company and mapping cache, while every
            // other dependency stays mocked.
            var db = new TodosOsComprovantes(
                parceiros.Object,
                bancos.Object,
                configuracoesDoSap.Object,
                filiais.Object,
                detalhesDaEmpresa.Object,
                dadosFiscais.Object,
                tiposDeMeioDePgto.Object,
                contratos.Object,
                empresaLogadaReal ?? empresaLogada.Object,
                contasBancariasDaEmpresa.Object,
                controleDeTransacao ?? Mock.Of<IControleDeTransacao>(),
                parametros.Object,
                impressaoDeComprovante.Object,
                parcelas.Object,
                enumeradores.Object,
                contasBancariasDoParceiro.Object,
                tiposDeMeioDePagamento.Object,
                anexosSbo.Object,
                parceiroContato.Object,
                mockTodosOsParametrosGerais.Object,
                mapeamentoCache ?? new MapeamentoCache(),
                servicoDeTransferenciaParaCliente.Object
            );

            // The mocks returned are the same instances the service holds, so setups added
            // afterwards still change its behavior.
            return new Ambiente
            {
                Parceiros = parceiros,
                Bancos = bancos,
                ConfiguracoesDoSap = configuracoesDoSap,
                Filiais = filiais,
                DetalhesDaEmpresa = detalhesDaEmpresa,
                DadosFiscais = dadosFiscais,
                TiposDeMeioDePgto = tiposDeMeioDePgto,
                Contratos = contratos,
                ContasBancariasDaEmpresa = contasBancariasDaEmpresa,
                Parametros = parametros,
                ImpressaoDeComprovante = impressaoDeComprovante,
                Parcelas = parcelas,
                Enumeradores = enumeradores,
                ContasBancariasDoParceiro = contasBancariasDoParceiro,
                AnexosSbo = anexosSbo,
                ServicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente,
                ParceiroContato = parceiroContato,
                EmpresaLogada = empresaLogada,
                Servico = db
            };
        }

        /// <summary>
        /// ObterComprovanteParaTeste takes no input. It must return exactly one sample receipt.
        /// </summary>
        [Fact]
        public void ObterComprovanteParaTeste_deve_retornar_um_comprovante_padrao_preenchido()
        {
            // Arrange
            var contexto = CriarAmbiente();

            // Act
            var comprovante = contexto.Servico.ObterComprovanteParaTeste();

            // Assert
            Assert.Single(comprovante);
            // The path can only come from the mocked SalvaPdfComprovanteEObterDiretorio, so this
            // shows the sample is saved through IImpressaoDeComprovante.
            Assert.Equal(CaminhoComprovanteFake, comprovante[0].CaminhoComprovante);
        }

        [Fact]
        public void ObterComprovanteParaTeste_deve_usar_nome_da_filial_quando_parametro_utilizar_nome_da_filial_habilitado()
        {
            // Arrange
            var contexto = CriarAmbiente();
            // A later setup replaces the null default with UtilizarNomeDaFilial set. NomeEmpresa
            // is then expected to be "Empresa Teste", the name carried by both the filial and the
            // company-detail mocks.
            contexto.Parametros.Setup(x => x.Obter())
                .Returns(new Parametro { UtilizarNomeDaFilial = true });

            // Act
            var comprovante = contexto.Servico.ObterComprovanteParaTeste();

            // Assert
            Assert.Single(comprovante);
            Assert.Equal("Empresa Teste", comprovante[0].NomeEmpresa);
        }

        [Fact]
        public void ObterComprovanteParaTeste_deve_encapsular_excecao_quando_dependencia_falha()
        {
            // Arrange
            var contexto = CriarAmbiente();
            // Making IDetalhesDaEmpresa.Obter throw shows that the sample path reads company
            // details. Assert.Throws demands exactly System.Exception, so wrapping in a subclass
            // would fail these tests.
            contexto.DetalhesDaEmpresa.Setup(x => x.Obter(It.IsAny<string>()))
                .Throws(new InvalidOperationException("erro simulado"));

            // Act
            var excecao = Assert.Throws<Exception>(() => contexto.Servico.ObterComprovanteParaTeste());

            // Assert
            Assert.Contains("Não foi possível gerar o comprovante.", excecao.Message);
        }

        #endregion

        #region GerarComprovantes + ImprimirComprovante por tipo de fluxo

        [Fact]
        public void GerarComprovantes_Boletos_deve_gerar_um_comprovante_por_boleto()
        {
            var contexto = CriarAmbiente();
            // Contract code 10 is the same 10 passed to the boleto factory. GerarComprovantes
            // looks contracts up by array, hence the int[] setup.
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
            // The receipt's Boleto must carry the same BoeNum as the input boleto.
            Assert.Equal(boleto.BoeNum, comprovantes[0].Boleto.BoeNum);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_encapsular_excecao_quando_dependencia_falha()
        {
            var contexto = CriarAmbiente();
            // A throwing contract lookup must surface as exactly Exception carrying "Não foi
            // possível gerar o comprovante.".
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>()))
                .Throws(new InvalidOperationException("erro simulado"));
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var excecao = Assert.Throws<Exception>(() => contexto.Servico.GerarComprovantes(new List<Boleto> { boleto }));

            Assert.Contains("Não foi possível gerar o comprovante.", excecao.Message);
        }

        [Fact]
        public void GerarComprovantes_TransferenciasParaCliente_deve_gerar_um_comprovante_por_transferencia()
        {
            var contexto = CriarAmbiente();
            // Client-transfer tests build their contract with code 30 instead of 10.
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                30, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            var comprovantes = contexto.Servico.GerarComprovantes(new List<TransferenciaParaCliente> { transferencia });

            Assert.Single(comprovantes);
            // The receipt's TransferenciaParaCliente must carry the input transfer's Id.
            Assert.Equal(transferencia.Id, comprovantes[0].TransferenciaParaCliente.Id);
        }

        [Fact]
        public void GerarComprovantes_TransferenciasParaCliente_deve_encapsular_excecao_quando_dependencia_falha()
        {
            var contexto = CriarAmbiente();
            // Same wrapping rule as for boletos: exact Exception type and the "gerar o
            // comprovante" message.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Throws(new InvalidOperationException("erro simulado"));
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            var excecao = Assert.Throws<Exception>(() => contexto.Servico.GerarComprovantes(new List<TransferenciaParaCliente> { transferencia }));

            Assert.Contains("Não foi possível gerar o comprovante.", excecao.Message);
        }

        [Fact]
        public void GerarComprovantes_TransferenciasParaCliente_deve_preencher_observacao_a_partir_do_historico_do_lcm_quando_contrato_processa_baixa_individual()
        {
            // Both tables are cleared first because rows left by earlier tests in the collection
            // could match the same keys.
            _banco.LimparTabela(TabelaContasAPagar);
            _banco.LimparTabela(TabelaLancamentoContabil);
            var contasAPagar = DadosDeBoletoParaTeste.ObterContasAPagarOVPM(9001);
            // Sets TransId on the OVPM row to 9001, the same key given to the journal row inserted
            // next.
            contasAPagar["TransId"] = 9001;
            _banco.Inserir(TabelaContasAPagar, contasAPagar);
            // The journal row's Memo is the text the transfer's Observacao must end up with.
            _banco.Inserir(TabelaLancamentoContabil, new Dictionary<string, object>
            {
                { "TransId", 9001 },
                { "Memo", "Historico da transferencia de teste" }
            });
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                30, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            // With ProcessarBaixaIndividualRetorno false, the test expects no Observacao change.
            contrato.ProcessarBaixaIndividualRetorno = true;
            // Real transaction control, company and mapping cache are needed here, because the
            // service must query the rows just inserted.
            var contexto = CriarAmbiente(
                _fixture.Provider.GetRequiredService<IControleDeTransacao>(),
                _fixture.Provider.GetRequiredService<IEmpresaLogada>(),
                _fixture.Provider.GetRequiredService<MapeamentoCache>());
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // The same 9001 is handed to the transfer factory. The assertion holds only if the
            // service's lookup from this transfer reaches the seeded rows.
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente(
                BoletoStatus.Gerado, BoletoSituacao.Liquidado, true, 9001,
                "Rua", "Rua das Flores", "Sala 10", "100", "Centro", "01000000", "Sao Paulo", "SP");

            var comprovantes = contexto.Servico.GerarComprovantes(new List<TransferenciaParaCliente> { transferencia });

            Assert.Single(comprovantes);
            // Checks the input transfer itself, not the receipt. The service is expected to write
            // Observacao back onto the object it was given.
            Assert.Equal("Historico da transferencia de teste", transferencia.Observacao);
        }

        [Fact]
        public void GerarComprovantes_TransferenciasEntreContas_deve_usar_filial_de_destino_quando_multiplas_filiais_habilitadas()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // True as the detail's last argument, plus a non-empty ObterTodas list, make up the
            // multi-branch setup this test names. Only the receipt count is asserted.
            contexto.DetalhesDaEmpresa.Setup(x => x.Obter(It.IsAny<string>()))
                .Returns(DadosDeDetalheDaEmpresaParaTeste.ObterDetalheDaEmpresa(1, "Empresa Teste", true));
            contexto.Filiais.Setup(x => x.ObterTodas(It.IsAny<string>()))
                .Returns(new List<Filial> { DadosDeFilialParaTeste.ObterFilial(1, "Filial Teste", "Empresa Teste") });
            var transferencia = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();

            var comprovantes = contexto.Servico.GerarComprovantes(new List<TransferenciaEntreConta> { transferencia }, DiretorioDeSaidaFake);

            Assert.Single(comprovantes);
        }

        [Fact]
        public void GerarComprovantes_TransferenciasEntreContas_deve_usar_filial_da_empresa_quando_multiplas_filiais_desabilitadas()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // Same flow with the detail flag false and ObterTodas left empty. One receipt is still
            // expected.
            contexto.DetalhesDaEmpresa.Setup(x => x.Obter(It.IsAny<string>()))
                .Returns(DadosDeDetalheDaEmpresaParaTeste.ObterDetalheDaEmpresa(1, "Empresa Teste", false));
            var transferencia = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();

            var comprovantes = contexto.Servico.GerarComprovantes(new List<TransferenciaEntreConta> { transferencia }, DiretorioDeSaidaFake);

            Assert.Single(comprovantes);
        }

        [Fact]
        public void ImprimirComprovante_Boletos_com_diretorio_deve_salvar_pdf_sem_lancar_excecao()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            // Boleto printing with a directory looks the contract up by a single code, so the int
            // overload is set, not the array one.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int>())).Returns(contrato);
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            // Record.Exception returns null when nothing is thrown, so the next assertion means
            // the call completed.
            var excecao = Record.Exception(() => contexto.Servico.ImprimirComprovante(new List<Boleto> { boleto }, DiretorioDeSaidaFake));

            Assert.Null(excecao);
            // Times.Once with one boleto means a single save per call, and the directory must
            // arrive unchanged.
            contexto.ImpressaoDeComprovante.Verify(
                x => x.SalvaPdfComprovanteEObterDiretorio(It.IsAny<List<ComprovantePagamento>>(), DiretorioDeSaidaFake, It.IsAny<System.IO.MemoryStream>()),
                Times.Once);
        }

        [Fact]
        public void ImprimirComprovante_Boletos_com_diretorio_deve_encapsular_excecao_quando_dependencia_falha()
        {
            var contexto = CriarAmbiente();
            // The directory print path wraps failures with a message starting "Não foi possível
            // exporta", unlike the "gerar o comprovante" message from GerarComprovantes.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int>()))
                .Throws(new InvalidOperationException("erro simulado"));
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var excecao = Assert.Throws<Exception>(() => contexto.Servico.ImprimirComprovante(new List<Boleto> { boleto }, DiretorioDeSaidaFake));

            Assert.Contains("Não foi possível exporta", excecao.Message);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciasParaCliente_com_diretorio_deve_salvar_pdf_sem_lancar_excecao()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                30, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            // Client-transfer printing with a directory also uses the single-code contract lookup.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int>())).Returns(contrato);
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            var excecao = Record.Exception(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaParaCliente> { transferencia }, DiretorioDeSaidaFake));

            Assert.Null(excecao);
            contexto.ImpressaoDeComprovante.Verify(
                x => x.SalvaPdfComprovanteEObterDiretorio(It.IsAny<List<ComprovantePagamento>>(), DiretorioDeSaidaFake, It.IsAny<System.IO.MemoryStream>()),
                Times.Once);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciasParaCliente_com_diretorio_deve_encapsular_excecao_quando_dependencia_falha()
        {
            var contexto = CriarAmbiente();
            // Same "exporta" wrapping as the boleto print path.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int>())).Throws(new InvalidOperationException("erro simulado"));
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            var excecao = Assert.Throws<Exception>(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaParaCliente> { transferencia }, DiretorioDeSaidaFake));

            Assert.Contains("Não foi possível exporta", excecao.Message);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciasEntreContas_nao_deve_abrir_processo_quando_diretorio_informado()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            // Between-accounts printing with a directory goes through the array lookup instead. It
            // must finish without error; no save call is verified.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var transferencia = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();

            var excecao = Record.Exception(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaEntreConta> { transferencia }, DiretorioDeSaidaFake));

            Assert.Null(excecao);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciasEntreContas_deve_usar_filial_de_destino_quando_multiplas_filiais_habilitadas()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // Same multi-branch setup as the matching GerarComprovantes test, here through the
            // print entry point.
            contexto.DetalhesDaEmpresa.Setup(x => x.Obter(It.IsAny<string>()))
                .Returns(DadosDeDetalheDaEmpresaParaTeste.ObterDetalheDaEmpresa(1, "Empresa Teste", true));
            contexto.Filiais.Setup(x => x.ObterTodas(It.IsAny<string>()))
                .Returns(new List<Filial> { DadosDeFilialParaTeste.ObterFilial(1, "Filial Teste", "Empresa Teste") });
            var transferencia = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();

            var excecao = Record.Exception(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaEntreConta> { transferencia }, DiretorioDeSaidaFake));

            Assert.Null(excecao);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciasEntreContas_sem_diretorio_deve_encapsular_excecao_ao_tentar_abrir_o_comprovante()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var transferencia = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();

            // The same call with a null directory is expected to throw exactly Exception with "Não
            // foi possível gerar o comprovante.", while the directory variant returns normally.
            var excecao = Assert.Throws<Exception>(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaEntreConta> { transferencia }, null));

            Assert.Contains("Não foi possível gerar o comprovante.", excecao.Message);
        }

        [Fact]
        public void EmitirComprovante_Boletos_nao_deve_abrir_processo_quando_contrato_nao_permite_exibir_pdf()
        {
            var contexto = CriarAmbiente();
            // Identical to the contract in the next test except for the first boolean after the 0.
            // With it set, EmitirComprovante is expected to return normally.
            var contratoSemExibirPdf = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, true, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contratoSemExibirPdf });
            // Both overloads return this contract, so whichever lookup EmitirComprovante uses sees
            // the same flags.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int>())).Returns(contratoSemExibirPdf);
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var excecao = Record.Exception(() => contexto.Servico.EmitirComprovante(new List<Boleto> { boleto }));

            Assert.Null(excecao);
        }

        [Fact]
        public void EmitirComprovante_Boletos_deve_encapsular_excecao_ao_abrir_processo_quando_contrato_permite_exibir()
        {
            var contexto = CriarAmbiente();
            var contratoComExibirPdf = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contratoComExibirPdf });
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int>())).Returns(contratoComExibirPdf);
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var excessao = Assert.Throws<Exception>(() => contexto.Servico.EmitirComprovante(new List<Boleto> { boleto }));

            // EmitirComprovante wraps with "Não foi possível Imprimir Comprovante." with capital
            // letters. Assert.Contains compares ordinally, so the case must match.
            Assert.Contains("Não foi possível Imprimir Comprovante.", excessao.Message);
        }

        [Fact]
        public void EmitirComprovante_TransferenciasParaCliente_deve_encapsular_excecao_ao_abrir_processo()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                30, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            // Only the array overload is set for client transfers, and the same Imprimir
            // Comprovante wrapper is expected.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            var excessao = Assert.Throws<Exception>(() => contexto.Servico.EmitirComprovante(new List<TransferenciaParaCliente> { transferencia }));

            Assert.Contains("Não foi possível Imprimir Comprovante.", excessao.Message);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciaParaCliente_sem_diretorio_deve_lancar_win32exception_ao_abrir_o_comprovante()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                30, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            // This overload without a directory is expected to let a Win32Exception escape
            // unwrapped, and Assert.Throws requires that exact type. It gets there with a contract
            // found; the contract-not-found variant ends in a wrapped Exception instead.
            var excecao = Assert.Throws<Win32Exception>(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaParaCliente> { transferencia }));

            Assert.NotNull(excecao);
        }

        [Fact]
        public void EmitirComprovante_TransferenciasParaCliente_nao_deve_lancar_excecao_quando_lista_vazia()
        {
            var contexto = CriarAmbiente();

            // With an empty list and no contract setup, EmitirComprovante must return without
            // throwing.
            var excecao = Record.Exception(() => contexto.Servico.EmitirComprovante(new List<TransferenciaParaCliente>()));

            Assert.Null(excecao);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_limpar_cnpj_do_contato_autorizado_quando_beneficiario_de_pagamento_informado()
        {
            // Ao informar beneficiário de pagamento, o contato autorizado deve ser consultado com CPF/CNPJ nulo.
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            contexto.ParceiroContato.Setup(x => x.ObterPor(It.IsAny<int>(), It.IsAny<string>()))
                .Returns(DadosDeParceiroContatoParaTeste.ObterParceiroContato("Contato Autorizado", "12.345.678/0001-99"));
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");
            // Any non-null BeneficiarioDePagamento triggers the contact lookup by that code.
            boleto.BeneficiarioDePagamento = 123;

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
            // The null second argument proves the service did not forward the contact's CNPJ.
            // Times.Once means one lookup for one boleto.
            contexto.ParceiroContato.Verify(
                x => x.ObterPor(123, null), Times.Once);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_usar_dados_do_terceiro_quando_parametro_permite_e_boleto_possui_terceiro()
        {
            // O comprovante do boleto deve refletir o terceiro quando o parâmetro
            // PermitirCnpjCpfTerceiro está habilitado e o boleto possui terceiro.
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // Without this flag the favored name would come from the partner mock, "Favorecido
            // Teste LTDA".
            contexto.Parametros.Setup(x => x.Obter()).Returns(new Parametro { PermitirCnpjCpfTerceiro = true });
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");
            // Both third-party fields are filled, so the flag plus a present third party is the
            // case under test.
            boleto.NomeDoTerceiro = "Terceiro Autorizado";
            boleto.InscricaoTerceiro = "123.456.789-09";

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
            // Equality with "Terceiro Autorizado" shows the third party replaced the partner's
            // name on the receipt.
            Assert.Equal("Terceiro Autorizado", comprovantes[0].ComprovantePagamento.NomeFavorecido);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_preencher_forma_de_pagamento_e_receita_quando_tributo_sem_codigo_de_barras()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");
            // Transferencia as the payment method and a receipt code set on the boleto form the
            // case named by the test. Only CodigoDaReceita is asserted.
            boleto.TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia;
            boleto.CodigoDaReceita = "1234";

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
            Assert.Equal("1234", comprovantes[0].ComprovantePagamento.CodigoDaReceita);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_preencher_observacao_a_partir_do_historico_do_lcm_quando_contrato_processa_baixa_individual()
        {
            // All four tables are cleared before seeding so that only the 8001 rows can match.
            _banco.LimparTabela(TabelaPagamentoDoBoleto);
            _banco.LimparTabela(TabelaBoleto);
            _banco.LimparTabela(TabelaContasAPagar);
            _banco.LimparTabela(TabelaLancamentoContabil);
            // The boleto row, its payment row and the OVPM row all use key 8001. TransId is then
            // forced to 8001 so the journal row below pairs with it.
            _banco.Inserir(TabelaBoleto, DadosDeBoletoParaTeste.ObterBoletoOBOE(8001, 8001, "G"));
            _banco.Inserir(TabelaPagamentoDoBoleto, DadosDeBoletoParaTeste.ObterPagamentoDoBoleto(8001, 1));
            var contasAPagar = DadosDeBoletoParaTeste.ObterContasAPagarOVPM(8001);
            contasAPagar["TransId"] = 8001;
            _banco.Inserir(TabelaContasAPagar, contasAPagar);
            _banco.Inserir(TabelaLancamentoContabil, new Dictionary<string, object>
            {
                { "TransId", 8001 },
                { "Memo", "Historico do LCM de teste" }
            });

            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contrato.ProcessarBaixaIndividualRetorno = true;
            var contexto = CriarAmbiente(
                _fixture.Provider.GetRequiredService<IControleDeTransacao>(),
                _fixture.Provider.GetRequiredService<IEmpresaLogada>(),
                _fixture.Provider.GetRequiredService<MapeamentoCache>());
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // NaoUtilizarFuncionalidadeBoletosSap false is set explicitly alongside the contract
            // flag for this path.
            contexto.Parametros.Setup(x => x.Obter()).Returns(new Parametro { NaoUtilizarFuncionalidadeBoletosSap = false });
            // The extra 8001 ties the in-memory boleto to the seeded rows. Its BoeNum stays 9999,
            // like the other tests.
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001", 8001);

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
            // Contains rather than Equal, so Observacao may hold other text around the journal
            // memo.
            Assert.Contains("Historico do LCM de teste", boleto.Observacao);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_usar_nome_da_filial_quando_parametro_utilizar_nome_da_filial_habilitado()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // Same UtilizarNomeDaFilial case as the sample receipt, here through GerarComprovantes
            // for a boleto.
            contexto.Parametros.Setup(x => x.Obter())
                .Returns(new Parametro { UtilizarNomeDaFilial = true });
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
            Assert.Equal("Empresa Teste", comprovantes[0].NomeEmpresa);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_usar_filial_de_destino_quando_multiplas_filiais_habilitadas_e_filial_encontrada()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // Turns on multi-branch, so the contract's filial code is resolved through
            // ITodasAsFiliais.ObterPor.
            contexto.ConfiguracoesDoSap.Setup(x => x.MultiFilialEstaHabilitado()).Returns(true);
            // A setup matching only the contract's CodigoDaFilial. Other codes still fall through
            // to the It.IsAny default from CriarAmbiente.
            contexto.Filiais.Setup(x => x.ObterPor(contrato.CodigoDaFilial))
                .Returns(DadosDeFilialParaTeste.ObterFilial(1, "Filial Teste", "Empresa Teste"));
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var comprovantes = contexto.Servico.GerarComprovantes(new List<Boleto> { boleto });

            Assert.Single(comprovantes);
        }

        [Fact]
        public void GerarComprovantes_Boletos_deve_lancar_excecao_quando_multiplas_filiais_habilitadas_e_filial_nao_encontrada()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            contexto.ConfiguracoesDoSap.Setup(x => x.MultiFilialEstaHabilitado()).Returns(true);
            // The same lookup now returns null. GerarComprovantes must then fail with the wrapped
            // "gerar o comprovante" exception rather than produce a receipt.
            contexto.Filiais.Setup(x => x.ObterPor(contrato.CodigoDaFilial))
                .Returns((Filial?)null);
            var boleto = DadosDeBoletoParaTeste.ObterBoletoParaComprovante(9999, 10, "F000001");

            var excecao = Assert.Throws<Exception>(() => contexto.Servico.GerarComprovantes(new List<Boleto> { boleto }));

            Assert.Contains("Não foi possível gerar o comprovante.", excecao.Message);
        }

        [Fact]
        public void GerarComprovantes_TransferenciasEntreContas_deve_preencher_descricao_do_meio_de_pagamento_quando_enumerador_cadastrado()
        {
            var contexto = CriarAmbiente();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(
                10, "Contrato Teste", "001", "BRA", 1, false, false, false, false, false, false, false, 0, false, false, false);
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
            // One enumerator for TransferenciaEntreContas replaces the empty default. Its
            // description must appear as MeioDePagamento on the receipt.
            contexto.Enumeradores.Setup(x => x.ObterTodos<TiposDeMeioPagamento>())
                .Returns(new List<BaseParaEnumerador<TiposDeMeioPagamento>>
                {
                    DadosDeEnumeradorDeMeioDePagamentoParaTeste.ObterEnumeradorDeMeioDePagamento(
                        TiposDeMeioPagamento.TransferenciaEntreContas, "Transferência Entre Contas")
                });
            var transferencia = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();

            var comprovantes = contexto.Servico.GerarComprovantes(new List<TransferenciaEntreConta> { transferencia }, DiretorioDeSaidaFake);

            Assert.Single(comprovantes);
            Assert.Equal("Transferência Entre Contas", comprovantes[0].ComprovantePagamento.MeioDePagamento);
        }

        [Fact]
        public void ObterCamposEValoresParaComprovante_deve_incluir_nome_da_empresa_quando_ehTeste_verdadeiro()
        {
            var contexto = CriarAmbiente();
            var comprovante = DadosDeComprovantePagamentoParaTeste.ObterComprovantePagamento(null, 0m);

            // With ehTeste true, NomeEmpresa must equal "EMPRESA_TESTE", the CompanyDb of the
            // mocked logged-in company.
            var resultado = contexto.Servico.ObterCamposEValoresParaComprovante(comprovante, true);

            Assert.Equal("EMPRESA_TESTE", resultado["NomeEmpresa"]);
        }

        [Fact]
        public void ImprimirComprovante_TransferenciasParaCliente_sem_diretorio_deve_encapsular_excecao_quando_contrato_nao_encontrado()
        {
            var contexto = CriarAmbiente();
            // An empty contract list sends this no-directory print to a wrapped "Não foi possível
            // imprimir" exception. The Win32Exception seen when a contract is found does not occur
            // here.
            contexto.Contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento>());
            var transferencia = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();

            var excecao = Assert.Throws<Exception>(() => contexto.Servico.ImprimirComprovante(new List<TransferenciaParaCliente> { transferencia }));

            Assert.Contains("Não foi possível imprimir", excecao.Message);
        }

        #endregion
    }
}
