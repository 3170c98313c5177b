/*
 * Checks that the multiple-occurrence type repository returns key/value pairs that include every
 * pair in the expected set built by the test data helper. The test inserts nothing, so it passes
 * only if those rows already exist in the shared database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTiposDeMultiplasOcorrencias
{
    private readonly ITodosOsTiposMultiplasOcorrencias _todosOsTiposMultiplasOcorrencias;

    public TesteTodosOsTiposDeMultiplasOcorrencias(TesteFixture fixture)
    {
        _todosOsTiposMultiplasOcorrencias = fixture.Provider.GetRequiredService<ITodosOsTiposMultiplasOcorrencias>()
            ?? throw new Exception("Serviço ITodosOsTiposMultiplasOcorrencias não encontrados");        
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos_de_multiplas_ocorrencias()
    {
        var multiplasOcorrenciasEsperadas = DadosDeMultiplaOcorrenciaParaTeste.ObterMultiplasOcorrenciasEsperadas();
        var multiplasOcorrenciasDoBanco = _todosOsTiposMultiplasOcorrencias.ObterTodos();
        
        Assert.NotEmpty(multiplasOcorrenciasDoBanco);

        // Each expected pair must appear with the same key and value. Extra pairs returned by the
        // repository do not fail the test.
        foreach (var tipoEsperado in multiplasOcorrenciasEsperadas)
        {
            Assert.Contains(multiplasOcorrenciasDoBanco, 
                t => t.Key == tipoEsperado.Key && t.Value == tipoEsperado.Value);
        }
    }
}
