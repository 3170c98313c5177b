/*
 * Builds a PDF payment report from three sources: boletos, transfers between accounts and
 * transfers to clients. ObterRelatorioPdf turns one report filter into a separate query for each
 * source and attaches installments to boletos and client transfers. It then looks up the contracts
 * and branches those records reference, maps every record into a RelatorioPagamento row, sorts the
 * rows and hands them to the report repository. The transfer queries are built from injected
 * filter objects whose properties are set on every call, so those objects carry state between
 * calls on the same instance. A payment-method selection that names none of a source's methods
 * makes that source return nothing, while an empty selection sets no method restriction.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Arquivos.Pagamento.Relatorios;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.RelatoriosPagamento
{
    /// <summary>
    /// Report service that merges boletos and both kinds of transfer into one sorted list of report
    /// rows, each carrying contract, branch, partner, amounts and currency.
    /// </summary>
    public class ServicoRelatorioPagamento : IServicoRelatorioPagamento
    {
        /// <summary>
        /// Shared by both transfer paths to turn a branch code into that branch's contracts; its
        /// CodigoFilial is overwritten before each use.
        /// </summary>
        private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
        private readonly ITodasAsTransferenciaParaClienteParcela _todasAsParcelasCliente;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly ITodosOsRelatorioDePagamento _todosOsRelatorioDePagamento;
        private readonly ITodasAsTransferenciaParaCliente _todasAsTransfCliente;
        private readonly ITodasTransferenciaEntreConta _todasAsTransfConta;
        private readonly ITodasAsParcelas _todasAsParcelas;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoDeFilial _servicoDeFilial;
        /// <summary>
        /// The transfer filter fields below are single instances that get their criteria assigned
        /// inside the filter-building methods, so each call replaces the criteria left by the
        /// previous one.
        /// </summary>
        private readonly IFiltraTransferenciaEntreContaPorSituacao _filtroTrasfContaPorSituacao;
        private readonly IFiltraTransferenciaEntreContaPorContrato _filtroTrasfContaPorContrato;
        private readonly IFiltraTransferenciaEntreContaPorVencimento _filtroTrasfContaPorVencimento;
        private readonly IFiltraTransferenciaParaClientePorSituacao _filtroTrasfClientePorSituacao;
        private readonly IFiltraTransferenciaParaClientePorContrato _filtroTrasfClientePorContrato;
        private readonly IFiltraTransferenciaParaClientePorCodigoCliente _filtroTrasfClientePorFornecedor;
        private readonly IFiltraTransferenciaParaClientePorVencimento _filtroTrasfClientePorVencimento;
        /// <summary>
        /// Read once in the constructor; its MoedaCorrente is the currency for every transfer row
        /// and for boletos whose Moeda is null.
        /// </summary>
        private readonly DetalheDaEmpresa _detalheDaEmpresa;
        /// <summary>
        /// Read once in the constructor; it decides which branch name is shown and whether the PDF
        /// adjusts DPI.
        /// </summary>
        private readonly ParametroGeral _parametroGeral;

        /// <summary>
        /// Compared against contract, branch and invoice numbers, where zero or less means "not
        /// set".
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Settings are fetched here and not per report, so a later change to the general
        /// parameters or company details is not seen by an existing instance. When the parameters
        /// come back null, a default ParametroGeral is used instead.
        /// </summary>
        public ServicoRelatorioPagamento(IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            ITodosOsRelatorioDePagamento todosOsRelatorioDePagamento, ITodasAsParcelas todasAsParcelas, IServicoDoContrato servicoDoContrato, IServicoDeFilial servicoDeFilial,
            IFiltraTransferenciaEntreContaPorSituacao filtroTrasfContaPorSituacao, IFiltraTransferenciaEntreContaPorContrato filtroTrasfContaPorContrato,
            IFiltraTransferenciaEntreContaPorVencimento filtroTrasfContaPorVencimento, ITodasTransferenciaEntreConta todasAsTransfConta,
            IFiltraTransferenciaParaClientePorSituacao filtroTrasfClientePorSituacao, IFiltraTransferenciaParaClientePorContrato filtroTrasfClientePorContrato,
            IFiltraTransferenciaParaClientePorCodigoCliente filtroTrasfClientePorFornecedor, IFiltraTransferenciaParaClientePorVencimento filtroTrasfClientePorVencimento,
            ITodasAsTransferenciaParaCliente todasAsTransfCliente, ITodasAsTransferenciaParaClienteParcela todasAsParcelasCliente, IServicoDePagamento servicoDePagamento,
            ITodosOsParametrosGerais todosOsParametrosGerais, IDetalhesDaEmpresa detalhesDaEmpresa)
        {
            _filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
            _todosOsRelatorioDePagamento = todosOsRelatorioDePagamento;
            _servicoDoContrato = servicoDoContrato;
            _servicoDeFilial = servicoDeFilial;

            _todasAsParcelas = todasAsParcelas;
            _filtroTrasfContaPorSituacao = filtroTrasfContaPorSituacao;
            _filtroTrasfContaPorContrato = filtroTrasfContaPorContrato;
            _filtroTrasfContaPorVencimento = filtroTrasfContaPorVencimento;
            _todasAsTransfConta = todasAsTransfConta;
            _filtroTrasfClientePorSituacao = filtroTrasfClientePorSituacao;
            _filtroTrasfClientePorContrato = filtroTrasfClientePorContrato;
            _filtroTrasfClientePorFornecedor = filtroTrasfClientePorFornecedor;
            _filtroTrasfClientePorVencimento = filtroTrasfClientePorVencimento;
            _todasAsTransfCliente = todasAsTransfCliente;
            _todasAsParcelasCliente = todasAsParcelasCliente;
            _servicoDePagamento = servicoDePagamento;
            _parametroGeral = todosOsParametrosGerais.Obter() ?? new ParametroGeral();
            _detalheDaEmpresa = detalhesDaEmpresa.Obter();
        }

        /// <summary>
        /// Order matters: records are loaded first, then their installments, then the contracts all
        /// sources reference, then the branches of those contracts, because each converter searches
        /// these in-memory lists instead of querying again.
        /// </summary>
        public MemoryStream ObterRelatorioPdf(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            List<RelatorioPagamento> relatoriosPagamento = new List<RelatorioPagamento>();

            List<Boleto> boletos = ObterBoletos(filtroRelatorioPagamento);
            List<int> boletosIds = boletos.Select(x => x.BoeNum).ToList();
            List<Parcela> parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boletosIds);
            // A boleto with no matching installment gets an empty list, so its notes text is empty
            // and its interest, fine and discount sums are zero.
            boletos.ForEach(boleto => boleto.Parcelas = parcelas.Where(p => p.CodigoDoPagamento == boleto.BoeNum).ToList());

            List<TransferenciaEntreConta> transferenciaEntreContas = ObterTransferenciasEntreContas(filtroRelatorioPagamento);
            List<TransferenciaParaCliente> transferenciaParaClientes = ObterTransferenciasParaClente(filtroRelatorioPagamento);

            List<int> transferenciasIds = transferenciaParaClientes.Select(x => x.Id).ToList();
            List<TransferenciaParaClienteParcela> parcelasClientes = _todasAsParcelasCliente.ObterParcelaVinculadaATransfClientePor(transferenciasIds);
            // Client-transfer installments are paired with their transfer by comparing the
            // installment number as text with the transfer number; a transfer without matches gets
            // an empty list.
            transferenciaParaClientes.ForEach(trasnfClientes => trasnfClientes.Parcelas = parcelasClientes.Where(p => p.NumeroDaParcela.ToString() == trasnfClientes.NrTransferencia).ToList());

            // Each source contributes its own distinct contract codes, so a code used by boletos
            // and by a transfer appears more than once in the combined list passed to the contract
            // lookup.
            List<int> contratosCodigos = boletos.GroupBy(x => x.CodigoDoContrato).Select(x => x.Key).ToList();
            contratosCodigos.AddRange(transferenciaEntreContas.GroupBy(x => x.ContratoOrigem).Select(x => x.Key).ToList());
            contratosCodigos.AddRange(transferenciaParaClientes.GroupBy(x => x.ContratoOrigem).Select(x => x.Key).ToList());

            List<ContratoBancarioDePagamento> contratos = _servicoDoContrato.ObterPor(contratosCodigos.ToArray(), false);
            // Deferred query over the loaded contracts; it is evaluated again for each branch
            // tested in the filter on the next line.
            IEnumerable<int> filiaisCodigos = contratos.GroupBy(x => new { Filial = x.CodigoDaFilial }).Select(x => x.Key.Filial);
            // Every branch is loaded and then narrowed to those owning one of the loaded
            // contracts, so a branch referenced only by a transfer's destination and not by any
            // contract is not in this list.
            List<Filial> filials = _servicoDeFilial.ObterTodas().Where(x => filiaisCodigos.Contains(x.Codigo)).ToList();

            // The three converters append to the same list; their order does not matter because
            // the list is re-sorted right after.
            ConverterBoletosEmRelatorioPagamento(boletos, relatoriosPagamento, contratos, filials);
            ConverterTransferenciaEntreContasEmRelatorioPagamento(transferenciaEntreContas, relatoriosPagamento, contratos, filials);
            ConverterTransferenciaParaClienteEmRelatorioPagamento(transferenciaParaClientes, relatoriosPagamento, contratos, filials);

            // Sort by contract description, then payment date, then partner code, then method
            // number. Example: two rows under the same contract, paid on the same day to partners
            // "C01" and "C02", come out C01 first.
            relatoriosPagamento = relatoriosPagamento
                .OrderBy(x => x.ContratoNome)
                .ThenBy(x => x.DataPagamento)
                .ThenBy(x => x.ParceiroCodigo)
                .ThenBy(x => x.MeioDePagamento)
                .ToList();

            // The DPI flag comes from the general parameters read in the constructor.
            return _todosOsRelatorioDePagamento.ObterRelatorioPdf(relatoriosPagamento, filtroRelatorioPagamento, _parametroGeral.AjustarDpiNoPdf);
        }

        /// <summary>
        /// Chooses the branch name by the configured origin: both fantasia options use AliasName
        /// and both razao-social options use NomeDaFilial, trimmed. A null branch, a null name or
        /// any origin value outside these four cases gives an empty string.
        /// </summary>
        private string ObterRazaoSocialOuNomeFantasia(Filial filial)
        {
            string razaoSocial = string.Empty;
            switch (_parametroGeral.OrigemNomeFilialEnum)
            {
                case OrigemNomeFilialEnum.NomeFantasia:
                    razaoSocial = filial?.AliasName?.Trim() ?? string.Empty;
                    break;
                case OrigemNomeFilialEnum.NomeRazaoSocial:
                    razaoSocial = filial?.NomeDaFilial?.Trim() ?? string.Empty;
                    break;
                case OrigemNomeFilialEnum.NomeRazaoSocialFantasiaDocRazao:
                    razaoSocial = filial?.NomeDaFilial?.Trim() ?? string.Empty;
                    break;
                case OrigemNomeFilialEnum.NomeRazaoSocialFantasiaDocFantasia:
                    razaoSocial = filial?.AliasName?.Trim() ?? string.Empty;
                    break;
            }

            return razaoSocial;
        }

        /// <summary>
        /// Maps each boleto to one row; contract and branch are looked up by the boleto's contract
        /// code in the lists loaded by ObterRelatorioPdf.
        /// </summary>
        private void ConverterBoletosEmRelatorioPagamento(List<Boleto> boletos, List<RelatorioPagamento> relatoriosPagamento, List<ContratoBancarioDePagamento> contratos, List<Filial> filials)
        {
            boletos.ForEach(boleto =>
            {
                // When the contract is not among the loaded ones, the inner lookup gives null, no
                // branch matches, and the row gets branch code 0 and an empty branch name.
                Filial filial = filials.FirstOrDefault(x => x.Codigo == contratos.FirstOrDefault(c => c.Codigo == boleto.CodigoDoContrato)?.CodigoDaFilial);
                // A null boleto currency falls back to the company currency; the next line reports
                // the value "S/" as "PEN" and keeps any other value as it is.
                string moeda = boleto.Moeda ?? _detalheDaEmpresa.MoedaCorrente;
                if (!string.IsNullOrEmpty(boleto.Moeda) && boleto.Moeda == "S/") moeda = "PEN";
                // Each installment becomes "invoice - installment", using the manual number when
                // the invoice number is zero, joined by commas. Example: invoice 123 installment 1
                // and manual "A7" installment 2 with invoice 0 give "123 - 1,A7 - 2".
                string notas = string.Join(",", boleto.Parcelas.Select(x => x.NumeroNota != Zero ? $"{x.NumeroNota} - {x.NumeroDaParcela}" : $"{x.NumeroManual} - {x.NumeroDaParcela}").ToList());
                RelatorioPagamento relatorioPagamento = new RelatorioPagamento
                {
                    DataVencimento = boleto.DueDate,
                    DataPagamento = boleto.DataPagamento,
                    ContratoCodigo = boleto.CodigoDoContrato,
                    ContratoNome = contratos.FirstOrDefault(x => x.Codigo == boleto.CodigoDoContrato)?.DescricaoComContaEBanco ?? "Sem Contrato",
                    MeioDePagamento = boleto.TipoMeioPagamento,
                    MeioDePagamentoDescricao = ((TiposDeMeioPagamento)boleto.TipoMeioPagamento).GetDescription(),
                    NumeroBoleto = boleto.BoeNum.ToString(),
                    Situacao = boleto.SituacaoDoBoleto,
                    SituacaoNome = ((BoletoSituacao)boleto.SituacaoDoBoleto).GetDescription(),
                    ValorTotal = boleto.BoeSum,
                    ValorDeJuros = boleto.Parcelas.Sum(x => x.ValorDoJurosMora),
                    ValorDeMulta = boleto.Parcelas.Sum(x => x.ValorMulta),
                    ValorDeDesconto = boleto.Parcelas.Sum(x => x.ValorDoDesconto),
                    NumeroNotas = notas,
                    ParceiroCodigo = boleto.CardCode,
                    ParceiroNome = boleto.CardName,
                    Moeda = moeda,
                    FilialCodigo = filial?.Codigo ?? 0,
                    FilialNome = ObterRazaoSocialOuNomeFantasia(filial)
                };

                relatoriosPagamento.Add(relatorioPagamento);
            });
        }

        /// <summary>
        /// Transfers between accounts carry one date, used for both due and payment date, and
        /// always use the company currency and the between-accounts method; the partner columns
        /// describe the destination branch.
        /// </summary>
        private void ConverterTransferenciaEntreContasEmRelatorioPagamento(List<TransferenciaEntreConta> transferenciaEntreContas, List<RelatorioPagamento> relatoriosPagamento, List<ContratoBancarioDePagamento> contratos, List<Filial> filials)
        {
            transferenciaEntreContas.ForEach(transfConta =>
            {
                RelatorioPagamento relatorioPagamento = new RelatorioPagamento
                {
                    DataVencimento = transfConta.DataTransferencia,
                    DataPagamento = transfConta.DataTransferencia,
                    ContratoCodigo = transfConta.ContratoOrigem,
                    ContratoNome = contratos.FirstOrDefault(x => x.Codigo == transfConta.ContratoOrigem)?.DescricaoComContaEBanco ?? "Sem Contrato",
                    MeioDePagamento = (int)TiposDeMeioPagamento.TransferenciaEntreContas,
                    NumeroBoleto = transfConta.NrTransferencia,
                    Situacao = transfConta.Situacao,
                    ValorTotal = transfConta.ValorDaTransferencia,
                    Moeda = _detalheDaEmpresa.MoedaCorrente
                };

                // Only branches owning a loaded contract are searched, so a destination branch
                // with no such contract leaves ParceiroCodigo null and ParceiroNome empty.
                Filial filialDestino = filials.FirstOrDefault(x => x.Codigo == transfConta.FilialDestinoCodigo);

                relatorioPagamento.ParceiroCodigo = filialDestino?.Codigo.ToString();
                relatorioPagamento.ParceiroNome = ObterRazaoSocialOuNomeFantasia(filialDestino);

                // The row's own branch is the one owning the origin contract, found the same way
                // as for boletos.
                Filial filial = filials.FirstOrDefault(x => x.Codigo == contratos.FirstOrDefault(c => c.Codigo == transfConta.ContratoOrigem)?.CodigoDaFilial);
                relatorioPagamento.FilialCodigo = filial?.Codigo ?? 0;
                relatorioPagamento.FilialNome = ObterRazaoSocialOuNomeFantasia(filial);

                relatoriosPagamento.Add(relatorioPagamento);
            });
        }

        /// <summary>
        /// Client transfers use the transfer date as due date and the payment date separately, take
        /// partner data from the client fields and always use the company currency.
        /// </summary>
        private void ConverterTransferenciaParaClienteEmRelatorioPagamento(List<TransferenciaParaCliente> transferenciaParaClientes, List<RelatorioPagamento> relatoriosPagamento, List<ContratoBancarioDePagamento> contratos, List<Filial> filials)
        {
            transferenciaParaClientes.ForEach(transfCliente =>
            {
                Filial filial = filials.FirstOrDefault(x => x.Codigo == contratos.FirstOrDefault(c => c.Codigo == transfCliente.ContratoOrigem)?.CodigoDaFilial);
                // Notes text built the same way as for boletos, from the installments attached in
                // ObterRelatorioPdf.
                string notas = string.Join(",", transfCliente.Parcelas.Select(x => x.NumeroNota != Zero ? $"{x.NumeroNota} - {x.NumeroDaParcela}" : $"{x.NumeroManual} - {x.NumeroDaParcela}").ToList());

                RelatorioPagamento relatorioPagamento = new RelatorioPagamento
                {
                    DataVencimento = transfCliente.DataTransferencia,
                    DataPagamento = transfCliente.DataDoPagamento,
                    ContratoCodigo = transfCliente.ContratoOrigem,
                    ContratoNome = contratos.FirstOrDefault(x => x.Codigo == transfCliente.ContratoOrigem)?.DescricaoComContaEBanco ?? "Sem Contrato",
                    MeioDePagamento = (int)TiposDeMeioPagamento.TransferenciaParaCliente,
                    NumeroBoleto = transfCliente.NrTransferencia,
                    Situacao = transfCliente.Situacao,
                    ValorTotal = transfCliente.ValorDaTransferencia,
                    NumeroNotas = notas,
                    ParceiroCodigo = transfCliente.CodigoCliente,
                    ParceiroNome = transfCliente.NomeCliente,
                    Moeda = _detalheDaEmpresa.MoedaCorrente,
                    FilialCodigo = filial?.Codigo ?? 0,
                    FilialNome = ObterRazaoSocialOuNomeFantasia(filial)
                };

                relatoriosPagamento.Add(relatorioPagamento);
            });
        }

        /// <summary>
        /// A null boleto filter means the method selection excluded boletos, so no query is made
        /// and an empty list is returned.
        /// </summary>
        private List<Boleto> ObterBoletos(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            FiltroBoletoPagamento filtroBoletoPagamento = ObterFitroBoleto(filtroRelatorioPagamento);

            return filtroBoletoPagamento == null ? new List<Boleto>() : _servicoDePagamento.ObterPor(filtroBoletoPagamento);
        }

        /// <summary>
        /// Builds the boleto query from the report filter, setting only the criteria the user gave.
        /// </summary>
        private FiltroBoletoPagamento ObterFitroBoleto(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            List<TiposDeMeioPagamento> meiosDeTransferencias = new List<TiposDeMeioPagamento> { TiposDeMeioPagamento.TransferenciaEntreContas, TiposDeMeioPagamento.TransferenciaParaCliente };
            // Keeps the selected methods that are neither kind of transfer, since those are the
            // methods boletos can have.
            var ListaMeiosDePagamentoSelecionados = filtroRelatorioPagamento.MeioDePagamento.Where(m => !meiosDeTransferencias.Contains((TiposDeMeioPagamento)m)).ToList();
            // Example: a selection of only TransferenciaEntreContas leaves nothing here while the
            // input is non-empty, so null is returned; an empty selection passes and sets no
            // method restriction.
            if (!ListaMeiosDePagamentoSelecionados.Any() && filtroRelatorioPagamento.MeioDePagamento.Any()) return null;

            FiltroBoletoPagamento fitroBoleto = new FiltroBoletoPagamento();

            if (ListaMeiosDePagamentoSelecionados.Any())
            {
                fitroBoleto.TiposPagamento = ListaMeiosDePagamentoSelecionados.Select(x => x).ToList();
            }

            if (filtroRelatorioPagamento.Situacao.Any())
            {
                fitroBoleto.SituacaoIds = filtroRelatorioPagamento.Situacao;
            }

            // A contract code of zero or less means no contract was chosen and is not sent to the
            // query.
            if (filtroRelatorioPagamento.ContratoCodigo > Zero)
            {
                fitroBoleto.ContratoCodigo = filtroRelatorioPagamento.ContratoCodigo;
            }

            if (!string.IsNullOrWhiteSpace(filtroRelatorioPagamento.ParceiroCodigo))
            {
                fitroBoleto.ParceiroCodigo = filtroRelatorioPagamento.ParceiroCodigo;
            }

            // The report's payment-date range is passed as the boleto filter's VencimentoInicio
            // and VencimentoTermino, and is set even when those dates are unset.
            fitroBoleto.VencimentoInicio = filtroRelatorioPagamento.DataPagamentoInicio;
            fitroBoleto.VencimentoTermino = filtroRelatorioPagamento.DataPagamentoTermino;

            // Without a chosen branch the filter is complete; otherwise the branch goes in as a
            // one-item list.
            if (filtroRelatorioPagamento.FilialCodigo <= Zero) return fitroBoleto;

            fitroBoleto.FilialIds = new List<int> { filtroRelatorioPagamento.FilialCodigo };

            return fitroBoleto;
        }

        private List<TransferenciaEntreConta> ObterTransferenciasEntreContas(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            List<IFiltraTransferenciaEntreConta> filtros = ObterFitroTransferenciasEntreContas(filtroRelatorioPagamento);

            // An empty filter list means this kind of payment was excluded by the method filter,
            // or by a contract outside the branch, and the query is skipped. It does not mean "no
            // restriction".
            return filtros.Any() ? _todasAsTransfConta.ObterPor(filtros.ToArray()) : new List<TransferenciaEntreConta>();
        }

        /// <summary>
        /// Builds the list of filters for transfers between accounts by assigning criteria to the
        /// shared filter instances and adding each one used.
        /// </summary>
        private List<IFiltraTransferenciaEntreConta> ObterFitroTransferenciasEntreContas(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            List<IFiltraTransferenciaEntreConta> filtros = new List<IFiltraTransferenciaEntreConta>();
            List<TiposDeMeioPagamento> meiosDeTransferencias = new List<TiposDeMeioPagamento> { TiposDeMeioPagamento.TransferenciaEntreContas };
            // Keeps only the between-accounts method from the selection; a non-empty selection
            // without it returns the still empty list, which makes the caller skip the query.
            var ListaMeiosDePagamentoSelecionados = filtroRelatorioPagamento.MeioDePagamento.Where(m => meiosDeTransferencias.Contains((TiposDeMeioPagamento)m)).ToList();
            if (!ListaMeiosDePagamentoSelecionados.Any() && filtroRelatorioPagamento.MeioDePagamento.Any()) return filtros;

            List<int> situacoes = filtroRelatorioPagamento.Situacao.ToList();

            if (situacoes.Any())
            {
                // The situation filter receives the same collection object the report filter
                // holds.
                _filtroTrasfContaPorSituacao.ListaDeSituacao = filtroRelatorioPagamento.Situacao;
                filtros.Add(_filtroTrasfContaPorSituacao);
            }

            if (filtroRelatorioPagamento.ContratoCodigo > Zero)
            {
                // The chosen contract is set as a one-item list; the branch step below may replace
                // these codes on the same instance.
                _filtroTrasfContaPorContrato.ContratosCodigo = new List<int> { filtroRelatorioPagamento.ContratoCodigo };
                filtros.Add(_filtroTrasfContaPorContrato);
            }

            if (!string.IsNullOrWhiteSpace(filtroRelatorioPagamento.ParceiroCodigo)) return filtros;

            // From here the date filter is always added, so the list is never empty after this
            // point unless the branch step below returns a new one.
            _filtroTrasfContaPorVencimento.DataDeInicio = filtroRelatorioPagamento.DataPagamentoInicio;
            _filtroTrasfContaPorVencimento.DataDeTermino = filtroRelatorioPagamento.DataPagamentoTermino;

            filtros.Add(_filtroTrasfContaPorVencimento);

            // No chosen branch means no branch restriction.
            if (filtroRelatorioPagamento.FilialCodigo <= Zero) return filtros;

            // Transfers reference a contract rather than a branch, so the branch is turned into
            // the codes of its contracts, kept to the chosen contract when there is one. A chosen
            // contract outside the branch leaves no code, and so no transfer.
            _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = new List<int> { filtroRelatorioPagamento.FilialCodigo };
            List<ContratoBancarioDePagamento> contratos = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, false);
            // Example: branch contracts 10, 11 and 12 with contract 11 chosen give [11]; with no
            // contract chosen all three are kept.
            _filtroTrasfContaPorContrato.ContratosCodigo = contratos.Select(x => x.Codigo).Where(c => filtroRelatorioPagamento.ContratoCodigo <= Zero || c == filtroRelatorioPagamento.ContratoCodigo).ToList();
            // A chosen contract that is not one of the branch's contracts returns a fresh empty
            // list, so no transfer between accounts is queried at all.
            if (filtroRelatorioPagamento.ContratoCodigo > Zero && !_filtroTrasfContaPorContrato.ContratosCodigo.Any()) return new List<IFiltraTransferenciaEntreConta>();

            filtros.Add(_filtroTrasfContaPorContrato);

            return filtros;
        }

        /// <summary>
        /// An empty filter list here also means the query is skipped, and an empty list is
        /// returned.
        /// </summary>
        private List<TransferenciaParaCliente> ObterTransferenciasParaClente(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            List<TransferenciaParaCliente> transferenciaParaClientes = new List<TransferenciaParaCliente>();
            List<IFiltraTransferenciaParaCliente> filtros = ObterFiltrosTransferenciasParaClente(filtroRelatorioPagamento);

            return filtros.Any() ? _todasAsTransfCliente.ObterPor(filtros.ToArray()) : transferenciaParaClientes;
        }

        /// <summary>
        /// Builds the client-transfer filters the same way as for transfers between accounts, with
        /// an added client-code filter and the date filter always applied once the method check
        /// passes.
        /// </summary>
        private List<IFiltraTransferenciaParaCliente> ObterFiltrosTransferenciasParaClente(FiltroRelatorioPagamento filtroRelatorioPagamento)
        {
            List<IFiltraTransferenciaParaCliente> filtros = new List<IFiltraTransferenciaParaCliente>();
            List<TiposDeMeioPagamento> meiosDeTransferencias = new List<TiposDeMeioPagamento> { TiposDeMeioPagamento.TransferenciaParaCliente };
            var ListaMeiosDePagamentoSelecionados = filtroRelatorioPagamento.MeioDePagamento.Where(m => meiosDeTransferencias.Contains((TiposDeMeioPagamento)m)).ToList();
            // A non-empty method selection without TransferenciaParaCliente returns the empty
            // list, so client transfers are left out of the report.
            if (!ListaMeiosDePagamentoSelecionados.Any() && filtroRelatorioPagamento.MeioDePagamento.Any()) return filtros;

            List<int> situacoes = filtroRelatorioPagamento.Situacao.ToList();
            if (situacoes.Any())
            {
                _filtroTrasfClientePorSituacao.ListaDeSituacao = filtroRelatorioPagamento.Situacao;
                filtros.Add(_filtroTrasfClientePorSituacao);
            }

            if (filtroRelatorioPagamento.ContratoCodigo > Zero)
            {
                _filtroTrasfClientePorContrato.ContratosCodigo = new List<int> { filtroRelatorioPagamento.ContratoCodigo };
                filtros.Add(_filtroTrasfClientePorContrato);
            }

            // The report's partner code is matched against the client code of the transfer.
            if (!string.IsNullOrWhiteSpace(filtroRelatorioPagamento.ParceiroCodigo))
            {
                _filtroTrasfClientePorFornecedor.CodigoCliente = filtroRelatorioPagamento.ParceiroCodigo;
                filtros.Add(_filtroTrasfClientePorFornecedor);
            }

            // The date filter is added even when a partner code is given, so the list is never
            // empty past this point unless the branch step below returns a new one.
            _filtroTrasfClientePorVencimento.DataDeInicio = filtroRelatorioPagamento.DataPagamentoInicio;
            _filtroTrasfClientePorVencimento.DataDeTermino = filtroRelatorioPagamento.DataPagamentoTermino;

            filtros.Add(_filtroTrasfClientePorVencimento);

            // No chosen branch means no branch restriction.
            if (filtroRelatorioPagamento.FilialCodigo <= Zero) return filtros;

            // The branch is again turned into its contract codes, kept to the chosen contract
            // when there is one.
            _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = new List<int> { filtroRelatorioPagamento.FilialCodigo };
            List<ContratoBancarioDePagamento> contratos = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, false);
            // The contract filter instance gets the branch's contract codes, narrowed to the
            // chosen contract when there is one, replacing the one-item list set above.
            _filtroTrasfClientePorContrato.ContratosCodigo = contratos.Select(x => x.Codigo).Where(c => filtroRelatorioPagamento.ContratoCodigo <= Zero || c == filtroRelatorioPagamento.ContratoCodigo).ToList();
            // A chosen contract outside the branch returns a fresh empty list, so the caller skips
            // the client-transfer query and the report has none of them.
            if (filtroRelatorioPagamento.ContratoCodigo > Zero && !_filtroTrasfClientePorContrato.ContratosCodigo.Any()) return new List<IFiltraTransferenciaParaCliente>();

            filtros.Add(_filtroTrasfClientePorContrato);

            return filtros;
        }
    }
}
