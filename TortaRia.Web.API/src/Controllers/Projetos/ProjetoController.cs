/*
 * Provides one authenticated POST search over SboProjeto records. The action resolves
 * ITodasListaDeSelecao<SboProjeto> from the injected provider and builds a condition list from the
 * search text with ObterCondicaoSelecao. It passes that list to ObterPor with null for the first
 * two arguments and returns the result unfiltered inside TodasMensagensRetorno. Any exception,
 * including an unregistered service, becomes a 409 Conflict carrying the exception message.
 */
using TortaRia.Web.API.Models;
using System;
using TortaRia.Web.API.Controllers.Apps;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.Projetos;

namespace TortaRia.Web.API.Controllers.Projetos
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ProjetoController : AppController
    {
        private readonly IServiceProvider _service;

        public ProjetoController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var servico = _service.GetRequiredService<ITodasListaDeSelecao<SboProjeto>>();
                var condicaoListaDeSelecao = ObterCondicaoSelecao(dadosPesquisa);
                // The first two arguments are null here, whereas the partner controller passes
                // empty strings in the same positions.
                var lista = servico.ObterPor(null, null, condicaoListaDeSelecao);

                return Ok(new TodasMensagensRetorno<List<SboProjeto>>(lista));
            }
            catch (Exception e)
            {
                var resultado = new MensagemErro<string>(e.Message);
                return Conflict(resultado);
            }
        }

        /// <summary>
        /// Condicao de pesquisa por Codigo, Nome ou situação do projeto
        /// </summary>
        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            var listaCondicao = new List<CondicaoListaDeSelecao>()
            {
                new CondicaoListaDeSelecao(){
                    Propriedade = "PrjCode",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "PrjName",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "Active",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }
            };

            return listaCondicao;
        }
    }
}
