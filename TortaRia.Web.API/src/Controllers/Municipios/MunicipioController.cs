/*
 * Searches municipalities for a selection list. The request's Nome is the search text and is
 * matched with "contains" conditions across five municipality properties. The request's Estado is
 * passed to the list service together with the property name "Estado". The service's result is
 * returned under Dados, and any exception becomes a 409 with its message.
 */
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Localizacoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace TortaRia.Web.API.Controllers.Municipios
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class MunicipioController : AppController
    {
        private readonly IServiceProvider _service;

        public MunicipioController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] Municipio municipio)
        {
            try
            {
                // The generic selection-list service for Municipio does the querying; this action
                // only builds the conditions.
                var servicoMunicipio = _service.GetRequiredService<ITodasListaDeSelecao<Municipio>>();

                // Only Nome is read as search text; apart from Estado, the other fields of the
                // posted Municipio are not used.
                var pesquisa = municipio.Nome;

                // All five conditions share the same text, the Contem operation and the Or
                // criterion, so one text is tried against code, name, country, state and IBGE
                // code. Example: the text "12" can meet a code or IBGE code containing 12 even
                // when no name contains it.
                var condicao = new List<CondicaoListaDeSelecao>
                {
                    new CondicaoListaDeSelecao
                    {
                        // nameof keeps each property name in step with the Municipio class if a
                        // property is renamed.
                        Propriedade = nameof(Municipio.Codigo),
                        Operacao = CondicaoOperacaoEnum.Contem,
                        CriterioConsulta = CriterioConsultaEnum.Or,
                        ValorDaPropriedade = pesquisa

                    },
                    new CondicaoListaDeSelecao
                    {
                        Propriedade = nameof(Municipio.Nome),
                        Operacao = CondicaoOperacaoEnum.Contem,
                        CriterioConsulta = CriterioConsultaEnum.Or,
                        ValorDaPropriedade = pesquisa

                    },
                    new CondicaoListaDeSelecao
                    {
                        Propriedade = nameof(Municipio.Pais),
                        Operacao = CondicaoOperacaoEnum.Contem,
                        CriterioConsulta = CriterioConsultaEnum.Or,
                        ValorDaPropriedade = pesquisa

                    },
                    new CondicaoListaDeSelecao
                    {
                        Propriedade = nameof(Municipio.Estado),
                        Operacao = CondicaoOperacaoEnum.Contem,
                        CriterioConsulta = CriterioConsultaEnum.Or,
                        ValorDaPropriedade = pesquisa

                    },
                    new CondicaoListaDeSelecao
                    {
                        Propriedade = nameof(Municipio.CodigoIbge),
                        Operacao = CondicaoOperacaoEnum.Contem,
                        CriterioConsulta = CriterioConsultaEnum.Or,
                        ValorDaPropriedade = pesquisa

                    },
                };
                
                // "Estado" and the posted state go to ObterPor as arguments separate from the Or
                // conditions.
                var dataCategoria = servicoMunicipio.ObterPor("Estado", municipio.Estado, condicao);
                return Ok(new
                {
                    Dados = dataCategoria
                });
            }
            catch (Exception ex)
            {
                return Conflict(new
                {
                    Message = ex.Message,
                });
            }
        }
    }
}
