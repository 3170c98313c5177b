/*
 * Reads and stores per-user preferences through IServicoDePreferenciasDoUsuario, which is resolved
 * from the injected provider on each call. Reading returns an empty PreferenciasDoUsuario when
 * none is stored. Saving works as an upsert keyed on NomeDoUsuario, choosing Atualizar or Incluir
 * after a lookup. Failures in either action reach the caller as a 409 Conflict with the exception
 * message.
 */
using TortaRia.Web.API.Models;
using System;
using TortaRia.Web.API.Controllers.Apps;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MeldeVel.Dominio.PreferenciasDosUsuarios;

namespace TortaRia.Web.API.Controllers.PreferenciasDosUsuarios
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class PreferenciasDoUsuarioController : AppController
    {
        private readonly IServiceProvider _service;

        public PreferenciasDoUsuarioController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Obter preferência do Usuário
        /// </summary>
        [Route("obterPreferencias")]
        [HttpPost]
        public IActionResult ObterPreferencias([FromBody] string nomeDoUsuario)
        {
            try
            {
                var servico = _service.GetRequiredService<IServicoDePreferenciasDoUsuario>();
                // Because of the null fallback, an unknown user gets a default object with a 200
                // rather than a not-found status.
                var preferenciasDoUsuario = servico.ObterPreferencia(nomeDoUsuario) ?? new PreferenciasDoUsuario();

                return Ok(new TodasMensagensRetorno<PreferenciasDoUsuario>(preferenciasDoUsuario));
            }
            catch (Exception e)
            {
                var resultado = new MensagemErro<string>(e.Message);
                return Conflict(resultado);
            }
        }

        /// <summary>
        /// Salvar Preferência do usuário
        /// </summary>
        [Route("salvar")]
        [HttpPost]
        public IActionResult Salvar([FromBody] PreferenciasDoUsuario preferenciasDoUsuario)
        {
            try
            {
                // A missing or unbindable body arrives as null; throwing here routes it through
                // the catch, so the caller gets a 409 with this message.
                if(preferenciasDoUsuario == null)
                    throw new Exception("Não encontrado preferências para o usuário");

                var servico = _service.GetRequiredService<IServicoDePreferenciasDoUsuario>();
                var preferenciasDoUsuarioExistente = servico.ObterPreferencia(preferenciasDoUsuario.NomeDoUsuario);

                if(preferenciasDoUsuarioExistente != null)
                {
                    // Copying the stored Codigo makes the update target the existing record even
                    // when the client omits Codigo or sends a different one.
                    preferenciasDoUsuario.Codigo = preferenciasDoUsuarioExistente.Codigo;
                    servico.Atualizar(preferenciasDoUsuario);

                    return NoContent();
                }
                else
                {
                    // Both branches answer 204 with no body, so the caller cannot tell an insert
                    // from an update.
                    servico.Incluir(preferenciasDoUsuario);
                    return NoContent();
                }
            }
            catch (Exception e)
            {
                var resultado = new MensagemErro<string>(e.Message);
                return Conflict(resultado);
            }
        }
    }
}
