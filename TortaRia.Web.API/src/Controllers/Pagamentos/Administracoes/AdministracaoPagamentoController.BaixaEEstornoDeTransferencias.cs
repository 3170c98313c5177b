/*
 * Exposes HTTP POST actions for transfer payment forecasts: reversing, manually settling and
 * removing transfers between accounts, and consulting an online payment API about selected
 * forecasts. Each action resolves its services from `_service` per request, runs a permission
 * check and then works on the items picked from the posted selection list. Results go back as an
 * anonymous object with a `sucesso` flag, and any exception that reaches the outer handler becomes
 * a 409 Conflict carrying the exception message. The reverse and consult actions write error text
 * into the posted DTOs' `LogErro` and return those same instances in `previsoesComErro`.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Reverses the settlement of the selected transfers between accounts and reports back
        /// which selected items have an entry in the log that `Estornar` returns.
        /// </summary>
        [Route("estornarBaixaTransferenciaEntreContas")]
        [HttpPost]
        public IActionResult EstornarBaixaTransferenciaEntreContas([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
        {
            // Any exception from the permission check, the lookup or the reversal ends here and is
            // answered with 409 and its message.
            try
            {
                // The permission check runs before any transfer is loaded or changed, so a failed
                // check leaves the data untouched.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoCancelar, TipoDePermissaoEnum.Completa, true);

                var servicoPagamento = _service.GetRequiredService<IServicoDePagamento>();
                var servicoDeTransferenciaEntreContas = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();

                // Only items of the transfer-between-accounts type are used; the rest are silently
                // ignored. The query is deferred and is enumerated again at each use below, which
                // stays consistent because it only filters the posted list.
                var agrupamentosTransferenciaEntreContas = previsaoSelecaoDto.Where(p => p.TipoMeioDePagamento == (int)TiposDeMeioPagamento.TransferenciaEntreContas);
                var elementosComErro = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();

                var transferenciasEntreContas = servicoDeTransferenciaEntreContas.ObterPor(new FiltroTransferenciaEntreConta { ListaDeIds = agrupamentosTransferenciaEntreContas.Select(c => c.NumeroInterno).ToList() });
                var log = servicoDeTransferenciaEntreContas.Estornar(transferenciasEntreContas);

                // Every log entry whose `Id` matches a selected `NumeroInterno` counts as an
                // error, whatever its text.
                foreach (var item in log)
                {
                    var proposta = agrupamentosTransferenciaEntreContas.FirstOrDefault(p => p.NumeroInterno == item.Id);
                    if (proposta == null)
                        continue;

                    // When a transfer has several log entries, each one overwrites `LogErro` and
                    // the last one is kept. For example, two entries for Id 7 leave the second
                    // entry's `LogValidacao` on the DTO, and the DTO is listed once.
                    proposta.LogErro = item.LogValidacao;
                    if (!elementosComErro.Exists(p => p.NumeroInterno == item.Id))
                        elementosComErro.Add(proposta);
                }

                // `sucesso` is true only when no log entry matched a selected item. An empty
                // selection gives true with an empty list.
                return Ok(new { sucesso = !elementosComErro.Any(), previsoesComErro = elementosComErro });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }

        /// <summary>
        /// Settles the selected transfers between accounts in one call. Per-item results are not
        /// inspected, so the reply carries `sucesso = true` whenever no exception occurs.
        /// </summary>
        [Route("baixaManualTransferenciaEntreContas")]
        [HttpPost]
        public IActionResult BaixaManualTransferenciaEntreContas([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoCancelar, TipoDePermissaoEnum.Completa, true);

                var servicoPagamento = _service.GetRequiredService<IServicoDePagamento>();
                var servicoDeTransferenciaEntreContas = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();

                // As in the reversal action, items of any other payment type are dropped before
                // the lookup.
                var agrupamentosTransferenciaEntreContas = previsaoSelecaoDto.Where(p => p.TipoMeioDePagamento == (int)TiposDeMeioPagamento.TransferenciaEntreContas);
                var transferenciasEntreContas = servicoDeTransferenciaEntreContas.ObterPor(new FiltroTransferenciaEntreConta { ListaDeIds = agrupamentosTransferenciaEntreContas.Select(c => c.NumeroInterno).ToList() });
                // The whole loaded set is settled by a single `Baixar` call. The meaning of the
                // `true` argument is decided by the service.
                servicoDeTransferenciaEntreContas.Baixar(transferenciasEntreContas, true);

                return Ok(new { sucesso = true });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }

        /// <summary>
        /// Removes the selected transfers between accounts. It uses the same permission code as the
        /// other transfer actions, and any failure surfaces only as a 409.
        /// </summary>
        [Route("removerTransferenciaEntreContas")]
        [HttpPost]
        public IActionResult RemoverTransferenciaEntreContas([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoCancelar, TipoDePermissaoEnum.Completa, true);

                var servicoPagamento = _service.GetRequiredService<IServicoDePagamento>();
                var servicoDeTransferenciaEntreContas = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();

                var agrupamentosTransferenciaEntreContas = previsaoSelecaoDto.Where(p => p.TipoMeioDePagamento == (int)TiposDeMeioPagamento.TransferenciaEntreContas);
                var transferenciasEntreContas = servicoDeTransferenciaEntreContas.ObterPor(new FiltroTransferenciaEntreConta { ListaDeIds = agrupamentosTransferenciaEntreContas.Select(c => c.NumeroInterno).ToList() });
                // A single call removes the whole loaded set. No per-item outcome is reported.
                servicoDeTransferenciaEntreContas.Remover(transferenciasEntreContas);

                return Ok(new { sucesso = true });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }

        /// <summary>
        /// Asks the online payment service about the selected forecasts of every payment type and
        /// collects per-item errors from both the loading stage and the consult stage.
        /// </summary>
        [Route("consultaPagamentoApiPrevisao")]
        [HttpPost]
        public IActionResult ConsultaPagamentoApiPrevisao([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // This action checks a different permission code from the three transfer actions
                // above.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineConsultar, TipoDePermissaoEnum.Completa, true);

                var servicoPagamento = _service.GetRequiredService<IServicoDePagamento>();
                var servicoDeTransferenciaParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
                var servicoDeTransferenciaEntreContas = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();
                // Unlike the other services, this one is resolved with `GetService`, which returns
                // null when it is not registered. The consult call below would then throw, and the
                // outer handler would answer 409.
                var servicoPagamentoOnline = _service.GetService<IServicoPagamentoOnline>();

                // Groups the selection by its integer payment type. For example, two client
                // transfers and one boleto form two groups.
                var agrupamentosPrevisao = previsaoSelecaoDto.GroupBy(p => p.TipoMeioDePagamento);
                var elementosComErro = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();
                var pagamentosSelecao = new List<PagamentoSelecao>();

                foreach (var agrupamentoPrevisao in agrupamentosPrevisao)
                {
                    // Each group has its own try block. If one group fails, all of its items are
                    // marked with that exception's message and the other groups still load. The
                    // failed group adds no payments to the consult.
                    try
                    {
                        TiposDeMeioPagamento meioPagamento = (TiposDeMeioPagamento)agrupamentoPrevisao.Key;
                        switch (meioPagamento)
                        {
                            case TiposDeMeioPagamento.TransferenciaParaCliente:
                                var transferenciasParaCliente = servicoDeTransferenciaParaCliente.ObterPor(new FiltroTransferenciaParaCliente { ListaDeIds = agrupamentoPrevisao.Select(c => c.NumeroInterno).ToList() });
                                pagamentosSelecao.AddRange(servicoPagamento.ObterPagamentosParaProcessamentoOnline(transferenciasParaCliente));
                                break;

                            case TiposDeMeioPagamento.TransferenciaEntreContas:
                                var transferenciasEntreContas = servicoDeTransferenciaEntreContas.ObterPor(new FiltroTransferenciaEntreConta { ListaDeIds = agrupamentoPrevisao.Select(c => c.NumeroInterno).ToList() });
                                pagamentosSelecao.AddRange(servicoPagamento.ObterPagamentosParaProcessamentoOnline(transferenciasEntreContas));
                                break;

                            // Any payment type other than the two transfer kinds is treated as
                            // boletos and loaded by `NumeroInterno` converted to `long`.
                            default:
                                var boletos = servicoPagamento.ObterPor(agrupamentoPrevisao.Select(c => (long)c.NumeroInterno).ToList(), false);
                                pagamentosSelecao.AddRange(servicoPagamento.ObterPagamentosParaProcessamentoOnline(boletos));
                                break;
                        }
                    }
                    catch  (Exception ex )
                    {
                        agrupamentoPrevisao.ToList().ForEach(p => { p.LogErro = ex.Message; });
                        elementosComErro.AddRange(agrupamentoPrevisao.ToList());
                        continue;
                    }
                }

                // All collected payments go to the online service in one batch. The entries that
                // come back are treated as errors to report.
                var pagamentosExcessao = servicoPagamentoOnline
                    .ConsultarPagamento(pagamentosSelecao);

                foreach (var pagamentoExcessao in pagamentosExcessao)
                {
                    // An entry is matched by `ChaveDoBoleto` against `NumeroInterno`, by
                    // `NrTransferencia` against `NumeroPagamento`, or both. Each search covers the
                    // whole selection, not just one type.
                    if (pagamentoExcessao.ChaveDoBoleto > 0)
                    {
                        var previsaoComErro = previsaoSelecaoDto.FirstOrDefault(p => p.NumeroInterno == pagamentoExcessao.ChaveDoBoleto);
                        // The duplicate check keeps the first message. An item already marked
                        // during loading, or by an earlier entry with the same key, is not
                        // overwritten.
                        if (previsaoComErro != null && !elementosComErro.Exists(p => p.NumeroInterno == pagamentoExcessao.ChaveDoBoleto))
                        {
                            previsaoComErro.LogErro = pagamentoExcessao.MensagemErro;
                            elementosComErro.Add(previsaoComErro);
                        }
                    }

                    if (!string.IsNullOrEmpty(pagamentoExcessao.NrTransferencia))
                    {
                        var previsaoComErro = previsaoSelecaoDto.FirstOrDefault(p => p.NumeroPagamento == pagamentoExcessao.NrTransferencia);
                        if (previsaoComErro != null && !elementosComErro.Exists(p => p.NumeroPagamento == pagamentoExcessao.NrTransferencia))
                        {
                            previsaoComErro.LogErro = pagamentoExcessao.MensagemErro;
                            elementosComErro.Add(previsaoComErro);
                        }
                    }
                }

                // `sucesso` is false as soon as any item failed during loading or was reported by
                // the consult.
                return Ok(new
                {
                    sucesso = !elementosComErro.Any(),
                    previsoesComErro = elementosComErro
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }
    }
}
