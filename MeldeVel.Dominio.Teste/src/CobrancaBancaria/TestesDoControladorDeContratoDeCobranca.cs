/*
 * Tests two web API search endpoints against lists kept in memory instead of the database. Each
 * test registers a repository subclass under ITodasListaDeSelecao<T> in a ServiceCollection and
 * hands the built provider to the controller. The test then unwraps the controller's IActionResult
 * down to the items it found. The in-memory subclasses reuse the base repository's ObterExpressao,
 * compile the expression and apply it to a List, so the real search conditions are what decide the
 * match.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Itens;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca;
using TortaRia.Web.API.Controllers.CobrancasBancaria.InstrucoesProtestoCliente;
using TortaRia.Web.API.Models;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria;

/// <summary>
/// The web API's api/ContratoCobranca: the lists that the contract screen searches; and
/// api/InstrucoesProtestoCliente's search of the protest instructions.
/// </summary>
public class TestesDoControladorDeContratoDeCobranca
{
    /// <summary>
    /// The same item must be found both by its code and by its full name. SRV01 is there so that a
    /// search that let every row through would return two codes and fail the single-element
    /// assertion.
    /// </summary>
    [Fact]
    public void Adiantamento_e_encontrado_pelo_codigo_ou_pelo_nome()
    {
        var itens = new List<SboItem>
        {
            new() { Codigo = "ADT01", Nome = "Adiantamento de cliente", GrupoCodigo = "100" },
            new() { Codigo = "SRV01", Nome = "Serviço", GrupoCodigo = "101" }
        };
        // The in-memory list is the only service registered, so any lookup the controller makes
        // for ITodasListaDeSelecao<SboItem> reads the two items above.
        var controller = new ContratoCobrancaController(new ServiceCollection()
            .AddSingleton<ITodasListaDeSelecao<SboItem>>(new ItensEmMemoria(itens)).BuildServiceProvider());

        // Searches by code first and then by name. Each search must yield exactly ["ADT01"].
        Assert.Equal(["ADT01"], Codigos(controller.ObterAdiantamentoPorPesquisa("ADT01")));
        Assert.Equal(["ADT01"], Codigos(controller.ObterAdiantamentoPorPesquisa("Adiantamento de cliente")));
    }

    [Fact]
    public void Instrucao_de_protesto_e_encontrada_pela_descricao()
    {
        // The second description contains the search text only with a prefix and in lower case.
        // The final assertion requires it to be left out.
        var instrucoes = new List<InstrucaoDeProtesto>
        {
            new() { Codigo = 1, Descricao = "Protestar", Dias = 5 },
            new() { Codigo = 2, Descricao = "Não protestar", Dias = 3 }
        };
        var empresas = new Mock<IServicoDeEmpresaLocal>();
        // ObterPor answers an empty list for any string argument, so no local company is ever
        // found.
        empresas.Setup(x => x.ObterPor(It.IsAny<string>())).Returns(new List<EmpresaLocal>());
        // The controller's provider carries the in-memory instructions, a default mock of the
        // logged-in local company and the local-company service set up above.
        var controller = new InstrucoesProtestoClienteController(new ServiceCollection()
            .AddSingleton<ITodasListaDeSelecao<InstrucaoDeProtesto>>(new InstrucoesEmMemoria(instrucoes))
            .AddSingleton(new Mock<IEmpresaLocalLogada>().Object).AddSingleton(empresas.Object).BuildServiceProvider());

        // Assert.IsType fails the test unless the result is a 200 OkObjectResult, and it returns
        // the typed result so that Value can be read.
        var valor = Assert.IsType<OkObjectResult>(controller.ObterPorPesquisa("Protestar")).Value!;
        // The payload's type is not named here, so its InstrucoesDeProtesto property is read by
        // reflection. The cast throws if the property holds anything other than a
        // List<InstrucaoDeProtesto>.
        var encontradas = (List<InstrucaoDeProtesto>)valor.GetType().GetProperty("InstrucoesDeProtesto")!.GetValue(valor)!;

        Assert.Equal([1], encontradas.Select(i => i.Codigo));
    }

    /// <summary>
    /// Unwraps the item search's response: Ok, then a
    /// TodasMensagensRetorno&lt;List&lt;SboItem&gt;&gt; whose Dados list is reduced to codes. Any
    /// other shape fails inside Assert.IsType.
    /// </summary>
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

    /// <summary>
    /// The protest instructions' repository reading the search conditions as it does for the database, in memory.
    /// </summary>
    private class InstrucoesEmMemoria(List<InstrucaoDeProtesto> instrucoes) : TodasAsInstrucaoDeProtesto(null!, null!, null!), ITodasListaDeSelecao<InstrucaoDeProtesto>
    {
        /// <summary>
        /// Same mapping as in ItensEmMemoria. Calls made through the interface land here, and the
        /// compiled condition filters the instruction list.
        /// </summary>
        public new List<InstrucaoDeProtesto> ObterPor(string campoDePesquisa, string valorParaPesquisa,
            List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
            => instrucoes.Where(ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista).Compile()).ToList();
    }
}
