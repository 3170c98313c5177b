/*
 * Lets an authorized client search companies by one text value. The POST body is read as a single
 * JSON string, and ObterCondicaoSelecao turns it into a list of selection conditions. The
 * repository is resolved from the service provider on each request and queried with those
 * conditions. The matches come back wrapped in TodasMensagensRetorno. Any exception becomes a 409
 * Conflict that carries the exception message.
 */
using System;
using System.Collections.Generic;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Empresas;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.SboEmpresas
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class SboEmpresaController : AppController
    {
        /// <summary>
        /// The container is kept so each action can resolve the repository it needs when it runs,
        /// rather than taking it as a constructor dependency.
        /// </summary>
        private readonly IServiceProvider _service;

        public SboEmpresaController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                // GetRequiredService throws when no implementation is registered, so a missing
                // registration reaches the catch below and becomes a 409.
                ITodasListaDeSelecao<SboEmpresa> repos = _service.GetRequiredService<ITodasListaDeSelecao<SboEmpresa>>();

                List<CondicaoListaDeSelecao> condicoes = ObterCondicaoSelecao(dadosPesquisa);

                List<SboEmpresa> empresas = repos.ObterPor(null, null, condicoes, null);

                return Ok(new TodasMensagensRetorno<List<SboEmpresa>>(empresas));
            }
            catch (Exception ex)
            {
                // Every failure, whether in resolving, building conditions or querying, is
                // reported as 409 Conflict with only the exception message.
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        private  static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            // The same search text is compared with Igual against three properties, and each
            // condition is marked with the Or criterion. For "X", a company whose NomeDaEmpresa is
            // "X" qualifies even when BancoDeDados and Versao differ.
            List<CondicaoListaDeSelecao> condicoes =
            [
                new CondicaoListaDeSelecao
                {
                    Propriedade = "BancoDeDados",
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao
                {
                    Propriedade = "NomeDaEmpresa",
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao
                {
                    Propriedade = "Versao",
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }
            ];

            return condicoes;
        }
    }
}
