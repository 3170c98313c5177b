/*
 * Persists bank payment-return files. Each return is split by the branch of its occurrences, and
 * each split is saved or updated. The effects are then pushed to grouped accounting entries,
 * linked payment orders, manual payment orders and slip payments.
 * PersistirRetornoDeOrdemDePagamento drives everything, and the private methods are called from
 * its per-branch loop. Occurrence payments are saved before the return itself is persisted, and
 * the return's code is written back so that later branch groups update the same record. The branch
 * id is resolved from the company bank account, or taken from the head-office group, and is shared
 * across groups through a local variable.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    using MeldeVel.Dominio.DetalhesDaEmpresas;
    using MeldeVel.Dominio.Pagamentos.Administracoes;
    using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
    using MeldeVel.Dominio.Pagamentos.Bancos;
    using MeldeVel.Dominio.Pagamentos.Contratos;
    using MeldeVel.Infra.Tipos.Extensoes;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        /// <summary>
        /// Saves each return once per branch found in its occurrences, then updates the linked
        /// orders, manual orders and slip payments. For each branch group, four entries are added
        /// in a fixed order: the group's paid occurrences without an observation, the source
        /// return, the resolved branch id and the first paid grouped-entry id (0 if none).
        /// </summary>
        public List<dynamic> PersistirRetornoDeOrdemDePagamento(List<RetornoDeOrdemDePagamento> listaRetornos, ContratoBancarioDePagamento contrato)
        {
            OcorrenciaDeRetorno ocorrenciaDeRetorno;
            RetornoDeOrdemDePagamento retornoDeOrdemDePagamento;
            var listaResultados = new List<dynamic>();
            // Occurrence codes of the contract's return layout; used below to find the code that
            // matches the first occurrence of each branch group.
            var layoutsOcorrenciaDeRetorno = PagamentosServicos.OcorrenciaDeRetorno.Buscar().Where(x => x.Layout == contrato.CodigoDoLayoutDeRetorno).ToList();
            // All bank payment contracts, kept for the company lookup when the given contract has
            // CodigoEmpresa 0.
            var contratosBancarioDePagamento = PagamentosServicos.ContratoBancarioDePagamento.Buscar();
            // Fallback branch: the first branch registered for this contract, used whenever no
            // company bank account matches below.
            var filialDoContrato = PagamentosServicos.FilialDoContratoDePagamento.Buscar(true).Where(x => x.ContratoBancarioDePagamentoId == contrato.Codigo).Select(s => s.FilialId).FirstOrDefault();
            // Matches the company bank account to the contract by country, bank code, account and
            // agency. Account and agency are trimmed, stripped of leading zeros and cut at the
            // first '-', so "000123-4" and "123-9" both compare as "123". A null account or agency
            // on one side only matches a null on the other.
            var contaBancariaDaEmpresa = EmpresasServicos.ContaBancariaDaEmpresa.Buscar(true).Where(conta => conta.CodigoDoPais.Trim() == contrato.PaisDoBanco?.Trim() && conta.CodigoDoBanco.Trim() == contrato.CodigoDoBanco?.Trim() && conta.NumeroDaConta?.Trim().TrimStart(new char[] { '0' }).Split('-')[0] == contrato.ContaCorrente?.Trim().TrimStart(new char[] { '0' }).Split('-')[0] && conta.NumeroDaAgencia?.Trim().TrimStart(new char[] { '0' }).Split('-')[0] == contrato.Agencia?.Trim().TrimStart(new char[] { '0' }).Split('-')[0]).FirstOrDefault();
            // Null when no account matched; the head-office group below may then fill it.
            var filialId = contaBancariaDaEmpresa?.FilialId;

            foreach (var retorno in listaRetornos)
            {
                // Returns without a file name are skipped entirely and add nothing to the results.
                if (Equals(retorno.NomeDoArquivo, null)) continue;
                //agrupa por filial
                var ocorrenciasPorFilialDoContrato = retorno?.Ocorrencias.GroupBy(oc => oc.CodigoDaFilial);
                // One pass per distinct CodigoDaFilial among the return's occurrences; each pass
                // builds its own return object that shares the source return's code.
                foreach (var ocorrenciasFilial in ocorrenciasPorFilialDoContrato)
                {
                    retornoDeOrdemDePagamento = new RetornoDeOrdemDePagamento();
                    retornoDeOrdemDePagamento.Codigo = retorno.Codigo;
                    //mescla com o mesmo retorno existente as ocorrencias
                    if(retorno.Codigo > 0)
                    {
                        // Only a return that already has a code is merged with its stored
                        // duplicate, before the fields below are copied over it.
                        retornoDeOrdemDePagamento.MesclarRetornoOrdemDePagamentoComSeuRepetido(retorno);
                    }

                    retornoDeOrdemDePagamento.ArquivoCodigo = retorno.ArquivoCodigo;
                    retornoDeOrdemDePagamento.CodigoFilial = ocorrenciasFilial.Key;

                    retornoDeOrdemDePagamento.DataCriacao = retorno.DataCriacao;
                    retornoDeOrdemDePagamento.NomeDoArquivo = retorno.NomeDoArquivo;
                    retornoDeOrdemDePagamento.StatusId = retorno.StatusId;
                    retornoDeOrdemDePagamento.CodigoDoContrato = retorno.CodigoDoContrato;
                    retornoDeOrdemDePagamento.OcorrenciaDoRetornoDeOrdemDePagamentoPhd = retorno.OcorrenciaDoRetornoDeOrdemDePagamentoPhd;

                    //VALIDA OCORRENCIAS
                    retornoDeOrdemDePagamento.ValidarListaDeOcorrencias(ocorrenciasFilial.ToList());

                    retornoDeOrdemDePagamento.Ocorrencias = ocorrenciasFilial.ToList();
                    // The contract passed in overrides the contract code copied from the source
                    // return above.
                    retornoDeOrdemDePagamento.CodigoDoContrato = contrato.Codigo;
                    retornoDeOrdemDePagamento.CodigoDaEmpresa = contrato.CodigoEmpresa;
                    // A contract without a company falls back to the company of the contract named
                    // in the source return, or to the default when none is found.
                    if (contrato.CodigoEmpresa == 0)
                        retornoDeOrdemDePagamento.CodigoDaEmpresa = contratosBancarioDePagamento.Where(x => x.Codigo == retorno.CodigoDoContrato).Select(c => c.CodigoEmpresa).FirstOrDefault();

                    //seta o codigo de repasse da variavel de corte
                    if (!Equals(ocorrenciaDeRetorno = layoutsOcorrenciaDeRetorno.FirstOrDefault(x => x.Codigo == ocorrenciasFilial.FirstOrDefault().Ocorrencia?.Trim()), null))
                    {
                        retorno.CodigoDaOcorrencia = ocorrenciaDeRetorno.Codigo;
                        retorno.CodigoDaOcorrenciaDoRetornoDeOrdemDePagamento = ocorrenciaDeRetorno.Codigo;
                    }

                    //salva o pagamento da ocorrencia
                    SalvarOcorrenciasDaOrdemDePagamento(ocorrenciasFilial.ToList(), filialId ?? filialDoContrato, retorno);

                    // The first head-office group supplies the branch id when no bank account
                    // matched, so later groups and the result entries use it.
                    if (ocorrenciasFilial.Key == (int)FiliaisDoContratoDePagamento.FilialDoContratoDePagamento.Filiais.Matriz && filialId == null)
                        filialId = retornoDeOrdemDePagamento.CodigoFilial;

                    //Buscar o pattern de validação as ocorrencias para
                    var listaOcorrenciapadraoValidacao = new List<int>();
                    listaOcorrenciapadraoValidacao.Add((int)OcorrenciaDeRetorno.EnumOcorrencia.PagamentoRealizado);
                    listaOcorrenciapadraoValidacao.Add((int)OcorrenciaDeRetorno.EnumOcorrencia.DebitoEfetuado);
                    listaOcorrenciapadraoValidacao.Add((int)OcorrenciaDeRetorno.EnumOcorrencia.EfetueiPagamentoEmDinheiro);
                    listaOcorrenciapadraoValidacao.Add((int)OcorrenciaDeRetorno.EnumOcorrencia.Cancelado);
                    // Counts stored occurrences of this return that are already paid, debited,
                    // paid in cash or cancelled. The count is taken before the save below, and for
                    // a return with no code yet it counts those stored under 0.
                    var ocorrenciaExistentePattern = PagamentosServicos.OcorrenciaDoRetornoDeOrdemDePagamento.Buscar().Where(x => listaOcorrenciapadraoValidacao.Contains(x.StatusOcorrenciaId) && x.RetornoPagamento_Id == retornoDeOrdemDePagamento.Codigo).Count(); //ocorrenciapadrao

                    //Persistencia de filiais
                    if (ocorrenciasFilial.Key == (int)FiliaisDoContratoDePagamento.FilialDoContratoDePagamento.Filiais.Matriz)
                    {
                        retornoDeOrdemDePagamento = PagamentosServicos.RetornoDeOrdemDePagamento.Persistir(retornoDeOrdemDePagamento);
                        this.AssociarLancamentoContasAgrupado(contrato, retornoDeOrdemDePagamento);
                    }
                    else
                    {  //GERAR DOIS RETORNOS UM PARA FILIAL E OUTRO PARA MATRIZ
                        PagamentosServicos.RetornoDeOrdemDePagamento.Atualizar(retornoDeOrdemDePagamento);
                    }
                    
                    // Linked payment orders are updated only when no stored occurrence of this
                    // return had reached one of those states.
                    if (ocorrenciaExistentePattern <= 0 )
                    {
                        this.AtualizarSituacaoDasOrdensDePagamentoVinculadas(retornoDeOrdemDePagamento);
                    }


                    // Later branch groups of the same return start from this code, so they are
                    // merged and updated rather than created.
                    retorno.Codigo = retornoDeOrdemDePagamento.Codigo;//atualizar codigo para validação de outras filiais 


                    //se for ordem de pagamento manual
                    if (retornoDeOrdemDePagamento.CodigoOrdemDePagamentoManual > 0)
                        AtualizarOrdemDePagamentoManual(retornoDeOrdemDePagamento);

                    // Starts as a full copy; occurrences that have an observation or are not paid
                    // are removed, leaving the standard paid ones.
                    var ocorrenciasPadraoPagas = ocorrenciasFilial.ToList();
                    foreach (var ocor in ocorrenciasFilial.ToList())
                    {
                        if (!string.IsNullOrEmpty(ocor.Observacao) || !ocor.Pago) //REMOVE OCORRENCIAS NAO PADRAO E NAO PAGAS
                        {
                            ocorrenciasPadraoPagas.Remove(ocor);
                        }
                    }

                    listaResultados.Add(ocorrenciasPadraoPagas);
                    listaResultados.Add(retorno);

                    // The branch id as resolved at this point; it can be null when no bank account
                    // matched and no head-office group has been seen yet.
                    listaResultados.Add(filialId);

                    // Takes the first paid occurrence that has a grouped-entry id; 0 when there is
                    // none.
                    var lote = ocorrenciasFilial.Where(x => x.LancamentoAgrupadoId > 0 && x.Pago).Select(o => o.LancamentoAgrupadoId).FirstOrDefault();
                    listaResultados.Add(lote);

                    // Every slip search uses the branch of the group's first occurrence, which is
                    // the group key.
                    var codigoFilialContrato = ocorrenciasFilial.FirstOrDefault().CodigoDaFilial;
                    // Finds the slips available for manual payment for each occurrence's slip
                    // number and groups them by payment date. The situation update runs only when
                    // at least one slip was found.
                    var boletoComContasAPagar = ocorrenciasFilial.SelectMany(o => ListarBoletosDisponiveisParaPagamentoDePagamentoManual(o.NumeroDoBoleto, codigoFilialContrato)).GroupBy(b => b.DataPagamento);
                    if (boletoComContasAPagar != null && boletoComContasAPagar.Any())
                        AtualizarSituacaoDosBoletos(boletoComContasAPagar, contrato.Codigo);
                }

            }
            return listaResultados;
        }

        /// <summary>
        /// Applies only to contracts whose TransBaixaTipo is BAIXA_PAGAMENTO. Occurrences that
        /// share payment date, branch and payment form receive one grouped-entry id. That id comes
        /// from the first stored occurrence with the same keys that is paid, has no observation, is
        /// not cancelled and has a slip; without one it is 0. A group with a single occurrence is
        /// left alone.
        /// </summary>
        private void AssociarLancamentoContasAgrupado(ContratoBancarioDePagamento contrato, RetornoDeOrdemDePagamento retornoDeOrdemDePagamento)
        {
            if (contrato.TransBaixaTipo == TransBaixaTipo.BAIXA_PAGAMENTO)
            {
                var transBaixaGrupoMaster = retornoDeOrdemDePagamento.Ocorrencias.GroupBy(n => new { n.DataPagamento, n.CodigoDaFilial, n.FormaDePagamento });

                foreach (var transBaixa in transBaixaGrupoMaster)
                {
                    if (transBaixa.Count() > 1)
                    {
                        var lcm = PagamentosServicos.OcorrenciaDoRetornoDeOrdemDePagamento.Buscar().Where(c => c.Pago && string.IsNullOrEmpty(c.Observacao) && c.CodigoDaFilial == transBaixa.Key.CodigoDaFilial && c.Data == transBaixa.Key.DataPagamento && c.FormaDePagamento == transBaixa.Key.FormaDePagamento && c.Situacao != (int)Pagamento.PagamentoSituacao.Cancelado && c.Boleto > 0).FirstOrDefault()?.LancamentoAgrupadoId ?? 0;
                        transBaixa.ToList().ForEach(o => o.LancamentoAgrupadoId = lcm);
                        PagamentosServicos.OcorrenciaDoRetornoDeOrdemDePagamento.Atualizar(transBaixa.ToList());

                        // Payments whose BoletoId equals the Boleto of any occurrence in the group
                        // receive the same grouped-entry id.
                        var pagamentos = PagamentosServicos.Pagamento.Buscar().Where(o => transBaixa.ToList().Exists(c => c.Boleto == o.BoletoId)).ToList();
                        pagamentos.ToList().ForEach(b => b.LancamentoAgrupadoId = lcm);
                        PagamentosServicos.Pagamento.Atualizar(pagamentos, true);

                    }
                }
            }
        }

        /// <summary>
        /// Updates the manual payment order linked to the return. For the four locked situations,
        /// the stored order is kept and its situation may be reset. Any other situation rebuilds
        /// the order through the factory, using the return's operator and situation.
        /// </summary>
        private void AtualizarOrdemDePagamentoManual(RetornoDeOrdemDePagamento retorno)
        {
            if (retorno.CodigoOrdemDePagamentoManual == 0)
                return;

            OrdemDePagamentoManual ordemDePagamentoManual;

            var sitaucoes = PagamentosServicos.SituacaoDaOrdemDePagamentoManual.Buscar();
            var pagamentosManualAtt = PagamentosServicos.OrdemDePagamentoManual.Buscar().Where(x => x.CodigoDaOrdemDePagamento == retorno.CodigoOrdemDePagamentoManual).FirstOrDefault();

            // PagoAoFornecedor with an unpaid or unliquidated first occurrence sends the order
            // back to Confirmada. PagamentoRejeitado and DadosEnviadosAOBanco both send it to
            // PendenteDeEnvio. CanceladaPeloOperador, or PagoAoFornecedor with a paid and
            // liquidated first occurrence, keeps the stored situation and only saves again.
            if (retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.PagoAoFornecedor).Codigo || retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.PagamentoRejeitado).Codigo || retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.DadosEnviadosAOBanco).Codigo || retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.CanceladaPeloOperador).Codigo)
            {
                //Aplica se por padrão pagamento rejeitado que ja tem aaprovação
                if (retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.PagoAoFornecedor).Codigo && (retorno.Ocorrencias.FirstOrDefault().Pago == false || retorno.Ocorrencias.FirstOrDefault().Liquidado == false))
                {
                    pagamentosManualAtt.CodigoSituacao = SituacoesDaOrdemDePagamentoManual.Confirmada;
                }

                if (retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.PagamentoRejeitado).Codigo)
                {
                    pagamentosManualAtt.CodigoSituacao = SituacoesDaOrdemDePagamentoManual.PendenteDeEnvio;
                }

                if (retorno.CodigoSituacao == sitaucoes.FirstOrDefault(x => x.Codigo == SituacaoDaOrdemDePagamentoManual.idsituacoesTravadas.DadosEnviadosAOBanco).Codigo)
                {
                    pagamentosManualAtt.CodigoSituacao = SituacoesDaOrdemDePagamentoManual.PendenteDeEnvio;
                }
                ordemDePagamentoManual = pagamentosManualAtt;
            }
            else
            {
                // Only the first operator recorded for the order is used.
                var operadores = PagamentosServicos.OperadorDaOrdemDePagamentoManual.Buscar().Where(x => x.CodigoDaOrdemDePagamentoManual == retorno.CodigoOrdemDePagamentoManual).FirstOrDefault().CodigoDoOperador;

                ordemDePagamentoManual = OrdemDePagamentoManual.Factory.AdicionarOperador(retorno.CodigoOrdemDePagamentoManual, new OperadoresDaOrdemDePagamentoManual(operadores), retorno.CodigoSituacao);
            }

            // Reached when the stored lookup or the factory gives null; nothing is saved in that
            // case.
            if (ordemDePagamentoManual == null)
                throw new Exception("Nao foi possível atualizar a ordem de pagamento");

            PagamentosServicos.OrdemDePagamentoManual.Atualizar(ordemDePagamentoManual);
        }

        /// <summary>
        /// Turns the slips found for manual payment into Pagamento records and saves them, then
        /// updates their situation.
        /// </summary>
        private void AtualizarSituacaoDosBoletos(IEnumerable<IGrouping<DateTime?, Boleto>> boletoComContasAPagar, int contrato)
        {
            // Existing payments are loaded only for the slips in the first date group, but every
            // slip across all groups is then processed. A slip without a loaded payment gets a new
            // Pagamento whose Codigo is its BoeKey.
            var boletos = boletoComContasAPagar.First();
            var pagamentosDoboleto = PagamentosServicos.Pagamento.Buscar(true).Where(o => boletos.ToList().Exists(x => x.BoeKey == o.BoletoId)).ToList();

            var pagamentosRetorno = new List<Pagamento>();

            foreach (var b in boletoComContasAPagar.SelectMany(o => o))
            {
                var status = new BoletoStatus();
                // Liquidado maps to Pago, Cancelado and Estorno map to Cancelado, and any other
                // situation maps to Gerado.
                switch (b.BoletoSituacaoEnum)
                {
                    case BoletoSituacao.Liquidado:
                        status = BoletoStatus.Pago;
                        break;
                    case BoletoSituacao.Cancelado:
                    case BoletoSituacao.Estorno:
                        status = BoletoStatus.Cancelado;
                        break;
                    default:
                        status = BoletoStatus.Gerado;
                        break;
                }


                var pagamentoTemp = pagamentosDoboleto.FirstOrDefault(x => x.BoletoId == b.BoeKey);
                if (pagamentoTemp == null)
                {
                    pagamentoTemp = new Pagamento();
                    pagamentoTemp.Codigo = b.BoeKey;

                }
                pagamentoTemp.BoletoId = b.BoeKey;
                pagamentoTemp.BoletoSituacao = b.BoletoSituacaoEnum;
                pagamentoTemp.Observacao = b.Observacao;
                pagamentoTemp.AutenticacaoPagamento = b.AutenticacaoPagamento;
                pagamentoTemp.NossoNumeroBanco = b.NossoNumeroBanco;
                pagamentoTemp.Status = status;
                pagamentoTemp.ContaPagarId = b.ContaPagarId;
                pagamentoTemp.DataPagamento = b.DataPagamento;
                pagamentosRetorno.Add(pagamentoTemp);
            }

            // Field values are saved first, then the situation update runs on the same list.
            if (pagamentosRetorno.Count > 0)
            {
                PagamentosServicos.Pagamento.Atualizar(pagamentosRetorno);
                PagamentosServicos.Pagamento.AtualizarSituacao(pagamentosRetorno);
            }
        }

        /// <summary>
        /// Updates the payment orders tied to the return, unless
        /// ExisteContaAPagarExcluidaOuSemSefipe reports true for its slip numbers.
        /// </summary>
        private void AtualizarSituacaoDasOrdensDePagamentoVinculadas(RetornoDeOrdemDePagamento retorno)
        {
            var contratos = PagamentosServicos.ContratoBancarioDePagamento.Buscar();
            var contrato = contratos.FirstOrDefault(c => c.Codigo == retorno.CodigoDoContrato);

            var existeContaExcluida = false;
            // The check runs only on the distinct slip numbers of occurrences that have one; a
            // return with none goes straight to the update.
            if (retorno?.Ocorrencias?.Any(r => r.NumeroDoBoleto > 0) == true)
            {
                existeContaExcluida = PagamentosServicos.ItensDoBoletoUnificado.ExisteContaAPagarExcluidaOuSemSefipe(retorno.Ocorrencias.Where(r => r.NumeroDoBoleto > 0).Select(o => o.NumeroDoBoleto).Distinct().ToList());
            }

            if (!existeContaExcluida)
            {
                // The factory computes the new order states using the company of the return's
                // contract; only a non-empty result is saved.
                var ordensDePagamentoAtualizadas = PagamentosServicos.OrdemDePagamento.Factory.AtualizarSituacaoDaOrdemDePagamento(retorno, contrato.CodigoEmpresa);
                if (ordensDePagamentoAtualizadas?.Count > 0)
                    PagamentosServicos.OrdemDePagamento.Atualizar(ordensDePagamentoAtualizadas);
            }
        }

        /// <summary>
        /// Fills in missing slip numbers on the occurrences, then copies payment details from each
        /// occurrence onto its stored Pagamento and saves them.
        /// </summary>
        private void SalvarOcorrenciasDaOrdemDePagamento(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrencias, int filialId, RetornoDeOrdemDePagamento retorno)
        {
            foreach (var o in ocorrencias)
            {
                // Convert.ToInt32(0M) is 0, so this targets occurrences without a slip number.
                // They take the BoeNum of the slip whose BoeKey equals Boleto, or stay 0.
                if (o.NumeroDoBoleto == Convert.ToInt32(0M))
                {
                    var boleto = PagamentosServicos.Boleto.Buscar(true).FirstOrDefault(x => x.BoeKey == o.Boleto);
                    o.NumeroDoBoleto = boleto?.BoeNum ?? 0;
                }
            }

            // Only occurrences without a payment code contribute slip ids; the payments must also
            // be non-cancelled and belong to the given branch.
            var boletoIds = ocorrencias.Where(o => o.CodigoDoPagamento == 0).Select(b => (long)b.Boleto).ToList();
            var pagamentos = PagamentosServicos.Pagamento.Buscar(true).Where(x => boletoIds.Contains(x.BoletoId) && x.Status != BoletoStatus.Cancelado && x.FilialId == filialId);
            // Selects the occurrences whose Boleto matches one of those payments.
            var ocorrenciasComDetalhesDePagamentosDeBoletos = ocorrencias.Where(o => pagamentos.Any(p => p.BoletoId == o.Boleto));

            // With a file code, the payment also records the stored file's Nome as ControleId;
            // otherwise the same fields are copied without it.
            if(retorno.ArquivoCodigo > 0)
            {
                var arquivoRetorno = PagamentosServicos.ArquivoDeRetornoDeOrdemDePagamento.Buscar(true).Where(x => x.Codigo == retorno.ArquivoCodigo).FirstOrDefault();
                foreach (var boletoComContasAPagar in ocorrenciasComDetalhesDePagamentosDeBoletos)
                {
                    var pagamento = pagamentos.FirstOrDefault(p => p.BoletoId == boletoComContasAPagar.Boleto);
                    pagamento.Codigo = boletoComContasAPagar.CodigoDoPagamento;
                    pagamento.TipoPagamento = boletoComContasAPagar.FormaDePagamento;
                    pagamento.TipoDocumento = boletoComContasAPagar.DocumentoDePagamento;
                    pagamento.AutenticacaoPagamento = boletoComContasAPagar.CodigoDoLote;
                    pagamento.DataPagamento = boletoComContasAPagar.DataDePagemento;
                    pagamento.ControleId = arquivoRetorno.Nome;
                }

            }
            else
            {
                 foreach (var boletoComContasAPagar in ocorrenciasComDetalhesDePagamentosDeBoletos)
                 { 
                        var pagamento = pagamentos.FirstOrDefault(p => p.BoletoId == boletoComContasAPagar.Boleto);
                        pagamento.Codigo = boletoComContasAPagar.CodigoDoPagamento;
                        pagamento.TipoPagamento = boletoComContasAPagar.FormaDePagamento;
                        pagamento.TipoDocumento = boletoComContasAPagar.DocumentoDePagamento;
                        pagamento.AutenticacaoPagamento = boletoComContasAPagar.CodigoDoLote;
                        pagamento.DataPagamento = boletoComContasAPagar.DataDePagemento;
                 }
            }
            // Saves the payments found, whether or not any field was copied onto them.
            PagamentosServicos.Pagamento.Atualizar(pagamentos);
        }
    }
}
