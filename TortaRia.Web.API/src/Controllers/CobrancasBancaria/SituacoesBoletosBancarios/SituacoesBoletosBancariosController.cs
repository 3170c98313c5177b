/*
 * Lets an authorized client list, save and remove boleto situation records through one repository.
 * That repository is resolved per call with GetService, so an unregistered repository gives null.
 * The null-conditional calls then skip the repository work instead of failing. Saving splits the
 * posted items by Id against the stored set: matches are updated and the rest are inserted. Errors
 * become a 409 Conflict carrying the exception message.
 */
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
                ITodasAsBoletoDeCobrancaSituacao repos = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();
                // With no repository resolved, situacoes is null and the response body carries no
                // list.
                List<BoletoDeCobrancaSituacao> situacoes = repos?.ObterTodos();
                return Ok(situacoes);
            }
            catch (Exception ex)
            {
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
            
                // The stored set is read once before the split. For example, stored Ids {1, 2} and
                // posted Ids {2, 5} give atualizar [2] and incluir [5]. When no list is available,
                // each comparison yields null, which is never true, so every item is inserted.
                List<BoletoDeCobrancaSituacao> situacoesExistentes = repos?.ObterTodos();

                var situacao = boletosDeCobrancaSituacao.FirstOrDefault();

                // An empty posted list skips all repository work and still returns the success
                // message.
                if (situacao != null)
                {
                    // Each item's Id decides its path: items whose Id already exists are updated,
                    // the remaining items are inserted.
                    var atualizar = boletosDeCobrancaSituacao.Where(b => situacoesExistentes?.Any(x => x.Id == b.Id) == true).ToList();
                    var incluir = boletosDeCobrancaSituacao.Where(b => situacoesExistentes?.Any(x => x.Id == b.Id) != true).ToList();
                    // Both guards keep empty lists from reaching Atualizar or Incluir. Updates are
                    // sent before inserts.
                    if (atualizar.Any())
                    {
                        repos?.Atualizar(atualizar);
                    }
                    if (incluir.Any())
                    {
                        repos?.Incluir(incluir);
                    }
                }
        
                // Success text travels in the same MensagemErro wrapper used for errors. The 200
                // status is what separates the two.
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
                // An empty selection is thrown as an exception, so the client receives this
                // message with a 409 rather than a success.
                if (!boletosDeCobrancaSituacao.Any())
                {
                    throw new Exception("Nenhuma situação de boleto selecionada para excluir");
                }

                ITodasAsBoletoDeCobrancaSituacao repos = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();
                // The posted items are handed over as they are, without checking that their Ids
                // exist. If no repository resolved, nothing is removed and the success message is
                // still returned.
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
