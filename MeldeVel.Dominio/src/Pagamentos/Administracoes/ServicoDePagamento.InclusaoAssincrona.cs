/*
 * Registers a boleto payment and, unless the contract skips it, its accounting side. First it
 * validates the payment against its contract, fills in its status, dates and log file name, and
 * provisions it through _todosOsBoletos. The method returns an empty string early when
 * GerarCPGQuandoNaoForSelecionarAFVNoPagamento is off and no related document is a supplier
 * advance. Otherwise it builds compensation journal entries per transitional branch and creates a
 * PagamentoParcela record per installment for the current operation number. From those records it
 * stores one ContaPagar, adds risk-sacado entries, stores every journal entry against a
 * LancamentoPagamento, and reduces AFV per operation number.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TiposDeRecebimento = MeldeVel.Dominio.Pagamentos.Enums.TiposDeRecebimentoEnum;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        #region Incluir
        /// <summary>
        /// Returns an empty string when the accounting part is skipped, otherwise "Log: " plus
        /// pagamento.Log if EhValido passes, or pagamento.LogExecucao if it fails; any exception
        /// stops the flow at the stage reached.
        /// </summary>
        public async Task<string> IncluirAsync(Boleto pagamento)
        {
            #region Validar Pagamento e Adicionar Pré-log

            if (pagamento == null)
            {
                throw new IntegrationBankException(MensagensDeErroRecursos.ERR001, "Pagamento");
            }

            // The contract drives the rest of the flow: its bank account, consolidation flag,
            // branches, LcArcfs and ConvenioMestre are all read below.
            var contrato = _servicoDoContrato.ObterPor(pagamento.CodigoDoContrato, true);
            VerificaSeSerraNecessarioRessetarTodasAsSelecoes(contrato, pagamento.Parcelas);

            // Throws on an invalid payment before any of the store calls further down.
            pagamento.ValidateAndThrow();
            var meioDePagamento = pagamento.MeioDePagamento;

            var contaBancariaEmpresa = _todosOsPlanosContasBancarias.ObterPorNumeroDeConta(contrato.ContaBancariaEmpresa);
            // The ledger account is required because every compensation entry credits it.
            if (contaBancariaEmpresa == null || contaBancariaEmpresa.ContaContabil == null)
            {
                throw new IntegrationBankException(MensagensDeErroRecursos.ERR069);
            }

            // The consolidated list replaces the original before anything else reads it, so the
            // risk check, branch groups and records below all see it.
            if (contrato.ConsolidacaoDePagamento)
            {
                pagamento.Parcelas = ObterParcelasConsolidasAgrupadasPor(pagamento.Parcelas);
            }
            var tipoDeParcelas = pagamento.Parcelas.SelectMany(parcela => parcela.TiposDeParcelas);
            // An AntecipacaoRiscoSacado installment must be paid alone: two installments where
            // either carries that type throw ERR061, while a single such installment passes.
            if (tipoDeParcelas.Contains(TiposDeRecebimento.AntecipacaoRiscoSacado) && pagamento.Parcelas.Count > 1)
                throw new IntegrationBankException(MensagensDeErroRecursos.ERR061);

            #region Verificar Dias Úteis

            var meioDPagamento = pagamento.MeioDePagamento;
            var dataDePagamento = meioDPagamento.DataDePagamento.Date;
            var dataFinalRenegociadaAte = meioDPagamento.DataFinalRenegociadaAte;
            // ProcessarEm equal to DateTime.MinValue counts as unset, so the payment date is used,
            // or DateTime.MinValue again when that is null; it is read here, before DataPagamento
            // is overwritten below.
            var dataProcessamento = meioDPagamento.ProcessarEm == DateTime.MinValue
                ? pagamento.DataPagamento.GetValueOrDefault()
                : meioDPagamento.ProcessarEm;
            var ehAntecipacao = pagamento.EhAntecipacao;
            var dataRealVencimento = pagamento.DataRealVencimento;

            #endregion

            #region Montar Log

            // From here DataPagamento holds the payment medium's date with the time stripped.
            pagamento.DataPagamento = dataDePagamento;
            pagamento.ContratoBancario();
            pagamento.LimiteDePagamentoAte(pagamento.FormaDePagamentoBancoEnum, trjPagamento: true);
            pagamento.TipoDePagamentoBanco();

            pagamento.MudarStatusPara(StatusPagamentoEnum.ProvisionamentoDePagamento);

            // Null stays null and DateTime.MinValue becomes null, so an unset date leaves an empty
            // middle segment in the file name and makes the zero-total check later see no value.
            dataFinalRenegociadaAte = dataFinalRenegociadaAte == null
                    ? dataFinalRenegociadaAte
                    : meioDPagamento.DataFinalRenegociadaAte == DateTime.MinValue
                        ? null
                        : meioDPagamento.DataFinalRenegociadaAte;

            // The same name is stored on the payment here and on the ContaPagar later, which links
            // both to this log.
            _log.FileName =
                $"{contrato.ContratoBancarioDePagamentoId}_{dataFinalRenegociadaAte}_{pagamento.TipoPagamentoEnum.GetDescription()}";
            pagamento.ArquivoId = _log.FileName;
            pagamento.MoverLogDoPagamentoPara(_log);

            #endregion 

            #region Integracao POR1

            var parcelasUtilizadas = ObterParcelasUtilizadasParaCalculoDoValorLiquido(pagamento.Parcelas);

            // Keeps the payment's calendar day but takes the current clock time, so a payment on
            // day D called at 14:32:05 is recorded as day D at 14:32:05.
            _todosOsBoletos.Efetuar(parcelasUtilizadas, pagamento.Status, pagamento.MeioDePagamento.Projeto, pagamento,
                false, new DateTime(pagamento.DataPagamento.Value.Year, pagamento.DataPagamento.Value.Month, pagamento.DataPagamento.Value.Day, DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second));

            #endregion

            #endregion

            #region Integrar Pagamento SAP

            // Installments without a related document are dropped; this list only feeds the early
            // return below.
            var documentosRelacionados = pagamento.Parcelas.Select(x => x.As<ParcelaParaRecebimento>().ObterDocumentoRelacionado()).Where(x => x != null).ToList();

            //ignora criacao de CPG quando nao for selecionado faturas AFV no pagamento
            if (!contrato.GerarCPGQuandoNaoForSelecionarAFVNoPagamento && !documentosRelacionados.Any(x => x.IsDocumentoDeAdiantamentoParaFornecedor()))
                return String.Empty;

            // Shared by the branch loop, the risk-sacado step and the final journal loop; its
            // entries get their ContaPagar and journal ids filled in later.
            var lancamentosPagamento = new List<LancamentoPagamento>();

            decimal totalDaCompensacaoDecimo = default;

            // Never changed in this method, so every LancamentoPagamento created here gets return
            // code 0.
            var codigoRetorno = 0;

            // Looked up once and reused for every record in the risk-sacado step.
            var parceiroRiscoSacado = _todosOsBusinessPartners.ObterParceiroDePorNome(contrato.LcArcfs);

            #region Agrupar Parcelas

            var parcelasAgrupadas = pagamento.Parcelas
                    .GroupBy(parcela => parcela.CodigoDaFilial)
                    .ToList();

            var listaLancamentoCompensacao = new List<LancamentoContabil>();
            var lancamentoCompensacao = new List<LancamentoContabilLinha>();
            var listaLancamentoContabilRiscoSacado = new List<LancamentoContabil>();

            parcelasAgrupadas.ForEach(grupo =>
            {
                // The branch is looked up from the group key, so each group resolves its own
                // branch.
                var filial = contrato.Filiais.FirstOrDefault(x => x.FilialId == grupo.Key);

                // Only installments of branches listed in the contract and marked Transitoria
                // produce a compensation entry; other groups add nothing.
                if (filial == null)
                    return;

                if (!filial.Transitoria)
                    return;

                var parcelasDaOrigem = grupo.ToList();

                // Falls back to the due date when no processing date is known, and the same value
                // fills all four dates of the entry.
                var dataLancamento = dataProcessamento != DateTime.MinValue
                    ? dataProcessamento
                    : pagamento.DataVencimento;

                var compensacao = new LancamentoContabil
                {
                    DataVencimento = dataLancamento,
                    DataLancamento = dataLancamento,
                    DataDocumento = dataLancamento,
                    DataReferencia = dataLancamento,
                    Referencia = pagamento.DocumentoId.ToString()
                };

                parcelasDaOrigem.ForEach(parcela =>
                {
                    var observacao = ObterObservacaoDiario(parcela, filial.ObservacaoLcm);

                    // Overwritten for each installment, so the entry keeps the note of the last
                    // installment in its group.
                    compensacao.Historico = observacao;

                    // Each installment adds a balanced pair: a 150.00 installment debits
                    // filial.ContaDebito 150.00 and credits the company bank ledger account
                    // 150.00.
                    lancamentoCompensacao.Add(new LancamentoContabilLinha
                    {
                        FilialId = contrato.CodigoDaFilial,
                        ContaContabil = filial.ContaDebito,
                        ValorDebito = parcela.TotalDoPagamento
                    });

                    lancamentoCompensacao.Add(new LancamentoContabilLinha
                    {
                        FilialId = contrato.CodigoDaFilial,
                        ContaContabil = contaBancariaEmpresa?.ContaContabil,
                        ValorCredito = parcela.TotalDoPagamento
                    });

                    // While the list is empty the installment creates the entry; after that, an
                    // installment only refreshes the note, type and payment number of an entry
                    // with its branch code.
                    if (lancamentosPagamento.Any())
                    {
                        var lancamentoExistente = lancamentosPagamento.FirstOrDefault(l => l.CodigoDaFilial == parcela.CodigoDaFilial);
                        if (lancamentoExistente == null) return;
                        lancamentoExistente.Observacao = observacao;
                        lancamentoExistente.TipoLancamento = TipoLancamentoPagamentoEnum.LiquidacaoMutuo.GetDescription();
                        lancamentoExistente.NumeroPagamento = pagamento.BoeKey;
                    }
                    else
                    {
                        lancamentosPagamento.Add(new LancamentoPagamento
                        {
                            CodigoParcela = parcela.NumeroInterno,
                            TipoLancamento = TipoLancamentoPagamentoEnum.LiquidacaoMutuo.GetDescription(),
                            NumeroPagamento = pagamento.BoeKey,
                            NumeroParceiro = parcela.CodigoFornecedor,
                            NomeParceiro = parcela.NomeFornecedor,
                            CodigoDaFilial = parcela.CodigoDaFilial,
                            Observacao = observacao,
                            CodigoRetorno = codigoRetorno.To<int>()
                        });
                    }
                });

                // The line list is emptied after each group, so each entry gets only its own
                // group's lines.
                compensacao.Linhas.AddRange(lancamentoCompensacao);
                lancamentoCompensacao.Clear();
                listaLancamentoCompensacao.Add(compensacao);
            });

            #endregion

                // With a zero payment total and a renegotiation date, BoeSum is credited to the
                // contract's advance account on the first compensation entry, and the same amount
                // goes to the ContaPagar; otherwise that amount stays 0.
                if (meioDePagamento.TotalDoPagamento == 0 && dataFinalRenegociadaAte.HasValue)
                {
                    totalDaCompensacaoDecimo = pagamento.BoeSum;
                    var contaContaMatrizFiliais = _todosOsContratosDeConvenios.ObterContaAntecipacVndrPorFilialEContrato(pagamento.CodigoDaFilial, contrato);
                    listaLancamentoCompensacao.First().Linhas.Add(new LancamentoContabilLinha
                    {
                        FilialId = contrato.CodigoDaFilial,
                        ContaContabil = contaContaMatrizFiliais,
                        ValorCredito = totalDaCompensacaoDecimo
                    });
                }

                #region Criar Pagamento no SAP

                // Non-null only for a tax without barcode, which takes away the public-company tax
                // reason for compensation below.
                var tributoSemCodigoDeBarras = meioDePagamento as MeioDePagamentoTributoSemCodigoDeBarra;
                var parcelasDoPagamento = new List<PagamentoParcela>();

            // Distinct removes duplicates by Parcela's equality, so each distinct installment gets
            // at most one new record here.
            pagamento.Parcelas.Distinct().ToList().ForEach(parcela =>
            {
                var pagamentosDaParcela = _todosOsPagamentoParcela.ObterTodosPorParcela(parcela.NumeroInterno);

                parcela.AlterarFluxoParaPago(pagamento.CodigoDaFilial);
                parcela.ContratoId = pagamento.CodigoDoContrato;

                var requerCompensacao = (parcela.EhTributoEmpresaPublica() && tributoSemCodigoDeBarras == null) ||
                                        (parcela.TemTributoMusica);

                // Installments that already have a record with the current operation number are
                // skipped, so repeating the call within one operation adds no second record.
                if (!(pagamentosDaParcela.IsValuable() && pagamentosDaParcela.Any(x => x.OperationNumber == _log.OperationNumber)))
                {
                    var pagamentoParcela = new PagamentoParcela(_log)
                    {
                        ParcelaId = parcela.NumeroInterno,
                        CodigoDaFilial = parcela.CodigoDaFilial,
                        ConfigurarValoresTemporarios = !requerCompensacao
                    };
                    _todosOsPagamentoParcela.Incluir(pagamentoParcela);
                    parcelasDoPagamento.Add(pagamentoParcela);

                    parcela.ObservacaoParaPagamento = $"Liquidação de {_log.OperationNumber}";
                }
            });

            // Built only from the records created in this call.
            var contaPagar = new ContaPagar(parcelasDoPagamento, pagamento.Status, meioDePagamento,
                contaBancariaEmpresa, dataProcessamento, lancamentosPagamento, null, 0M, totalDaCompensacaoDecimo);

            contaPagar.ArquivoId = _log.FileName;

            _todosOsContaPagarDoSap.Incluir(contaPagar);

            #region Verifica se houve algum erro de Excessão

            // A positive error code aborts here, after the ContaPagar store call and the
            // installment records were already written.
            if (contaPagar.CodigoDoErro > 0)
            {
                throw new Exception(contaPagar.MensagemExcessao);
            }

            #endregion

            #region Atualizar Campos POR1

            pagamento.ContaPagarId = contaPagar.NumeroInterno;
            // DataPagamento now takes the posting date of the stored ContaPagar.
            pagamento.DataPagamento = contaPagar.DataDeLancamento;

            var parcelasDaFilial = ObterParcelasDaFilial(parcelasDoPagamento, contaPagar.CodigoDaFilial);
            if (parcelasDaFilial.Any())
            {
                // The filtered records get the ContaPagar number, pass through the risk-sacado
                // step, and are then saved together in one update.
                parcelasDaFilial.ForEach(parcela =>
                {
                    parcela.ContaPagarId = contaPagar.NumeroInterno;

                    var (lancamentoContabil, lancamentoPagamento) =
                        ObterLcmParceiroEContaDoRiscoSacadoSeNecessario(parceiroRiscoSacado,
                            contrato, parcela, lancamentosPagamento, pagamento, codigoRetorno,
                            dataDePagamento, ehAntecipacao, dataRealVencimento);

                    // A null payment entry means this record needs no risk-sacado posting, so
                    // neither list grows.
                    if (lancamentoPagamento == null)
                    {
                        return;
                    }

                    listaLancamentoContabilRiscoSacado.Add(lancamentoContabil);
                    lancamentosPagamento.Add(lancamentoPagamento);
                });
                _todosOsPagamentoParcela.Atualizar(parcelasDaFilial);
            }

            #endregion

            #region Atualizar CPG

            // Called after the risk-sacado entries are appended, so those entries are passed to it
            // as well.
            PreencherContasAPagarDoLancamentoPagamento(lancamentosPagamento, contaPagar);

            #endregion

            #region Atualizar LCM

            // Compensation entries are stored first, then risk-sacado ones; each new id goes to
            // the first LancamentoPagamento still holding IdLancamentoContabil 0, so ids pair with
            // entries by position in the list.
            listaLancamentoCompensacao.AddRange(listaLancamentoContabilRiscoSacado);
            listaLancamentoCompensacao.ForEach(lancamentoContabil =>
            {
                var idLancamentoContabil = _todosOsLancamentosContabil.Incluir(lancamentoContabil);
                var lancamentoPagamento = lancamentosPagamento.FirstOrDefault(l => l.IdLancamentoContabil == 0);
                if (lancamentoPagamento != null)
                    lancamentoPagamento.IdLancamentoContabil = idLancamentoContabil;
            });

            #endregion
            #endregion

            // A Pix key is accepted only when some installment is of type
            // TrataRecebimentoConsorcio; otherwise this throws after all the writes above.
            bool validarPix
            = pagamento.Parcelas.Any(x => x.TiposDeParcelaEnum.Contains(TiposDeRecebimentoEnum.TrataRecebimentoConsorcio));

            if (pagamento.MeioDePagamento.ChaveDePixParaPagamento != TipoChavePixEnum.NENHUM && !validarPix)
                throw new IntegrationBankException(MensagensDeErroRecursos.ErroPagamentoPix);

            // AFV is reduced once per distinct operation number; a card payment with a total of
            // zero or less that has a TrjPagamento for its code uses the variant that also takes
            // that log id.
            pagamento.Parcelas.Select(p => p.OperationNumber).GroupBy(p => p).Select(p => p.Key).ToList().ForEach(oprNum =>
            {
                if (pagamento.MeioDePagamento is MeioDePagamentoCartao cartao && cartao.TotalDoPagamento <= 0 && _trjPagamento.ObterPorOrigemId(cartao.CodigoPagamento) is TrjPagamento trjPagamento)
                    _servicoDeConvenio.AbaterAFVMvt(contrato.ConvenioMestre.Id, oprNum, trjPagamento.LogId);
                else
                    _servicoDeConvenio.AbaterAFV(contrato.ConvenioMestre.Id, oprNum);

            });

            return EhValido(pagamento.EhAntecipacao, pagamento.UtilizaLimiteBancario, pagamento.ObterParcelasDoBoleto(), pagamento.CodigoDoContrato, pagamento.FormaDePagamentoBancoEnum, pagamento.ObterValorTotalDasParcelas())
                    ? $"Log: {pagamento.Log}"
                    : pagamento.LogExecucao;
            #endregion
        }       
       #endregion
    }
}
