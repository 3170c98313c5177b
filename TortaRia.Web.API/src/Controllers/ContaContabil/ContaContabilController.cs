/*
 * Exposes two authorized POST endpoints that search accounting accounts by free text through the
 * ITodasListaDeSelecao<ContaContabilDoSap> service, which is resolved from the service provider on
 * each request. Both endpoints start from the same list of eight Contem conditions built by
 * ObterCondicaoSelecao and pass it to ObterPor. ObterPorPesquisaCondicao also appends two equality
 * conditions and drops inactive accounts after the query. Results are wrapped in
 * TodasMensagensRetorno, and any exception becomes HTTP 409 carrying its message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.ContasContabils;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.ContaContabil;
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ContaContabilController : AppController
{
    /// <summary>
    /// Services are looked up here per call, not injected by type, so a missing registration makes
    /// GetRequiredService throw inside the try block and the caller gets 409.
    /// </summary>
    private readonly IServiceProvider _service;
    public ContaContabilController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("obterPorPesquisaCondicao")]
    [HttpPost]
    public IActionResult ObterPorPesquisaCondicao([FromBody] string dadosPesquisa)
    {
        try
        {
            var todasContasContabil = _service.GetRequiredService<ITodasListaDeSelecao<ContaContabilDoSap>>();
            // The fixed conditions below are appended to this same list, after the eight Or text
            // conditions.
            var condicao = ObterCondicaoSelecao(dadosPesquisa);
            // This object only supplies the two compared values: ContaControle and ContaTitulo are
            // read from it after these flags have been set.
            var contaContabilFiltroDominio = new ContaContabilDoSap
            {
                EhContaControle = false,
                EhContaTitulo = true,
                ContaAtiva = true
            };
            // These two equality conditions set no CriterioConsulta, so they keep that property's
            // default, while every text condition uses Or.
            condicao.AddRange(new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(ContaContabilDoSap.ContaControle),
                    ValorDaPropriedade = contaContabilFiltroDominio.ContaControle
                },
                new CondicaoListaDeSelecao
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(ContaContabilDoSap.ContaTitulo),
                    ValorDaPropriedade = contaContabilFiltroDominio.ContaTitulo
                }
            });
            // ContaAtiva is not sent as a condition; inactive accounts are removed in memory after
            // ObterPor returns, so the query can return rows that this endpoint then drops.
            var contaContabilDominio = todasContasContabil.ObterPor(null, null, condicao).Where(x=>x.ContaAtiva).ToList();
            return Ok(new TodasMensagensRetorno<List<ContaContabilDoSap>>(contaContabilDominio));
        }
        catch (Exception e)
        {
            // Every failure, from the service lookup to the query, is reported as 409 with only
            // the exception message.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    [Route("obterPorPesquisa")]
    [HttpPost]
    public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
    {
        try
        {
            var todasContasContabil = _service.GetRequiredService<ITodasListaDeSelecao<ContaContabilDoSap>>();
            var condicao = ObterCondicaoSelecao(dadosPesquisa);
            // Unlike ObterPorPesquisaCondicao, the text-search result is returned as is, with no
            // equality conditions and no active-account filter.
            var contaContabilDominio = todasContasContabil.ObterPor(null, null, condicao);
            return Ok(new TodasMensagensRetorno<List<ContaContabilDoSap>>(contaContabilDominio));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Builds one Contem condition per searchable field, each with the same text and marked Or. For
    /// the text "1.01", each of Codigo, Nome, IdDaContaNoSap, Nivel, Tipo, Saldo, CodigoFilial and
    /// CnpjFilial is tested for containing "1.01". A new list is returned on each call, so callers
    /// can add conditions to it.
    /// </summary>
    private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
    {
        var condicao = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.Codigo), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.Nome), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.IdDaContaNoSap), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.Nivel), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.Tipo), Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.Saldo), Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa,CriterioConsulta = CriterioConsultaEnum.Or
            },        
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.CodigoFilial), Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = nameof(ContaContabilDoSap.CnpjFilial), Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or
            }
        };
        return condicao;
    }
}
