/*
 * Runs the parameter-boleto repository against a real test database and checks its results with
 * and without the per-user payment-method setting. Each test first resets the
 * IV_IB_ParameterBillOfExchange table, either by clearing it and loading the shared seed rows
 * (Preparar) or by only clearing it (Limpar). It then builds a repository through CriarRepositorio
 * with a mocked general configuration that turns user filtering on or off. Reads and writes go
 * through the repository, while checks read the table back through the test database helper.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using System.Linq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ParametrosCobranca;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, which matters because they all clear
/// and reseed the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsParametroCobrancaBoleto
{
    private const string Tabela = "IV_IB_ParameterBillOfExchange";
    /// <summary>
    /// The seed data has rows for this company from more than one computer and user, so it can tell
    /// the user-filtered query apart from the company-only one.
    /// </summary>
    private const int EmpresaIdDoPrimeiroParametro = 1;
    /// <summary>
    /// The seed data has no rows at all for this company, so existence is false whether or not user
    /// filtering is on.
    /// </summary>
    private const int EmpresaIdSemParametro = 4;
    private const string UsuarioManager = "manager";

    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IBancoDeDadosAddon _bancoDoAddon;
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly ITipoDeAmbiente _tipoDeAmbiente;
    private readonly IUsuarioConectado _usuarioConectado;
    /// <summary>
    /// Every field is resolved from the shared fixture provider and handed straight to
    /// CriarRepositorio, so each test's repository shares the fixture's transaction control and
    /// database.
    /// </summary>
    private readonly MapeamentoCache _mapeamentoCache;

    public TestesDeTodosOsParametroCobrancaBoleto(TesteFixture fixture)
    {
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>();
        _controleDeTransacao = fixture.Provider.GetRequiredService<IControleDeTransacao>();
        _tipoDeAmbiente = fixture.Provider.GetRequiredService<ITipoDeAmbiente>();
        _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
    }

    [Fact]
    public void Deve_verificar_existencia_por_empresa_e_usuario_quando_configurado()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);

        Assert.True(repositorio.ExisteParaEmpresa(EmpresaIdDoPrimeiroParametro));
    }

    [Fact]
    public void Deve_verificar_inexistencia_por_empresa_e_usuario_quando_configurado()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);

        // Company 3 does have seed rows, as the company-only test shows, but none of them survive
        // the user filter. ExisteParaEmpresa takes no user argument, so the filter is applied
        // inside the repository.
        Assert.False(repositorio.ExisteParaEmpresa(3));
    }

    [Fact]
    public void Deve_verificar_existencia_somente_por_empresa_quando_nao_configurado_por_usuario()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: false);

        Assert.True(repositorio.ExisteParaEmpresa(3));
    }

    [Fact]
    public void Deve_verificar_inexistencia_somente_por_empresa_quando_nao_configurado_por_usuario()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: false);

        Assert.False(repositorio.ExisteParaEmpresa(EmpresaIdSemParametro));
    }

    [Fact]
    public void Deve_obter_parametro_mais_recente_por_empresa_e_usuario_quando_configurado()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);

        var resultado = repositorio.ObterPor(EmpresaIdDoPrimeiroParametro, UsuarioManager);

        // With user filtering on, only rows for the user passed in are considered, so the latest
        // one for that user comes back, which is the PC-01 row.
        ValidarParametroBoleto(ParametroEsperadoDoPrimeiroComputador(), resultado);
    }

    [Fact]
    public void Deve_obter_parametro_mais_recente_somente_por_empresa_quando_nao_configurado_por_usuario()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: false);

        var resultado = repositorio.ObterPor(EmpresaIdDoPrimeiroParametro, UsuarioManager);

        // With user filtering off, the user argument is ignored and the PC-02 row, owned by a
        // different user and carrying a later Data, wins over PC-01.
        ValidarParametroBoleto(ParametroEsperadoDoSegundoComputador(), resultado);
    }

    [Fact]
    public void Deve_obter_parametros_pelas_empresas_e_usuario_quando_configurado()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);

        var resultado = repositorio.ObterPor([EmpresaIdDoPrimeiroParametro, 3], UsuarioManager);

        // Companies 1 and 3 give a single row once the user filter is applied, because company 3
        // has none for this user.
        Assert.Equal(1, resultado.Count);
        Assert.All(resultado, x => Assert.Equal(UsuarioManager, x.UsuarioNome));
    }

    [Fact]
    public void Deve_obter_parametros_somente_pelas_empresas_quando_nao_configurado_por_usuario()
    {
        Preparar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: false);

        var resultado = repositorio.ObterPor([EmpresaIdDoPrimeiroParametro, 3], UsuarioManager);

        // The same two companies give three rows when only the company is filtered, which shows
        // that the user argument is dropped in this mode.
        Assert.Equal(3, resultado.Count);
    }

    [Fact]
    public void Deve_incluir_parametro_boleto()
    {
        // Only clearing is needed here. The empty table guarantees that the company 5 row read
        // back afterwards is the one just inserted.
        Limpar();

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);

        var parametroParaInserir = new ParametroCobrancaBoleto
        {
            Computador = "PC-NOVO",
            EmpresaId = 5,
            FormaDePagamento = "BOLETO-NOVO",
            UsuarioNome = UsuarioManager
        };

        repositorio.Incluir(parametroParaInserir);

        // The row is read through the test helper instead of the repository, so the check does not
        // depend on the repository's own query code.
        var inserido = _banco.ObterPor<ParametroCobrancaBoleto>(
            x => x.EmpresaId == 5 && x.UsuarioNome == UsuarioManager, _bancoDoAddon.BancoDeDados);

        Assert.Equal("BOLETO-NOVO", inserido.FormaDePagamento);
    }

    [Fact]
    public void Deve_atualizar_parametro_boleto()
    {
        Limpar();

        _banco.Inserir(Tabela,
            DadosDeParametroCobrancaBoletoParaTeste.ObterParametroBoleto("PC-NOVO", 5, "BOLETO-001", null, UsuarioManager),
            _bancoDoAddon.BancoDeDados);
           
        // The row is read back so that it carries the Id the database assigned, which Atualizar
        // and the later lookup by Id need.
        var parametroInserido = _banco.ObterPor<ParametroCobrancaBoleto>(
            x => x.EmpresaId == 5 && x.UsuarioNome == UsuarioManager, _bancoDoAddon.BancoDeDados);

        parametroInserido.FormaDePagamento = "BOLETO-ATUALIZADO";

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);

        repositorio.Atualizar(parametroInserido);

        var atualizado = _banco.ObterPor<ParametroCobrancaBoleto>(
            x => x.Id == parametroInserido.Id, _bancoDoAddon.BancoDeDados);

        Assert.Equal("BOLETO-ATUALIZADO", atualizado.FormaDePagamento);
    }

    [Fact]
    public void Deve_remover_parametro_boleto()
    {
        Limpar();

        _banco.Inserir(Tabela,
            DadosDeParametroCobrancaBoletoParaTeste.ObterParametroBoleto("PC-NOVO", 5, "BOLETO-001", null, UsuarioManager),
            _bancoDoAddon.BancoDeDados);

        var parametroInserido = _banco.ObterPor<ParametroCobrancaBoleto>(
            x => x.EmpresaId == 5 && x.UsuarioNome == UsuarioManager, _bancoDoAddon.BancoDeDados);

        var repositorio = CriarRepositorio(atualizarPorUsuario: true);
        repositorio.Remover(parametroInserido);

        var removido = _banco.ObterPor<ParametroCobrancaBoleto>(
            x => x.Id == parametroInserido.Id, _bancoDoAddon.BancoDeDados);

        // The helper's ObterPor returns null when no row matches, so a null here means the delete
        // reached the table.
        Assert.Null(removido);
    }

    private static ParametroCobrancaBoleto ParametroEsperadoDoPrimeiroComputador()
    {
        return new ParametroCobrancaBoleto
        {
            Computador = "PC-01",
            EmpresaId = 1,
            FormaDePagamento = "BOLETO-001",
            Data = new DateTime(2026, 8, 10),
            UsuarioNome = UsuarioManager
        };
    }

    private static ParametroCobrancaBoleto ParametroEsperadoDoSegundoComputador()
    {
        return new ParametroCobrancaBoleto
        {
            Computador = "PC-02",
            EmpresaId = 1,
            FormaDePagamento = "BOLETO-237",
            Data = new DateTime(2026, 8, 11),
            UsuarioNome = "outro.usuario"
        };
    }

    /// <summary>
    /// Only these five fields are compared. Id is left out because the expected objects are built
    /// without one.
    /// </summary>
    private void ValidarParametroBoleto(ParametroCobrancaBoleto objetoEsperado, ParametroCobrancaBoleto objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Computador, objetoDoBanco.Computador);
        Assert.Equal(objetoEsperado.EmpresaId, objetoDoBanco.EmpresaId);
        Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
        Assert.Equal(objetoEsperado.Data, objetoDoBanco.Data);
        Assert.Equal(objetoEsperado.UsuarioNome, objetoDoBanco.UsuarioNome);
    }

    private TodosOsParametroCobrancaBoleto CriarRepositorio(bool atualizarPorUsuario)
    {
        // The mocked Obter always returns a fresh ConfiguracaoGeral whose only set flag is
        // AtualizaMeioDePagamentoPorUsuario, which is what switches the repository between the
        // company-and-user query and the company-only query.
        var configuracaoMock = new Mock<ITodasConfiguracoesGerais>();
        configuracaoMock
            .Setup(x => x.Obter())
            .Returns(new ConfiguracaoGeral { AtualizaMeioDePagamentoPorUsuario = atualizarPorUsuario });
        // The repository is built by hand and not taken from the provider, so each test can inject
        // its own configuration mock while the other dependencies stay the fixture's.
        return new TodosOsParametroCobrancaBoleto(
            _controleDeTransacao,
            _bancoDoAddon,
            _tipoDeAmbiente,
            configuracaoMock.Object,
            _usuarioConectado,
            _mapeamentoCache);
    }

    private void Preparar()
    {
        // Clearing before inserting keeps reruns and earlier tests from leaving extra rows that
        // would change the counts and the latest-row picks.
        Limpar();
        _banco.Inserir(Tabela, DadosDeParametroCobrancaBoletoParaTeste.ObterParametrosBoletoParaTeste(), _bancoDoAddon.BancoDeDados);
    }

    private void Limpar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon.BancoDeDados);
    }
}
