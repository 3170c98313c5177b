/*
 * Serves an authenticated POST lookup of FormaDePagamento records through the selection list
 * resolved from the service provider. Its filter comes from a fixed template FormaDePagamento
 * whose payment means and type are Nenhum and whose active flag is Sim. The codes that object
 * exposes become three equality conditions. Results return as 200 in TodasMensagensRetorno, and
 * any exception becomes a 409 Conflict with its message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.FormasDePagamento;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace TortaRia.Web.API.Controllers.FormasDePagamento
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]

    public class FormaDePagamentoController : AppController
    {
        /// <summary>
        /// The provider is kept so the FormaDePagamento selection list is resolved inside the
        /// action on each request.
        /// </summary>
        private readonly IServiceProvider _service;

        public FormaDePagamentoController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                // This throws when the selection list is not registered, and the catch below
                // reports it as a Conflict.
                var listaDeSelecao = _service.GetRequiredService<ITodasListaDeSelecao<FormaDePagamento>>();
                var listaCondicaoFilial = ObterCondicaoSelecao(dadosPesquisa);
                var empresas = listaDeSelecao.ObterPor(null, null, listaCondicaoFilial, null);

                return Ok(new TodasMensagensRetorno<List<FormaDePagamento>>(empresas));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {

            // The template's CodigoDoMeioDeDePagamento, CodigoDoTipoDePagamento and Ativo members
            // supply the compared values, so changing these enum settings changes which records
            // match.
            FormaDePagamento formaDePagamento = new FormaDePagamento
            {
                MeioDePagamento = MeiosDaFormaDePagamento.Nenhum,
                TipoDePagamento = TiposDaFormaDePagamento.Nenhum,
                AtivoEnum = SimNaoEnum.Sim
            };

            // No CriterioConsulta is set here, so each condition keeps whatever default
            // CondicaoListaDeSelecao gives that property.
            var effectiveitens = new List<CondicaoListaDeSelecao>
        {
            new CondicaoListaDeSelecao
            {
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = "CodigoDoMeioDeDePagamento",
                ValorDaPropriedade = formaDePagamento.CodigoDoMeioDeDePagamento
            },
            new CondicaoListaDeSelecao
            {
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = "CodigoDoTipoDePagamento",
                ValorDaPropriedade = formaDePagamento.CodigoDoTipoDePagamento
            },
            new CondicaoListaDeSelecao
            {
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = "Ativo",
                ValorDaPropriedade = formaDePagamento.Ativo
            }

        };

            return effectiveitens;
        }

    }
}
