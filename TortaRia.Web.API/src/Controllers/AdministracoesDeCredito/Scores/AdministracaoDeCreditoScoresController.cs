/*
 * Exposes HTTP endpoints for credit score administration: listing scores by filter, loading the
 * detail sections of one score, running a score consultation for partners under an agreement,
 * downloading a score's PDF report, and supplying combo data for the filter screen. Each action
 * resolves its services from the injected IServiceProvider at call time, checks a permission, then
 * delegates to IServicoAdministracaoCreditoScore or a related service. Every public action catches
 * any exception and answers 409 Conflict with the exception message, so validation failures thrown
 * inside the actions also reach the client that way.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesDeCredito.Scores;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.RelatoriosScore;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;

namespace TortaRia.Web.API.Controllers.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Every route is under api/AdministracaoDeCreditoScores and requires an authenticated user.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class AdministracaoDeCreditoScoresController(IServiceProvider service) : AppController
    {
        /// <summary>
        /// Services are looked up per action rather than injected individually, so an unregistered
        /// service surfaces as null or an exception only when that action runs.
        /// </summary>
        private readonly IServiceProvider _service = service;
        /// <summary>
        /// Reassigned at the start of each checked action, so its value never carries meaning
        /// between actions.
        /// </summary>
        private IPermissao _permissao;

        /// <summary>
        /// Listing endpoint; the filter arrives in the POST body.
        /// </summary>
        [Route("obterPorFiltro"), HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroAdministracaoCreditoScore filtro)
        {
            try
            {
                // Read-only access to AdminCreditoScore is the permission checked by the listing,
                // detail and report actions.
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoScore, TipoDePermissaoEnum.SomenteLeitura);

                // Overrides whatever the client sent, so the service always receives a filter
                // asking for combo data.
                filtro.PreencherCombos = true;
                var servico = _service.GetService<IServicoAdministracaoCreditoScore>();
                // Results are sorted by Codigo descending, so a score with code 12 appears before
                // one with code 7.
                var administracaoDeCreditoScores = servico.ObterPor(filtro).OrderByDescending(x => x.Codigo);
                return Ok(new { AdministracaoCreditoScores = administracaoDeCreditoScores });

            }
            catch (Exception exc)
            {
                // The same Conflict-with-message shape is used by every action in this controller.
                return Conflict(new { message = exc.Message });
            }
        }

        [Route("obterLinhas"), HttpPost]
        public IActionResult ObterLinhas([FromBody] AdministracaoDeCreditoScoresDto administracaoDeCreditoScoresDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoScore, TipoDePermissaoEnum.SomenteLeitura);

                // An empty or missing list is rejected here, before FirstOrDefault below could
                // return null.
                if (administracaoDeCreditoScoresDto.AdministracaoCreditoScores == null || !administracaoDeCreditoScoresDto.AdministracaoCreditoScores.Any()) throw new Exception("Nenhum score encontrado para obter linhas");
                var servico = _service.GetService<IServicoAdministracaoCreditoScore>();
                // Only the first score in the list is used; any further entries are ignored.
                var scoreCodigo = administracaoDeCreditoScoresDto.AdministracaoCreditoScores.FirstOrDefault().Codigo;
                var adminCrediScoreCadastro = servico.ObterCadastro(scoreCodigo);
                var adminCreditoScoreCobrancaEmAbertos = servico.ObterCobrancasEmAberto(scoreCodigo);
                var adminCreditoScoreProtestos = servico.ObterProtestos(scoreCodigo);
                var adminCreditoScoreDebitos = servico.ObterDebitos(scoreCodigo);
                var adminCreditoScoreAtividades = servico.ObterAtividade(scoreCodigo);
                var adminCreditoScoreEmpresas = servico.ObterEmpresas(scoreCodigo);
                var adminCreditoScoreSocios = servico.ObterSocios(scoreCodigo);
                var adminCreditoScoreEnderecos = servico.ObterEnderecos(scoreCodigo);
                var adminCreditoScoreContatos = servico.ObterContatos(scoreCodigo);  
                var adminCreditoScoreUltimaConsultas = servico.ObterUltimasConsultas(scoreCodigo);    

                // A fresh DTO carries only the ten detail sections; the selected scores from the
                // request are not echoed back.
                var adminCreditoScoresDto = new AdministracaoDeCreditoScoresDto
                {
                   AdministracaoCreditoScoreCadastro = adminCrediScoreCadastro,
                   AdministracaoCreditoScoreCobrancaEmAbertos = adminCreditoScoreCobrancaEmAbertos,
                   AdministracaoCreditoScoreProtestos = adminCreditoScoreProtestos,
                   AdministracaoCreditoScoreDebitos = adminCreditoScoreDebitos,
                   AdministracaoCreditoScoreAtividades = adminCreditoScoreAtividades,
                   AdministracaoCreditoScoreEmpresas = adminCreditoScoreEmpresas,
                   AdministracaoCreditoScoreSocios = adminCreditoScoreSocios,
                   AdministracaoCreditoScoreEnderecos = adminCreditoScoreEnderecos,
                   AdministracaoCreditoScoreContatos = adminCreditoScoreContatos ,
                   AdministracaoCreditoScoreUltimaConsultas = adminCreditoScoreUltimaConsultas    
                };

                // The payload is wrapped under the property name result.
                return Ok(new { result = adminCreditoScoresDto });
            }
            catch (Exception exc)
            {
                return Conflict(new { message = exc.Message });
            }
        }

        /// <summary>
        /// Triggers a new consultation rather than reading stored data.
        /// </summary>
        [Route("processarScore"), HttpPost]
        public IActionResult ProcessarScore( [FromBody] AdministracaoDeCreditoScoresDto administracaoDeCreditoScoresDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // Unlike the other actions, this one checks the AdminCreditoScoreConsultar
                // permission.
                _permissao?.TemPermisssao(Seguranca.AdminCreditoScoreConsultar, TipoDePermissaoEnum.SomenteLeitura);

                // A Convenio of 0 is treated as no agreement selected.
                if (administracaoDeCreditoScoresDto.Convenio == 0) throw new Exception("Por valor selecione um convênio");
                if (administracaoDeCreditoScoresDto.Parceiros == null || !administracaoDeCreditoScoresDto.Parceiros.Any()) throw new Exception("Nenhum parceiro selecionado para consultar");

                var servico = _service.GetService<IServicoAdministracaoCreditoScore>();
                var servicoConvenioAdminCredito = _service.GetService<IServicoDeConvenioAdminCredito>();
                // The agreement entity is loaded by its code and passed whole to the processing
                // service along with the partner list.
                var convenioAdminCredito = servicoConvenioAdminCredito.ObterPor(administracaoDeCreditoScoresDto.Convenio);

                // Success returns a fixed message; no score data is returned, so the client must
                // call the listing again to see results.
                servico.ProcessarScore(convenioAdminCredito, administracaoDeCreditoScoresDto.Parceiros);

                return Ok(new { message = "Consulta realizada com sucesso!" });
            }
            catch (Exception exc)
            {
                return Conflict(new { message = exc.Message });
            }
        }

        [Route("obterRelatorio"), HttpPost]
        public IActionResult ObterRelatorio([FromBody] AdministracaoDeCreditoScoresDto administracaoDeCreditoScoresDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoScore, TipoDePermissaoEnum.SomenteLeitura);

                // As in ObterLinhas, the list must be non-empty and only its first score is
                // reported.
                if (administracaoDeCreditoScoresDto.AdministracaoCreditoScores == null || !administracaoDeCreditoScoresDto.AdministracaoCreditoScores.Any()) throw new Exception("Nenhum score selecionad para gerar relatorio");
                var score = administracaoDeCreditoScoresDto.AdministracaoCreditoScores.FirstOrDefault();
                var adminCreditoScoreRelatorio = ObterRelatorioPdf(score);

                // Marks the response as a download; File below also sets a file name from the
                // third argument.
                var contentDisposition = new ContentDispositionHeaderValue("attachment");
                Response.Headers[HeaderNames.ContentDisposition] = contentDisposition.ToString();
                Response.StatusCode = StatusCodes.Status200OK;
                contentDisposition.SetHttpFileName(adminCreditoScoreRelatorio.Nome ?? "");
                // A null Conteudo is sent as an empty byte array rather than failing, and a null
                // name becomes an empty string.
                return File(adminCreditoScoreRelatorio.Conteudo ?? [], "application/pdf", adminCreditoScoreRelatorio?.Nome ?? "");
            }
            catch (Exception exc)
            {
                return Conflict(new { message = exc.Message });
            }
        }

        /// <summary>
        /// Builds the report file for one score; the PDF bytes come from IServicoRelatorioScore as
        /// a memory stream.
        /// </summary>
        private Arquivo ObterRelatorioPdf( AdministracaoCreditoScore score ) {
            // GetRequiredService throws when the service is not registered; the exception reaches
            // ObterRelatorio's catch and becomes a Conflict.
            var servico = _service.GetRequiredService<IServicoRelatorioScore>();
            var relatorioMemoryStream = servico.ObterRelatorioPdf(score);
            // The name combines the partner name passed through RemovaEspacos and RemovaSimbolos,
            // the day as ddMMyyyy and the time as HHmmss in 24-hour form, giving names such as
            // Relatorio_De_Administração_De_Crédito_<partner>_<ddMMyyyy>_<HHmmss>.pdf.
            var administracaoCreditoScoreRelatorio = new Arquivo()
            {
                ConteudoMemoryStream = relatorioMemoryStream,
                Nome = $"Relatorio_De_Administração_De_Crédito_{score.ParceiroNome.RemovaEspacos().RemovaSimbolos()}_{DateTime.Today:ddMMyyyy}_{DateTime.Now:HHmmss}.pdf"
            };
            return administracaoCreditoScoreRelatorio;
        }


        /// <summary>
        /// GET endpoint feeding the filter screen's drop-downs; the result is wrapped under
        /// Resultado.
        /// </summary>
        [Route("obterDadosAuxiliares"), HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var DadosAuxiliaresFiltroDto = ObterDadosAuxiliaresFiltro();

                return Ok(new { Resultado = DadosAuxiliaresFiltroDto });
            }
            catch (Exception exc)
            {
                return Conflict(new { message = exc.Message });
            }
        }

        /// <summary>
        /// Builds three combo lists: entity types and risk types from enumerations, and agreements
        /// from the agreement service.
        /// </summary>
        private AdministracaoDeCreditoScoresFiltroDto ObterDadosAuxiliaresFiltro()
        {
            var todosOsEnum = _service.GetService<ITodosOsEnumeradores>();
            var servicoDeConvenio = _service.GetService<IServicoDeConvenioAdminCredito>();

            // Each enum entry becomes a combo item whose Codigo is its ID converted to int and
            // then to text, so an entry with ID 3 yields "3", with the entry's Description as
            // label.
            var entidadesEnum = todosOsEnum.ObterTodos<EntidadeAdminEnum>();
            var entidades = entidadesEnum.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();

            var tiposDeRiscosEnums = todosOsEnum.ObterTodos<TipoRiscoCreditoEnum>();
            var tiposDeRiscos = tiposDeRiscosEnums.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();
            // Only agreements that are not inactive and have HabilitaOnlineApi set are offered,
            // since these are the ones the consultation flow works with.
            var convenios = servicoDeConvenio.ObterTodos().Where(f => f.Inativo == false && f.HabilitaOnlineApi == true).ToList();
            var conveniosCombo = convenios.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.Descricao
            }).ToList();

            // The three lists are returned together so the client fills all filter combos from one
            // request.
            var administracaoDeCreditoScoresFiltroDto = new AdministracaoDeCreditoScoresFiltroDto { Entidades = entidades, TiposDeRisco = tiposDeRiscos, Convenios = conveniosCombo };
            return administracaoDeCreditoScoresFiltroDto;
        }
    }
}
