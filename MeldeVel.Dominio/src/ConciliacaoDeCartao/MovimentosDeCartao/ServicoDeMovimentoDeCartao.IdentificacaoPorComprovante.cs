/*
 * Matches card movements whose settlement grouping is Comprovante to receipts read from the SAP
 * receipt repository, and marks the matched ones as identified. Movements are grouped by
 * consolidator and then by contract. For each group, PreencherListaDeFiltros gathers receipt
 * numbers, installments, dates and branches into the shared collection filter. The receipts are
 * then queried in pages of TamanhoPaginacao receipt numbers. The three filter objects are instance
 * fields reused by every group, so each group overwrites or clears their values before querying.
 * Matched movements receive the receipt's partner, document and value data and are appended to the
 * caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;


using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// A filialFiltro of 0 means no explicit branch. Identified movements are both changed in
        /// place and added to listaDeMovimentosIdentificados.
        /// </summary>
        private void ObterMovimentosIdentificadosPorComprovante(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> listaDeMovimentosIdentificados, int filialFiltro)
        {
            var listaDeTipoAgrupadorNaBaixaEnum = new List<TipoAgrupadorNaBaixaEnum>() { TipoAgrupadorNaBaixaEnum.Contrato, TipoAgrupadorNaBaixaEnum.Consolidador };
            // The GroupBy keys give the distinct contract codes, so every contract is loaded in a
            // single call.
            List<int> listaDeIdsContratos = movimentos.GroupBy(x => x.ContratoCodigo).Select(x => x.Key).ToList();
            List<ContratoDeCartaoDeCredito> contratoDeCartoes = _servicoDeContratoDeCartaoDeCredito.ObterPor(listaDeIdsContratos.ToArray(), false);
            List<ConsolidadorDeCartao> todosConsolidadoresDeCartao = _todosConsolidadorDeCartao.ObterTodos();

            List<FilialDoContrato> filialDoContratos = new();

            // Branch links are loaded only when no branch is given and at least one contract is
            // consolidated; otherwise filialDoContratos stays empty.
            if (contratoDeCartoes.Any(x => x.ConciliacaoConsolidada) && filialFiltro == 0)
            {
                List<int> listaDeIdsDeContratos = contratoDeCartoes.Select(x => x.Codigo).Distinct().ToList();
                filialDoContratos = _todasAsFilialDoContrato.ObterTodosPorContrato(listaDeIdsDeContratos);
            }

            // Movements with any other AgrupadorNaBaixa are skipped here and left unchanged.
            var movimentosAgrupadosPorConsolidador = movimentos.Where(x => x.AgrupadorNaBaixa == TipoAgrupadorNaBaixaEnum.Comprovante).GroupBy(x => x.ConsolidadorCodigo);
            foreach (var grupoConsolidador in movimentosAgrupadosPorConsolidador)
            {

                // An unknown consolidator code falls back to a new instance, so its flags, such as
                // NaoValidarDataNaConciliacao, keep their default values.
                var consolidadorDoGrupo = todosConsolidadoresDeCartao.FirstOrDefault(x => x.Codigo == grupoConsolidador.Key) ?? new();

                var movimentosAgrupadosPorContrato = grupoConsolidador.GroupBy(x => x.ContratoCodigo);

                foreach (var grupoContrato in movimentosAgrupadosPorContrato)
                {
                    // An unknown contract code likewise falls back to a new instance with default
                    // settings.
                    var contratoDoGrupo = contratoDeCartoes.FirstOrDefault(x => x.Codigo == grupoContrato.Key) ?? new();

                    // Sets collapse values repeated across the group's movements, so each receipt
                    // number is sent to the query only once.
                    HashSet<string> listaNrIdentificador = new HashSet<string>();
                    HashSet<string> listaNrParcelas = new HashSet<string>();
                    HashSet<DateTime> listaDeDatas = new HashSet<DateTime>();
                    List<int> listaDeFiliais = new();
                    var hashSetDeFiliais = new HashSet<int>();

                    // An explicit branch restricts the query to that branch. Without one, branches
                    // come from the contract links and from the movements themselves.
                    if (filialFiltro > 0)
                        listaDeFiliais.Add(filialFiltro);

                    // For a consolidated contract with no branch filter, every branch linked to
                    // that contract is added.
                    if (contratoDoGrupo.ConciliacaoConsolidada && filialFiltro == 0)
                    {
                        var comprovanteFiliais = filialDoContratos.Where(x => x.ContratoCodigo == contratoDoGrupo.Codigo).ToList(); //caso seja contrato pai
                        var idsDeFiliais = comprovanteFiliais.Select(x => x.FilialId).ToList(); //caso seja contrato pai
                        listaDeFiliais.AddRange(idsDeFiliais);
                    }

                    // Only this consolidator's entries of the contract, so each entry is matched once.
                    List<MovimentoDeCartao> movimentosDoContrato = grupoContrato.ToList();
                    PreencherListaDeFiltros(filialFiltro, movimentosDoContrato, contratoDoGrupo, listaNrIdentificador, listaNrParcelas, consolidadorDoGrupo, listaDeDatas, hashSetDeFiliais, ref listaDeFiliais);

                    var listaDeFiltros = new List<IFiltroComprovanteDeCartao>()
                    {
                        (IFiltroComprovanteDeCartao)_filtroComprovanteDeCartaoPorColecao,
                        (IFiltroComprovanteDeCartao)_filtroComprovanteDeCartaoPorStatusBaixa,
                        (IFiltroComprovanteDeCartao)_filtroComprovanteDeCartaoPorStatusCancelado
                    };
                    // These filter objects are fields shared across iterations, so each group must
                    // set all of its values before the query runs.
                    _filtroComprovanteDeCartaoPorColecao.Parcelas = listaNrParcelas.ToList();
                    _filtroComprovanteDeCartaoPorColecao.DatasDeDocumento = listaDeDatas.ToList();
                    _filtroComprovanteDeCartaoPorColecao.Filiais = listaDeFiliais;

                    // Convert.ToInt32(false) is 0, so only receipts that are neither cancelled nor
                    // settled are requested.
                    _filtroComprovanteDeCartaoPorStatusCancelado.Cancelado = Convert.ToInt32(false);
                    _filtroComprovanteDeCartaoPorStatusBaixa.Baixado = Convert.ToInt32(false);
                    _filtroComprovanteDeCartaoPorColecao.UsarDataDaTransacao = contratoDoGrupo.UsarDataTransacaoCartao;
                    _filtroComprovanteDeCartaoPorColecao.OrigemNumeroDoComprovante = contratoDoGrupo.OrigemNumeroDoComprovanteEnum;
                    // Clearing the NSU list keeps NSU values left by an earlier group from
                    // narrowing this query.
                    _filtroComprovanteDeCartaoPorColecao.DocumentosNsu.Clear();

                    var indiceListaDeIdentificadores = 0;
                    var tamanhoPagina = TamanhoPaginacao;
                    var documentosServidor = new List<ComprovanteDeCartaoSap>();
                    // For example, 250 receipt numbers with a page size of 100 give three queries
                    // of 100, 100 and 50. The index grows by the count actually taken, which ends
                    // the loop. An empty set runs no query at all.
                    while (indiceListaDeIdentificadores < listaNrIdentificador.Count)
                    {
                        _filtroComprovanteDeCartaoPorColecao.Comprovantes =
                            listaNrIdentificador
                            .Skip(indiceListaDeIdentificadores)
                            .Take(tamanhoPagina)
                            .ToList();
                        var documentoServidor = _todosComprovanteDeCartaoDoSap.ObterPor(listaDeFiltros.ToArray());
                        documentosServidor.AddRange(documentoServidor);
                        indiceListaDeIdentificadores += _filtroComprovanteDeCartaoPorColecao.Comprovantes.Count;
                    }
                    // When no receipts are found, the group's movements remain unidentified.
                    if (!documentosServidor.Any())
                        continue;
                    foreach (var movimento in movimentosDoContrato)
                    {
                        var documentosServidorDoMovimento = ObterComprovantesDoMovimento(documentosServidor, movimento, contratoDoGrupo, consolidadorDoGrupo, false);
                        if (!documentosServidorDoMovimento.Any())
                            continue;

                        // One receipt is chosen from the movement's candidates, and that receipt
                        // supplies every value written below.
                        ComprovanteDeCartaoSap comprovanteDeCartaoSap = ObterComprovanteDoMovimento(movimento, documentosServidorDoMovimento);
                        movimento.Observacoes = PreencherObservacoesSeNecessario(contratoDoGrupo, movimento, comprovanteDeCartaoSap, consolidadorDoGrupo);
                        movimento.CodigoDoParceiro = comprovanteDeCartaoSap.CodigoDoParceiro;
                        movimento.NomeDoParceiro = comprovanteDeCartaoSap.NomeDoParceiro;
                        movimento.ComprovanteDeCartaoCodigo = comprovanteDeCartaoSap.DocNumero;
                        movimento.ComprovanteDeCartaoLinhaId = comprovanteDeCartaoSap.Id;
                        // Flags are stored as integers: Identificado becomes 1, and
                        // ConciliadoManual 0 marks the match as automatic.
                        movimento.Identificado = Convert.ToInt32(true);
                        movimento.ComprovanteDeCartaoValor = comprovanteDeCartaoSap.ValorDaParcela;
                        movimento.ConciliadoManual = Convert.ToInt32(false);

                        listaDeMovimentosIdentificados.Add(movimento);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the caller's sets from the group's movements. listaDeFiliais is passed by ref
        /// because it is reassigned at the end.
        /// </summary>
        private void PreencherListaDeFiltros(int filialFiltro, List<MovimentoDeCartao> movimentosDoContrato, ContratoDeCartaoDeCredito contratoDeCartao, HashSet<string> listaNrIdentificador, HashSet<string> listaNrParcelas, ConsolidadorDeCartao consolidador, HashSet<DateTime> listaDeDatas, HashSet<int> hashSetDeFiliais, ref List<int> listaDeFiliais)
        {
            movimentosDoContrato.ForEach(c =>
            {
                string comprovante = ObterComprovante(c, contratoDeCartao);
                listaNrIdentificador.Add(comprovante);
                // Leading zeros are stripped so that "003" and "3" collapse to "3". An all-zero
                // value such as "000" becomes an empty string.
                listaNrParcelas.Add(c.NumeroDaParcela.TrimStart('0'));

                // When the consolidator has NaoValidarDataNaConciliacao set, no dates are
                // collected and the date list stays empty.
                if (!consolidador.NaoValidarDataNaConciliacao)
                    listaDeDatas.Add(c.DataDaTransacao.FirstHour());

                // Movement branches are collected only when no explicit branch was given.
                if (filialFiltro == 0)
                    hashSetDeFiliais.Add(c.FilialId);
            });

            listaDeFiliais.AddRange(hashSetDeFiliais);
            // Distinct removes overlap between contract-linked branches and movement branches. The
            // new list replaces the caller's reference through ref.
            listaDeFiliais = listaDeFiliais.Distinct().ToList();
        }
    }
}
