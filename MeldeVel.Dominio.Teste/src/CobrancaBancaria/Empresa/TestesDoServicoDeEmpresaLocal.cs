/*
 * Exercises the local company service through xUnit tests that replace its repositories and
 * platform services with Moq mocks and then check what the service returns, throws or hands back
 * to those mocks. Each test first sets up the mocks it needs, often through the preparation
 * helpers near the end, then makes one service call and checks the outcome. Fixture data always
 * comes from freshly built lists, so a test can change its own copy without affecting the expected
 * copy. Field-by-field validators compare companies, certificates and log rows by value, because
 * the service works on its own instances.
 */
using FluentValidation;
using FluentValidation.Results;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Teste.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.LogsCadastro;
using Moq;
using ProcessamentoOnline = MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Empresa;

public partial class TestesDoServicoDeEmpresaLocal : TesteBase
{
    /// <summary>
    /// Name of the connected database: the connected-company mock returns it as CompanyDb, and the
    /// email and NF-e lookups are expected to receive it.
    /// </summary>
    private const string BancoDeDados = "SBO_TESTE";
    /// <summary>
    /// Name of the add-on database: every expected log row has it as Ambiente, and the
    /// database-update test uses it as the connected CompanyDb so the rewrite can be seen.
    /// </summary>
    private const string BancoDeDadosDoAddon = "TORTARIA_ADDON";
    /// <summary>
    /// Returned by the connected-user mock; expected in log rows and in the creation and change
    /// user fields of saved certificates.
    /// </summary>
    private const string UsuarioConectado = "manager";
    /// <summary>
    /// Replacement name used to make a company differ from its stored copy, which should lead to an
    /// update and a log row.
    /// </summary>
    private const string NomeAlterado = "Nome Alterado";
    /// <summary>
    /// Expected as the log Classe, and as the prefix of Campo in the form "EmpresaLocal =&gt;
    /// NomeDaEmpresa".
    /// </summary>
    private const string ClasseDoLog = "EmpresaLocal";
    /// <summary>
    /// Code of the first fixture company; repository, certificate and billing-slip mocks are keyed
    /// on this value.
    /// </summary>
    private const int CodigoDaEmpresaMatriz = 1;
    private const int CodigoDaEmpresaFilial = 2;
    /// <summary>
    /// Branch code -1 marks "branch not given" in list saves and unlinked certificates; in list
    /// saves the service is expected to store 0 instead.
    /// </summary>
    private const int CodigoDaFilialNaoInformada = -1;
    /// <summary>
    /// Id the billing-file repository mock returns on insert; a saved certificate is expected to
    /// carry it as ArquivoId.
    /// </summary>
    private const int CodigoDoArquivoIncluido = 500;

    /// <summary>
    /// Service under test, resolved from the test base so it gets the same mocked dependencies that
    /// the tests configure.
    /// </summary>
    private readonly IServicoDeEmpresaLocal _servico;
    /// <summary>
    /// Company repository mock; the tests set up its read methods to control what the service
    /// treats as already stored.
    /// </summary>
    private readonly Mock<ITodasAsEmpresaLocal> _todasAsEmpresaLocal;

    /// <summary>
    /// Each xUnit test runs on a new instance, so this constructor runs again per test and mock
    /// setups do not carry over between tests.
    /// </summary>
    public TestesDoServicoDeEmpresaLocal()
    {
        _servico = Obter<IServicoDeEmpresaLocal>();
        _todasAsEmpresaLocal = ObterMock<ITodasAsEmpresaLocal>();
    }

    /// <summary>
    /// Reading all companies should return the stored list with each email password decrypted.
    /// </summary>
    [Fact]
    public void Deve_obter_todas_as_empresas_com_senha_do_email_descriptografada()
    {
        // Expected list, built separately so its passwords stay in plain text.
        List<EmpresaLocal> empresas = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste();
        // Second copy that plays the stored rows; its passwords are encrypted just below.
        List<EmpresaLocal> empresasDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste();
        // Encrypts each stored password with the same helper the service is expected to reverse,
        // so only a correct decryption matches the plain expected list.
        empresasDoBanco.ForEach(empresa => empresa.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(empresa.EmailSenha));

        _todasAsEmpresaLocal.Setup(x => x.ObterTodas())
            .Returns(empresasDoBanco);

        List<EmpresaLocal> resultado = _servico.ObterTodas();

        Assert.Equal(empresas.Count, resultado.Count);
        // Zip pairs the lists by position, so this also requires the service to keep the
        // repository's order.
        Assert.All(empresas.Zip(resultado), par => ValidarDadosDaEmpresa(par.First, par.Second));
    }

    /// <summary>
    /// Looking up a missing code should yield null, not an exception.
    /// </summary>
    [Fact]
    public void Deve_retornar_nulo_quando_empresa_nao_existir()
    {
        // No setup matches code 99, so the result depends only on the repository mock's default
        // answer.
        EmpresaLocal? resultado = _servico.ObterPor(99);

        Assert.Null(resultado);
    }

    /// <summary>
    /// Looking up one company by code should decrypt its password and also attach its per-project
    /// emails and its certificates.
    /// </summary>
    [Fact]
    public void Deve_obter_empresa_pelo_codigo_com_emails_por_projeto_e_certificados()
    {
        EmpresaLocal esperada = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        List<EmpresaEmailPorProjeto> emailsPorProjetoDoBanco = DadosDeEmpresaEmailPorProjetoParaTeste.ObterEmailsPorProjetoParaTeste();
        List<Certificado> certificadosDoBanco = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste();

        // Separate stored copy with an encrypted password; the expected copy above stays in plain
        // text.
        EmpresaLocal empresaDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        empresaDoBanco.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(empresaDoBanco.EmailSenha);
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(CodigoDaEmpresaMatriz))
            .Returns(empresaDoBanco);

        // The per-project email lookup is keyed on the database name, so the fixture company's
        // database must match this constant.
        ObterMock<ITodasAsEmpresaEmailPorProjeto>().Setup(x => x.ObterTodosPor(BancoDeDados))
            .Returns(emailsPorProjetoDoBanco);

        // With multi-branch enabled, the certificate lookup below is expected with value 1.
        PrepararMockMultiFilial(habilitada: true);
        ObterMock<ITodosOsCertificado>().Setup(x => x.ObterTodosPor(CodigoDaEmpresaMatriz))
            .Returns(certificadosDoBanco);

        EmpresaLocal resultado = _servico.ObterPor(CodigoDaEmpresaMatriz);

        ValidarDadosDaEmpresa(esperada, resultado);
        // Assert.Same requires the service to attach the repository's list instances as they are,
        // not copies.
        Assert.Same(emailsPorProjetoDoBanco, resultado.EmailsPorProjeto);
        Assert.Same(certificadosDoBanco, resultado.Certificados);
    }

    /// <summary>
    /// Companies that use either tax module should be passed through from the repository unchanged
    /// and in order.
    /// </summary>
    [Fact]
    public void Deve_obter_empresas_com_tax_nfe_ou_tax_nfse()
    {
        List<EmpresaLocal> empresas = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste();

        _todasAsEmpresaLocal.Setup(x => x.ObterTodasPorTaxNfeOuTaxNfse())
            .Returns(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        List<EmpresaLocal> resultado = _servico.ObterTodasPorTaxNfeOuTaxNfse();

        Assert.Equal(empresas.Count, resultado.Count);
        Assert.All(empresas.Zip(resultado), par => ValidarDadosDaEmpresa(par.First, par.Second));
    }

    /// <summary>
    /// The database-and-branch lookup should return the single company the filtered query yields.
    /// </summary>
    [Fact]
    public void Deve_obter_empresa_pelo_banco_de_dados_e_filial()
    {
        EmpresaLocal esperada = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();

        // It.IsAny accepts any filter array, so this test does not check which filters the service
        // builds.
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(new List<EmpresaLocal>(1) { DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First() });

        EmpresaLocal resultado = _servico.ObterEmpresaOuExcessao(BancoDeDados, CodigoDaEmpresaMatriz);

        ValidarDadosDaEmpresa(esperada, resultado);
    }

    /// <summary>
    /// When the filtered query yields nothing, the service should throw a plain Exception.
    /// </summary>
    [Fact]
    public void Deve_lancar_excecao_quando_nao_encontrar_empresa_pelo_banco_de_dados_e_filial()
    {
        PrepararFiltroDeEmpresasSemResultado();

        Exception excecao = Assert.Throws<Exception>(() => _servico.ObterEmpresaOuExcessao(BancoDeDados, CodigoDaEmpresaMatriz));

        // Only the prefix is fixed; the message may go on with more text.
        Assert.StartsWith("Não encontrado empresa cadastrada", excecao.Message);
    }

    /// <summary>
    /// When the filtered query yields more than one company, the lookup should throw instead of
    /// picking one.
    /// </summary>
    [Fact]
    public void Deve_lancar_excecao_quando_encontrar_mais_de_uma_empresa_pelo_banco_de_dados_e_filial()
    {
        // Returns the whole fixture list, which has more than one company, to trigger the
        // ambiguity case.
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        Exception excecao = Assert.Throws<Exception>(() => _servico.ObterEmpresaOuExcessao(BancoDeDados, CodigoDaEmpresaMatriz));

        Assert.StartsWith("Foi encontrado mais de uma empresa", excecao.Message);
    }

    /// <summary>
    /// The overload that takes only a database name should return the single matching company.
    /// </summary>
    [Fact]
    public void Deve_obter_empresa_pelo_banco_de_dados()
    {
        EmpresaLocal esperada = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();

        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(new List<EmpresaLocal>(1) { DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First() });

        EmpresaLocal resultado = _servico.ObterEmpresaOuExcessao(BancoDeDados);

        ValidarDadosDaEmpresa(esperada, resultado);
    }

    /// <summary>
    /// The database-only overload should throw when nothing matches.
    /// </summary>
    [Fact]
    public void Deve_lancar_excecao_quando_nao_encontrar_empresa_pelo_banco_de_dados()
    {
        PrepararFiltroDeEmpresasSemResultado();

        Exception excecao = Assert.Throws<Exception>(() => _servico.ObterEmpresaOuExcessao(BancoDeDados));

        // Unlike the two-argument overload, this message is checked in full, so it must not carry
        // any extra text.
        Assert.Equal("Não encontrado empresa cadastrada com o banco de dados", excecao.Message);
    }

    /// <summary>
    /// Per-project emails should be passed through from the repository for the given database and
    /// projects.
    /// </summary>
    [Fact]
    public void Deve_obter_emails_por_projeto_do_banco_de_dados()
    {
        List<EmpresaEmailPorProjeto> esperados = DadosDeEmpresaEmailPorProjetoParaTeste.ObterEmailsPorProjetoParaTeste();
        // Project names taken from the expected rows; this same list instance is passed to the
        // service.
        List<string> projetos = esperados.Select(email => email.Projeto).ToList();

        // Moq compares this list argument with Equals, which for List is by reference, so the
        // setup only matches if the service forwards the caller's list unchanged.
        ObterMock<ITodasAsEmpresaEmailPorProjeto>()
            .Setup(x => x.ObterPor(BancoDeDados, projetos))
            .Returns(esperados);

        List<EmpresaEmailPorProjeto> resultado = _servico.ObterEmailsPorProjeto(BancoDeDados, projetos);

        Assert.Same(esperados, resultado);
    }

    /// <summary>
    /// Certificates for a company should come from the certificate repository, keyed on value 1
    /// when multi-branch is enabled.
    /// </summary>
    [Fact]
    public void Deve_obter_certificados_pela_filial_da_empresa()
    {
        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        List<Certificado> esperados = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste();

        PrepararMockMultiFilial(habilitada: true);
        ObterMock<ITodosOsCertificado>().Setup(x => x.ObterTodosPor(CodigoDaEmpresaMatriz))
            .Returns(esperados);

        List<Certificado> resultado = _servico.ObterCertificadosPor(empresa);

        Assert.Same(esperados, resultado);
    }

    /// <summary>
    /// Import should insert only companies whose branch is not stored yet, and should leave the
    /// caller's objects alone.
    /// </summary>
    [Fact]
    public void Deve_preparar_para_importacao_somente_empresas_de_filiais_nao_cadastradas()
    {
        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // The expected inserted company has DiaBuscaDocumento set to 1, which the import is
        // expected to set on the input, which was not given this value.
        novaEmpresa.DiaBuscaDocumento = 1;

        EmpresaLocal empresaEmAlteracao = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        // Code 20 is given to both the expected copy and the input, so the check below can tell
        // whether import changed the existing-company input.
        empresaEmAlteracao.Codigo = 20;

        EmpresaLocal outraNovaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();

        EmpresaLocal outraEmpresaEmAlteracao = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        outraEmpresaEmAlteracao.Codigo = 20;

        // Import is expected to take the database name from the connected company.
        ObterMock<IEmpresaDoSapConectada>().Setup(x => x.CompanyDb)
            .Returns(BancoDeDados);

        // Every fixture company is reported as already stored, so only a branch not among them
        // counts as new.
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();
        _servico.Importar(new() { outraNovaEmpresa, outraEmpresaEmAlteracao });

        // The existing-company input should come out equal to its untouched copy, code 20
        // included.
        ValidarDadosDaEmpresa(empresaEmAlteracao, outraEmpresaEmAlteracao);

        // Exactly one insert is expected, holding the new company.
        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(novaEmpresa, empresaIncluida);
    }

    /// <summary>
    /// When an imported company's code is already in use, it should be inserted under a different
    /// code.
    /// </summary>
    [Fact]
    public void Deve_renumerar_codigo_da_empresa_importada_quando_ja_estiver_em_uso()
    {
        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // Expected code 4 differs from the requested code 2, which the fixture list already uses,
        // as the Single(e => e.Codigo == 2) lookups elsewhere show.
        novaEmpresa.Codigo = 4;
        novaEmpresa.DiaBuscaDocumento = 1;

        EmpresaLocal empresaDoPerfil = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresaDoPerfil.Codigo = 2;

        ObterMock<IEmpresaDoSapConectada>().Setup(x => x.CompanyDb)
            .Returns(BancoDeDados);

        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();
        _servico.Importar(new() { empresaDoPerfil });

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(novaEmpresa, empresaIncluida);
    }

    /// <summary>
    /// When all importing companies are already stored, no insert should reach the repository.
    /// </summary>
    [Fact]
    public void Nao_deve_incluir_empresas_quando_todas_as_filiais_ja_estiverem_cadastradas()
    {
        ObterMock<IEmpresaDoSapConectada>().Setup(x => x.CompanyDb)
            .Returns(BancoDeDados);

        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();
        _servico.Importar(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        // A null capture is what these tests take as "no insert call was made".
        Assert.Null(capturarEmpresasIncluidas());
    }

    /// <summary>
    /// An empty import list should also lead to no insert.
    /// </summary>
    [Fact]
    public void Nao_deve_incluir_empresas_quando_nao_houver_empresas_para_importar()
    {
        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();
        _servico.Importar(new());

        Assert.Null(capturarEmpresasIncluidas());
    }

    /// <summary>
    /// Saving a new company should insert it once, with its email password encrypted.
    /// </summary>
    [Fact]
    public void Deve_incluir_empresa_nova_com_senha_do_email_criptografada()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresaDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // Expected stored form: the same fixture with the password encrypted by the helper the
        // service is expected to use.
        empresaDoBanco.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(empresaDoBanco.EmailSenha);

        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();
        _servico.Salvar(novaEmpresa);

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(empresaDoBanco, empresaIncluida);
    }

    /// <summary>
    /// Saving a company equal to its stored copy should not cause an update.
    /// </summary>
    [Fact]
    public void Nao_deve_atualizar_empresa_quando_nao_houver_alteracao()
    {
        PrepararMockParaSalvar();
        // The stored copy is keyed on code 1, so a save of the first fixture company is treated as
        // an edit of an existing row.
        PrepararMockEmpresaMatriz();

        Func<List<EmpresaLocal>?> capturarEmpresasAtualizadas = CapturarEmpresasAtualizadas();
        _servico.Salvar(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First());

        Assert.Null(capturarEmpresasAtualizadas());
    }

    /// <summary>
    /// Saving a changed company should update it once, with its password encrypted.
    /// </summary>
    [Fact]
    public void Deve_atualizar_empresa_alterada_com_senha_do_email_criptografada()
    {
        PrepararMockParaSalvar();
        PrepararMockEmpresaMatriz();

        Func<List<EmpresaLocal>?> capturarEmpresasAtualizadas = CapturarEmpresasAtualizadas();

        EmpresaLocal empresaDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        // The expected stored form carries both the new name and the encrypted password.
        empresaDoBanco.NomeDaEmpresa = NomeAlterado;
        empresaDoBanco.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(empresaDoBanco.EmailSenha);

        EmpresaLocal empresaAlterada = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        empresaAlterada.NomeDaEmpresa = NomeAlterado;

        _servico.Salvar(empresaAlterada);

        EmpresaLocal empresaAtualizada = Assert.Single(capturarEmpresasAtualizadas());
        ValidarDadosDaEmpresa(empresaDoBanco, empresaAtualizada);
    }

    /// <summary>
    /// An update should write one log row per changed field, recording the old and new values.
    /// </summary>
    [Fact]
    public void Deve_registrar_log_do_campo_alterado_ao_atualizar_empresa()
    {
        PrepararMockParaSalvar();
        PrepararMockEmpresaMatriz();

        Func<List<LogCadastro>?> capturarLogsIncluidos = CapturarLogsIncluidos();

        string nomeAnterior = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First().NomeDaEmpresa;
        EmpresaLocal empresaAlterada = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        empresaAlterada.NomeDaEmpresa = NomeAlterado;

        // Taken before the save so the log timestamp can be checked to fall between this moment
        // and the check.
        DateTime inicio = DateTime.Now;
        _servico.Salvar(empresaAlterada);

        LogCadastro log = Assert.Single(capturarLogsIncluidos());
        ValidarLog(log, CodigoDaEmpresaMatriz, nameof(EmpresaLocal.NomeDaEmpresa), nomeAnterior, NomeAlterado, inicio);
    }

    /// <summary>
    /// A new company without a name should fail validation with exactly that one error.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_nova_sem_nome()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresa.NomeDaEmpresa = string.Empty;

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.Equal("O nome da Empresa é obrigatório.", erro.ErrorMessage);
    }

    /// <summary>
    /// A new company without a database name should fail validation with exactly that one error.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_nova_sem_banco_de_dados()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresa.BancoDeDados = string.Empty;

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.Equal("Banco de Dados da Empresa é obrigatório.", erro.ErrorMessage);
    }

    /// <summary>
    /// A new company without an email address should fail validation; other errors may come with
    /// it.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_nova_com_envio_de_email_sem_endereco_de_email()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresa.Email = string.Empty;

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        // Contains is used instead of Single because clearing the address may also break other
        // email rules.
        Assert.Contains(excecao.Errors, erro => erro.ErrorMessage == "Endereço do E-mail é obrigatório");
    }

    /// <summary>
    /// A branch change should be refused while the company has billing slips.
    /// </summary>
    [Fact]
    public void Nao_deve_alterar_filial_da_empresa_quando_existirem_boletos_gerados()
    {
        PrepararMockParaSalvar();
        PrepararMockEmpresaMatriz();
        // Billing slips are reported for company 1, which blocks branch changes for that company.
        ObterMock<ITodosOsBoletosDeCobranca>().Setup(x => x.ExisteBoletoComAEmpresa(CodigoDaEmpresaMatriz))
            .Returns(true);

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        // Branch 9 differs from the stored branch, so the save counts as a branch change.
        empresa.CodigoDaFilial = 9;

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.StartsWith("Alteracão do Codigo da Filial não permitido", erro.ErrorMessage);
    }

    /// <summary>
    /// A code of 0 counts as missing and should fail validation with one error.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_sem_codigo()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresa.Codigo = 0;

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.Equal("Código da Empresa é obrigatório.", erro.ErrorMessage);
    }

    /// <summary>
    /// A new company with third-party NF-e turned off may leave the software as Nenhum.
    /// </summary>
    [Fact]
    public void Deve_incluir_empresa_nova_sem_nfe_de_terceiro_e_sem_software_informado()
    {
        PrepararMockParaSalvar();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();

        EmpresaLocal empresaDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // The expected stored copy gets the same settings as the input, plus the encrypted
        // password.
        empresaDoBanco.UsarNfeTerceiro = false;
        empresaDoBanco.SoftwareTerceiroNfeEnum = TipoSoftwareTerceiroNfeEnum.Nenhum;
        empresaDoBanco.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(empresaDoBanco.EmailSenha);

        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        novaEmpresa.UsarNfeTerceiro = false;
        novaEmpresa.SoftwareTerceiroNfeEnum = TipoSoftwareTerceiroNfeEnum.Nenhum;

        _servico.Salvar(novaEmpresa);

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(empresaDoBanco, empresaIncluida);
    }

    /// <summary>
    /// Third-party NF-e with software Nenhum should fail validation.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_nova_com_nfe_de_terceiro_sem_software_informado()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // Only the software is cleared here, so the error relies on the new-company fixture having
        // third-party NF-e use turned on.
        empresa.SoftwareTerceiroNfeEnum = TipoSoftwareTerceiroNfeEnum.Nenhum;

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.Equal("O software de terceiro tem que ser informado.", erro.ErrorMessage);
    }

    /// <summary>
    /// A stored company on the same branch whose code is 0 should not block inserting a new
    /// company.
    /// </summary>
    [Fact]
    public void Deve_incluir_empresa_nova_quando_empresa_da_mesma_filial_no_banco_nao_tiver_codigo()
    {
        PrepararMockParaSalvar();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();

        EmpresaLocal empresaDaFilial = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresaDaFilial.Codigo = 0;
        // The filtered query returns that company, so the service sees an entry on the same
        // branch.
        PrepararEmpresaDaMesmaFilialNoBanco(empresaDaFilial);

        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();

        EmpresaLocal empresaDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresaDoBanco.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(empresaDoBanco.EmailSenha);

        _servico.Salvar(novaEmpresa);

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(empresaDoBanco, empresaIncluida);
    }

    /// <summary>
    /// If the company found on the branch is the same new company, the insert should go ahead.
    /// </summary>
    [Fact]
    public void Deve_incluir_empresa_nova_quando_a_filial_no_banco_for_da_propria_empresa()
    {
        PrepararMockParaSalvar();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();

        PrepararEmpresaDaMesmaFilialNoBanco(DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste());

        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // Here the expected copy is the one with the encrypted password, and a fresh fixture copy
        // is what gets saved.
        novaEmpresa.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(novaEmpresa.EmailSenha);

        _servico.Salvar(DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste());

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(novaEmpresa, empresaIncluida);
    }

    /// <summary>
    /// A new company may take the branch of another stored company that has no billing slips.
    /// </summary>
    [Fact]
    public void Deve_incluir_empresa_nova_na_filial_de_outra_empresa_sem_boletos_gerados()
    {
        PrepararMockParaSalvar();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();

        // The first fixture company is reported on the branch; no billing slips are set up for it.
        PrepararEmpresaDaMesmaFilialNoBanco(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First());

        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        novaEmpresa.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(novaEmpresa.EmailSenha);

        _servico.Salvar(DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste());

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(novaEmpresa, empresaIncluida);
    }

    /// <summary>
    /// Taking the branch of a company that has billing slips should be refused.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_nova_na_filial_de_outra_empresa_com_boletos_gerados()
    {
        PrepararMockParaSalvar();
        PrepararEmpresaDaMesmaFilialNoBanco(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First());
        // Billing slips for company 1, which the filtered query reports on the same branch.
        ObterMock<ITodosOsBoletosDeCobranca>().Setup(x => x.ExisteBoletoComAEmpresa(CodigoDaEmpresaMatriz))
            .Returns(true);

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste()));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        // The message prefix differs from the branch-change case above ("do Codigo" instead of "do
        // Codigo da Filial").
        Assert.StartsWith("Alteracão do Codigo não permitido", erro.ErrorMessage);
    }

    /// <summary>
    /// Changing the database of a company that has billing slips should be refused.
    /// </summary>
    [Fact]
    public void Nao_deve_alterar_banco_de_dados_da_empresa_quando_existirem_boletos_gerados()
    {
        PrepararMockParaSalvar();
        PrepararMockEmpresaMatriz();
        ObterMock<ITodosOsBoletosDeCobranca>().Setup(x => x.ExisteBoletoComAEmpresa(CodigoDaEmpresaMatriz))
            .Returns(true);

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First();
        empresa.BancoDeDados = "SBO_OUTRO";

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.StartsWith("Alteração do banco de dados não permitido", erro.ErrorMessage);
    }

    /// <summary>
    /// Each row turns on exactly one of the three contact types; any one of them should be enough
    /// to pass validation.
    /// </summary>
    [Theory]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    [InlineData(false, false, true)]
    public void Deve_incluir_empresa_nova_com_ao_menos_um_tipo_de_contato_para_envio_de_email(
        bool enviarEmailParceiro,
        bool enviarEmailProjeto,
        bool emailCustomizarQuery)
    {
        PrepararMockParaSalvar();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();

        EmpresaLocal novaEmpresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // The helper also clears EnviarEmailContato, so the row's flags are the only contact types
        // turned on.
        DefinirTiposDeContatoParaEnvioDeEmail(novaEmpresa, enviarEmailParceiro, enviarEmailProjeto, emailCustomizarQuery);
        // This variable is the expected stored form, so it gets the encrypted password.
        novaEmpresa.EmailSenha = ProcessamentoOnline.CryptoHelper.EncryptString(novaEmpresa.EmailSenha);

        EmpresaLocal empresaDoBanco = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        DefinirTiposDeContatoParaEnvioDeEmail(empresaDoBanco, enviarEmailParceiro, enviarEmailProjeto, emailCustomizarQuery);

        // The copy saved here is the one with the plain password.
        _servico.Salvar(empresaDoBanco);

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(novaEmpresa, empresaIncluida);
    }

    /// <summary>
    /// With no contact type chosen, validation should report the same message twice, once for each
    /// of two properties.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_empresa_nova_com_envio_de_email_sem_tipo_de_contato()
    {
        PrepararMockParaSalvar();

        EmpresaLocal empresa = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        DefinirTiposDeContatoParaEnvioDeEmail(empresa, enviarEmailParceiro: false, enviarEmailProjeto: false, emailCustomizarQuery: false);

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(empresa));

        // Assert.Collection requires exactly two errors in this order: EnviarEmailContato first,
        // then EnviarEmailParceiro.
        Assert.Collection(
            excecao.Errors,
            erro => Assert.Equal("EnviarEmailContato", erro.PropertyName),
            erro => Assert.Equal("EnviarEmailParceiro", erro.PropertyName));
        Assert.All(excecao.Errors, erro => Assert.Equal("Deve ser selecionado uma das opções [cliente, contato, projeto ou lista customizada] para enviar o e-mail.", erro.ErrorMessage));
    }

    /// <summary>
    /// Saving a list that leaves out a company with billing slips should refuse to delete it.
    /// </summary>
    [Fact]
    public void Nao_deve_remover_empresa_da_lista_quando_existirem_boletos_gerados()
    {
        PrepararSalvamentoDeLista();

        // The lambda builds a new fixture copy on each call, so changes the service makes cannot
        // leak into later reads.
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(3))
            .Returns(() => DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().Single(e => e.Codigo == 3));

        // Company 3 is left out of the list built below, and here it is reported as having billing
        // slips.
        ObterMock<ITodosOsBoletosDeCobranca>().Setup(x => x.ExisteBoletoComAEmpresa(3))
            .Returns(true);

        ValidationException excecao = Assert.Throws<ValidationException>(() => _servico.Salvar(MontarEmpresasParaSalvarEmLista()));

        ValidationFailure erro = Assert.Single(excecao.Errors);
        Assert.StartsWith("Exclusão não permitido", erro.ErrorMessage);
    }

    /// <summary>
    /// Saving a list should delete stored companies that are missing from it.
    /// </summary>
    [Fact]
    public void Deve_remover_empresas_que_nao_estiverem_na_lista_salva()
    {
        PrepararSalvamentoDeLista();

        Func<List<EmpresaLocal>?> capturarEmpresasRemovidas = CapturarEmpresasRemovidas();

        // Company 3 is the one stored company that the list built by
        // MontarEmpresasParaSalvarEmLista leaves out.
        EmpresaLocal empresaQueNaoEstaNaLista = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().Single(e => e.Codigo == 3);
        _servico.Salvar(MontarEmpresasParaSalvarEmLista());

        EmpresaLocal empresaRemovida = Assert.Single(capturarEmpresasRemovidas());
        ValidarDadosDaEmpresa(empresaQueNaoEstaNaLista, empresaRemovida);
    }

    /// <summary>
    /// A new list entry with branch -1 should be inserted with branch 0.
    /// </summary>
    [Fact]
    public void Deve_incluir_empresas_novas_da_lista_com_filial_padrao_quando_filial_nao_for_informada()
    {
        PrepararSalvamentoDeLista();

        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();

        EmpresaLocal empresaNova = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        // Expected branch 0, while the list entry carries -1.
        empresaNova.CodigoDaFilial = 0;

        _servico.Salvar(MontarEmpresasParaSalvarEmLista());

        EmpresaLocal empresaIncluida = Assert.Single(capturarEmpresasIncluidas());
        ValidarDadosDaEmpresa(empresaNova, empresaIncluida);
    }

    /// <summary>
    /// Only changed entries should be updated, with branch -1 stored as 0; company 1 is unchanged
    /// and should not be updated.
    /// </summary>
    [Fact]
    public void Deve_atualizar_somente_empresas_alteradas_da_lista_com_filial_padrao_quando_filial_nao_for_informada()
    {
        PrepararSalvamentoDeLista();

        Func<List<EmpresaLocal>?> capturarEmpresasAtualizadas = CapturarEmpresasAtualizadas();

        EmpresaLocal empresaAlterada = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().Single(e => e.Codigo == 2);
        empresaAlterada.NomeDaEmpresa = NomeAlterado;
        empresaAlterada.CodigoDaFilial = 0;

        _servico.Salvar(MontarEmpresasParaSalvarEmLista());

        EmpresaLocal empresaAtualizada = Assert.Single(capturarEmpresasAtualizadas());
        ValidarDadosDaEmpresa(empresaAlterada, empresaAtualizada);
    }

    /// <summary>
    /// Saving the list should log each changed field of company 2, in a fixed order.
    /// </summary>
    [Fact]
    public void Deve_registrar_log_dos_campos_alterados_ao_salvar_lista_de_empresas()
    {
        PrepararSalvamentoDeLista();

        Func<List<LogCadastro>?> capturarLogsIncluidos = CapturarLogsIncluidos();
        EmpresaLocal empresaAnterior = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().Single(e => e.Codigo == 2);

        DateTime inicioDoSalvamento = DateTime.Now;
        _servico.Salvar(MontarEmpresasParaSalvarEmLista());

        // Two rows are expected, CodigoDaFilial before NomeDaEmpresa; the new branch value is
        // logged as "0", not the -1 that was given.
        Assert.Collection(
            capturarLogsIncluidos(),
            log => ValidarLog(log, 2, nameof(EmpresaLocal.CodigoDaFilial), empresaAnterior.CodigoDaFilial.ToString(), 0.ToString(), inicioDoSalvamento),
            log => ValidarLog(log, 2, nameof(EmpresaLocal.NomeDaEmpresa), empresaAnterior.NomeDaEmpresa, NomeAlterado, inicioDoSalvamento));
    }

    /// <summary>
    /// Saving a list equal to what is stored should not insert, update or delete anything.
    /// </summary>
    [Fact]
    public void Nao_deve_alterar_banco_quando_lista_salva_for_igual_a_do_banco()
    {
        PrepararSalvamentoDeLista();

        Func<List<EmpresaLocal>?> capturarEmpresasRemovidas = CapturarEmpresasRemovidas();
        Func<List<EmpresaLocal>?> capturarEmpresasIncluidas = CapturarEmpresasIncluidas();
        Func<List<EmpresaLocal>?> capturarEmpresasAtualizadas = CapturarEmpresasAtualizadas();

        _servico.Salvar(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        Assert.Null(capturarEmpresasRemovidas());
        Assert.Null(capturarEmpresasIncluidas());
        Assert.Null(capturarEmpresasAtualizadas());
    }

    /// <summary>
    /// A null certificate should be ignored, with no insert or update.
    /// </summary>
    [Fact]
    public void Nao_deve_salvar_certificado_quando_nao_for_informado()
    {
        Func<List<Certificado>?> capturarCertificadosIncluidos = CapturarCertificadosIncluidos();
        Func<List<Certificado>?> capturarCertificadosAtualizados = CapturarCertificadosAtualizados();

        // The null-forgiving operator only silences the nullable warning; null really is passed
        // in.
        _servico.SalvarCertificado(null!);

        Assert.Null(capturarCertificadosIncluidos());
        Assert.Null(capturarCertificadosAtualizados());
    }

    /// <summary>
    /// With multi-branch disabled, a new certificate should be inserted on branch 0, with its file
    /// stored first and audit fields filled in.
    /// </summary>
    [Fact]
    public void Deve_incluir_certificado_novo_na_filial_padrao_quando_multi_filial_estiver_desabilitada()
    {
        PrepararMockMultiFilial(habilitada: false);

        ObterMock<IUsuarioConectado>().Setup(x => x.UserName)
            .Returns(UsuarioConectado);

        // The file insert returns 500, and the certificate should then point to it through
        // ArquivoId.
        ObterMock<ITodosOsDeArquivosCobranca>().Setup(x => x.Incluir(It.IsAny<ArquivoCobranca>()))
            .Returns(CodigoDoArquivoIncluido);

        Func<List<Certificado>?> capturarCertificadosIncluidos = CapturarCertificadosIncluidos();

        Certificado certificadoDoBanco = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        // Branch is forced to 0 because multi-branch is off, whatever the input carried.
        certificadoDoBanco.FilialCodigo = 0;
        certificadoDoBanco.ArquivoId = CodigoDoArquivoIncluido;
        // A new certificate gets the connected user as both creator and last editor.
        certificadoDoBanco.UsuarioCriacao = UsuarioConectado;
        certificadoDoBanco.UsuarioAlteracao = UsuarioConectado;
        // Certificate passwords are expected to use the extension crypto helper, not the helper
        // used for company email passwords.
        certificadoDoBanco.SenhaCertificado = ExtencoesCryptoHelper.EncryptString(certificadoDoBanco.SenhaCertificado);

        Certificado novoCertificado = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        DateTime inicio = DateTime.Now;
        _servico.SalvarCertificado(novoCertificado);

        Certificado certificadoIncluido = Assert.Single(capturarCertificadosIncluidos());
        ValidarDadosDoCertificado(certificadoDoBanco, certificadoIncluido);
        // Creation and change times must fall within the save window, so the service must set them
        // when it saves.
        Assert.InRange(certificadoIncluido.DataCriacao, inicio, DateTime.Now);
        Assert.InRange(certificadoIncluido.DataAlteracao, inicio, DateTime.Now);
    }

    /// <summary>
    /// With multi-branch enabled, an existing certificate should be updated in place, keeping its
    /// branch, creator and creation date.
    /// </summary>
    [Fact]
    public void Deve_atualizar_certificado_existente_mantendo_a_filial_quando_multi_filial_estiver_habilitada()
    {
        PrepararMockMultiFilial(habilitada: true);

        ObterMock<IUsuarioConectado>().Setup(x => x.UserName)
            .Returns(UsuarioConectado);

        ObterMock<ITodosOsDeArquivosCobranca>().Setup(x => x.Incluir(It.IsAny<ArquivoCobranca>()))
            .Returns(CodigoDoArquivoIncluido);

        Func<List<Certificado>?> capturarCertificadosAtualizados = CapturarCertificadosAtualizados();

        Certificado certificadoDoBanco = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();

        // The stored certificate is returned as a fresh copy on each call; its presence makes the
        // save count as an update.
        ObterMock<ITodosOsCertificado>().Setup(x => x.ObterPor(certificadoDoBanco.Codigo))
            .Returns(() => DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First());

        // Expected form: fixture values (branch and creator included) plus the new file id, editor
        // and encrypted password.
        Certificado certificadoDoBanco2 = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        certificadoDoBanco2.ArquivoId = CodigoDoArquivoIncluido;
        certificadoDoBanco2.UsuarioAlteracao = UsuarioConectado;
        certificadoDoBanco2.SenhaCertificado = ExtencoesCryptoHelper.EncryptString(certificadoDoBanco2.SenhaCertificado);

        Certificado certificadoAlterado = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste().First();
        DateTime inicio = DateTime.Now;
        _servico.SalvarCertificado(certificadoAlterado);

        Certificado certificadoAtualizado = Assert.Single(capturarCertificadosAtualizados());
        ValidarDadosDoCertificado(certificadoDoBanco2, certificadoAtualizado);
        // Creation date must be kept from the stored row, while the change date is set at save
        // time.
        Assert.Equal(certificadoDoBanco2.DataCriacao, certificadoAtualizado.DataCriacao);
        Assert.InRange(certificadoAtualizado.DataAlteracao, inicio, DateTime.Now);
    }

    /// <summary>
    /// Unlinking certificates should write them back in one list update, each with branch -1.
    /// </summary>
    [Fact]
    public void Deve_desvincular_certificados_da_empresa()
    {
        // This capture reads a list update, unlike the single-certificate captures above.
        Func<List<Certificado>?> capturarCertificadosAtualizados = CapturarListaDeCertificadosAtualizados();

        List<Certificado> certificadosParaRemover = DadosDeCertificadoParaTeste.ObterCertificadosParaTeste();
        // Expected form: every certificate with branch -1, in the same order as the input.
        certificadosParaRemover.ForEach(certificado => certificado.FilialCodigo = CodigoDaFilialNaoInformada);

        _servico.RemoverVincularCertificadoEmpresa(DadosDeCertificadoParaTeste.ObterCertificadosParaTeste());

        List<Certificado> certificadosParaVincularNaEmpresa = capturarCertificadosAtualizados();
        Assert.Equal(certificadosParaRemover.Count, certificadosParaVincularNaEmpresa.Count);
        Assert.All(certificadosParaRemover.Zip(certificadosParaVincularNaEmpresa), par => ValidarDadosDoCertificado(par.First, par.Second));
    }

    /// <summary>
    /// In the cloud environment, NF-e counts as installed when a table with this name exists in the
    /// connected database.
    /// </summary>
    [Fact]
    public void Deve_identificar_nfe_instalada_pela_tabela_do_banco_de_dados_no_ambiente_cloud()
    {
        PrepararAmbienteCloud(ehCloud: true);

        ObterMock<IServicoDeConfiguracoesDoSap>().Setup(x => x.ExisteATabelaNoBancoDeDados(BancoDeDados, "Process"))
            .Returns(true);

        bool resultado = _servico.AhNFeEstaInstalada();

        Assert.True(resultado);
    }

    /// <summary>
    /// Locally, NF-e counts as installed when a database with this name exists.
    /// </summary>
    [Fact]
    public void Deve_identificar_nfe_instalada_pelo_banco_de_dados_no_ambiente_local()
    {
        PrepararAmbienteCloud(ehCloud: false);

        ObterMock<IServicoDeConfiguracoesDoSap>().Setup(x => x.ExisteOBancoDeDados("DBInvOne"))
            .Returns(true);

        bool resultado = _servico.AhNFeEstaInstalada();

        Assert.True(resultado);
    }

    /// <summary>
    /// In the cloud environment, NF-Se counts as installed when a table with this name exists in
    /// the connected database.
    /// </summary>
    [Fact]
    public void Deve_identificar_nfse_instalada_pela_tabela_do_banco_de_dados_no_ambiente_cloud()
    {
        PrepararAmbienteCloud(ehCloud: true);

        ObterMock<IServicoDeConfiguracoesDoSap>().Setup(x => x.ExisteATabelaNoBancoDeDados(BancoDeDados, "Doc"))
            .Returns(true);

        bool resultado = _servico.AhNFSeEstaInstalada();

        Assert.True(resultado);
    }

    /// <summary>
    /// Locally, NF-Se counts as installed when a database with this name exists.
    /// </summary>
    [Fact]
    public void Deve_identificar_nfse_instalada_pelo_banco_de_dados_no_ambiente_local()
    {
        PrepararAmbienteCloud(ehCloud: false);

        ObterMock<IServicoDeConfiguracoesDoSap>().Setup(x => x.ExisteOBancoDeDados("SBO_TaxOne"))
            .Returns(true);

        bool resultado = _servico.AhNFSeEstaInstalada();

        Assert.True(resultado);
    }

    /// <summary>
    /// Each given company should be updated with the connected company's database name.
    /// </summary>
    [Fact]
    public void Deve_atualizar_empresas_para_o_banco_de_dados_da_empresa_conectada()
    {
        // The connected database is set to the add-on name so the change from the fixture value
        // can be seen.
        ObterMock<IEmpresaDoSapConectada>().Setup(x => x.CompanyDb)
            .Returns(BancoDeDadosDoAddon);

        Func<List<EmpresaLocal>?> capturarEmpresasAtualizadas = CapturarEmpresasAtualizadas();

        List<EmpresaLocal> empresasAtualizar = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste();
        // Expected form: fixture companies with only BancoDeDados replaced, in input order.
        empresasAtualizar.ForEach(empresa => empresa.BancoDeDados = BancoDeDadosDoAddon);

        _servico.AtualizarBancoDeDadosCCC(DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());

        List<EmpresaLocal> empresasAtualizadas = capturarEmpresasAtualizadas();
        Assert.Equal(empresasAtualizar.Count, empresasAtualizadas.Count);
        Assert.All(empresasAtualizar.Zip(empresasAtualizadas), par => ValidarDadosDaEmpresa(par.First, par.Second));
    }

    /// <summary>
    /// Makes any filtered company query return an empty list, so lookups find nothing and saves see
    /// no company on the same branch.
    /// </summary>
    private void PrepararFiltroDeEmpresasSemResultado()
    {
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(new List<EmpresaLocal>());
    }

    /// <summary>
    /// Sets whether multi-branch is on, which decides the branch used for certificates.
    /// </summary>
    private void PrepararMockMultiFilial(bool habilitada)
    {
        ObterMock<IServicoDeConfiguracoesDoSap>().Setup(x => x.MultiFilialEstaHabilitado())
            .Returns(habilitada);
    }

    /// <summary>
    /// Sets the environment flag and also CompanyDb, since the cloud checks look up tables in the
    /// connected database by its name.
    /// </summary>
    private void PrepararAmbienteCloud(bool ehCloud)
    {
        Mock<IEmpresaDoSapConectada> mockEmpresaDoSapConectada = ObterMock<IEmpresaDoSapConectada>();

        mockEmpresaDoSapConectada.Setup(x => x.AmbienteCloud)
            .Returns(ehCloud);

        mockEmpresaDoSapConectada.Setup(x => x.CompanyDb)
            .Returns(BancoDeDados);
    }

    /// <summary>
    /// Common setup for save tests: transaction, empty filtered queries, no certificates, add-on
    /// database and connected user.
    /// </summary>
    private void PrepararMockParaSalvar()
    {
        Mock<IControleDeTransacao> mockControleDeTransacao = ObterMock<IControleDeTransacao>();
        // Crie returns the mock itself, so the created transaction is this same mock object.
        mockControleDeTransacao.Setup(x => x.Crie())
            .Returns(mockControleDeTransacao.Object);

        // By default no company shares the branch; tests that need one call
        // PrepararEmpresaDaMesmaFilialNoBanco afterwards, which replaces this setup.
        PrepararFiltroDeEmpresasSemResultado();

        ObterMock<ITodosOsCertificado>().Setup(x => x.ObterTodosPor(It.IsAny<int>()))
            .Returns(new List<Certificado>());

        ObterMock<IBancoDeDadosAddon>().Setup(x => x.BancoDeDados)
            .Returns(BancoDeDadosDoAddon);

        ObterMock<IUsuarioConectado>().Setup(x => x.UserName)
            .Returns(UsuarioConectado);
    }

    /// <summary>
    /// Adds to the save setup a stored list of all fixture companies, rebuilt on every read so the
    /// service's changes do not change what later reads return.
    /// </summary>
    private void PrepararSalvamentoDeLista()
    {
        PrepararMockParaSalvar();

        _todasAsEmpresaLocal.Setup(x => x.ObterTodas())
            .Returns(() => DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste());
    }

    /// <summary>
    /// Reports the first fixture company as stored under code 1, so saving that company counts as
    /// an edit.
    /// </summary>
    private void PrepararMockEmpresaMatriz()
    {
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(CodigoDaEmpresaMatriz))
            .Returns(() => DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste().First());
    }

    /// <summary>
    /// Reports one company on the branch being saved; this setup replaces the empty result from
    /// PrepararMockParaSalvar.
    /// </summary>
    private void PrepararEmpresaDaMesmaFilialNoBanco(EmpresaLocal empresaDaFilial)
    {
        _todasAsEmpresaLocal.Setup(x => x.ObterPor(It.IsAny<IFiltroEmpresaLocal[]>()))
            .Returns(new List<EmpresaLocal>() { empresaDaFilial });
    }

    /// <summary>
    /// Always clears EnviarEmailContato, so only the three flags given can satisfy the contact-type
    /// rule.
    /// </summary>
    private static void DefinirTiposDeContatoParaEnvioDeEmail(
        EmpresaLocal empresa,
        bool enviarEmailParceiro,
        bool enviarEmailProjeto,
        bool emailCustomizarQuery)
    {
        empresa.EnviarEmailContato = false;
        empresa.EnviarEmailParceiro = enviarEmailParceiro;
        empresa.EnviarEmailProjeto = enviarEmailProjeto;
        empresa.EmailCustomizarQuery = emailCustomizarQuery;
    }

    /// <summary>
    /// Builds a list of company 1 unchanged, company 2 renamed with branch -1, and a new company
    /// with branch -1; company 3 is left out.
    /// </summary>
    private static List<EmpresaLocal> MontarEmpresasParaSalvarEmLista()
    {
        List<EmpresaLocal> empresas = DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste();

        EmpresaLocal empresaEmAlteracao = empresas.Single(e => e.Codigo == 1);

        EmpresaLocal empresaAtualizada = empresas.Single(e => e.Codigo == 2);
        empresaAtualizada.NomeDaEmpresa = NomeAlterado;
        empresaAtualizada.CodigoDaFilial = CodigoDaFilialNaoInformada;

        EmpresaLocal empresaIncluir = DadosDeEmpresaLocalParaTeste.ObterEmpresaNovaParaTeste();
        empresaIncluir.CodigoDaFilial = CodigoDaFilialNaoInformada;

        return new() { empresaEmAlteracao, empresaAtualizada, empresaIncluir };
    }

    /// <summary>
    /// Checks every field of a log row; Versao must equal DataHora formatted as yyyyMMddHHmmss, so
    /// both must come from the same timestamp.
    /// </summary>
    private static void ValidarLog(LogCadastro log, int codigoDaEmpresa, string campo, string valorAntigo, string valorNovo, DateTime inicioDoSalvamento)
    {
        Assert.Equal(BancoDeDadosDoAddon, log.Ambiente);
        Assert.Equal(ClasseDoLog, log.Classe);
        Assert.Equal(codigoDaEmpresa.ToString(), log.Objeto);
        Assert.Equal($"{ClasseDoLog} => {campo}", log.Campo);
        Assert.Equal(valorAntigo, log.ValorAntigo);
        Assert.Equal(valorNovo, log.ValorNovo);
        Assert.Equal(UsuarioConectado, log.Usuario);
        // The time must fall between the moment before the save and now, so the service has to
        // stamp it when it saves.
        Assert.InRange(log.DataHora, inicioDoSalvamento, DateTime.Now);
        Assert.Equal(log.DataHora.ToString("yyyyMMddHHmmss"), log.Versao);
    }

    /// <summary>
    /// Compares certificates field by field, including the nested file's fields; the creation and
    /// change dates are left to the callers.
    /// </summary>
    private static void ValidarDadosDoCertificado(Certificado esperado, Certificado obtido)
    {
        Assert.Equal(esperado.Codigo, obtido.Codigo);
        Assert.Equal(esperado.Descricao, obtido.Descricao);
        Assert.Equal(esperado.SerieCertificado, obtido.SerieCertificado);
        Assert.Equal(esperado.DataDeExpiracao, obtido.DataDeExpiracao);
        Assert.Equal(esperado.SenhaCertificado, obtido.SenhaCertificado);
        Assert.Equal(esperado.ConfirmacaoSenhaCertificado, obtido.ConfirmacaoSenhaCertificado);
        Assert.Equal(esperado.FilialCodigo, obtido.FilialCodigo);
        Assert.Equal(esperado.ArquivoId, obtido.ArquivoId);
        Assert.Equal(esperado.NomeDoArquivo, obtido.NomeDoArquivo);
        Assert.Equal(esperado.Arquivo.Codigo, obtido.Arquivo.Codigo);
        Assert.Equal(esperado.Arquivo.Nome, obtido.Arquivo.Nome);
        Assert.Equal(esperado.Arquivo.Data, obtido.Arquivo.Data);
        Assert.Equal(esperado.Arquivo.Tipo, obtido.Arquivo.Tipo);
        Assert.Equal(esperado.Arquivo.Conteudo, obtido.Arquivo.Conteudo);
        Assert.Equal(esperado.UsuarioCriacao, obtido.UsuarioCriacao);
        Assert.Equal(esperado.UsuarioAlteracao, obtido.UsuarioAlteracao);
        Assert.Equal(esperado.Filial, obtido.Filial);
    }

    /// <summary>
    /// Compares companies by value over their scalar fields; the per-project email and certificate
    /// lists are not compared here, and tests that need them check them with Assert.Same.
    /// </summary>
    private static void ValidarDadosDaEmpresa(EmpresaLocal esperada, EmpresaLocal obtida)
    {
        Assert.Equal(esperada.Codigo, obtida.Codigo);
        Assert.Equal(esperada.BancoDeDados, obtida.BancoDeDados);
        Assert.Equal(esperada.CodigoDaFilial, obtida.CodigoDaFilial);
        Assert.Equal(esperada.NomeDaEmpresa, obtida.NomeDaEmpresa);
        Assert.Equal(esperada.EnviarEmail, obtida.EnviarEmail);
        Assert.Equal(esperada.EnviarEmailParceiro, obtida.EnviarEmailParceiro);
        Assert.Equal(esperada.EnviarEmailContato, obtida.EnviarEmailContato);
        Assert.Equal(esperada.EmailSmtp, obtida.EmailSmtp);
        Assert.Equal(esperada.EmailPorta, obtida.EmailPorta);
        Assert.Equal(esperada.Email, obtida.Email);
        Assert.Equal(esperada.EmailHabilitaTls, obtida.EmailHabilitaTls);
        Assert.Equal(esperada.EmailUsuario, obtida.EmailUsuario);
        Assert.Equal(esperada.EmailSenha, obtida.EmailSenha);
        Assert.Equal(esperada.EmailCc, obtida.EmailCc);
        Assert.Equal(esperada.EmailTeste, obtida.EmailTeste);
        Assert.Equal(esperada.EmailCustomizaMensagem, obtida.EmailCustomizaMensagem);
        Assert.Equal(esperada.EmailMensagemCustomizada, obtida.EmailMensagemCustomizada);
        Assert.Equal(esperada.EmailCustomizaAssunto, obtida.EmailCustomizaAssunto);
        Assert.Equal(esperada.EmailAssuntoCustomizado, obtida.EmailAssuntoCustomizado);
        Assert.Equal(esperada.EnviarBoleto, obtida.EnviarBoleto);
        Assert.Equal(esperada.EnviarXml, obtida.EnviarXml);
        Assert.Equal(esperada.EnviarDanfe, obtida.EnviarDanfe);
        Assert.Equal(esperada.DiretorioDanfe, obtida.DiretorioDanfe);
        Assert.Equal(esperada.DiretorioXml, obtida.DiretorioXml);
        Assert.Equal(esperada.Impressora, obtida.Impressora);
        Assert.Equal(esperada.ServicoHabilitado, obtida.ServicoHabilitado);
        Assert.Equal(esperada.ImpressaoBoleto, obtida.ImpressaoBoleto);
        Assert.Equal(esperada.ImpressaoDeDanfe, obtida.ImpressaoDeDanfe);
        Assert.Equal(esperada.DiretorioParaBoleto, obtida.DiretorioParaBoleto);
        Assert.Equal(esperada.SalvarBoleto, obtida.SalvarBoleto);
        Assert.Equal(esperada.UsaTaxNfe, obtida.UsaTaxNfe);
        Assert.Equal(esperada.UsaTaxNfse, obtida.UsaTaxNfse);
        Assert.Equal(esperada.GerarBoletoAposAutorizacaoNf, obtida.GerarBoletoAposAutorizacaoNf);
        Assert.Equal(esperada.FormaDePagamento, obtida.FormaDePagamento);
        Assert.Equal(esperada.TentativaGeracaoBoleto, obtida.TentativaGeracaoBoleto);
        Assert.Equal(esperada.DiretorioDanfeNfse, obtida.DiretorioDanfeNfse);
        Assert.Equal(esperada.DiretorioXmlNfse, obtida.DiretorioXmlNfse);
        Assert.Equal(esperada.DiretorioNfModel21, obtida.DiretorioNfModel21);
        Assert.Equal(esperada.DiretorioNfModel22, obtida.DiretorioNfModel22);
        Assert.Equal(esperada.EmailNaoEnviarDocumentoEmAnexo, obtida.EmailNaoEnviarDocumentoEmAnexo);
        Assert.Equal(esperada.EnviarEmailProjeto, obtida.EnviarEmailProjeto);
        Assert.Equal(esperada.NomeDoPdfDoBoleto, obtida.NomeDoPdfDoBoleto);
        Assert.Equal(esperada.UsarPadraoDeNome, obtida.UsarPadraoDeNome);
        Assert.Equal(esperada.PadraoDeNomeXmlNfe, obtida.PadraoDeNomeXmlNfe);
        Assert.Equal(esperada.PadraoDeNomeDanfeNfe, obtida.PadraoDeNomeDanfeNfe);
        Assert.Equal(esperada.PadraoDeNomeXmlNfse, obtida.PadraoDeNomeXmlNfse);
        Assert.Equal(esperada.PadraoDeNomeDanfeNfse, obtida.PadraoDeNomeDanfeNfse);
        Assert.Equal(esperada.OrganizarDiretorioPorData, obtida.OrganizarDiretorioPorData);
        Assert.Equal(esperada.OrganizarDiretorioPorContrato, obtida.OrganizarDiretorioPorContrato);
        Assert.Equal(esperada.EmailCustomizarQuery, obtida.EmailCustomizarQuery);
        Assert.Equal(esperada.EmailQueryCustomizada, obtida.EmailQueryCustomizada);
        Assert.Equal(esperada.EnviaEmailCopiaClienteSemEmail, obtida.EnviaEmailCopiaClienteSemEmail);
        Assert.Equal(esperada.UsarNfeTerceiro, obtida.UsarNfeTerceiro);
        Assert.Equal(esperada.SoftwareTerceiroNfe, obtida.SoftwareTerceiroNfe);
        Assert.Equal(esperada.EnvioPdfProtegidoPorSenha, obtida.EnvioPdfProtegidoPorSenha);
        Assert.Equal(esperada.AssuntoEmailNotaCustom, obtida.AssuntoEmailNotaCustom);
        Assert.Equal(esperada.EmailAssuntoNotaCustom, obtida.EmailAssuntoNotaCustom);
        Assert.Equal(esperada.MensagemEmailNotaCustom, obtida.MensagemEmailNotaCustom);
        Assert.Equal(esperada.EmailMensagemNotaCustom, obtida.EmailMensagemNotaCustom);
        Assert.Equal(esperada.AssuntoEmailPixCustom, obtida.AssuntoEmailPixCustom);
        Assert.Equal(esperada.EmailAssuntoPixCustom, obtida.EmailAssuntoPixCustom);
        Assert.Equal(esperada.MensagemEmailPixCustom, obtida.MensagemEmailPixCustom);
        Assert.Equal(esperada.EmailMensagemPixCustom, obtida.EmailMensagemPixCustom);
        Assert.Equal(esperada.AssuntoEmailLinkCustom, obtida.AssuntoEmailLinkCustom);
        Assert.Equal(esperada.EmailAssuntoLinkCustom, obtida.EmailAssuntoLinkCustom);
        Assert.Equal(esperada.MensagemEmailLinkCustom, obtida.MensagemEmailLinkCustom);
        Assert.Equal(esperada.EmailMensagemLinkCustom, obtida.EmailMensagemLinkCustom);
        Assert.Equal(esperada.DiaBuscaDocumento, obtida.DiaBuscaDocumento);
        Assert.Equal(esperada.NaoImprimirBoletosRenegociacao, obtida.NaoImprimirBoletosRenegociacao);
        Assert.Equal(esperada.ImprimirBoletoEmCarne, obtida.ImprimirBoletoEmCarne);
        Assert.Equal(esperada.DanfeNFSeViaLink, obtida.DanfeNFSeViaLink);
        Assert.Equal(esperada.NaoEnviaCopiaOculta, obtida.NaoEnviaCopiaOculta);
        Assert.Equal(esperada.EnviarMensagemCelularPrincipal, obtida.EnviarMensagemCelularPrincipal);
        Assert.Equal(esperada.EnviarMensagemContatosCliente, obtida.EnviarMensagemContatosCliente);
        Assert.Equal(esperada.EnviarListaCustomizadaTelefone, obtida.EnviarListaCustomizadaTelefone);
        Assert.Equal(esperada.TelefoneQueryCustomizada, obtida.TelefoneQueryCustomizada);
        Assert.Equal(esperada.TokenApiWhatsApp, obtida.TokenApiWhatsApp);
        Assert.Equal(esperada.ChaveSecretaApiWhatsApp, obtida.ChaveSecretaApiWhatsApp);
        Assert.Equal(esperada.NumeroApiWhatsApp, obtida.NumeroApiWhatsApp);
        Assert.Equal(esperada.TemplateMensagemBoletoWhatsApp, obtida.TemplateMensagemBoletoWhatsApp);
        Assert.Equal(esperada.TipoAmbienteApiWhatsApp, obtida.TipoAmbienteApiWhatsApp);
        Assert.Equal(esperada.EnviarMensagemWatsApp, obtida.EnviarMensagemWatsApp);
        Assert.Equal(esperada.TemplateMensagemNotaWhatsApp, obtida.TemplateMensagemNotaWhatsApp);
        Assert.Equal(esperada.TelefoneTesteWhatsApp, obtida.TelefoneTesteWhatsApp);
        Assert.Equal(esperada.AcessoTokenApiWhatsApp, obtida.AcessoTokenApiWhatsApp);
        Assert.Equal(esperada.DataExpiracaoToken, obtida.DataExpiracaoToken);
        Assert.Equal(esperada.ExportarXml, obtida.ExportarXml);
        Assert.Equal(esperada.XmlEDanfeComSenha, obtida.XmlEDanfeComSenha);
        Assert.Equal(esperada.EmailTipoEnvio, obtida.EmailTipoEnvio);
        Assert.Equal(esperada.EmailAuth2Comunicacao1, obtida.EmailAuth2Comunicacao1);
        Assert.Equal(esperada.EmailAuth2Comunicacao2, obtida.EmailAuth2Comunicacao2);
        Assert.Equal(esperada.EmailAuth2Comunicacao3, obtida.EmailAuth2Comunicacao3);
        Assert.Equal(esperada.EmailAuth2Json, obtida.EmailAuth2Json);
        Assert.Equal(esperada.EmailAuth2AcessToken, obtida.EmailAuth2AcessToken);
        Assert.Equal(esperada.EmailAuth2ValidadeAcessToken, obtida.EmailAuth2ValidadeAcessToken);
        Assert.Equal(esperada.EnviarWhatsAppServico, obtida.EnviarWhatsAppServico);
    }
}
