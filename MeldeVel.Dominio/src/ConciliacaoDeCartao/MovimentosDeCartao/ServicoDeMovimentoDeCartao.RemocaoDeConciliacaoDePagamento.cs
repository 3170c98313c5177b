/*
 * Part of ServicoDeMovimentoDeCartao that builds and undoes the accounting side of card movement
 * reconciliation. One path appends balanced journal entry line pairs for the "AD08" debit
 * adjustments of consolidator "009". A static helper pair picks the contract or product ledger
 * accounts for each movement type. The Remover methods cancel financial deposits or journal
 * entries through the injected repositories, reset each affected movement to Aberto and persist
 * it. The public methods select movements whose grouped journal entries may be cancelled, cancel
 * those entries one transaction per entry id, and rewrite credit dates in fixed-size pages.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Linq;
using System.Collections.Generic;
using System;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {       
        /// <summary>
        /// Appends line pairs to linhasDeLancamento in place. For each Operadora/Bandeira group it
        /// adds one pair for the group total (bank debit, provision credit). Then, for each
        /// contract code inside the group, it adds one fee pair (advance account debit, provision
        /// credit). Every pair carries the same value on both sides, so each pair balances.
        /// </summary>
        private void PreencherLinhasDeLancamentoContabilDeAjusteAntecipacaoSafraPay(LancamentoContabil lancamentoLcm, ConsolidadorDeCartao consolidador, int matrizId, List<MovimentoDeCartao> movimentos, List<ContratoDeCartaoDeCredito> contratos, List<LancamentoContabilLinha> linhasDeLancamento, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            // Only consolidator "009" is handled here; any other consolidator adds no lines.
            if (consolidador.Codigo != "009")
                return;

            // Only AjusteDebito movements of consolidator "009" whose MotivoAjuste contains "AD08"
            // are used, grouped by the Operadora and Bandeira strings.
            var grupoCartao = movimentos.Where(x => x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.AjusteDebito && x.MotivoAjuste.Contains("AD08") && x.ConsolidadorCodigo == "009").GroupBy(x => new { x.Operadora, x.Bandeira });

            // Returns when no movement matches, leaving the list untouched.
            if (grupoCartao == null || !grupoCartao.Any())
                return;

            foreach (var cartao in grupoCartao)
            {
                // Operadora is read as "code - name", e.g. "12 - ABC" gives code "12" and name
                // "ABC". A value without '-' makes index [1] throw.
                var operadoraCodigo = cartao.Key.Operadora.Split('-')[0].Trim();
                var operadoraNome = cartao.Key.Operadora.Split('-')[1].Trim().ToUpper();
                // The contract is matched by consolidator and operator code; when none matches,
                // both accounts of the total pair are null.
                var contrato = contratos.FirstOrDefault(x => x.ConsolidadorCodigo == consolidador.Codigo && x.OperadoraCodigo == operadoraCodigo);

                // Bandeira "3 - xyz" yields "XYZ", while "xyz" with no hyphen yields "XYZ" as a
                // whole.
                var bandeiraNome = cartao.Key.Bandeira.Split('-').Length > 1 ? cartao.Key.Bandeira.Split('-')[1].Trim().ToUpper() : cartao.Key.Bandeira.Split('-')[0].Trim().ToUpper();
                var historico = operadoraNome + " - " + bandeiraNome + " - ANTECIPACAO";
                // The prefix is capped at 36 before the 14-character " - ANTECIPACAO" suffix is
                // added, so 36 + 14 = 50 meets the final cap.
                historico = (historico.MaxLength(36) + " - ANTECIPACAO").MaxLength(50);
                // A movement with ValorDaParcela 0 counts its ValorDoAjuste instead. For example,
                // parcels 10.004 and 0 with adjustment 5 sum to 15.004, which rounds to 15.00.
                var valor = Math.Round(cartao.Sum(x => x.ValorDaParcela == 0 ? x.ValorDoAjuste : x.ValorDaParcela), 2);
                // Ids continue after the lines already in linhasDeLancamento, where the new lines
                // go.
                var linhaId = linhasDeLancamento.Count + 1;

                // Despite its name, this line debits the contract's bank account with the group
                // total.
                LancamentoContabilLinha linhaCredito = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contrato?.ContaContabilBanco,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico,
                    ValorDebito = valor,
                    ValorCredito = 0
                };
                linhasDeLancamento.Add(linhaCredito);
                linhaId++;

                // Credits the provision account with the same total. This balances the bank debit
                // above.
                LancamentoContabilLinha linhaDebito = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contrato?.ContaContabilProvisao,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico,
                    ValorDebito = 0,
                    ValorCredito = valor
                };
                linhasDeLancamento.Add(linhaDebito);

                // Fee lines are split per contract code, because the advance account and branch
                // come from each movement's own contract.
                foreach (var movimentoDoContrato in cartao.GroupBy(x => x.ContratoCodigo))
                {
                    // The id is incremented before the zero-fee skip, so a skipped contract still
                    // uses up one LinhaId.
                    linhaId++;
                    var contratoDoMovimento = contratos.FirstOrDefault(x => x.Codigo == movimentoDoContrato.Key);
                    historico = operadoraNome + " - " + bandeiraNome;
                    // 31 characters of prefix plus the 19-character " - TAXA ANTECIPACAO" suffix
                    // equal the cap of 50.
                    historico = (historico.MaxLength(31) + " - TAXA ANTECIPACAO").MaxLength(50);

                    var taxa = Math.Round(movimentoDoContrato.Sum(x => x.TaxaDeAdministracao), 2);
                    // A zero or negative rounded fee total produces no fee lines for that
                    // contract.
                    if (taxa <= 0) continue;

                    // Debits the contract's advance account with the fee. When no contract has
                    // this code, the account is null and the branch falls back to matrizId.
                    LancamentoContabilLinha linhaDebito1 = new LancamentoContabilLinha
                    {
                        LinhaId = linhaId,
                        ContaContabil = contratoDoMovimento?.ContaContabilAntecipacao,
                        FilialId = contratoDoMovimento?.FilialId ?? matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico,
                        ValorDebito = taxa,
                        ValorCredito = 0
                    };
                    linhasDeLancamento.Add(linhaDebito1);
                    linhaId++;

                    // Credits the contract's provision account with the fee, which closes the fee
                    // pair.
                    LancamentoContabilLinha linhaCredito1 = new LancamentoContabilLinha
                    {
                        LinhaId = linhaId,
                        ContaContabil = contratoDoMovimento?.ContaContabilProvisao,
                        FilialId = contratoDoMovimento?.FilialId ?? matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico,
                        ValorDebito = 0,
                        ValorCredito = taxa
                    };
                    linhasDeLancamento.Add(linhaCredito1);
                }
            }
        }

        /// <summary>
        /// Returns (first account, second account) for a movement type. Both start as bank and
        /// provision, and types outside the switch, such as AjusteAluguelCredito, keep them. When
        /// OrigemContaEnum is Produto, a non-blank product account wins over the contract account
        /// wherever a product account is passed.
        /// </summary>
        private static Tuple<string, string> ObterContasDoContratoLancamentoContabilAgrupado(ContratoDeCartaoDeCredito contratoCartao, TipoDeMovimentoCartaoEnum tipoMovimento, ProdutoDoContrato produtoDoContrato = null)
        {
            var usarContaDoSocioDeNegocioDoProduto = contratoCartao.OrigemContaEnum == OrigemContaContabilCartaoEnum.Produto;
            var contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
            var contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilProvisao, produtoDoContrato?.ContaDeProvisao);
            switch (tipoMovimento)
            {
                // Liquidation types recompute the same bank and provision pair set before the
                // switch.
                case TipoDeMovimentoCartaoEnum.LiquidacaoCredito:
                case TipoDeMovimentoCartaoEnum.LiquidacaoDebito:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilProvisao, produtoDoContrato?.ContaDeProvisao);
                    break;
                case TipoDeMovimentoCartaoEnum.Antecipacao:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilAntecipacao, produtoDoContrato?.ContaDeAntecipacao);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilProvisao, produtoDoContrato?.ContaDeProvisao);
                    break;
                // The AjusteCredito counterpart is always the contract's adjustment-credit
                // account, because no product account is passed for it.
                case TipoDeMovimentoCartaoEnum.AjusteCredito:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilAjusteCredito);
                    break;
                // For debit-like types (AjusteDebito, AjusteAluguel, ChargeBack, Cancelamento) the
                // expense-side account comes first and the bank account second.
                case TipoDeMovimentoCartaoEnum.AjusteDebito:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilAjusteDebito);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
                    break;
                case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilAluguel);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
                    break;
                case TipoDeMovimentoCartaoEnum.ChargeBack:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilCancelamento, produtoDoContrato?.ContaDeCancelamento);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
                    break;
                case TipoDeMovimentoCartaoEnum.Cancelamento:
                    contaDoContrato = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilCancelamento, produtoDoContrato?.ContaDeCancelamento);
                    contaDoProvisao = ObterContabilContratoOuProduto(usarContaDoSocioDeNegocioDoProduto, contratoCartao.ContaContabilBanco, produtoDoContrato?.ContaDoBanco);
                    break;
                default:
                    break;
            }

            return new Tuple<string, string>(contaDoContrato, contaDoProvisao);
        }

        /// <summary>
        /// Uses the product account only when eContaPorProduto is true and that account is
        /// non-blank after trimming. For example, (true, "A", "  ") returns "A", and (false, "A",
        /// "P") returns "A".
        /// </summary>
        private static string ObterContabilContratoOuProduto(bool eContaPorProduto, string contaDoContrato, string contaDoProduto = null)
        {
            return eContaPorProduto
                ? (!string.IsNullOrEmpty(contaDoProduto?.Trim())) ? contaDoProduto : contaDoContrato
                : contaDoContrato;
        }


        /// <summary>
        /// Undoes a payment reconciliation. Only the movements placed into novaListaDeMovimentos by
        /// PreencherMovimentoDeCartaoPorDepositoAgrupado are cancelled and reset; the input list
        /// itself is not updated here.
        /// </summary>
        private void RemoverConciliacaoDePagamento(List<MovimentoDeCartao> movimentos)
        {
            var novaListaDeMovimentos = new List<MovimentoDeCartao>();
            PreencherMovimentoDeCartaoPorDepositoAgrupado(movimentos, novaListaDeMovimentos);

            // The log records the connected user, the current local time and manual origin, and
            // goes with the deposit cancellation.
            var logAlteracao = new ComprovanteDeCartaoLog()
            {
                Usuario = _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                MensagemLog = "Remoção da Conciliação de Pagamento",
                Origem = (int)TipoDeConciliacao.ConciliacaoManual
            };

            // Deposits are cancelled before the reset below, because the reset clears
            // DepositoFinanceiroId.
            CancelarDepositoFinanceiro(novaListaDeMovimentos, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento, logAlteracao);

            // Clears partner, voucher and reconciliation data and zeroes the deposit and journal
            // ids. This returns each movement to Aberto; Convert.ToInt32((decimal)0) is simply 0.
            novaListaDeMovimentos.ForEach(m =>
            {
                m.CodigoDoParceiro = string.Empty;
                m.NomeDoParceiro = string.Empty;
                m.ComprovanteDeCartaoCodigo = Convert.ToInt32((decimal)0);
                m.ComprovanteDeCartaoLinhaId = Convert.ToInt32((decimal)0);
                m.Reconhecido = Convert.ToInt32((decimal)0);
                m.ConciliadoManual = Convert.ToInt32((decimal)0);
                m.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
                m.LancamentoContabilId = Convert.ToInt32((decimal)0);
                m.DepositoFinanceiroId = Convert.ToInt32((decimal)0);
            });

            // The reset movements are saved in a single Atualizar call.
            _todosMovimentoDeCartao.Atualizar(novaListaDeMovimentos);
        }

        /// <summary>
        /// Undoes a cancellation reconciliation. The list is seeded with movements that have
        /// neither a deposit nor a journal entry, and grouped deposit and journal entry movements
        /// are added to it.
        /// </summary>
        private void RemoverConciliacaoDeCancelamentoDePagamento(List<MovimentoDeCartao> movimentos)
        {
            var novaListaDeMovimentos = new List<MovimentoDeCartao>();
            movimentos.Where(m => m.DepositoFinanceiroId == 0 && m.LancamentoContabilId == 0).ToList().ForEach(m => novaListaDeMovimentos.Add(m));
            PreencherMovimentoDeCartaoPorDepositoAgrupado(movimentos, novaListaDeMovimentos);
            PreencherMovimentoDeCartaoPorLancamentoContabilAgrupado(movimentos, novaListaDeMovimentos);

            // Unlike payment removal, this passes an empty log object with no user, message or
            // origin set.
            CancelarDepositoFinanceiro(novaListaDeMovimentos, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento, new ComprovanteDeCartaoLog());

            novaListaDeMovimentos.ForEach(m =>
            {
                m.CodigoDoParceiro = string.Empty;
                m.NomeDoParceiro = string.Empty;
                m.ComprovanteDeCartaoCodigo = Convert.ToInt32((decimal)0);
                m.ComprovanteDeCartaoLinhaId = Convert.ToInt32((decimal)0);
                m.Reconhecido = Convert.ToInt32((decimal)0);
                m.ConciliadoManual = Convert.ToInt32((decimal)0);
                m.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
                m.LancamentoContabilId = Convert.ToInt32((decimal)0);
                m.DepositoFinanceiroId = Convert.ToInt32((decimal)0);
            });

            _todosMovimentoDeCartao.Atualizar(novaListaDeMovimentos);
        }

        /// <summary>
        /// Undoes adjustment reconciliations contract by contract. Each contract group is
        /// cancelled, reset and saved on its own, so earlier contracts are already persisted when a
        /// later one is processed.
        /// </summary>
        private void RemoverConciliacaoDeAjustesDePagamento(List<MovimentoDeCartao> movimentos)
        {
            var novaListaDeMovimentos = new List<MovimentoDeCartao>();
            movimentos.Where(m => m.DepositoFinanceiroId == 0 && m.LancamentoContabilId == 0).ToList().ForEach(m => novaListaDeMovimentos.Add(m));
            PreencherMovimentoDeCartaoPorDepositoAgrupado(movimentos, novaListaDeMovimentos);
            PreencherMovimentoDeCartaoPorLancamentoContabilAgrupado(movimentos, novaListaDeMovimentos);

            foreach (var grupoDeContrato in novaListaDeMovimentos.GroupBy(c => c.ContratoCodigo))
            {
                // The contract is loaded per group through ObterPorComLinhas.
                var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(grupoDeContrato.Key);

                // Selects the same movements as grupoDeContrato, but as a List for the calls
                // below.
                var movimentosDeConciliacaoDeAjustes = novaListaDeMovimentos.Where(m => m.ContratoCodigo == grupoDeContrato.Key).ToList();

                // Cancellation runs before the reset, because it reads LancamentoContabilId, which
                // the reset zeroes.
                RemoverConciliacaoDeAjustePagamentoPorContrato(movimentosDeConciliacaoDeAjustes, contratoCartao);

                movimentosDeConciliacaoDeAjustes.ForEach(m =>
                {
                    m.CodigoDoParceiro = string.Empty;
                    m.NomeDoParceiro = string.Empty;
                    m.ComprovanteDeCartaoCodigo = Convert.ToInt32((decimal)0);
                    m.ComprovanteDeCartaoLinhaId = Convert.ToInt32((decimal)0);
                    m.Reconhecido = Convert.ToInt32((decimal)0);
                    m.ConciliadoManual = Convert.ToInt32((decimal)0);
                    m.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
                    m.LancamentoContabilId = Convert.ToInt32((decimal)0);
                    m.DepositoFinanceiroId = Convert.ToInt32((decimal)0);
                });

                // Saves only this contract's movements.
                _todosMovimentoDeCartao.Atualizar(movimentosDeConciliacaoDeAjustes);
            }
        }

        /// <summary>
        /// Cancels the accounting record of each adjustment movement. AjusteAluguel and
        /// AjusteCredito always cancel the journal entry with their LancamentoContabilId, while
        /// AjusteDebito cancels either its journal entry or its deposit. Other movement types are
        /// left untouched.
        /// </summary>
        private void RemoverConciliacaoDeAjustePagamentoPorContrato(List<MovimentoDeCartao> movimentos, ContratoDeCartaoDeCredito contratoCartao)
        {
            foreach (var movimento in movimentos)
            {
                // A new LancamentoContabil carrying only TransacaoId is enough to identify the
                // entry for Cancelar.
                var lcm = new LancamentoContabil();
                switch (movimento.TipoDeMovimentoEnum)
                {
                    case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                        lcm.TransacaoId = movimento.LancamentoContabilId;
                        _todosOsLancamentoContabilDoSap.Cancelar(lcm);
                        break;
                    case TipoDeMovimentoCartaoEnum.AjusteCredito:
                        lcm.TransacaoId = movimento.LancamentoContabilId;
                        _todosOsLancamentoContabilDoSap.Cancelar(lcm);
                        break;
                    case TipoDeMovimentoCartaoEnum.AjusteDebito:
                        // An AjusteDebito without a journal entry is treated as settled through a
                        // deposit. That deposit is cancelled instead, with its own manual-origin
                        // log.
                        if (movimento.LancamentoContabilId > 0)
                        {
                            lcm.TransacaoId = movimento.LancamentoContabilId;
                            _todosOsLancamentoContabilDoSap.Cancelar(lcm);
                        }
                        else
                        {
                            var logAlteracao = new ComprovanteDeCartaoLog()
                            {
                                MensagemLog = "Remoção da Conciliação de Ajuste a debito",
                                Origem = (int)TipoDeConciliacao.ConciliacaoManual
                            };

                            CancelarDepositoFinanceiro(new List<MovimentoDeCartao>() { movimento }, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento, logAlteracao);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only filter that returns the movements whose journal entry may be cancelled. A
        /// movement qualifies when its contract has GerarLcmAgrupadoComprovanteCartao set and its
        /// type is in the list. It must also not come from automatic reconciliation, must have a
        /// journal entry id above 0, and must be Processado.
        /// </summary>
        public List<MovimentoDeCartao> ValidaCancelamentoAutomaticaLancamentoContabilDePagamento(List<MovimentoDeCartao> movimentos)
        {
            var listaDeTiposDeMovimento = new List<TipoDeMovimentoCartaoEnum>()
            {
                TipoDeMovimentoCartaoEnum.LiquidacaoCredito,
                TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
                TipoDeMovimentoCartaoEnum.Antecipacao,
                TipoDeMovimentoCartaoEnum.AjusteDebito,
                TipoDeMovimentoCartaoEnum.AjusteCredito,
                TipoDeMovimentoCartaoEnum.Cancelamento,
                TipoDeMovimentoCartaoEnum.AjusteAluguel,
                TipoDeMovimentoCartaoEnum.AjusteAluguelCredito,
                TipoDeMovimentoCartaoEnum.ChargeBack
            };

            // Contract codes are deduplicated so each contract is fetched once.
            var contratosCodigo = movimentos.GroupBy(c => c.ContratoCodigo).Select(c => c.Key).ToList();
            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPor(contratosCodigo.ToArray(), false);
            // Movements whose contract is not returned by ObterPor are excluded, because their
            // code is absent from this list.
            var contratosQueGeraLcm = contratos.Where(x => x.GerarLcmAgrupadoComprovanteCartao).Select(c => c.Codigo).ToList();
            var movimentosPagamentoOuAjuste = movimentos.Where(m =>
            contratosQueGeraLcm.Contains(m.ContratoCodigo)
            && listaDeTiposDeMovimento.Contains(m.TipoDeMovimentoEnum)
            && m.OrigemEnum != TipoDeConciliacao.ConciliacaoAutomatica
            && m.LancamentoContabilId > 0
            && m.StatusEnum == StatusDoMovimentoDeCartaoEnum.Processado
            ).ToList();

            return movimentosPagamentoOuAjuste;
        }

        /// <summary>
        /// Cancels each distinct journal entry id found in movimentos. Before and after each one, a
        /// progress message goes to progresso, which may be null.
        /// </summary>
        public void ProcessarCancelamentoDeLancamentoContabilDeMovimentoDeCartao(List<MovimentoDeCartao> movimentos, Action<string> progresso)
        {
            // Duplicate ids collapse into one entry, so each journal entry is cancelled once.
            var lancamentoIds = movimentos.GroupBy(g => g.LancamentoContabilId).Select(x => x.Key).ToList();
            // The filter is an instance field configured here just before ObterPor. Movements come
            // from storage by journal entry id, so rows not in the input list are reset too.
            _filtraMovimentoDeCartaoPorLancamentoContabilId.LancamentoContabilIds = lancamentoIds;
            var filtros = new List<IFiltraMovimentoDeCartao>() { _filtraMovimentoDeCartaoPorLancamentoContabilId };
            var movimentosPorLancamentoId = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());
            foreach (var lancamentoId in lancamentoIds)
            {
                var lcm = new LancamentoContabil()
                {
                    TransacaoId = lancamentoId
                };

                var movimentosDoLancamento = movimentosPorLancamentoId.Where(x => x.LancamentoContabilId == lancamentoId).ToList();

                var mensagem = $"Cancelando o Lançamento contábil Nº {lancamentoId} ";
                progresso?.Invoke(mensagem);

                // Cancellation and the status reset share one transaction control; Complete is
                // reached only when both calls return.
                using (IControleDeTransacao controle = _controleDeTransacao.Crie())
                {
                    _todosOsLancamentoContabilDoSap.Cancelar(lcm);
                    var movimentosIds = movimentosDoLancamento.Select(x => x.Id).ToList();
                    // Sets the journal entry id to 0 and the status to Aberto for every stored
                    // movement of this entry.
                    _todosMovimentoDeCartao.AtualizarStatuELcmId(movimentosIds, 0, StatusDoMovimentoDeCartaoEnum.Aberto.To<int>());
                    controle.Complete();
                }

                mensagem = $"Lançamento contábil Nº [{lancamentoId}] cancelado com sucesso!";

                progresso?.Invoke(mensagem);
            }
        }

        /// <summary>
        /// Sets dataDeCredito on the given movements in pages of TamanhoPaginacao ids, each page in
        /// its own transaction control. For example, 250 ids with a page size of 100 run as pages
        /// of 100, 100 and 50.
        /// </summary>
        public void AtualizacaoDaDataDeCreditoDosMovimentos(List<MovimentoDeCartao> movimentos, DateTime dataDeCredito)
        {
            var movimentosIds = movimentos.Select(m => m.Id).ToList();
            int qtdPaginacao = 0;

            while (qtdPaginacao < movimentosIds.Count)
            {
                var movimentosIdsPaginados = movimentosIds.Skip(qtdPaginacao).Take(TamanhoPaginacao).ToList();

                using (IControleDeTransacao controle = _controleDeTransacao.Crie())
                {
                    _todosMovimentoDeCartao.AtualizarDataDeCredito(movimentosIdsPaginados, dataDeCredito);
                    controle.Complete();
                }

                // The offset advances by the actual page count, so the loop ends once every id has
                // been sent.
                qtdPaginacao += movimentosIdsPaginados.Count;
            }
        }
    }
}
