/*
 * Exposes an authenticated POST endpoint that finds transaction codes by an exact search term.
 * ObterPorPesquisa resolves the ITodasListaDeSelecao<CodigoTransacao> query service from the
 * request's service provider. It asks ObterCondicaoSelecao for two OR-joined equality conditions
 * and wraps the resulting list in TodasMensagensRetorno for a 200 response. Any failure becomes a
 * 409 Conflict that carries only the exception message.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Web.API.Controllers.Apps;

namespace TortaRia.Web.API.CodigoDaTransacao;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class CodigoDaTransacaoController : AppController
{
    private readonly IServiceProvider _service;

    public CodigoDaTransacaoController(IServiceProvider service)
    {
        _service = service;
    }
    
    [Route("obterPorPesquisa")]
    [HttpPost]
    public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            // GetRequiredService throws when no ITodasListaDeSelecao<CodigoTransacao> is
            // registered, and that exception is answered as 409 by the catch below.
            var buscados = _service.GetRequiredService<ITodasListaDeSelecao<CodigoTransacao>>();

            var condicoesDeSelecao = ObterCondicaoSelecao(dadosPesquisa);

            var data = buscados.ObterPor(null, null, condicoesDeSelecao, null);
            return Ok(new TodasMensagensRetorno<List<CodigoTransacao>>(data));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Both conditions use Igual with the Or criterion, so a body of "01" matches rows whose Codigo
    /// is exactly 01 or whose Descricao is exactly 01; partial text does not match.
    /// </summary>
    private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
    {
        var condicoesDeSelecao = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = "Codigo",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = "Descricao",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            }
        };

        return condicoesDeSelecao;
    }

}
