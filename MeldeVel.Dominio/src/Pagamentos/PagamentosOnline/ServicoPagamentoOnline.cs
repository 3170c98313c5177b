/*
 * Sends or cancels selected payments through an online payment API, one origin contract at a time.
 * The public EnviarPagamento and CancelarPagamento group the selections by ContratoOrigem and load
 * each contract. Groups whose contract is missing or not enabled for online API payment are
 * reported as exceptions, and the rest go to per-contract overloads along with the partners for
 * their card codes. The cancellation overload filters by situation, converts selections into
 * documents, prepares the API and certificate, and sends each document separately through the
 * shared _pagamentoOnline. It then bumps the contract's sequential and finishes with simulated
 * occurrences and a contract update.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.BloqueioDePagamento;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using Transferencia = MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Infra.Arquivos.Pagamento;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Shared across every document processed by this instance: its DocumentosPagamento
        /// collection is cleared before each send and read right after it, so calls that interleave
        /// on one instance would see each other's documents.
        /// </summary>
        private readonly IPagamentoOnline _pagamentoOnline;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoApiDePagamentoOnline _servicoApiDePagamentoOnline;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsPagamento _todosOsPagamento;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasTransferenciaEntreConta _todasTransferenciaEntreConta;
        private readonly ITodasAsTransferenciaParaCliente _todasAsTransferenciaParaCliente;
        private readonly ITodasAsTransferenciaParaClienteParcela _todasAsTransferenciaParaClienteParcela;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IIntegracaoWebHook _integracaoWebHook;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly ITodasAsSequencialApiPagamentoOnline _todasAsSequencialApiPagamentoOnline;
        private readonly IServicoComprovanteDePagamento _servicoComprovanteDePagamento;
        private readonly IServicoDeLogBloqueioProcessamento _servicoDeLogBloqueioProcessamento;
        private readonly IServicoDeBloqueioDePagamento _servicoDeBloqueioDePagamento;
        private readonly Parametro _parametro;
        private readonly ITodasAsContasAPagar _todasAsContasAPagar;
        private readonly IValidadorDeLicenca _validadorDeLicenca;
        private readonly IServicoDeAutorizacaoDePeriodoContabil _servicoDeAutorizacaoDePeriodoContabil;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IInformacoesAmbiente _informacoesAmbiente;

        public ServicoPagamentoOnline(IPagamentoOnline pagamentoOnline, IServicoDoContrato servicoDoContrato,
            IServicoApiDePagamentoOnline servicoApiDePagamentoOnline, IServicoDeParceiro servicoDeParceiro,
            IServicoDeFilial servicoDeFilial, ITodosOsParametros todosOsParametros,
            IServicoDePagamento servicoDePagamento, IUsuarioConectado usuarioConectado,
            ITodosOsPagamento todosOsPagamento, IControleDeTransacao controleDeTransacao,
            ITodasTransferenciaEntreConta todasTransferenciaEntreConta, ITodasAsTransferenciaParaCliente todasAsTransferenciaParaCliente,
            ITodasAsTransferenciaParaClienteParcela todasAsTransferenciaParaClienteParcela,
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            IIntegracaoWebHook integracaoWebHook,
            IServicoCertificado servicoCertificado,
            IEmpresaDoSapConectada empresaDoSapConectada,
            ITodasAsSequencialApiPagamentoOnline todasAsSequencialApiPagamentoOnline,
            IServicoComprovanteDePagamento servicoComprovanteDePagamento,
            IServicoDeLogBloqueioProcessamento servicoDeLogBloqueioProcessamento,
            ITodasAsContasAPagar todasAsContasAPagar,
            IServicoDeBloqueioDePagamento servicoDeBloqueioDePagamento,
            IValidadorDeLicenca validadorDeLicenca,
            IServicoDeAutorizacaoDePeriodoContabil servicoDeAutorizacaoDePeriodoContabil,
            IInformacoesAmbiente informacoesAmbiente)
        {
            _informacoesAmbiente = informacoesAmbiente;
            _pagamentoOnline = pagamentoOnline;
            _servicoDoContrato = servicoDoContrato;
            _servicoApiDePagamentoOnline = servicoApiDePagamentoOnline;
            _servicoDeParceiro = servicoDeParceiro;
            _servicoDeFilial = servicoDeFilial;
            _servicoDePagamento = servicoDePagamento;
            _usuarioConectado = usuarioConectado;
            _todosOsPagamento = todosOsPagamento;
            _controleDeTransacao = controleDeTransacao;
            _todasTransferenciaEntreConta = todasTransferenciaEntreConta;
            _todasAsTransferenciaParaCliente = todasAsTransferenciaParaCliente;
            _todasAsTransferenciaParaClienteParcela = todasAsTransferenciaParaClienteParcela;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _integracaoWebHook = integracaoWebHook;
            _servicoCertificado = servicoCertificado;
            // Parameters are read once here, when the service is built, so a change made later is
            // not seen by this instance.
            _parametro = todosOsParametros.Obter();
            _empresaDoSapConectada = empresaDoSapConectada;
            _todasAsSequencialApiPagamentoOnline = todasAsSequencialApiPagamentoOnline;
            _servicoComprovanteDePagamento = servicoComprovanteDePagamento;
            _servicoDeLogBloqueioProcessamento = servicoDeLogBloqueioProcessamento;
            _todasAsContasAPagar = todasAsContasAPagar;
            _servicoDeBloqueioDePagamento = servicoDeBloqueioDePagamento;
            _validadorDeLicenca = validadorDeLicenca;
            _servicoDeAutorizacaoDePeriodoContabil = servicoDeAutorizacaoDePeriodoContabil;
        }

        /// <summary>
        /// Process labels passed to ObterPagamentoExcessao and ObterOperacao, so each reported
        /// exception and each API operation is tagged with the process that produced it.
        /// </summary>
        private const string ProcessoEnvio = "Envio";
        private const string ProcessoConsulta = "Consulta";
        private const string ProcessoCancelamento = "Cancelamento";
        private const string ProcessoLiberacao = "Liberação";

        /// <summary>
        /// Returns every exception collected across all contracts; an empty selection produces no
        /// groups, so the result is an empty list.
        /// </summary>
        public List<PagamentoExcessao> EnviarPagamento(List<PagamentoSelecao> pagamentos,
            bool ehOrdemDePagmento = false, Action<int, int, string> barraProgresso = null)
        {
            var pagamentoExcessoes = new List<PagamentoExcessao>();

            try
            {
                // Each contract group is handled on its own, so a missing or disabled contract
                // only rejects its own payments and the loop moves on to the next group.
                var resParaContratoEPagamentos = pagamentos.GroupBy(x => x.ContratoOrigem);
                // The period-closing restriction is fetched once and shared by every contract
                // group rather than reloaded per group.
                var restricaoDeLancamento = _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento();

                foreach (var por in resParaContratoEPagamentos)
                {
                    var contratoOrigem = _servicoDoContrato.ObterPor(por.Key, true);
                    // When the contract is not found, every payment in the group is turned into an
                    // exception carrying the contract number, and no API call is made for them.
                    if (contratoOrigem == null)
                    {
                        string mensagem = $"Contrato de Nº [{por.Key}] não cadastrado";
                        var excessao = ObterPagamentoExcessao(por.ToList(), ProcessoEnvio, false, mensagem);
                        pagamentoExcessoes.AddRange(excessao);
                        continue;
                    }

                    // A contract that exists but has PagamentoOnlineApi off is rejected the same
                    // way, with its code and description in the message.
                    if (!contratoOrigem.PagamentoOnlineApi)
                    {
                        string mensagem = $"Contrato [{contratoOrigem.Codigo} - {contratoOrigem.Descricao}] não configurado para pagamento online via API";
                        var excessao = ObterPagamentoExcessao(por.ToList(), ProcessoEnvio, false, mensagem);
                        pagamentoExcessoes.AddRange(excessao);
                        continue;
                    }

                    var pagamentosComContrato = por.ToList();
                    // Builds the distinct, non-empty card codes of the group; for example "C1",
                    // "C1", "" and null give just ["C1"]. Payments without a card code still go to
                    // the overload, but no partner is loaded for them.
                    var cardCodes = pagamentosComContrato
                        .Where(p => !string.IsNullOrEmpty(p.CardCode))
                        .GroupBy(x => x.CardCode).Select(x => x.Key).ToList();

                    // Partners are loaded with the address type configured on the contract, in one
                    // call for all card codes of the group.
                    var parceirosDosPagamentos = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contratoOrigem.TipoDeEnderecoEnum, cardCodes);

                    // The contract's own overload does the actual sending and returns its
                    // exceptions, which are appended to the overall result.
                    var excessoes = EnviarPagamento(pagamentosComContrato, parceirosDosPagamentos, contratoOrigem,
                        restricaoDeLancamento,
                        ehOrdemDePagmento, barraProgresso);
                    pagamentoExcessoes.AddRange(excessoes);
                }
            }
            catch (Exception exception)
            {
                // Any failure is rethrown as a plain Exception with only the message; the original
                // exception type and inner exception are not attached, and exceptions already
                // collected are not returned.
                throw new Exception(exception.Message);
            }

            return pagamentoExcessoes;
        }

        /// <summary>
        /// Same grouping, contract checks and partner loading as EnviarPagamento, but every message
        /// is tagged as a cancellation and the per-contract cancellation overload is used.
        /// </summary>
        public List<PagamentoExcessao> CancelarPagamento(List<PagamentoSelecao> pagamentos,
            bool ehOrdemDePagmento = false, Action<int, int, string> barraProgresso = null)
        {
            var pagamentoExcessoes = new List<PagamentoExcessao>();

            try
            {
                var resParaContratoEPagamentos = pagamentos.GroupBy(x => x.ContratoOrigem);
                var restricaoDeLancamento = _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento();

                foreach (var por in resParaContratoEPagamentos)
                {
                    var contratoOrigem = _servicoDoContrato.ObterPor(por.Key, true);
                    if (contratoOrigem == null)
                    {
                        string mensagem = $"Contrato de Nº [{por.Key}] não cadastrado";
                        var excessao = ObterPagamentoExcessao(por.ToList(), ProcessoCancelamento, false, mensagem);
                        pagamentoExcessoes.AddRange(excessao);
                        continue;
                    }

                    if (!contratoOrigem.PagamentoOnlineApi)
                    {
                        string mensagem = $"Contrato [{contratoOrigem.Codigo} - {contratoOrigem.Descricao}] não configurado para pagamento online via API";
                        var excessao = ObterPagamentoExcessao(por.ToList(), ProcessoCancelamento, false, mensagem);
                        pagamentoExcessoes.AddRange(excessao);
                        continue;
                    }

                    var pagamentosComContrato = por.ToList();

                    var cardCodes = pagamentosComContrato
                        .Where(p => !string.IsNullOrEmpty(p.CardCode))
                        .GroupBy(x => x.CardCode).Select(x => x.Key).ToList();

                    var parceirosDosPagamentos = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contratoOrigem.TipoDeEnderecoEnum, cardCodes);

                    var excessoes = CancelarPagamento(pagamentosComContrato, parceirosDosPagamentos, contratoOrigem, restricaoDeLancamento,
                        ehOrdemDePagmento, barraProgresso);
                    pagamentoExcessoes.AddRange(excessoes);
                }
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }

            return pagamentoExcessoes;
        }

        /// <summary>
        /// Per-contract cancellation: documents are sent one by one, and a failure on one document
        /// is recorded as an exception without stopping the others.
        /// </summary>
        private List<PagamentoExcessao> CancelarPagamento(List<PagamentoSelecao> pagamentos, List<Parceiro> parceiros,
            ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            bool ehOrdemDePagmento = false, Action<int, int, string> barraProgresso = null)
        {
            // Only scheduled or awaiting-approval payments may be cancelled; payments linked to a
            // payment order are accepted as well, but only when ehOrdemDePagmento is true.
            var situacaoPermitida = 
                new List<BoletoSituacao> { BoletoSituacao.Agendado, BoletoSituacao.AguardandoAprovacao };
            if (ehOrdemDePagmento)
                situacaoPermitida.Add(BoletoSituacao.VinculadoOp);

            const string tipoProcesso = ProcessoCancelamento;
            var pagamentoExcessoes = new List<PagamentoExcessao>();
            // The selection is split in two by situation: payments outside the allowed set are
            // reported straight away (flagged true with no message), and only the others are
            // converted and sent.
            var pagamentoSelecaoComError = pagamentos.Where(x => !situacaoPermitida.Contains(x.SituacaoEnum)).ToList();
            var pagamentosSelecao = pagamentos.Where(x => situacaoPermitida.Contains(x.SituacaoEnum)).ToList();
            pagamentoExcessoes.AddRange(ObterPagamentoExcessao(pagamentoSelecaoComError, tipoProcesso, true, null));

            // Conversion returns the documents to send along with the exceptions for selections
            // that could not be converted; both are kept.
            var (documentosPagamento, excessoes) =
                ConverPagamentoSelecaoEmDocumentoPagamento(pagamentosSelecao, parceiros, contrato, tipoProcesso);
            pagamentoExcessoes.AddRange(excessoes);


            // The API implementation is chosen by the contract's VersaoApi and configured with the
            // contract before any document is sent.
            var apiOnline = _servicoApiDePagamentoOnline.ObterPor(contrato.VersaoApi);
            ConfigurarPagamentoOnline(contrato, apiOnline);

            // The certificate is filled only when ConfigurarSimulacaoDeEnvioSeNecessario returns
            // false; in simulation no certificate is loaded.
            if (!ConfigurarSimulacaoDeEnvioSeNecessario(contrato))
                PreencherCertificadoSeNecessario(contrato, apiOnline, _pagamentoOnline);

            var pagamentosSeraoSimulados = new List<PagamentoSelecao>();

            var qtd = 0;
            // Total used for the progress callback; the callback receives (total, current,
            // message), so three documents report (3,1), (3,2) and (3,3).
            var qtdTotal = documentosPagamento.Count();
            foreach (var doc in documentosPagamento)
            {
                qtd += 1;
                barraProgresso?.Invoke(qtdTotal, qtd,
                    $"Aguarde....Cancelando o Pagamento [{doc.TipoPagamento.GetDescription()}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");

                // The contract's sequential is incremented before the send and stays incremented
                // even when the send throws, so each document in the loop gets a new number;
                // starting at 10, three documents get 11, 12 and 13.
                contrato.SequencialPagamentoOnline += 1;
                doc.SequencialPagamentoOnline = contrato.SequencialPagamentoOnline;

                try
                {
                    // Clearing here keeps only this document's return in the collection, which the
                    // First() call below depends on.
                    _pagamentoOnline.DocumentosPagamento.Clear();

                    var operacao = ObterOperacao(doc, tipoProcesso);

                    // Each document is sent as a one-element list, so the operation and the return
                    // always refer to a single payment.
                    ProcessarEnvioNoWebService(new List<DocumentoPagamento> { doc }, operacao);

                    // In API simulation the return is not read; the document is kept for the batch
                    // of simulated occurrences generated after the loop.
                    if (EmSimulacaoDeApi)
                    {
                        pagamentosSeraoSimulados.Add(PrepararPagamentoDoEnvioSimulado(doc));
                        continue;
                    }

                    // If the send left the collection empty, First() throws and the catch below
                    // records the failure for this document only.
                    var documentoDePagamento = _pagamentoOnline.DocumentosPagamento.First();

                    // The return is processed with the loop position and the restriction, and its
                    // exceptions join the result.
                    var excessoesBase = ProcessarRetornoPagamentoOnline(documentoDePagamento, tipoProcesso, contrato,
                        restricaoDeLancamento, barraProgresso, qtd, qtdTotal, ehOrdemDePagmento);

                    pagamentoExcessoes.AddRange(excessoesBase);
                }
                catch (Exception e)
                {
                    // The exception is tied back to the selection the document came from, so
                    // DocumentoOrigem is expected to hold a PagamentoSelecao.
                    var excessaoDaExcessao = ObterPagamentoExcessao(new List<PagamentoSelecao> { (PagamentoSelecao)doc.DocumentoOrigem }, tipoProcesso, false, e.Message);
                    pagamentoExcessoes.AddRange(excessaoDaExcessao);
                }
            }

            // Simulated payments are handled together after all documents, with the cancellation
            // label; this call is made even when the list is empty.
            GerarOcorrenciaDoEnvioSimulado(pagamentosSeraoSimulados, tipoProcesso);
            // Called once after the loop, with the contract carrying the last sequential given out
            // and with the API chosen for this contract.
            AtualizaContratoDadosApi(contrato, apiOnline);
            return pagamentoExcessoes;

        }
    }
}
