/*
 * Generates, stores, queries, settles and cancels transfers that pay customers for their
 * instalments. ObterTransferenciaParaClienteDe groups the chosen instalments into unsaved
 * transfers and sets aside those that cannot be paid. GerarTransferenciaParaClientes stores the
 * rest with their instalments. Baixar posts each transfer to SAP as a payment and marks it paid,
 * while Cancelar cancels that payment. Searches copy a FiltroTransferenciaParaCliente onto the
 * injected filter objects, which are instance state overwritten on every call, so a search's
 * criteria live on them only until the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    /// <summary>
    /// Transfers that pay a customer back for installments in their favour. Settling one posts in
    /// SAP a payment to the customer over those installments, out of the origin contract's bank
    /// account; the payment's number is kept on the transfer.
    /// </summary>
    public class ServicoDeTransferenciaParaCliente : IServicoDeTransferenciaParaCliente
    {
        /// <summary>
        /// Length limits for the journal remark, before SAP 10 and from SAP 10 on;
        /// ObterObservacaoDoDiario cuts the remark to one of them.
        /// </summary>
        private const int MaximoHistSap09 = 49;
        private const int MaximoHistSap10 = 249;

        /// <summary>
        /// The fields a journal remark template of a transfer to a customer may name.
        /// </summary>
        private static readonly string[] CamposDoTemplate =
            { nameof(TransferenciaParaCliente.Id), nameof(TransferenciaParaCliente.CodigoCliente), nameof(TransferenciaParaCliente.NomeCliente),
              nameof(TransferenciaParaCliente.Observacao), nameof(TransferenciaParaCliente.FavorecidoConta), nameof(TransferenciaParaCliente.DataDoPagamento) };

        private readonly ITodasAsTransferenciaParaCliente _todasAsTransferenciaParaCliente;
        private readonly ITodasAsTransferenciaParaClienteParcela _todasAsTransferenciaParaClienteParcela;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
        private readonly IServicoDeAutorizacaoDePeriodoContabil _servicoDeAutorizacaoDePeriodoContabil;
        /// <summary>
        /// The filter objects below are single injected instances. ObterFiltros and ObterPor(ids)
        /// overwrite their properties before each query, so they keep the last search's values
        /// between calls.
        /// </summary>
        private readonly IFiltraTransferenciaParaClientePorIds _filtroPorIds;
        private readonly IFiltraTransferenciaParaClientePorCodigoCliente _filtroPorCliente;
        private readonly IFiltraTransferenciaParaClientePorContrato _filtroPorContrato;
        private readonly IFiltraTransferenciaParaClientePorVencimento _filtroPorVencimento;
        private readonly IFiltraTransferenciaParaClientePorSituacao _filtroPorSituacao;
        private readonly IFiltraTransferenciaParaClientePorStatus _filtroPorStatus;
        private readonly IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline _filtroPorProtocolo;
        private readonly IFiltraTransferenciaParaClientePorDataDeLancamento _filtroPorLancamento;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        /// <summary>
        /// Tells whether SAP 10 or later is in use, which picks the remark length limit.
        /// </summary>
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
        private readonly ITodosTipoDeTransferencia _todosTipoDeTransferencia;
        private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
        private readonly ITodasAsFinalidadesDeTedOuDoc _todasAsFinalidadesDeTedOuDoc;
        private readonly ITodasAsConfiguracaoesDeBancos _todasAsConfiguracaoesDeBancos;
        /// <summary>
        /// Moves a due date to a business day when transfers are paid on their instalments' due
        /// dates.
        /// </summary>
        private readonly IServicoVencimentoDiaUtil _servicoVencimentoDiaUtil;
        /// <summary>
        /// Source of the current moment for the posting and creation stamps of new transfers.
        /// </summary>
        private readonly IDataDoServidor _dataDoServidor;

        /// <summary>
        /// Only stores its dependencies; nothing is read until a method runs.
        /// </summary>
        public ServicoDeTransferenciaParaCliente(ITodasAsTransferenciaParaCliente todasAsTransferenciaParaCliente,
            ITodasAsTransferenciaParaClienteParcela todasAsTransferenciaParaClienteParcela,
            ITodosOsContratos todosOsContratos,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            ITodosOsContaPagarDoSap todosOsContaPagarDoSap,
            IServicoDeAutorizacaoDePeriodoContabil servicoDeAutorizacaoDePeriodoContabil,
            IFiltraTransferenciaParaClientePorIds filtroPorIds,
            IFiltraTransferenciaParaClientePorCodigoCliente filtroPorCliente,
            IFiltraTransferenciaParaClientePorContrato filtroPorContrato,
            IFiltraTransferenciaParaClientePorVencimento filtroPorVencimento,
            IFiltraTransferenciaParaClientePorSituacao filtroPorSituacao,
            IFiltraTransferenciaParaClientePorStatus filtroPorStatus,
            IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline filtroPorProtocolo,
            IFiltraTransferenciaParaClientePorDataDeLancamento filtroPorLancamento,
            ITodasAsTemplateDeString todasAsTemplateDeString,
            ITodosSboVersion todosSboVersion,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosTipoDeTransferencia todosTipoDeTransferencia,
            ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
            ITodasAsFinalidadesDeTedOuDoc todasAsFinalidadesDeTedOuDoc,
            ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos,
            IServicoVencimentoDiaUtil servicoVencimentoDiaUtil,
            IDataDoServidor dataDoServidor)
        {
            _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
            _todasAsFinalidadesDeTedOuDoc = todasAsFinalidadesDeTedOuDoc;
            _todasAsConfiguracaoesDeBancos = todasAsConfiguracaoesDeBancos;
            _servicoVencimentoDiaUtil = servicoVencimentoDiaUtil;
            _dataDoServidor = dataDoServidor;
            _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
            _todosTipoDeTransferencia = todosTipoDeTransferencia;
            _todasAsTransferenciaParaCliente = todasAsTransferenciaParaCliente;
            _todasAsTransferenciaParaClienteParcela = todasAsTransferenciaParaClienteParcela;
            _todosOsContratos = todosOsContratos;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _todosOsContaPagarDoSap = todosOsContaPagarDoSap;
            _servicoDeAutorizacaoDePeriodoContabil = servicoDeAutorizacaoDePeriodoContabil;
            _filtroPorIds = filtroPorIds;
            _filtroPorCliente = filtroPorCliente;
            _filtroPorContrato = filtroPorContrato;
            _filtroPorVencimento = filtroPorVencimento;
            _filtroPorSituacao = filtroPorSituacao;
            _filtroPorStatus = filtroPorStatus;
            _filtroPorProtocolo = filtroPorProtocolo;
            _filtroPorLancamento = filtroPorLancamento;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todosSboVersion = todosSboVersion;
        }

        /// <summary>
        /// A null filter counts as an empty one, so no filter object is built and the repository
        /// gets an empty array. Captions are filled only when PreencherCombos is set, which a null
        /// filter never sets.
        /// </summary>
        public List<TransferenciaParaCliente> ObterPor(FiltroTransferenciaParaCliente filtro)
        {
            var transferencias = _todasAsTransferenciaParaCliente.ObterPor(ObterFiltros(filtro ?? new FiltroTransferenciaParaCliente()).ToArray());
            if (filtro?.PreencherCombos ?? false)
                PreencherCombos(transferencias);
            return transferencias;
        }

        /// <summary>
        /// Each transfer's SAP payment, when there is one, is cancelled before the transfer is
        /// stored as cancelled; a transfer that fails comes back with the reason in Observacao.
        /// </summary>
        public List<TransferenciaParaCliente> Cancelar(List<TransferenciaParaCliente> transferencias)
        {
            // Failures are collected per transfer, so one failed SAP cancellation does not stop
            // the others.
            var comErros = new List<TransferenciaParaCliente>();
            foreach (var transferencia in transferencias)
            {
                try
                {
                    // A transfer never posted has no SAP code (null or zero), so only its status
                    // changes. A code whose payable is not found is likewise just marked
                    // cancelled.
                    if (transferencia.CodigoTransferenciaSap.GetValueOrDefault() > 0)
                    {
                        var contaPagar = _todosOsContaPagarDoSap.ObterPor(transferencia.CodigoTransferenciaSap.Value);
                        if (contaPagar != null)
                            _todosOsContaPagarDoSap.Cancelar(contaPagar);
                    }

                    // Set in memory only; nothing is stored until the batch update after the loop.
                    // An exception above skips this line, so a failed transfer keeps its old
                    // status.
                    transferencia.StatusEnum = BoletoStatus.Cancelado;
                }
                catch (Exception ex)
                {
                    // Any earlier remark on the failed transfer is replaced by the exception
                    // message.
                    transferencia.Observacao = ex.Message;
                    comErros.Add(transferencia);
                }
            }

            // Failed transfers are left out of the update. For example, with three transfers where
            // the second fails, the first and third are stored and the returned list holds only
            // the second.
            _todasAsTransferenciaParaCliente.Atualizar(transferencias.Except(comErros).ToList());
            return comErros;
        }

        /// <summary>
        /// A null or empty list returns an empty list without any query. With instalments
        /// requested, those of all ids come in one read and are handed out by TransferenciaId. A
        /// transfer with none gets an empty list, not null.
        /// </summary>
        public List<TransferenciaParaCliente> ObterPor(List<int> ids, bool incluirParcelas = false)
        {
            if (ids == null || !ids.Any())
                return new List<TransferenciaParaCliente>();

            // The same injected id filter that ObterFiltros sets, so its list is replaced here.
            _filtroPorIds.ListaDeIds = ids;
            var transferencias = _todasAsTransferenciaParaCliente.ObterPor(_filtroPorIds);

            if (incluirParcelas)
            {
                var parcelas = _todasAsTransferenciaParaClienteParcela.ObterParcelaVinculadaATransfClientePor(ids);
                transferencias.ForEach(t => t.Parcelas = parcelas.Where(p => p.TransferenciaId == t.Id).ToList());
            }

            return transferencias;
        }

        /// <summary>
        /// Returns null when the id is not found; otherwise the transfer comes with its instalments
        /// read by the same id.
        /// </summary>
        public TransferenciaParaCliente ObterTransferenciaParaClientePor(int id)
        {
            var transferencia = _todasAsTransferenciaParaCliente.ObterPor(id);
            if (transferencia != null)
                transferencia.Parcelas = _todasAsTransferenciaParaClienteParcela.ObterPor(id);

            return transferencia;
        }

        /// <summary>
        /// Instalments of several transfers in one read, not grouped; each carries its
        /// TransferenciaId.
        /// </summary>
        public List<TransferenciaParaClienteParcela> ObterTransferenciaClienteParcelasPor(List<int> transferenciasIds) =>
            _todasAsTransferenciaParaClienteParcela.ObterParcelaVinculadaATransfClientePor(transferenciasIds);

        /// <summary>
        /// Passes straight to the repository; unlike Cancelar and Baixar, nothing is posted to SAP.
        /// </summary>
        public void Atualizar(List<TransferenciaParaCliente> transferencias) =>
            _todasAsTransferenciaParaCliente.Atualizar(transferencias);

        /// <summary>
        /// Changes the situation of the listed transfers in storage only, with no SAP posting.
        /// </summary>
        public void AtualizarSituacao(List<int> ids, BoletoSituacao situacao) =>
            _todasAsTransferenciaParaCliente.AtualizarSituacao(ids, situacao);

        /// <summary>
        /// The payment dates are checked against the closing-period restriction before anything is
        /// posted. A transfer without its installments loaded has them read first.
        /// </summary>
        public void Baixar(List<TransferenciaParaCliente> transferencias, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Runs once for the whole list before any posting, so a date in a closed period stops
            // the batch before anything reaches SAP. Each date is the payment date when set, else
            // the transfer date.
            _servicoDeAutorizacaoDePeriodoContabil.ValidarLancamentoNasDatas(restricaoDeLancamento, transferencias.Select(DataDoPagamento).ToList());

            foreach (var transferencia in transferencias)
            {
                // Instalments supply the payable's lines and the branch, so a transfer loaded
                // without them has them read here.
                if (transferencia.Parcelas == null || !transferencia.Parcelas.Any())
                    transferencia.Parcelas = _todasAsTransferenciaParaClienteParcela.ObterPor(transferencia.Id);

                // A missing contract throws and stops the batch, so the update after the loop does
                // not run.
                var contrato = _todosOsContratos.ObterPor(transferencia.ContratoOrigem)
                               ?? throw new Exception($"Contrato [{transferencia.ContratoOrigem}] da transferência não encontrado.");
                // The company account whose ledger account the payment is drawn from.
                var contaOrigem = ObterContaBancariaDaEmpresa(contrato);
                var dataDoPagamento = DataDoPagamento(transferencia);
                // The first instalment with a positive branch code decides the branch. For
                // example, branches 0, 3, 5 give 3. All zeros give 0 from FirstOrDefault, and the
                // contract's branch is then used.
                var filialDasParcelas = transferencia.Parcelas.Select(p => p.CodigoDaFilial).FirstOrDefault(f => f > 0);

                // Posting, document and due dates all take the payment date. The payable's total
                // and its bank transfer both carry ValorDaTransferencia, and each instalment is
                // paid in full at its TotalAPagar.
                var contaPagar = new ContaPagar
                {
                    TipoDeObjeto = ContaPagarTipoEnum.ContaPagarCliente,
                    CodigoDoParceiro = transferencia.CodigoCliente,
                    NomeDoParceiro = transferencia.NomeCliente,
                    CodigoDaFilial = filialDasParcelas > 0 ? filialDasParcelas : contrato.CodigoDaFilial,
                    DataDeLancamento = dataDoPagamento,
                    DataDoDocumento = dataDoPagamento,
                    DataDeVencimento = dataDoPagamento,
                    ItemDeFormulario = transferencia.ItemDeFormulario.GetValueOrDefault(),
                    ObervacoesDoDiario = ObterObservacaoDoDiario(transferencia, contrato),
                    ValorTotal = transferencia.ValorDaTransferencia,
                    Parcelas = transferencia.Parcelas.Select(p => new ContaPagarParcela
                    {
                        DocumentoId = p.NumeroInterno,
                        TipoDocumentoId = p.CodigoDoTipoDeDocumento,
                        ParcelaId = p.NumeroDaParcela,
                        ValorTotalDocumento = p.TotalAPagar,
                        ValorTotalPagamento = p.TotalAPagar
                    }).ToList(),
                    Transferencia = new ContaPagarTransferencia
                    {
                        ContaContabil = contaOrigem.ContaContabil,
                        DataTransferencia = dataDoPagamento,
                        Referencia = transferencia.NrTransferencia,
                        ValorTotal = transferencia.ValorDaTransferencia
                    }
                };

                // The number read from the payable right after this call becomes the transfer's
                // SAP code, which Cancelar later uses to find the payment.
                _todosOsContaPagarDoSap.Incluir(contaPagar);

                transferencia.CodigoTransferenciaSap = contaPagar.NumeroInterno;
                // Status changes in memory; all transfers of the list are stored together after
                // the loop.
                transferencia.StatusEnum = BoletoStatus.Pago;
            }

            _todasAsTransferenciaParaCliente.Atualizar(transferencias);
        }

        /// <summary>
        /// The lookups are read once for the whole list; a code that matches nothing gives an
        /// empty caption.
        /// </summary>
        public void PreencherCombos(List<TransferenciaParaCliente> transferencias)
        {
            // A null or empty list leaves without reading any lookup.
            if (transferencias == null || !transferencias.Any()) return;

            // One contract read per distinct origin code; for example, transfers over contracts 7,
            // 7 and 9 make two reads.
            var contratos = transferencias.Select(t => t.ContratoOrigem).Distinct()
                .Select(c => _todosOsContratos.ObterPor(c)).Where(c => c != null).ToList();
            var formasDePagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();
            var tiposDeTransferencia = _todosTipoDeTransferencia.ObterTodos();

            transferencias.ForEach(t =>
            {
                var contrato = contratos.FirstOrDefault(c => c.Codigo == t.ContratoOrigem);
                // Caption reads code, hyphen, description; for example, contract 7 described as
                // Main gives "7 - Main".
                t.ContratoOrigemCombo = contrato != null ? $"{contrato.Codigo} - {contrato.Descricao}" : string.Empty;
                t.TipoDePagamentoBancoCombo = formasDePagamentoBanco.FirstOrDefault(f => f.Key == t.FormaDePagamentoBanco).Value ?? string.Empty;
                // Situation and status captions come from the enums' descriptions, with no read
                // needed.
                t.SituacaoCombo = t.SituacaoEnum.GetDescription() ?? string.Empty;
                t.StatusCombo = t.StatusEnum.GetDescription() ?? string.Empty;
                t.TipoDeTransfrenciaCombo = tiposDeTransferencia.FirstOrDefault(c => c.Codigo == t.TipoDeTransfrencia)?.Descricao ?? string.Empty;
            });
        }

        /// <summary>
        /// A null transfer is replaced by a new one, so the result always holds every template
        /// field. Values are read by reflection from the names in CamposDoTemplate, so each name
        /// must remain a public property of TransferenciaParaCliente.
        /// </summary>
        public Dictionary<string, object> ObterCamposDaTransferenciaParaClienteEValor(TransferenciaParaCliente transferencia)
        {
            transferencia = transferencia ?? new TransferenciaParaCliente();
            return CamposDoTemplate.ToDictionary(campo => campo, campo => typeof(TransferenciaParaCliente).GetProperty(campo).GetValue(transferencia));
        }

        /// <summary>
        /// The origin contract's template filled with the transfer's fields; without a template
        /// (or with an empty result) the transfer's own remark, or a default text. The remark is
        /// cut to what the SAP version stores.
        /// </summary>
        private string ObterObservacaoDoDiario(TransferenciaParaCliente transferencia, ContratoBancarioDePagamento contrato)
        {
            // The template is trimmed first, so a blank one counts as none.
            var template = contrato.TemplateTransferenciaParaClienteObservacaoDiario?.Trim();
            var observacao = string.IsNullOrEmpty(template)
                ? null
                : _todasAsTemplateDeString.ObterTemplateDaString(ObterCamposDaTransferenciaParaClienteEValor(transferencia), template)?.Trim();

            // For example, no template and no remark on transfer 12 with NomeCliente "Cliente A"
            // gives "Transferência 12 - Cliente A".
            if (string.IsNullOrEmpty(observacao))
                observacao = string.IsNullOrEmpty(transferencia.Observacao)
                    ? $"Transferência {transferencia.Id} - {transferencia.NomeCliente}"
                    : transferencia.Observacao;

            // The limit is chosen from the SAP version on every call; for example, a 300-character
            // remark is cut to 249 from SAP 10 on and to 49 before it.
            return observacao.MaxLength(_todosSboVersion.EhSap10OuSuperior() ? MaximoHistSap10 : MaximoHistSap09);
        }

        /// <summary>
        /// Falls back to the transfer date when no payment date is set. Baixar uses the same date
        /// both for the period check and for the payment.
        /// </summary>
        private static DateTime DataDoPagamento(TransferenciaParaCliente transferencia) =>
            transferencia.DataDoPagamento ?? transferencia.DataTransferencia;

        /// <summary>
        /// The contract's account id wins; without one the account is matched by branch and
        /// number, leading zeros and check digit aside.
        /// </summary>
        private ContaBancariaDaEmpresa ObterContaBancariaDaEmpresa(ContratoBancarioDePagamento contrato)
        {
            // Only accounts of the contract's bank are read, so an account in another bank is
            // never picked.
            var contas = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string> { contrato.CodigoDoBanco });
            // An account id on the contract is matched exactly; when it matches nothing, there is
            // no fallback to branch and number.
            var conta = !string.IsNullOrEmpty(contrato.ContaBancariaId)
                ? contas.FirstOrDefault(c => c.ContaBancariaId == contrato.ContaBancariaId)
                : contas.FirstOrDefault(c => SemZerosEDigito(c.NumeroDaConta) == SemZerosEDigito(contrato.ContaCorrente)
                                             && SemZerosEDigito(c.NumeroDaAgencia) == SemZerosEDigito(contrato.Agencia));

            // No account found throws, which in Baixar stops the batch.
            return conta ?? throw new Exception($"Conta bancária do contrato [{contrato.Codigo} - {contrato.Descricao}] não encontrada.");
        }

        /// <summary>
        /// One transfer per customer and branch (and per due date when paying on the instalments'
        /// due dates), paid into the customer's default bank account out of the chosen contract,
        /// or the branch's default contract. A customer without a bank account, or a branch
        /// without a default contract, leaves its transfer in Item2 with the reason in Observacao.
        /// </summary>
        public Tuple<List<TransferenciaParaCliente>, List<TransferenciaParaCliente>> ObterTransferenciaParaClienteDe(List<ParcelaCliente> parcelas, ParametrosTransferenciaParaCliente parametros)
        {
            var transferencias = new List<TransferenciaParaCliente>();
            var naoProcessadas = new List<TransferenciaParaCliente>();
            // Bank accounts of all customers in one read; the cast picks the overload whose second
            // parameter is a string and passes null.
            var contasDosClientes = _todasAsContasBancariasDoParceiro.ObterPor(parcelas.Select(p => p.CodigoCliente).Distinct().ToList(), (string)null);
            // With due-date payment off, every instalment has DateTime.MinValue as its due-date
            // key, so grouping is by customer and branch only. For example, one customer's
            // instalments in branch 1 due on two dates make one transfer, or two when paying on
            // due dates.
            var grupos = parcelas.GroupBy(p => new
            {
                p.CodigoCliente,
                p.CodigoDaFilial,
                Vencimento = parametros.PagarNaDataDeVencimentoDaParcela ? p.DataVencimento : DateTime.MinValue
            });

            foreach (var grupo in grupos)
            {
                // Starts from the chosen contract and purpose. The purpose object's code wins over
                // the bare code, and without that object the payment type is 0.
                var contrato = parametros.Contrato;
                var finalidade = parametros.FinalidadeDocOuTed?.Codigo ?? parametros.CodigoFinalidadeDocOuTed;
                var tipoDePagamento = parametros.FinalidadeDocOuTed?.TipoDePagamento ?? 0;
                // The branch's default contract replaces the chosen one, and the purpose comes
                // from the bank configuration of that contract's bank. With no default contract,
                // the purpose is empty and the payment type 0.
                if (parametros.PagarNoContratoPadraoDaFilial)
                {
                    // The first contract of the branch flagged as its default; none gives null.
                    contrato = _todosOsContratos.ObterPorFilial(grupo.Key.CodigoDaFilial).FirstOrDefault(c => c.ContratoPadraoDaFilial);
                    var finalidadeDoBanco = contrato == null ? null : _todasAsFinalidadesDeTedOuDoc.ObterPor(contrato.CodigoDoBanco,
                        _todasAsConfiguracaoesDeBancos.ObterPor(contrato.CodigoDoBanco)?.FinalidadeDocOuTed ?? string.Empty);
                    finalidade = finalidadeDoBanco?.Codigo ?? string.Empty;
                    tipoDePagamento = finalidadeDoBanco?.TipoDePagamento ?? 0;
                }

                // Accounts are ordered by ContaPadrao descending, so the one flagged as default
                // comes first. With no account, the payee fields stay null and the transfer is
                // held back.
                var conta = contasDosClientes.Where(c => c.CodigoDoParceiro == grupo.Key.CodigoCliente)
                    .OrderByDescending(c => c.ContaPadrao).FirstOrDefault();
                var primeiraParcela = grupo.First();
                // The customer name comes from the group's first instalment. With due-date
                // payment, the date is the group's due date moved by
                // ObterProximoVencimentoDiaUtil. The value sums the instalments' TotalAPagar, for
                // example 100.00 and 50.50 give 150.50.
                var transferencia = new TransferenciaParaCliente
                {
                    CodigoCliente = grupo.Key.CodigoCliente,
                    NomeCliente = primeiraParcela.NomeCliente,
                    ContratoOrigem = contrato?.Codigo ?? 0,
                    DataTransferencia = parametros.PagarNaDataDeVencimentoDaParcela
                        ? _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(grupo.Key.Vencimento)
                        : parametros.DataDaTransferencia,
                    ItemDeFormulario = parametros.ItemDeFormulario,
                    Finalidade = finalidade,
                    FormaDePagamentoBanco = tipoDePagamento,
                    FavorecidoNome = primeiraParcela.NomeCliente,
                    FavorecidoBanco = conta?.CodigoDoBanco,
                    FavorecidoAgencia = conta?.NumeroDaAgencia,
                    FavorecidoConta = conta?.NumeroDaConta,
                    TipoContaFornecedor = conta?.TipoConta ?? default,
                    ChavePix = conta?.ChavePix,
                    TipoChavePix = conta?.TipoChavePix ?? default,
                    ValorDaTransferencia = grupo.Sum(p => p.TotalAPagar),
                    StatusEnum = BoletoStatus.Gerado,
                    SituacaoEnum = BoletoSituacao.Gerado,
                    Parcelas = grupo.Select(ConverterEmParcelaDaTransferencia).ToList()
                };
                // Same bank on both sides gives credit to account, otherwise TED_CIP. When neither
                // account nor contract was found, both bank codes are null and compare equal.
                transferencia.TiposDeTransferenciaEnum = conta?.CodigoDoBanco == contrato?.CodigoDoBanco
                    ? TiposDeTransferenciaEnum.CreditoEmConta
                    : TiposDeTransferenciaEnum.TED_CIP;
                // The integer code is kept alongside the enum; PreencherCombos captions it from
                // the transfer-type lookup.
                transferencia.TipoDeTransfrencia = (int)transferencia.TiposDeTransferenciaEnum;

                // Checks in order: a missing contract (code 0 or null), then a missing customer
                // account. For example, a branch without a default contract reports that even if
                // the customer has an account. A null remark marks the transfer as ready.
                transferencia.Observacao = (contrato?.Codigo ?? 0) == 0
                    ? parametros.PagarNoContratoPadraoDaFilial ? $"Filial [{grupo.Key.CodigoDaFilial}] sem contrato padrão de pagamento." : "Contrato de pagamento não encontrado."
                    : conta == null ? $"Cliente [{grupo.Key.CodigoCliente}] sem conta bancária cadastrada."
                    : null;
                (transferencia.Observacao == null ? transferencias : naoProcessadas).Add(transferencia);
            }

            // Item1 holds the transfers ready to store and Item2 those held back; neither list is
            // stored here.
            return new Tuple<List<TransferenciaParaCliente>, List<TransferenciaParaCliente>>(transferencias, naoProcessadas);
        }

        /// <summary>
        /// Each transfer is stored as generated on the server's date, then its instalments under its id.
        /// </summary>
        public void GerarTransferenciaParaClientes(List<TransferenciaParaCliente> transferencias)
        {
            // One server time for the whole batch, so every transfer gets the same stamps.
            var agora = _dataDoServidor.DataAgora();
            foreach (var transferencia in transferencias)
            {
                // The posting date keeps only the day, while the creation stamp keeps the full
                // time.
                transferencia.DataLancamento = agora.Date;
                transferencia.DataCriacaoPagamento = agora;
                // The returned id must be known before the instalments are stored, since each one
                // carries it. Each transfer's instalments are stored right after their transfer.
                var id = _todasAsTransferenciaParaCliente.Incluir(transferencia);
                transferencia.Parcelas.ForEach(p => p.TransferenciaId = id);
                _todasAsTransferenciaParaClienteParcela.Incluir(transferencia.Parcelas);
            }
        }

        /// <summary>
        /// The instalment as the transfer stores it: every field the two share by name.
        /// </summary>
        private static TransferenciaParaClienteParcela ConverterEmParcelaDaTransferencia(ParcelaCliente parcela) =>
            new TransferenciaParaClienteParcela().CopyPropertiesFrom(parcela);

        /// <summary>
        /// Trims, drops leading zeros and keeps the part before the first hyphen; for example, "
        /// 00123-4" gives "123", matching a contract account "123". Null stays null, and two nulls
        /// compare equal in the match.
        /// </summary>
        private static string SemZerosEDigito(string numero) => numero?.Trim().TrimStart('0').Split('-')[0];

        /// <summary>
        /// Adds one filter object per criterion that is set, in a fixed order. A list must be
        /// non-empty, and a date range needs only one bound. An unset criterion adds nothing, even
        /// though its shared instance may still hold values from an earlier call.
        /// </summary>
        private List<IFiltraTransferenciaParaCliente> ObterFiltros(FiltroTransferenciaParaCliente filtro)
        {
            var filtros = new List<IFiltraTransferenciaParaCliente>();

            if (filtro.ListaDeIds != null && filtro.ListaDeIds.Any())
            {
                _filtroPorIds.ListaDeIds = filtro.ListaDeIds;
                filtros.Add(_filtroPorIds);
            }

            if (!string.IsNullOrEmpty(filtro.CodigoCliente))
            {
                _filtroPorCliente.CodigoCliente = filtro.CodigoCliente;
                filtros.Add(_filtroPorCliente);
            }

            if (filtro.ContratosCodigo != null && filtro.ContratosCodigo.Any())
            {
                _filtroPorContrato.ContratosCodigo = filtro.ContratosCodigo;
                filtros.Add(_filtroPorContrato);
            }

            // Either bound alone adds the filter; the missing bound is passed as null.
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
