/*
 * Applies webhook notifications to bank boletos and handles credentialing against a bank's online
 * payment API. The settlement and cancellation helpers each work inside one transaction. They
 * record an occurrence on the boleto, move it through status transitions via _servicoDePagamento,
 * and then reload the matching Pagamento by BoeKey. They set its situation from the webhook status
 * and persist it. Credentialing copies the contract's API settings into the shared
 * _pagamentoOnline instance, adds a certificate when one is configured, and calls Credenciamento.
 * Refreshed token data is then written back to the contract unless a usable URL is returned.
 * Settings placed on _pagamentoOnline remain there until the next credentialing call overwrites
 * them.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using InventApp.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        private static readonly string SeparadorDeJsonDaVisualizacao = $"{Environment.NewLine}{Environment.NewLine}";

        private static readonly List<BoletoSituacao> SituacoesDeEnvioDaVisualizacao = new List<BoletoSituacao>()
        {
            BoletoSituacao.Gerado,
            BoletoSituacao.Rejeitado
        };

        private static readonly List<BoletoSituacao> SituacoesDeCancelamentoDaVisualizacao = new List<BoletoSituacao>()
        {
            BoletoSituacao.Agendado,
            BoletoSituacao.AguardandoAprovacao
        };

        /// <summary>
        /// When ehCancelamento is false, the payment is reversed in two steps: Pago→Gerado undoes
        /// the settlement, then Gerado→Cancelado cancels it. When true, only the Gerado→Cancelado
        /// step runs. Every step uses the webhook payment date, falling back to the boleto due
        /// date.
        /// </summary>
        private void CancelarOuEstornarEAtualizarBoletoSeNecessario(DocumentoWebHook documentoWebHook,
            Boleto boleto,
            ContratoBancarioDePagamento contrato,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            bool ehCancelamento = false,
            Action<string, object> logDeErroServico = null)
        {
            try
            {
                // The try wraps the using block, so on an exception the transaction is disposed
                // without Complete before the error is logged. No explicit RollBack is called
                // here, unlike in BaixarEAtualizarBoletoSeNecessario.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    // Trim drops the trailing space when Observacoes is null or empty: Concat then
                    // gives "Cancelamento pagamento WebHook ", which becomes "Cancelamento
                    // pagamento WebHook".
                    var boletoParaAtualizar = PreencherOcorrencia(boleto, string.Concat("Cancelamento pagamento WebHook ", documentoWebHook.Observacoes).Trim());

                    if (ehCancelamento)
                        _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoParaAtualizar, documentoWebHook.DataPagmento ?? boleto.DueDate, StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Cancelado, restricaoDeLancamento);
                    else
                    {
                        _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoParaAtualizar, documentoWebHook.DataPagmento ?? boleto.DueDate, StatusDasTransacaosDeBaixa.Pago, StatusDasTransacaosDeBaixa.Gerado, restricaoDeLancamento);
                        _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoParaAtualizar, documentoWebHook.DataPagmento ?? boleto.DueDate, StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Cancelado, restricaoDeLancamento);
                    }
                    _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<Boleto>() { boletoParaAtualizar });

                    var pagamento = _todosOsPagamento.ObterPor(boletoParaAtualizar.BoeKey);

                    // The webhook's numeric status is cast straight to BoletoSituacao, so its
                    // codes must match the enum's values.
                    pagamento.BoletoSituacao = (BoletoSituacao)documentoWebHook.StatusPagamento;

                    PreencherStatusPagamento(pagamento);

                    // Cancellation persists through AtualizacaoSituacaoEAutorizacaoPagamento,
                    // while settlement uses Atualizar.
                    _todosOsPagamento.AtualizacaoSituacaoEAutorizacaoPagamento(new List<Pagamento>() { pagamento });

                    transacao.Complete();
                }
            }
            catch (Exception e)
            {
                // With no logger passed, the exception is swallowed with no trace.
                logDeErroServico?.Invoke(e.Message, e);
            }
        }

        /// <summary>
        /// Settles a boleto with a single Gerado→Pago transition, dated by the webhook payment date
        /// or else the due date. The linked Pagamento is updated inside the same transaction.
        /// </summary>
        private void BaixarEAtualizarBoletoSeNecessario(DocumentoWebHook documentoWebHook,
            Boleto boleto,
            ContratoBancarioDePagamento contrato,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            Action<string, object> logDeErroServico = null)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                try
                {
                    var boletoParaAtualizar = PreencherOcorrencia(boleto, "Baixa de pagamento via WebHook");
                    _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoParaAtualizar, documentoWebHook.DataPagmento ?? boleto.DueDate, StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago, restricaoDeLancamento);
                    _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<Boleto>() { boletoParaAtualizar });

                    var pagamento = _todosOsPagamento.ObterPor(boletoParaAtualizar.BoeKey);

                    pagamento.BoletoSituacao = (BoletoSituacao)documentoWebHook.StatusPagamento;
                    // ContaPagarId is read from the boleto after processing, so a value set during
                    // ProcessarBoletoPagamento carries over to the payment.
                    pagamento.ContaPagarId = boletoParaAtualizar.ContaPagarId;

                    PreencherStatusPagamento(pagamento);

                    _todosOsPagamento.Atualizar(new List<Pagamento>() { pagamento });
                    transacao.Complete();
                }
                catch (Exception e)
                {
                    logDeErroServico?.Invoke(e.Message, e);
                    // The explicit RollBack runs inside the using block, before disposal, so
                    // nothing from the failed settlement is committed.
                    transacao.RollBack();
                }
            }
        }

        /// <summary>
        /// Emailing the receipt takes precedence: receipts are generated for attachment only when
        /// emailing is off. A null contract does nothing.
        /// </summary>
        private void EnviarEAnexarComprovanteTransferenciaParaCliente(ContratoBancarioDePagamento contrato, TransferenciaParaCliente transferencia)
        {
            if (contrato == null) return;
            if (contrato.EnviarComprovanteProcessamentoRetorno) _servicoComprovanteDePagamento.EnviarEmailComprovante(new List<TransferenciaParaCliente>() { transferencia }, null);
            if (!contrato.EnviarComprovanteProcessamentoRetorno && contrato.AnexarComprovanteDocumentos) _servicoComprovanteDePagamento.GerarComprovantes(new List<TransferenciaParaCliente>() { transferencia });
        }

        public string CredenciamentoPagamentoOnlineApi(ContratoBancarioDePagamento contratoBancario)
        {
            // All credentials are placed on the shared _pagamentoOnline before any API call,
            // because Credenciamento and the certificate step read them from there.
            _pagamentoOnline.Token = contratoBancario.TokenApi;
            _pagamentoOnline.RefreshToken = contratoBancario.RefreshTokenApi;
            _pagamentoOnline.BancoCodigo = contratoBancario.CodigoDoBanco;
            _pagamentoOnline.ChaveAutenticacao1 = contratoBancario.ChaveAutenticacao1Api;
            _pagamentoOnline.ChaveAutenticacao2 = contratoBancario.ChaveAutenticacao2Api;
            _pagamentoOnline.ChaveAutenticacao3 = contratoBancario.ChaveAutenticacao3Api;
            _pagamentoOnline.CodigoApi = contratoBancario.VersaoApi;
            // A MinValue validity means none was stored, so the time is set ten minutes in the
            // past, making any comparison with now treat the token as expired.
            _pagamentoOnline.ValidadeToken = contratoBancario.ValidadeTokenApi != DateTime.MinValue ? contratoBancario.ValidadeTokenApi : DateTime.Now.AddMinutes(-10);
            _pagamentoOnline.WsUriRegistro = contratoBancario.UrlProcessoApi;
            _pagamentoOnline.WsUriToken = contratoBancario.UrlTokenApi;
            _pagamentoOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)contratoBancario.TipoAmbienteApi;

            // The version-specific service is resolved by VersaoApi but is only used when a
            // certificate must be filled in.
            var servicoApiPagamentoOnline = _servicoApiDePagamentoOnline.ObterPor(contratoBancario.VersaoApi);

            // A CertificadoApi of zero or less means no certificate is configured, so
            // credentialing proceeds without one.
            if (contratoBancario.CertificadoApi <= 0)
                return ObterCredenciamento(contratoBancario);

            PreencherCertificadoSeNecessario(contratoBancario, servicoApiPagamentoOnline, _pagamentoOnline);

            return ObterCredenciamento(contratoBancario);
        }

        private string ObterCredenciamento(ContratoBancarioDePagamento contrato)
        {
            var url = _pagamentoOnline.Credenciamento();

            switch (_pagamentoOnline.TipoCredenciamento)
            {
                case TipoCredenciamentoApiEnum.DominioSistemaGestao:
                case TipoCredenciamentoApiEnum.PagamentoPorWebHook:
                    if (ehUmaUrlValida(url))
                        return url;
                    break;
            }

            contrato.TokenApi = _pagamentoOnline.Token;
            contrato.ValidadeTokenApi = _pagamentoOnline.ValidadeToken;
            contrato.RefreshTokenApi = _pagamentoOnline.RefreshToken;

            contrato.ChaveAutenticacao3Api = _pagamentoOnline.ChaveAutenticacao3;

            return url;
        }

        private bool ehUmaUrlValida(string url)
        {
            // The prefix check alone would also accept something like "httpx:…". The TryCreate
            // scheme test below rejects that, leaving only absolute http and https URLs.
            if (!url.StartsWith("http")) return false;

            return Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }
    }
}
