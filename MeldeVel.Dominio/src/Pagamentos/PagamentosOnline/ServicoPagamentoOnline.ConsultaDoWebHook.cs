/*
 * Reconciles online payments with what the bank reports, working on a shared payment-API object
 * and a shared webhook-integration object held as fields. ConsultarWebHook configures the
 * integration object from the reloaded contract, clears its earlier results and asks it for the
 * pending webhook messages. It then loads the slips, account-to-account transfers and client
 * transfers whose online protocol matches a message id. Each message goes to three per-kind update
 * methods, which settle, cancel or reverse the matching record inside a transaction and report
 * failures through the optional callback. Helpers also split selected payments by situation and
 * protocol, and test communication with the payment API.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Returns the union of two disjoint filters, split by whether TipoDeTransfrencia is in
        /// tipoTransferenciaTedDoc, so each input payment appears at most once. A TED/DOC payment
        /// whose situation is in situacoesPermitidas but not in situacoePermitidasParaTedDoc is
        /// returned as not allowed. The result lists non-TED/DOC payments first, not in input
        /// order.
        /// </summary>
        private List<PagamentoSelecao> ObterPagamentosComSituacaoNaoPemitidaParaPagamentoOnline(List<PagamentoSelecao> pagamentos
            , List<BoletoSituacao> situacoesPermitidas, List<BoletoSituacao> situacoePermitidasParaTedDoc, List<int> tipoTransferenciaTedDoc)
        {
            var pagamentosComErros = new List<PagamentoSelecao>();
            var naoPermitidos = pagamentos.Where(x => !situacoesPermitidas.Contains(x.SituacaoEnum) && !tipoTransferenciaTedDoc.Contains(x.TipoDeTransfrencia)
            ).ToList();

            pagamentosComErros.AddRange(naoPermitidos);

            var naoPermitidosTEDDOC = pagamentos.Where(x => !situacoePermitidasParaTedDoc.Contains(x.SituacaoEnum) && tipoTransferenciaTedDoc.Contains(x.TipoDeTransfrencia)).ToList();

            pagamentosComErros.AddRange(naoPermitidosTEDDOC);

            return pagamentosComErros;
        }

        /// <summary>
        /// Keeps payments whose situation is allowed for their kind (TED/DOC or not) and that
        /// already carry a non-empty ProtocoloPagamentoOnline. Non-TED/DOC matches come first, then
        /// TED/DOC ones.
        /// </summary>
        private List<PagamentoSelecao> ObterPagamentosPemitidosParaPagamentoOnline(List<PagamentoSelecao> pagamentos
            , List<BoletoSituacao> situacaoPermitida, List<BoletoSituacao> situacoePermitidasParaTedDoc, List<int> tipoTransferenciaTedDoc)
        {
            var pagamentosComSucesso = new List<PagamentoSelecao>();
            var permitidosComOuSemAViso = pagamentos.Where(x => situacaoPermitida.Contains(x.SituacaoEnum)
             && !String.IsNullOrEmpty(x.ProtocoloPagamentoOnline) && !tipoTransferenciaTedDoc.Contains(x.TipoDeTransfrencia)
            ).ToList();

            pagamentosComSucesso.AddRange(permitidosComOuSemAViso);

            var permitidosComOuSemAVisoTEDDOC = pagamentos.Where(x => situacoePermitidasParaTedDoc.Contains(x.SituacaoEnum)
            && !String.IsNullOrEmpty(x.ProtocoloPagamentoOnline) && tipoTransferenciaTedDoc.Contains(x.TipoDeTransfrencia)
            ).ToList();

            pagamentosComSucesso.AddRange(permitidosComOuSemAVisoTEDDOC);

            return pagamentosComSucesso;
        }

        /// <summary>
        /// Complements the method above: same allowed-situation test per kind, but keeps only
        /// payments whose ProtocoloPagamentoOnline is null or empty. Together the two methods split
        /// every allowed payment by whether it has a protocol.
        /// </summary>
        private List<PagamentoSelecao> ObterPagamentosNaoPemitidosParaPagamentoOnline(List<PagamentoSelecao> pagamentos
            , List<BoletoSituacao> situacaoPermitida, List<BoletoSituacao> situacoePermitidasParaTedDoc, List<int> tipoTransferenciaTedDoc)
        {
            var pagamentosComSucesso = new List<PagamentoSelecao>();
            var permitidosSemAviso = pagamentos.Where(x => situacaoPermitida.Contains(x.SituacaoEnum) &&
            String.IsNullOrEmpty(x.ProtocoloPagamentoOnline) && !tipoTransferenciaTedDoc.Contains(x.TipoDeTransfrencia)
            ).ToList();

            pagamentosComSucesso.AddRange(permitidosSemAviso);


            var permitidosSemAvisoTEDDOC = pagamentos.Where(x => situacoePermitidasParaTedDoc.Contains(x.SituacaoEnum) &&
            String.IsNullOrEmpty(x.ProtocoloPagamentoOnline) && tipoTransferenciaTedDoc.Contains(x.TipoDeTransfrencia)
            ).ToList();

            pagamentosComSucesso.AddRange(permitidosSemAvisoTEDDOC);

            return pagamentosComSucesso;
        }

        private void AtualizarContratoIdAreaDeTrabalhoCasoNecessario(ContratoBancarioDePagamento contrato,
            IPagamentoOnlineApi apiRegistro)
        {
            if (contrato.ChaveAutenticacao3Api == _pagamentoOnline.ChaveAutenticacao3)
                return;
        }
        /// <summary>
        /// Returns a fixed message without contacting the bank when the contract's environment is a
        /// simulation. Otherwise it loads the contract's credentials, tokens and URLs into the
        /// shared _pagamentoOnline before the test runs, because the test reads them from that
        /// object.
        /// </summary>
        public string TestarComunicacaoPagamentoOnlineApi(ContratoBancarioDePagamento contrato)
        {
            if (((EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi).EhSimulacao())
                return "Simulação de API: o teste de comunicação não é realizado no ambiente de simulação, nenhuma chamada é feita ao banco.";

            _pagamentoOnline.Token = contrato.TokenApi;
            _pagamentoOnline.RefreshToken = contrato.RefreshTokenApi;
            _pagamentoOnline.BancoCodigo = contrato.CodigoDoBanco;
            _pagamentoOnline.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
            _pagamentoOnline.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
            _pagamentoOnline.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
            _pagamentoOnline.CodigoApi = contrato.VersaoApi;
            _pagamentoOnline.ValidadeToken = contrato.ValidadeTokenApi;

            _pagamentoOnline.WsUriRegistro = contrato.UrlProcessoApi;
            _pagamentoOnline.WsUriToken = contrato.UrlTokenApi;
            _pagamentoOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi;

            // The API definition is resolved by the same VersaoApi value copied into CodigoApi
            // above. It is needed for the certificate step and for updating the contract
            // afterwards.
            var api = _servicoApiDePagamentoOnline.ObterPor(contrato.VersaoApi);
            PreencherCertificadoSeNecessario(contrato, api, _pagamentoOnline);

            var msgs = _pagamentoOnline.TestarComunicacaoComWebService();

            // Runs after the communication test, so it sees whatever state the test left on the
            // shared objects.
            AtualizaContratoDadosApi(contrato, api);

            return msgs;
        }

        public void ConsultarWebHook(ContratoBancarioDePagamento contratoBancario,
            Action<string, object> logDeErroServico = null)
        {
            // With no callback supplied, a contract without the webhook enabled is skipped
            // silently.
            if (contratoBancario.HabilitarWebHook == false)
            {
                logDeErroServico?.Invoke($"WebHook não configurado para contrato de pagamento [{contratoBancario.Codigo} - {contratoBancario.Descricao}]", null);
                return;
            }

            var listaDeParametrosApi = new List<IParametroApi>();

            // The contract is reloaded by code. Parameters, API version, bank and environment come
            // from this reloaded copy, while the record filters below use the code of the contract
            // passed in.
            var contrato = _servicoDoContrato.ObterPor(contratoBancario.Codigo, true);

            // Copies each contract parameter's name and value into the integration layer's
            // parameter type, preserving order.
            contrato.ParametrosApi.ForEach(p => 
            {
                var paramsApi = new List<IParametroApi>() { new Infra.Arquivos.ProcessamentoOnline.ParametroApi() { Nome = p.Nome, Valor = p.Valor } };

                listaDeParametrosApi.AddRange(paramsApi);
            });

            EnumTipoProcessoWebService tipoProcessoOnline = EnumTipoProcessoWebService.ConsultarWebHook;

            // Left empty because a webhook query sends no documents. Results arrive in
            // DocumentosWebHook instead.
            List<Infra.Arquivos.ProcessamentoOnline.IDocumento> documentos = new List<Infra.Arquivos.ProcessamentoOnline.IDocumento>();
            _integracaoWebHook.CodigoApi = contrato.ApiWebHookVersao;
            _integracaoWebHook.BancoCodigo = contrato.CodigoDoBanco;
            _integracaoWebHook.ParametrosApi = listaDeParametrosApi;
            _integracaoWebHook.TipoAmbienteApi = contrato.TipoAmbienteApi;
            // _integracaoWebHook is a shared field. Without clearing, messages from an earlier
            // call would be processed again under this contract.
            _integracaoWebHook.DocumentosWebHook.Clear();
            _integracaoWebHook.TipoWebHookEnum = Infra.Arquivos.WebHook.Enums.TipoWebHookEnum.Pagamento;

            _integracaoWebHook.ProcessarNoWebService(documentos, tipoProcessoOnline);

            if (!_integracaoWebHook.DocumentosWebHook.Any())
            {
                logDeErroServico?.Invoke($"Nenhuma mensagem encontrada no WebHook para o contrato [{contrato.Codigo} - {contrato.Descricao}] ou o Id WebHook inserido é inválido!", null);
                return;
            }

            // Collecting all message ids lets each record kind be loaded with one query, instead
            // of one query per message.
            var protocolos = _integracaoWebHook.DocumentosWebHook.Select(c => c.Id).ToList();
            var pagamentos = _servicoDePagamento.ObterPor(new Administracoes.Boletos.Filtros.FiltroBoletoPagamento()
            {
                ContratoCodigo = contratoBancario.Codigo,
                Protocolos = protocolos
            });

            var transfEntreContasPagamentos = _servicoDeTransferenciaEntreConta.ObterPor(new Administracoes.TransferenciasEntreConta.Filtros.FiltroTransferenciaEntreConta()
            {
                ContratosCodigo = new List<int> { contratoBancario.Codigo },
                Protocolos = protocolos
            });

            var tranfClientePagamentos = _servicoDeTransferenciaParaCliente.ObterPor(new Administracoes.TransferenciasParaCliente.Filtros.FiltroTransferenciaParaCliente()
            {
                ContratosCodigo = new List<int> { contratoBancario.Codigo },
                Protocolos = protocolos
            });

            // The closing-period restriction is read once and shared by every update in the loop.
            var restricaoDeLancamento = _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento();

            // Each message is matched against all three kinds; the update methods return at once
            // when FirstOrDefault finds nothing. When several records of one kind share a
            // protocol, only the first is updated.
            foreach (var documentoWebHook in _integracaoWebHook.DocumentosWebHook)
            {
                AtualizarStatusBoletoCasoNecessario(pagamentos.FirstOrDefault(c => c.ProtocoloPagamentoOnline == documentoWebHook.Id), documentoWebHook, contrato, restricaoDeLancamento, logDeErroServico);
                AtualizarStatusTransfEntreContasCasoNecessario(transfEntreContasPagamentos.FirstOrDefault(c => c.ProtocoloPagamentoOnline == documentoWebHook.Id)
                    , documentoWebHook, contrato, restricaoDeLancamento, logDeErroServico);
                AtualizarStatusTransfClienteCasoNecessario(tranfClientePagamentos.FirstOrDefault(c => c.ProtocoloPagamentoOnline == documentoWebHook.Id)
                    , documentoWebHook, contrato, restricaoDeLancamento, logDeErroServico);
            }

        }

        /// <summary>
        /// Settles a slip when the webhook reports it as settled, unless its current situation
        /// forbids it; cancels it, or reverses it, when the webhook reports a cancellation or a
        /// reversal, the same way the API answers are handled.
        /// </summary>
        private void AtualizarStatusBoletoCasoNecessario(Boleto boleto, Infra.Arquivos.WebHook.DocumentoWebHook documentoWebHook
          , ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento
          , Action<string, object> logDeErroServico)
        {
            // Messages whose protocol matched no slip arrive here as null and are ignored.
            if (boleto == null) return;

            var situacaoDoBoleto = (BoletoSituacao)boleto.SituacaoDoBoleto;
            switch (documentoWebHook.StatusPagamento)
            {
                case SituacaoDaOcorrenciaEnum.Liquidado:
                    {
                        // These situations block settlement. For example, a slip already Liquidado
                        // that receives a second Liquidado message is logged and left unchanged,
                        // so a repeated message cannot settle it twice.
                        var situacoes = new List<BoletoSituacao> { BoletoSituacao.Liquidado, BoletoSituacao.Estorno, BoletoSituacao.AguardandoAprovacao, BoletoSituacao.Cancelado };
                        if (situacoes.Contains(situacaoDoBoleto))
                        {
                            logDeErroServico?.Invoke($"Erro: [Pagamento com situação {situacaoDoBoleto.GetDescription()} não pode ser Liquidado], pagamento Online procesamento WebHook.", null);
                            return;
                        }

                        BaixarEAtualizarBoletoSeNecessario(documentoWebHook, boleto, contrato, restricaoDeLancamento, logDeErroServico);
                        break;
                    }
                case SituacaoDaOcorrenciaEnum.Cancelado:
                    // Any other webhook status falls through the switch and leaves the slip
                    // untouched.
                    CancelarOuEstornarEAtualizarBoletoSeNecessario(documentoWebHook, boleto, contrato, restricaoDeLancamento, true, logDeErroServico);
                    break;
                case SituacaoDaOcorrenciaEnum.Estorno:
                    // The flag is true for every cancellation, but for a reversal only when the
                    // slip is still Agendado.
                    CancelarOuEstornarEAtualizarBoletoSeNecessario(documentoWebHook, boleto, contrato, restricaoDeLancamento, situacaoDoBoleto == BoletoSituacao.Agendado, logDeErroServico);
                    break;
            }
        }

        /// <summary>
        /// Only settlement messages are acted on for client transfers. Cancellations and reversals
        /// fall through the switch unchanged.
        /// </summary>
        private void AtualizarStatusTransfClienteCasoNecessario(TransferenciaParaCliente transferenciaParaCliente, Infra.Arquivos.WebHook.DocumentoWebHook documentoWebHook
          , ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento
          , Action<string, object> logDeErroServico)
        {
            if (transferenciaParaCliente == null) return;

            switch (documentoWebHook.StatusPagamento)
            {
                case SituacaoDaOcorrenciaEnum.Liquidado:
                    {
                        var situacoes = new List<BoletoSituacao> { BoletoSituacao.Liquidado, BoletoSituacao.Estorno, BoletoSituacao.AguardandoAprovacao, BoletoSituacao.Cancelado };
                        // Same blocking situations as for slips, checked against the transfer's
                        // own SituacaoEnum.
                        if (situacoes.Contains(transferenciaParaCliente.SituacaoEnum))
                        {
                            string erro = $"Erro: [Pagamento com situação {transferenciaParaCliente.SituacaoEnum.GetDescription()} não pode ser Liquidado], pagamento Online procesamento WebHook.";

                            logDeErroServico?.Invoke(erro, null);
                            return;
                        }

                        BaixarEAtualizarTransfClienteSeNecessario(documentoWebHook, transferenciaParaCliente, contrato, restricaoDeLancamento, logDeErroServico);
                        break;
                    }
            }
        }

        private void BaixarEAtualizarTransfClienteSeNecessario(Infra.Arquivos.WebHook.DocumentoWebHook documentoWebHook, TransferenciaParaCliente transferenciaParaCliente
            , ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, Action<string, object> logDeErroServico = null)
        {
            // All changes run in one transaction. Complete is reached only when every step
            // succeeds; any exception skips it and is passed, with its message, to the callback.
            try
            {
                using (var transacao = _controleDeTransacao.Crie())
                {
                    // The transfer is reloaded by Id, and its installments loaded, so the
                    // settlement works on current persisted data rather than the copy found by
                    // protocol.
                    var transferencia = _todasAsTransferenciaParaCliente.ObterPor(transferenciaParaCliente.Id);
                    transferencia.Parcelas = _todasAsTransferenciaParaClienteParcela.ObterPor(transferencia.Id);
                    transferencia = PreencherOcorrenciaTransferenciaCliente(transferencia, "Baixa transferência Online via WebHook", "", "");
                    // The payment date only moves forward: a webhook date of day 10 over a stored
                    // day 8 replaces it, while day 5 keeps day 8. A null webhook date makes the
                    // comparison false, so the stored date stays.
                    if (documentoWebHook.DataPagmento > transferencia.DataDoPagamento)
                        transferencia.DataDoPagamento = documentoWebHook.DataPagmento ?? transferencia.DataDoPagamento;
                    transferencia.StatusEnum = BoletoStatus.Pago;
                    // The webhook status is converted to the slip situation by numeric cast, so
                    // the two enums must share the value used for Liquidado.
                    transferencia.SituacaoEnum = (BoletoSituacao)documentoWebHook.StatusPagamento;

                    // Settlement runs before the record is saved and the occurrence is attached,
                    // all inside the same transaction.
                    _servicoDeTransferenciaParaCliente.Baixar(new List<TransferenciaParaCliente>() { transferencia }, restricaoDeLancamento);
                    _todasAsTransferenciaParaCliente.Atualizar(new List<TransferenciaParaCliente>() { transferencia });
                    _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<TransferenciaParaCliente>() { transferencia });
                    transacao.Complete();
                }
            }
            catch (Exception ex)
            {
                logDeErroServico?.Invoke(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same settlement-only handling as client transfers; other statuses are ignored.
        /// </summary>
        private void AtualizarStatusTransfEntreContasCasoNecessario(TransferenciaEntreConta transferenciaEntreConta, Infra.Arquivos.WebHook.DocumentoWebHook documentoWebHook
           , ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento
           ,Action<string, object> logDeErroServico )
        {
            if (transferenciaEntreConta == null) return;

            switch (documentoWebHook.StatusPagamento)
            {
                case SituacaoDaOcorrenciaEnum.Liquidado:
                    {
                        var situacoes = new List<BoletoSituacao> { BoletoSituacao.Liquidado, BoletoSituacao.Estorno, BoletoSituacao.AguardandoAprovacao, BoletoSituacao.Cancelado };
                        if (situacoes.Contains(transferenciaEntreConta.SituacaoEnum))
                        {
                            string erro = $"Erro: [Pagamento com situação {transferenciaEntreConta.SituacaoEnum.GetDescription()} não pode ser Liquidado], pagamento Online procesamento WebHook.";

                            logDeErroServico?.Invoke(erro, null);
                            return;
                        }

                        BaixarEAtualizarTransfEntreContasSeNecessario(documentoWebHook, transferenciaEntreConta ,contrato, restricaoDeLancamento, logDeErroServico);
                        break;
                    }
            }
        }

        /// <summary>
        /// Unlike the client-transfer path, installments are not loaded, no occurrence is added to
        /// the payment, and Baixar runs before status and situation are set. It is called with
        /// false as its third argument.
        /// </summary>
        private void BaixarEAtualizarTransfEntreContasSeNecessario(Infra.Arquivos.WebHook.DocumentoWebHook documentoWebHook, TransferenciaEntreConta transferenciaEntreConta
            , ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, Action<string, object> logDeErroServico = null)
        {
            try
            {
                using (var transacao = _controleDeTransacao.Crie())
                {
                    var transferencia = _todasTransferenciaEntreConta.ObterPor(transferenciaEntreConta.Id);
                    transferencia = PreencherOcorrenciaTransferencia(transferencia, "Baixa transferência Online via WebHook", "", "");

                    _servicoDeTransferenciaEntreConta.Baixar(new List<TransferenciaEntreConta>() { transferencia }, restricaoDeLancamento , false);

                    // Status and situation are set after Baixar, so the saved record reflects the
                    // settlement only once the update below succeeds.
                    transferencia.StatusEnum = BoletoStatus.Pago;
                    transferencia.SituacaoEnum = (BoletoSituacao)documentoWebHook.StatusPagamento;
                    _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta>() { transferencia });

                    transacao.Complete();
                }
            }
            catch (Exception ex)
            {
                logDeErroServico?.Invoke(ex.Message, ex);
            }
        }
    }
}
