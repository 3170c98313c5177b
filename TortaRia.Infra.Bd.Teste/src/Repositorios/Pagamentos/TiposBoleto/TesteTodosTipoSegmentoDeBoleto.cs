/*
 * Verifies the boleto segment repository against the shared test database: all expected segments
 * must come back as key-value pairs and as typed objects, and code 1 must load as its segment.
 * Expected values come from the segment test data list, and the repository comes from the
 * fixture's provider.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.TiposBoleto;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosTipoSegmentoDeBoleto
{
    private readonly ITodosTipoSegmentoDeBoleto _todosTipoSegmentoDeBoleto;

    public TesteTodosTipoSegmentoDeBoleto(TesteFixture fixture)
    {
        // GetRequiredService throws when the interface is not registered, so a missing
        // registration fails the test as the class is built.
        _todosTipoSegmentoDeBoleto =
            fixture.Provider.GetRequiredService<ITodosTipoSegmentoDeBoleto>()
            ?? throw new Exception("Serviço ITodosTipoSegmentoDeBoleto não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_segmentos_como_chaves_e_valores()
    {
        var segmentosEsperados = DadosDeTipoSegmentoDoBoletoParaTeste.ObterTipoSegmentoDoBoletoEsperados();

        var chaveValorRetornado = _todosTipoSegmentoDeBoleto.ObterTodos();

        Assert.NotEmpty(chaveValorRetornado);
        // Only presence is checked, so stored segments beyond the expected nine, or in another
        // order, still pass.
        foreach (var segmentoEsperado in segmentosEsperados)
        {
            Assert.Contains(chaveValorRetornado,
                s => s.Key == segmentoEsperado.Key && s.Value == segmentoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_segmentos()
    {
        var segmentosEsperados = DadosDeTipoSegmentoDoBoletoParaTeste.ObterTipoSegmentoDoBoletoEsperados();

        var segmentosRetornados = _todosTipoSegmentoDeBoleto.Todos();

        Assert.NotEmpty(segmentosRetornados);

        foreach (var segmentoEsperado in segmentosEsperados)
        {
            Assert.Contains(segmentosRetornados, s => 
            s.Codigo == segmentoEsperado.Key && s.Descricao == segmentoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_um_segmento_pelo_codigo()
    {
        // Code 1 maps to "Prefeituras" in the expected data, which the assertions below repeat.
        TipoSegmentoDoBoleto segmento = _todosTipoSegmentoDeBoleto.ObterPeloCodigo(1);

        Assert.NotNull(segmento);
        Assert.Equal(1, segmento.Codigo);
        Assert.Equal("Prefeituras", segmento.Descricao);
    }
}
