/*
 * Serves bank statement processing configurations through authenticated HTTP endpoints: a full
 * listing, a text search, and a lookup of the entry flagged as default. Each action resolves its
 * service from the injected IServiceProvider on every request. It returns the result under a
 * "data" key. Any exception becomes a 409 Conflict carrying the exception message. The search
 * builds its filter through ObterCondicaoSelecao before querying the generic selection-list
 * service.
 */
using TortaRia.Web.API.Controllers.Apps;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

namespace TortaRia.Web.API.Controllers.ConciliacaoBancaria.Bancos;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class BancosProcessamentoDeExtratoController(IServiceProvider service) : AppController
{
    private readonly IServiceProvider _service = service;

    [Route("obterTodos")]
    [HttpGet]
    public IActionResult ObterTodos()
    {
        try
        {
            // GetService returns null when nothing is registered, and the null-conditional chain
            // then yields a null list, so the client gets 200 with data null rather than an error.
            var servico = _service.GetService<IServicoDeExtratoConfiguracao>();
            // The anonymous projection limits the JSON to these six fields, whatever else the
            // configuration objects carry.
            var lista = servico?.ObterTodos()?.Select(x => new
            {
                BancoCodigo = x.BancoCodigo,
                BancoNome = x.BancoNome,
                Layout = x.Layout,
                DefinirComoPadrao = x.DefinirComoPadrao,
                ProcessarPeloServico = x.ProcessarPeloServico,
                Id = x.Id
            }).ToList();

            return Ok(new { data = lista });
        }
        catch (Exception ex)
        {
            // Every failure, including one thrown inside the service, is reported as 409 with only
            // the message text.
            return Conflict(new { message = ex.Message });
        }
    }

    [Route("obterPorPesquisa")]
    [HttpPost]
    public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            var servico = _service.GetService<ITodasListaDeSelecao<ExtratoConfiguracao>>();
            var listaDeSelecao = ObterCondicaoSelecao(dadosPesquisa);

            // Only the condition list narrows the query, and the two leading arguments are left
            // null. Results are copied field by field into new ExtratoConfiguracao instances.
            var lista = servico?.ObterPor(null, null, condicaoLista: listaDeSelecao)?
                .Select(x => new ExtratoConfiguracao
                {
                    BancoCodigo = x.BancoCodigo,
                    BancoNome = x.BancoNome,
                    Layout = x.Layout,
                    DefinirComoPadrao = x.DefinirComoPadrao,
                    ProcessarPeloServico = x.ProcessarPeloServico,
                    Id = x.Id
                })
                .ToList();

            return Ok(new { data = lista });
        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }

    private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
    {
        // The same search text is tested with Contem against code, name and layout, each joined by
        // CriterioConsultaEnum.Or. The property names are strings and must match the
        // ExtratoConfiguracao members exactly.
        var listaDeSelecao = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = "BancoCodigo",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = "BancoNome",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = "Layout",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            }
        };

        return listaDeSelecao;
    }

    [Route("obterBancoPadrao")]
    [HttpPost]
    public IActionResult ObterBancoPadrao([FromBody] string dadosPesquisa)
    {
        try
        {
            var servico = _service.GetService<IServicoDeExtratoConfiguracao>();
            // If several entries are flagged as default, only the first in the order ObterTodos
            // returns is sent. If none is flagged, data is null.
            var lista = servico?.ObterTodos().Where(e => e.DefinirComoPadrao).FirstOrDefault();

            return Ok(new { data = lista });
        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }
}
