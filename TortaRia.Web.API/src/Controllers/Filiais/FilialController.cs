/*
 * Exposes an authenticated POST search over Filial records. The posted text becomes five
 * "contains" conditions joined by Or, over code, branch name, alias, CNPJ and CPF. These
 * conditions go to the selection list resolved from the service provider. Matches return as 200
 * inside TodasMensagensRetorno, and any exception becomes a 409 Conflict carrying only its
 * message, so the client never receives a stack trace.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace TortaRia.Web.API.Controllers.Filiais
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class FilialController : AppController
    {
        /// <summary>
        /// The provider is kept so the Filial selection list is resolved per call inside the
        /// action.
        /// </summary>
        private readonly IServiceProvider _service;

        public FilialController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                // This call throws when ITodasListaDeSelecao<Filial> is not registered, and that
                // exception is reported as a Conflict like any other failure.
                var listaDeSelecao = _service.GetRequiredService<ITodasListaDeSelecao<Filial>>();
                var listaCondicaoFilial = ObterCondicaoSelecao(dadosPesquisa);
                // Only the conditions argument is filled; the other three are passed as null.
                var empresas = listaDeSelecao.ObterPor(null, null, listaCondicaoFilial, null);

                return Ok(new TodasMensagensRetorno<List<Filial>>(empresas));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {

            // All five conditions share the search text and the Or criterion, so one input can
            // match a branch either by name or by a document number. For example, typing part of a
            // CNPJ finds the branch even though its name does not contain those digits. The
            // property names are strings and are not checked against Filial members when the code
            // is compiled.
            var effectiveitens = new List<CondicaoListaDeSelecao>
        {
            new CondicaoListaDeSelecao
            {
                Propriedade = "Codigo",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or

            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "NomeDaFilial",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or

            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "AliasName",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa ,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "Cnpj",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "Cpf",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            }
        };

            return effectiveitens;
        }

    }
}
