/*
 * Searches a company's bank accounts by free text and returns the matches. Each of the three POST
 * actions builds a condition list with ObterCondicaoSelecao and gets the list-of-selection service
 * for ContaBancariaDaEmpresa from the request's service provider. It then calls ObterPor with two
 * empty strings and those conditions, and wraps the result in TodasMensagensRetorno. The
 * bank-filtered action first checks the bank code, then adds an equality condition to the same
 * list.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using TortaRia.Web.API.ViewModels.ContaBancariaDaEmpresa;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.ContasBancariaEmpresas;
/// <summary>
/// Every action needs an authenticated caller; failures come back as 409 Conflict carrying only the
/// exception message.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ContasBancariaEmpresaController : Controller
{
    /// <summary>
    /// Holds the provider so each action gets its services itself; a service that is not registered
    /// then fails inside the action's try block rather than when the controller is built.
    /// </summary>
    private readonly IServiceProvider _service;

    /// <summary>
    /// Only stores the provider; no service is obtained here.
    /// </summary>
    public ContasBancariaEmpresaController(IServiceProvider service)
    {
        _service = service;
    }

    /// <summary>
    /// obterPorPesquisa and obterContasBancariaEmpresaPorPesquisa run the same query; both routes
    /// exist so either path keeps working.
    /// </summary>
    [Route("obterPorPesquisa")]
    [HttpPost]
    public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            // GetRequiredService throws when the service is not registered, and the catch below
            // returns that as a 409.
            var todosOsContasBancariaEmpresa = _service.GetRequiredService<ITodasListaDeSelecao<ContaBancariaDaEmpresa>>();
            var condicao = ObterCondicaoSelecao(dadosPesquisa);
            // Each action here passes empty strings as the first two arguments; only the condition
            // list varies between actions.
            var contasBancariaEmpresaDominio = todosOsContasBancariaEmpresa.ObterPor(string.Empty, string.Empty, condicao);
            return Ok(new TodasMensagensRetorno<List<ContaBancariaDaEmpresa>>(contasBancariaEmpresaDominio));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    [Route("obterContasBancariaEmpresaPorPesquisa")]
    [HttpPost]
    public IActionResult ObterContasBancariaEmpresaPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            var contasBancariaEmpresa = _service.GetRequiredService<ITodasListaDeSelecao<ContaBancariaDaEmpresa>>();
            var condicao = ObterCondicaoSelecao(dadosPesquisa);
            var contasBancariaEmpresaDominio = contasBancariaEmpresa.ObterPor(string.Empty, string.Empty, condicao);
            return Ok(new TodasMensagensRetorno<List<ContaBancariaDaEmpresa>>(contasBancariaEmpresaDominio));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    /// <summary>
    /// Takes a DTO instead of a raw string because it needs both the search text (DadosPesquisa)
    /// and the bank code (CodigoDoBanco).
    /// </summary>
    [Route("obterContasBancariaEmpresaPorPesquisaEBanco")]
    [HttpPost]
    public IActionResult ObterContasBancariaEmpresaPorPesquisaEBanco([FromBody] ContaBancariaDaEmpresaDto contaBancariaDaEmpresaDto)
    {
        try
        {
            // A null, empty or "0" bank code is refused before any query runs, so the caller gets
            // 409 with this message instead of an unfiltered search.
            if (string.IsNullOrEmpty(contaBancariaDaEmpresaDto.CodigoDoBanco) || contaBancariaDaEmpresaDto.CodigoDoBanco == "0")
                throw new Exception("Por favor informe o código do banco");
            
            var contasBancariaEmpresa = _service.GetRequiredService<ITodasListaDeSelecao<ContaBancariaDaEmpresa>>();
            // ObterCondicaoSelecao builds a new list on every call, so the Add below changes only
            // this request's list.
            var condicao = ObterCondicaoSelecao(contaBancariaDaEmpresaDto.DadosPesquisa);
            // The bank equality is appended after the six text conditions, narrowing the free-text
            // match to one bank.
            condicao.Add(new CondicaoListaDeSelecao
            {
                Propriedade = nameof(ContaBancariaDaEmpresa.CodigoDoBanco), Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = contaBancariaDaEmpresaDto.CodigoDoBanco
            });
            // The list now holds seven conditions: the six Or-marked Contem conditions and one
            // Igual condition. The Igual condition leaves CriterioConsulta at its default value.
            var contasBancariaEmpresaDominio = contasBancariaEmpresa.ObterPor(string.Empty, string.Empty, condicao);
            // Uses the same wrapper type as the other two actions, so a client reads all three
            // responses the same way.
            return Ok(new TodasMensagensRetorno<List<ContaBancariaDaEmpresa>>(contasBancariaEmpresaDominio));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Six CampoLike conditions share the search text, so one term can match bank code, branch,
    /// account number, name, ledger account or country code; a fresh list is returned on each call.
    /// </summary>
    private List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
    {
        // Every entry gets the same dadosPesquisa value. For the text "0123", the list holds six
        // entries, each with ValorDaPropriedade "0123", Operacao Contem and CriterioConsulta Or.
        var condicao = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                // nameof ties Propriedade to the property's name at compile time, so renaming a
                // property updates the condition string with it.
                Propriedade = nameof(ContaBancariaDaEmpresa.CodigoDoBanco), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDaEmpresa.NumeroDaAgencia),
                Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDaEmpresa.NumeroDaConta), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDaEmpresa.NomeDaConta), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDaEmpresa.ContaContabil), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDaEmpresa.CodigoDoPais), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            
        };
        // The caller receives the list and may add to it, as the bank-filtered action does.
        return condicao;
    }
}
