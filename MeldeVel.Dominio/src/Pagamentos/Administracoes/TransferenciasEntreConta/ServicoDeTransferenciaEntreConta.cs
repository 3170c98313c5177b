/*
 * Manages transfers between the company's own accounts: listing with optional captions, saving,
 * settling in SAP, cancelling, reversing and removing. ObterFiltros turns a
 * FiltroTransferenciaEntreConta into the injected filter objects, whose properties are overwritten
 * on each query, and the repository applies them. Baixar resolves each transfer's two contracts
 * and their bank accounts, posts one payment per transfer, then stores every transfer with its
 * payment number and Pago status. Estornar and Cancelar undo that payment through the stored
 * number. Remover refuses paid transfers, so a paid one must first be reversed, which sets it back
 * to Gerado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    /// <summary>
    /// Transfers between two accounts of the company. Settling one posts in SAP a payment to
    /// account: out of the origin contract's bank account into the destination contract's bank
    /// account, on the payment date; the payment's number is kept on the transfer.
    /// </summary>
    public class ServicoDeTransferenciaEntreConta : IServicoDeTransferenciaEntreConta
    {
        /// <summary>
        /// These are the remark length limits passed to MaxLength: the first applies below SAP 10,
        /// the second from SAP 10 on, as chosen in ObterObservacaoDoDiario.
        /// </summary>
        private const int MaximoHistSap09 = 49;
        private const int MaximoHistSap10 = 249;

        /// <summary>
        /// The fields a journal remark template of a transfer between accounts may name.
        /// </summary>
        private static readonly string[] CamposDoTemplate =
            { nameof(TransferenciaEntreConta.Id), nameof(TransferenciaEntreConta.Status), nameof(TransferenciaEntreConta.Observacao),
              nameof(TransferenciaEntreConta.ProjetoDestino), nameof(TransferenciaEntreConta.DataDoPagamento) };

        private readonly ITodasTransferenciaEntreConta _todasTransferenciaEntreConta;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
        private readonly IServicoDeAutorizacaoDePeriodoContabil _servicoDeAutorizacaoDePeriodoContabil;
        /// <summary>
        /// These filter objects are injected once and reused. ObterFiltros overwrites their
        /// criteria on every query, and only those whose criteria are set go to the repository.
        /// </summary>
        private readonly IFiltraTransferenciaEntreContaPorIds _filtroPorIds;
        private readonly IFiltraTransferenciaEntreContaPorContrato _filtroPorContrato;
        private readonly IFiltraTransferenciaEntreContaPorVencimento _filtroPorVencimento;
        private readonly IFiltraTransferenciaEntreContaPorSituacao _filtroPorSituacao;
        private readonly IFiltraTransferenciaEntreContaPorStatus _filtroPorStatus;
        private readonly IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline _filtroPorProtocolo;
        private readonly IFiltraTransferenciaEntreContaPorLancamento _filtroPorLancamento;
        private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
        private readonly ITodosTipoDeTransferencia _todosTipoDeTransferencia;
        private readonly IValidator<TransferenciaEntreConta> _validadorDeTransferencia;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITodosSboVersion _todosSboVersion;

        public ServicoDeTransferenciaEntreConta(ITodasTransferenciaEntreConta todasTransferenciaEntreConta,
            ITodosOsContratos todosOsContratos,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            ITodosOsContaPagarDoSap todosOsContaPagarDoSap,
            IServicoDeAutorizacaoDePeriodoContabil servicoDeAutorizacaoDePeriodoContabil,
            IFiltraTransferenciaEntreContaPorIds filtroPorIds,
            IFiltraTransferenciaEntreContaPorContrato filtroPorContrato,
            IFiltraTransferenciaEntreContaPorVencimento filtroPorVencimento,
            IFiltraTransferenciaEntreContaPorSituacao filtroPorSituacao,
            IFiltraTransferenciaEntreContaPorStatus filtroPorStatus,
            IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline filtroPorProtocolo,
            IFiltraTransferenciaEntreContaPorLancamento filtroPorLancamento,
            IValidator<TransferenciaEntreConta> validadorDeTransferencia,
            ITodasAsTemplateDeString todasAsTemplateDeString,
            ITodosSboVersion todosSboVersion,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosTipoDeTransferencia todosTipoDeTransferencia)
        {
            _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
            _todosTipoDeTransferencia = todosTipoDeTransferencia;
            _todasTransferenciaEntreConta = todasTransferenciaEntreConta;
            _todosOsContratos = todosOsContratos;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _todosOsContaPagarDoSap = todosOsContaPagarDoSap;
            _servicoDeAutorizacaoDePeriodoContabil = servicoDeAutorizacaoDePeriodoContabil;
            _filtroPorIds = filtroPorIds;
            _filtroPorContrato = filtroPorContrato;
            _filtroPorVencimento = filtroPorVencimento;
            _filtroPorSituacao = filtroPorSituacao;
            _filtroPorStatus = filtroPorStatus;
            _filtroPorProtocolo = filtroPorProtocolo;
            _filtroPorLancamento = filtroPorLancamento;
            _validadorDeTransferencia = validadorDeTransferencia;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todosSboVersion = todosSboVersion;
        }

        /// <summary>
        /// The int widens to long, so this binds to the repository's ObterPor(long) and not to the
        /// params filter overload.
        /// </summary>
        public TransferenciaEntreConta ObterPor(int id) => _todasTransferenciaEntreConta.ObterPor(id);

        public List<TransferenciaEntreConta> ObterPor(FiltroTransferenciaEntreConta filtro)
        {
            // A null filter is replaced by an empty one, which yields no criteria, so the
            // repository receives an empty filter array.
            var transferencias = _todasTransferenciaEntreConta.ObterPor(ObterFiltros(filtro ?? new FiltroTransferenciaEntreConta()).ToArray());
            // Captions are filled only on request, because they cost one contract lookup per
            // distinct code plus two full list reads. A null filter counts as false.
            if (filtro?.PreencherCombos ?? false)
                PreencherCombos(transferencias);
            return transferencias;
        }

        /// <summary>
        /// The captions the screens list (contracts, bank payment form, situation, status, transfer
        /// type), read once for the whole list; a code that matches nothing gives an empty caption.
        /// </summary>
        private void PreencherCombos(List<TransferenciaEntreConta> transferencias)
        {
            // An empty list returns before any lookup, so no repository is read.
            if (!transferencias.Any()) return;

            // Codes from both sides are pooled and deduplicated, looked up once each, and codes
            // with no contract are dropped. For example, transfers 1→2 and 1→3 give lookups for 1,
            // 2 and 3.
            var contratos = transferencias.SelectMany(t => new[] { t.ContratoOrigem, t.ContratoDestino }).Distinct()
                .Select(c => _todosOsContratos.ObterPor(c)).Where(c => c != null).ToList();
            var formasDePagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();
            var tiposDeTransferencia = _todosTipoDeTransferencia.ObterTodos();
            // This local function searches the preloaded list. Code 7 with description "Conta X"
            // yields "7 - Conta X", and an unknown code yields an empty string.
            string DescricaoDoContrato(int codigo) =>
                contratos.Where(c => c.Codigo == codigo).Select(c => $"{c.Codigo} - {c.Descricao}").FirstOrDefault() ?? string.Empty;

            transferencias.ForEach(t =>
            {
                t.ContratoOrigemCombo = DescricaoDoContrato(t.ContratoOrigem);
                t.ContratoDestinoCombo = DescricaoDoContrato(t.ContratoDestino);
                t.FormaDePagamentoBancoCombo = formasDePagamentoBanco.FirstOrDefault(f => f.Key == t.FormaDePagamentoBanco).Value ?? string.Empty;
                t.SituacaoCombo = t.SituacaoEnum.GetDescription() ?? string.Empty;
                t.StatusCombo = t.StatusEnum.GetDescription() ?? string.Empty;
                // The ?. covers a code with no matching transfer type, which leaves the caption
                // empty.
                t.TipoDeTransfrenciaCombo = tiposDeTransferencia.FirstOrDefault(c => c.Codigo == t.TipoDeTransfrencia)?.Descricao ?? string.Empty;
            });
        }

        public void AtualizarSituacao(List<int> ids, BoletoSituacao situacao) =>
            _todasTransferenciaEntreConta.AtualizarSituacao(ids, situacao);

        /// <summary>
        /// Reads the current closing-period restriction and passes it on, so callers need not fetch
        /// it themselves.
        /// </summary>
        public void Baixar(List<TransferenciaEntreConta> transferencias, bool validarPeriodoContabil) =>
            Baixar(transferencias, _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento(), validarPeriodoContabil);

        /// <summary>
        /// The payment dates are checked against the closing-period restriction before anything is
        /// posted, so a closed period stops the whole batch.
        /// </summary>
        public void Baixar(List<TransferenciaEntreConta> transferencias, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, bool validarPeriodoContabil = true)
        {
            if (validarPeriodoContabil)
                _servicoDeAutorizacaoDePeriodoContabil.ValidarLancamentoNasDatas(restricaoDeLancamento, transferencias.Select(t => t.DataDoPagamento).ToList());

            foreach (var transferencia in transferencias)
            {
                // ObterContrato and ObterContaBancariaDaEmpresa throw when nothing is found. That
                // ends the loop at this transfer and skips the final Atualizar.
                var contratoOrigem = ObterContrato(transferencia.ContratoOrigem);
                var contratoDestino = ObterContrato(transferencia.ContratoDestino);
                var contaOrigem = ObterContaBancariaDaEmpresa(contratoOrigem);
                var contaDestino = ObterContaBancariaDaEmpresa(contratoDestino);

                var contaPagar = new ContaPagar
                {
                    TipoDeObjeto = ContaPagarTipoEnum.ContaPagarConta,
                    CodigoDaFilial = transferencia.FilialDestinoCodigo > 0 ? transferencia.FilialDestinoCodigo : contratoOrigem.CodigoDaFilial,
                    DataDeLancamento = transferencia.DataDoPagamento,
                    DataDoDocumento = transferencia.DataDoPagamento,
                    DataDeVencimento = transferencia.DataDoPagamento,
                    ContaContabil = contaDestino.ContaContabil,
                    Projeto = transferencia.ProjetoDestino,
                    ObervacoesDoDiario = ObterObservacaoDoDiario(transferencia, contratoOrigem, contratoDestino),
                    ValorTotal = transferencia.ValorDaTransferencia,
                    Transferencia = new ContaPagarTransferencia
                    {
                        ContaContabil = contaOrigem.ContaContabil,
                        DataTransferencia = transferencia.DataDoPagamento,
                        Referencia = transferencia.NrTransferencia,
                        ValorTotal = transferencia.ValorDaTransferencia
                    }
                };

                _todosOsContaPagarDoSap.Incluir(contaPagar);

                // This number is what Cancelar and Estornar use later to find the SAP payment and
                // cancel it.
                transferencia.ContasAPagarCodigo = contaPagar.NumeroInterno;
                transferencia.StatusEnum = BoletoStatus.Pago;
            }

            // One update covers the whole batch and runs only after every payment was posted.
            _todasTransferenciaEntreConta.Atualizar(transferencias);
        }

        /// <summary>
        /// A settled transfer has its SAP payment cancelled too; every transfer ends Cancelado.
        /// </summary>
        public void Cancelar(List<TransferenciaEntreConta> transferencias)
        {
            foreach (var transferencia in transferencias)
            {
                // A null or zero number means nothing was posted, so only the status changes.
                if (transferencia.ContasAPagarCodigo.GetValueOrDefault() > 0)
                {
                    var contaPagar = _todosOsContaPagarDoSap.ObterPor(transferencia.ContasAPagarCodigo.Value);
                    // A number with no payment in SAP is passed over, and the transfer is still
                    // cancelled.
                    if (contaPagar != null)
                        _todosOsContaPagarDoSap.Cancelar(contaPagar);
                }

                transferencia.StatusEnum = BoletoStatus.Cancelado;
            }

            // Statuses are stored in one update after the loop, so any exception before this line
            // leaves them all unsaved.
            _todasTransferenciaEntreConta.Atualizar(transferencias);
        }

        /// <summary>
        /// Each transfer is reversed and saved on its own inside a try, so one failure does not
        /// stop the rest. The failed transfers are returned with the exception message in
        /// LogValidacao, and an empty list means all succeeded. progresso receives the position
        /// counted from 1, the total and a message.
        /// </summary>
        public List<TransferenciaEntreConta> Estornar(List<TransferenciaEntreConta> transferencias, Action<int, int, string> progresso = null)
        {
            var comErros = new List<TransferenciaEntreConta>();
            var contador = 0;
            foreach (var transferencia in transferencias)
            {
                progresso?.Invoke(++contador, transferencias.Count, $"[TortaRia] Estornando a transferência [{transferencia.Id}]...");
                try
                {
                    // Only Pago transfers have a payment to cancel; any other status is reported
                    // as a failure.
                    if (transferencia.StatusEnum != BoletoStatus.Pago)
                        throw new Exception($"Transferência [{transferencia.Id}] não está paga para ser estornada.");

                    // A null or zero number is treated like a payment that was not found in SAP.
                    var contaPagar = transferencia.ContasAPagarCodigo.GetValueOrDefault() > 0
                        ? _todosOsContaPagarDoSap.ObterPor(transferencia.ContasAPagarCodigo.Value)
                        : null;
                    if (contaPagar == null)
                        throw new Exception($"Pagamento [{transferencia.ContasAPagarCodigo}] da transferência [{transferencia.Id}] não encontrado no SAP.");
                    _todosOsContaPagarDoSap.Cancelar(contaPagar);

                    // The transfer goes back to Gerado with no payment number and no failure log,
                    // so Baixar can settle it again or Remover can remove it.
                    transferencia.ContasAPagarCodigo = null;
                    transferencia.StatusEnum = BoletoStatus.Gerado;
                    transferencia.LogValidacao = null;
                    _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta> { transferencia });
                }
                catch (Exception e)
                {
                    transferencia.LogValidacao = e.Message;
                    comErros.Add(transferencia);
                }
            }

            return comErros;
        }

        /// <summary>
        /// A paid transfer has a payment in SAP, so it is reversed before it can go.
        /// </summary>
        public void Remover(List<TransferenciaEntreConta> transferencias)
        {
            // This check runs before the repository call, so one paid transfer rejects the whole
            // list; only the first paid id is named.
            var paga = transferencias.FirstOrDefault(t => t.StatusEnum == BoletoStatus.Pago);
            if (paga != null)
                throw new Exception($"Transferência [{paga.Id}] está paga: estorne antes de remover.");

            _todasTransferenciaEntreConta.Remover(transferencias.Select(t => t.Id).ToList());
        }

        /// <summary>
        /// A new transfer (id 0) is inserted as generated; an existing one is updated.
        /// </summary>
        public void Salvar(TransferenciaEntreConta transferencia)
        {
            // ValidateAndThrow throws FluentValidation's ValidationException on any failed rule,
            // before anything is written.
            _validadorDeTransferencia.ValidateAndThrow(transferencia);

            if (transferencia.Id == 0)
            {
                // Status 0 means not set and becomes Gerado; a status the caller gave is kept.
                if (transferencia.Status == 0)
                    transferencia.StatusEnum = BoletoStatus.Gerado;
                // The new id is written back, so a later Salvar on the same object updates it
                // instead of inserting again.
                transferencia.Id = _todasTransferenciaEntreConta.Incluir(transferencia);
            }
            else
            {
                _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta> { transferencia });
            }
        }

        public Dictionary<string, object> ObterCamposDaTransferenciaEntreContaEValor(TransferenciaEntreConta transferencia)
        {
            // A null transfer gives the defaults of a new one (Id 0, Observacao null), so the
            // field names can be listed without a transfer. Each value is boxed.
            transferencia = transferencia ?? new TransferenciaEntreConta();
            return CamposDoTemplate.ToDictionary(campo => campo, campo => typeof(TransferenciaEntreConta).GetProperty(campo).GetValue(transferencia));
        }

        /// <summary>
        /// The origin contract's template filled with the transfer's fields; without a template
        /// (or with an empty result) the transfer's own remark, or a default text. The remark is
        /// cut to what the SAP version stores.
        /// </summary>
        private string ObterObservacaoDoDiario(TransferenciaEntreConta transferencia, ContratoBancarioDePagamento contratoOrigem, ContratoBancarioDePagamento contratoDestino)
        {
            // A blank or whitespace template counts as none after Trim, and in that case the
            // template service is not called.
            var template = contratoOrigem.TemplateTransferenciaEntreContasObservacaoDiario?.Trim();
            var observacao = string.IsNullOrEmpty(template)
                ? null
                : _todasAsTemplateDeString.ObterTemplateDaString(ObterCamposDaTransferenciaEntreContaEValor(transferencia), template)?.Trim();

            // This is reached when there is no template or the template produced an empty text.
            if (string.IsNullOrEmpty(observacao))
                observacao = string.IsNullOrEmpty(transferencia.Observacao)
                    ? $"Transferência {transferencia.Id} - {contratoOrigem.Descricao} para {contratoDestino.Descricao}"
                    : transferencia.Observacao;

            // EhSap10OuSuperior picks 249 over 49.
            return observacao.MaxLength(_todosSboVersion.EhSap10OuSuperior() ? MaximoHistSap10 : MaximoHistSap09);
        }

        /// <summary>
        /// Throws instead of returning null, which ends Baixar at this transfer.
        /// </summary>
        private ContratoBancarioDePagamento ObterContrato(int codigo) =>
            _todosOsContratos.ObterPor(codigo) ?? throw new Exception($"Contrato [{codigo}] da transferência não encontrado.");

        /// <summary>
        /// The contract's account id wins; without one the account is matched by branch and
        /// number, leading zeros and check digit aside.
        /// </summary>
        private ContaBancariaDaEmpresa ObterContaBancariaDaEmpresa(ContratoBancarioDePagamento contrato)
        {
            // Only accounts of the contract's bank are candidates.
            var contas = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string> { contrato.CodigoDoBanco });
            var conta = !string.IsNullOrEmpty(contrato.ContaBancariaId)
                ? contas.FirstOrDefault(c => c.ContaBancariaId == contrato.ContaBancariaId)
                : contas.FirstOrDefault(c => SemZerosEDigito(c.NumeroDaConta) == SemZerosEDigito(contrato.ContaCorrente)
                                             && SemZerosEDigito(c.NumeroDaAgencia) == SemZerosEDigito(contrato.Agencia));

            // When no account matches, this throws with the contract's code and description.
            return conta ?? throw new Exception($"Conta bancária do contrato [{contrato.Codigo} - {contrato.Descricao}] não encontrada.");
        }

        /// <summary>
        /// For example, " 0001234-5 " trims to "0001234-5", loses its leading zeros to become
        /// "1234-5", and is cut at the hyphen to "1234". "0000" becomes an empty string, and null
        /// stays null.
        /// </summary>
        private static string SemZerosEDigito(string numero) => numero?.Trim().TrimStart('0').Split('-')[0];

        /// <summary>
        /// Each criterion becomes a filter only when it is set. A list needs at least one item, and
        /// a date range needs at least one bound while the other may stay null. An all-empty filter
        /// yields an empty list.
        /// </summary>
        private List<IFiltraTransferenciaEntreConta> ObterFiltros(FiltroTransferenciaEntreConta filtro)
        {
            var filtros = new List<IFiltraTransferenciaEntreConta>();

            if (filtro.ListaDeIds != null && filtro.ListaDeIds.Any())
            {
                _filtroPorIds.ListaDeIds = filtro.ListaDeIds;
                filtros.Add(_filtroPorIds);
            }

            if (filtro.ContratosCodigo != null && filtro.ContratosCodigo.Any())
            {
                _filtroPorContrato.ContratosCodigo = filtro.ContratosCodigo;
                filtros.Add(_filtroPorContrato);
            }

            if (filtro.DataLancamentoDe.HasValue || filtro.DataLancamentoAte.HasValue)
            {
                _filtroPorLancamento.DataDeInicio = filtro.DataLancamentoDe;
                _filtroPorLancamento.DataDeTermino = filtro.DataLancamentoAte;
                filtros.Add(_filtroPorLancamento);
            }

            if (filtro.DataVencimentoDe.HasValue || filtro.DataVencimentoAte.HasValue)
            {
                _filtroPorVencimento.DataDeInicio = filtro.DataVencimentoDe;
                _filtroPorVencimento.DataDeTermino = filtro.DataVencimentoAte;
                filtros.Add(_filtroPorVencimento);
            }

            if (filtro.ListaDeSituacao != null && filtro.ListaDeSituacao.Any())
            {
                _filtroPorSituacao.ListaDeSituacao = filtro.ListaDeSituacao;
                filtros.Add(_filtroPorSituacao);
            }

            if (filtro.ListaDeStatus != null && filtro.ListaDeStatus.Any())
            {
                _filtroPorStatus.ListaDeStatus = filtro.ListaDeStatus;
                filtros.Add(_filtroPorStatus);
            }

            if (filtro.Protocolos != null && filtro.Protocolos.Any())
            {
                _filtroPorProtocolo.Protocolos = filtro.Protocolos;
                filtros.Add(_filtroPorProtocolo);
            }

            return filtros;
        }
    }
}
