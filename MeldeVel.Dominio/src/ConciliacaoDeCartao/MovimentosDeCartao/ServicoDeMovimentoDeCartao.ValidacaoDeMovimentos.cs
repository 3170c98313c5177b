/*
 * Undoes a movement's card-sale reconciliation, finds movements that share a deposit or accounting
 * entry with other movements, and automatically matches payment movements to open SAP card
 * receipts. Each query works by setting values on injected filter fields and then passing those
 * same filter objects to a repository `ObterPor` call, so each assignment must come before its
 * query. Automatic reconciliation groups movements by `AgrupadorNaBaixa` and sends each group to a
 * matcher. The matchers add identified movements to one shared result list. The sales-summary
 * matcher loads contracts, consolidators and open receipts once, then matches each movement in
 * memory.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        #region Métodos Privados

        /// <summary>
        /// Resets each movement and its linked SAP receipt to an unreconciled state, then saves a
        /// log entry per receipt, the receipts and the movements, in that order. If any linked
        /// receipt is already deposited, the exception stops the method before anything is saved,
        /// but movements and receipts handled earlier in the loop have already been changed in
        /// memory.
        /// </summary>
        private void RemoverConciliacaoDeVenda(List<MovimentoDeCartao> movimentos)
        {
            var comprovantesAtualizar = new List<ComprovanteDeCartaoSap>();
            var movimentosAtualizar = new List<MovimentoDeCartao>();
            var comprovanteCartaoLog = new List<ComprovanteDeCartaoLog>();
            var filtros = new List<IFiltroComprovanteDeCartao> { _filtroComprovanteDeCartaoPorId };
            var comprovantesId = new List<int>();

            // Movements with no linked receipt add their id of 0 here as well.
            movimentos.ForEach(m => comprovantesId.Add(m.ComprovanteDeCartaoLinhaId));

            // The filter in `filtros` is this same field object, so its ids must be set before the
            // query below.
            _filtroComprovanteDeCartaoPorId.ListIds = comprovantesId;
                
            var comprovantesCartaoDoSap = _todosComprovanteDeCartaoDoSap.ObterPor(filtros.ToArray());
            var comprovantesCartaoIds = comprovantesCartaoDoSap.Select(x => x.Id).ToList();
            // The non-SAP receipt records with the same ids;
            // `AtualizarOuIncluirComprovanteSeNecessario` uses them below.
            var comprovantesCartao = _todosComprovanteDeCartao.ObterPor(comprovantesCartaoIds);

            foreach (var movimento in movimentos)
            {
                var comprovanteCartaoSap = comprovantesCartaoDoSap.FirstOrDefault(c => c.Id == movimento.ComprovanteDeCartaoLinhaId);
                // A movement whose receipt is not found is left unchanged and is not saved.
                if (comprovanteCartaoSap == null) continue;
                // `Convert.ToInt32(true)` is 1, so a receipt with `Baixado == 1` blocks the whole
                // removal.
                if (comprovanteCartaoSap.Baixado == Convert.ToInt32(true)) throw new Exception("Cancelamento de conciliação nao permitida para comprovante de cartão já depositado!");

                // Clears the bank, summary and recognition data on the receipt and sets its action
                // back to `ReconhecerVenda`.
                comprovanteCartaoSap.MovimentoVendaId = Convert.ToInt32(0);
                comprovanteCartaoSap.Banco = string.Empty;
                comprovanteCartaoSap.Agencia = string.Empty;
                comprovanteCartaoSap.ContaCorrente = string.Empty;
                comprovanteCartaoSap.DataDeVencimento = DateTime.MinValue;
                comprovanteCartaoSap.NumeroDoDocNsu = string.Empty;
                comprovanteCartaoSap.NumeroDoResumoDeVenda = string.Empty;
                comprovanteCartaoSap.DataDoResumoDeVenda = DateTime.MinValue;
                comprovanteCartaoSap.DataDoReconhecimento = DateTime.MinValue;
                comprovanteCartaoSap.Reconhecido = Convert.ToInt32(false);
                comprovanteCartaoSap.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerVenda;
                comprovanteCartaoSap.ConciliadoManual = Convert.ToInt32(false);
                comprovanteCartaoSap.Comprovante = string.Empty;
                comprovanteCartaoSap.Parcela = 0.ToString(CultureInfo.InvariantCulture);

                // Reopens the movement and unlinks it from the receipt and the partner.
                movimento.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
                movimento.Identificado = Convert.ToInt32(false);
                movimento.ComprovanteDeCartaoLinhaId = Convert.ToInt32(0);
                movimento.ComprovanteDeCartaoCodigo = Convert.ToInt32(0);
                movimento.CodigoDoParceiro = string.Empty;
                movimento.NomeDoParceiro = string.Empty;

                comprovantesAtualizar.Add(comprovanteCartaoSap);
                movimentosAtualizar.Add(movimento);

                // The log is built from the receipt after it was cleared.
                comprovanteCartaoLog.Add(ObterComprovanteLog(comprovanteCartaoSap, "Remoção da conciliação de Venda"));
            }

            _todosComprovanteDeCartaoLog.Incluir(comprovanteCartaoLog);
            AtualizarOuIncluirComprovanteSeNecessario(comprovantesAtualizar, comprovantesCartao, TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma);
            _todosMovimentoDeCartao.Atualizar(movimentosAtualizar);
        }

        #endregion

        /// <summary>
        /// Returns every movement whose deposit is shared by more than one movement. Ids of 0 or
        /// less are ignored. If the input holds two or more movements for a deposit, those input
        /// objects are returned. Otherwise the repository is asked for all movements of that
        /// deposit. For example, with input A and B on deposit 5 and C on deposit 7, A and B are
        /// returned. For deposit 7, if the repository finds C and D, both come back as loaded
        /// objects.
        /// </summary>
        public List<MovimentoDeCartao> ValidaMovimentoComDepositoAgrupado(List<MovimentoDeCartao> movimentos)
        {
            var filtros = new List<IFiltraMovimentoDeCartao> { _filtraMovimentoDeCartaoPorDepositoId };
            var movimentosComDepositoAgrupado = new List<MovimentoDeCartao>();

            var agrupadorDeposito = movimentos
                .Where(movimento => movimento.DepositoFinanceiroId > 0)
                .GroupBy(movimento => movimento.DepositoFinanceiroId)
                .Select(grupoDeposito => new
                {
                    Deposito = grupoDeposito.Key,
                    Quantidade = grupoDeposito.Count()
                });

            foreach (var grupoDeposito in agrupadorDeposito)
            {
                if (grupoDeposito.Quantidade > 1)
                {
                    var movimentosFiltrados = movimentos
                        .Where(movimento => movimento.DepositoFinanceiroId == grupoDeposito.Deposito);

                    movimentosFiltrados.ToList().ForEach(m => { movimentosComDepositoAgrupado.Add(m); });
                }
                else
                {
                    // Overwrites the shared filter on each pass, so every deposit seen only once
                    // in the input costs one repository query.
                    _filtraMovimentoDeCartaoPorDepositoId.DepositosIds = new List<int> { grupoDeposito.Deposito };
                    var movimentosConsultados = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());
                    // One result or none means no other movement uses this deposit.
                    if (movimentosConsultados.Count <= 1) continue;

                    movimentosConsultados.ToList().ForEach(m => { movimentosComDepositoAgrupado.Add(m); });
                }
            }

            return movimentosComDepositoAgrupado;
        }

        /// <summary>
        /// Uses the same rule as the deposit check, applied to `LancamentoContabilId`. Input groups
        /// of two or more are returned directly. A single movement triggers a repository query, and
        /// its results are returned only when it finds more than one movement.
        /// </summary>
        public List<MovimentoDeCartao> ValidaMovimentoComLancamentoContabilAgrupado(List<MovimentoDeCartao> movimentos)
        {
            var filtros = new List<IFiltraMovimentoDeCartao> { _filtraMovimentoDeCartaoPorLancamentoContabilId };
            var movimentosComLancamentoContabilAgrupado = new List<MovimentoDeCartao>();

            var agrupadorLancamento = movimentos
                .Where(movimento => movimento.LancamentoContabilId > 0)
                .GroupBy(movimento => movimento.LancamentoContabilId)
                .Select(grupoLancamento => new
                {
                    LancamentoId = grupoLancamento.Key,
                    Quantidade = grupoLancamento.Count()
                });

            foreach (var grupoLancamento in agrupadorLancamento)
            {
                if (grupoLancamento.Quantidade > 1)
                {
                    var movimentosFiltrados = movimentos
                        .Where(movimento => movimento.LancamentoContabilId == grupoLancamento.LancamentoId);

                    movimentosFiltrados.ToList().ForEach(m => { movimentosComLancamentoContabilAgrupado.Add(m); });
                }
                else
                {
                    _filtraMovimentoDeCartaoPorLancamentoContabilId.LancamentoContabilIds = new List<int> { grupoLancamento.LancamentoId };
                    var movimentosConsultados = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());
                    if (movimentosConsultados.Count <= 1) continue;

                    movimentosConsultados.ToList().ForEach(m => { movimentosComLancamentoContabilAgrupado.Add(m); });
                }
            }

            return movimentosComLancamentoContabilAgrupado;
        }

        /// <summary>
        /// Partial cancellations are left out. The rest are grouped by `AgrupadorNaBaixa` and
        /// handled in ascending enum order. Groups whose key has no case below are ignored. Only
        /// identified movements are returned, after being updated in place. `filialFiltro` goes
        /// only to the receipt and NSU matchers.
        /// </summary>
        public List<MovimentoDeCartao> ValidaConciliacaoAutomaticaDePagamento(List<MovimentoDeCartao> movimentos, int filialFiltro = 0)
        {
            var listaDeMovimentosIdentificados = new List<MovimentoDeCartao>();
            var agrupadosPorTipoDaBaixa = movimentos
                .Where(c => c.TipoDeMovimentoEnum != TipoDeMovimentoCartaoEnum.CancelamentoParcial)
                .GroupBy(m => m.AgrupadorNaBaixa).OrderBy(x => x.Key);

            foreach (var grupoDeMovimentosAgrupado in agrupadosPorTipoDaBaixa)
            {
                switch (grupoDeMovimentosAgrupado.Key)
                {
                    case TipoAgrupadorNaBaixaEnum.Comprovante:
                        ObterMovimentosIdentificadosPorComprovante(grupoDeMovimentosAgrupado.ToList(), listaDeMovimentosIdentificados, filialFiltro);
                        break;

                    case TipoAgrupadorNaBaixaEnum.DocumentoNSU:
                    // Both NSU grouping types are matched the same way.
                    case TipoAgrupadorNaBaixaEnum.DocumentoNSUExtrato:
                        ObterMovimentosIdentificadosPorDocumentoNsu(grupoDeMovimentosAgrupado.ToList(), listaDeMovimentosIdentificados, filialFiltro);
                        break;

                    case TipoAgrupadorNaBaixaEnum.ResumoDeVenda:
                        ObterMovimentosIdentificadosPorResumoDeVenda(grupoDeMovimentosAgrupado.ToList(), listaDeMovimentosIdentificados);
                        break;
                }
            }

            return listaDeMovimentosIdentificados;
        }

        /// <summary>
        /// Contracts are looked up by the distinct contract codes, and all consolidators are
        /// loaded. A missing consolidator or contract is replaced by a new default instance, so its
        /// flags keep their constructor values and no exception is thrown.
        /// </summary>
        private void ObterMovimentosIdentificadosPorResumoDeVenda(List<MovimentoDeCartao> movimentos,
            List<MovimentoDeCartao> listaDeMovimentosIdentificados)
        {
            var codigosDosContratos = movimentos.GroupBy(x => x.ContratoCodigo).Select(x => x.Key).ToList();
            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPor(codigosDosContratos.ToArray(), false);
            var consolidadores = _todosConsolidadorDeCartao.ObterTodos();
            var comprovantesSapAbertosDosResumos = ObterComprovantesAbertosDosResumos(movimentos);

            // Only movements grouped by sales summary are matched here. The receipt query above
            // was built from all movements passed in.
            foreach (var grupoConsolidador in movimentos.Where(x => x.AgrupadorNaBaixa == TipoAgrupadorNaBaixaEnum.ResumoDeVenda).GroupBy(x => x.ConsolidadorCodigo))
            {

                var consolidador = consolidadores.FirstOrDefault(x => x.Codigo == grupoConsolidador.Key) ?? new ConsolidadorDeCartao();

                foreach (var grupoDoCotrato in grupoConsolidador.GroupBy(x => x.ContratoCodigo))
                {
                    var contrato = contratos.FirstOrDefault(x => x.Codigo == grupoDoCotrato.Key) ?? new ContratoDeCartaoDeCredito();

                    foreach (var movimento in grupoDoCotrato)
                    {
                        var comprovantesDoResumo = ObterComprovantesDoResumoDoMovimento(comprovantesSapAbertosDosResumos, movimento, consolidador);

                        // When several receipts match, the first in list order is used. Receipts
                        // are not removed from the list, so one receipt can be assigned to more
                        // than one movement.
                        var comprovanteSap = comprovantesDoResumo.FirstOrDefault();
                        if (comprovanteSap == null) continue;

                        movimento.CodigoDoParceiro = comprovanteSap.CodigoDoParceiro;
                        movimento.NomeDoParceiro = comprovanteSap.NomeDoParceiro;
                        movimento.ComprovanteDeCartaoCodigo = comprovanteSap.DocNumero;
                        movimento.ComprovanteDeCartaoLinhaId = comprovanteSap.Id;
                        movimento.Identificado = Convert.ToInt32(true);
                        movimento.ComprovanteDeCartaoValor = comprovanteSap.ValorDaParcela;
                        movimento.ConciliadoManual = Convert.ToInt32(false);

                        // Summary values are filled in only when the contract asks for value
                        // validation and the consolidator code is "001".
                        if (contrato.ValidarValoresConciliacaoAutomatica && consolidador.Codigo == "001")
                            PreencherValoresDoResumoDaRede(movimento, comprovantesDoResumo);

                        // Replaces any existing `Observacoes` with the result of the value check.
                        if (contrato.ValidarValoresConciliacaoAutomatica)
                            movimento.Observacoes = ValidarValoresDoMovimentoPorResumo(movimento, comprovanteSap, consolidador);

                        // The movement counts as identified even when the value check reports
                        // differences.
                        listaDeMovimentosIdentificados.Add(movimento);
                    }
                }
            }
        }

        /// <summary>
        /// Loads SAP receipts that belong to any of the movements' summary numbers (duplicates
        /// removed) and are neither cancelled nor deposited. All three filters are shared fields
        /// and are set just before the query.
        /// </summary>
        private List<ComprovanteDeCartaoSap> ObterComprovantesAbertosDosResumos(List<MovimentoDeCartao> movimentos)
        {
            var filtros = new List<IFiltroComprovanteDeCartao>
                {
                    _filtroComprovanteDeCartaoPorListaDeResumos,
                    _filtroComprovanteDeCartaoPorStatusBaixa,
                    _filtroComprovanteDeCartaoPorStatusCancelado
                };
            _filtroComprovanteDeCartaoPorListaDeResumos.NumerosDosResumos = movimentos.Select(m => m.NumeroDoResumo).Distinct().ToList();
            _filtroComprovanteDeCartaoPorStatusCancelado.Cancelado = Convert.ToInt32(false);
            _filtroComprovanteDeCartaoPorStatusBaixa.Baixado = Convert.ToInt32(false);

            return _todosComprovanteDeCartaoDoSap.ObterPor(filtros.ToArray());
        }

        /// <summary>
        /// Picks the receipts whose summary number and installment match the movement. Leading
        /// zeros are stripped from the movement's installment, so "03" is compared with a receipt
        /// `Parcela` of "3". Unless the consolidator turns date checking off, the summary date must
        /// also be exactly equal, time part included.
        /// </summary>
        private static List<ComprovanteDeCartaoSap> ObterComprovantesDoResumoDoMovimento(List<ComprovanteDeCartaoSap> comprovantesAbertosDosResumos, MovimentoDeCartao movimento, ConsolidadorDeCartao consolidador)
        {
            var parcela = movimento.NumeroDaParcela.TrimStart('0');
            var comprovantesFiltrados = comprovantesAbertosDosResumos.Where(c =>
                c.NumeroDoResumoDeVenda == movimento.NumeroDoResumo && c.Parcela == parcela);

            return consolidador.NaoValidarDataNaConciliacao
                ? comprovantesFiltrados.ToList()
                : comprovantesFiltrados.Where(c => c.DataDoResumoDeVenda == movimento.DataDoResumo).ToList();
        }
    }
}
