/*
 * Turns payment-selection criteria into filter lists and filter objects for boleto,
 * between-account transfer and client transfer queries, and fills display text on the results. The
 * two private list builders reuse filter instances held in fields: they set a filter's properties,
 * then append it, so every call overwrites what the last call set.
 * ObterPagamentosParaOrdemDePagamentoPor builds one filter per payment kind from a single
 * FiltroPagamentoSelecao, passes null for kinds the chosen TipoPagamento excludes, and fills
 * descriptions only when asked. The boleto filter must be built before the transfer filters,
 * because the transfer builders add default ids to the caller's SituacaoIds and StatusIds lists.
 * The file also converts installment totals to the company currency and joins note numbers into
 * one string.
 */
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Always starts with the added-by-add-on filter, then appends each other filter only when
        /// its criterion is set. The order is fixed and the status filter comes last. A filter that
        /// is skipped keeps whatever value an earlier call gave it, but it is not in the returned
        /// list. FilialIds, TiposPagamento, SituacaoIds, ListaDeIds, Protocolos and StatusIds must
        /// be non-null, since Any() throws on null.
        /// </summary>
        private List<IFiltroPagamento> ObterFiltrosPagamento(FiltroBoletoPagamento filtro)
        {
            var filtros = new List<IFiltroPagamento>()
            {
                _filtroPagamentoPorGeradoPeloAddOn
            };

            if (filtro.FilialIds.Any())
            {
                _filtroPagamentoPorFilial.CodigoDaFilial = filtro.FilialIds;
                filtros.Add(_filtroPagamentoPorFilial);
            }

            // Either bound alone is enough to add the due-date filter; the missing bound is passed
            // on as null.
            if (filtro.VencimentoInicio.HasValue || filtro.VencimentoTermino.HasValue)
            {
                _filtroPagamentoPorVencimento.DataDeInicio = filtro.VencimentoInicio;
                _filtroPagamentoPorVencimento.DataDeTermino = filtro.VencimentoTermino;
                filtros.Add(_filtroPagamentoPorVencimento);
            }

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                _filtroPagamentoPorParceiro.ParceiroCodigo = filtro.ParceiroCodigo;
                filtros.Add(_filtroPagamentoPorParceiro);
            }

            // Zero or negative numeric criteria mean "not filtered", so a contract code of 0 adds
            // nothing.
            if (filtro.ContratoCodigo > 0)
            {
                _filtroPagamentoPorContrato.CodigoDoContrato = filtro.ContratoCodigo;
                filtros.Add(_filtroPagamentoPorContrato);
            }

            // The single payment type and the list of payment types are independent, so both
            // filters can be added in the same call.
            if (filtro.TipoPagamento > 0)
            {
                _filtroPagamentoPorTipoPagamento.TipoDePagamento = filtro.TipoPagamento;
                filtros.Add(_filtroPagamentoPorTipoPagamento);
            }

            if (filtro.TiposPagamento.Any())
            {
                _filtroPagamentoPorMeiosDePagamento.MeiosDePagamento = filtro.TiposPagamento;
                filtros.Add(_filtroPagamentoPorMeiosDePagamento);
            }

            if (filtro.FormaPagamentoBanco > 0)
            {
                _filtroPagamentoPorFormaDePagamentoBanco.FormaDePagamentoBanco = filtro.FormaPagamentoBanco;
                filtros.Add(_filtroPagamentoPorFormaDePagamentoBanco);
            }

            if (!string.IsNullOrEmpty(filtro.CodigoBarras))
            {
                _filtroPagamentoPorCodigoDeBarras.CodigoDeBarras = filtro.CodigoBarras;
                filtros.Add(_filtroPagamentoPorCodigoDeBarras);
            }

            if (!string.IsNullOrEmpty(filtro.Projeto))
            {
                _filtroPagamentoPorProjeto.ProjetoId = filtro.Projeto;
                filtros.Add(_filtroPagamentoPorProjeto);
            }

            if (filtro.SituacaoIds.Any())
            {
                _filtroPagamentoPorSituacao.SituacaoIds = filtro.SituacaoIds;
                filtros.Add(_filtroPagamentoPorSituacao);
            }

            if (filtro.ListaDeIds.Any())
            {
                _filtroPagamentoPorIds.ListaDeIds = filtro.ListaDeIds;
                filtros.Add(_filtroPagamentoPorIds);
            }

            if (filtro.Protocolos.Any())
            {
                _filtroPagamentoPorProtocoloPagamentoOnline.Protocolos = filtro.Protocolos;
                filtros.Add(_filtroPagamentoPorProtocoloPagamentoOnline);
            }

            if (filtro.GrupoParceiro > 0)
            {
                _filtroPagamentoPorGrupoParceiro.GrupoParceiro = filtro.GrupoParceiro;
                filtros.Add(_filtroPagamentoPorGrupoParceiro);
            }

            if (!filtro.StatusIds.Any()) return filtros;

            _filtroPagamentoPorStatus.StatusIds = filtro.StatusIds;
            filtros.Add(_filtroPagamentoPorStatus);

            return filtros;
        }

        /// <summary>
        /// Mirrors ObterFiltrosPagamento step for step over IFiltroBoleto filters, with the same
        /// conditions and the same order. A change to one builder usually has to be made in the
        /// other as well.
        /// </summary>
        private List<IFiltroBoleto> ObterFiltros(FiltroBoletoPagamento filtro)
        {
            var filtros = new List<IFiltroBoleto>
            {
                _filtroBoletoPorGeradoPeloAddOn
            };

            if (filtro.FilialIds.Any())
            {
                _filtroBoletoPorFilial.CodigoDaFilial = filtro.FilialIds;
                filtros.Add(_filtroBoletoPorFilial);
            }

            if (filtro.VencimentoInicio.HasValue || filtro.VencimentoTermino.HasValue)
            {
                _filtroBoletoPorVencimento.DataDeInicio = filtro.VencimentoInicio;
                _filtroBoletoPorVencimento.DataDeTermino = filtro.VencimentoTermino;
                filtros.Add(_filtroBoletoPorVencimento);
            }

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                // For boletos the partner code goes into the supplier filter's CardCode rather
                // than a ParceiroCodigo property.
                _filtroBoletoPorFornecedor.CardCode = filtro.ParceiroCodigo;
                filtros.Add(_filtroBoletoPorFornecedor);
            }

            if (filtro.ContratoCodigo > 0)
            {
                _filtroBoletoPorContrato.CodigoDoContrato = filtro.ContratoCodigo;
                filtros.Add(_filtroBoletoPorContrato);
            }

            if (filtro.TipoPagamento > 0)
            {
                _filtroBoletoPorTipoPagamento.TipoDePagamento = filtro.TipoPagamento;
                filtros.Add(_filtroBoletoPorTipoPagamento);
            }

            if (filtro.TiposPagamento.Any())
            {
                _filtroBoletoPorMeiosDePagamento.MeiosDePagamento = filtro.TiposPagamento;
                filtros.Add(_filtroBoletoPorMeiosDePagamento);
            }

            if (filtro.FormaPagamentoBanco > 0)
            {
                _filtroBoletoPorFormaDePagamentoBanco.FormaDePagamentoBanco = filtro.FormaPagamentoBanco;
                filtros.Add(_filtroBoletoPorFormaDePagamentoBanco);
            }

            if (!string.IsNullOrEmpty(filtro.CodigoBarras))
            {
                _filtroBoletoPorCodigoDeBarras.CodigoDeBarras = filtro.CodigoBarras;
                filtros.Add(_filtroBoletoPorCodigoDeBarras);
            }

            if (!string.IsNullOrEmpty(filtro.Projeto))
            {
                _filtroBoletoPorProjeto.ProjetoId = filtro.Projeto;
                filtros.Add(_filtroBoletoPorProjeto);
            }

            if (filtro.SituacaoIds.Any())
            {
                _filtroBoletoPorSituacao.SituacaoIds = filtro.SituacaoIds;
                filtros.Add(_filtroBoletoPorSituacao);
            }

            if (filtro.ListaDeIds.Any())
            {
                _filtroBoletoPorIds.ListaDeIds = filtro.ListaDeIds;
                filtros.Add(_filtroBoletoPorIds);
            }

            if (filtro.Protocolos.Any())
            {
                _filtroBoletoPorProtocoloPagamentoOnline.Protocolos = filtro.Protocolos;
                filtros.Add(_filtroBoletoPorProtocoloPagamentoOnline);
            }

            if (filtro.GrupoParceiro > 0)
            {
                _filtroBoletoPorGrupoParceiro.GrupoParceiro = filtro.GrupoParceiro;
                filtros.Add(_filtroBoletoPorGrupoParceiro);
            }

            if (!filtro.StatusIds.Any()) return filtros;

            _filtroBoletoPorStatus.StatusIds = filtro.StatusIds;
            filtros.Add(_filtroBoletoPorStatus);

            return filtros;
        }

        public List<PagamentoSelecao> ObterPagamentosParaOrdemDePagamentoPor(
            FiltroPagamentoSelecao filtroPagamentoSelecao)
        {
            // Boletos first: the two transfer builders add a default id 1 to the caller's empty
            // SituacaoIds and StatusIds. If they ran first, the boleto builder would no longer see
            // an empty situation list and would skip its own default of 3 for tax orders.
            var filtroBoleto = ObterFiltrosParaBoletos(filtroPagamentoSelecao);
            var filtroTransferenciaEntreConta = ObterFiltrosParaTransferenciaEntreContas(filtroPagamentoSelecao);
            var filtroTransferenciaCliente = ObterFiltrosParaTransferenciaParaClientes(filtroPagamentoSelecao);

            // Any of the three filters may be null here, meaning that payment kind is excluded by
            // the chosen TipoPagamento.
            var lista = ObterPagamentosParaOrdemDePagamento(
                filtroBoleto,
                filtroTransferenciaEntreConta,
                filtroTransferenciaCliente);

            PreencherCombosSelecaoPagamento(filtroPagamentoSelecao.PreencherCombo, lista);

            return lista;
        }

        /// <summary>
        /// Returns at once when filling is off or there are no results, so the three lookup tables
        /// are not loaded. Otherwise each table is read once and searched linearly for every
        /// payment.
        /// </summary>
        private void PreencherCombosSelecaoPagamento(bool preencherCombo, List<PagamentoSelecao> pagamentoSelecaos)
        {
            if (!preencherCombo) return;
            if (pagamentoSelecaos == null || !pagamentoSelecaos.Any()) return;

            var contratos = _servicoDoContrato.ObterTodos();
            var formasDePagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();
            var tiposDePagamento = _todosOsTiposDeMeioDePgto.ObterTodos();

            pagamentoSelecaos.ForEach(pagamento =>
            {
                var contrato = contratos.FirstOrDefault(x => x.Codigo == pagamento.ContratoOrigem);
                var formasDePagamentos = formasDePagamentoBanco.FirstOrDefault(x => x.Key == pagamento.FormaDePagamentoBanco);
                var tipoPagamento = tiposDePagamento.FirstOrDefault(x => x.Key == pagamento.TipoMeioPagamento);

                // A payment whose contract is not found gets " - ", because both null-conditional
                // parts render as empty; contract 7 "Aluguel" gives "7 - Aluguel".
                pagamento.ContratoOrigemDescricao = $"{contrato?.Codigo} - {contrato?.Descricao}";
                pagamento.SituacaoDescricao = pagamento.SituacaoEnum.GetDescription();
                pagamento.StatusDescricao = pagamento.StatusEnum.GetDescription();
                pagamento.FormaDePagamentoBancoDescricao = $"{formasDePagamentos.Key} - {formasDePagamentos.Value}";
                pagamento.TipoMeioPagamentoDescricao = $"{tipoPagamento.Key} - {tipoPagamento.Value}";
            });
        }

        /// <summary>
        /// Returns null for TransferenciaEntreContas, because that kind has no boletos. A
        /// TipoPagamento of 0 means every kind and leaves the boleto type unfiltered.
        /// </summary>
        private FiltroBoletoPagamento ObterFiltrosParaBoletos(FiltroPagamentoSelecao filtroPagamentoSelecao)
        {
            var tipoPagamento = (TiposDeMeioPagamento)filtroPagamentoSelecao.TipoPagamento;

            if (tipoPagamento is TiposDeMeioPagamento.TransferenciaEntreContas) return null;

            // Order type 2 switches the default situation: without explicit SituacaoIds, tax
            // orders use situation 3 and the others use 1.
            var geraTributo = filtroPagamentoSelecao.TipoDaOrdemDePagamento == 2;

            var filtro = new FiltroBoletoPagamento
            {
                VencimentoInicio = filtroPagamentoSelecao.VencimentoInicio,
                VencimentoTermino = filtroPagamentoSelecao.VencimentoTermino
            };

            if (filtroPagamentoSelecao.ContratoCodigo > 0)
            {
                filtro.ContratoCodigo = filtroPagamentoSelecao.ContratoCodigo;
            }

            if (!string.IsNullOrEmpty(filtroPagamentoSelecao.ParceiroCodigo))
            {
                filtro.ParceiroCodigo = filtroPagamentoSelecao.ParceiroCodigo;
            }

            // The branch list comes from the connected user's branches and is null when the
            // service returns null.
            var filiaisPorUsuario = _servicoDeFilial.ObterPorUsuario(_usuarioConectado.UserName);
            var filiais = filiaisPorUsuario?.Select(x => x.Codigo).ToList();

            filtro.FilialIds = filiais;

            if (filtroPagamentoSelecao.SituacaoIds.Any())
            {
                filtro.SituacaoIds = filtroPagamentoSelecao.SituacaoIds;
            }
            else
            {
                // New lists are assigned here, so, unlike the transfer builders, this method never
                // changes the caller's lists.
                if (!geraTributo)
                    filtro.SituacaoIds = new List<int>() {1};
                else filtro.SituacaoIds = new List<int>() {3};
            }

            var statusIds = filtroPagamentoSelecao.StatusIds;
            // Without explicit status ids the boleto filter uses status 1.
            filtro.StatusIds = statusIds.Any() ? statusIds : new List<int>() {1};

            // Converting the enum back gives its underlying int; 0 returns the filter with
            // TipoPagamento left at its default.
            if (Convert.ToInt32(tipoPagamento) == 0) return filtro;

            filtro.TipoPagamento = Convert.ToInt32(tipoPagamento);

            return filtro;
        }

        /// <summary>
        /// Builds a filter only when the type is TransferenciaEntreContas or 0 (all kinds), and
        /// returns null otherwise. Contracts are either the single chosen one or every contract
        /// belonging to the user's branches.
        /// </summary>
        private FiltroTransferenciaEntreConta ObterFiltrosParaTransferenciaEntreContas(
            FiltroPagamentoSelecao filtroPagamentoSelecao)
        {
            var tipoPagamento = (TiposDeMeioPagamento)filtroPagamentoSelecao.TipoPagamento;

            var filtro = new FiltroTransferenciaEntreConta();
            
            if (tipoPagamento != TiposDeMeioPagamento.TransferenciaEntreContas && (int)tipoPagamento != 0)
                return null;

            filtro.DataVencimentoDe = filtroPagamentoSelecao.VencimentoInicio;
            filtro.DataVencimentoAte = filtroPagamentoSelecao.VencimentoTermino;

            if (filtroPagamentoSelecao.ContratoCodigo > 0)
            {
                filtro.ContratosCodigo = new List<int> {filtroPagamentoSelecao.ContratoCodigo};
            }
            else
            {
                // With no contract chosen, the contract list comes from the user's branches, so
                // the result is limited to contracts the user can see.
                var filiaisPorUsuario = _servicoDeFilial.ObterPorUsuario(_usuarioConectado.UserName);
                var filiais = filiaisPorUsuario?.Select(x => x.Codigo).ToList();

                var filtroContrato = new FiltroContratoDePagamento
                {
                    CodigosFilial = filiais
                };

                var contratos = _servicoDoContrato.ObterPor(filtroContrato);
                var contratosCodigos = contratos.Select(x => x.Codigo).ToList();

                filtro.ContratosCodigo = contratosCodigos.ToList();
            }

            // Adds straight into the caller's list: the client-transfer builder and the caller
            // afterwards see [1], and ListaDeSituacao holds the same list object.
            if (!filtroPagamentoSelecao.SituacaoIds.Any())
            {
                filtroPagamentoSelecao.SituacaoIds.Add(1);
            }

            filtro.ListaDeSituacao = filtroPagamentoSelecao.SituacaoIds;

            if (!filtroPagamentoSelecao.StatusIds.Any())
            {
                filtroPagamentoSelecao.StatusIds.Add(1);
            }

            filtro.ListaDeStatus = filtroPagamentoSelecao.StatusIds;

            return filtro;
        }

        /// <summary>
        /// Same rules as the between-account builder, but for TransferenciaParaCliente or 0, and it
        /// also narrows by client code when a partner code is given.
        /// </summary>
        private FiltroTransferenciaParaCliente ObterFiltrosParaTransferenciaParaClientes
            (FiltroPagamentoSelecao filtroPagamentoSelecao)
        {
            var tipoPagamento = (TiposDeMeioPagamento)filtroPagamentoSelecao.TipoPagamento;

            if (tipoPagamento != TiposDeMeioPagamento.TransferenciaParaCliente && (int)tipoPagamento != 0)
                return null;

            var filtro = new FiltroTransferenciaParaCliente
            {
                DataVencimentoDe = filtroPagamentoSelecao.VencimentoInicio,
                DataVencimentoAte = filtroPagamentoSelecao.VencimentoTermino
            };

            if (filtroPagamentoSelecao.ContratoCodigo > 0)
            {
                filtro.ContratosCodigo = new List<int> {filtroPagamentoSelecao.ContratoCodigo};
            }
            else
            {
                var filiaisPorUsuario = _servicoDeFilial.ObterPorUsuario(_usuarioConectado.UserName);
                var filiais = filiaisPorUsuario?.Select(x => x.Codigo).ToList();

                var filtroContrato = new FiltroContratoDePagamento
                {
                    CodigosFilial = filiais
                };

                var contratos = _servicoDoContrato.ObterPor(filtroContrato);
                var contratosCodigos = contratos.Select(x => x.Codigo).ToList();

                filtro.ContratosCodigo = contratosCodigos.ToList();
            }

            if (!string.IsNullOrEmpty(filtroPagamentoSelecao.ParceiroCodigo))
            {
                filtro.CodigoCliente = filtroPagamentoSelecao.ParceiroCodigo;
            }

            // When the type is 0, the between-account builder has already added 1, so this default
            // normally fires only when the type is TransferenciaParaCliente.
            if (!filtroPagamentoSelecao.SituacaoIds.Any())
                filtroPagamentoSelecao.SituacaoIds.Add(1);
            filtro.ListaDeSituacao = filtroPagamentoSelecao.SituacaoIds;

            if (!filtroPagamentoSelecao.StatusIds.Any())
                filtroPagamentoSelecao.StatusIds.Add(1);
            filtro.ListaDeStatus = filtroPagamentoSelecao.StatusIds;

            return filtro;
        }

        /// <summary>
        /// Converts only when parameters are loaded and ConsiderarValorMoedaDocumento is 2.
        /// Installments already in the company currency stay as they are. A rate of 0 keeps the
        /// original total; otherwise the total is multiplied by the rate and rounded to 2 places.
        /// </summary>
        public void ConverterValorParaMoedaCorrenteSeNecessario(List<Parcelas.Parcela> parcelas, Boleto previsao,
            MeioDePagamentoTransferencia meioPgtoTransf)
        {
            if (_parametrosPagamento == null) return;

            if (_parametrosPagamento.ConsiderarValorMoedaDocumento != 2) return;

            parcelas.ForEach(parcela =>
            {
                if (parcela.Moeda == _detalheDaEmpresa.MoedaCorrente) return;

                // Example: 100.00 at rate 5.4321 gives 543.21. decimal.Round with no mode rounds
                // halves to even.
                var totalConvertido = parcela.TaxaMoedaCorrente == 0 ? parcela.TotalDoPagamento : decimal.Round(parcela.TotalDoPagamento * parcela.TaxaMoedaCorrente, 2);
                parcela.TotalDoPagamento = totalConvertido;
            });

            // Both totals are set to the sum of every installment, converted or not. For example,
            // 543.21 plus 200.00 already in the company currency gives 743.21.
            meioPgtoTransf.TotalDoPagamento = parcelas.Sum(x => x.TotalDoPagamento);
            previsao.BoeSum = parcelas.Sum(x => x.TotalDoPagamento);
        }

        /// <summary>
        /// Each installment becomes " note-installment", using NumeroManual when NumeroNota is 0.
        /// The parts are joined with "," and the leading space is trimmed, so note 123 installment
        /// 1 and manual A9 installment 2 give "123-1, A9-2". The result then goes through
        /// MaxLength(4000).
        /// </summary>
        private string ObterNumeroDaNota(List<Parcelas.Parcela> parcelas)
        {
            return string.Join(",",
                parcelas.Select(x => x.NumeroNota != 0 ? $" {x.NumeroNota}-{x.NumeroDaParcela}" : $" {x.NumeroManual}-{x.NumeroDaParcela}")).Trim().MaxLength(4000);
        }

        /// <summary>
        /// Delegates directly to the payment repository's RemoverIndicesBoletoId.
        /// </summary>
        public void RemoverIndicesDePagamento()
        {
            _todosOsPagamento.RemoverIndicesBoletoId();
        }
    }
}
