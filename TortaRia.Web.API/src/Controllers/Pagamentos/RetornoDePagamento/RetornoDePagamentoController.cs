/*
 * Exposes HTTP endpoints for payment return records: filtering them, listing their occurrences and
 * linked payment entries, importing one uploaded file or all pending returns for a contract, and
 * removing, validating, cancelling or processing a selection. Each action resolves its domain
 * services from the injected IServiceProvider at call time, runs an optional permission check,
 * then delegates to IServicoDeRetornoDePagamento. Any exception raised inside an action, whether
 * from input checks, the permission call or the services, is turned into a 409 Conflict carrying
 * only the exception message, and successes return 200 with either a data or a message property.
 * The private helpers build the default filter screen data and resolve the contract used by the
 * import actions.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.RetornoDePagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Infra.Arquivos.Arquivos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Controllers.Pagamentos.RetornoDePagamento
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class RetornoDePagamentoController : AppController
    {
        /// <summary>
        /// Container used as a service locator by every action and helper, so a missing
        /// registration only surfaces when an action runs.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of each guarded action; no method reads it across calls.
        /// </summary>
        private IPermissao? _permissao;
        public RetornoDePagamentoController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroRetornoDePagamento filtro)
        {
            try
            {
                // The null-conditional call means the permission check runs only when an
                // IPermissao is resolved. Any exception it throws is caught below and answered as
                // a Conflict.
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura, true);

                // Forced to true whatever the client sent, before the filter reaches the service.
                filtro.PreencherCombo = true;
                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                // Results come newest code first, e.g. codes 3, 7, 5 are returned as 7, 5, 3.
                var response = servico.ObterPor(filtro).OrderByDescending(x => x.Codigo).ToList() ?? new List<RetornoDeOrdemDePagamento>();
                return Ok(new { data = response });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("obterOcorrencias")]
        [HttpPost]
        public IActionResult ObterOcorrencias([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                // The selection must have at least one entry; an empty or missing list is reported
                // as a Conflict with this message.
                if (retornoDePagamentoDto.RetornosDePagamento == null || !retornoDePagamentoDto.RetornosDePagamento.Any())
                    throw new Exception("Nenhum retorno de pagamento Selecionado");

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                // Only the first selected return is used; any further entries in the list are
                // ignored.
                var retornoPagamento = retornoDePagamentoDto.RetornosDePagamento.FirstOrDefault();
                var ocorrencias = servico.ObterOcorrenciaDoRetornoDePagamento(retornoPagamento.Codigo, true);

                return Ok(new { data = ocorrencias });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("obterLancamentoPagamento")]
        [HttpPost]
        public IActionResult ObterLancamentoPagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                // At least one occurrence must be selected, otherwise the request ends as a
                // Conflict.
                if (retornoDePagamentoDto.OcorrenciasDoRetornoDeOrdemDePagamento == null || !retornoDePagamentoDto.OcorrenciasDoRetornoDeOrdemDePagamento.Any())
                    throw new Exception("Nenhuma ocorrencia do retorno de pagamento selecionada");

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                // As in ObterOcorrencias, only the first selected occurrence is looked up; its
                // boleto and return id identify the payment entry.
                var ocorrenciasDoRetornoDeOrdemDePagamento = retornoDePagamentoDto.OcorrenciasDoRetornoDeOrdemDePagamento.FirstOrDefault();
                var lancamentoPagamento = servico.ObterLancamentoPagamento(ocorrenciasDoRetornoDeOrdemDePagamento.Boleto, ocorrenciasDoRetornoDeOrdemDePagamento.RetornoPagamento_Id, true);
                return Ok(new { data = lancamentoPagamento });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("importarRetornoDePagamento")]
        [HttpPost]
        public IActionResult ImportarRetornoDePagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            // Declared outside the try so the finally block can see the written file's name; it
            // stays empty if the failure happens before the file is written.
            var nomeNovoArquivo = string.Empty;
            try
            {
                // Both the name and the content must be non-empty before any service is touched.
                if (string.IsNullOrEmpty(retornoDePagamentoDto.NomeArquivo) || string.IsNullOrEmpty(retornoDePagamentoDto.ConteudoArquivo))
                    throw new Exception("Nenhum arquivo selecionado para importar");

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamentoAdd, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                var servicoArquivo = _service.GetService<IServicoDeInfraArquivo>();
                // Throws for a non-positive ContratoId, so the import stops before anything is
                // written to disk.
                var contrato = ObterContrato(retornoDePagamentoDto.ContratoId);
                // Keeps only the last path segment, e.g. "pasta/retorno.ret" becomes
                // "retorno.ret", so the client cannot choose a directory; "." and ".." are
                // rejected next because they still name a directory.
                var nomeArquivo = Path.GetFileName(retornoDePagamentoDto.NomeArquivo);
                if (string.IsNullOrEmpty(nomeArquivo) || nomeArquivo == "." || nomeArquivo == "..")
                    throw new Exception("Nome de arquivo inválido");
                var caminhoCompleto = servicoArquivo.CombinarComCaminhoTemporario(nomeArquivo);
                // The name returned by EscreverArquivo, not the computed path, is what the service
                // reads and what is later removed.
                nomeNovoArquivo = servicoArquivo.EscreverArquivo(caminhoCompleto, retornoDePagamentoDto.ConteudoArquivo);
                // The import reads the file from disk, so this call has to come after the write
                // and before the removal.
                servico.Aberto(contrato, nomeNovoArquivo);

                servicoArquivo.Remover(nomeNovoArquivo);

                return Ok(new { message = "Retorno importado com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
            finally
            {
                // Runs on success and on failure, so the temporary file is removed even when
                // Aberto throws.
                RemoverArquivo(nomeNovoArquivo);
            }
        }

        [Route("importarTodosRetornoDePagamento")]
        [HttpPost]
        public IActionResult ImportarTodosRetornoDePagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamentoAdd, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                var contrato = ObterContrato(retornoDePagamentoDto.ContratoId);

                // Imports every pending return for the contract; no file is sent by the client for
                // this action.
                servico.ProcessarRetornoAutomatico(contrato);

                return Ok(new { message = "Retornos importados com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        /// <summary>
        /// Resolves the file service again instead of reusing the one from the action, since it is
        /// called from a finally block where that variable is out of scope.
        /// </summary>
        private void RemoverArquivo(string nomeNovoArquivo)
        {
            var servicoArquivo = _service.GetService<IServicoDeInfraArquivo>();

            servicoArquivo.Remover(nomeNovoArquivo);
        }

        [Route("removerRetornoDePagamento")]
        [HttpPost]
        public IActionResult RemoverRetornoDePagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                if (retornoDePagamentoDto.RetornosDePagamento == null || !retornoDePagamentoDto.RetornosDePagamento.Any())
                    throw new Exception("Nenhum retorno de pagamento selecionado para remover");

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamentoRemove, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                // The whole selection is handed over as is; the controller does not check the
                // individual entries.
                servico.Remover(retornoDePagamentoDto.RetornosDePagamento);
                return Ok(new { message = "Retorno(s) removido(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("validarRetornoDePagamento")]
        [HttpPost]
        public IActionResult ValidarRetornoDePagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                if (retornoDePagamentoDto.RetornosDePagamento == null || !retornoDePagamentoDto.RetornosDePagamento.Any())
                    throw new Exception("Nenhum retorno de pagamento selecionado para validar");

                _permissao = _service.GetService<IPermissao>();
                // Validation, cancellation and processing each check their own Seguranca entry, so
                // a user may be allowed one of these actions and not the others.
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamentoValidar, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                servico.Validar(retornoDePagamentoDto.RetornosDePagamento);
                return Ok(new { message = "Retorno(s) validado(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("cancelarRetornoDePagamento")]
        [HttpPost]
        public IActionResult CancelarRetornoDePagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                if (retornoDePagamentoDto.RetornosDePagamento == null || !retornoDePagamentoDto.RetornosDePagamento.Any())
                    throw new Exception("Nenhum retorno de pagamento selecionado para cancelar");

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamentoCancelar, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                servico.Cancelar(retornoDePagamentoDto.RetornosDePagamento);
                return Ok(new { message = "Retorno(s) cancelado(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("processarRetornoDePagamento")]
        [HttpPost]
        public IActionResult ProcessarRetornoDePagamento([FromBody] RetornoDePagamentoDto retornoDePagamentoDto)
        {
            try
            {
                if (retornoDePagamentoDto.RetornosDePagamento == null || !retornoDePagamentoDto.RetornosDePagamento.Any())
                    throw new Exception("Nenhum retorno de pagamento selecionado para processar");

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoRetOrdemPagamentoProcessar, TipoDePermissaoEnum.SomenteLeitura, true);

                var servico = _service.GetService<IServicoDeRetornoDePagamento>();
                servico.Processar(retornoDePagamentoDto.RetornosDePagamento);

                return Ok(new { message = "Retorno(s) processado(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                // Takes no input; everything comes from stored parameters, the current user and
                // the current date.
                var filtro = ObterDadosAuxiliaresFiltro();
                return Ok(new { data = filtro });
            }
            catch (Exception ex)
            {
                return Conflict(new { message = ex.Message });
            }
        }

        private RetornoDePagamentoFiltroDto ObterDadosAuxiliaresFiltro()
        {
            var servico = _service.GetService<IServicoDeParametro>();
            // A null parameter set is tolerated below by falling back to false for the SAP boleto
            // flag.
            var parametros = servico.Obter();

            // The default date range covers yesterday and today, both at midnight because
            // DateTime.Today has no time part.
            var filtro = new RetornoDePagamentoFiltroDto()
            {
                DataOrdemInicio = DateTime.Today.AddDays(-1),
                DataOrdemFim = DateTime.Today,
                ContratoDePagamento = ObterContratoPadrao(),
                NaoUtilizarFuncionalidadeBoletosSap = parametros != null ? parametros.NaoUtilizarFuncionalidadeBoletosSap : false
            };

            return filtro;
        }

        private ContratoBancarioDePagamento ObterContratoPadrao()
        {
            var servicoDoContrato = _service.GetService<IServicoDoContrato>();
            var servicoDeParametros = _service.GetService<IServicoDeParametrosGerais>();
            var filiais = ObterFiliais();

            var contratos = servicoDoContrato.ObterTodos();
            // Missing general parameters are replaced by a new ParametroGeral, so the flag takes
            // that object's initial value.
            var parametrosGerais = servicoDeParametros.Obter() ?? new ParametroGeral();

            // When the general parameter limits titles to the user's branches, the default
            // contract must also belong to one of them; otherwise the first contract marked as
            // default wins. Either branch yields null when nothing matches, and the filter then
            // carries no contract.
            var contrato = parametrosGerais.ExibirSomenteTituloFilialUsuario
                ? contratos.FirstOrDefault(x => x.ContratoPadrao && filiais.Select(f => f.Codigo).Contains(x.CodigoDaFilial))
                : contratos.FirstOrDefault(x => x.ContratoPadrao);

            return contrato;
        }

        private List<MeldeVel.Dominio.Filiais.Filial> ObterFiliais()
        {
            var usuario = _service.GetService<MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado>();
            var servicoFilial = _service.GetService<MeldeVel.Dominio.Filiais.IServicoDeFilial>();
            // Without a branch service an empty list is returned, which makes the
            // branch-restricted lookup above find no contract.
            if (servicoFilial == null) return new List<MeldeVel.Dominio.Filiais.Filial>();

            // Branches are looked up by the connected user's UserName.
            var filiais = servicoFilial.ObterPorUsuario(usuario.UserName);
            return filiais;
        }

        private ContratoBancarioDePagamento ObterContrato(int contratoId)
        {
            // Ids of zero or less, e.g. 0 when no contract was chosen, end the request with this
            // message.
            if (contratoId <= 0) throw new Exception("Não existe contrato selecionado!");

            var servico = _service.GetService<IServicoDoContrato>();
            // An unknown id yields a new empty ContratoBancarioDePagamento rather than null, so
            // the import services always receive an object.
            var contrato = servico.ObterPorCodigo(contratoId, false) ?? new ContratoBancarioDePagamento();
            return contrato;
        }
    }
}
