using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Tipos.Extensoes;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using static MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    /// <summary>
    /// Serviço responsável por manipular os arquivos de retorno de pagamentos.
    /// </summary>
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        #region Chamado pelo veridiar retorno - agrupa
        private void GerarLancamentosContaTransitoria(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrencias, ContratoBancarioDePagamento contrato)
        {
            /// -------------------------------------- INICIO - DEBITO CONTA TRANSITÓRIA --------------------------------------
            // agrupar por tipo de pagamento (TED OU TRIBUTO) e criar um lançamento contábil
            // buscar qual a conta bancária que realizou o pagamento do lote
            /// ----------------------------------------------------------------
            if (!contrato.AgrupaBaixaTipoPag) return;

            // The company bank account is matched on bank, agency and account of the contract,
            // compared without leading zeros and check digits. Its ledger account receives the
            // credit line of every group.
            var ctbsEmp = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string>() { contrato.CodigoDoBanco });
            var ctBEmpresa = ctbsEmp?.FirstOrDefault(ctw => ctw.CodigoDoBanco == contrato.CodigoDoBanco && ctw.NumeroDaAgencia?.Trim().TrimStart('0').Split('-')[0] == contrato.Agencia?.Trim().TrimStart('0').Split('-')[0] && ctw.NumeroDaConta?.Trim().TrimStart('0').Split('-')[0] == contrato.ContaCorrente?.Trim().TrimStart('0').Split('-')[0]);

            var ocorrenciasKeys = ocorrencias.Select(o => (long)o.Boleto).ToList();
            List<Boleto> boletos = _servicoDePagamento.ObterPor(ocorrenciasKeys, false);
            // Slips without a payment date cannot be dated in an entry, so they are left out of
            // the grouping.
            var boletosAgrupar = boletos.Where(t => t.DataPagamento != null);

            if (boletosAgrupar.Any())
            {
                // One journal entry is created per payment date, because the date becomes both the
                // reference and the due date of the entry.
                var boletoPorDtPagamento = boletosAgrupar.GroupBy(tp => tp.DataPagamento).ToList();

                foreach (var grupDtPagamento in boletoPorDtPagamento)
                {
                    //precisa ser contido em try para que se ocorra erro ao criar lançamento contábil e atualizar ocorrencias passa pro próximo boleto sem efetuar commit
                    try
                    {
                        var lancamentosSap = new List<LancamentoPagamento>();
                        var ocorrenciasLancamentosSAP = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();
                        var lancamentosContabilLinha = new List<LancamentoContabilLinha>();

                        var lancamentCont = new LancamentoContabil();

                        // Only occurrences whose slip key belongs to this payment-date group
                        // receive the journal entry id, so occurrences of slips without a payment
                        // date are left untouched.
                        var todasAsOcorrenciasDoBoletoAgrupado = ocorrencias.Where(o => grupDtPagamento.Select(b => b.BoeKey).Contains(o.Boleto)).ToList();
                        //todas as ocorrências no boleto são as mesmas então não precisa distinguir qual é.
                        var idRetornoPagto = todasAsOcorrenciasDoBoletoAgrupado.FirstOrDefault().RetornoPagamento_Id;

                        lancamentCont.DataReferencia = grupDtPagamento.Key.Value;
                        lancamentCont.DataVencimento = grupDtPagamento.Key.Value;
                        lancamentCont.Historico = string.Format("Retorno bancário de pagamento ID [{0}]", idRetornoPagto);

                        // Each payment-type group adds one debit line per branch and one credit
                        // line to the company bank account for the group total. Example: TED slips
                        // of 100 in branch 1 and 50 in branch 2 give debits of 100 and 50 and a
                        // credit of 150, so every group balances on its own and the whole entry
                        // balances.
                        foreach (var boletoTipoPagamento in grupDtPagamento.ToList().GroupBy(t => new { t.TipoMeioPagamentoEnum }))
                        {
                            string msg = string.Format("Retorno bancário de pagamento [{0}] ID [{1}]", boletoTipoPagamento.Key.TipoMeioPagamentoEnum.GetDescription(), idRetornoPagto);

                            foreach (var boletoGrupFilial in boletoTipoPagamento.GroupBy(gb => gb.CodigoDaFilial))
                            {
                                //agrupa por filial para encontrar a filial de contratoBancarioPagamento
                                var fili = contrato.Filiais.FirstOrDefault(f => f.FilialId == boletoGrupFilial.Key);

                                // The debit line is posted under the contract branch, not the slip
                                // branch; the slip branch only picks the transitory account.
                                lancamentosContabilLinha.Add(new LancamentoContabilLinha
                                {
                                    FilialId = contrato.CodigoDaFilial,
                                    ContaContabil = fili.ContaTransitoria,
                                    ValorDebito = boletoGrupFilial.Sum(b => b.BoeSum),
                                    Historico = msg
                                });
                            }
                            lancamentosContabilLinha.Add(new LancamentoContabilLinha
                            {
                                FilialId = contrato.CodigoDaFilial,
                                ContaContabil = ctBEmpresa.ContaContabil,
                                ValorCredito = boletoTipoPagamento.Sum(b => b.BoeSum),
                                Historico = msg
                            });
                        }
                        lancamentCont.Linhas.AddRange(lancamentosContabilLinha);

                        // The entry insert, the occurrence updates and the payment updates share
                        // one transaction. If any step throws, Complete is never reached and
                        // nothing is committed for this payment date.
                        using (IControleDeTransacao t = _controleDeTransacao.Crie())
                        {
                            var idLancamentoContabil = _todosOsLancamentosContabil.Incluir(lancamentCont);

                            //primeiro pagamento pois todos terão o mesmo id de lançamento contábil do sap
                            var pgtoComLancSAP = lancamentosSap.FirstOrDefault(s => s.Status == LancamentosDoPagamentoStatus.GeradoTransitoria);
                            if (pgtoComLancSAP != null)
                                pgtoComLancSAP.IdLancamentoContabil = idLancamentoContabil;

                            todasAsOcorrenciasDoBoletoAgrupado.ForEach(boleto => { boleto.LancamentoContabilTransitoria = idLancamentoContabil; });
                            _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(todasAsOcorrenciasDoBoletoAgrupado);

                            var pagamentosDoBoletos = _todosOsPagamento.ObterPor(grupDtPagamento.Select(o => (long)o.BoeKey).ToList());
                            pagamentosDoBoletos.ForEach(o => { o.IdLancamentoContabilTransferencia = idLancamentoContabil; });
                            _todosOsPagamento.Atualizar(pagamentosDoBoletos);

                            t.Complete();
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure marks the slips and the stored occurrences of the current date
                        // group with the exception text; the remaining date groups are still processed.
                        var ocorrenciasDoGrupoComErro = ocorrencias.Where(o => grupDtPagamento.Select(b => b.BoeKey).Contains(o.Boleto)).ToList();
                        ocorrenciasDoGrupoComErro.ForEach(o => { o.LogDoProcessamento = e.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento); });
                        _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrenciasDoGrupoComErro);
                        foreach (Boleto boleto in grupDtPagamento)
                        {
                            boleto.LogValidacao = e.ToString();
                        }
                    }
                }
            }
        }
        #endregion

        #region Chamado pelo process  >>>   >>>  pelo web serice  >>> 

        void EnviarEAnexarComprovanteCasoNecessario(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia)
        {
            //busca o pagamento e suas ocorrências
            Boleto boletoComOcorrencia = ObterBoletoComOcorrencia(ocorrencia);
            Boleto boletoCompleto = _servicoDePagamento.ObterPor(boletoComOcorrencia.BoeKey);

            // A missing contract counts as "do not send".
            var enviarComprovante = contrato?.EnviarComprovanteProcessamentoRetorno ?? false;
            _servicoComprovanteDePagamento.ChamadoPeloServico = ChamadoPeloServico;
            if (enviarComprovante)
                _servicoComprovanteDePagamento.EnviarEmailComprovante(new List<Boleto> { boletoCompleto });

            //anexa os pagamentos atualizados no banco e enviados ao envio de email, pois caso o envio de email esteja desligado, o pagamento ainda será anexado
            //anexa os pagamentos atualizados no banco pois o retorno de pagamento foi alterado
            var anexarComprovante = contrato?.AnexarComprovanteDocumentos ?? false;
            // Receipts are generated for attachment only when email is off. When email is on, the
            // sending path is expected to produce the receipt itself, so generating here too would
            // duplicate it.
            if (!enviarComprovante & anexarComprovante)
                _servicoComprovanteDePagamento.GerarComprovantes(new List<Boleto> { boletoCompleto });
        }

        #endregion



        #region Métodos referentes as situações que o pagamento pode ter

        /// <summary>
        /// Cancelar o processo quando a previsão de pagamento é cancelada
        /// </summary>
        /// <param name="contrato"></param>
        /// <param name="ocorrencia"></param>
        /// <param name="boletos"></param>
        /// <param name="restricaoDeLancamento"></param>
        /// <param name="listaDeOcorrenciasComErros"></param>
        void CancelamentoDaPrevisao(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, List<Boleto> boletos, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrenciasComErros = null)
        {
            // Only a settlement still in generated status is moved to cancelled.
            AtualizarBaixaDeBoleto(StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Cancelado, contrato, ocorrencia, boletos, listaDeOcorrenciasComErros, restricaoDeLancamento);
        }

        /// <summary>
        /// Efetua o estorno da previsão de pagamento
        /// </summary>
        /// <param name="contrato"></param>
        /// <param name="ocorrencia"></param>
        /// <param name="boletos"></param>
        /// <param name="restricaoDeLancamento"></param>
        /// <param name="listaDeOcorrenciasComErros"></param>
        void EstornoDaPrevisao(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, List<Boleto> boletos, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrenciasComErros = null)
        {
            // A reversal first takes the paid settlement back to generated and then cancels it.
            // The two steps must stay in this order, because the second one expects the generated
            // status left by the first. After that the payable is cancelled.
            var errosDoEstorno = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();
            AtualizarBaixaDeBoleto(StatusDasTransacaosDeBaixa.Pago, StatusDasTransacaosDeBaixa.Gerado, contrato, ocorrencia, boletos, errosDoEstorno, restricaoDeLancamento);
            if (errosDoEstorno.Any())
            {
                listaDeOcorrenciasComErros?.AddRange(errosDoEstorno);
                return;
            }
            AtualizarBaixaDeBoleto(StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Cancelado, contrato, ocorrencia, boletos, listaDeOcorrenciasComErros, restricaoDeLancamento);
            CancelarContasAPagar(boletos, ocorrencia);
        }

        /// <summary>
        /// Atualiza o boleto para a liquidação
        /// </summary>
        /// <param name="statusDeOrigem"></param>
        /// <param name="statusDeDestino"></param>
        /// <param name="contrato"></param>
        /// <param name="ocorrencia"></param>
        /// <param name="boletos"></param>
        /// <param name="listaDeOcorrenciasComErros"></param>
        /// <param name="restricaoDeLancamento"></param>
        void AtualizarBaixaDeBoleto(StatusDasTransacaosDeBaixa statusDeOrigem, StatusDasTransacaosDeBaixa statusDeDestino, ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, List<Boleto> boletos, List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrenciasComErros, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Errors are kept per occurrence: the message is stored, without line breaks and cut
            // to the log size, and the occurrence is queued as failed so the rest of the return
            // file continues.
            try
            {
                var boleto = boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto);
                // A missing real due date is passed as DateTime.MinValue.
                _servicoDePagamento.ProcessarBoletoPagamento(contrato, boleto, ocorrencia.Data, statusDeOrigem, statusDeDestino, restricaoDeLancamento, codigoRetorno: null, ehAntecipacao: false, ocorrencia.DataRealVencimento ?? DateTime.MinValue);
                var boletoComOcorrencia = ObterBoletoComOcorrencia(ocorrencia);
                AtualizarSituacaoBoleto(new List<Boleto>() { boletoComOcorrencia });
            }
            catch (Exception ex)
            {
                ocorrencia.LogDoProcessamento = ex.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento);
                // The error list is optional here; when it is null the failure is recorded only in
                // the occurrence log.
                listaDeOcorrenciasComErros?.Add(ocorrencia);
            }
        }

        void BaixarBoletoIndividual(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, List<Boleto> boletos, List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrenciasComErros, RetornoDeOrdemDePagamento retorno, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            try
            {
                // Occurrences with status 9 are skipped without settling anything.
                if (ocorrencia.Status == 9) return;

                var boleto = boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto);
                // An occurrence whose slip is not among the loaded slips is ignored silently and
                // not reported as an error.
                if (boleto == null) return;

                var baixarRetorno = ocorrencia.Situacao == 9; //Código 9 é baixa
                _servicoDePagamento.ChamadoPeloServico = ChamadoPeloServico;
                // The payment is always taken from generated to paid. The return code is passed as
                // the remittance return id, and the situation is updated only for situation code
                // 9.
                _servicoDePagamento.ProcessarBoletoPagamento(contrato, boleto, ocorrencia.Data, StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago, restricaoDeLancamento, retorno.Codigo.ToString(), baixarRetorno, ocorrencia.DataRealVencimento ?? DateTime.MinValue);

                var boletoComOcorrencia = ObterBoletoComOcorrencia(ocorrencia);

                //passa as chaves do conta a pagar para o boleto do retorno
                boletoComOcorrencia.ContaPagarId = boleto.ContaPagarId;
                boletoComOcorrencia.DataPagamento = ocorrencia.Data;

                // The payable key is copied to the occurrence only when it is missing or not
                // positive, so an existing key is never overwritten.
                if (ocorrencia.CodigoContasAPagar.To<int>() <= 0)
                {
                    ocorrencia.CodigoContasAPagar = boleto.ContaPagarId;
                    _todasAsOcorreceniasDeRetornoDePagamento.Atualizar(ocorrencia);
                }

                AtualizarSituacaoBoleto(new List<Boleto>() { boletoComOcorrencia });
            }
            catch (Exception ex)
            {
                ocorrencia.LogDoProcessamento = ex.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento);
                retorno.ErroDeProcessamento = true;
                // Unlike the cancel and reversal paths, this method needs a non-null error list
                // and marks the whole return as failed.
                listaDeOcorrenciasComErros.Add(ocorrencia);
            }
        }

        #region Atualizar boleto e pagamento com as ocorrencias
        /// <summary>
        /// Atualiza o boleto e os respectivos pagamentos com as ocorrências
        /// </summary>
        /// <param name="boletosComOcorrencia"></param>
        void AtualizarSituacaoBoleto(List<Boleto> boletosComOcorrencia)
        {
            // Payment situation and authorization are updated before the occurrence is added to
            // the payment history.
            _todosOsPagamento.AtualizacaoSituacaoEAutorizacaoPagamento(ObterPagamentosDosBoletos(boletosComOcorrencia));
            _servicoDePagamento.IncluirOcorreciaNoPagamento(boletosComOcorrencia);
        }

        /// <summary>
        /// Obtém os pagamentos dos boletos
        /// </summary>
        /// <param name="listaDeBoleto"></param>
        /// <returns></returns>
        List<Pagamento> ObterPagamentosDosBoletos(List<Boleto> listaDeBoleto)
        {
            var pagamentos = _todosOsPagamento.ObterPor(listaDeBoleto.Select(o => (long)o.BoeKey).ToList());
            var pagamentosRetorno = new List<Pagamento>();
            // Payments are collected in the order of the input slips. A slip key that appears
            // twice adds its payments twice, and slips without payments add nothing. Each payment
            // takes what the return gave its slip, which AtualizacaoSituacaoEAutorizacaoPagamento
            // writes: the situation with the status it stands for (as the online payments derive
            // it), the authentication, the bank's number, the payable and the payment date.
            listaDeBoleto.ForEach(o => pagamentosRetorno.AddRange(pagamentos.Where(p => p.BoletoId == o.BoeKey).Select(p =>
            {
                p.BoletoSituacao = o.BoletoSituacaoEnum;
                p.StatusId = (int)(o.BoletoSituacaoEnum switch
                {
                    BoletoSituacao.Liquidado => BoletoStatus.Pago,
                    BoletoSituacao.Cancelado or BoletoSituacao.Estorno => BoletoStatus.Cancelado,
                    _ => BoletoStatus.Gerado
                });
                p.AutenticacaoPagamento = o.AutenticacaoPagamento;
                p.NossoNumeroBanco = o.NossoNumeroBanco;
                p.ContaPagarId = o.ContaPagarId;
                p.DataPagamento = o.DataPagamento;
                return p;
            })));
            return pagamentosRetorno;
        }

        /// <summary>
        /// Obter as ocorrências vinda do retomrno de ordem de pagamento referente a um boleto
        /// </summary>
        /// <param name="ocorrencia"></param>
        /// <returns></returns>
        Boleto ObterBoletoComOcorrencia(OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia)
        {
            // The text written to the payment history has the form "code - description [return
            // id]", and its origin is marked as a remittance return.
            var ocorrenciaMoldadaParaOcorrenciaDoPagamento = new Administracoes.Ocorrencias.OcorrenciasDoPagamento()
            {
                ChaveBoleto = ocorrencia.Boleto,
                Origem = ((int)Administracoes.Ocorrencias.EnumOrigemOcorrenciaDoPagamento.RetornoRemessa),
                Ocorrencia = $"{ocorrencia.Ocorrencia} - {ocorrencia.DescricaoDaOcorrencia} [{ocorrencia?.RetornoPagamento_Id}]",
                UsuarioProcesso = ObterUsuarioDoProcesso(),
                DataProcesso = DateTime.Now
            };

            // This is a lightweight slip that carries only the return data, so that situation,
            // bank number, authentication, payable and payment date can be applied to the stored
            // slip without loading it.
            var boletoComOcorrencia = new Boleto()
            {
                BoeKey = ocorrencia.Boleto,
                NossoNumeroBanco = ocorrencia.NossoNumero,
                SituacaoDoBoleto = (short)ocorrencia.Situacao,
                AutenticacaoPagamento = ocorrencia.AutenticacaoDoPagamento,
                ContaPagarId = ocorrencia.CodigoContasAPagar ?? 0,
                DataPagamento = ocorrencia.Data,
                ListaDeOcorrenciasDoPagamento = new List<Administracoes.Ocorrencias.OcorrenciasDoPagamento> { ocorrenciaMoldadaParaOcorrenciaDoPagamento }
            };

            return boletoComOcorrencia;
        }

        /// <summary>
        /// Considera a situação dos pagamentos para decidir se receberá as ocorrências dos mesmos
        /// </summary>
        /// <param name="ocorrenciasAProcessar"></param>
        /// <param name="boletos"></param>
        /// <returns></returns>
        List<Boleto> ObterBoletosComOcorrencias(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasAProcessar, List<Boleto> boletos)
        {
            var todosBoletosComOcorrenciaDosPagamentos = new List<Boleto>();

            foreach (var ocorrencia in ocorrenciasAProcessar)
            {
                var boleto = boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto);

                // A slip that is already settled may only receive occurrences that settle it
                // again; any other situation is logged on the occurrence and skipped. A slip that
                // is not among the loaded slips is not blocked.
                if (boleto?.BoletoSituacaoEnum == BoletoSituacao.Liquidado && ocorrencia.Situacao != BoletoSituacao.Liquidado.To<int>())
                {
                    ocorrencia.LogDoProcessamento = $"Boleto [{boleto.BoeKey}] com situação [{boleto.BoletoSituacaoEnum.GetDescription()}] não pode se alterado para situação [{((BoletoSituacao)ocorrencia.Situacao).GetDescription()}]";
                    // The note is truncated to the log size, while the processing log keeps the
                    // full message.
                    ocorrencia.Observacao = ocorrencia.LogDoProcessamento.MaxLength(TamamhoLogProcessamento);
                    continue;
                }

                todosBoletosComOcorrenciaDosPagamentos.Add(ObterBoletoComOcorrencia(ocorrencia));
            }

            return todosBoletosComOcorrenciaDosPagamentos;
        }

        #endregion


        #endregion
    }
}
