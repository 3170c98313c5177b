/*
 * Records the outcome of online API payments against one of three payable documents (a boleto, a
 * transfer between accounts, or a transfer to a client) and, on settlement, writes them off
 * through the payment and transfer services. Each record is an OcorrenciasDoPagamento entry that
 * the PreencherOcorrencia* helpers attach, holding the API request and response JSON, the
 * connected user and the local time. The Baixar* methods settle a document inside a transaction
 * and then update it with the protocol, situation and date taken from the DocumentoPagamento.
 * AtualizarProtocoloDePagamentoNaPrevisaoCasoNecessario marks documents as scheduled, and
 * GerarOcorrenciaEAtualizarSeNecessario logs errors or situation changes. Failures in the latter
 * become PagamentoExcessao entries built by ObterPagamentoExcessao rather than exceptions.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Copies the receipt link from the API document onto the stored payment. It does nothing
        /// when the document has no link. An existing link on the payment is kept unless the
        /// document is Liquidado, in which case the document's link overwrites it.
        /// </summary>
        private void AtualizarLinkComprovanteSeNecessario(DocumentoPagamento documentoPagamento, Administracoes.Pagamento pagamento)
        {
            if (String.IsNullOrEmpty(documentoPagamento.LinkComprovante) || (!String.IsNullOrEmpty(pagamento.LinkComprovante) && documentoPagamento.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado)) return;

            pagamento.LinkComprovante = documentoPagamento.LinkComprovante;
            // The repository takes a list, so the single payment is wrapped in a one-item list;
            // this write runs outside any transaction created here.
            _todosOsPagamento.Atualizar(new List<Administracoes.Pagamento>()
            {
                pagamento
            });
        }

        /// <summary>
        /// Settles a boleto from an API result. It records the occurrence, writes off the boleto
        /// and updates the stored payment in one transaction, then handles the receipt only after
        /// that block has ended.
        /// </summary>
        private void BaixarEAtualizarBoletoSeNecessario(DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao, ContratoBancarioDePagamento contrato, string ocorrencia, Administracoes.Pagamento pagamento, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var boleto = PreencherOcorrencia(pagamentoSelecao.BoletoOrigem, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);
            // The payment date is the boleto's own payment date, or its due date when that is
            // absent, moved forward to the document's date if that is later. For example, due on
            // the 10th, no boleto payment date, document dated the 12th gives the 12th; a boleto
            // paid on the 15th with a document dated the 12th keeps the 15th.
            var dataDoPagamento = boleto.DataPagamento ?? boleto.DueDate;
            if (documentoPagamento.DataPagamento > dataDoPagamento)
            {
                dataDoPagamento = documentoPagamento.DataPagamento;
            }

            using (var transacao = _controleDeTransacao.Crie())
            {
                // The two status arguments are passed as the Gerado and Pago states for the
                // write-off, followed by the period-closing restriction.
                _servicoDePagamento.ProcessarBoletoPagamento(contrato, boleto, dataDoPagamento, StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago, restricaoDeLancamento);
                _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<Boleto> { boleto });

                // A numeric cast between the two enums, so SituacaoDaOcorrenciaEnum and
                // BoletoSituacao must keep matching underlying values.
                pagamento.BoletoSituacao = (BoletoSituacao)documentoPagamento.SituacaoPagamento;
                // ContaPagarId is read from the boleto after ProcessarBoletoPagamento has run on
                // it.
                pagamento.ContaPagarId = boleto.ContaPagarId;
                // Status is filled here, and the receipt step after the transaction depends on its
                // result.
                PreencherStatusPagamento(pagamento);

                if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                {
                    pagamento.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                    // Authentication falls back to the protocol when the API returned no
                    // authentication code.
                    pagamento.AutenticacaoPagamento = !String.IsNullOrEmpty(documentoPagamento.AutenticacaoPagamento) ? documentoPagamento.AutenticacaoPagamento : documentoPagamento.ProtocoloPagamentoOnline;
                    pagamento.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                }
                pagamento.DataPagamento = dataDoPagamento;
                _todosOsPagamento.Atualizar(new List<Administracoes.Pagamento>()
                {
                    pagamento
                });

                // If any call above throws, Complete is never reached, the exception leaves the
                // method and the receipt step below is skipped.
                transacao.Complete();
            }

            // Receipts are handled outside the transaction, so a failure while sending or
            // generating them cannot undo the write-off already completed.
            if (pagamento.Status == BoletoStatus.Pago)
            {
                EnviarEAnexarComprovanteCasoNecessario(pagamento, contrato);
            }
        }

        /// <summary>
        /// Settles a transfer between accounts. The transfer is reloaded by Id rather than taken
        /// from the selection, so the write-off works on the stored state plus the new occurrence.
        /// </summary>
        private void BaixarEAtualizarTransferenciaSeNecessario(DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao, string ocorrencia, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var transferenciaEntreConta = _todasTransferenciaEntreConta.ObterPor(pagamentoSelecao.TransferenciaOrigem.Id);
            transferenciaEntreConta = PreencherOcorrenciaTransferencia(transferenciaEntreConta, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // The write-off runs first, and status, situation and protocol are set afterwards
                // on the same instance before it is persisted inside the same transaction.
                _servicoDeTransferenciaEntreConta.Baixar(new List<TransferenciaEntreConta>() { transferenciaEntreConta }, restricaoDeLancamento);
                transferenciaEntreConta.StatusEnum = BoletoStatus.Pago;
                transferenciaEntreConta.SituacaoEnum = (BoletoSituacao)documentoPagamento.SituacaoPagamento;
                if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                {
                    transferenciaEntreConta.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                    // Unlike the boleto path, authentication is always the protocol here; the
                    // document's AutenticacaoPagamento is not consulted.
                    transferenciaEntreConta.AutenticacaoDoPagamento = documentoPagamento.ProtocoloPagamentoOnline;
                    transferenciaEntreConta.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                }
                _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta>() { transferenciaEntreConta });

                transacao.Complete();
            }
        }

        /// <summary>
        /// Settles a transfer to a client. It loads the transfer and its installments, since the
        /// write-off receives the transfer with its Parcelas filled in.
        /// </summary>
        private void BaixarEAtualizarTransferenciaParaClienteSeNecessario(DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao, ContratoBancarioDePagamento contrato, string ocorrencia, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var transferenciaParaCliente = _todasAsTransferenciaParaCliente.ObterPor(pagamentoSelecao.TransferenciaClienteOrigem.Id);
            transferenciaParaCliente.Parcelas = _todasAsTransferenciaParaClienteParcela.ObterPor(transferenciaParaCliente.Id);
            transferenciaParaCliente = PreencherOcorrenciaTransferenciaCliente(transferenciaParaCliente, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);

            // The comparison uses only the date part of the document's date, but the assigned
            // value keeps its time component.
            if (documentoPagamento.DataPagamento.Date > transferenciaParaCliente.DataDoPagamento)
            {
                transferenciaParaCliente.DataDoPagamento = documentoPagamento.DataPagamento;
            }

            using (var transacao = _controleDeTransacao.Crie())
            {
                _servicoDeTransferenciaParaCliente.Baixar(new List<TransferenciaParaCliente> { transferenciaParaCliente }, restricaoDeLancamento);
                transferenciaParaCliente.StatusEnum = BoletoStatus.Pago;
                transferenciaParaCliente.SituacaoEnum = (BoletoSituacao)documentoPagamento.SituacaoPagamento;
                _todasAsTransferenciaParaCliente.Atualizar(new List<TransferenciaParaCliente> { transferenciaParaCliente });

                transacao.Complete();
            }

            // StatusEnum was set to Pago inside the transaction above. Unlike the boleto path, the
            // occurrence is recorded here, after the commit, and not inside the transaction.
            if (transferenciaParaCliente.StatusEnum == BoletoStatus.Pago)
            {
                _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<TransferenciaParaCliente> { transferenciaParaCliente });
                EnviarEAnexarComprovanteTransferenciaParaCliente(contrato, transferenciaParaCliente);
            }
        }

        /// <summary>
        /// Chooses one receipt action from the contract flags. Email wins over attachment, so with
        /// both flags set only the email is sent. A null contract does neither.
        /// </summary>
        private void EnviarEAnexarComprovanteCasoNecessario(Administracoes.Pagamento pagamento, ContratoBancarioDePagamento contrato)
        {
            // The boleto is fetched again by BoletoId so that the receipt services receive the
            // stored boleto.
            var boleto = _servicoDePagamento.ObterPor(pagamento.BoletoId);

            var enviarComprovanteProcessamentoRetorno = contrato != null && contrato.EnviarComprovanteProcessamentoRetorno;
            if (enviarComprovanteProcessamentoRetorno) _servicoComprovanteDePagamento.EnviarEmailComprovante(new List<Boleto> { boleto });

            var anexarComprovanteDocumentos = contrato != null && contrato.AnexarComprovanteDocumentos;
            // The non-short-circuit & on two bools gives the same result as &&; attachment runs
            // only when email is off.
            if (!enviarComprovanteProcessamentoRetorno & anexarComprovanteDocumentos) _servicoComprovanteDePagamento.GerarComprovantes(new List<Boleto> { boleto });
        }

        /// <summary>
        /// Marks the selected documents as scheduled (Agendado) once the API has returned a
        /// protocol. Without a protocol nothing is touched. No transaction is created here, so each
        /// repository write stands on its own.
        /// </summary>
        private void AtualizarProtocoloDePagamentoNaPrevisaoCasoNecessario(PagamentoSelecao pagamentoSelecao, DocumentoPagamento documentoPagamento, string processoDescricao, Administracoes.Pagamento pagamento)
        {
            if (String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline)) return;

            // The same fixed occurrence text is used for all three document kinds.
            var ocorrencia = $"[Pagamento agendado na na API], {processoDescricao} de pagamento online por API";
            // The three origin checks are independent ifs, not else-ifs, so a selection carrying
            // more than one origin updates each of them.
            if (pagamentoSelecao.BoletoOrigem?.BoeKey > 0)
            {
                var boleto = PreencherOcorrencia(pagamentoSelecao.BoletoOrigem, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);
                _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<Boleto>() { boleto });

                if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                {
                    pagamento.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                    // Same authentication fallback as in the boleto write-off: the protocol stands
                    // in when no authentication code came back.
                    pagamento.AutenticacaoPagamento = !String.IsNullOrEmpty(documentoPagamento.AutenticacaoPagamento) ? documentoPagamento.AutenticacaoPagamento : documentoPagamento.ProtocoloPagamentoOnline;
                    pagamento.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                }
                pagamento.BoletoSituacao = BoletoSituacao.Agendado;
                _todosOsPagamento.Atualizar(new List<Administracoes.Pagamento>() { pagamento });
            }

            if (pagamentoSelecao.TransferenciaOrigem?.Id > 0)
            {
                var transferenciaEntreConta = _todasTransferenciaEntreConta.ObterPor(pagamentoSelecao.TransferenciaOrigem.Id);
                transferenciaEntreConta = PreencherOcorrenciaTransferencia(transferenciaEntreConta, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);
                if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                {
                    transferenciaEntreConta.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                    // As in the transfer write-off, the protocol is also stored as the
                    // authentication value.
                    transferenciaEntreConta.AutenticacaoDoPagamento = documentoPagamento.ProtocoloPagamentoOnline;
                    transferenciaEntreConta.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                }
                transferenciaEntreConta.SituacaoEnum = BoletoSituacao.Agendado;
                _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta>() { transferenciaEntreConta });
            }

            if (pagamentoSelecao.TransferenciaClienteOrigem?.Id > 0)
            {
                // Installments are loaded before the occurrence is attached, as in the
                // client-transfer write-off.
                var transferenciaCliente = _todasAsTransferenciaParaCliente.ObterPor(pagamentoSelecao.TransferenciaClienteOrigem.Id);
                transferenciaCliente.Parcelas = _todasAsTransferenciaParaClienteParcela.ObterPor(transferenciaCliente.Id);
                transferenciaCliente = PreencherOcorrenciaTransferenciaCliente(transferenciaCliente, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);

                // The payment date only moves forward, using the same date-part comparison as the
                // write-off.
                if (documentoPagamento.DataPagamento.Date > transferenciaCliente.DataDoPagamento)
                {
                    transferenciaCliente.DataDoPagamento = documentoPagamento.DataPagamento;
                }

                transferenciaCliente.SituacaoEnum = BoletoSituacao.Agendado;
                _todasAsTransferenciaParaCliente.Atualizar(new List<TransferenciaParaCliente> { transferenciaCliente });
                // For this kind the occurrence is recorded after the transfer is persisted,
                // whereas the boleto branch records it before.
                _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<TransferenciaParaCliente> { transferenciaCliente });
            }
        }

        /// <summary>
        /// Replaces the boleto's occurrence list with a single new entry rather than appending to
        /// it, and returns the same instance it was given. Callers therefore record exactly one
        /// occurrence per call.
        /// </summary>
        private Boleto PreencherOcorrencia(Boleto boletoOrigem, string ocorrencia, string jsonEnviadoNaApi = "", string jsonRetonnadoNaApi = "")
        {
            // The entry is keyed by BoeKey, tagged with the online-payment origin, stamped with
            // the connected user and local DateTime.Now, and carries the API request and response
            // JSON.
            var ocorrenciaPagamento = new OcorrenciasDoPagamento
            {
                Origem = (int)EnumOrigemOcorrenciaDoPagamento.PagamentoOnline,
                Ocorrencia = ocorrencia,
                ChaveBoleto = boletoOrigem.BoeKey,
                UsuarioProcesso = _usuarioConectado.UserName,
                DataProcesso = DateTime.Now,
                JsonEnviadoNaApi = jsonEnviadoNaApi,
                JsonRetornoApi = jsonRetonnadoNaApi,
            };
            boletoOrigem.ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>() { ocorrenciaPagamento };
            return boletoOrigem;
        }

        /// <summary>
        /// Logs an occurrence for the first matching origin (boleto, then transfer, then client
        /// transfer) and, when ehParaAtualizar is true, also stores the new situation and protocol.
        /// It never throws: on success it returns an empty list, and on any exception it returns
        /// one PagamentoExcessao carrying the exception message.
        /// </summary>
        private List<PagamentoExcessao> GerarOcorrenciaEAtualizarSeNecessario(DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao, BoletoSituacao situacao, string processoDescricao, bool ehParaAtualizar = false)
        {
            var pagamentoExcessao = new List<PagamentoExcessao>();

            try
            {
                // Worked example: with ehParaAtualizar true, errors [" x ", "y"] and process
                // "envio", the text is "[<description>], motivos: [x,y] envio de pagamento online
                // por API". With no update and no errors it starts with a space: " envio de
                // pagamento online por API".
                var situacaoDescricao = ehParaAtualizar ? $"[{situacao.GetDescription()}]," : "";
                var motivosDePagamentoNoMeioDaMensagem = documentoPagamento.ErrosPagamento.Any() ? $" motivos: [{string.Join(",", documentoPagamento.ErrosPagamento.Select(x => x.Trim()))}]" : string.Empty;
                // The combined text goes through the MaxLength extension with 4000, so long error
                // lists cannot grow it past that length.
                var ocorrencia = $"{situacaoDescricao}{motivosDePagamentoNoMeioDaMensagem} {processoDescricao} de pagamento online por API".MaxLength(4000);

                using (var transacao = _controleDeTransacao.Crie())
                {
                    // Only one branch of this else-if chain runs, and a boleto origin takes
                    // precedence over the transfer origins.
                    if (pagamentoSelecao.BoletoOrigem?.BoeKey > 0)
                    {
                        var boleto = PreencherOcorrencia(pagamentoSelecao.BoletoOrigem, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);
                        _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<Boleto>() { boleto });

                        if (ehParaAtualizar)
                        {
                            // The stored payment is looked up by the boleto key, not by a payment
                            // Id.
                            var pagamento = _todosOsPagamento.ObterPor(boleto.BoeKey);
                            pagamento.BoletoSituacao = situacao;
                            if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                            {
                                pagamento.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                                pagamento.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;

                                // Authentication, with its protocol fallback, is written only for
                                // Liquidado; other situations keep the protocol and creation date
                                // but leave authentication as it was.
                                if (situacao == BoletoSituacao.Liquidado)
                                {
                                    pagamento.AutenticacaoPagamento = !String.IsNullOrEmpty(documentoPagamento.AutenticacaoPagamento) ? documentoPagamento.AutenticacaoPagamento : documentoPagamento.ProtocoloPagamentoOnline;
                                    pagamento.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                                }
                            }
                            _todosOsPagamento.Atualizar(new List<Administracoes.Pagamento>() { pagamento });
                        }
                        transacao.Complete();
                    }
                    else if (pagamentoSelecao.TransferenciaOrigem?.Id > 0)
                    {
                        // Unlike the write-off methods, the transfer instance from the selection
                        // is used directly rather than reloaded from the repository.
                        var transferenciaEntreConta = PreencherOcorrenciaTransferencia(pagamentoSelecao.TransferenciaOrigem, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);
                        _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<TransferenciaEntreConta>() { transferenciaEntreConta });

                        if (ehParaAtualizar)
                        {
                            transferenciaEntreConta.SituacaoEnum = situacao;
                            if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                            {
                                transferenciaEntreConta.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                                // Here the document's authentication is copied as-is, with no
                                // fallback to the protocol, so it may be empty.
                                transferenciaEntreConta.AutenticacaoDoPagamento = documentoPagamento.AutenticacaoPagamento;
                                transferenciaEntreConta.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                            }
                            _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta>() { transferenciaEntreConta });
                        }
                        transacao.Complete();
                    }
                    else if (pagamentoSelecao.TransferenciaClienteOrigem?.Id > 0)
                    {
                        var transferenciaParaCliente = PreencherOcorrenciaTransferenciaCliente(pagamentoSelecao.TransferenciaClienteOrigem, ocorrencia, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);
                        _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<TransferenciaParaCliente>() { transferenciaParaCliente });

                        if (ehParaAtualizar)
                        {
                            transferenciaParaCliente.SituacaoEnum = situacao;
                            if (!String.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                            {
                                transferenciaParaCliente.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                                transferenciaParaCliente.AutenticacaoDoPagamento = documentoPagamento.AutenticacaoPagamento;
                                transferenciaParaCliente.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                            }
                            _todasAsTransferenciaParaCliente.Atualizar(new List<TransferenciaParaCliente>() { transferenciaParaCliente });
                        }
                        transacao.Complete();
                    }
                    else
                        transacao.Complete();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one while building the message or in a repository call,
                // ends the using block without Complete and is turned into an exception entry for
                // this selection.
                pagamentoExcessao.AddRange(ObterPagamentoExcessao(new List<PagamentoSelecao> { pagamentoSelecao }, processoDescricao, mensagem: ex.Message));
            }

            return pagamentoExcessao;
        }

        /// <summary>
        /// Client-transfer counterpart of PreencherOcorrencia: it replaces Ocorrencias with one
        /// entry keyed by ChaveTransferenciaCliente and returns the same instance.
        /// </summary>
        private TransferenciaParaCliente PreencherOcorrenciaTransferenciaCliente(TransferenciaParaCliente transCliente, string ocorrencia, string jsonEnviadoNaApi = "", string jsonRetornadoApi = "")
        {
            transCliente.Ocorrencias = new List<OcorrenciasDoPagamento>()
            {
                new OcorrenciasDoPagamento
                {
                    Origem = (int)EnumOrigemOcorrenciaDoPagamento.PagamentoOnline,
                    Ocorrencia = ocorrencia,
                    ChaveTransferenciaCliente = transCliente.Id,
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now,
                    JsonEnviadoNaApi = jsonEnviadoNaApi,
                    JsonRetornoApi = jsonRetornadoApi,
                }
            };
            return transCliente;
        }

        /// <summary>
        /// Transfer-between-accounts counterpart of PreencherOcorrencia: it replaces Ocorrencias
        /// with one entry keyed by ChaveTransferencia and returns the same instance.
        /// </summary>
        private TransferenciaEntreConta PreencherOcorrenciaTransferencia(TransferenciaEntreConta transfConta, string ocorrencia, string jsonEnviadoNaApi = "", string jsonRetornadoApi = "")
        {
            transfConta.Ocorrencias = new List<OcorrenciasDoPagamento>()
            {
                new OcorrenciasDoPagamento
                {
                    Origem = (int)EnumOrigemOcorrenciaDoPagamento.PagamentoOnline,
                    Ocorrencia = ocorrencia,
                    ChaveTransferencia = transfConta.Id,
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now,
                    JsonEnviadoNaApi = jsonEnviadoNaApi,
                    JsonRetornoApi = jsonRetornadoApi,
                }
            };
            return transfConta;
        }

        /// <summary>
        /// Builds one exception entry per selection, copying its identifying, value and API fields.
        /// When ehSituacaoNaoPermitida is set, the generated message replaces any mensagem passed
        /// in; otherwise mensagem is used as given, even if null.
        /// </summary>
        private List<PagamentoExcessao> ObterPagamentoExcessao(List<PagamentoSelecao> pagamentos, string processo, bool ehSituacaoNaoPermitida = false, string mensagem = null)
        {
            var pagamentosExcessao = new List<PagamentoExcessao>();
            pagamentos.ForEach(p =>
            {
                var mensagemNoMeioDoErro = mensagem;
                if (ehSituacaoNaoPermitida)
                {
                    // The Portuguese article is chosen by comparing with ProcessoEnvio, ignoring
                    // case under the current culture. For example, a process equal to
                    // ProcessoEnvio gives "o <process>", and any other process gives "a
                    // <process>".
                    var processoDescricao = String.Equals(processo, ProcessoEnvio, StringComparison.CurrentCultureIgnoreCase) ? $"o {processo}" : $"a {processo}";
                    mensagemNoMeioDoErro = $"Documento com situação [{p.SituacaoEnum.GetDescription()}] não permitida para {processoDescricao} de pagamento online por API";
                }
                var pagamento = new PagamentoExcessao
                {
                    Status = p.Status,
                    Situacao = p.Situacao,
                    ContratoId = p.ContratoOrigem,
                    NrTransferencia = p.NrTransferencia,
                    TecId = p.TecId,
                    ChaveDoBoleto = p.ChaveDoBoleto,
                    Vencimento = p.DataVencimento,
                    ParceiroCodigo = p.CardCode,
                    ParceiroNome = p.CardName,
                    MensagemErro = mensagemNoMeioDoErro,
                    ValorDocumento = p.TotalPagamento,
                    ProtocoloPagamentoOnline = p.ProtocoloPagamentoOnline,
                    JsonEnviadoNaApi = p.JsonEnviadoNaApi,
                    JsonRetornoApi = p.JsonRetornoApi,
                };
                // Output order follows the input order, one entry per selection, and an empty
                // input gives an empty list.
                pagamentosExcessao.Add(pagamento);
            });
            return pagamentosExcessao;
        }
    }
}
