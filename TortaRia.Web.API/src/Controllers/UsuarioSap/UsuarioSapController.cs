/*
 * Exposes an authenticated POST endpoint that finds SAP users by an exact search term. The
 * endpoint resolves ITodasListaDeSelecao<UsuarioSbo> per request, builds OR-joined equality
 * conditions on Codigo and Nome, and returns the list wrapped in TodasMensagensRetorno. Any
 * exception, including a missing service registration, is turned into a 409 Conflict with the
 * exception message.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.Sbo.Usuarios;

namespace TortaRia.Web.API.Controllers.UsuarioSap;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class UsuarioSapController : AppController
{
    private readonly IServiceProvider _service;

    public UsuarioSapController(IServiceProvider service)
    {
        _service = service;
    }

    
    [Route("obterPorPesquisa")]
    [HttpPost]
    public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            // Resolved on each call rather than injected, so a missing registration fails here and
            // is caught like any query error.
            var buscados = _service.GetRequiredService<ITodasListaDeSelecao<UsuarioSbo>>();

            var condicoesDeSelecao = ObterCondicaoSelecao(dadosPesquisa);

            var data = buscados.ObterPor(null, null, condicoesDeSelecao, null);
            return Ok(new TodasMensagensRetorno<List<UsuarioSbo>>(data));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// The body is a bare JSON string, and that one value is compared for equality with both Codigo
    /// and Nome. For example, "manager" matches a user whose code or whose name is exactly manager.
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
                Propriedade = "Nome",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            }
        };

        return condicoesDeSelecao;
    }

}
