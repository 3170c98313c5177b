/*
 * Serves authorized searches over partner bank accounts through
 * ITodasListaDeSelecao<ContaBancariaDoParceiro>, which is resolved from the service provider
 * inside each action. Every endpoint builds four Or Contem conditions from one search text with
 * ObterCondicaoSelecao and passes them to ObterPor with empty strings as its first two arguments.
 * The filter endpoint also adds exact matches on bank code and partner code. Results are wrapped
 * in TodasMensagensRetorno, and any exception is answered with 409 and its message.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using TortaRia.Web.API.ViewModels.ContasBancariasParceiros;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.ContasBancariaParceiro;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ContasBancariaParceiroController : Controller
{
    /// <summary>
    /// Holds only the provider, so each action has to resolve its own list service and a missing
    /// registration fails inside that action's try block.
    /// </summary>
    private readonly IServiceProvider _service;

    public ContasBancariaParceiroController(IServiceProvider service)
    {
        _service = service;
    }

    /// <summary>
    /// This route and obterContasBancariaParceiroPorPesquisa run the same text search and return
    /// the same shape; they differ only in HTTP verb and path.
    /// </summary>
    [Route("obterPorPesquisa")]
    [HttpGet]
    public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            var todosOsContasBancariaParceiros = _service.GetRequiredService<ITodasListaDeSelecao<ContaBancariaDoParceiro>>();
            var condicao = ObterCondicaoSelecao(dadosPesquisa);
            var contasBancariaParceirosDominio = todosOsContasBancariaParceiros.ObterPor(string.Empty,string.Empty, condicao);
            return Ok(new TodasMensagensRetorno<List<ContaBancariaDoParceiro>>(contasBancariaParceirosDominio));
        }
        catch (Exception e)
        {
            // Any exception, whether from resolution or the query, is turned into 409 with just
            // its message.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    [Route("obterContasBancariaParceiroPorPesquisa")]
    [HttpPost]
    public IActionResult ObterContasBancariaParceiroPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            var contasBancariaParceiro = _service.GetRequiredService<ITodasListaDeSelecao<ContaBancariaDoParceiro>>();
            var condicao = ObterCondicaoSelecao(dadosPesquisa);
            // Same condition list and arguments as ObterPorPesquisa, so for a given text both
            // routes return the same accounts.
            var contasBancariaParceiroDominio = contasBancariaParceiro.ObterPor(string.Empty,string.Empty, condicao);
            return Ok(new TodasMensagensRetorno<List<ContaBancariaDoParceiro>>(contasBancariaParceiroDominio));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    [Route("obterContasBancariaParceiroPorPesquisaFiltro")]
    [HttpPost]
    public IActionResult ObterContasBancariaParceiroPorPesquisaFiltro([FromBody] ContaBancariaParceiroFiltroDto filtros)
    {
        try
        {
            var todasContaBancariaDoParceiro = _service.GetRequiredService<ITodasListaDeSelecao<ContaBancariaDoParceiro>>();
            // The free text in ValorPesquisar feeds the four Or conditions; Banco and
            // CodigoParceiro are then appended as exact matches.
            var condicao = ObterCondicaoSelecao(filtros.ValorPesquisar);
            // The two compared values pass through this domain object, so the values used are
            // whatever CodigoDoBanco and CodigoDoParceiro return after being set from the filter.
            var parceiroContaBancariaParceiroDominio = new ContaBancariaDoParceiro
            {
                CodigoDoBanco = filtros.Banco,
                CodigoDoParceiro = filtros.CodigoParceiro
            };
            // Both equality conditions are always added, even when Banco or CodigoParceiro is
            // empty, and neither sets CriterioConsulta.
            condicao.Add(new CondicaoListaDeSelecao
            {
                Operacao = CondicaoOperacaoEnum.Igual, Propriedade = nameof(ContaBancariaDoParceiro.CodigoDoBanco),
                ValorDaPropriedade = parceiroContaBancariaParceiroDominio.CodigoDoBanco
            });
            condicao.Add(new CondicaoListaDeSelecao
            {
                Operacao = CondicaoOperacaoEnum.Igual, Propriedade = nameof(ContaBancariaDoParceiro.CodigoDoParceiro),
                ValorDaPropriedade = parceiroContaBancariaParceiroDominio.CodigoDoParceiro
            });
            var contasBancariaParceiroDominio = todasContaBancariaDoParceiro.ObterPor(string.Empty,string.Empty, condicao);
            return Ok(new TodasMensagensRetorno<List<ContaBancariaDoParceiro>>(contasBancariaParceiroDominio));
        }
        catch (Exception e)
        {
            // A failure here, including reading a missing filter body, produces 409 with the
            // exception message.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Returns a new list on each call, although it reads no instance state, so the filter endpoint
    /// can append to it safely. For the text "0001" it tests whether CodigoDoBanco,
    /// NumeroDaAgencia, NumeroDaConta or NomeDaConta contains "0001".
    /// </summary>
    private List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
    {
        var condicao = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = nameof(ContaBancariaDoParceiro.CodigoDoBanco), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDoParceiro.NumeroDaAgencia),
                Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDoParceiro.NumeroDaConta), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaBancariaDoParceiro.NomeDaConta), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            }
        };
        return condicao;
    }
}
