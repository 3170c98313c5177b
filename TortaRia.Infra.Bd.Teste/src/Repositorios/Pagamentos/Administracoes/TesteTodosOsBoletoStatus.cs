/*
 * Checks that ITodosOsBoletoStatus, resolved from the shared fixture, returns the expected set of
 * boleto statuses from DadosDeBoletoStatusParaTeste. It checks this twice, once as status objects
 * and once as strings.
 */
using System;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsBoletoStatus
{
    private readonly ITodosOsBoletoStatus _todosOsBoletoStatus;

    public TesteTodosOsBoletoStatus(TesteFixture fixture)
    {
        _todosOsBoletoStatus = fixture.Provider.GetRequiredService<ITodosOsBoletoStatus>()
                                ?? throw new Exception("Serviço ITodosOsBoletoStatus não encontrados");
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_todos_os_boleto_status()
    {
        var statusEsperados = DadosDeBoletoStatusParaTeste.ObterBoletoStatusEsperados();

        var statusObtidos = _todosOsBoletoStatus.ObterTodos();
        
        // The count check together with the Contains loop confirms the expected items are
        // returned. Order is not checked.
        Assert.Equal(statusEsperados.Count, statusObtidos.Count);
        foreach (var statusEsperado in statusEsperados)
        {
            // Contains compares items using the status type's default equality.
            Assert.Contains(statusEsperado, statusObtidos);
        }
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_todos_os_boleto_status_como_string()
    {
        var statusEsperados = DadosDeBoletoStatusParaTeste.ObterBoletoStatusStringEsperados();

        // The string form is checked separately against its own expected list.
        var statusObtidos = _todosOsBoletoStatus.ObterTodosString();
        
        Assert.Equal(statusEsperados.Count, statusObtidos.Count);
        foreach (var statusEsperado in statusEsperados)
        {
            Assert.Contains(statusEsperado, statusObtidos);
        }
    }
}
