/*
 * Serves VAN online file-name lookups over HTTP POST, each action resolving IServicoVanOnlineApi
 * from the request's service provider and relaying its results. The name lookup filters the
 * service's list of valid names by a marker inside each name, then ObterSugestao turns the first
 * match of each kind into a suggested remittance name. The other two actions either fill a
 * template with bank data and build a name from it, or pass a name and template pair to the
 * service for validation. Every action turns any exception into a 409 response that carries the
 * exception message.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.IntegracaoVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

namespace TortaRia.Web.API.Controllers.IntegracaosVanOnline.Layouts
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ApiDeIntegracaoVanOnlineController : AppController
    {
        /// <summary>
        /// Root provider injected by the framework; each action resolves its service from it at
        /// call time.
        /// </summary>
        private readonly IServiceProvider _service;

        public ApiDeIntegracaoVanOnlineController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterNomeArquivoVan")]
        [HttpPost]
        public IActionResult ObterNomeArquivoVan([FromBody] VanOnlineApiDto vanOnlineApiDto)
        {
            try
            {
                // GetRequiredService throws when the service is not registered, and the catch
                // below returns that as 409.
                var servicoVanOnlineApi = _service.GetRequiredService<IServicoVanOnlineApi>();

                var nomeBaseDeCobranca = string.Empty;
                var nomeBaseDeRetorno = string.Empty;
                var nomeBaseDeDDA = string.Empty;
                var nomeBaseDeExtratoBancario = string.Empty;

                var sugestaoDeCobranca = string.Empty;
                var sugestaoDeRetorno = string.Empty;
                var sugestaoDeDDA = string.Empty;
                var sugestaoDeExtratoBancario = string.Empty;

                // A van code of 0 returns before the service is called, with the same eight keys
                // as the normal path, all set to empty strings.
                if (vanOnlineApiDto.CodigoDaVan == 0)
                {
                    return Ok(new
                    {
                        arquivoCobranca = nomeBaseDeCobranca,
                        arquivoRetorno = nomeBaseDeRetorno,
                        arquivoDDA = nomeBaseDeDDA,
                        arquivoExtrato = nomeBaseDeExtratoBancario,
                        SugestaoArquivoCobranca = sugestaoDeCobranca,
                        SugestaoArquivoRetorno = sugestaoDeRetorno,
                        SugestaoArquivoDDA = sugestaoDeDDA,
                        SugestaoArquivoExtrato = sugestaoDeExtratoBancario,
                    });
                }

                // Every branch below filters this one list by a substring of each name; the match
                // is case-sensitive, so lowercase markers are not found.
                var lstValidos = servicoVanOnlineApi.ObterNomeDoArquivoVan(vanOnlineApiDto.CodigoDaVan, vanOnlineApiDto.BancoNumero, vanOnlineApiDto.Agencia, vanOnlineApiDto.Conta);



                // TipoIntegracao must match a case exactly, including case; any other value, null
                // included, leaves all eight fields empty even though the lookup above has already
                // run.
                switch (vanOnlineApiDto.TipoIntegracao)
                {
                    case "cobranca":
                        {
                            // Markers are plain substrings, so a name containing both COB and RCO
                            // lands in both lists.
                            var lstCobrancaValido = lstValidos.Where(x => x.Contains("COB")).ToList();
                            var lstRetornoValido = lstValidos.Where(x => x.Contains("RCO")).ToList();

                            // Example: valid names COB_01.txt, RCO_01.txt and COB_02.txt give
                            // arquivoCobranca "COB_01.txt, COB_02.txt" and arquivoRetorno
                            // "RCO_01.txt"; an empty list gives an empty string.
                            nomeBaseDeCobranca = string.Join(", ", lstCobrancaValido);
                            nomeBaseDeRetorno = string.Join(", ", lstRetornoValido);

                            var templateBaseCobranca = lstCobrancaValido.FirstOrDefault();
                            // When there is no RCO name, the return suggestion is built from the
                            // first COB name, so both suggestions come from the same base.
                            var templateBaseRetorno = lstRetornoValido.FirstOrDefault() ?? templateBaseCobranca;

                            sugestaoDeCobranca = ObterSugestao(servicoVanOnlineApi, templateBaseCobranca);
                            sugestaoDeRetorno = ObterSugestao(servicoVanOnlineApi, templateBaseRetorno);
                        }
                        break;
                    case "pagamento":
                        {
                            var lstPagemntoValidos = lstValidos.Where(x => x.Contains("PAG")).ToList();
                            var lstFechamentoValido = lstValidos.Where(x => x.Contains("RPG")).ToList();

                            // Payment names reuse the cobranca and retorno response keys, so the
                            // client reads PAG matches from arquivoCobranca and RPG matches from
                            // arquivoRetorno.
                            nomeBaseDeCobranca = string.Join(", ", lstPagemntoValidos);
                            nomeBaseDeRetorno = string.Join(", ", lstFechamentoValido);
                            // Only the first DDA name is kept, and it is not joined. When there is
                            // none it is null rather than an empty string, and ObterSugestao then
                            // gives an empty suggestion.
                            nomeBaseDeDDA = lstValidos.FirstOrDefault(x => x.Contains("DDA"));

                            var templateBasePagamento = lstPagemntoValidos.FirstOrDefault();
                            // Same fallback as the cobranca branch: with no RPG name, the
                            // fechamento suggestion is derived from the first PAG name.
                            var templateBaseFechamento = lstFechamentoValido.FirstOrDefault() ?? templateBasePagamento;

                            sugestaoDeCobranca = ObterSugestao(servicoVanOnlineApi, templateBasePagamento);
                            sugestaoDeRetorno = ObterSugestao(servicoVanOnlineApi, templateBaseFechamento);
                            sugestaoDeDDA = ObterSugestao(servicoVanOnlineApi, nomeBaseDeDDA);
                        }
                        break;
                    case "extrato":
                        {
                            // As with DDA, only the first EXT name is used, and it stays null when
                            // there is none.
                            var extratoValido = lstValidos.FirstOrDefault(x => x.Contains("EXT"));
                            nomeBaseDeExtratoBancario = extratoValido;
                            sugestaoDeExtratoBancario = ObterSugestao(servicoVanOnlineApi, extratoValido);
                        }
                        break;
                }

                return Ok(new
                {
                    arquivoCobranca = nomeBaseDeCobranca,
                    arquivoRetorno = nomeBaseDeRetorno,
                    arquivoDDA = nomeBaseDeDDA,
                    arquivoExtrato = nomeBaseDeExtratoBancario,
                    SugestaoArquivoCobranca = sugestaoDeCobranca,
                    SugestaoArquivoRetorno = sugestaoDeRetorno,
                    SugestaoArquivoDDA = sugestaoDeDDA,
                    SugestaoArquivoExtrato = sugestaoDeExtratoBancario,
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

        /// <summary>
        /// Guards the service call: a null, empty or whitespace base name returns an empty
        /// suggestion without calling ObterSugestaoDeNomeParaRemessaVan. This is how branches with
        /// no matching name end up with "" as their suggestion.
        /// </summary>
        private static string ObterSugestao(
            IServicoVanOnlineApi servicoVanOnlineApi,
            string nomeBase)

        {
            return string.IsNullOrWhiteSpace(nomeBase)
                ? string.Empty
                : servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(nomeBase);
        }

        [Route("obterNomeArquivoEsperadoPorTemplate")]
        [HttpPost]
        public IActionResult ObterNomeArquivoEsperadoPorTemplate([FromBody] VanOnlineApiDto vanOnlineApiDto)
        {
            try
            {
                var servicoVanOnlineApi = _service.GetRequiredService<IServicoVanOnlineApi>();


                // Fills the return-file template with the request's bank number, branch and
                // account.
                var nome = servicoVanOnlineApi.AplicarVariaveisBancarias(vanOnlineApiDto.TemplateNomeArquivoRetorno, vanOnlineApiDto.BancoNumero, vanOnlineApiDto.Agencia, vanOnlineApiDto.Conta);


                // Both sequence values are set to 1, so the returned name is the one produced for
                // that sequence pair from the filled template.
                var objeto = new NomeDeArquivoDeRemessa
                {
                    SequenciaDaRemessa = 1,
                    SequenciaDoArquivo = 1,

                    TeamplateDoArquivo = nome,
                };
                var nomeValidoDoArquivo = objeto.ObternhaUmNomeValido();



                // The result is returned under the ArquivoCobranca key, the only field in this
                // response.
                return Ok(new
                {
                    ArquivoCobranca = nomeValidoDoArquivo,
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

        [Route("validarNomeArquivoVanComNomeArquivoRemessaSeNecessario")]
        [HttpPost]
        public IActionResult ValidarNomeArquivoVanComNomeArquivoRemessaSeNecessario([FromBody] VanOnlineApiDto vanOnlineApiDto)
        {
            try
            {
                var servicoVanOnlineApi = _service.GetRequiredService<IServicoVanOnlineApi>();
                var nomeArquivoVan = vanOnlineApiDto.NomeSugestaoArquivoVan;
                var templateNomeArquivoREmessa = vanOnlineApiDto.TemplateNomeArquivoRemessa;

                // The name and template go to the service unchanged, and whatever DTO it returns
                // becomes the 200 body.
                var responseDto = servicoVanOnlineApi.ValidarNomeArquivoRemessaComNomeArquivoVan(nomeArquivoVan, templateNomeArquivoREmessa);

                return Ok(responseDto);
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
