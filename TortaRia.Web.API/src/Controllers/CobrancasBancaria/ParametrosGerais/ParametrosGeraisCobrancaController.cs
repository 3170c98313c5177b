/*
 * Reads and updates general bank-collection settings through services resolved from the request's
 * IServiceProvider. One GET returns the stored configuration as it is. A second GET builds
 * combo-box items from the DataDoAgrupamentoEnum values. The POST passes only the Configuracao
 * part of the posted ParametrosGeraisCobrancaDto to the update service. Every action catches any
 * exception and answers 409 Conflict with its message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ParametrosGeraisCobranca;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ParametrosGerais;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ParametrosGeraisCobrancaController : Controller
{
    private readonly IServiceProvider _service;
    private IPermissao _permissao;

    public ParametrosGeraisCobrancaController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            var todasConfiguracoesGerais = _service.GetService<ITodasConfiguracoesGerais>();
            var configuracao = todasConfiguracoesGerais?.Obter();

            // Returned bare, unlike the combo endpoint, which wraps its result in
            // TodasMensagensRetorno.
            return Ok(configuracao);
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    [Route("obterDadosAuxiliaresCombo")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliaresCombo()
    {
        try
        {
            var dadosAuxiliaresCobrancas = ObterDadosAuxiliaresParaCombo();

            return Ok(new TodasMensagensRetorno<object>(dadosAuxiliaresCobrancas));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    [Route("salvarParametrosCobranca")]
    [HttpPost]
    public IActionResult SalvarParametrosCobranca(ParametrosGeraisCobrancaDto parametrosGeraisCobrancaDto)
    {
        try
        {
            var todasConfiguracoesGerais = _service.GetService<ITodasConfiguracoesGerais>();

            // Only Configuracao is persisted, so DatasAgrupamento in the posted DTO is ignored
            // here.
            todasConfiguracoesGerais?.Atualizar(parametrosGeraisCobrancaDto.Configuracao);

            return Ok(new MensagemErro<string>("Parâmetros salvos com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Reuses ParametrosGeraisCobrancaDto as the response shape and fills only DatasAgrupamento. It
    /// is typed as object so the caller can wrap it generically.
    /// </summary>
    private object ObterDadosAuxiliaresParaCombo()
    {
        var enumeradoresTodos = _service.GetService<ITodosOsEnumeradores>();
        // Each enum entry becomes an item whose Codigo is the numeric ID as text and whose
        // Descricao is its description. For example, an entry with ID 2 gives Codigo "2".
        var datasAgrupamento = enumeradoresTodos.ObterTodos<DataDoAgrupamentoEnum>().Select(x => new DadosParaCombo
        {
            Codigo = ((int)x.ID).ToString(),
            Descricao = x.Description
        }).ToList();

        var parametrosGeraisCobrancaDto = new ParametrosGeraisCobrancaDto
        {
            DatasAgrupamento = datasAgrupamento,
        };

        return parametrosGeraisCobrancaDto;
    }
}
