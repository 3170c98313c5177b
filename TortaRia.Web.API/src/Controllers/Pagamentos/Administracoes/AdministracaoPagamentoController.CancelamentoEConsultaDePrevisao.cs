/*
 * Exposes three payment-forecast endpoints: cancelling a batch of selected forecasts, loading the
 * parcels and occurrence history of one forecast, and listing forecasts that match a filter across
 * boletos and two kinds of transfer. Each action resolves the permission check and the domain
 * services from _service on every call. Each action then branches on TiposDeMeioPagamento, and any
 * value other than the two transfer kinds takes the boleto path. Any exception that escapes an
 * action becomes a 409 Conflict carrying only its message. The private helpers flatten client
 * transfers and their parcels into the view-model shapes returned to the caller.
 */
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
         /// <summary>
         /// Cancels the selected forecasts. It does not stop at the first failure; it collects
         /// every failed selection, sets its LogErro, and returns the list.
         /// </summary>
         [Route("cancelarPrevisaoPagamento")]
        [HttpPost]
        public IActionResult CancelarPrevisaoPagamento([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetRequiredService<IServicoDePagamento>();
                var servicoTranfParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
                var servicoTranfEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();

                // Grouping by medium sends each service a single batch. For example, selections
                // with types A, A, B form two groups, and each group is fetched and cancelled
                // once.
                var agrupadoPorMeioDePagamento = previsaoSelecaoDto.GroupBy(s => s.TipoMeioDePagamento);
                var listaDeErro = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();
                foreach (var grupo in agrupadoPorMeioDePagamento)
                {
                    // This per-group try isolates failures. If one group throws, only that group's
                    // items are marked, and the groups after it are still processed. Cancellations
                    // already made for earlier groups are not undone.
                    try
                    {
                        // The integer is cast without a check. Undefined numbers, like every other
                        // non-transfer value, fall into the boleto default branch.
                        switch ((TiposDeMeioPagamento)grupo.Key)
                        {
                            case TiposDeMeioPagamento.TransferenciaParaCliente:
                                // The transfers are loaded by the NumeroInterno values of the
                                // group. Selections whose ids are not found simply get no entity.
                                var transferencia = servicoTranfParaCliente.ObterPor(new FiltroTransferenciaParaCliente
                                {
                                    ListaDeIds = grupo.Select(x => x.NumeroInterno).ToList()
                                });
                                foreach (var transferenciaCliente in transferencia)
                                {
                                    // The caller's Observacao is copied onto the entity before
                                    // cancelling. A null or empty Observacao leaves the stored
                                    // text unchanged. If the same NumeroInterno is selected twice,
                                    // the first selection's text is used.
                                    var administracaoPagamentoPrevisaoSelecaoDto = grupo.FirstOrDefault(f => f.NumeroInterno == transferenciaCliente.Id);
                                    if (string.IsNullOrEmpty(administracaoPagamentoPrevisaoSelecaoDto?.Observacao))
                                        continue;

                                    transferenciaCliente.Observacao = administracaoPagamentoPrevisaoSelecaoDto.Observacao;
                                }

                                // The returned items are the transfers that failed to cancel.
                                // Their Observacao is read below as the error text.
                                var listaTransfErro = servicoTranfParaCliente.Cancelar(transferencia);
                                if (listaTransfErro.Any())
                                {
                                    foreach (var transfErro in listaTransfErro)
                                    {
                                        var previsaoErro = grupo.FirstOrDefault(p => p.NumeroInterno == transfErro.Id);
                                        // A failed id that is not in this group is skipped, and so
                                        // is one already recorded. This keeps each selection at
                                        // most once in listaDeErro.
                                        if (previsaoErro == null || listaDeErro.Exists(l => l.NumeroInterno == previsaoErro.NumeroInterno))
                                            continue;

                                        // Example: if Cancelar returns transfer 7 with Observacao
                                        // "x", selection 7 gets LogErro "x" and is added to the
                                        // error list.
                                        previsaoErro.LogErro = transfErro.Observacao;
                                        listaDeErro.Add(previsaoErro);
                                    }
                                }

                                break;
                            case TiposDeMeioPagamento.TransferenciaEntreContas:
                                var transferenciaEntreConta = servicoTranfEntreConta.ObterPor(new FiltroTransferenciaEntreConta
                                {
                                    ListaDeIds = grupo.Select(x => x.NumeroInterno).ToList()
                                });

                                foreach (var transferenciaEntreConta1 in transferenciaEntreConta)
                                {
                                    var administracaoPagamentoPrevisaoSelecaoDto =
                                        grupo.FirstOrDefault(f => f.NumeroInterno == transferenciaEntreConta1.Id);
                                    if (string.IsNullOrEmpty(administracaoPagamentoPrevisaoSelecaoDto?.Observacao))
                                        continue;

                                    transferenciaEntreConta1.Observacao =
                                        administracaoPagamentoPrevisaoSelecaoDto.Observacao;
                                }

                                // Here the return value of Cancelar is not read. This group is
                                // reported as failed only when Cancelar or ObterPor throws.
                                servicoTranfEntreConta.Cancelar(transferenciaEntreConta);
                                break;

                            default:
                                // Boletos are looked up by NumeroInterno widened to long. Below,
                                // they are matched back to their selections through BoeKey.
                                var boleto = servico.ObterPor(grupo.Select(s => (long)s.NumeroInterno).ToList(), false);
                                foreach (var boleto1 in boleto)
                                {
                                    var administracaoPagamentoPrevisaoSelecaoDto =
                                        grupo.FirstOrDefault(f => f.NumeroInterno == boleto1.BoeKey);
                                    if (string.IsNullOrEmpty(administracaoPagamentoPrevisaoSelecaoDto?.Observacao))
                                        continue;

                                    boleto1.Observacao = administracaoPagamentoPrevisaoSelecaoDto.Observacao;
                                }

                                // All boletos of the group are cancelled in one call. The second
                                // argument is passed as null.
                                servico.Cancelar(boleto, null);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every selection in the failed group receives the same exception message
                        // as its LogErro.
                        grupo.ToList().ForEach(f => f.LogErro = ex.Message);
                        listaDeErro.AddRange(grupo.ToList());
                    }
                }

                // Sucesso is true only when no selection failed. Example: of three selections, one
                // fails, so Sucesso is false and Dados holds that one DTO with its LogErro.
                return Ok(new
                {
                    Sucesso = !listaDeErro.Any(),
                    Dados = listaDeErro
                });
            }
            catch (Exception ex)
            {
                // This catches failures outside the per-group loop, such as resolving services or
                // the permission check. A null body also lands here, because GroupBy throws
                // ArgumentNullException.
                return Conflict(new
                {
                    Erro = ex.Message
                });
            }
        }

         /// <summary>
         /// Enriches the posted selection with its parcels and occurrence history, chosen by
         /// medium, and echoes the same object back.
         /// </summary>
         [Route("obterParcelasEHistorioPrevisao")]
        [HttpPost]
        public IActionResult ObterParcelasEHistorioPrevisao([FromBody] AdministracaoPagamentoPrevisaoSelecaoDto previsaoSelecaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa, true);
                var servicoPrevisao = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
                var ocorrenciasDoPagamento = _service.GetRequiredService<ITodasOcorrenciasDoPagamento>();
                var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();
                var servicoOcorrenciaPagamento = _service.GetRequiredService<IServicoOcorrenciaPagamento>();

                switch ((TiposDeMeioPagamento)previsaoSelecaoDto.TipoMeioDePagamento)
                {
                    // Transfers between accounts get only occurrences. Parcelas is left as the
                    // caller sent it.
                    case TiposDeMeioPagamento.TransferenciaEntreContas:
                        previsaoSelecaoDto.Ocorrencias = ocorrenciasDoPagamento.ObterPorTransferencia(previsaoSelecaoDto.NumeroInterno).ToList();
                        servicoOcorrenciaPagamento.PreencherCombo(previsaoSelecaoDto.Ocorrencias, true);
                        break;

                    case TiposDeMeioPagamento.TransferenciaParaCliente:
                        // The client-transfer parcels are fetched with a one-element id list. They
                        // are then converted to Parcela so all media return the same parcel shape.
                        previsaoSelecaoDto.Parcelas = ConverteParcelasClienteEmParcelas(servicoPrevisao.ObterTransferenciaClienteParcelasPor(new List<int> { previsaoSelecaoDto.NumeroInterno }));
                        servicoDeParcela.PreencherComboParcela(previsaoSelecaoDto.Parcelas, true);
                        previsaoSelecaoDto.Ocorrencias = ocorrenciasDoPagamento.ObterPorTransferenciaCliente(previsaoSelecaoDto.NumeroInterno);
                        servicoOcorrenciaPagamento.PreencherCombo(previsaoSelecaoDto.Ocorrencias, true);
                        break;

                    default:
                        // Boleto parcels are keyed by NumeroPagamento converted with To<int>.
                        // Occurrences, in contrast, are keyed by NumeroInterno.
                        previsaoSelecaoDto.Parcelas = servicoDeParcela.ObtemParcelaVinculadaAoBoletoPor(previsaoSelecaoDto.NumeroPagamento.To<int>(), true);
                        previsaoSelecaoDto.Ocorrencias = ocorrenciasDoPagamento.ObterPorPagamento(previsaoSelecaoDto.NumeroInterno).ToList();
                        servicoOcorrenciaPagamento.PreencherCombo(previsaoSelecaoDto.Ocorrencias, true);
                        break;
                }

                // The response is the same DTO instance that was posted, now filled in.
                return Ok(new
                {
                    Dados = previsaoSelecaoDto
                });
            }
            catch (Exception ex)
            {
                return Conflict(new
                {
                    Erro = ex.Message
                });
            }
        }

         /// <summary>
         /// Lists forecasts from up to three sources, each enabled by its own filter.
         /// </summary>
         [Route("obterPorFiltroPrevisao")]
        [HttpPost]
        public IActionResult ObterPorFiltroPrevisao([FromBody] AdministracaoPagamentoFiltroPrevisaoDto filtroPrevisaoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetRequiredService<IServicoDePagamento>();
                var servicoTransferenciaParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
                var servicoTransferenciaEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();
                // Each builder's result is tested for null below. A null filter leaves its kind of
                // forecast out of the result.
                var filtroBoleto = ObterFiltrosParaBoletos(filtroPrevisaoDto);
                var filtroTranferenciaEntreConta = ObterFiltrosParaTransferenciaEntreContas(filtroPrevisaoDto);
                var filtroTransferenciaParaCliente = ObterFiltrosParaTransferenciaParaClientes(filtroPrevisaoDto);

                // The results are appended in a fixed order: boletos, then transfers between
                // accounts, then client transfers. If all three filters are null, the response is
                // an empty list.
                var previsoes = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();

                if (filtroBoleto != null)
                {
                    var boletos = servico.ObterPor(filtroBoleto);
                    previsoes.AddRange(ObterPrevisoesSelecaoDe(boletos));
                }

                if (filtroTranferenciaEntreConta != null)
                    previsoes.AddRange(ObterPrevisoesSelecaoDe(servicoTransferenciaEntreConta.ObterPor(filtroTranferenciaEntreConta)));

                if (filtroTransferenciaParaCliente != null)
                    previsoes.AddRange(ObterPrevisoesSelecaoDe(servicoTransferenciaParaCliente.ObterPor(filtroTransferenciaParaCliente)));

                return Ok(new
                {
                    Dados = previsoes
                });

            }
            catch (Exception ex)
            {
                return Conflict(new
                {
                    Erro = ex.Message
                });
            }
        }
        
        /// <summary>
        /// Maps client transfers to selection DTOs. Some target fields share one source:
        /// ContaDestino and FavorecidoConta both take FavorecidoConta, both contract combos take
        /// ContratoOrigemCombo, TotalPagamento and ValorPrincipal both take ValorDaTransferencia,
        /// and LogErro repeats Observacao. ContasPagar becomes 0 when CodigoTransferenciaSap is
        /// null. The medium fields are fixed to TransferenciaParaCliente: its enum description and
        /// its integer value. The CancelarPrevisaoPagamento and ObterParcelasEHistorioPrevisao
        /// endpoints read that integer back to route the DTO.
        /// </summary>
        private List<AdministracaoPagamentoPrevisaoSelecaoDto> ObterPrevisoesSelecaoDe(List<TransferenciaParaCliente> transferenciaParaCliente) =>
            transferenciaParaCliente.Select(t => new AdministracaoPagamentoPrevisaoSelecaoDto
            {
                NumeroInterno = t.Id,
                NumeroPagamento = t.NrTransferencia,
                AutenticacaoPagamento = t.AutenticacaoDoPagamento,
                ContaDestino = t.FavorecidoConta,
                FavorecidoConta = t.FavorecidoConta,
                FavorecidoAgencia = t.FavorecidoAgencia,
                FavorecidoBanco = t.FavorecidoBanco,
                ContratoPagamentoCombo = t.ContratoOrigemCombo,
                DataGeracao = t.DataCriacaoPagamento,
                DataLancamento = t.DataLancamento,
                DataPagamento = t.DataDoPagamento,
                DataTransferencia = t.DataTransferencia,
                FormaDePagamentoBancoCombo = t.TipoDePagamentoBancoCombo,
                ContratoOrigemCombo = t.ContratoOrigemCombo,
                Observacao = t.Observacao,
                SituacaoCombo = t.SituacaoCombo,
                StatusCombo = t.StatusCombo,
                QuantidadeAssinaturas = t.QuantidadeAssinaturas,
                ParceiroCodigo = t.CodigoCliente,
                ParceiroNome = t.NomeCliente,
                ProtocoloPagamentoOnline = t.ProtocoloPagamentoOnline,
                TipoTransfCombo = t.TipoDeTransfrenciaCombo,
                MeioDePagamentoCombo = EnumExtention.GetDescription(TiposDeMeioPagamento.TransferenciaParaCliente),
                TipoMeioDePagamento = (int)TiposDeMeioPagamento.TransferenciaParaCliente,
                ContasPagar = t.CodigoTransferenciaSap.GetValueOrDefault(),
                TotalPagamento = t.ValorDaTransferencia,
                Usuario = t.Usuario,
                ValorPrincipal = t.ValorDaTransferencia,
                ValorPorExtenso = t.ValorPorExtenso,
                LogErro = t.Observacao,
                Parcelas = ConverteParcelasClienteEmParcelas(t.Parcelas)
            }).ToList();

        /// <summary>
        /// Converts client-transfer parcels into Parcela objects. Three fields are renamed on the
        /// way: NumeroDocumento becomes NumeroManual, and CodigoCliente and NomeCliente become
        /// CodigoFornecedor and NomeFornecedor. NumeroDaParcela is narrowed with To&lt;short&gt;.
        /// Parcela fields not listed keep their defaults. A null list throws ArgumentNullException
        /// from Select.
        /// </summary>
        private List<Parcela> ConverteParcelasClienteEmParcelas(List<TransferenciaParaClienteParcela> parcelas) =>
            parcelas.Select(parcelaCliente => new Parcela
            {
                NumeroInterno = parcelaCliente.NumeroInterno,
                NumeroManual = parcelaCliente.NumeroDocumento,
                CodigoDoTipoDeDocumento = parcelaCliente.CodigoDoTipoDeDocumento,
                DescricaoTipoDeDocumento = parcelaCliente.DescricaoTipoDeDocumento,
                NumeroDaParcela = parcelaCliente.NumeroDaParcela.To<short>(),
                CodigoDoStatusDaParcela = parcelaCliente.CodigoDoStatusDaParcela,
                ValorParcela = parcelaCliente.ValorParcela,
                SaldoParcela = parcelaCliente.SaldoParcela,
                TotalAPagar = parcelaCliente.TotalAPagar,
                DataVencimento = parcelaCliente.DataVencimento,
                NumeroNota = parcelaCliente.NumeroNota,
                DataDocumento = parcelaCliente.DataDocumento,
                CodigoFornecedor = parcelaCliente.CodigoCliente,
                NomeFornecedor = parcelaCliente.NomeCliente,
                DataLancamento = parcelaCliente.DataLancamento,
                CodigoDaFilial = parcelaCliente.CodigoDaFilial,
                Projeto = parcelaCliente.Projeto,
                Moeda = parcelaCliente.Moeda,
                Observacao = parcelaCliente.Observacao,
                FilialDescricao = parcelaCliente.FilialDescricao
            }).ToList();
    }
}
