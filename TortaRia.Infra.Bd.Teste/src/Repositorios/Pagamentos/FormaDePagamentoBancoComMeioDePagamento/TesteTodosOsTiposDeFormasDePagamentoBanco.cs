/*
 * Checks that the bank payment form type repository returns the expected code and description
 * pairs, both as key-value pairs and as TipoDeFormaDePagamentoBanco objects, and that looking up
 * code 1 yields its matching description. The repository comes from the shared test fixture's
 * service provider. The expected values come from DadosDeTipoDeFormaDePagamentoBancoParaTeste,
 * except in the lookup test, which hardcodes them.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;

/// <summary>
/// Joins the xUnit collection whose fixture supplies TesteFixture, so these tests share its
/// provider and do not run in parallel with other tests in that collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTiposDeFormasDePagamentoBanco
{
    private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;

    public TesteTodosOsTiposDeFormasDePagamentoBanco(TesteFixture fixture)
    {
        _todosOsTiposDeFormasDePagamentoBanco = fixture.Provider.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>()
            ?? throw new Exception("Serviço ITodosOsTiposDeFormasDePagamentoBanco não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos_como_chaves_e_valores()
    {
        // Arrange.
        List<KeyValuePair<int, string>> tiposEsperados = DadosDeTipoDeFormaDePagamentoBancoParaTeste.ObterTiposDeFormaDePagamentoBancoEsperados();

        // Act.
        List<KeyValuePair<int, string>> todosOsTipos = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();

        // Assert.
        Assert.NotEmpty(todosOsTipos);
        // This checks containment, not equality, so extra types or a different order in the result
        // still pass, but each expected code must appear with exactly its description.
        foreach (KeyValuePair<int, string> tipoEsperado in tiposEsperados)
        {
            Assert.Contains(todosOsTipos, tipo => tipo.Key == tipoEsperado.Key && tipo.Value == tipoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos()
    {
        // Arrange.
        List<KeyValuePair<int, string>> tiposEsperados = DadosDeTipoDeFormaDePagamentoBancoParaTeste.ObterTiposDeFormaDePagamentoBancoEsperados();

        // Act.
        IEnumerable<TipoDeFormaDePagamentoBanco> todosOsTipos = _todosOsTiposDeFormasDePagamentoBanco.Todos();

        // Assert.
        Assert.NotEmpty(todosOsTipos);
        foreach (KeyValuePair<int, string> tipoEsperado in tiposEsperados)
        {
            Assert.Contains(todosOsTipos, tipo => tipo.Codigo == tipoEsperado.Key && tipo.Descricao == tipoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_um_tipo_pelo_codigo()
    {
        // Act.
        TipoDeFormaDePagamentoBanco tipo = _todosOsTiposDeFormasDePagamentoBanco.ObterPor(1);

        // Assert.
        Assert.NotNull(tipo);
        Assert.Equal(1, tipo.Codigo);
        Assert.Equal("Crédito em Conta Corrente /Salário", tipo.Descricao);
    }
}
