/*
 * Serves two authorized endpoints for protest instructions: a GET that returns every instruction
 * from the protest-instruction service, and a POST that checks an update permission before saving
 * a submitted list. Both resolve their services from the injected provider on each call.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.InstrucoesProtesto;

[Route("api/[controller]")]
[ApiController]
[Authorize]

public class InstrucoesProtestoController : Controller
{
    private readonly IServiceProvider _service;
    /// <summary>
    /// Set only inside SalvarInstrucoesProtesto, on each save request.
    /// </summary>
    private IPermissao _permissao;

    public InstrucoesProtestoController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
			var instrucoesDeProtestoBancaria = _service.GetService<IServicoDeInstrucaoDeProtesto>();
			// GetService returns null when the service is not registered, so the ?. leaves the
			// list null, and it is still wrapped and sent with 200.
			var instrucoesDeProtesto = instrucoesDeProtestoBancaria?.ObterTodas();

			return Ok(new TodasMensagensRetorno<List<InstrucaoDeProtesto>>(instrucoesDeProtesto));
        }
        catch (Exception e)
        {
            // Any exception, whether from resolving or from the service, becomes HTTP 409 with the
            // exception message.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    [Route("salvarInstrucoesProtesto")]
    [HttpPost]
    public IActionResult SalvarInstrucoesProtesto(List<InstrucaoDeProtesto> instrucoesProtestos)
    {
        try
        {
			_permissao = _service.GetRequiredService<IPermissao>();
			// Runs before Salvar so the check comes before any write; GetRequiredService throws if
			// IPermissao is not registered, which ends in the 409 branch.
			_permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoInstrucaoProtestoAtualizar, TipoDePermissaoEnum.Completa, true);
			var instrucoesDeProtestoBancaria = _service.GetService<IServicoDeInstrucaoDeProtesto>();

			instrucoesDeProtestoBancaria?.Salvar(instrucoesProtestos);

			return Ok(new MensagemErro<string>("Instruções de protesto salvas com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
}
