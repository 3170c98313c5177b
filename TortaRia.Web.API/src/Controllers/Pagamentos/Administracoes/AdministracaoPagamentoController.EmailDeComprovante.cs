/*
 * Two POST endpoints email payment receipts for selected forecast items, and a few private helpers
 * pick transfer types and build account labels. Each endpoint checks permission, resolves its
 * services from the provider, and loads records limited to status Gerado and situation
 * ProntoParaEnviar. It then sends the receipts, writes a status text into the request DTOs
 * themselves and returns those DTOs with a flag that is true only when the list is empty.
 * Exceptions outside the per-group handling become a 409 Conflict carrying the exception message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoController : AppController
{
    /// <summary>
    /// Always overwrites the ref argument, whatever it held: 3 gives Pix, 2 gives Doc, and any
    /// other value, including 0 or negatives, gives Ted. For example, passing Pix together with 1
    /// leaves Ted.
    /// </summary>
    private void TrocarTransferenciaPadraoSeNecessario(ref TipoTransferenciaPadraoEnum transferenciaPadrao, int tipoTransfRealizar)
    {
        switch (tipoTransfRealizar)
        {
            case 3:
                transferenciaPadrao = TipoTransferenciaPadraoEnum.Pix;
                break;
            case 2:
                transferenciaPadrao = TipoTransferenciaPadraoEnum.Doc;
                break;
            default:
                transferenciaPadrao = TipoTransferenciaPadraoEnum.Ted;
                break;
        }
    }

    /// <summary>
    /// Chooses the offered transfer types only by whether the contract's bank code matches the
    /// partner account's bank code.
    /// </summary>
    private List<TiposDeTransferenciaEnum> ObterTiposTransacoesDisponiveis(ContratoBancarioDePagamento contratoSelecionado, ContaBancariaDoParceiro contasBancariasDoParceiro)
    {
        // A null argument yields null through the null-conditional access, so if both are null the
        // sides compare equal and the same-bank list is returned. A single null falls through to
        // the other-bank list.
        if (contratoSelecionado?.CodigoDoBanco == contasBancariasDoParceiro?.CodigoDoBanco)
            return
                [
                    TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco, TiposDeTransferenciaEnum.CreditoEmConta
                ];
        // Covers different banks, or only one side known: other-bank PIX, DOC, TED via CIP and PIX
        // by QR code.
        return
        [
            TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco,TiposDeTransferenciaEnum.DOC,TiposDeTransferenciaEnum.TED_CIP,
              TiposDeTransferenciaEnum.PIX_QRCODE
        ];
    }

    /// <summary>
    /// Joins bank name X and account name Y with one space, giving "X Y". Requires bancos to hold
    /// an entry whose Codigo matches the account's bank code; otherwise FirstOrDefault yields null
    /// and reading Nome throws.
    /// </summary>
    private string ObterDescricaoDaConta(ContaBancariaDoParceiro contaBancariaDoParceiro, List<MeldeVel.Dominio.Bancos.Banco> bancos)
    {
        var banco = bancos.FirstOrDefault(b => b.Codigo == contaBancariaDoParceiro.CodigoDoBanco);
        return banco.Nome + " " + contaBancariaDoParceiro.NomeDaConta;
    }


    /// <summary>
    /// Emails boleto receipts using the requester-email option of the receipt service. Unlike
    /// EnviarEmailComprovante, a batch with no eligible boleto aborts the whole request with
    /// Conflict instead of marking items.
    /// </summary>
    [Route("enviarEmailComprovanteSolicitante")]
    [HttpPost]
    public IActionResult EnviarEmailComprovanteSolicitante([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
    {
        try
        {
            // The types are converted with To<int>() so they compare directly with the DTO's int
            // TipoMeioDePagamento.
            var tiposMeioPagamentoNaoPermitidos = new List<int>
            {
                TiposDeMeioPagamento.TransferenciaParaCliente.To<int>(),
                TiposDeMeioPagamento.TributoSemCodigoDeBarras.To<int>()
            };

            _permissao = _service.GetRequiredService<IPermissao>();
            // With geraExcessao set, a missing read-only permission throws, and the outer catch
            // turns that into a Conflict response.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
            var _servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
            var _comprovantes = _service.GetRequiredService<ITodosOsComprovantes>();
            var _servicoTransferenciaParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
            var _servicoDeTransferenciaEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();
            var _servicoComprovantePagamento = _service.GetRequiredService<IServicoComprovanteDePagamento>();

            // Selected items whose type is TransferenciaCliente or TributoSemCodigoDeBarras take no
            // part in this endpoint; they are ignored and never appear in the response.
            var previsoesEnvioEmailSolicitante = previsaoSelecaoDto.Where(p => !tiposMeioPagamentoNaoPermitidos.Contains(p.TipoMeioDePagamento)).ToList();

            List<AdministracaoPagamentoPrevisaoSelecaoDto> _respostas = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();


            // NumeroInterno serves as the boleto id. Selected items whose boleto is in any other
            // status or situation are not returned here, so they get no status and are absent from
            // the response.
            List<Boleto> boletosParaEnviar = _servicoDePagamento.ObterPor(new FiltroBoletoPagamento
            {
                ListaDeIds = previsoesEnvioEmailSolicitante.Select(p => (long)p.NumeroInterno).ToList(),
                StatusIds = ObterStatusPermitidoComprovante(),
                SituacaoIds = ObterSitiacoesPermitidaComprovante()
            });

            if (!boletosParaEnviar.Any())
            {
                // Lists NumeroPagamento of every remaining selected item, comma-separated, for
                // example "101,102", substituted for {0} in the message.
                var idsPrevisoesNaoEnviadas = string.Join(',', previsoesEnvioEmailSolicitante.Select(p => p.NumeroPagamento));
                throw new Exception(_mensagemPrevisoesNaoPermitidasEnvio.Replace("{0}", idsPrevisoesNaoEnviadas));
            }
            // Every boleto is reclassified as FaturaCliente before sending; the default branch of
            // EnviarEmailComprovante skips this step.
            boletosParaEnviar.ForEach(b => b.ClassificacaoId = ClassificacaoBoleto.FaturaCliente.To<int>());
            var respostasEnvio = _servicoComprovantePagamento.EnviarEmailComprovante(boletosParaEnviar, usarEmailSolicitante: true);

            // Results are matched back to request items by Codigo equal to NumeroInterno, and a
            // null LogProcesso means success. Items with no matching result are left out of the
            // response.
            foreach (var comprovanteExcecao in respostasEnvio)
            {
                var statusAposEnvio = previsoesEnvioEmailSolicitante.Where(p => p.NumeroInterno == comprovanteExcecao.Codigo).ToList();
                statusAposEnvio.ForEach(p => p.StatusComprovanteTexto = comprovanteExcecao.LogProcesso != null
                            ? $"Erro: {comprovanteExcecao.LogProcesso}"
                            : "Enviado");

                _respostas.AddRange(statusAposEnvio);
            }

            // Success entries count here too, so any matched result, sent or failed, makes the
            // flag false.
            return Ok(new RetornoDadosViewModel<bool, List<AdministracaoPagamentoPrevisaoSelecaoDto>>(!_respostas.Any(), _respostas));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }
    /// <summary>
    /// Shared by both endpoints and by both boletos and client transfers: only status Gerado is
    /// eligible for a receipt.
    /// </summary>
    private List<int> ObterStatusPermitidoComprovante()
    {
        return [BoletoStatus.Gerado.To<int>()];
    }
    
    /// <summary>
    /// Only situation ProntoParaEnviar is eligible, applied together with the status filter.
    /// </summary>
    private List<int> ObterSitiacoesPermitidaComprovante()
    {
        return [BoletoSituacao.ProntoParaEnviar.To<int>()];
    }

    /// <summary>
    /// Emails receipts grouped by payment type. Failures inside a group are written into that
    /// group's items rather than aborting the request, so only errors raised before the loop
    /// produce Conflict.
    /// </summary>
    [Route("enviarEmailComprovante")]
    [HttpPost]
    public IActionResult EnviarEmailComprovante([FromBody] List<AdministracaoPagamentoPrevisaoSelecaoDto> previsaoSelecaoDto)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
            var _servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
            var _comprovantes = _service.GetRequiredService<ITodosOsComprovantes>();
            var _servicoTransferenciaParaCliente = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
            var _servicoDeTransferenciaEntreConta = _service.GetRequiredService<IServicoDeTransferenciaEntreConta>();
            var _servicoComprovantePagamento = _service.GetRequiredService<IServicoComprovanteDePagamento>();

            // Only TransferenciaParaCliente items are kept, so the grouping below yields at most
            // one group; all other selected items get no status and are not returned.
            var previsaoSelecaoDto2 = previsaoSelecaoDto.Where(c => c.TipoMeioDePagamento == TiposDeMeioPagamento.TransferenciaParaCliente.To<int>());
            IEnumerable<IGrouping<int, AdministracaoPagamentoPrevisaoSelecaoDto>> CategoryGroups =
                previsaoSelecaoDto2.GroupBy(p => p.TipoMeioDePagamento);
            List<AdministracaoPagamentoPrevisaoSelecaoDto> _respostas = new();
            foreach (var categoryGroup in CategoryGroups)
            {
                // Per-group guard: an exception marks only the current group's items and the loop
                // continues.
                try
                {
                    var PrevisaoTipo = (TiposDeMeioPagamento)categoryGroup.Key;
                    switch (PrevisaoTipo)
                    {
                        case TiposDeMeioPagamento.TransferenciaParaCliente:
                            // Transfers are fetched by NumeroInterno under the same status and
                            // situation limits as boletos.
                            List<TransferenciaParaCliente> transferenciaParaClientes = _servicoTransferenciaParaCliente.ObterPor(new FiltroTransferenciaParaCliente()
                            {
                                ListaDeIds = categoryGroup.Select(p => p.NumeroInterno).ToList(),
                                ListaDeStatus = ObterStatusPermitidoComprovante(),
                                ListaDeSituacao = ObterSitiacoesPermitidaComprovante()
                            });



                            // This throw is caught by the per-group catch below, so the items are
                            // marked with the message instead of producing a Conflict.
                            if (!transferenciaParaClientes.Any())
                            {
                                var idsPrevisoesNaoEnviadas = string.Join(',', categoryGroup.Select(p => p.NumeroPagamento));
                                throw new Exception(_mensagemPrevisoesNaoPermitidasEnvio.Replace("{0}", idsPrevisoesNaoEnviadas));

                            }

                            // Every partner returned by the sender is treated as a failure, with
                            // its Observacoes as the reason.
                            var parceiros = _servicoComprovantePagamento.EnviarEmailComprovante(transferenciaParaClientes);

                            foreach (var parceiro in parceiros)
                            {
                                // Maps a failed partner back to items: transfers whose
                                // CodigoCliente equals the partner's Codigo supply their Ids,
                                // compared as strings with NumeroInterno. For example, partner 5
                                // with transfers 10 and 11 marks items 10 and 11 as "Erro: …".
                                // Successful items get no status and are not returned, and a
                                // Codigo returned twice adds its items twice.
                                var numerosTransfenciaNaoEnvidas = transferenciaParaClientes
                                    .Where(p => p.CodigoCliente == parceiro.Codigo)
                                    .Select(p => p.Id.ToString()).ToList();

                                var statusAposEnvio = categoryGroup
                                    .ToList()
                                    .Where(p => numerosTransfenciaNaoEnvidas.Contains(p.NumeroInterno.ToString())).ToList();
                                statusAposEnvio.ForEach(p => p.StatusComprovanteTexto = $"Erro: {parceiro.Observacoes}");
                                _respostas.AddRange(statusAposEnvio);
                            }
                            break;
                        default:

                            // Follows the same boleto flow as the requester endpoint, but without
                            // reclassification and without the requester-email option.
                            List<Boleto> boletosParaEnviar = _servicoDePagamento.ObterPor(new FiltroBoletoPagamento
                            {
                                ListaDeIds = categoryGroup.Select(p => (long)p.NumeroInterno).ToList(),
                                StatusIds = ObterStatusPermitidoComprovante(),
                                SituacaoIds = ObterSitiacoesPermitidaComprovante()
                            });

                            if (!boletosParaEnviar.Any())
                            {
                                var idsPrevisoesNaoEnviadas = string.Join(',', categoryGroup.Select(p => p.NumeroPagamento));
                                throw new Exception(_mensagemPrevisoesNaoPermitidasEnvio.Replace("{0}", idsPrevisoesNaoEnviadas));
                            }

                            var respostas = _servicoComprovantePagamento.EnviarEmailComprovante(boletosParaEnviar);
                            foreach (var comprovanteExcecao in respostas)
                            {
                                var statusAposEnvio = categoryGroup.ToList().Where(p => p.NumeroInterno == comprovanteExcecao.Codigo).ToList();
                                statusAposEnvio.ForEach(p => p.StatusComprovanteTexto = comprovanteExcecao.LogProcesso != null
                                            ? $"Erro: {comprovanteExcecao.LogProcesso}"
                                            : "Enviado");

                                _respostas.AddRange(statusAposEnvio);
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // Any exception in the group, including the no-eligible-records case, marks
                    // every item of that group with the message and returns them all.
                    categoryGroup.ToList().ForEach(p => p.StatusComprovanteTexto = $"Erro: {ex.Message}");
                    _respostas.AddRange(categoryGroup.ToList());
                }
            }

            // True when no item was added; in the transfer branch that means no partner reported a
            // failure and no group threw.
            return Ok(new RetornoDadosViewModel<bool, List<AdministracaoPagamentoPrevisaoSelecaoDto>>(!_respostas.Any(), _respostas));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }
}
