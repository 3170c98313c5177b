/*
 * Returns the change log recorded for one object of one class in the current database, after a
 * permission check. A missing class or object name, or any other failure, becomes a 409 with the
 * exception message.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.LogCadastro;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.LogsCadastro;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace TortaRia.Web.API.Controllers.LogCadastro
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class LogCadastroController : AppController
    {
        private readonly IServiceProvider _service;
        /// <summary>
        /// Assigned from the provider at the start of each ObterLogs call.
        /// </summary>
        private IPermissao _permissao;


        public LogCadastroController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterLogs")]
        [HttpPost]
        public IActionResult ObterLogs([FromBody] LogCadastroDto logCadastroDto)
        {
            try
            {
                #region Validação de Permissão
                _permissao = _service.GetService<IPermissao>(); ;
                // If IPermissao is not registered, the null-conditional call skips the check.
                // Otherwise the check runs against CobrancaContratoRemover with the Completa type
                // before any log is read.
                _permissao?.TemPermisssao(Seguranca.CobrancaContratoRemover, TipoDePermissaoEnum.Completa, true);
                #endregion
                // Null and empty Classe or Objeto both stop the request here, before any log
                // service is resolved.
                if (string.IsNullOrEmpty(logCadastroDto.Classe) || string.IsNullOrEmpty(logCadastroDto.Objeto)) throw new Exception("Nenhum log disponivel para visualização");
                var servico = _service.GetRequiredService<IServicoLogCadastro>();
                var bd = _service.GetService<IBancoDeDadosAddon>();
                var filtro = new FiltroLogCadastro()
                {
                    Ambiente = bd!.BancoDeDados,
                    Classe = logCadastroDto.Classe,
                    Objeto = logCadastroDto.Objeto
                };

                var data = servico.ObterPor(filtro.Ambiente, filtro.Classe, filtro.Objeto);

                return Ok(new
                {
                    Dados = data,
                });
            }
            catch (Exception ex)
            {
                return Conflict(new
                {
                    Message = ex.Message
                });
            }
        }
    }
}
