/*
 * Moves existing payment forecasts (Boleto) from their bank contract to a new one, and also
 * cancels SAP boleto payables and records payment occurrences. TransferirPagamentoDeContrato
 * drives the transfer: for each boleto it checks the status and builds a copy bound to the new
 * contract with ObtemNovaPrevisaoDePagamento. UpdateFormaDePagamentoBanco and
 * UpdateDadosTransferencia then recompute the copy's bank and payment form, and one of the
 * Obtem... factories builds the payment method it links. Inside one transaction it cancels the old
 * payment and saves the new one. A failure on one boleto becomes a LogErroProcessoPagamento entry
 * and the loop moves on. The transfer also sets the service-wide EhTransferenciaDeContrato flag,
 * which this method never resets.
 */
using FluentValidation;
using FluentValidation.Internal;
using FluentValidation.Results;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Integridade;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Moves SAP boleto payables from Gerado to Cancelado, issuing one status transition per
        /// contract found in the list.
        /// </summary>
        private void CancelarPagamentos(List<ContaAPagarBoletoSap> listaDePagamento)
        {
            // When this parameter is set, nothing is cancelled and the repository is never called.
            if (_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap) return;

            // Grouping by Contrato yields one AtualizarStatus call per distinct contract key.
            foreach (var contratoGrupo in listaDePagamento.GroupBy(p => p.Contrato))
            {
                // The payment date is either the latest DataDeLancamento of the whole list, not
                // just this group, or today's date with no time part, chosen by
                // LancamentoPrevisaoDataPagamento.
                var dataPagamento = _parametrosPagamento != null && _parametrosPagamento.LancamentoPrevisaoDataPagamento ? listaDePagamento.Max(x => x.DataDeLancamento) : DateTime.Now.Date;
                // Payables are picked again by matching contract Codigo, so an item whose Contrato
                // is a different object with the same Codigo also lands in this transition.
                var ordemsDeContaAPagarBoletoSaps = listaDePagamento.Where(p => p.Contrato.Codigo == contratoGrupo.Key.Codigo).ToList();
                TransacaoDeStatusDeBaixa transacaoDeStatusDeBaixa = new TransacaoDeStatusDeBaixa()
                    {
                        StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
                        StatusDeDestino = StatusDasTransacaosDeBaixa.Cancelado,
                        DataPagamento = dataPagamento,
                        ContasAPagas = ordemsDeContaAPagarBoletoSaps,
                        Contrato = contratoGrupo.Key
                    };

                _todasAsTransacoesDeStatusDeBaixa.AtualizarStatus(transacaoDeStatusDeBaixa);
            }

        }

        /// <summary>
        /// Runs the injected Boleto validator and throws FluentValidation's ValidationException
        /// carrying every error when the result is invalid.
        /// </summary>
        void ValidateAndThrow(Boleto pagamento, params string[] ruleSet)
        {
            // A call with no ruleset arguments passes an empty array, not null, so a
            // RulesetValidatorSelector is still built; null is only reached by passing null
            // explicitly.
            var selector = ruleSet != null ? new RulesetValidatorSelector(ruleSet) : null;
            var vc = new ValidationContext<Boleto>(pagamento, new PropertyChain(), selector);

            ValidationResult result = _validatorDePagamento.Validate(vc);

            if(!result.IsValid)
            throw new ValidationException(result.Errors);
        }

        /// <summary>
        /// Gathers the occurrences of every boleto and saves them in one Incluir call.
        /// </summary>
        public void IncluirOcorreciaNoPagamento(List<Boleto> listaDeBoleto)
        {
            List<OcorrenciasDoPagamento> listaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>();
            foreach (var boleto in listaDeBoleto)
            {
                // Each occurrence is stamped with its owning boleto's BoeKey before saving, which
                // links it back to that boleto.
                boleto.ListaDeOcorrenciasDoPagamento.ForEach(o => o.ChaveBoleto = boleto.BoeKey);
                listaDeOcorrenciasDoPagamento.AddRange(boleto.ListaDeOcorrenciasDoPagamento);
            }

            _todasOcorrenciasDoPagamento.Incluir(listaDeOcorrenciasDoPagamento);
        }

        /// <summary>
        /// Same gathering as the Boleto overload, but for account-to-account transfers.
        /// </summary>
        public void IncluirOcorreciaNoPagamento(List<TransferenciaEntreConta> transferenciaEntreContas)
        {
            List<OcorrenciasDoPagamento> listaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>();
            foreach (var transferenciaEntreConta in transferenciaEntreContas)
            {
                // Each occurrence gets the transfer's Id as its key, which links it to that
                // transfer.
                transferenciaEntreConta.Ocorrencias.ForEach(o => o.ChaveTransferencia = transferenciaEntreConta.Id);
                listaDeOcorrenciasDoPagamento.AddRange(transferenciaEntreConta.Ocorrencias);
            }

            _todasOcorrenciasDoPagamento.Incluir(listaDeOcorrenciasDoPagamento);
        }

        /// <summary>
        /// Returns one log entry per failed step. An empty list means every boleto was transferred,
        /// unless a call outside the try ends the method with an exception.
        /// </summary>
        public List<LogErroProcessoPagamento> TransferirPagamentoDeContrato(List<Boleto> listaDeBoleto, ContratoBancarioDePagamento novoContrato, Action<ProgressoServicoPagamento> acaoProgresso = null)
        {
            // The callback gets the same progress object twice per boleto: once with a message
            // before the work and once after Progresso is bumped. With 3 boletos, Progresso ends
            // at 3 after 6 calls.
            var progresso = new ProgressoServicoPagamento { QuantidadeProgresso = listaDeBoleto.Count };
            var errosDeLogProcessoPagamento = new List<LogErroProcessoPagamento>();

            // The bank configuration of the new contract is looked up once and reused for every
            // boleto.
            var bancoDoNovoContrato = _todasAsConfiguracaoesDeBancos.ObterPor(novoContrato.CodigoDoBanco);
            // Service-level flag read by other members of this partial class; it stays true after
            // this method returns.
            EhTransferenciaDeContrato = true;
            foreach (var pagamento in listaDeBoleto)
            {
                progresso.Mensagem = $"[TortaRia] Realizando a Transferência de contrato para o pagamento [{pagamento.BoeKey}]";
                acaoProgresso?.Invoke(progresso);

                // The list of items to cancel is computed before the try, so an exception here is
                // not logged per boleto and ends the whole loop.
                var AtuallizarparaCacelado = ObtemListaParaCancelar(new List<Boleto> { pagamento });
                try
                {
                    if (novoContrato == null) throw new Exception("Novo Contrato não informado");

                    // Only boletos still AguardandoAprovacao or Gerado can move; anything else
                    // throws and becomes a log entry in the catch.
                    ValidarSituacaoPrevisaoParatransferencia(pagamento);
                    // The original boleto is given the new contract's bank configuration before
                    // the copy is built.
                    pagamento.ConfiguracaoDeBanco = bancoDoNovoContrato;
                    // Builds the replacement boleto on the new contract with bank and payment form
                    // recomputed for it.
                    var novaPrevisaoDePagamento = ObtemNovaPrevisaoDePagamento(novoContrato, pagamento);

                    // The media type of the copy picks which payment method object is built and
                    // linked. Types not listed get no method linked and no log entry.
                    switch (novaPrevisaoDePagamento.TipoMeioPagamentoEnum)
                    {
                        case TiposDeMeioPagamento.Boleto:
                        case TiposDeMeioPagamento.BoletoDeArrecadacao:
                        {
                            var meioDePagamentoBoleto = ObtemMeioDePagamentoBoleto(novaPrevisaoDePagamento, novoContrato);
                            novaPrevisaoDePagamento.VinculeMeioDePagamento(meioDePagamentoBoleto);
                        }
                            break;
                        // The Pix QR code method is built by a factory declared elsewhere in this
                        // class.
                        case TiposDeMeioPagamento.PixQrCode:
                        {
                            var meioDePagamentoPixQrCode = ObtemMeioDePagamentoPixQrCode(novaPrevisaoDePagamento, novoContrato);
                            novaPrevisaoDePagamento.VinculeMeioDePagamento(meioDePagamentoPixQrCode);
                        }
                            break;
                        case TiposDeMeioPagamento.Transferencia:
                        case TiposDeMeioPagamento.PixTransferencia:
                        {
                            var meioDePagamentoTransferencia = ObtemMeioDePagamentoTransferencia(novaPrevisaoDePagamento, novoContrato);
                            novaPrevisaoDePagamento.VinculeMeioDePagamento(meioDePagamentoTransferencia);
                        }
                        break;
                        // For these two types an error entry is added, but the loop body goes on
                        // with no payment method linked.
                        case TiposDeMeioPagamento.TributoSemCodigoDeBarras:
                        case TiposDeMeioPagamento.OrdemDePagamentoADisposicao:
                            var mensagemDeErro = "Funcionalidade não implementada para o meio de pagamento [" +
                                                 novaPrevisaoDePagamento.TipoMeioPagamentoEnum.GetDescription() +
                                                 "] selecionado!";

                            errosDeLogProcessoPagamento.Add(new LogErroProcessoPagamento
                            {
                                CodigoDocumento = $"{novaPrevisaoDePagamento.BoeNum}",
                                Descricao = "Não foi possíovel realizar a transferência!",
                                MensagemErro = mensagemDeErro
                            });
                            break;
                    }

                    // Installments are rebuilt for the new contract and attached to the copy.
                    var parcelas = UpdateListaDeParcelas(pagamento, novoContrato);
                    novaPrevisaoDePagamento.IncluirParcela(parcelas.ToArray());

                    // Project settings are copied from the new contract only when a payment method
                    // was linked.
                    if (novaPrevisaoDePagamento.MeioDePagamento != null)
                    {
                        novaPrevisaoDePagamento.MeioDePagamento.Projeto = novoContrato.Projeto;
                        novaPrevisaoDePagamento.MeioDePagamento.RestrigirProjeto =
                            novoContrato.RestringirProjeto;
                    }

                    // Clearing first leaves the new payment with exactly one occurrence, the
                    // GeracaoPagamento entry built from its transfer observation.
                    novaPrevisaoDePagamento.ListaDeOcorrenciasDoPagamento.Clear();
                    var ocorrenciaPagamento = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, novaPrevisaoDePagamento.Observacao);
                    novaPrevisaoDePagamento.ListaDeOcorrenciasDoPagamento.Add(ocorrenciaPagamento);

                    // Complete is reached only when the cancellation, both validations and the
                    // saving of the new payment finish without throwing. Any throw leaves the
                    // block without it and lands in the catch.
                    using (var transaction = _controleDeTransacao.Crie())
                    {
                        // The old payment is cancelled in the same transaction as the insertion of
                        // its replacement.
                        Cancelar(AtuallizarparaCacelado);

                        // Validates the boleto first, then its payment method with that method's
                        // own validator.
                        ValidateAndThrow(novaPrevisaoDePagamento);
                        novaPrevisaoDePagamento.MeioDePagamento.ValidateAndThrow();

                        Incluir(novaPrevisaoDePagamento);

                        transaction.Complete();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the steps above is caught here, so one bad boleto does
                    // not stop the others.
                    errosDeLogProcessoPagamento.Add(new LogErroProcessoPagamento
                    {
                        CodigoDocumento = $"{pagamento.BoeNum}",
                        Descricao = "Não foi possíovel realizar a transferência!",
                        MensagemErro = ex.Message.Replace("\n", " "),
                        Erro = $"{ex}".Replace("\n", " ")
                    });
                }

                // Progress advances whether the boleto succeeded or failed.
                progresso.Progresso++;
                acaoProgresso?.Invoke(progresso);
            }

            return errosDeLogProcessoPagamento;
        }

        void ValidarSituacaoPrevisaoParatransferencia(Boleto boleto)
        {
            // Whitelist of situations from which a transfer is allowed.
            List<BoletoSituacao> listaDeSituacaoPermitida = new List<BoletoSituacao> { BoletoSituacao.AguardandoAprovacao, BoletoSituacao.Gerado };
            if (listaDeSituacaoPermitida.Contains(boleto.BoletoSituacaoEnum))
                return;

            var msg = "Boleto com situação igual a [" +
                      boleto.BoletoSituacaoEnum.GetDescription() +
                      "] Não permitido para transferência";
            // Throws a plain Exception whose message names the situation's description; the caller
            // turns it into a log entry.
            throw new Exception(msg);
        }

        /// <summary>
        /// Builds a new Boleto that copies the payment data of the given one. Contract and contract
        /// code come from novoContrato, creation date from the server clock, situation is Gerado,
        /// and the observation carries the old BoeNum. Identifiers such as BoeKey and the
        /// occurrence list are not copied.
        /// </summary>
        Boleto ObtemNovaPrevisaoDePagamento(ContratoBancarioDePagamento novoContrato, Boleto boleto)
        {
            var observacao = $"Transferencia de Contrato boleto Nº:{boleto.BoeNum}";

            // ConfiguracaoDeBanco is not among the copied properties, so later reads of it on the
            // copy see whatever a new Boleto holds.
            var retorno = new Boleto
            {
                CodigoBarras = boleto.CodigoBarras,
                CodigoDoContrato = novoContrato.Codigo,
                CreateDate = _dataDoServidor.DataAgora(),
                DueDate = boleto.DueDate,
                LinhaDigitavel = boleto.LinhaDigitavel,
                SegmentoDoBoleto = Convert.ToInt32(boleto.SegmentoDoBoleto),
                DataVencimento = boleto.DataVencimento,
                CodigoBanco = boleto.CodigoBanco,
                TipoBoleto = boleto.TipoBoleto,
                TipoMeioPagamento = boleto.TipoMeioPagamento,
                NumeroDoDocumento = boleto.NumeroDoDocumento,
                CardCode = boleto.CardCode,
                SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
                PmntDate = boleto.PmntDate,
                Observacao = observacao,
                FormaDePagamentoBanco = Convert.ToInt32(boleto.FormaDePagamentoBanco),
                BoeSum = boleto.BoeSum,
                BPBankCod = boleto.BPBankCod,
                CodigoContaDoForn = boleto.CodigoContaDoForn,
                FavorecidoConta = boleto.FavorecidoConta,
                FavorecidoAgencia = boleto.FavorecidoAgencia,
                FavorecidoBanco = boleto.FavorecidoBanco,
                NumeroDaAgencia = boleto.NumeroDaAgencia,
                NumeroDaConta = boleto.NumeroDaConta,
                TipoTransf = boleto.TipoTransf,
                Finalidade = boleto.Finalidade,
                NossoNumeroBanco = boleto.NossoNumeroBanco,
                Address = boleto.Address,
                CardName = boleto.CardName,
                BPBankAct = boleto.BPBankAct,
                BPBankBrnc = boleto.BPBankBrnc,
                BPBankCtr = boleto.BPBankCtr,
                BPBankNam = boleto.BPBankNam,
                BoeType = boleto.BoeType,
                CodigoDaReceita = boleto.CodigoDaReceita,
                TipoIdentificacaoContribuite = boleto.TipoIdentificacaoContribuite,
                DividaAtivaEtiqueta = boleto.DividaAtivaEtiqueta,
                NumeroParcelaNotificacao = boleto.NumeroParcelaNotificacao,
                IdentificadorFgts = boleto.IdentificadorFgts,
                TipoDePagamentoBancoEnum = boleto.TipoDePagamentoBancoEnum,
                ItemDeFormulario = boleto.ItemDeFormulario,
                CnpjContribuinte = boleto.CnpjContribuinte,
                Projeto = boleto.Projeto,
                TipoContaFornecedor = boleto.TipoContaFornecedor,
                TipoChavePix = boleto.TipoChavePix,
                ChavePix = boleto.ChavePix,
                QrCodePix = boleto.QrCodePix,
                LinkUrlPix = boleto.LinkUrlPix,
                TxIdPix = boleto.TxIdPix,
                Contrato = novoContrato,
                BeneficiarioDePagamento = boleto.BeneficiarioDePagamento,
                 NomeDoTerceiro = boleto.NomeDoTerceiro,
                 TipoInscricaoTerceiro = boleto.TipoInscricaoTerceiro,
                 CpfCnpj = boleto.CpfCnpj,
                 InscricaoTerceiro = boleto.InscricaoTerceiro,
                 DonoTitular = boleto.DonoTitular,
                 DonoTitularNome = boleto.DonoTitularNome,
                 PermitirRiscoSacado = boleto.PermitirRiscoSacado,
                 TaxaAntecipacao = boleto.TaxaAntecipacao,
                 DataCriacaoPagamento = boleto.DataCriacaoPagamento,

                 NumeroDaNota = boleto.NumeroDaNota,
                 SerieStr = boleto.SerieStr,
                 DataReferenciaNota = boleto.DataReferenciaNota,
                 Moeda = boleto.Moeda,
                 TotalMoedaEstrangeira = boleto.TotalMoedaEstrangeira,
                 Operacao = boleto.Operacao,
                 NumeroDaFatura = boleto.NumeroDaFatura,
                 IBAN = boleto.IBAN,
                 CodigoSwiftContaParceiro = boleto.CodigoSwiftContaParceiro,
                 CodigoSwiftContaEmpresa = boleto.CodigoSwiftContaEmpresa,
            };
            // Runs after the copy so the bank code and payment form values copied from the old
            // boleto can be replaced by ones matching the new contract's bank.
            UpdateFormaDePagamentoBanco(novoContrato, retorno);
            return retorno;
        }

        /// <summary>
        /// Recomputes bank code and payment form of the copy by comparing the bank of the payment
        /// with the bank of the new contract. Media types outside the switch, BoletoDeArrecadacao
        /// included, keep the copied values.
        /// </summary>
        private void UpdateFormaDePagamentoBanco(ContratoBancarioDePagamento novoContrato, Boleto boleto)
        {
            // The result is compared to novoContrato.CodigoDoBanco with string inequality, so
            // codes must match exactly to count as the same bank.
            var bancoDoPagamento = ObtemBancoDoPagamento(boleto);

            switch (boleto.TipoMeioPagamentoEnum)
            {
                case TiposDeMeioPagamento.Boleto:
                    boleto.CodigoBanco = bancoDoPagamento; 
                    // Example: payment bank "A" and contract bank "B" give
                    // PagamentoDeTitulosDeOutrosBancos; if both are "A",
                    // LiquidacaoTitulosDoProprioBanco.
                    boleto.FormaDePagamentoBanco = Convert.ToInt32(bancoDoPagamento != novoContrato.CodigoDoBanco
                        ? TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos
                        : TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco);
                    break;
                case TiposDeMeioPagamento.PixQrCode:
                    boleto.CodigoBanco = bancoDoPagamento;
                    // Same own-bank versus other-bank choice as for boletos, using the Pix QR code
                    // forms.
                    boleto.FormaDePagamentoBanco = Convert.ToInt32(bancoDoPagamento != novoContrato.CodigoDoBanco
                        ? TiposDeFormaDePagamentoBancoEnum.PixQrCodeOutroBanco
                        : TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco);
                    break;
                case TiposDeMeioPagamento.Transferencia:
                case TiposDeMeioPagamento.PixTransferencia:
                    UpdateDadosTransferencia(novoContrato, boleto, bancoDoPagamento);
                    break;
            }
        }

        /// <summary>
        /// Sets transfer type, payment form and, in most branches, bank code for transfer and Pix
        /// transfer payments, split by whether the payment bank differs from the new contract's
        /// bank.
        /// </summary>
        private void UpdateDadosTransferencia(ContratoBancarioDePagamento novoContrato, Boleto boleto, string bancoDoPagamento)
        {
            // An empty bank code leaves the copied values untouched; a null code is not caught by
            // this check.
            if (bancoDoPagamento == string.Empty) return;

            // The boleto's own configuration is preferred; otherwise the new contract's bank
            // configuration is fetched. Only the default case of the other-bank branch uses it.
            var bancoLider = boleto.ConfiguracaoDeBanco ?? _todasAsConfiguracaoesDeBancos.ObterPor(novoContrato.CodigoDoBanco);

            if (bancoDoPagamento != novoContrato.CodigoDoBanco)
            {
                boleto.CodigoBanco = bancoDoPagamento;
                switch (boleto.TipoTransfEnum)
                {
                    case TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco:
                    case TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco:
                        // Any Pix transfer to another bank is forced to the other-bank Pix type,
                        // even if it was own-bank before.
                        boleto.TipoTransfEnum = TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco;
                        boleto.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.PixTransferenciaOutroBanco;
                        break;
                    case TiposDeTransferenciaEnum.TED_CIP:
                        boleto.TipoTransfEnum = TiposDeTransferenciaEnum.TED_CIP;
                        boleto.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade;
                        break;
                    case TiposDeTransferenciaEnum.DOC:
                        boleto.TipoTransfEnum = TiposDeTransferenciaEnum.DOC;
                        boleto.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.DocTed;
                        break;
                    default:
                        // Untyped transfers pick by amount: with ValorMinimoDoTed 1000, BoeSum
                        // 1500 gives TED_CIP and BoeSum 999 gives DOC.
                        boleto.TipoTransf = boleto.BoeSum >= bancoLider.ValorMinimoDoTed
                            ? Convert.ToInt32(TiposDeTransferenciaEnum.TED_CIP)
                            : Convert.ToInt32(TiposDeTransferenciaEnum.DOC);
                        // The payment form is chosen from TipoTransfEnum read back after
                        // TipoTransf was set just above.
                        boleto.FormaDePagamentoBanco = boleto.TipoTransfEnum ==
                                                       TiposDeTransferenciaEnum.TED_CIP
                            ? Convert.ToInt32(TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade)
                            : Convert.ToInt32(TiposDeFormaDePagamentoBancoEnum.DocTed);
                        break;
                }

                return;
            }

            // Same bank: Pix becomes own-bank Pix without touching CodigoBanco, and every other
            // type, TED and DOC included, becomes a credit to account.
            switch (boleto.TipoTransfEnum)
            {
                case TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco:
                case TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco:
                    boleto.TipoTransfEnum = TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco;
                    boleto.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco;
                    break;
                default:
                    boleto.CodigoBanco = bancoDoPagamento;
                    boleto.TipoTransfEnum = TiposDeTransferenciaEnum.CreditoEmConta;
                    boleto.FormaDePagamentoBanco =
                        Convert.ToInt32(TiposDeFormaDePagamentoBancoEnum.CreditoEmContaCorrenteSalario);
                    break;
            }
        }

        /// <summary>
        /// Builds the transfer payment method from the copy. Throws when the new contract offers no
        /// payment form for this media type, unless the transfer is TED_CIP.
        /// </summary>
        private MeioDePagamentoTransferencia ObtemMeioDePagamentoTransferencia(Boleto previsao, ContratoBancarioDePagamento novoContrato)
        {
            // previsao.Contrato is read first; for the copy built by ObtemNovaPrevisaoDePagamento
            // it is already the new contract, and the repository is used only when it is null.
            var contratoAntigo = (previsao.Contrato ?? _todosContratos.ObterPor(previsao.CodigoDoContrato));
            // The DOC/TED purpose is looked up by that contract's bank and the purpose code
            // carried by the payment.
            var finalidadeDocOuTed = _todasAsFinalidadesDeTedOuDoc.ObterPor(contratoAntigo.CodigoDoBanco, previsao.Finalidade);

            var finalidade = previsao.Finalidade;
            // The payment form found here is used only for the availability check below.
            var fromaDePagamento = _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(novoContrato.Codigo).FirstOrDefault(x => x.MeioDePagamento == previsao.TipoMeioPagamento);
            if (fromaDePagamento == null && !(previsao.TipoTransfEnum == TiposDeTransferenciaEnum.TED_CIP))
            {
                var msg = "Forma de pagamento [" +
                          previsao.TipoMeioPagamentoEnum.GetDescription() +
                          "] não disponível para o banco [" +
                          contratoAntigo.CodigoDoBanco + "]";
                throw new Exception(msg);
            }

            // With no purpose found, the new bank's default purpose is used both for the lookup
            // and for the value stored on the method.
            if (finalidadeDocOuTed == null)
            {
                var novoBanco = _todasAsConfiguracaoesDeBancos.ObterPor(novoContrato.CodigoDoBanco);
                finalidadeDocOuTed = _todasAsFinalidadesDeTedOuDoc.ObterPor(novoContrato.CodigoDoBanco, novoBanco.FinalidadeDocOuTed);
                finalidade = novoBanco.FinalidadeDocOuTed;
            }

            // The validator passed in is the one used later by MeioDePagamento.ValidateAndThrow in
            // the transfer transaction.
            var retorno = new MeioDePagamentoTransferencia(_validadorDeTransferencia)
            {
                TipoDeTransferencia = previsao.TipoTransfEnum,
                FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
                SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
                CodigoDoContrato = previsao.CodigoDoContrato,
                CodigoDoBanco = previsao.CodigoBanco,
                NumeroDaConta = previsao.NumeroDaConta,
                NumeroDaAgencia = previsao.NumeroDaAgencia,
                DataDePagamento = previsao.DueDate,
                TotalDoPagamento = previsao.BoeSum,
                TipoDoBoleto = Convert.ToInt32(previsao.TipoBoleto),
                CodigoDaContaDoFornecedor = previsao.CodigoContaDoForn,
                CodigoDoTipoDeTransferencia = previsao.TipoTransf,
                FinalidadeDoDocOuTed = finalidade,
                TipoDePagamentoBancoEnum = finalidadeDocOuTed.TipoDePagamentoEnum,
                ItemDeFormulario = previsao.ItemDeFormulario,
                Observacoes = previsao.Observacao,
                IdentificacaoJudicial = previsao.IdentificacaoJudicial,
                Projeto = previsao.Projeto,
                TipoContaFornecedor = previsao.TipoContaFornecedor,
                TipoChavePix = previsao.TipoChavePix,
                ChavePix = previsao.ChavePix,
                Contrato = novoContrato,
                ConfiguracaoDeBanco = previsao.ConfiguracaoDeBanco,
                BeneficiarioDePagamento = previsao.BeneficiarioDePagamento,
                PermitirRiscoSacado = previsao.PermitirRiscoSacado,
                TaxaAntecipacao = previsao.TaxaAntecipacao,
                IdentificadorTedJudicial = previsao.IdentificadorTedJudicial
            };

            return retorno;
        }

        /// <summary>
        /// Builds the boleto payment method straight from the copy, without lookups. BoeSum fills
        /// both TotalDoPagamento and ValorDoBoleto, and DataVencimento fills both Vencimento and
        /// MesReferencia.
        /// </summary>
        private MeioDePagamentoBoleto ObtemMeioDePagamentoBoleto(Boleto previsao, ContratoBancarioDePagamento novoContrato)
        {
            var retorno = new MeioDePagamentoBoleto(_validatorDeMeiodePagamento)
            {
                CodigoDoBanco = previsao.CodigoBanco,
                CodigoBarras = previsao.CodigoBarras,
                CodigoDoContrato = previsao.CodigoDoContrato,
                DataDePagamento = previsao.DueDate,
                TotalDoPagamento = previsao.BoeSum,
                LinhaDigitavel = previsao.LinhaDigitavel,
                NumeroDoDocumento = previsao.NumeroDoDocumento,
                ValorDoBoleto = previsao.BoeSum,
                Vencimento = previsao.DataVencimento,
                Observacao = previsao.Observacao,
                MesReferencia = previsao.DataVencimento,
                SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
                TipoDePagamento = (TiposDeMeioPagamento) previsao.TipoMeioPagamento,
                TiposDeMeioDePagamentoBoleto = (TiposDeMeioDePagamentoBoleto)Convert.ToInt32(previsao.TipoBoleto),
                FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
                TipoDoBoleto = Convert.ToInt32( previsao.TipoBoleto),
                CodigoDaReceita = previsao.CodigoDaReceita,
                IdentificadorFgts = previsao.IdentificadorFgts,
                TipoDePagamentoBancoEnum = previsao.TipoDePagamentoBancoEnum,
                ItemDeFormulario = previsao.ItemDeFormulario,
                CnpjContribuinte = previsao.CnpjContribuinte,
                Projeto = previsao.Projeto,
                Contrato = novoContrato,
                BeneficiarioDePagamento = previsao.BeneficiarioDePagamento
            };
            return retorno;
        }
    }
}
