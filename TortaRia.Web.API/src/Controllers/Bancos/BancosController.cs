/*
 * Exposes an authorized bank search over HTTP POST. The JSON string body becomes two contains
 * conditions, one on code and one on name, which a selection-list service resolved from the
 * container per request turns into a list of Banco. Success returns 200 wrapped in
 * TodasMensagensRetorno. Any exception becomes 409 Conflict carrying only its message.
 */
using TortaRia.Web.API.Models;
using AutoMapper;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Bancos
{
    /// <summary>
    /// Both actions run the same search; they differ only in route and method name.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class BancosController : Controller
    {
        /// <summary>
        /// Holds the container rather than the list service, so resolution happens inside each
        /// action's try block and a missing registration reaches the client as a 409.
        /// </summary>
        private readonly IServiceProvider _service;
        public BancosController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// The parameter is a plain string read from the body, so clients must post a JSON string
        /// literal such as "Bra", not an object.
        /// </summary>
        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var listaSelecao = _service.GetRequiredService<ITodasListaDeSelecao<Banco>>();
                var condicoesSelecao = ObterCondicaoSelecao(dadosPesquisa);
                // Empty strings and null leave the other selection arguments unset, so only the
                // conditions built here narrow the result.
                var bancos = listaSelecao.ObterPor(string.Empty, string.Empty, condicoesSelecao, null);
                return this.Ok(new TodasMensagensRetorno<List<Banco>>(bancos));
            }
            catch (Exception e)
            {
                // Only the message text is returned; the exception type and stack trace are
                // dropped.
                return this.Conflict(new MensagemErro<string>(e.Message));
            }
        }

        [Route("obterBancosPorPesquisa")]
        [HttpPost]
        public IActionResult ObterFornecedorPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var listaSelecao = _service.GetRequiredService<ITodasListaDeSelecao<Banco>>();
                var condicoesSelecao = ObterCondicaoSelecao(dadosPesquisa);
                // Identical to the other action's call, so any change to the search must be
                // repeated there or the two routes will answer differently.
                var bancos = listaSelecao.ObterPor(string.Empty, string.Empty, condicoesSelecao, null);
                return this.Ok(new TodasMensagensRetorno<List<Banco>>(bancos));
            }
            catch (Exception e)
            {
                return this.Conflict(new MensagemErro<string>(e.Message));
            }
        }


        /// <summary>
        /// Builds two Like conditions joined by Ou, so a bank matches when either its code or its
        /// name contains the search text.
        /// </summary>
        private List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            List<CondicaoListaDeSelecao> condicoesDeSelecao = new()
            {
                new CondicaoListaDeSelecao
                {
                    // Property names are plain strings that must follow any rename on Banco. Both
                    // conditions get the same text, so "10" can match a bank by code or by name.
                    Propriedade = "Codigo",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao
                {
                    Propriedade = "Nome",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }

            };
            return condicoesDeSelecao;

        }



    }
}
