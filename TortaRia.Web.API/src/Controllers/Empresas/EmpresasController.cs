/*
 * Exposes an authenticated POST search over EmpresaLocal records. The posted text becomes four
 * "contains" conditions joined by Or, over code, database, company name and branch code. These
 * conditions go to the selection list resolved from the service provider. Matches come back as 200
 * wrapped in TodasMensagensRetorno, and any exception becomes a 409 Conflict that carries only the
 * exception message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace TortaRia.Web.API.Controllers.Empresas
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    
    public class EmpresasController : AppController
    {
        /// <summary>
        /// The provider is kept so the selection list is resolved inside the action at call time
        /// rather than injected directly.
        /// </summary>
        private readonly IServiceProvider _service;

        public EmpresasController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                // GetRequiredService throws when no ITodasListaDeSelecao<EmpresaLocal> is
                // registered, and the catch below turns that into a Conflict response.
                var listaDeSelecao = _service.GetRequiredService<ITodasListaDeSelecao<EmpresaLocal>>();
                var listaCondicaoFilial = ObterCondicaoSelecao(dadosPesquisa);
                // Only the condition list is supplied here; the other three arguments are passed
                // as null.
                var empresas = listaDeSelecao.ObterPor(null, null, listaCondicaoFilial, null);

                return Ok(new TodasMensagensRetorno<List<EmpresaLocal>>(empresas));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            
            // Each condition uses the same search text with Or, so a record matches when any one
            // of the four properties contains it. For example, "Loja" finds a company whose name
            // contains Loja even if its code does not. Property names are plain strings, so
            // renaming an EmpresaLocal member does not update them.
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
                Propriedade = "BancoDeDados",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or

            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "NomeDaEmpresa",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa ,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "CodigoDaFilial",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            }
        };

            return effectiveitens;
        }

    }
}
