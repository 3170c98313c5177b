using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.SituacoesBoletosBancarios
{
    /// <summary>
    /// Every action requires an authenticated user; routes resolve under
    /// api/SituacoesBoletosBancarios.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class SituacoesBoletosBancariosController : Controller
    {
        private readonly IServiceProvider _service;
        private IPermissao _permissao;

        public SituacoesBoletosBancariosController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterSituacoesBoletosBancarios")]
        [HttpGet]
        public IActionResult ObterSituacoesBoletosBancarios()
        {
            try
            {
                // GetService returns null when the repository is not registered; repos? then
                // yields a null list, which Ok serialises as an empty-bodied 200 rather than an
                // error.
                ITodasAsBoletoDeCobrancaSituacao repos = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();
                List<BoletoDeCobrancaSituacao> situacoes = repos?.ObterTodos();
                return Ok(situacoes);
            }
            catch (Exception ex)
            {
                // Any failure, including repository errors, is reported as 409 Conflict carrying
                // only the exception message.
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("salvarSituacaoBoletoBancario")]
        [HttpPost]
        public IActionResult SalvarSituacaoBoletoBancario(
            List<BoletoDeCobrancaSituacao> boletosDeCobrancaSituacao)
        {
            try
            {
                ITodasAsBoletoDeCobrancaSituacao repos = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();
            
                List<BoletoDeCobrancaSituacao> situacoesExistentes = repos?.ObterTodos();

                var situacao = boletosDeCobrancaSituacao.FirstOrDefault();

                // An empty list saves nothing yet still returns the success message.
                if (situacao != null)
                {
                    // Only the first item's Id decides the path: the whole list is updated if that
                    // Id already exists, otherwise the whole list is inserted, so a mixed batch
                    // follows its first element.
                    if (situacoesExistentes?.Any(x => x.Id == situacao.Id) == true)
                    {
                        repos?.Atualizar(boletosDeCobrancaSituacao);
                    }
                    else
                    {
                        repos?.Incluir(boletosDeCobrancaSituacao);
                    }
                }
        
                return Ok(new MensagemErro<string>("Situação de boleto salva com sucesso"));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }


        [Route("removerSituacaoBoletoBancario")]
        [HttpPost]
        public IActionResult RemoverSituacaoBoletoBancario(
            List<BoletoDeCobrancaSituacao> boletosDeCobrancaSituacao)
        {
            try
            {
                // An empty selection is turned into an exception so the caller gets a 409 with
                // this message instead of a silent success.
                if (!boletosDeCobrancaSituacao.Any())
                {
                    throw new Exception("Nenhuma situação de boleto selecionada para excluir");
                }

                ITodasAsBoletoDeCobrancaSituacao repos = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();
                repos?.Remover(boletosDeCobrancaSituacao);

                return Ok(new MensagemErro<string>("Situações de boletos removidas com sucesso"));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
    }
}
