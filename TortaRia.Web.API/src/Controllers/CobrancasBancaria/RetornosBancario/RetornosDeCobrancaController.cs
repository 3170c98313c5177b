/*
 * Exposes HTTP endpoints for bank collection return files: listing and inspecting imported
 * returns, importing one uploaded file or running an import for a contract without one, and moving
 * selected returns through removal, validation, processing, cancellation and credit or advance
 * decisions. Each action resolves its services from the injected provider at call time, checks a
 * permission code through IPermissao when that service is registered, checks the request body, and
 * hands the work to IServicoDeRetornoDeCobranca. Most actions load the bank contract through
 * ObterContrato, and its settings steer the flow, such as whether a credit date may be set or how
 * closed instalments are treated. Every action turns any exception into a 409 Conflict carrying
 * only the exception message. Validation and processing also mark the selected returns as errored
 * when they fail.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.RetornosBancario;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.RetornosBancario
{
    /// <summary>
    /// The route resolves to api/RetornosDeCobranca plus each action's segment, and Authorize
    /// rejects unauthenticated callers before any action runs. Every action except
    /// obterDadosAuxiliares is a POST that takes its input from the JSON body.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class RetornosDeCobrancaController : AppController
    {
        /// <summary>
        /// Services are pulled from this provider inside each action rather than injected one by
        /// one, so a service that is not registered comes back null. Only the permission lookup
        /// tolerates that; elsewhere the null leads to an exception that the action reports as a
        /// Conflict.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of each action that checks permissions, so no request relies on
        /// a value left by another.
        /// </summary>
        private IPermissao _permissao;

        public RetornosDeCobrancaController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Returns the returns matching the filter, highest code first, together with three flags
        /// read from the selected contract.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public  IActionResult ObterPorFiltro([FromBody] FiltroRetornoCobranca filtro)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Ret, TipoDePermissaoEnum.SomenteLeitura);

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                // The filter always reaches the service with PreencherCombo set, whatever the
                // client posted.
                filtro.PreencherCombo = true;
                // OrderByDescending is deferred, so the sort runs when the response is serialized,
                // after this method has returned.
                var retornosDeCobranca = servicoDeRetorno.ObterPor(filtro).OrderByDescending(x => x.Codigo);
                // A ContratoId of zero or less fails here with a Conflict, even though the returns
                // were already queried.
                var contrato = ObterContrato(filtro.ContratoId);
                var auxiliares = ObterAuxiliaresRetorno(contrato);

                return Ok(new
                {
                    retornosDeCobranca,
                    auxiliares
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Copies only the three contract flags into an otherwise default filter DTO. For an id the
        /// service could not find, ObterContrato supplies a new ContratoBancario, so the flags come
        /// out as that type's defaults.
        /// </summary>
        private RetornosDeCobrancaFiltroDto ObterAuxiliaresRetorno(ContratoBancario contrato)
        {
            var dto = new RetornosDeCobrancaFiltroDto();

            dto.HabilitaCentroDeCusto = contrato.HabilitaCentroDeCusto;
            dto.PermiteAlterarCentroDeCustoDocumentoRetorno = contrato.PermiteAlterarCentroDeCustoDocumentoRetorno;
            dto.PermitirInformarDebitoDaContaDoBanco = contrato.PermitirInformarDebitoDaContaDoBanco;
            return dto;
        }

        /// <summary>
        /// Only the first selected return is used; any further entries in RetornosCobranca are
        /// ignored.
        /// </summary>
        [Route("obterOcorrencias")]
        [HttpPost]
        public IActionResult ObterOcorrencias([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Ret, TipoDePermissaoEnum.SomenteLeitura);

                // An empty list is rejected here, so FirstOrDefault below never returns null for
                // lack of elements.
                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno informado!");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                var retornoSelecionado = retornosDeCobrancaDto.RetornosCobranca.FirstOrDefault();
                // Occurrences come back in ascending code order, unlike the return list and the
                // accounting entries, which are sorted descending.
                var ocorrencias = servicoDeRetorno.ObterOcorrencias(retornoSelecionado.Codigo).OrderBy(x => x.Codigo);
                return Ok(new
                {
                   ocorrencias
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Follows the same single-return rule as ObterOcorrencias, but sorts the accounting
        /// entries by descending code.
        /// </summary>
        [Route("obterLancamentos")]
        [HttpPost]
        public IActionResult ObterLancamentos([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Ret, TipoDePermissaoEnum.SomenteLeitura);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno informado!");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                var retornoSelecionado = retornosDeCobrancaDto.RetornosCobranca.FirstOrDefault();
                var lancamentosContabeis = servicoDeRetorno.ObterLancamentoContabil(retornoSelecionado.Codigo).OrderByDescending(x => x.Codigo);
                return Ok(new
                {
                   lancamentosContabeis
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Builds combo options for the boleto modalities the contract is licensed for. When the
        /// general configuration does not allow choosing the portfolio modality on import, the
        /// options narrow to the contract's own modality.
        /// </summary>
        [Route("obterModalidades")]
        [HttpPost]
        public IActionResult ObterModalidades([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                // Checked before the configuration is loaded; ObterContrato repeats the same rule.
                if (retornosDeCobrancaDto.ContratoId <= 0)
                    throw new Exception("É necessário selecionar um contrato");

                var enumerador = _service.GetService<ITodosOsEnumeradores>();
                var servicoDeConfiguracoesGerais = _service.GetService<IServicoDeConfiguracoesGerais>();
                var configuracaoGeral = servicoDeConfiguracoesGerais.Obter();

                var contrato = ObterContrato(retornosDeCobrancaDto.ContratoId);
                // Keyed by the modality as an int. Two licences with the same ModalidadeId make
                // ToDictionary throw, which ends in a Conflict. Only the keys are read later; the
                // string values are not used.
                var licencasDoContrato = contrato.Licencas.ToDictionary(c => c.ModalidadeId.To<int>(), c => c.ModalidadeId.ToString());
                   
                // For example, licences for modalities 1 and 2 on a contract with modality 2 give
                // keys {1, 2} when selection is allowed and only {2} when it is not. If no licence
                // matches the contract modality, the dictionary is empty and no options are
                // returned.
                if(!configuracaoGeral.PermiteSelecionarModalidadeDaCarteiraNoRetorno)
                   licencasDoContrato = contrato.Licencas.Where(c => c.ModalidadeId == contrato.ModalidadeId).ToList().ToDictionary(c => c.ModalidadeId.To<int>(), c => c.ModalidadeId.ToString());

                // Filters the values from ObterTodos by whether their numeric id is a licensed
                // key, so the option order follows ObterTodos, not the licence list.
                var modalidadesCadastradas = enumerador.ObterTodos<ModalidadeDeBoletoEnum>()
                                                       .Where(c => licencasDoContrato.ContainsKey(c.ID.To<int>())).ToList();

                // Codigo carries the numeric modality as text and Descricao carries the enum
                // description.
                var parametros = modalidadesCadastradas.Select(x => new DadosParaCombo
                {
                    Codigo = x.ID.To<int>().ToString(),
                    Descricao = x.Description,
                }).ToList();
                return Ok(new
                {
                    parametros
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Writes the uploaded content to a temporary file, passes that file's path to the return
        /// service for import, and removes the file afterwards.
        /// </summary>
        [Route("importarRetorno")]
        [HttpPost]
        public IActionResult ImportarRetorno([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            // Declared outside the try so the finally block knows which file to delete. It stays
            // empty if the failure came before the write.
            var nomeNovoArquivo = string.Empty;
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetAdd, TipoDePermissaoEnum.SomenteLeitura);

                // Both the name and the content are required. The content is passed to
                // EscreverArquivo exactly as received.
                if (string.IsNullOrEmpty(retornosDeCobrancaDto.NomeArquivo) || string.IsNullOrEmpty(retornosDeCobrancaDto.ConteudoArquivo))
                    throw new Exception("Nenhum arquivo selecionado para importar");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                var servicoArquivo = _service.GetService<IServicoDeInfraArquivo>();
                // The contract is resolved before anything is written, so a bad ContratoId fails
                // without creating a file.
                var contrato = ObterContrato(retornosDeCobrancaDto.ContratoId);
                // Backslashes become slashes so that Path.GetFileName keeps only the last segment
                // whatever separator the client used. For example, C:\dados\ret.txt becomes
                // ret.txt.
                var nomeArquivo = Path.GetFileName(retornosDeCobrancaDto.NomeArquivo.Replace('\\', '/'));
                // Names that reduce to blank, the current directory or the parent directory are
                // rejected before being combined with the temporary folder.
                if (string.IsNullOrWhiteSpace(nomeArquivo) || nomeArquivo == "." || nomeArquivo == "..")
                    throw new Exception("Nome de arquivo inválido");

                var novoNomeArquivoComCaminho = servicoArquivo.CombinarComCaminhoTemporario(nomeArquivo);

                // The name returned by the file service, not the requested one, is the one
                // imported and later removed.
                nomeNovoArquivo = servicoArquivo.EscreverArquivo(novoNomeArquivoComCaminho, retornosDeCobrancaDto.ConteudoArquivo);

                // AdicionarRetorno receives the contract, the written file's path and the modality
                // chosen in the request.
                servicoDeRetorno.AdicionarRetorno(contrato, nomeNovoArquivo, retornosDeCobrancaDto.Modalidade);
                servicoArquivo.Remover(nomeNovoArquivo);

                return Ok(new { MensagemRetorno = "Retorno importado com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
            finally
            {
                // Runs on both success and failure, so a file written before an exception is still
                // removed.
                RemoverArquivo(nomeNovoArquivo);
            }
        }

        /// <summary>
        /// Resolves the file service itself because it runs from finally, where the locals of the
        /// try block are out of scope.
        /// </summary>
        private void RemoverArquivo(string nomeNovoArquivo)
        {
            var servicoArquivo = _service.GetService<IServicoDeInfraArquivo>();
            servicoArquivo.Remover(nomeNovoArquivo);
        }

        /// <summary>
        /// Runs an import for the contract without any uploaded file. Only ContratoId from the body
        /// is used, together with the local company record found through the contract's EmpresaId.
        /// </summary>
        [Route("importarTodosRetornoDeCobranca")]
        [HttpPost]
        public IActionResult ImportarTodosRetornoDeCobranca([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetAdd, TipoDePermissaoEnum.SomenteLeitura);
                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                var contrato = ObterContrato(retornosDeCobrancaDto.ContratoId);
                var empresa = servicoDeEmpresaLocal.ObterPor(contrato.EmpresaId);

                servicoDeRetorno.ImportacaoRetorno(contrato, empresa, null);

                return Ok(new { MensagemRetorno = "Retornos importados com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Removes each selected return in turn. If one fails, the returns before it stay removed
        /// by this loop and the rest are not attempted.
        /// </summary>
        [Route("removerRetorno")]
        [HttpPost]
        public IActionResult RemoverRetorno([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetDelete, TipoDePermissaoEnum.SomenteLeitura);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado para remover");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    servicoDeRetorno.Remover(retorno);
                });
                return Ok(new { MensagemRetorno = "Retorno(s) removido(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Validates the selected returns unless the contract lets the user set a credit date and
        /// this request is not that date change. In that case nothing is validated, and the
        /// response says so through PermitirDefinirDataCreditoNoRetorno.
        /// </summary>
        [Route("validarRetorno")]
        [HttpPost]
        public IActionResult ValidarRetorno([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            // Both flags drive the finally block and start false, so a failure before the
            // permission call completes marks nothing.
            bool ocorreuErro = false;
            bool temPermissao = false;
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // With no IPermissao registered, the result defaults to true. If TemPermisssao
                // throws, temPermissao stays false and the finally block does not flag the
                // returns.
                temPermissao = _permissao?.TemPermisssao(Seguranca.RetValidate, TipoDePermissaoEnum.SomenteLeitura) ?? true;

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado para validar");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                var contrato = ObterContrato(retornosDeCobrancaDto.ContratoId);
                var permitirDefinirDataCreditoNoRetorno = contrato.PermitirDefinirDataCreditoNoRetorno;
                // A DataCredito equal to DateTime.MinValue is treated as no date and passed on as
                // null.
                var dataCredito = retornosDeCobrancaDto.DataCredito == DateTime.MinValue ? null : retornosDeCobrancaDto.DataCredito;

                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    // The condition does not depend on the current return, so either every
                    // selected return is validated or none is. For example, a contract that allows
                    // a credit date with EhAlteracaoDataCredito false gives no validation and a
                    // response flag of true. With EhAlteracaoDataCredito true, each return is
                    // validated with the given date and the flag comes back false.
                    if (retornosDeCobrancaDto.EhAlteracaoDataCredito || !contrato.PermitirDefinirDataCreditoNoRetorno)
                    {
                        permitirDefinirDataCreditoNoRetorno = false;
                        servicoDeRetorno.ValidarRetorno(retorno, dataCredito);
                    }
                });

                return Ok(new { PermitirDefinirDataCreditoNoRetorno = permitirDefinirDataCreditoNoRetorno, MensagemRetorno = "Retorno(s) validados(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                ocorreuErro = true;
                return Conflict(new { ex.Message });
            }
            finally { 
                // On failure, and only when permission was confirmed, every selected return is
                // saved with ErroProcessamento set, including any that validated before the
                // failing one.
                if (ocorreuErro && temPermissao)
                {
                    AtualizarRetornos(retornosDeCobrancaDto, ocorreuErro);
                }
            }
        }

        /// <summary>
        /// Processes each selected return in order. Error handling mirrors ValidarRetorno: a
        /// failure flags every selected return as errored when permission was confirmed.
        /// </summary>
        [Route("processarRetorno")]
        [HttpPost]
        public IActionResult ProcessarRetorno([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            bool ocorreuErro = false;
            bool temPermissao = false;
            try
            {
                _permissao = _service.GetService<IPermissao>();
                temPermissao = _permissao?.TemPermisssao(Seguranca.RetProcess, TipoDePermissaoEnum.SomenteLeitura) ?? true;

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado para processar");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();

                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    servicoDeRetorno.ProcessarRetorno(retorno);
                });

                return Ok(new { MensagemRetorno = "Retorno(s) processados(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                ocorreuErro = true;
                return Conflict(new { ex.Message });
            }
            finally
            {
                if (ocorreuErro && temPermissao)
                {
                    AtualizarRetornos(retornosDeCobrancaDto, ocorreuErro);
                }
            }
        }

        /// <summary>
        /// Collects occurrences of the selected returns, grouped by how the contract treats closed
        /// instalments, and returns all three lists, of which only one can be filled per request.
        /// </summary>
        [Route("verificaComportamentoDaParcelaFechada")]
        [HttpPost]
        public IActionResult VerificaComportamentoDaParcelaFechada([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetValidateCancel, TipoDePermissaoEnum.SomenteLeitura);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado para cancelar");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                var contrato = ObterContrato(retornosDeCobrancaDto.ContratoId);
                var ocorrenciasComDivergencia = new List<RetornoCobrancaOcorrencia>();
                var ocorrenciaComParcelaFechadaParaAdiantamento = new List<RetornoCobrancaOcorrencia>();
                var ocorrenciaComParcelaFechada = new List<RetornoCobrancaOcorrencia>();

                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    var ocorrencias = servicoDeRetorno.ObterOcorrencias(retorno.Codigo);

                    // The contract is the same for every return, so every iteration takes the same
                    // branch. Advance generation and decide-on-return both collect
                    // closed-instalment occurrences, and any other setting collects divergences
                    // instead.
                    switch (contrato.ComportamentoDaParcelaFechadaEnum)
                    {
                        case ComportamentoDaParcelaFechadaEnum.GerarAdiantamentoParaOCliente:
                            ocorrenciaComParcelaFechadaParaAdiantamento.AddRange(ObterOcorrenciaComParcelaFechada(ocorrencias));
                            break;

                        case ComportamentoDaParcelaFechadaEnum.DeterminarNoRetorno:
                            ocorrenciaComParcelaFechada.AddRange(ObterOcorrenciaComParcelaFechada(ocorrencias));
                            break;

                        default:
                            ocorrenciasComDivergencia.AddRange(ObterOcorrenciasComDivergencias(ocorrencias));
                            break;
                    }
                });

                return Ok(new
                {
                    OcorrenciaComParcelaFechadaParaAdiantamento = ocorrenciaComParcelaFechadaParaAdiantamento,
                    OcorrenciasComParcelaFechadas = ocorrenciaComParcelaFechada,
                    OcorrenciasComDivergencias = ocorrenciasComDivergencia
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Null or empty input yields a new empty list. Otherwise only occurrences with
        /// ParcelaFechada set are kept, in their original order.
        /// </summary>
        private static List<RetornoCobrancaOcorrencia> ObterOcorrenciaComParcelaFechada(List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            if (ocorrencias == null || !ocorrencias.Any())
                return new List<RetornoCobrancaOcorrencia>();
            else
            {
                var parcelasFechadas = ocorrencias.Where(o => o.ParcelaFechada).ToList();
                return parcelasFechadas;
            }
        }

        /// <summary>
        /// Produces the occurrences to show as divergent: first those already carrying divergence
        /// text, then value-divergent ones that are not grouped instalments and have no text yet.
        /// </summary>
        private static List<RetornoCobrancaOcorrencia> ObterOcorrenciasComDivergencias(List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            if (ocorrencias == null || !ocorrencias.Any())
                return new List<RetornoCobrancaOcorrencia>();
            else
            {
                // Divergencia is trimmed without a null check, so a null text throws and ends the
                // calling action in a Conflict.
                var listaDivergencias = ocorrencias.Where(c => !string.IsNullOrEmpty(c.Divergencia.Trim())).ToList();
                var ocorrenciaValorDivergente = ocorrencias.Where(c => c.ValorBoletoDivergenteRetorno && !c.ParcelasAgrupadas).ToList();

                // Only entries with blank text are added here, and those cannot already be in
                // listaDivergencias, so nothing is listed twice. For example, A with text, B blank
                // and value-divergent and not grouped, and C blank, value-divergent and grouped
                // give [A, B], with B given the default message.
                foreach (var ocorrencia in ocorrenciaValorDivergente.Where(c => string.IsNullOrEmpty(c.Divergencia.Trim())))
                {
                    // This changes the occurrence object returned by the service; this controller
                    // does not save the change.
                    ocorrencia.Divergencia = "Título com valor divergente no processamento";
                    listaDivergencias.Add(ocorrencia);
                }

                return listaDivergencias;
            }
        }

        /// <summary>
        /// Cancels the validation of each selected return with one service call per return,
        /// stopping at the first failure.
        /// </summary>
        [Route("cancelarValidacaoRetorno")]
        [HttpPost]
        public IActionResult CancelarValidacaoRetorno([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetValidateCancel, TipoDePermissaoEnum.SomenteLeitura);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado para cancelar");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    servicoDeRetorno.CancelarValidacao(retorno);
                });
                return Ok(new { MensagemRetorno = "Retorno(s) cancelados(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// For each selected return, passes the request's GerarAdiantamento flag together with the
        /// selected and unselected occurrences whose RetornoId matches that return's Codigo.
        /// </summary>
        [Route("gerarAdiantamentoParaCliente")]
        [HttpPost]
        public IActionResult GerarAdiantamentoParaCliente([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetValidateCancel, TipoDePermissaoEnum.SomenteLeitura);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    // Both occurrence lists from the body are filtered without a null check.
                    // Occurrences for returns not in RetornosCobranca are never passed on.
                    var ocorrenciasSelecionadas = retornosDeCobrancaDto.OcorrenciasRetorno.Where(x => x.RetornoId == retorno.Codigo).ToList();
                    var ocorrenciasNaoSelecionadas = retornosDeCobrancaDto.OcorrenciasNaoSelecionadas.Where(x => x.RetornoId == retorno.Codigo).ToList();

                    servicoDeRetorno.DefinirAdiantamentoParaCliente(retorno, retornosDeCobrancaDto.GerarAdiantamento, ocorrenciasSelecionadas, ocorrenciasNaoSelecionadas );
                });
                return Ok(new { MensagemRetorno = "Adiantamento(s) gerado(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Works like GerarAdiantamentoParaCliente but passes only the GerarCredito flag for each
        /// return, with no occurrence lists, and uses the same permission code and success message.
        /// </summary>
        [Route("gerarCreditoParaCliente")]
        [HttpPost]
        public IActionResult GerarCreditoParaCliente([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RetValidateCancel, TipoDePermissaoEnum.SomenteLeitura);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno selecionado");

                var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
                retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
                {
                    servicoDeRetorno.DefinirCreditoParaCliente(retorno, retornosDeCobrancaDto.GerarCredito);
                });
                return Ok(new { MensagemRetorno = "Adiantamento(s) gerado(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Rejects ids of zero or less. A valid id that the service does not find yields a new
        /// ContratoBancario rather than null, so callers read its default settings instead of
        /// failing.
        /// </summary>
        private ContratoBancario ObterContrato(int contratoId)
        {
            if (contratoId <= 0)
                throw new Exception("Nenhum código de contrato informado");

            var servicoDeContrato = _service.GetService<IServicoDeContratoBancario>();
            var contrato = servicoDeContrato.ObterPor(contratoId, true, false) ?? new ContratoBancario();
            return contrato;
        }

        /// <summary>
        /// Saves the edited returns. Unlike the read endpoints, it asks for the full permission
        /// level on the same code.
        /// </summary>
        [Route("atualizarRetorno")]
        [HttpPost]
        public  IActionResult AtualizarRetorno([FromBody] RetornosDeCobrancaDto retornosDeCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Ret, TipoDePermissaoEnum.Completa);

                if (!retornosDeCobrancaDto.RetornosCobranca.Any())
                    throw new Exception("Nenhum retorno foi modificado!");

                // The default ocorreuErro of false leaves each return's ErroProcessamento as the
                // client sent it.
                AtualizarRetornos(retornosDeCobrancaDto);
                return Ok(new { MensagemRetorno = "Retorno atualizado com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }
        /// <summary>
        /// Returns the initial filter state: a date range from yesterday to today, the
        /// modality-selection setting, and the five cost-centre dimensions with their options.
        /// </summary>
        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var filtro = ObterDadosAuxiliaresFiltro();
                return Ok(new { filtro });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        private RetornosDeCobrancaFiltroDto ObterDadosAuxiliaresFiltro()
        {
            var servicoDeConfiguracoesGerais = _service.GetService<IServicoDeConfiguracoesGerais>();
            var servicoDeCentroDeCustos = _service.GetService<IServicoDeSboCentroDeCusto>();

            // Each dimension's centres come back as key/value pairs, which become combo items
            // below with the key as Codigo and the value as Descricao.
            var dimensoes1 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId1).ToList();
            var dimensoes2 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId2).ToList();
            var dimensoes3 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId3).ToList();
            var dimensoes4 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId4).ToList();
            var dimensoes5 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId5).ToList();
            // The dimension records are matched by Codigo against the five dimension ids; a
            // dimension with no matching record leaves its CentrosDeCustoN null.
            var centroDeCustos = servicoDeCentroDeCustos.ObterTodasDimensaoPor();

            var configuracoes = servicoDeConfiguracoesGerais.Obter();
            // Uses the server's local date at midnight. For example, a request on the 10th yields
            // a range from the 9th to the 10th.
            var dataInicio = DateTime.Today.AddDays(-1);
            var dataFim = DateTime.Today;

            var dados = new RetornosDeCobrancaFiltroDto
            {
                DataArquivoInicio = dataInicio,
                DataArquivoFim = dataFim,
                PermiteSelecionarModalidadeDaCarteiraNoRetorno = configuracoes.PermiteSelecionarModalidadeDaCarteiraNoRetorno,
                CentrosDeCusto1ParaCombo = dimensoes1.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value
                }).ToList(),
                CentrosDeCusto1 = centroDeCustos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId1),
                CentrosDeCusto2ParaCombo = dimensoes2.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value
                }).ToList(),
                CentrosDeCusto2 = centroDeCustos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId2),
                CentrosDeCusto3ParaCombo = dimensoes3.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value
                }).ToList(),
                CentrosDeCusto3 = centroDeCustos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId3),
                CentrosDeCusto4ParaCombo = dimensoes4.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value
                }).ToList(),
                CentrosDeCusto4 = centroDeCustos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId4),
                CentrosDeCusto5ParaCombo = dimensoes5.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value
                }).ToList(),
                CentrosDeCusto5 = centroDeCustos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId5),
            };
            return dados;
        }

        /// <summary>
        /// Saves every return in the body one by one. When ocorreuErro is true, each is first
        /// marked with ErroProcessamento, which is how failed validation and processing are
        /// recorded.
        /// </summary>
        private void AtualizarRetornos(RetornosDeCobrancaDto retornosDeCobrancaDto, bool ocorreuErro = false)
        {
            var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>();
            retornosDeCobrancaDto.RetornosCobranca.ForEach(retorno =>
            {
                if (ocorreuErro)
                    retorno.ErroProcessamento = true;

                servicoDeRetorno.Atualizar(retorno);
            });
        }
    }
}
