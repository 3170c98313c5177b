/*
 * Exposes three authenticated POST endpoints that search business partners by a single free-text
 * string. Each action resolves the ITodasListaDeSelecao<Parceiro> service from the injected
 * provider on every request. It turns the text into the same condition list through
 * ObterCondicaoSelecao and calls ObterPor with empty strings for the first two arguments. The
 * supplier and client variants then narrow the returned list in memory by TipoDeParceiro. Results
 * go out wrapped in TodasMensagensRetorno with a 200, and any exception becomes a 409 Conflict
 * carrying only its message.
 */
using TortaRia.Web.API.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Web.API.Controllers.Parceiros
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ParceiroNegocioController : Controller
    {
        /// <summary>
        /// Kept instead of concrete services so each action resolves what it needs with
        /// GetRequiredService. That call throws when the type is not registered, and the throw
        /// lands in the action's catch, where it becomes a 409.
        /// </summary>
        private readonly IServiceProvider _service;

        public ParceiroNegocioController(IServiceProvider service)
        {
            _service = service;   
        }


        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var servico = _service.GetRequiredService<ITodasListaDeSelecao<Parceiro>>();
                var condicaoListaDeSelecao = ObterCondicaoSelecao(dadosPesquisa);
                // The service's list is returned unchanged, with no TipoDeParceiro filter, so
                // suppliers and clients both come back.
                var lista = servico.ObterPor(string.Empty, string.Empty, condicaoListaDeSelecao);

                return Ok(new TodasMensagensRetorno<List<Parceiro>>(lista));
            }
            catch (Exception e)
            {
                // Only the exception message reaches the caller; the exception type and stack
                // trace are not included in the response.
                var resultado = new MensagemErro<string>(e.Message);
                return Conflict(resultado);
            }
        }

        [Route("obterFornecedorPorPesquisa")]
        [HttpPost]
        public IActionResult ObterFornecedorPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var servico = _service.GetRequiredService<ITodasListaDeSelecao<Parceiro>>();
                var condicaoListaDeSelecao = ObterCondicaoSelecao(dadosPesquisa);
                // Where is lazy, so the filter runs when the response body enumerates the
                // sequence, after the action has already left this try block.
                var lista = servico.ObterPor(string.Empty, string.Empty, condicaoListaDeSelecao).Where(p => p.TipoDeParceiro == TipoDeParceiro.Fornecedor);

                return Ok(new TodasMensagensRetorno<IEnumerable<Parceiro>>(lista));
            }
            catch (Exception e)
            {
                var resultado = new MensagemErro<string>(e.Message);
                return Conflict(resultado);
            }
        }

        /// <summary>
        /// This route is capitalized unlike its siblings; ASP.NET Core route matching ignores case,
        /// so the path resolves in any casing.
        /// </summary>
        [Route("ObterClientePorPesquisa")]
        [HttpPost]
        public IActionResult ObterClientePorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var servico = _service.GetRequiredService<ITodasListaDeSelecao<Parceiro>>();
                var condicaoListaDeSelecao = ObterCondicaoSelecao(dadosPesquisa);
                var lista = servico.ObterPor(string.Empty, string.Empty, condicaoListaDeSelecao).Where(p => p.TipoDeParceiro == TipoDeParceiro.Cliente);

                return Ok(new TodasMensagensRetorno<IEnumerable<Parceiro>>(lista));
            }
            catch (Exception e)
            {
                var resultado = new MensagemErro<string>(e.Message);
                return Conflict(resultado);
            }
        }

        /// <summary>
        /// Builds seven conditions that differ only in Propriedade; each carries the raw search
        /// text, the Contem operation and the Or criterion. For input "123", Codigo, RazaoSocial,
        /// NomeFantasia, CpfCnpj, Email, Telefone1 and EstadoUf each get a Contem "123" entry. The
        /// text is used as received, including null or empty, with no trimming.
        /// </summary>
        private List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            var listaCondicao = new List<CondicaoListaDeSelecao>()
            {
                new CondicaoListaDeSelecao(){
                    Propriedade = "Codigo",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "RazaoSocial",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "NomeFantasia",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "CpfCnpj",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "Email",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "Telefone1",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao(){
                    Propriedade = "EstadoUf",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }};

            return listaCondicao;
        }
    }

}
