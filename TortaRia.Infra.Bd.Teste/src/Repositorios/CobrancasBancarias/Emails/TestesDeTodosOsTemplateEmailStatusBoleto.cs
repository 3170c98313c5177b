/*
 * xUnit tests for the email-template status repository, run against a real table in the addon
 * database. Each test resets the table, either by clearing it alone or through Preparar, which
 * clears it and then seeds three rows: two for template 1 and one for template 2. The test then
 * calls the repository and checks the result against rows read directly through the test database
 * helper.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Emails;

/// <summary>
/// Tests in the same xUnit collection don't run in parallel, so the clears and inserts on this
/// shared table don't interleave with other classes in that collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsTemplateEmailStatusBoleto
{
    private const string Tabela = "IV_IB_TemplateEmailStatusBoleto";
    private readonly ITodosOsTempleteEmailStatusBoleto _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Passed to every _banco call so that seeding, clearing and checks all use the addon database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsTemplateEmailStatusBoleto(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsTempleteEmailStatusBoleto>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_status_pelo_codigo()
    {
        Preparar();

        // The seed call is given no Codigo, so the expected row is read back from the table to
        // learn its Codigo before querying the repository by it.
        var esperado = _banco.ObterPor<TemplateEmailStatusBoleto>(x => x.TemplateId == 1 && x.StatusDesc == "Em aberto", _bancoDoAddon);
        var obtido = _repositorio.ObterPor(esperado.Codigo);

        ValidarTemplateEmailStatusBoleto(esperado, obtido);
    }

    [Fact]
    public void Deve_obter_status_por_template_e_por_lista_de_templates()
    {
        Preparar();

        var obtidoPorTemplate = _repositorio.ObterTodosPor(1);
        var obtidoPorTemplates = _repositorio.ObterTodosPor([1, 2]);

        // With the seed data, template 1 has two rows ("Em aberto", "Vencido"), and templates 1
        // and 2 together have three.
        Assert.Equal(2, obtidoPorTemplate.Count);
        Assert.Equal(3, obtidoPorTemplates.Count);
    }

    [Fact]
    public void Deve_adicionar_status_do_boleto()
    {
        // Only clears, so the row with TemplateId 9 is the table's sole row and the lookup below
        // finds exactly it.
        Limpar();

        var esperado = DadosDeTemplateEmailStatusBoletoParaTeste.ObterTemplateEmailStatusBoleto(true, 9, "Novo", 9);

        _repositorio.Adicionar([esperado]);
        var obtido = _banco.ObterPor<TemplateEmailStatusBoleto>(x => x.TemplateId == 9, _bancoDoAddon);

        // Codigo is checked only for being positive, since the stored value is assigned on insert
        // rather than taken from the test data.
        Assert.True(obtido.Codigo > 0);
        ValidarTemplateEmailStatusBoletoIgnorandoCodigo(esperado, obtido);
    }

    [Fact]
    public void Deve_remover_status_pelo_template()
    {
        Preparar();

        // Template 2's single "Pago" row must survive, showing that removal is limited to the
        // given template.
        _repositorio.RemoverPor(1);

        var obtidosPorTemplate1 = _banco.ObterTodos<TemplateEmailStatusBoleto>(_bancoDoAddon).Where(x => x.TemplateId == 1).ToList();
        var obtidosPorTemplate2 = _banco.ObterTodos<TemplateEmailStatusBoleto>(_bancoDoAddon).Where(x => x.TemplateId == 2).ToList();

        Assert.Empty(obtidosPorTemplate1);
        Assert.Single(obtidosPorTemplate2);
    }

    private static void ValidarTemplateEmailStatusBoleto(TemplateEmailStatusBoleto esperado, TemplateEmailStatusBoleto doBanco)
    {
        Assert.Equal(esperado.Codigo, doBanco.Codigo);
        ValidarTemplateEmailStatusBoletoIgnorandoCodigo(esperado, doBanco);
    }

    private static void ValidarTemplateEmailStatusBoletoIgnorandoCodigo(TemplateEmailStatusBoleto esperado, TemplateEmailStatusBoleto doBanco)
    {
        Assert.Equal(esperado.Selecionado, doBanco.Selecionado);
        Assert.Equal(esperado.StatusId, doBanco.StatusId);
        Assert.Equal(esperado.StatusDesc, doBanco.StatusDesc);
        Assert.Equal(esperado.TemplateId, doBanco.TemplateId);
    }

    private void Preparar()
    {
        // Clearing first makes every test start from exactly these three rows, whatever earlier
        // tests left behind.
        Limpar();

        _banco.Inserir(Tabela, [
            DadosDeTemplateEmailStatusBoletoParaTeste.ObterTemplateEmailStatusBoletoParaInsercao(true, 1, "Em aberto", 1),
            DadosDeTemplateEmailStatusBoletoParaTeste.ObterTemplateEmailStatusBoletoParaInsercao(true, 2, "Vencido", 1),
            DadosDeTemplateEmailStatusBoletoParaTeste.ObterTemplateEmailStatusBoletoParaInsercao(false, 3, "Pago", 2),
            ], _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
