/*
 * Checks that the DDA status table holds every expected status: each code and description pair
 * from DadosDeStatusDaDdaParaTeste must appear among the rows ObterTodos returns. Extra rows are
 * allowed, and no table is cleared, so the test depends on rows already present.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.DDAs;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.DDAs;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosStatusDaDda
{
    private readonly ITodosStatusDda _todosStatusDda;

    public TesteTodosStatusDaDda(TesteFixture fixture)
    {
        _todosStatusDda = fixture.Provider.GetRequiredService<ITodosStatusDda>() ?? throw new Exception("Serviço ITodosStatusDda não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_status_da_dda()
    {
        var statusEsperados = DadosDeStatusDaDdaParaTeste.ObterStatusDaDdaEsperados();

        var statusDoBanco = _todosStatusDda.ObterTodos();

        Assert.NotEmpty(statusDoBanco);
        
        foreach (var statusEsperado in statusEsperados)
        {
            // Code and description must match on the same row. A code present under a different
            // description fails.
            Assert.Contains(statusDoBanco, s =>
                s.Codigo == statusEsperado.Key &&
                s.Descricao == statusEsperado.Value);
        }
    }
}
