/*
 * Exposes four endpoints of the payment administration controller: sending selected payment
 * forecasts to an online payment service, downloading a payment report as a PDF, supplying default
 * filters and combo data for that report, and saving a transfer between accounts. Each action
 * resolves its services per request from the shared `_service` provider. The send and save actions
 * also store a permission checker in the shared `_permissao` field before doing any work. Each
 * action catches any exception and answers 409 Conflict with the exception message.
 */
using TortaRia.InjecaoDependencia;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Infra.Arquivos.Pagamento.Relatorios;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.RelatoriosPagamento;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoController : AppController
{
    #region Metodos que são utilizados pelo app

    #region Post's

    [Route("enviarPagamentoApiPrevisao")]
    [HttpPost]
    public IActionResult EnviarPagamentoApiPrevisao([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            // The return value is ignored, so a refused permission can only stop the action by
            // throwing into the outer catch.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineRegistrar, TipoDePermissaoEnum.Completa, true);

            var _servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
            var _servicoDeTransferenciaParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
            var _servicoDeTransferenciaEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();
            var _servicoPagamentoOnline = _service.GetService<IServicoPagamentoOnline>();

            // Grouping by payment method lets each domain service be queried once with all the ids
            // of its kind.
            var grouped = previsaoSelecaoDto.GroupBy(p => p.TipoMeioDePagamento);

            var previsaoComProblemasParaEnviar = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();
            var pagamentosSelecao = new List<PagamentoSelecao>();
            foreach (var previsoesGrupo in grouped)
            {
                // Each group has its own try. A failing lookup marks every forecast of that group
                // with the exception message and leaves the group out of the send, while the other
                // groups still go through.
                try
                {
                    // Only the two transfer kinds get their own branch. Every other method value,
                    // including unknown ones, falls to the default branch and is looked up as
                    // boletos.
                    var tipoMeioPagamento = (TiposDeMeioPagamento)previsoesGrupo.Key;

                    switch (tipoMeioPagamento)
                    {
                        case TiposDeMeioPagamento.TransferenciaParaCliente:
                            var transParaClientes = _servicoDeTransferenciaParaCliente.ObterPor(new FiltroTransferenciaParaCliente
                            {
                                ListaDeIds = previsoesGrupo.Select(x => x.NumeroInterno).ToList()
                            });
                            pagamentosSelecao.AddRange(_servicoDePagamento.ObterPagamentosParaProcessamentoOnline(transParaClientes));
                            break;
                        case TiposDeMeioPagamento.TransferenciaEntreContas:
                            var trans = _servicoDeTransferenciaEntreConta.ObterPor(new FiltroTransferenciaEntreConta
                            {
                                ListaDeIds = previsoesGrupo.Select(x => x.NumeroInterno).ToList()
                            });

                            pagamentosSelecao.AddRange(_servicoDePagamento.ObterPagamentosParaProcessamentoOnline(trans));
                            break;
                        default:
                            // Boleto lookup takes the internal numbers widened to long.
                            var boletos = _servicoDePagamento.ObterPor(previsoesGrupo.Select(x => (long)x.NumeroInterno).ToList(), false);
                            pagamentosSelecao.AddRange(_servicoDePagamento.ObterPagamentosParaProcessamentoOnline(boletos));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    previsoesGrupo.ToList().ForEach(x => x.LogErro = ex.Message);
                    previsaoComProblemasParaEnviar.AddRange(previsoesGrupo.ToList());
                }
            }

            // Everything gathered from the successful groups goes out in one call. The returned
            // errors are then mapped back to the request DTOs, by boleto key or by transfer
            // number.
            var erros = _servicoPagamentoOnline.EnviarPagamento(pagamentosSelecao, false, null);

            foreach (var erro in erros)
            {
                // A positive boleto key marks a boleto error. It is compared with NumeroInterno as
                // a long when ExComCodigoDoCedente is set, otherwise as an int. For example, key
                // 1234 matches the forecast whose NumeroInterno is 1234.
                if ((decimal)erro.ChaveDoBoleto > 0m)
                {
                    var previsaoComErro = previsaoSelecaoDto.FirstOrDefault(x => x.ExComCodigoDoCedente
                                                                                 ? x.NumeroInterno == Convert.ToInt64(erro.ChaveDoBoleto)
                                                                                 : x.NumeroInterno == (int)erro.ChaveDoBoleto);
                    // The Exists check keeps a forecast from being listed twice. It also keeps the
                    // first message: a forecast already failed by its group's exception keeps that
                    // message.
                    if (previsaoComErro is not null && !previsaoComProblemasParaEnviar.Exists(x => x.NumeroInterno == previsaoComErro.NumeroInterno))
                    {
                        previsaoComErro.LogErro = erro.MensagemErro;
                        previsaoComProblemasParaEnviar.Add(previsaoComErro);
                    }
                }

                // Transfer errors carry no boleto key, so they are matched by the payment number
                // text instead. An error carrying both kinds of key is checked twice, and the
                // duplicate check stops a second entry.
                if (!string.IsNullOrEmpty(erro.NrTransferencia))
                {
                    var previsaoComErro = previsaoSelecaoDto.FirstOrDefault(x => x.NumeroPagamento == erro.NrTransferencia);
                    if (previsaoComErro is not null && !previsaoComProblemasParaEnviar.Exists(x => x.NumeroInterno == previsaoComErro.NumeroInterno))
                    {
                        previsaoComErro.LogErro = erro.MensagemErro;
                        previsaoComProblemasParaEnviar.Add(previsaoComErro);
                    }
                }
            }

            // The response is 200 even on partial failure. Sucesso is true only when no forecast
            // was collected as failed, and the failed ones go back with their LogErro filled.
            return Ok(new
            {
                Sucesso = !previsaoComProblemasParaEnviar.Any(),
                erro = previsaoComProblemasParaEnviar
                
            });
        }
        catch (Exception e)
        {
            // Failures outside the per-group try, such as the permission check or the send itself,
            // drop all partial results and return only the message.
            return Conflict(new { erro = e.Message });
        }
    }
    [Route("obterRelatorioPdf")]
    [HttpPost]
    public IActionResult ObterRelatorioPdf([FromBody] FiltroRelatorioPagamento filtroRelatorioPagamento)
    {
        try
        {
            var _rel = _service.GetRequiredService<IServicoRelatorioPagamento>();

            var relatorioPdf = _rel.ObterRelatorioPdf(filtroRelatorioPagamento);

            // The attachment disposition makes browsers download the PDF rather than display it
            // inline.
            var contentDisposition = new Microsoft.Net.Http.Headers.ContentDispositionHeaderValue("attachment"); 
                
            // The name holds the day-month-year of today, then hour-minute-second. The two parts
            // come from separate clock reads.
            var nomeArquivo = $"Relatorio_De_Pagamento_{DateTime.Today:ddMMyyyy}_{DateTime.Now:HHmmss}.pdf";

            Response.StatusCode = StatusCodes.Status200OK;

            contentDisposition.SetHttpFileName(nomeArquivo);

            Response.Headers[Microsoft.Net.Http.Headers.HeaderNames.ContentDisposition] = contentDisposition.ToString();

            // The same name is passed to File so the download keeps it.
            return File(relatorioPdf.ToArray(), System.Net.Mime.MediaTypeNames.Application.Pdf, nomeArquivo);  
        }
        catch (Exception e)
        {
            return Conflict(new { erro = e.Message });
        }
    }
    [Route("obterAuxRelatorioPagamento")]
    [HttpGet]
    public IActionResult ObterAuxRelatorioPagamento()
    {
        try
        {
            var _parametroGeral = _service.GetRequiredService<ITodosOsParametrosGerais>().Obter();

            var _contratoService = _service.GetRequiredService<IServicoDoContrato>();
            var _dataDoServidor = _service.GetRequiredService<IDataDoServidor>();

            var filiaisUsuario = ObterFilialUsuario();
            var contratos = _contratoService.ObterTodos();
            // When `_exibirSomenteTituloFilialUsuario` is set, the default contract must belong to
            // one of the user's branches. Otherwise it is the first contract flagged
            // ContratoPadrao. With no match it is null, which yields code 0 and an empty contract
            // label below.
            var contratoPadrao = _exibirSomenteTituloFilialUsuario ? contratos.FirstOrDefault(x => x.ContratoPadrao && filiaisUsuario.Select(f => f.Codigo).Contains(x.CodigoDaFilial)) : contratos.FirstOrDefault(x => x.ContratoPadrao);
            // Dates come from the server clock service, so the default period follows the server's
            // date.
            var dataDeHoje = _dataDoServidor.DataAgora().Date;
            // The default period runs from today to the last day of the current month.
            var ultimoDiaDoMesAtual = dataDeHoje.Date.LastDayOfMonth();
            var todasSituacoes = _service.GetRequiredService<ITodosOsEnumeradores>().ObterTodos<BoletoSituacao>();
            // The enum's default (zero) member is left out of the payment method options.
            var tiposMeioPagamento = _service.GetRequiredService<ITodosOsEnumeradores>().ObterTodos<TiposDeMeioPagamento>().Where(c => c.ID != default(TiposDeMeioPagamento));

            // The suggested filter preselects every situation and every payment method, so the
            // first report is unfiltered on those fields.
            var filtroObj = new FiltroRelatorioPagamento
            {
                Situacao = todasSituacoes.Select(s => s.ID.To<int>()).ToList(),
                MeioDePagamento = tiposMeioPagamento.Select(s => s.ID.To<int>()).ToList(),
                ContratoCodigo = contratoPadrao?.Codigo ?? 0
            };

            // The payload returns the ready filter, the combo lists with codes as numeric strings,
            // and display texts for the contract and period fields.
            return Ok(new
            {
                filtroObj,
                Aux = new
                {
                    Situacao = todasSituacoes.Select(s => new DadosParaCombo { Codigo = s.ID.To<int>().ToString(), Descricao = s.Description }).ToList(),
                    Tipo = tiposMeioPagamento.Select(t => new DadosParaCombo { Codigo = t.ID.To<int>().ToString(), Descricao = t.Description }).ToList(),
                    Filiais = filiaisUsuario.Select(f => new DadosParaCombo(){Codigo = f.Codigo.ToString(), Descricao = f.NomeDaEmpresa})
                },
                DadosParaFiltro = new
                {
                    Contrato = contratoPadrao is not null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : string.Empty,
                    PeriodoPadrao = dataDeHoje.ToString("dd/MM/yyyy") + " - " + ultimoDiaDoMesAtual.ToString("dd/MM/yyyy")
                }

            });
        }
        catch (Exception e)
        {
            return Conflict(new { erro = e.Message });
        }
    }
    [Route("salvarTransferenciaEntreContas")]
    [HttpPost]
    public IActionResult SalvarTransferenciaEntreContas([FromBody] TransferenciaEntreConta transferenciaEntreConta)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa, true);
            var _servicoDeTransferenciaEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();

            // The account is rebuilt as the text before its first hyphen, a hyphen, and the
            // separate digit field. For example, "12345-6" with digit "7" becomes "12345-7", and
            // with a null digit it becomes "12345-".
            if (!string.IsNullOrEmpty(transferenciaEntreConta.FavorecidoConta))
                transferenciaEntreConta.FavorecidoConta = transferenciaEntreConta.FavorecidoConta.Split('-')[0] + "-" + (transferenciaEntreConta.FavorecidoContaDigito ?? string.Empty);

            // The amount in words is generated only for positive values. Zero or negative amounts
            // keep whatever ValorPorExtenso arrived in the request.
            if (transferenciaEntreConta.ValorDaTransferencia > 0) transferenciaEntreConta.ValorPorExtenso = ValorEmExtenso.DecimalParaExtenso(transferenciaEntreConta.ValorDaTransferencia);

            // Saving happens after the account and amount text are normalized, so the stored
            // entity carries those values.
            _servicoDeTransferenciaEntreConta.Salvar(transferenciaEntreConta);

            return Ok(new { sucesso = true });
        }
        catch (Exception error)
        {
            // Permission refusal, save failures and parsing problems all return 409 with the
            // exception message.
            return Conflict(new { erro = error.Message });
        }
    }

    #endregion

    #endregion
}
