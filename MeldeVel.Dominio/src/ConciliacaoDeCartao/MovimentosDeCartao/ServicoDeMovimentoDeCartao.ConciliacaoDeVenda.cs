/*
 * Matches card sale movements to open SAP card receipts, then records each match.
 * ValidaConciliacaoAutomaticaDeVenda groups movements by consolidator and contract, loads each
 * group's criteria into shared filter fields, queries receipts, and gives each movement the
 * receipt closest in value, never handing one receipt to two movements in the same call.
 * ProcessarConciliacaoDeVenda then runs inside one transaction and sends movements by type to
 * adjustment, cancellation or sale processing. The sale path copies movement data onto the matched
 * receipts, writes logs, and saves both. The filter objects are instance fields that are
 * overwritten before each query, so they must be filled before each ObterPor call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Returns only the movements that got a receipt, changed in place: partner, receipt code,
        /// receipt line id, receipt value, Identificado = 1 and ConciliadoManual = 0. A
        /// filialFiltro above 0 limits the branch criterion to that one branch. A filialFiltro of 0
        /// builds the branch criterion from the movements, plus all contract branches for
        /// consolidated contracts.
        /// </summary>
        public List<MovimentoDeCartao> ValidaConciliacaoAutomaticaDeVenda(List<MovimentoDeCartao> movimentos, int filialFiltro = 0)
        {
            // Every query gets all four filters. The collection filter is refilled for each
            // contract group, and the three status filters are set to 0 before each query.
            var filtrosCartao = new List<IFiltroComprovanteDeCartao>
            {
                _filtroComprovanteDeCartaoPorColecao,
                _filtroComprovanteDeCartaoPorStatusBaixa,
                _filtroComprovanteDeCartaoPorStatusCancelado,
                _filtroComprovanteDeCartaoPorStatusReconhecimento,
            };

            var retorno = new List<MovimentoDeCartao>();
            // Shared across every consolidator and contract group of this call. A receipt id added
            // here is excluded from all later candidate lists.
            var idsDosComprovantesJaIdentificados = new HashSet<int>();
            var contratosPodeIdentificarCartao = movimentos
                .GroupBy(x => x.ContratoCodigo)
                .Select(x => x.Key).ToList();

            // Contracts are loaded once for all distinct contract codes in the input, not once per
            // group.
            var contratosCartao = _servicoDeContratoDeCartaoDeCredito.ObterPor(contratosPodeIdentificarCartao.ToArray(), false);
            var consolidadores = _todosConsolidadorDeCartao.ObterTodos();

            foreach (var grupoConsolidador in movimentos.GroupBy(x => x.ConsolidadorCodigo))
            {
                // An unknown consolidator code falls back to a new default object, so
                // NaoValidarDataNaConciliacao reads false and dates are collected.
                var consolidador = consolidadores.FirstOrDefault(x => x.Codigo == grupoConsolidador.Key) ?? new ConsolidadorDeCartao();
                foreach (var grupoContrato in grupoConsolidador.GroupBy(x => x.ContratoCodigo))
                {
                    // An unknown contract falls back to a default object, so
                    // ConciliacaoConsolidada reads false and no contract branches are added.
                    var contratoDeCartao = contratosCartao.FirstOrDefault(x => x.Codigo == grupoContrato.Key) ?? new ContratoDeCartaoDeCredito();
                    var listaNrComprovantes = new List<string>();
                    var listaNrParcelas = new List<string>();
                    var listaDeDatas = new List<DateTime>();
                    var listaDeFiliais = new List<int>();
                    if (filialFiltro > 0)
                        listaDeFiliais.Add(filialFiltro);

                    // Contract branches are added only when no branch filter was given. The
                    // movements' own branches are still added in the loop below.
                    if (contratoDeCartao.ConciliacaoConsolidada && filialFiltro == 0)
                    {
                        var filiaisDoContrato = _todasAsFilialDoContrato.ObterPor(grupoContrato.Key);
                        filiaisDoContrato.ForEach(f => listaDeFiliais.Add(f.FilialId));
                    }

                    var movimentosDoGrupoDoContrato = grupoContrato.ToList();
                    movimentosDoGrupoDoContrato.ForEach(c =>
                    {
                        // Uses the same number rules as ProcessarVendas, so the query criteria
                        // match the way receipt numbers are compared.
                        var comprovante = ObterComprovante(c, contratoDeCartao);

                        if (!listaNrComprovantes.Contains(comprovante))
                            listaNrComprovantes.Add(comprovante);

                        // Installments lose their leading zeros, so "002" becomes "2" and "000"
                        // becomes an empty string. The list holds each value once.
                        if (!listaNrParcelas.Contains(c.NumeroDaParcela.TrimStart('0')))
                            listaNrParcelas.Add(c.NumeroDaParcela.TrimStart('0'));


                        // When the consolidator skips date validation, the date list stays empty.
                        if (!consolidador.NaoValidarDataNaConciliacao)
                        {
                            if (!listaDeDatas.Contains(c.DataDaTransacao))
                                listaDeDatas.Add(c.DataDaTransacao);
                        }

                        // With a branch filter set, the list keeps only that single branch.
                        if (!listaDeFiliais.Contains(c.FilialId) && filialFiltro == 0)
                            listaDeFiliais.Add(c.FilialId);
                    });
                    // These are shared field instances, so each assignment replaces the previous
                    // group's values. They must be set before the ObterPor call below.
                    _filtroComprovanteDeCartaoPorColecao.Parcelas = listaNrParcelas;
                    _filtroComprovanteDeCartaoPorColecao.Comprovantes = listaNrComprovantes;
                    _filtroComprovanteDeCartaoPorColecao.DatasDeDocumento = listaDeDatas;
                    _filtroComprovanteDeCartaoPorColecao.Filiais = listaDeFiliais;
                    // Convert.ToInt32(false) is 0, so the status filters ask for receipts that are
                    // not cancelled, not recognized and not settled.
                    _filtroComprovanteDeCartaoPorStatusCancelado.Cancelado = Convert.ToInt32(false);
                    _filtroComprovanteDeCartaoPorStatusReconhecimento.Reconhecido = Convert.ToInt32(false);
                    _filtroComprovanteDeCartaoPorStatusBaixa.Baixado = Convert.ToInt32(false);

                    _filtroComprovanteDeCartaoPorColecao.UsarDataDaTransacao =
                        contratoDeCartao.UsarDataTransacaoCartao;
                    _filtroComprovanteDeCartaoPorColecao.OrigemNumeroDoComprovante =
                        contratoDeCartao.OrigemNumeroDoComprovanteEnum;

                    // One query per contract group. When it returns nothing, the whole group is
                    // skipped and none of its movements is returned.
                    var comprovantes = _todosComprovanteDeCartaoDoSap.ObterPor(filtrosCartao.ToArray());
                    if (!comprovantes.Any())
                        continue;

                    foreach (var movimento in movimentosDoGrupoDoContrato)
                    {
                        // Receipts taken by earlier movements, in this group or in earlier groups,
                        // are removed. Movements earlier in the list therefore get first pick.
                        var comprovantesDoMovimento = ObterComprovantesDoMovimento(comprovantes, movimento, contratoDeCartao, consolidador)
                                                              .Where(c => !idsDosComprovantesJaIdentificados.Contains(c.Id))
                                                              .ToList();
                        if (!comprovantesDoMovimento.Any())
                            continue;

                        // The candidate list is known to be non-empty here, so a real receipt is
                        // chosen.
                        var comprovanteDeCartao = ObterComprovanteDoMovimento(movimento, comprovantesDoMovimento);
                        idsDosComprovantesJaIdentificados.Add(comprovanteDeCartao.Id);

                        movimento.CodigoDoParceiro = comprovanteDeCartao.CodigoDoParceiro;
                        movimento.NomeDoParceiro = comprovanteDeCartao.NomeDoParceiro;
                        movimento.ComprovanteDeCartaoCodigo = comprovanteDeCartao.DocNumero;
                        movimento.ComprovanteDeCartaoLinhaId = comprovanteDeCartao.Id;
                        // Identificado becomes 1, and the movement is marked automatic by setting
                        // ConciliadoManual to 0 below.
                        movimento.Identificado = Convert.ToInt32(true);
                        movimento.ComprovanteDeCartaoValor = comprovanteDeCartao.ValorDaParcela;
                        movimento.ConciliadoManual = Convert.ToInt32(false);

                        retorno.Add(movimento);
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// Chooses the receipt whose ValorDaParcela is closest to the movement's gross value,
        /// ValorDaParcela plus TaxaDeAdministracao. For example, a movement of 95 with a fee of 5
        /// gives 100. Receipts of 98, 103 and 102 differ by 2, 3 and 2, so 98 wins: a tie keeps the
        /// earlier receipt because of the &gt;= test.
        /// </summary>
        private static ComprovanteDeCartaoSap ObterComprovanteDoMovimento(MovimentoDeCartao movimento,
            List<ComprovanteDeCartaoSap> comprovantesDoMovimento)
        {
            // Starts from an empty receipt whose Id of 0 marks that nothing has been chosen yet.
            // The first candidate is always taken.
            var comprovanteParaRetorno = new ComprovanteDeCartaoSap();
            var valorDaParcelaDoMovimento = movimento.ValorDaParcela + movimento.TaxaDeAdministracao;
            var diferencaDeValor = 0m;
            comprovantesDoMovimento.ForEach(comprovante =>
            {
                if (comprovanteParaRetorno.Id == 0)
                {
                    comprovanteParaRetorno = comprovante;
                    diferencaDeValor = Math.Abs(comprovante.ValorDaParcela - valorDaParcelaDoMovimento);
                    return;
                }

                var diferencaDoComprovanteEmQuestrao =
                    Math.Abs(comprovante.ValorDaParcela - valorDaParcelaDoMovimento);
                if (diferencaDoComprovanteEmQuestrao >= diferencaDeValor)
                    return;

                diferencaDeValor = diferencaDoComprovanteEmQuestrao;
                comprovanteParaRetorno = comprovante;
            });

            return comprovanteParaRetorno;
        }

        /// <summary>
        /// Picks which movement number identifies the receipt. The authorization number is used
        /// when the contract says so, otherwise the receipt number. TabelaDePreco grouping forces
        /// the receipt number, and a TID identifier overrides both choices.
        /// </summary>
        private string ObterComprovante(MovimentoDeCartao item, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            var comprovante =
                contratoDeCartao?.IdentificarComprovantePorEnum == TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao
                    ? item?.NumeroDaAutorizacao
                    : item?.NumeroDoComprovante;

            if (item?.AgrupadorNaBaixa == TipoAgrupadorNaBaixaEnum.TabelaDePreco)
                comprovante = item.NumeroDoComprovante;

            if (contratoDeCartao?.IdentificarComprovantePorEnum ==
                TipoDeIdentificadorDeComprovanteEnum.NumeroDoTid)
            {
                comprovante = item?.NumeroTid;
            }

            // A null number becomes an empty string, and surrounding whitespace is removed.
            comprovante = comprovante?.TrimStart().TrimEnd() ?? "";

            // Leading zeros are removed unless the contract turns that off, and also when the
            // contract is null. For example, " 000123 " becomes "000123" and then "123".
            return contratoDeCartao != null && !contratoDeCartao.RemoverZeroEsquerdaComprovante ? comprovante : comprovante?.TrimStart('0');
        }

        /// <summary>
        /// Every type group is processed within one transaction control. Complete is reached only
        /// when all groups finish without throwing.
        /// </summary>
        public void ProcessarConciliacaoDeVenda(List<MovimentoDeCartao> movimentos,
            Action<string> progresso = null)
        {
            using (IControleDeTransacao controle = _controleDeTransacao.Crie())
            {
                // Each enum value forms its own group, so AjusteCredito and AjusteDebito trigger
                // separate ProcessarAjustesVenda calls. Types not listed in the switch are
                // ignored.
                foreach (var grupoDeTipoDeMovimento in movimentos.GroupBy(x => x.TipoDeMovimentoEnum))
                {
                    switch (grupoDeTipoDeMovimento.Key)
                    {
                        case TipoDeMovimentoCartaoEnum.AjusteCredito:
                        case TipoDeMovimentoCartaoEnum.AjusteDebito:
                        case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                            // Filtering the full list by the group key gives the same movements as
                            // the group itself.
                            var ajustesCartao = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
                            ProcessarAjustesVenda(ajustesCartao, progresso);
                            break;

                        case TipoDeMovimentoCartaoEnum.Cancelamento:
                        case TipoDeMovimentoCartaoEnum.ChargeBack:
                            var canceladosCartao = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
                            ProcessarCancelamentoVenda(canceladosCartao, progresso);
                            break;

                        case TipoDeMovimentoCartaoEnum.VendaCredito:
                        case TipoDeMovimentoCartaoEnum.VendaDebito:
                            var vendasCartao = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
                            ProcessarVendas(vendasCartao, progresso);
                            break;
                    }
                }
                controle.Complete();
            }
        }

        /// <summary>
        /// For each contract, loads the SAP receipts whose ids match the movements'
        /// ComprovanteDeCartaoLinhaId values, as set during validation. It also loads the receipt
        /// records with those ids for the save step.
        /// </summary>
        private void ProcessarVendas(List<MovimentoDeCartao> movimentos,
            Action<string> progresso = null)
        {
            foreach (var contratoGrupo in movimentos.GroupBy(m => m.ContratoCodigo))
            {
                var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPor
                    (contratoGrupo.Key);

                var comprovantesSap = new List<ComprovanteDeCartaoSap>();
                var movimentosDaLista = new List<MovimentoDeCartao>();
                var comprovantesLog = new List<ComprovanteDeCartaoLog>();
                var filtros = new List<IFiltroComprovanteDeCartao>
                {
                    _filtroComprovanteDeCartaoPorId
                };

                var comprovantesId = new List<int>();

                var movimentosDoContrato = movimentos.Where(m => m.ContratoCodigo == contratoGrupo.Key).ToList();
                movimentosDoContrato.ForEach(m => comprovantesId.Add(m.ComprovanteDeCartaoLinhaId));

                _filtroComprovanteDeCartaoPorId.ListIds = comprovantesId;

                var comprovantesSapElegiveis = _todosComprovanteDeCartaoDoSap.ObterPor(filtros.ToArray());
                var listaDeIdsDeComprovanteDeCartao = comprovantesSapElegiveis.Select(x => x.Id).ToList();

                var listaDeComprovantesDeCartao = _todosComprovanteDeCartao.ObterPor(listaDeIdsDeComprovanteDeCartao);

                foreach (var movimento in movimentosDoContrato)
                {
                    // Every movement of the contract is set to Processado. Only those that end up
                    // in movimentosDaLista are saved below.
                    movimento.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;
                    var comprovanteDeCartaoSap =
                        comprovantesSapElegiveis.FirstOrDefault(c =>
                            c.Id == movimento.ComprovanteDeCartaoLinhaId);

                    // A receipt already used by an earlier movement is skipped, so the first
                    // movement that points to it wins.
                    if (comprovanteDeCartaoSap == null || comprovantesSap.Contains(comprovanteDeCartaoSap))
                        continue;

                    comprovanteDeCartaoSap.MovimentoVendaId = movimento.Id;
                    comprovanteDeCartaoSap.Banco = movimento.Banco;
                    comprovanteDeCartaoSap.Agencia = movimento.Agencia;
                    comprovanteDeCartaoSap.ContaCorrente = movimento.ContaCorrente;
                    comprovanteDeCartaoSap.DataDeVencimento =
                        Convert.ToDateTime(movimento.DataDeVencimento);
                    // The movement's receipt number, passed through MaxLength(20), becomes the NSU
                    // document number.
                    comprovanteDeCartaoSap.NumeroDoDocNsu =
                        movimento.NumeroDoComprovante.MaxLength(20);
                    comprovanteDeCartaoSap.NumeroDoResumoDeVenda = movimento.NumeroDoResumo.ToString();
                    comprovanteDeCartaoSap.DataDoResumoDeVenda = movimento.DataDoResumo;
                    // The recognition date is the date the processing runs, not a date taken from
                    // the movement.
                    comprovanteDeCartaoSap.DataDoReconhecimento = DateTime.Today;
                    comprovanteDeCartaoSap.DataTransacaoCartao = movimento.DataDaTransacao;
                    comprovanteDeCartaoSap.Reconhecido = Convert.ToInt32(true);
                    comprovanteDeCartaoSap.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerVenda;
                    comprovanteDeCartaoSap.ConciliadoManual = movimento.ConciliadoManual;

                    // For manual matches, the receipt takes the movement's own number and
                    // installment. They are formatted the same way as during automatic matching.
                    if (movimento.ConciliadoManual == Convert.ToInt32(true))
                    {
                        comprovanteDeCartaoSap.Comprovante =
                            ObterComprovante(movimento,
                                contratoCartao).MaxLength(20);

                        comprovanteDeCartaoSap.Parcela =
                            movimento.NumeroDaParcela.TrimStart('0');
                    }

                    comprovantesSap.Add(comprovanteDeCartaoSap);
                    movimentosDaLista.Add(movimento);
                    comprovantesLog.Add(ObterComprovanteLog(comprovanteDeCartaoSap,
                        "Conciliação da Venda realizada"));
                }

                progresso?.Invoke($"Processando a conciliação de vendas do contrato [{contratoCartao.NumeroDoContrato}]");
               
                // Saving order per contract is logs first, then receipts, then the movements that
                // got a receipt.
                _todosComprovanteDeCartaoLog.Incluir(comprovantesLog);

                // Receives both the updated SAP receipts and the stored receipt records loaded
                // earlier.
                AtualizarOuIncluirComprovanteSeNecessario(comprovantesSap, listaDeComprovantesDeCartao,
                    TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma);

                _todosMovimentoDeCartao.Atualizar(movimentosDaLista);
            }
        }

        /// <summary>
        /// Builds one log line for a receipt. The user is "SERVIÇO" when called by the service,
        /// otherwise the connected user name. The origin is always Automatica, including for
        /// movements conciliated manually.
        /// </summary>
        private ComprovanteDeCartaoLog ObterComprovanteLog(ComprovanteDeCartaoSap comprovanteDeCartao,
            string mensagemLog)
        {
            var comprovanteLog = new ComprovanteDeCartaoLog()
            {
                ComprovanteId = comprovanteDeCartao.Id,
                MensagemLog = mensagemLog,
                Usuario = ChamadoPeloServico ? "SERVIÇO" : _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                Origem = Convert.ToInt32(TipoDeConciliacao.Automatica),
            };

            return comprovanteLog;
        }

        /// <summary>
        /// Groups adjustments by the consolidator and contract pair. The contract is loaded with
        /// its lines for the accounting entries.
        /// </summary>
        private void ProcessarAjustesVenda(List<MovimentoDeCartao> movimentos,
            Action<string> progresso = null)
        {
            var agrupadores = movimentos.GroupBy(c => new { c.ConsolidadorCodigo, c.ContratoCodigo });

            foreach (var grupoConsolidadorContrato in agrupadores)
            {
                var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(grupoConsolidadorContrato.Key.ContratoCodigo);
                var consolidador = _todosConsolidadorDeCartao.ObterPor(grupoConsolidadorContrato.Key.ConsolidadorCodigo);

                var movimentosDoGrupo = grupoConsolidadorContrato.ToList();
                // When the consolidator uses adjustment-reason accounts, only movements whose
                // MotivoAjuste matches one of its reason codes become PendenteDeConciliacao. The
                // others keep their current status.
                if (consolidador.UsarContaContabilMotivoAjuste)
                {
                    var motivosDoConsolidador = _todosMotivosDeAjuste.ObterPorConsolidador(consolidador.Codigo);
                    movimentosDoGrupo.ForEach(m =>
                    {
                        var motivoDeAjuste = motivosDoConsolidador.FirstOrDefault(
                            mg => mg.Codigo.Equals(m.MotivoAjuste));
                        if (motivoDeAjuste != null)
                            m.StatusEnum = StatusDoMovimentoDeCartaoEnum.PendenteDeConciliacao;
                    });
                }
                else
                {
                    // Without reason accounts, every movement in the group is marked Processado.
                    movimentosDoGrupo.ForEach(m => m.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado);
                }

                progresso?.Invoke($"Processando os ajustes de vendas do contrato [{contratoCartao.NumeroDoContrato}]");
                // Accounting entries are created here. The whole group is then saved again below,
                // including movements that got no entry id.
                ProcessarAjusteVendaDoContrato(movimentosDoGrupo, contratoCartao);

                _todosMovimentoDeCartao.Atualizar(movimentosDoGrupo);
            }
        }

        /// <summary>
        /// Creates an accounting entry per adjustment type and stores its id on the movement. Types
        /// other than the three adjustments are left unchanged.
        /// </summary>
        public void ProcessarAjusteVendaDoContrato(List<MovimentoDeCartao> movimentos, ContratoDeCartaoDeCredito contratoCartao)
        {
            var movimentosParaAtualizarOLancamentoContabil = new List<MovimentoDeCartao>();
            foreach (var movimento in movimentos)
            {
                switch (movimento.TipoDeMovimentoEnum)
                {
                    case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                        movimento.LancamentoContabilId = IncluirLancamentoContabilAjusteAluguel(movimento, contratoCartao);
                        movimentosParaAtualizarOLancamentoContabil.Add(movimento);
                        break;
                    case TipoDeMovimentoCartaoEnum.AjusteCredito:
                        movimento.LancamentoContabilId = IncluirLancamentoContabilAjusteVendaCredito(movimento, contratoCartao);
                        movimentosParaAtualizarOLancamentoContabil.Add(movimento);
                        break;
                    case TipoDeMovimentoCartaoEnum.AjusteDebito:
                        movimento.LancamentoContabilId = ProcessarAjusteVendaDebitoContrato(movimento, contratoCartao);
                        movimentosParaAtualizarOLancamentoContabil.Add(movimento);
                        break;
                }
            }

            // Only movements that received a positive entry id are saved here. An id of 0 or less
            // means nothing is written by this method.
            var movimentosProcessados = movimentosParaAtualizarOLancamentoContabil.Where(x => x.LancamentoContabilId > 0).ToList();
            _todosMovimentoDeCartao.Atualizar(movimentosProcessados);
        }
    }
}
