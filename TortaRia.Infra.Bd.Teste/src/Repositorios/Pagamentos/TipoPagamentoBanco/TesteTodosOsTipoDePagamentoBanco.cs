/*
 * Checks that both listing methods of ITodosOsTipoDePagamentoBanco, resolved from the shared test
 * fixture, return every expected bank payment type. The collection attribute groups the class with
 * the other tests sharing TesteFixture, and xUnit injects that fixture into the constructor.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.TipoPagamentoBanco;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTipoDePagamentoBanco
{
    private readonly ITodosOsTipoDePagamentoBanco _todosOsTipoDePagamentoBanco;

    public TesteTodosOsTipoDePagamentoBanco(TesteFixture fixture)
    {
        _todosOsTipoDePagamentoBanco = fixture.Provider.GetRequiredService<ITodosOsTipoDePagamentoBanco>()
            ?? throw new Exception($"Serviço {nameof(ITodosOsTipoDePagamentoBanco)} não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos_como_chaves_e_valores()
    {
        var tiposEsperados = DadosDeTipoDePagamentoBancoParaTeste.ObterTiposDePagamentoBancoEsperados();
        var resultadoDoMetodoChavesDeValores = _todosOsTipoDePagamentoBanco.ObterTodosChavesDeValores();

        Assert.NotEmpty(resultadoDoMetodoChavesDeValores);

        // Each expected key/value pair must appear somewhere in the result; neither order nor
        // extra entries are checked.
        foreach (var tipoEsperado in tiposEsperados)
            Assert.Contains(resultadoDoMetodoChavesDeValores, t => t.Key == tipoEsperado.Key && t.Value == tipoEsperado.Value);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos()
    {
        var tiposEsperados = DadosDeTipoDePagamentoBancoParaTeste.ObterTiposDePagamentoBancoEsperados();
        var resultadoDoMetodoObterTodos = _todosOsTipoDePagamentoBanco.ObterTodos();

        Assert.NotEmpty(resultadoDoMetodoObterTodos);

        // Same check as above, matching Codigo to the expected key and Descricao to the expected
        // value.
        foreach (var tipoEsperado in tiposEsperados)
            Assert.Contains(resultadoDoMetodoObterTodos, t => t.Codigo == tipoEsperado.Key && t.Descricao == tipoEsperado.Value);
    }
}
