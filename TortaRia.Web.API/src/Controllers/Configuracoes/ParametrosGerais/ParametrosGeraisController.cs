/*
 * Provides authenticated endpoints to read and save general parameters. Each action resolves its
 * services from the injected provider when the request runs. The read action turns every
 * OrigemNomeFilialEnum value into a code/description pair and returns those pairs together with
 * the stored parameter. The save action passes the posted DTO's ParametroGeral to the save
 * service. Both actions turn any exception into 409 Conflict carrying only the message text.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ParametrosGerais;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Configuracoes.ParametrosGerais;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ParametrosGeraisController : Controller
{
    /// <summary>
    /// Services are looked up per action through this provider instead of being injected one by
    /// one.
    /// </summary>
    private readonly IServiceProvider _service;

    public ParametrosGeraisController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            // GetService returns null when a type is unregistered, hence the null-conditional
            // calls that follow.
            var todosOsEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var servicoDeParametrosGerais = _service.GetService<ITodosOsParametrosGerais>();
            // If the read service is not registered, this stays null and is returned as null
            // beside the options.
            var parametroGeral = servicoDeParametrosGerais?.Obter();
            var todosOrigemNomeFilialEnum = todosOsEnumeradores?.ObterTodos<OrigemNomeFilialEnum>();
            // If the enumerator service is missing, Select receives null and throws; the catch
            // then turns that into 409.
            var parametrosGeraisDto = new ParametrosGeraisDTO
            {
                NomesEmpresa = todosOrigemNomeFilialEnum!.Select(x => new DadosParaCombo
                {
                    Codigo = x.ID.To<int>().ToString(),
                    Descricao = x.Description
                }).ToList(),
            };
            // Returns the combo options together with the current saved parameters in one
            // response.
            return Ok(new RetornoDadosViewModel<ParametrosGeraisDTO, ParametroGeral>
                (parametrosGeraisDto, parametroGeral));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
        
    }

    [Route("salvarParametrosGerais")]
    [HttpPost]
    public IActionResult SalvarParametrosGerais([FromBody] ParametrosGeraisDTO parametrosGeraisDTO)
    {
        try 
        {
            // Saving resolves a different interface from the one the read action uses.
            var servicoDeParametrosGerais = _service.GetService<IServicoDeParametrosGerais>();
            // If the service is not registered, nothing is saved and the success message below is
            // still returned.
            servicoDeParametrosGerais?.Salvar(parametrosGeraisDTO.ParametroGeral);

            return Ok(new MensagemErro<string>("Parâmetros salvos com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
}
