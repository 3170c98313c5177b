/*
 * Builds a sales-analysis report from card movements, books each report row's administration fee
 * as an accounting entry, reverses such entries, and saves manual changes to movements.
 * ObterRelatorioAnaliseDeVenda loads movements through a filter list built by ObterListaDeFiltros.
 * It groups them by consolidator and then by a composite key, summing installment and fee per
 * group. ProcessarGeracao… takes those rows, creates one entry per sale date and stamps the entry
 * id on the underlying movements in batches of 5000. ProcessarCancelamento… undoes this and resets
 * the stamp to 0. The filter objects are fields whose properties are overwritten by each call, so
 * they keep the values of the last call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Returns one row per group of sale-related movements; each row keeps its source movements
        /// so the generation method can stamp them later.
        /// </summary>
        public List<RelatorioAnaliseDeVenda> ObterRelatorioAnaliseDeVenda(FiltroMovimentoDeCartao filtro)
        {
            var filtros = ObterListaDeFiltros(filtro);
            // The status filter is dropped because status is decided below from the fee-entry id,
            // even though ObterListaDeFiltros has just configured it.
            filtros.Remove(_filtraMovimentoDeCartaoPorStatus);

            // For these two consolidators, rows are split by Produto; all others are split by
            // Bandeira.
            var consolidadoresComAluguel = new List<string> { "002", "011" };
            var tiposDeMovimentosDeVendas = new List<TipoDeMovimentoCartaoEnum> { TipoDeMovimentoCartaoEnum.VendaCredito, TipoDeMovimentoCartaoEnum.VendaDebito };
            var movimentos = ObterPor(filtros.ToArray());

            // If StatusIds contains 0, only movements without a fee entry (id <= 0) are kept;
            // otherwise, including when StatusIds is empty, only movements already booked are
            // kept. With {0, 2}, the 0 wins and only unbooked movements remain.
            movimentos = filtro.StatusIds.Contains(0) ?
                movimentos.Where(x => x.LancamentoContabilDeTaxaId <= 0).ToList() : movimentos.Where(x => x.LancamentoContabilDeTaxaId > 0).ToList();

            // The anonymous key has a single property, so this is a plain grouping by consolidator
            // code.
            var consolidadores = movimentos.GroupBy(x => new { x.ConsolidadorCodigo });

            var relatorios = new List<RelatorioAnaliseDeVenda>();

            foreach (var consolidador in consolidadores)
            {
                // Default selection is credit and debit sales only; it stays in force for any code
                // not listed in the switch, including "002".
                var movimentosDoConsolidador = consolidador
                    .Where(m => tiposDeMovimentosDeVendas.Contains(m.TipoDeMovimentoEnum))
                    .ToList();

                switch (consolidador.Key.ConsolidadorCodigo)
                {
                    // "011" adds both debit and credit settlements to the sales.
                    case "011":
                        movimentosDoConsolidador = consolidador
                            .Where(m => tiposDeMovimentosDeVendas.Contains(m.TipoDeMovimentoEnum) ||
                                        (m.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.LiquidacaoDebito ||
                                         m.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.LiquidacaoCredito))
                            .ToList();
                        break;
                    // "001" and "009" add only debit settlements to the sales.
                    case "001":
                    case "009":
                        movimentosDoConsolidador = consolidador
                            .Where(m => tiposDeMovimentosDeVendas.Contains(m.TipoDeMovimentoEnum) ||
                                        m.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.LiquidacaoDebito)
                            .ToList();
                        break;
                    // "007" keeps credit sales and debit settlements, so debit sales are left out.
                    case "007":
                        movimentosDoConsolidador = consolidador
                            .Where(m => m.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.VendaCredito ||
                                        m.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.LiquidacaoDebito)
                            .ToList();
                        break;
                }

                // Both branches must produce the same anonymous type for the conditional to
                // compile, which is why Bandeira is renamed to Produto in the second key.
                // LancamentoContabilDeTaxaId in the key keeps booked and unbooked movements on
                // separate rows.
                var linhasDoMovimento = consolidadoresComAluguel.Contains(consolidador.Key.ConsolidadorCodigo)
                    ? movimentosDoConsolidador.GroupBy(
                        m => new
                        {
                            m.Status,
                            m.DataDaTransacao,
                            m.Operadora,
                            m.ContratoCodigo,
                            m.FilialId,
                            m.Produto,
                            m.LancamentoContabilDeTaxaId
                        })
                    : movimentosDoConsolidador.GroupBy(
                        m => new
                        {
                            m.Status,
                            m.DataDaTransacao,
                            m.Operadora,
                            m.ContratoCodigo,
                            m.FilialId,
                            Produto = m.Bandeira,
                            m.LancamentoContabilDeTaxaId
                        });

                foreach (var linhaDoMovimento in linhasDoMovimento)
                {
                    // ValorBruto is installment plus fee. For example, installments summing 97 and
                    // fees summing 3 give ValorBruto 100, Desconto 3 and ValorLiquido 97. Produto
                    // is upper-cased, so the key's product must not be null.
                    var relatorio = new RelatorioAnaliseDeVenda
                    {
                        Status = linhaDoMovimento.Key.Status,
                        ContratoCodigo = linhaDoMovimento.Key.ContratoCodigo,
                        DataDaVenda = linhaDoMovimento.Key.DataDaTransacao,
                        ConsolidadorCodigo = consolidador.Key.ConsolidadorCodigo,
                        Operadora = linhaDoMovimento.Key.Operadora,
                        Produto = linhaDoMovimento.Key.Produto.ToUpper(),
                        FilialCodigo = linhaDoMovimento.Key.FilialId,
                        ValorBruto = linhaDoMovimento.Sum(x => x.ValorDaParcela + x.TaxaDeAdministracao),
                        Desconto = linhaDoMovimento.Sum(x => x.TaxaDeAdministracao),
                        ValorLiquido = linhaDoMovimento.Sum(x => x.ValorDaParcela),
                        Movimentos = linhaDoMovimento.ToList(),
                        LancamentoContabilDeTaxaId = linhaDoMovimento.Key.LancamentoContabilDeTaxaId,
                    };

                    relatorios.Add(relatorio);
                }
            }

            // Empty when no movement survives the filters.
            return relatorios;
        }

        /// <summary>
        /// Groups report rows by sale date and writes one accounting entry per date. Each row
        /// contributes a debit to the contract's commission account and a matching credit to the
        /// provisioning account, for the row's Desconto.
        /// </summary>
        public void ProcessarGeracaoDeLancamentoContabilDeTaxaAdministracaoDeVenda(
            List<RelatorioAnaliseDeVenda> relatoriosAnaliseVenda,
            Action<string> progresso)
        {
            // Distinct contract codes, so contracts and their products are each loaded with one
            // call.
            var contratosIds = relatoriosAnaliseVenda
                .GroupBy(x => x.ContratoCodigo)
                .Select(c => c.Key)
                .ToList();

            var contratoes =
                _servicoDeContratoDeCartaoDeCredito.ObterPor(contratosIds.ToArray(), false);
            var produtosDoContrato = _servicoDeContratoDeCartaoDeCredito.ObterProdutosPor(contratosIds);

            // Each distinct sale date becomes a separate entry and a separate transaction.
            var agrupadoPorData = relatoriosAnaliseVenda.GroupBy(g => new { g.DataDaVenda }).ToList();

            foreach (var data in agrupadoPorData)
            {
                var movimentosQueAlterados = new List<MovimentoDeCartao>();
                // Due, posting and reference dates are all the sale date.
                var lancamento = new LancamentoContabil
                {
                    DataVencimento = data.Key.DataDaVenda,
                    DataLancamento = data.Key.DataDaVenda,
                    DataReferencia = data.Key.DataDaVenda,
                };

                foreach (var movimento in data)
                {
                    // A row whose contract is not found leaves both accounts null.
                    var contrato = contratoes.FirstOrDefault(x => x.Codigo == movimento.ContratoCodigo);
                    // Operadora must contain a hyphen; the text after the first one is used, so "A
                    // - B" yields "B". Without a hyphen, index 1 does not exist and the call
                    // throws.
                    var operadoraeProduto = movimento.Operadora.Split('-');
                    var operadora = operadoraeProduto[1].Trim().ToUpper();
                    var produtoEBandeira = movimento.Produto.Split('-');

                    // With a hyphen, the product name is the second segment; otherwise the whole
                    // text is used.
                    var produto = produtoEBandeira.Length > 1
                        ? produtoEBandeira[1].Trim().ToUpper()
                        : produtoEBandeira[0].Trim().ToUpper();

                    var historico = $"{operadora} - {produto}";
                    // 37 characters plus the 13-character " - TAXA ADMIN" suffix make the 50
                    // passed on the next line.
                    historico = historico.MaxLength(37) + " - TAXA ADMIN";
                    historico = historico.MaxLength(50);
                    var valorDaTaxa = movimento.Desconto;
                    // The first hyphen segment is the product code matched against contract
                    // products; without a hyphen, it equals the product name itself.
                    var produtoCodigo = produtoEBandeira[0].Trim().ToUpper();

                    var produtoDoContrato = produtosDoContrato
                        .FirstOrDefault(p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contrato?.Codigo);
                    var contaContabilComissao = contrato?.ContaContabilComissao;

                    var contaContabilProvisao = contrato?.ContaContabilProvisao;

                    // The product's provisioning account replaces the contract's unless the
                    // contract's account origin is Contrato or the product's account is empty. The
                    // commission account always comes from the contract.
                    if (produtoDoContrato != null &&
                        contrato?.OrigemContaEnum != OrigemContaContabilCartaoEnum.Contrato &&
                        !string.IsNullOrEmpty(produtoDoContrato.ContaDeProvisao))
                    {
                        contaContabilProvisao = produtoDoContrato.ContaDeProvisao;
                    }

                    // Debit and credit carry the same value, so every row adds a balanced pair of
                    // lines.
                    var linha = new LancamentoContabilLinha
                    {
                        ContaContabil = contaContabilComissao,
                        FilialId = movimento.FilialCodigo,
                        DataLancamento = lancamento.DataLancamento,
                        Historico = historico,
                        ValorDebito = valorDaTaxa,
                        ValorCredito = 0,
                    };
                    lancamento.Linhas.Add(linha);

                    var linha2 = new LancamentoContabilLinha
                    {
                        ContaContabil = contaContabilProvisao,
                        FilialId = movimento.FilialCodigo,
                        DataLancamento = lancamento.DataLancamento,
                        Historico = historico,
                        ValorDebito = 0,
                        ValorCredito = valorDaTaxa,
                    };
                    lancamento.Linhas.Add(linha2);

                    // Collected so every movement behind the rows of this date is stamped with the
                    // new entry id.
                    movimentosQueAlterados.AddRange(movimento.Movimentos);
                }

                if (!lancamento.Linhas.Any())
                {
                    continue;
                }

                var texto = $"Gerando LCMs das Taxas de Administação de venda de cartão na data [{data.Key.DataDaVenda:dd/MM/yyyy}] ";
                progresso?.Invoke(texto);

                // Ids are sent in chunks of 5000; for example, 12000 ids go as 5000, 5000 and
                // 2000.
                var ids = movimentosQueAlterados.Select(m => m.Id).ToList();
                var skip = 5000;
                var position = 0;

                // The insert and every stamping batch share one transaction, which is completed
                // only after all of them have run.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    // The id returned by the insert is the value written into each movement's
                    // fee-entry field.
                    var lcmId = _todosOsLancamentoContabilDoSap.Incluir(lancamento);

                    while (position < ids.Count)
                    {
                        var idsParaAtualizar = ids.Skip(position).Take(skip).ToList();
                        _todosMovimentoDeCartao.AtualizarLcmTaxa(idsParaAtualizar, lcmId);
                        // The position advances by the real chunk size, so the final short chunk
                        // ends the loop.
                        position += idsParaAtualizar.Count();
                    }

                    texto =
                        $"Lançamento contábil [{lcmId}] das Taxas de Administação de venda de cartão na data [{data.Key.DataDaVenda:dd/MM/yyyy}], realizado com sucesso!";
                    progresso?.Invoke(texto);

                    transacao.Complete();
                }
            }
        }

        /// <summary>
        /// Adds a filter only for criteria that are set: non-empty text or lists, non-zero Origem,
        /// positive record count. The three date-range filters and the conciliation-process filter
        /// are added on every call, whatever their values.
        /// </summary>
        private List<IFiltraMovimentoDeCartao> ObterListaDeFiltros(FiltroMovimentoDeCartao filtro)
        {
            var filtros = new List<IFiltraMovimentoDeCartao>();

            if (!string.IsNullOrEmpty(filtro.ConsolidadorCodigo))
            {
                _filtraMovimentoDeCartaoPorConsolidador.ConsolidadorCodigo = filtro.ConsolidadorCodigo;
                filtros.Add(_filtraMovimentoDeCartaoPorConsolidador);
            }

            if (filtro.ContratoIds.Any())
            {
                _filtraMovimentoDeCartaoPorContrato.ContratoIds = filtro.ContratoIds;
                filtros.Add(_filtraMovimentoDeCartaoPorContrato);
            }

            if (filtro.DepositoIds.Any())
            {
                _filtraMovimentoDeCartaoPorDepositoId.DepositosIds = filtro.DepositoIds;
                filtros.Add(_filtraMovimentoDeCartaoPorDepositoId);
            }

            if (filtro.FilialIds.Any())
            {
                _filtraMovimentoDeCartaoPorFilial.FilialIds = filtro.FilialIds;
                filtros.Add(_filtraMovimentoDeCartaoPorFilial);
            }

            if (filtro.ImportacaoLinhaIds.Any())
            {
                _filtraMovimentoDeCartaoPorImportacaoLinhaId.ImportacaoLinhaIds = filtro.ImportacaoLinhaIds;
                filtros.Add(_filtraMovimentoDeCartaoPorImportacaoLinhaId);
            }

            if (filtro.LancamentoContabilIds.Any())
            {
                _filtraMovimentoDeCartaoPorLancamentoContabilId.LancamentoContabilIds = filtro.LancamentoContabilIds;
                filtros.Add(_filtraMovimentoDeCartaoPorLancamentoContabilId);
            }

            if (!string.IsNullOrEmpty(filtro.Operadora))
            {
                _filtraMovimentoDeCartaoPorOperadora.Operadora = filtro.Operadora;
                filtros.Add(_filtraMovimentoDeCartaoPorOperadora);
            }

            if (filtro.Origem != default(int))
            {
                _filtraMovimentoDeCartaoPorOrigem.Origem = filtro.Origem;
                filtros.Add(_filtraMovimentoDeCartaoPorOrigem);
            }

            // Only 0 and 2 affect the status filter; any other id in StatusIds is ignored.
            if (filtro.StatusIds.Any())
            {
                _filtraMovimentoDeCartaoPorStatus.Aberto = filtro.StatusIds.Contains(0);
                _filtraMovimentoDeCartaoPorStatus.Processado = filtro.StatusIds.Contains(2);
                filtros.Add(_filtraMovimentoDeCartaoPorStatus);
            }

            if (filtro.TipoDeMovimentos.Any())
            {
                _filtraMovimentoDeCartaoPorTipoDeMovimento.TipoDeMovimentos = filtro.TipoDeMovimentos;
                filtros.Add(_filtraMovimentoDeCartaoPorTipoDeMovimento);
            }

            if (filtro.QuantidadeDeRegistros > 0)
            {
                _filtraMovimentoDeCartaoPorQuantidadeDeRegistros.QuantidadeDeRegistros = filtro.QuantidadeDeRegistros;
                filtros.Add(_filtraMovimentoDeCartaoPorQuantidadeDeRegistros);
            }

            {
                // Added even when the filter carries no transaction dates.
                _filtraMovimentoDeCartaoPorDataDaTransacao.DataDeInicio = filtro.DataTransacaoInicio;
                _filtraMovimentoDeCartaoPorDataDaTransacao.DataDeTermino = filtro.DataTransacaoTermino;
                filtros.Add(_filtraMovimentoDeCartaoPorDataDaTransacao);
            }

            {
                _filtraMovimentoDeCartaoPorDataDeDebitoCredito.DataDeInicio = filtro.DataDebitoCreditoInicio;
                _filtraMovimentoDeCartaoPorDataDeDebitoCredito.DataDeTermino = filtro.DataDebitoCreditoTermino;
                filtros.Add(_filtraMovimentoDeCartaoPorDataDeDebitoCredito);
            }

            {
                _filtraMovimentoDeCartaoPorDataDeVencimento.DataDeInicio = filtro.DataVencimentoInicio;
                _filtraMovimentoDeCartaoPorDataDeVencimento.DataDeTermino = filtro.DataVencimentoTermino;
                filtros.Add(_filtraMovimentoDeCartaoPorDataDeVencimento);
            }

            {
                _filtraMovimentoDeCartaoPorServicoConciliacaoAutomatica.ProcessoConciliacaoServicoEnum =
                    filtro.ProcessoConciliacaoServicoEnum;
                filtros.Add(_filtraMovimentoDeCartaoPorServicoConciliacaoAutomatica);
            }

            return filtros;
        }

        /// <summary>
        /// For each distinct fee-entry id in the rows, cancels that entry and clears its stamp from
        /// the movements that carry it.
        /// </summary>
        public void ProcessarCancelamentoDeLancamentoContabilDeTaxaAdministracaoDeVenda(
            List<RelatorioAnaliseDeVenda> relatoriosAnaliseVenda, Action<string> progresso)
        {
            // Distinct entry ids, so rows sharing an entry trigger only one cancellation.
            var lancamentoContabilIds = relatoriosAnaliseVenda
                .GroupBy(g => g.LancamentoContabilDeTaxaId)
                .Select(x => x.Key)
                .ToList();

            _filtraMovimentoDeCartaoPorLancamentoContabilIdTaxa.LancamentoContabilTaxaIds = lancamentoContabilIds;
            var filtros = new List<IFiltraMovimentoDeCartao>
                { _filtraMovimentoDeCartaoPorLancamentoContabilIdTaxa };
            // All movements for all the entries are loaded at once and split per entry below.
            var movimentos = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());

            foreach (var lancamentoId in lancamentoContabilIds)
            {
                // Only TransacaoId is set; it identifies the entry to cancel.
                var lancamento = new LancamentoContabil
                {
                    TransacaoId = lancamentoId,
                };

                var movimentosQueAlterados =
                    movimentos.Where(x => x.LancamentoContabilDeTaxaId == lancamentoId).ToList();

                var texto = $"Cancelando o Lançamento contábil Nº {lancamentoId} ";
                progresso?.Invoke(texto);

                var linhaIds = movimentosQueAlterados.Select(m => m.Id).ToList();

                var skip = 5000;
                var position = 0;

                // Cancellation and the stamp reset run in one transaction. Resetting to 0 makes
                // these movements satisfy the report's "<= 0" unbooked test again.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    _todosOsLancamentoContabilDoSap.Cancelar(lancamento);

                    while (position < linhaIds.Count)
                    {
                        var idsParaAtualizar = linhaIds.Skip(position).Take(skip).ToList();
                        // Same 5000-id batching as in generation, writing 0 instead of an entry
                        // id.
                        _todosMovimentoDeCartao.AtualizarLcmTaxa(idsParaAtualizar, 0);
                        position += idsParaAtualizar.Count();
                    }

                    transacao.Complete();
                }

                // The success message is sent after the transaction block closes, unlike
                // generation, which reports inside it.
                texto = $"Lançamento contábil Nº [{lancamentoId}] cancelado com sucesso!";
                progresso?.Invoke(texto);
            }
        }

        /// <summary>
        /// Flags every movement as manually changed by the connected user and caps ValorDaParcela
        /// at ValorLiquidoVenda. Saves happen in pages of TamanhoPaginacao, each page in its own
        /// transaction.
        /// </summary>
        public void AtuazarValoresDosMovimentos(List<MovimentoDeCartao> movimentos)
        {
            var position = 0;
            var skip = TamanhoPaginacao;

            movimentos.ForEach(m =>
            {
                m.AlteracaoManual = true;
                m.UsuarioAlteracaoManual = _usuarioConectado.UserName;
                // Applies only when the net sale value is positive and lower: installment 100 and
                // net 95 become 95, while a net of 0 or 105 leaves 100 unchanged.
                if (m.ValorLiquidoVenda < m.ValorDaParcela && m.ValorLiquidoVenda > decimal.Zero)
                {
                    m.ValorDaParcela = m.ValorLiquidoVenda;
                }
            });

            // Every movement is changed in memory before the first page is saved.
            while (position < movimentos.Count)
            {
                var movimentosParaAtualizar = movimentos.Skip(position).Take(skip).ToList();

                using (var transacao = _controleDeTransacao.Crie())
                {
                    _todosMovimentoDeCartao.Atualizar(movimentosParaAtualizar);
                    transacao.Complete();
                }

                position += movimentosParaAtualizar.Count;
            }
        }

        /// <summary>
        /// Sets the same observation on every movement and saves the whole list in one call, with
        /// no paging or explicit transaction.
        /// </summary>
        public void AtuazarObservacaoDosMovimentos(List<MovimentoDeCartao> movimentos, string observacao)
        {
            movimentos.ForEach(c => c.ObservacaoMovimento = observacao);
            _todosMovimentoDeCartao.Atualizar(movimentos);
        }
    }
}
