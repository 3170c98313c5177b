/*
 * Resolves ITodasAsSituacoesDoBoleto from the shared fixture's service provider, then checks that
 * ObterTodos returns a non-empty result containing every pair from
 * DadosDeSituacaoDoBoletoParaTeste.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

/// <summary>
/// xUnit runs classes in the same named collection one after another, so this class never runs in
/// parallel with them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsSituacoesDoBoleto
{
    private readonly ITodasAsSituacoesDoBoleto _todasAsSituacoesDoBoleto;

    public TesteTodasAsSituacoesDoBoleto(TesteFixture fixture)
    {
        _todasAsSituacoesDoBoleto = fixture.Provider.GetRequiredService<ITodasAsSituacoesDoBoleto>() 
                                    ?? throw new Exception("Serviço ITodasAsSituacoesDoBoleto não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_situacoes_do_boleto()
    {
        // Arrange
        var situacoesEsperadas = DadosDeSituacaoDoBoletoParaTeste.ObterSituacoesDoBoletoEsperadas();

        // Act
        var resultado = _todasAsSituacoesDoBoleto.ObterTodos();

        // Assert
        Assert.NotEmpty(resultado);
        // Assert.Contains uses KeyValuePair equality, so each expected pair needs a result with
        // the same code and text; extra results and order are ignored, and a result with an
        // eleventh situation still passes.
        foreach (var situacaoEsperada in situacoesEsperadas)
        {
            Assert.Contains(situacaoEsperada, resultado);
        }
    }
}
