/*
 * Exposes three authenticated endpoints for linking payment forms to payment-means types. Each
 * action resolves its collaborators from the injected service provider at call time, then reads or
 * writes through ServicoDeVinculoDeFormaPgtoEMeioPgto. The two GET actions return either lookup
 * lists for dropdowns or the stored links. The POST action checks the submitted links for
 * duplicates before saving them. Every action turns any exception into a 409 Conflict whose body
 * carries only the exception message.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.VinculoTipoMeioPagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Infra.Tipos.Extensoes;

namespace TortaRia.Web.API.Controllers.Pagamentos.Configuracoes.VinculoTipoMeioPagamento;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class VinculoTipoMeioPagamentoController : Controller
{
    /// <summary>
    /// Used as a service locator; no dependency is resolved in the constructor.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Assigned only inside SalvarVinculo, just before its single use there.
    /// </summary>
    private IPermissao _permissao;

    public VinculoTipoMeioPagamentoController(IServiceProvider service)
    {
        _service = service;
    }
    
    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            // GetService returns null when a type is not registered, so the null-conditional calls
            // below turn a missing service into null lists rather than an exception.
            var service                   = _service.GetService<ServicoDeVinculoDeFormaPgtoEMeioPgto>();
            var formasDePagamento     = service?.ObterTodasAsFormas();
            var tiposDeMeioPagamentos = _service.GetService<ITodosOsEnumeradores>()?.ObterTodos<TiposDeMeioPagamento>();
            // Payment forms become combo entries that keep their own Codigo and Descricao.
            var dadosCombo1 = formasDePagamento?.Select(x => new DadosParaCombo()
                                                                   {
                                                                       Codigo    = x.Codigo,
                                                                       Descricao = x.Descricao,
                                                                   })
                                                       .ToList();

            // Enum values are cast to int and then stringified, so Codigo holds the numeric value
            // as text rather than the member name.
            var dadosCombo2 = tiposDeMeioPagamentos?.Select(x => new DadosParaCombo()
                                                                     {
                                                                         Codigo = x.ID.To<int>()
                                                                                   .ToString(),
                                                                         Descricao = x.Description,
                                                                     })
                                                         .ToList();


            // Both lists may be null when their source service is not registered.
            return Ok(new
            {
                DadosCombo2 = dadosCombo2,
                DadosCombo1 = dadosCombo1,
            });
        }
        catch (Exception e)
        {
            // Clients get a 409 Conflict with the error message for any failure, including
            // validation errors thrown on purpose.
            return Conflict(new
            {
                mensagem = e.Message,
            });
        }
    }
    
    
    [Route("obterVinculo")]
    [HttpGet]
    public IActionResult ObterVinculo()
    {
        try
        {
            var service                          = _service.GetService<ServicoDeVinculoDeFormaPgtoEMeioPgto>();
            var formasDePagamento            = service?.ObterTodasAsFormas();
            var tiposDeMeioPagamentos        = _service.GetService<ITodosOsEnumeradores>()?.ObterTodos<TiposDeMeioPagamento>();
            var dadosCombo1 = formasDePagamento?.Select(x => new DadosParaCombo()
                                                                   {
                                                                       Codigo    = x.Codigo,
                                                                       Descricao = x.Descricao,
                                                                   })
                                                       .ToList();

            var dadosCombo2 = tiposDeMeioPagamentos?.Select(x => new DadosParaCombo()
                                                                     {
                                                                         Codigo = x.ID.To<int>()
                                                                                   .ToString(),
                                                                         Descricao = x.Description,
                                                                     })
                                                         .ToList();

            // Only the stored links are returned. Unlike the calls above, this call has no null
            // guard, so an unregistered service ends up in the catch as a 409.
            var vinculos = service.ObterTodos();
            return Ok(new
            {
                vinculos,
            });
        }
        catch (Exception e)
        { 
            return Conflict(new
            {
                mensagem = e.Message,
            });
        }
    }

    [Route("salvarVinculo")]
    [HttpPost]
    public IActionResult SalvarVinculo(VinculoTipoMeioPagamentoDto vinculoTipoMeioPagamentoDto)
    {
        try
        {
            // Resolves the permission service and queries it for full access to RemSaveFile.
            _permissao  = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.Completa);
            var service = _service.GetService<ServicoDeVinculoDeFormaPgtoEMeioPgto>();
            var valido = vinculoTipoMeioPagamentoDto.VinculoDeFormaDePgtoEMeioDePgtos.Where(s => s.TipoDoMeioPagamento != TiposDeMeioPagamento.Todos)
                                               .GroupBy(s => s.TipoDoMeioPagamento)
                                               .Any(g => g.Count() > 1);
            if (valido)
                throw new Exception("Meio de Pagamento ja Vinculado nesse Contrato!");
                
            // The whole submitted set is passed as an array in one call. The duplicate check above
            // runs first, so a rejected request never reaches Atualizar.
            service?.Atualizar(vinculoTipoMeioPagamentoDto.VinculoDeFormaDePgtoEMeioDePgtos?.ToArray());
            return Ok(new
            {
                mensagem = "Vínculos salvos com sucesso!",
            });
        }
        catch (Exception e)
        {
            return Conflict(new
            {
                mensagem = e.Message,
            });
        }
    }
}
