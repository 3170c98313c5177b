/*
 * Rejects payment orders for an approver and narrows order lists by value range and by the
 * contracts of the user's branches. ReprovarOrdemPagamento looks up the approval model in force
 * and the caller's line in it. It then reloads the given orders, keeping only those awaiting
 * approval, and aborts if any were created on or before the model's validity date. The rest pass
 * through the profile filter and are marked rejected, with payment occurrences written in one
 * transaction. The filter methods return what they keep and append what they drop to a list the
 * caller supplies, and they overwrite CodigoFilial on a shared filter field before each contract
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;

namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public partial class ServicoAprovacaoPagamento : IServicoAprovacaoPagamento
    {
        private List<OrdemDePagamento.OrdemDePagamento> FiltraOrdensPorValor(List<OrdemDePagamento.OrdemDePagamento> ordensDisponiveis,
            List<OrdemDePagamento.OrdemDePagamento> ordensNaoDisponivel, AdministracaoAprovacaoLinha admAprovacaoLinha)
        {
            // Called before any ValorTotal comparison, so the filters below read whatever values
            // this call leaves on the orders.
            _servicoDeOrdemDePagamento.AtualizarValorDasOrdens(ordensDisponiveis);
            
            // Both bounds are inclusive: with minimum 100 and limit 1000, orders of 100 and 1000
            // pass and 1000.01 does not.
            List<OrdemDePagamento.OrdemDePagamento> ordensDisponiveisPorValor = ordensDisponiveis.Where(x => x.ValorTotal <= admAprovacaoLinha.ValorLimiteOrdem && x.ValorTotal >= admAprovacaoLinha.ValorMinimoOrdem).ToList();

            // Branch limits apply only when at least one branch on the line has a positive limit;
            // otherwise the line-wide range above is the result.
            if (admAprovacaoLinha.Filiais.Exists(c => c.ValorLimiteOrdem > decimal.Zero))
            {
                // Overwrites the shared filter's branch list, so the contract query below sees
                // only branches with their own limit.
                _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = admAprovacaoLinha.Filiais.Where(f => f.ValorLimiteOrdem > decimal.Zero)
                                                                                                   .Select(c => c.FilialCodigo).ToList();

                var filtros = new List<IFiltraContratoBancarioDePagamento> { _filtraContratoBancarioDePagamentoPorFilial };
                var contratosPossiveisParaAprovacao = _servicoDoContrato.ObterPor(filtros.ToArray(), false).GroupBy(c => c.CodigoDaFilial);

                List<OrdemDePagamento.OrdemDePagamento> ordensParaAprovacoes = new List<OrdemDePagamento.OrdemDePagamento>();
                var ordensNaoDiponiveisPorValorFilial = new List<OrdemDePagamento.OrdemDePagamento>();
                foreach (var filial in admAprovacaoLinha.Filiais.Where(f => f.ValorLimiteOrdem > decimal.Zero))
                {
                    // A branch with no contracts is skipped, so its orders are neither kept nor
                    // flagged by the branch rules.
                    var contasFilial = contratosPossiveisParaAprovacao.FirstOrDefault(c => c.Key == filial.FilialCodigo);
                    if (contasFilial is null)
                        continue;

                    var contasFilialIds = contasFilial.Select(c => c.Codigo);

                    // Keeps orders whose contract belongs to this branch and whose value lies
                    // within the branch's inclusive range.
                    ordensParaAprovacoes.AddRange(ordensDisponiveis.Where(o => contasFilialIds.Contains(o.CodigoDoContratoBancario)
                                                                               && o.ValorTotal <= filial.ValorLimiteOrdem && o.ValorTotal >= filial.ValorMinimoOrdem));

                    // Flags this branch's orders that fall outside its range, so the line-wide
                    // fallback below cannot readmit them.
                    ordensNaoDiponiveisPorValorFilial.AddRange(ordensDisponiveis.Where(o => contasFilialIds.Contains(o.CodigoDoContratoBancario) && (o.ValorTotal >= filial.ValorLimiteOrdem || o.ValorTotal <= filial.ValorMinimoOrdem)));
                    
                }

                // If any order matched a branch range, only those are kept, and orders of other
                // branches are dropped. Example: branch A has limit 500 and orders of 300 and 700,
                // so the result is [300]. If A had only the 700 order, the list would be empty and
                // the fallback would keep the other orders within the line range, excluding the
                // 700 one.
                ordensDisponiveisPorValor = ordensParaAprovacoes.Any()
                    ? ordensParaAprovacoes : ordensDisponiveis.Where(x => !ordensNaoDiponiveisPorValorFilial.Select(o => o.Codigo).Contains(x.Codigo) && x.ValorTotal <= admAprovacaoLinha.ValorLimiteOrdem && x.ValorTotal  >= admAprovacaoLinha.ValorMinimoOrdem).ToList();
            }

            // Every input order not returned is appended by Codigo to the caller's list, which is
            // shared and only grows.
            ordensNaoDisponivel.AddRange(ordensDisponiveis.Where(x => !ordensDisponiveisPorValor.Select(c => c.Codigo).Contains(x.Codigo)));

            return ordensDisponiveisPorValor;
        }
        
        /// <summary>
        /// Keeps orders whose contract belongs to the user's branches; when the user has no
        /// contracts, all orders pass and nothing is appended.
        /// </summary>
        private List<OrdemDePagamento.OrdemDePagamento> FiltraOrdensPorContrato(List<OrdemDePagamento.OrdemDePagamento> ordensParaAprovacoes,
            List<OrdemDePagamento.OrdemDePagamento> ordensNaoDisponivel, AdministracaoAprovacaoLinha admAprovacaoLinha)
        {
            var contratosDoUsuario = ObterContratosDoUsuario(admAprovacaoLinha);

            var ordensDosContratosDoUsuario = contratosDoUsuario.Any()
                ? ordensParaAprovacoes.Where(o => contratosDoUsuario.Select(x => x.Codigo).Contains(o.CodigoDoContratoBancario)).ToList() : ordensParaAprovacoes;

            ordensNaoDisponivel.AddRange(ordensParaAprovacoes.Where(o => !ordensDosContratosDoUsuario.Select(x => x.Codigo).Contains(o.Codigo)));

            return ordensDosContratosDoUsuario;
        }

        /// <summary>
        /// Returns an empty list when ObterFiliais yields no branches, and FiltraOrdensPorContrato
        /// reads that as no restriction.
        /// </summary>
        private List<ContratoBancarioDePagamento> ObterContratosDoUsuario(AdministracaoAprovacaoLinha admAprovacaoLinha)
        {
            var filtroAprovacaoPagamento = new FiltroAprovacaoPagamento()
            {
                Usuario = admAprovacaoLinha.Usuario,
            };
            var filiais = ObterFiliais(filtroAprovacaoPagamento, admAprovacaoLinha);
            var contratos = new List<ContratoBancarioDePagamento>();

            if (!filiais.Any())
                return contratos;

            // Reuses the same shared filter instance as FiltraOrdensPorValor, replacing its branch
            // list with the user's branches.
            _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = filiais;
            contratos = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, false);
            return contratos;
        }

        /// <summary>
        /// Reloads the given orders by code, combining both filters so that only orders still
        /// awaiting approval come back.
        /// </summary>
        private List<OrdemDePagamento.OrdemDePagamento> ObterOrdensParaApovacoes(List<OrdemDePagamento.OrdemDePagamento> ordemDePagamentos)
        {
            var listaDeFiltros = new List<IFiltraOrdemDePagamento>()
            {
                _filtraOrdemDePagamentoPorStatus, _filtraOrdemDePagamentosPorCodigos
            };

            // The filters are referenced by the list above, so setting their properties here still
            // affects the query on the next lines.
            _filtraOrdemDePagamentoPorStatus.ListaDeStatus = new List<int>() { (int)StatusDaOrdemDePagamentoEnum.AguardandoAprovacao };
            _filtraOrdemDePagamentosPorCodigos.ListaIds = ordemDePagamentos.Select(x => x.Codigo).ToList();

            return _servicoDeOrdemDePagamento.ObterPor(listaDeFiltros.ToArray(), true);
        }

        public void ReprovarOrdemPagamento(List<OrdemDePagamento.OrdemDePagamento> ordemDePagamentos, string usuarioAprovador, string motivoReprovacao)
        {
            var admAprovacao = _servicoAdministracaoAprovacao.ObterAdmAprovacaoDataAtual();

            if (admAprovacao == null)
                throw new Exception(MenagemModeloDeAprovao);
            // The first line whose user matches is used; a line of type Previsao may not reject
            // orders.
            var admAprovacaoLinha = admAprovacao.Linhas.FirstOrDefault(c => c.Usuario == usuarioAprovador);
            if (admAprovacaoLinha == null || admAprovacaoLinha.TiposDeAprovacoesEnum == TiposDeAprovacoesEnum.Previsao)
                throw new Exception($"Erro: Usuáro [{usuarioAprovador}] não tem permissão para realizar reprovação para ordens de pagamentos!");

            var ordensParaAprovacoes = ObterOrdensParaApovacoes(ordemDePagamentos);
            // Input orders missing from the reload, such as those with another status, count as
            // not rejected and are reported at the end.
            var ordenNaoReprovadas = ordemDePagamentos.Where(o => !ordensParaAprovacoes.Select(x => x.Codigo).Contains(o.Codigo)).ToList();

            // Throws before any change when none of the given orders is awaiting approval.
            if (!ordensParaAprovacoes.Any())
                throw new Exception($"Erro: Nenhuma ordem selecionada está com status disponível para reprovação!");

            // The comparison is <=, so an order created on the validity date itself also blocks
            // the whole call before anything is saved.
            var ordensNaoReprovadasMenoresDataMinima = ordensParaAprovacoes.Where(x => x.DataDeCriacao.Date <= admAprovacao.DataVigencia.Date).ToList();

            if(ordensNaoReprovadasMenoresDataMinima.Any())
                throw new Exception($"Erro: As ordens de pagamentos [{string.Join(",", ordensNaoReprovadasMenoresDataMinima.Select(x => x.Codigo))}] não podem ser reprovadas, pois estão com data inferior a data de vigência do modelo de aprovação!!");

            // May append further orders to ordenNaoReprovadas, and those are reported by the final
            // check.
            var listaParaAprovacoesDeOrdens = FiltraOrdensDisponivelParaPerfilAprovador(ordensParaAprovacoes, ordenNaoReprovadas, admAprovacaoLinha);

            AtualizaSituacaoOrdensParaReprovadas(listaParaAprovacoesDeOrdens, motivoReprovacao, admAprovacaoLinha);
           
            // Runs after the transaction has committed, so the rejected orders stay saved even
            // though the caller receives an exception.
            DispararExcessaoParaOrdensNaoReAprovadasSeNecessario(ordenNaoReprovadas, admAprovacaoLinha.Usuario);
        }

        private void AtualizaSituacaoOrdensParaReprovadas(List<OrdemDePagamento.OrdemDePagamento> ordensParaReprovacao, string motivoReprovacao, AdministracaoAprovacaoLinha admAprovacaoLinha)
        {
            var listaOcorrencias = new List<OcorrenciasDoPagamento>();

            ordensParaReprovacao.ForEach(ordem =>
            {
                // Status and reason are changed in memory first and saved only in the transaction
                // below.
                ordem.Status = StatusDaOrdemDePagamentoEnum.Reprovado;
                ordem.Motivo = motivoReprovacao;
                // Each payment of an order gets its own occurrence; an order with no payments gets
                // none.
                ordem.Pagamentos.ForEach(pagamento =>
                {
                    var ocorrencia = new OcorrenciasDoPagamento()
                    {
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.AprovacaoOrdemPagamento),
                        Ocorrencia = $"Ordem de Pagamento [{ordem.Codigo}] reprovada",
                        UsuarioProcesso = admAprovacaoLinha.Usuario,
                        DataProcesso = DateTime.Now
                    };
                    AtribuirChaveConformeMeioPagamento(ocorrencia, pagamento);
                    listaOcorrencias.Add(ocorrencia);
                });
            });

            // Order updates and occurrence inserts share one transaction, and Complete is reached
            // only when both calls return.
            using (var transacao = _controleDeTransacao.Crie())
            {
                _todasAsOrdensDePagamento.Atualizar(ordensParaReprovacao);
                _todasOcorrenciasDoPagamento.Incluir(listaOcorrencias);
                transacao.Complete();
            }
        }

        /// <summary>
        /// Picks the key field by payment type; any type other than the two transfers takes the
        /// boleto key.
        /// </summary>
        private void AtribuirChaveConformeMeioPagamento(OcorrenciasDoPagamento ocorrencia, PagamentoDaOrdemDePagamento pagamento)
        {
            switch (pagamento.TipoMeioPagamentoEnum)
            {
                case TiposDeMeioPagamento.TransferenciaParaCliente:
                    ocorrencia.ChaveTransferenciaCliente = pagamento.TecId;
                    break;
                case TiposDeMeioPagamento.TransferenciaEntreContas:
                    ocorrencia.ChaveTransferencia = pagamento.TecId;
                    break;
                default:
                    ocorrencia.ChaveBoleto = pagamento.ChaveBoleto;
                    break;
            }
        }

        /// <summary>
        /// Returns quietly when the list is empty; otherwise throws with all the order codes joined
        /// by commas.
        /// </summary>
        private void DispararExcessaoParaOrdensNaoReAprovadasSeNecessario(List<OrdemDePagamento.OrdemDePagamento> ordenNaoReprovadas, string usuarioAprovador)
        {
            if (!ordenNaoReprovadas.Any())
                return;

            var erro = $"Erro: A ordens [{string.Join(",", ordenNaoReprovadas.Select(x => x.Codigo))}] de pagamento não foram reprovadas, motivo: usuário [{usuarioAprovador}] não tem permisão para Reprova-las.";
            throw new Exception(erro);
        }
    }
}
