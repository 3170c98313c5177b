/*
 * Holds three POST actions for payment forecasts. One builds a single PDF of receipts for selected
 * forecasts. The other two move selected boleto forecasts to a new situation or a new bank
 * contract. Every action resolves its services from `_service` per request, checks the same
 * security entry first, and turns any exception into a 409 Conflict carrying the message. The two
 * change actions reply 200 with a flag and the list of forecasts left unchanged with a reason.
 * That flag is true only when that list is empty.
 */
using TortaRia.Web.API.Models;
using TortaRia.InjecaoDependencia;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using DevExpress.Pdf;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Groups the selection by payment type and runs one filtered query per group. Each group's
        /// records become receipt files, which `obterPdfComprovantes` merges into the PDF that is
        /// downloaded.
        /// </summary>
        [Route("imprimirComprovantePrevisoes")]
        [HttpPost]
        public IActionResult ImprimirComprovantePrevisoes([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // Runs before any service is resolved. Its return value is not read, so a denial
                // only stops the action if it surfaces as an exception caught below.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.SomenteLeitura, true);

                IServicoDePagamento _servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                ITodosOsComprovantes _todosOsComprovantes = _service.GetRequiredService<ITodosOsComprovantes>();
                IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
                IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();

                // With one query per group, a selection of two client transfers and three boletos
                // costs two queries, not five.
                var transferenciasAgrupada = previsaoSelecaoDto.GroupBy(p => p.TipoMeioDePagamento);
                var comprovantesGerados = new List<PagamentoComprovante>();
                foreach (var transferenciaAgrupada in transferenciasAgrupada)
                {
                    // Any key other than the two transfer types falls to the boleto branch.
                    var tipoDePagamento = (TiposDeMeioPagamento)transferenciaAgrupada.Key;

                    if (tipoDePagamento == TiposDeMeioPagamento.TransferenciaParaCliente)
                    {
                        // The status and situation lists come from helpers shared by all three
                        // branches. Records not in an allowed state are dropped by the query
                        // rather than rejected individually.
                        var transferenciaParaClientes = _servicoDeTransferenciaParaCliente.ObterPor(new FiltroTransferenciaParaCliente()
                        {
                            ListaDeIds = transferenciaAgrupada.Select(ta => ta.NumeroInterno).ToList(),
                            ListaDeStatus = ObterStatusPermitidoComprovante(),
                            ListaDeSituacao = ObterSitiacoesPermitidaComprovante()
                        });

                        // One group with no printable record aborts the whole request, even if
                        // other groups already produced receipts. Selected payment numbers 12 and
                        // 15 give "12,15" in place of {0} in the message.
                        if (!transferenciaParaClientes.Any())
                        {
                            var previsoesPagamentoNaoGeraramComprovante = string.Join(',', transferenciaAgrupada.Select(p => p.NumeroPagamento));
                            throw new Exception(_mensagemPrevisoesNaoPermitidasImprimir.Replace("{0}", previsoesPagamentoNaoGeraramComprovante));
                        }

                        comprovantesGerados.AddRange(_todosOsComprovantes.GerarComprovantes(transferenciaParaClientes));
                    }
                    else if (tipoDePagamento == TiposDeMeioPagamento.TransferenciaEntreContas)
                    {
                        var transferenciaEntreContas = _servicoDeTransferenciaEntreConta.ObterPor(new FiltroTransferenciaEntreConta()
                        {
                            ListaDeIds = transferenciaAgrupada.Select(ta => ta.NumeroInterno).ToList(),
                            ListaDeStatus = ObterStatusPermitidoComprovante(),
                            ListaDeSituacao = ObterSitiacoesPermitidaComprovante()
                        });
                        if (!transferenciaEntreContas.Any())
                        {
                            var previsoesPagamentoNaoGeraramComprovante = string.Join(',', transferenciaAgrupada.Select(p => p.NumeroPagamento));
                            throw new Exception(_mensagemPrevisoesNaoPermitidasImprimir.Replace("{0}", previsoesPagamentoNaoGeraramComprovante));
                        }

                        comprovantesGerados.AddRange(_todosOsComprovantes.GerarComprovantes(transferenciaEntreContas));
                    }
                    else
                    {
                        // Boleto ids are `long`, so each `NumeroInterno` is widened here, unlike
                        // the transfer filters.
                        var boletos = _servicoDePagamento.ObterPor(new FiltroBoletoPagamento()
                        {
                            ListaDeIds = transferenciaAgrupada.Select(ta => (long)ta.NumeroInterno).ToList(),
                            StatusIds = ObterStatusPermitidoComprovante(),
                            SituacaoIds = ObterSitiacoesPermitidaComprovante()
                        });
                        if (!boletos.Any())
                        {
                            var previsoesPagamentoNaoGeraramComprovante = string.Join(',', transferenciaAgrupada.Select(p => p.NumeroPagamento));
                            throw new Exception(_mensagemPrevisoesNaoPermitidasImprimir.Replace("{0}", previsoesPagamentoNaoGeraramComprovante));
                        }

                        comprovantesGerados.AddRange(_todosOsComprovantes.GerarComprovantes(boletos));
                    }

                }

                // Only reached with an empty list when the request body had no items or the
                // generators returned nothing. For an empty body the brackets in the message are
                // empty.
                if (!comprovantesGerados.Any())
                {
                    throw new Exception("Erro na geração do(s) coprovante(s) [" + string.Join(",", previsaoSelecaoDto.Select(p => p.NumeroPagamento)) + "]!");
                }

                var pdfComprovantes = obterPdfComprovantes(comprovantesGerados);

                // The PDF goes out as an attachment, and `File` supplies the bytes, the PDF
                // content type and the merged file's name.
                var headerValue = new ContentDispositionHeaderValue("attachment");

                Response.Headers[HeaderNames.ContentDisposition] = headerValue.ToString();
                Response.StatusCode = (int)HttpStatusCode.OK;

                headerValue.SetHttpFileName(pdfComprovantes.Nome);
                return File(pdfComprovantes.Conteudo, "application/pdf", pdfComprovantes.Nome);
            }
            catch (Exception ex)
            {
                // Both the explicit messages above and service failures reach the client as 409
                // with only `ex.Message`.
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Concatenates every generated receipt into one PDF in the temp folder and deletes the
        /// per-receipt files. It returns the merged file as read back by the file service. Page
        /// order follows `comprovantesGerados`, so receipts of the first payment type in the
        /// request come first.
        /// </summary>
        private Arquivo obterPdfComprovantes(List<PagamentoComprovante> comprovantesGerados)
        {
            IServicoDeArquivo servicoArquivo = _service.GetRequiredService<IServicoDeArquivo>();

            // The random part ranges from 0 to 99999. It is combined with day, month, year,
            // minutes and seconds to keep concurrent requests from picking the same temp name.
            var random = Random.Shared.NextInt64(100_000);

            var nomeArquivo = $"Comprovante{random}{DateTime.Now.ToString("ddMMyyyymmss")}.pdf";

            var caminhoPdf = Path.Combine(Path.GetTempPath(), nomeArquivo);

            using (var processadorDePdf = new PdfDocumentProcessor())
            {
                // Appending needs an open document, so an empty one is created first and each
                // receipt is added after it.
                processadorDePdf.CreateEmptyDocument();
                comprovantesGerados.ForEach(comprovante =>
                {
                    processadorDePdf.AppendDocument(comprovante.CaminhoComprovante);
                });

                processadorDePdf.SaveDocument(caminhoPdf);
                processadorDePdf.CloseDocument();
                processadorDePdf.CreateEmptyDocument();
                processadorDePdf.LoadDocument(caminhoPdf);
                processadorDePdf.CloseDocument();
                comprovantesGerados.ForEach(comprovante =>
                {
                    // Source receipts are deleted only after the merged file is saved. If any
                    // append or save throws first, they stay on disk.
                    servicoArquivo.DeletarArquivo(comprovante.CaminhoComprovante);
                });
            }

            // The merged PDF stays in the temp folder after being read here.
            Arquivo pdfComprovantes = servicoArquivo.LerArquivo(caminhoPdf);

            return pdfComprovantes;
        }

        /// <summary>
        /// Applies a new situation to the selected boleto forecasts. Forecasts already in that
        /// situation are silently skipped: they are neither updated nor reported. Transfers are not
        /// changed and are returned with `LogErro` set. For example, take boleto A in situation 1,
        /// transfer B in situation 1 and boleto C in situation 2, with target 2. Only A is updated,
        /// and the reply is false with [B].
        /// </summary>
        [Route("alterarSituacaoPrevisao")]
        [HttpPost]
        public IActionResult AlterarSituacaoPrevisao([FromBody] AdministracaoPagamentoPrevisaoAlteracaoDto previsaoAlteracaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.SomenteLeitura, true);

                IServicoDePagamento _servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                var listaDeTipoDePagamentoNaoPermitido = new List<int> { (int)TiposDeMeioPagamento.TransferenciaEntreContas, (int)TiposDeMeioPagamento.TransferenciaParaCliente };

                List<AdministracaoPagamentoPrevisaoSelecaoDto> retorno = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();
                // Deferred query: it is enumerated only when the ids are projected for `ObterPor`.
                var previsaoSelecaoDto = previsaoAlteracaoDto.PrevisaoSelecao.Where(p => p.SituacaoId != previsaoAlteracaoDto.NovaSituacaoId && !listaDeTipoDePagamentoNaoPermitido.Contains(p.TipoMeioDePagamento));
                var previsaoSelecaoFazerPagamentoDto = previsaoAlteracaoDto.PrevisaoSelecao.Where(p => p.SituacaoId != previsaoAlteracaoDto.NovaSituacaoId && listaDeTipoDePagamentoNaoPermitido.Contains(p.TipoMeioDePagamento)).ToList();
                // The rejection text is written onto the request's own DTO objects, which are then
                // returned as they are.
                previsaoSelecaoFazerPagamentoDto.ForEach(p => p.LogErro = "Tipo de pagamento não pode ser alterado pord esta funcionalidade!");

                retorno.AddRange(previsaoSelecaoFazerPagamentoDto);

                // The numeric id is taken directly as a `BoletoSituacao` value.
                var boletoSituacao = (BoletoSituacao)previsaoAlteracaoDto.NovaSituacaoId;
                var boletos = _servicoDePagamento.ObterPor(previsaoSelecaoDto.Select(p => (long)p.NumeroInterno).ToList());
                // One batch call for every eligible boleto; this action reports no per-boleto
                // outcome, only the transfer rejections.
                _servicoDePagamento.AlterarSituacaoPrevisaoPagamento(boletos, boletoSituacao);
                return Ok(new RetornoDadosViewModel<bool, List<AdministracaoPagamentoPrevisaoSelecaoDto>>(!retorno.Any(), retorno));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Moves the selected boleto forecasts to the contract in `NovoContatoId`. It skips those
        /// already on it and rejects transfers as the situation change does. It also returns every
        /// forecast the payment service reports as failing, each carrying that service's error
        /// message.
        /// </summary>
        [Route("alterarContratoPrevisao")]
        [HttpPost]
        public IActionResult AlterarContratoPrevisao([FromBody] AdministracaoPagamentoPrevisaoAlteracaoDto previsaoAlteracaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.SomenteLeitura, true);

                IServicoDePagamento _servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                var listaDeTipoDePagamentoNaoPermitido = new List<int> { (int)TiposDeMeioPagamento.TransferenciaEntreContas, (int)TiposDeMeioPagamento.TransferenciaParaCliente };

                var previsaoSelecaoDto = previsaoAlteracaoDto.PrevisaoSelecao.Where(p => p.ContratoId != previsaoAlteracaoDto.NovoContatoId && !listaDeTipoDePagamentoNaoPermitido.Contains(p.TipoMeioDePagamento));
                var previsaoSelecaoFazerPagamentoDto = previsaoAlteracaoDto.PrevisaoSelecao.Where(p => p.ContratoId != previsaoAlteracaoDto.NovoContatoId && listaDeTipoDePagamentoNaoPermitido.Contains(p.TipoMeioDePagamento)).ToList();
                List<AdministracaoPagamentoPrevisaoSelecaoDto> retorno = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();
                previsaoSelecaoFazerPagamentoDto.ForEach(p => p.LogErro = "Tipo de pagamento não pode ser alterado pord esta funcionalidade!");
                retorno.AddRange(previsaoSelecaoFazerPagamentoDto);

                var _servicoDeContrato = _service.GetRequiredService<IServicoDoContrato>();
                // A null `NovoContatoId` becomes 0 here. Items whose `ContratoId` is null were
                // already treated as differing from it by the filters above.
                ContratoBancarioDePagamento novoContrato = _servicoDeContrato.ObterPor(previsaoAlteracaoDto.NovoContatoId.GetValueOrDefault(), true);
                var boletos = _servicoDePagamento.ObterPor(previsaoSelecaoDto.Select(p => (long)p.NumeroInterno).ToList());
                // Failures come back as log entries rather than exceptions, so one bad boleto does
                // not stop the others from moving.
                var logErroProcessoPagamentos = _servicoDePagamento.TransferirPagamentoDeContrato(boletos, novoContrato);

                foreach (var logErroProcessoPagamento in logErroProcessoPagamentos)
                {
                    // `previsaoSelecaoDto` is re-filtered on each lookup, but it yields the same
                    // request objects, so setting `LogErro` marks the DTO that is returned.
                    // Matching is by `NumeroPagamento` against the log's `CodigoDocumento`.
                    var previsaoComErro = previsaoSelecaoDto.FirstOrDefault(p => p.NumeroPagamento == logErroProcessoPagamento.CodigoDocumento);

                    // A log for a document outside the eligible selection is ignored. A payment
                    // number already in the result is not added twice, so only its first message
                    // is kept.
                    if (previsaoComErro == null || retorno.Exists(p => p.NumeroPagamento == logErroProcessoPagamento.CodigoDocumento))
                    {
                        continue;
                    }

                    previsaoComErro.LogErro = logErroProcessoPagamento.MensagemErro;
                    retorno.Add(previsaoComErro);
                }

                // With no transfers and no logged failures, the reply is true with an empty list.
                return Ok(new RetornoDadosViewModel<bool, List<AdministracaoPagamentoPrevisaoSelecaoDto>>(!retorno.Any(), retorno));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
    }
}
