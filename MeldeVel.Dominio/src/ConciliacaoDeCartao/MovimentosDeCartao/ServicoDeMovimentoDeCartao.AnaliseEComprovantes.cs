/*
 * Builds a commission and fee analysis for card movements, runs the automatic-reconciliation
 * query, saves service-processing marks in paged transactions, and turns receipt records into
 * reconciliation receipts. The analysis loads movements through the shared filter list and groups
 * them by product and contract. It then fetches the products and instalment rates for all those
 * contracts in two calls, has each movement calculate against its own group's subset, and copies
 * the results into rows. Receipt conversion picks one record per Id, pairs it with the existing
 * receipts that point to it, and fills each pair field by field.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    using global::MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
    using global::MeldeVel.Dominio.ConciliacaoDeCartao.Enums;

    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        public List<AnaliseComissaoTarifa> ObterAnaliseComissaoTarifa(FiltroMovimentoDeCartao filtro)
        {
            // An empty movement-type list is replaced by credit sale, cancellation and credit
            // settlement. The caller's filter object is changed, so the caller sees the new list
            // after the call.
            if (!filtro.TipoDeMovimentos.Any())
                filtro.TipoDeMovimentos = new List<int>(){(int)TipoDeMovimentoCartaoEnum.VendaCredito, (int)TipoDeMovimentoCartaoEnum.Cancelamento,(int)TipoDeMovimentoCartaoEnum.LiquidacaoCredito};

            var filtros = ObterListaDeFiltros(filtro);

            var movimentodeCartaos = ObterPor(filtros.ToArray());

            // The key is an anonymous type, so two movements share a group only when both product
            // and contract code are equal. One contract can therefore head several groups.
            var grupMovimentoContrato = movimentodeCartaos.GroupBy(x => new {x.Produto, x.ContratoCodigo});
            
            // The contract codes come one per group, so a contract with three products appears
            // three times in the list. Products and rates are fetched once for the whole set here
            // instead of once per group inside the loop.
            var produtosDosContratos = _todosOsProdutosDoContrato.ObterTodosPorContrato(grupMovimentoContrato.Select(c => c.Key.ContratoCodigo).ToList());

            var taxasDosContratos = _todasAsTaxaParcelamento.ObterTodosPorContratos(grupMovimentoContrato.Select(c => c.Key.ContratoCodigo).ToList());

            var analiseComissaoTarifa = new List<AnaliseComissaoTarifa>();

            var mesagemLog = string.Empty;

            foreach (var grupoMovimentoContrato in grupMovimentoContrato)
            {
                // The group's contract and product codes pick the contract's product; its rates are
                // those registered for that product.
                var gropProdutosContrato = produtosDosContratos.Where(p => p.CodigoDoContrato == grupoMovimentoContrato.Key.ContratoCodigo && p.Codigo?.Trim() == grupoMovimentoContrato.Key.Produto?.Trim());

                // Rates are narrowed to the group's contract and to the Ids of the products
                // matched just above. When no product matched, this set is empty as well.
                var gropTaxasProdutosContrato = taxasDosContratos.Where(p => p.ContratoId == grupoMovimentoContrato.Key.ContratoCodigo && gropProdutosContrato.Any(c => c.Id == p.ProdutoId));

                // The calculation runs over every movement of the group before the rows are built
                // in the next statement. Whatever it sets on a movement is therefore already in
                // place when the row copies it.
                grupoMovimentoContrato.ToList()
                    .ForEach(movimento => movimento.CalcularComissaoEtarifa(
                        gropProdutosContrato.ToList(),
                        gropTaxasProdutosContrato.ToList()));

                // Each calculated movement is a row of the analysis: the fields it names otherwise
                // are set here, the rest copied by name.
                analiseComissaoTarifa.AddRange(grupoMovimentoContrato.Select(movimento => new AnaliseComissaoTarifa
                {
                    CodigoMovimento = movimento.Id,
                    FilialCodigo = movimento.FilialId,
                    DataDaVenda = movimento.DataDaTransacao,
                    QuantidadeDeParcela = movimento.NumeroDeParcelas,
                    TaxaAdquirente = movimento.TaxaDeAdministracao
                }.CopyPropertiesFrom(movimento)));
            }    

            return analiseComissaoTarifa;
        }
        /// <summary>
        /// Hands the Id list straight to the movement repository.
        /// </summary>
        public List<MovimentoDeCartao> ObterPor(List<int> movimentoIds)
        {
            return _todosMovimentoDeCartao.ObterPor(movimentoIds);
        }
        /// <summary>
        /// Uses the same filter list as the analysis but adds no default movement types and does no
        /// calculation.
        /// </summary>
        public List<MovimentoDeCartao> ObterMovimentoParaConciliacaoAutomatica(FiltroMovimentoDeCartao filtro)
        {
            var filtros = ObterListaDeFiltros(filtro);
            return ObterPor(filtros.ToArray());
        }
        public void AtualizarMovimentoProcessadoPeloServico(List<MovimentoDeCartao> movimentosDeCartao)
        {
            var index = 0;
            var tamanhoPacote = TamanhoPaginacao;
            // Read once, so every movement marked in this call gets the same timestamp.
            DateTime dataProcessamento = DateTime.Now;
            
            movimentosDeCartao.ForEach(m =>
                {
                    // The flag is set to false when the call does not come from the service. The
                    // processing date is written only when the flag is true, and otherwise keeps
                    // its earlier value.
                    m.ProcessadoPeloServico = ChamadoPeloServico;

                    if (ChamadoPeloServico)
                        m.DataProcessamentoPeloServico = dataProcessamento;
                });

            // Saves in pages of TamanhoPaginacao, each in its own transaction. With 250 movements
            // and a page size of 100, three updates run with 100, 100 and 50 records. A failure on
            // a later page leaves the earlier pages already completed.
            while (index < movimentosDeCartao.Count)
            {
                var pacoteDeRegistroParaAtualizar = movimentosDeCartao.Skip(index).Take(tamanhoPacote).ToList();

                using (var controleDeTransacao = _controleDeTransacao.Crie())
                {
                    _todosMovimentoDeCartao.Atualizar(pacoteDeRegistroParaAtualizar);
                    // Complete is reached only after Atualizar returns, so a throwing update
                    // leaves the using block without completing.
                    controleDeTransacao.Complete();
                }

                // Moves ahead by the real page size, so the last, shorter page still ends the
                // loop.
                index += pacoteDeRegistroParaAtualizar.Count;
            }
        }

        private List<ComprovanteDeCartao> ConverterParaComprovanteDeCartao(
            List<ComprovanteDeCartaoSap> comprovantesDeCartaoSap, 
            List<ComprovanteDeCartao> comprovantesDeCartao)
        {
            // One receipt record is kept per Id and then expanded into one result for each
            // existing receipt that references it. If record 7 has two rows, with actions Nenhuma
            // and ReconhecerVenda, the ReconhecerVenda row is kept. If two existing receipts carry
            // ComprovanteId 7, two filled receipts come out.
            return comprovantesDeCartaoSap
                .GroupBy(x => x.Id)
                .Select(ObterComprovanteDoSapParaGravacao)
                .SelectMany(comprovanteDeCartaoSap => ObterComprovantesDoAddon(comprovanteDeCartaoSap, comprovantesDeCartao)
                    .Select(comprovanteDeCartao => PreencherComprovanteDeCartao(comprovanteDeCartao, comprovanteDeCartaoSap)))
                .ToList();
        }

        private static ComprovanteDeCartaoSap ObterComprovanteDoSapParaGravacao(
            IGrouping<int, ComprovanteDeCartaoSap> comprovantesDoMesmoId)
        {
            // Prefers the first record whose action is anything other than Nenhuma. When every
            // record has Nenhuma, the first in group order is used.
            return comprovantesDoMesmoId.FirstOrDefault(x => x.TipoDeAcaoEnum != TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma) ??
                   comprovantesDoMesmoId.First();
        }

        private static List<ComprovanteDeCartao> ObterComprovantesDoAddon(
            ComprovanteDeCartaoSap comprovanteDeCartaoSap, List<ComprovanteDeCartao> comprovantesDeCartao)
        {
            var comprovantesDoAddon = comprovantesDeCartao
                .Where(x => x.ComprovanteId == comprovanteDeCartaoSap.Id).ToList();

            // With no match, a single new receipt is returned, so every record still yields
            // exactly one output.
            return comprovantesDoAddon.Any()
                ? comprovantesDoAddon
                : new List<ComprovanteDeCartao> { new ComprovanteDeCartao() }; //Comprovante de venda que não sera reconhecido
        }

        private static ComprovanteDeCartao PreencherComprovanteDeCartao(
            ComprovanteDeCartao comprovanteDeCartao, ComprovanteDeCartaoSap comprovanteDeCartaoSap)
        {
            // The action is kept as its integer value on every path, the early return included.
            comprovanteDeCartao.Origem = (int) comprovanteDeCartaoSap.TipoDeAcaoEnum;
            
            // An unrecognised payment copies only the payment movement, manual flag, receipt,
            // instalment and recognised flag, then returns. Dates, bank data and ComprovanteId are
            // not set. On a new blank receipt, ComprovanteId therefore stays at its default.
            if (comprovanteDeCartaoSap.Reconhecido == false.To<int>()
                && comprovanteDeCartaoSap.TipoDeAcaoEnum == TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento)
            {
                comprovanteDeCartao.MovimentoPagamentoId = comprovanteDeCartaoSap.MovimentoPagamentoId;
                comprovanteDeCartao.ConciliadoManual = comprovanteDeCartaoSap.ConciliadoManual;
                comprovanteDeCartao.Comprovante = comprovanteDeCartaoSap.Comprovante;
                comprovanteDeCartao.Parcela = comprovanteDeCartaoSap.Parcela;
                comprovanteDeCartao.Reconhecido = comprovanteDeCartaoSap.Reconhecido;

                return comprovanteDeCartao;
            }

            var dataDoReconhecimento = comprovanteDeCartaoSap.DataDoReconhecimento == DateTime.MinValue 
            || comprovanteDeCartaoSap.DataDoReconhecimento == new DateTime(1899,12,30) 
                ? DateTime.MinValue
                : comprovanteDeCartaoSap.DataDoReconhecimento;
            
            var dataDoResumoDeVenda = comprovanteDeCartaoSap.DataDoResumoDeVenda == DateTime.MinValue
                                      || comprovanteDeCartaoSap.DataDoResumoDeVenda == new DateTime(1899,12,30) 
                ? DateTime.MinValue
                : comprovanteDeCartaoSap.DataDoResumoDeVenda;

            //se não houver data de vencimento, utiliza a data do cancelamento como data do vencimento (regras tarifa de cancelamento)
            var dataDeVencimento = comprovanteDeCartaoSap.DataDeVencimento == DateTime.MinValue
                                   || comprovanteDeCartaoSap.DataDeVencimento == new DateTime(1899,12,30) 
                ? (comprovanteDeCartaoSap.DataDoCancelamento == new DateTime(1899,12,30) ? DateTime.MinValue : comprovanteDeCartaoSap.DataDoCancelamento)
                : comprovanteDeCartaoSap.DataDeVencimento;

            var dataDoCancelamento =
                comprovanteDeCartaoSap.DataDoCancelamento == DateTime.MinValue
                || comprovanteDeCartaoSap.DataDoCancelamento == new DateTime(1899,12,30) 
                    ? DateTime.MinValue
                    : comprovanteDeCartaoSap.DataDoCancelamento;
            
            comprovanteDeCartao.ComprovanteId = comprovanteDeCartaoSap.Id;
            // A cancellation date of DateTime.MinValue passes through the due-date fallback
            // unchanged and becomes null here, the same as 30 Dec 1899.
            comprovanteDeCartao.DataDeVencimento = dataDeVencimento == DateTime.MinValue ? (DateTime?)null : dataDeVencimento;
            comprovanteDeCartao.NumeroDoDocNsu = comprovanteDeCartaoSap.NumeroDoDocNsu;
            comprovanteDeCartao.NumeroDoResumoDeVenda = comprovanteDeCartaoSap.NumeroDoResumoDeVenda;
            comprovanteDeCartao.DataDoResumoDeVenda = dataDoResumoDeVenda == DateTime.MinValue ? (DateTime?)null : dataDoResumoDeVenda;
            comprovanteDeCartao.DataReconhecimento = dataDoReconhecimento == DateTime.MinValue ? (DateTime?)null : dataDoReconhecimento;
            comprovanteDeCartao.ConciliadoManual = comprovanteDeCartaoSap.ConciliadoManual;
            comprovanteDeCartao.Comprovante = comprovanteDeCartaoSap.Comprovante;
            comprovanteDeCartao.Parcela = comprovanteDeCartaoSap.Parcela;
            comprovanteDeCartao.Reconhecido = comprovanteDeCartaoSap.Reconhecido;
            comprovanteDeCartao.Banco = comprovanteDeCartaoSap.Banco;
            comprovanteDeCartao.Agencia = comprovanteDeCartaoSap.Agencia;
            comprovanteDeCartao.ContaCorrente = comprovanteDeCartaoSap.ContaCorrente;

            // The existing process date is overwritten only when the record carries one. Otherwise
            // the receipt keeps its current value.
            if (comprovanteDeCartaoSap.DataDoProcesso != DateTime.MinValue)
                comprovanteDeCartao.DataDoProcesso = comprovanteDeCartaoSap.DataDoProcesso;

            // Only the three recognise actions link movements. Any other action leaves both
            // movement Ids as they were.
            switch (comprovanteDeCartaoSap.TipoDeAcaoEnum)
            {
            case TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerVenda:
                comprovanteDeCartao.MovimentoVendaId = comprovanteDeCartaoSap.MovimentoVendaId;
                break;

            case TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento:
                comprovanteDeCartao.MovimentoPagamentoId = comprovanteDeCartaoSap.MovimentoPagamentoId;
                break;

            case TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento:
                // A cancellation links both the sale and the payment movement and also copies the
                // cancellation details.
                comprovanteDeCartao.MovimentoVendaId = comprovanteDeCartaoSap.MovimentoVendaId;
                comprovanteDeCartao.MovimentoPagamentoId = comprovanteDeCartaoSap.MovimentoPagamentoId;
                comprovanteDeCartao.DataCancelamento = dataDoCancelamento;
                comprovanteDeCartao.MotivoCancelamento = comprovanteDeCartaoSap.MotivoDoCancelamento;
                comprovanteDeCartao.OrigemCancelamento = comprovanteDeCartaoSap.OrigemDoCancelamento;
                comprovanteDeCartao.NumeroDoProcessoDeChargeBack = comprovanteDeCartaoSap.NumeroDoProcessoDeChargeBack;
                break;
            }

            return comprovanteDeCartao;
        }

        private static readonly string Asterisco = "*";
    }
}
