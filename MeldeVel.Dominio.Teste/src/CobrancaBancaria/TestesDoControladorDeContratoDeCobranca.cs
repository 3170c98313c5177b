using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Itens;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca;
using TortaRia.Web.API.Models;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria;

/// <summary>
/// The web API's api/ContratoCobranca: the lists that the contract screen searches.
/// </summary>
public class TestesDoControladorDeContratoDeCobranca
{
    [Fact]
    public void Adiantamento_e_encontrado_pelo_codigo_ou_pelo_nome()
    {
        var itens = new List<SboItem>
        {
            new() { Codigo = "ADT01", Nome = "Adiantamento de cliente", GrupoCodigo = "100" },
            new() { Codigo = "SRV01", Nome = "Serviço", GrupoCodigo = "101" }
        };
        var controller = new ContratoCobrancaController(new ServiceCollection()
            .AddSingleton<ITodasListaDeSelecao<SboItem>>(new ItensEmMemoria(itens)).BuildServiceProvider());

        Assert.Equal(["ADT01"], Codigos(controller.ObterAdiantamentoPorPesquisa("ADT01")));
        Assert.Equal(["ADT01"], Codigos(controller.ObterAdiantamentoPorPesquisa("Adiantamento de cliente")));
    }

    private static IEnumerable<string> Codigos(IActionResult resposta)
        => Assert.IsType<TodasMensagensRetorno<List<SboItem>>>(Assert.IsType<OkObjectResult>(resposta).Value).Dados.Select(i => i.Codigo);

    /// <summary>
    /// The items' repository reading the search conditions as it does for the database, on items in memory.
    /// </summary>
    private class ItensEmMemoria(List<SboItem> itens) : TodosOsSboItem(null!, null!, null!), ITodasListaDeSelecao<SboItem>
    {
        public new List<SboItem> ObterPor(string campoDePesquisa, string valorParaPesquisa,
            List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
            => itens.Where(ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista).Compile()).ToList();
    }
}
