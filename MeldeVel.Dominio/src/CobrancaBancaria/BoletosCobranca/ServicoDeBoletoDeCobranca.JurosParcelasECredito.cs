/*
 * Works out, for one bank contract, the fine and interest percentages of a boleto, the due date of
 * a late boleto, whether partner credit blocks generation, and which installments of a document
 * still get a boleto. ObterParcelas builds or filters the installment list and resolves its
 * payment methods. It then keeps installments by value (via ObterValorDaParcela and
 * ObterValorDoImpostoRetido) and drops those whose boleto is still active in the company's
 * records. It stores ExcessaoPorFormaDePagamento, which BoletoEhRequerido reads later, so that
 * property must be set before the installment filter runs.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns the pair as (fine, interest), in that order. Origins are tested in a fixed
        /// sequence and the first match decides.
        /// </summary>
        private Tuple<decimal, decimal> ObterPercentualDeJurosEMulta(EmpresaLocal empresaLocal, ContratoBancario contrato
            , DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcela,
            decimal multaDoBoleto, decimal jurosDoBoleto)
        {
            var origem = contrato.OrigemDeJurosEMultasEnum;
            var ehDocumentoAvulso = documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso;

            // With no origin configured, neither fine nor interest is charged.
            if (origem.EhNaoDefinido()) return new Tuple<decimal, decimal>(decimal.Zero, decimal.Zero);
            // Uses the values the caller collected when the boleto was created.
            if (origem.DecidirNaCriacaoDoBoleto()) return new Tuple<decimal, decimal>(multaDoBoleto, jurosDoBoleto);
            if (origem.EhContrato()) return new Tuple<decimal, decimal>(contrato.Multa, contrato.Juros);

            // The partner origin replaces only the interest; the fine still comes from the
            // contract.
            if (origem.EhNoParceiro())
            {
                var parceiro = _todosOsParceiros.ObterPor(documentoOuParcela.ParceiroCodigo, empresaLocal.BancoDeDados);
                return new Tuple<decimal, decimal>(contrato.Multa, parceiro.PercentualDeJuros);
            }

            // The payment-condition origin replaces only the interest; the fine still comes from
            // the contract.
            if (origem.EhNaCondicaoDePagamento())
            {
                var condicao = _todasAsSboCondicaoDePagamento.ObterPor(documentoOuParcela.CondicaoDePagamentoCodigo, empresaLocal.BancoDeDados);
                return new Tuple<decimal, decimal>(contrato.Multa, condicao.PercentualJuros);
            }

            // Loose boletos stop here with zeros, because the remaining origins read user fields
            // from a SAP document or installment.
            if (ehDocumentoAvulso)
                return new Tuple<decimal, decimal>(decimal.Zero, decimal.Zero);

            var idDoDocumento = new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum };
            // Both user fields are requested in one query; the mora field holds the interest and
            // the multa field holds the fine.
            var campos = new[] { contrato.CampoJurosMoraBoleto, contrato.CampoJurosMultaBoleto };

            if (origem.EhCampoCabecalhoDoDocumento())
            {
                var documentoSap = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, campos);

                // Interest is read first but placed second in the tuple, keeping the (fine,
                // interest) order.
                var jurosDecimal = documentoSap.CamposDeUsuario[contrato.CampoJurosMoraBoleto].To<decimal>();
                var multaDecimal = documentoSap.CamposDeUsuario[contrato.CampoJurosMultaBoleto].To<decimal>();

                return new Tuple<decimal, decimal>(multaDecimal, jurosDecimal);
            }

            // Any origin not handled above yields zeros.
            if (!origem.EnCampoDaParcelaDoDocumento())
                return new Tuple<decimal, decimal>(decimal.Zero, decimal.Zero);

            var parcelaSap = _todasAsParcelasDosDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, parcela.InstlmntID,
                campos);

            var juros = parcelaSap.CamposDeUsuario[contrato.CampoJurosMoraBoleto].To<decimal>();
            var multa = parcelaSap.CamposDeUsuario[contrato.CampoJurosMultaBoleto].To<decimal>();

            return new Tuple<decimal, decimal>(multa, juros);
        }

        /// <summary>
        /// Whole days between the requested date (time part dropped) and the installment's DueDate.
        /// A date ten days after DueDate gives 10; an earlier date gives a negative count.
        /// </summary>
        private int ObterDiasDeAtraso(DateTime dataDeVencimento, ParcelaDoDocumentoDoSap parcela)
        {
            int diasDeAtraso = dataDeVencimento.Date.Subtract(parcela.DueDate).Days;

            return diasDeAtraso;
        }

        /// <summary>
        /// Picks the due date of a reissued boleto according to the contract's due-date origin.
        /// </summary>
        private DateTime ObterNovaDataDeVencimento(EmpresaLocal empresaLocal, ContratoBancario contrato
            , DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcela, DateTime dataDeVencimento)
        {
            var origem = contrato.ModoOrigemVencimentoEnum;
            // Uses the server's current date, not the local machine clock.
            if (origem.EhDataDaGeradaoDoBoleto()) { return _dataDoServidor.DataAgora(); }

            var idDoDocumento = new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum };

            // For origins other than the installment user field, only
            // DecidirNaGeracaoDoBoletoAtrasado keeps the caller's date. The rest return
            // default(DateTime), i.e. DateTime.MinValue, which callers receive as a date value.
            if (!origem.EhCampoDeUsuarioDaParcela())
                return origem == OrigemDeVencimentoDoBoletoEnum.DecidirNaGeracaoDoBoletoAtrasado ? dataDeVencimento : default(DateTime);

            var parcelaSap = _todasAsParcelasDosDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, parcela.InstlmntID, new[] { contrato.NomeCampoJurosParcela });

            var campoDataConvertida = parcelaSap.CamposDeUsuario[contrato.NomeCampoJurosParcela];
            // A null field becomes DateTime.MinValue, used below as the "empty" marker.
            var dataDoCampoDeUsuario = campoDataConvertida == null ? DateTime.MinValue : campoDataConvertida.To<DateTime>();

            // When the contract allows it, an empty field falls back to the installment's own due
            // date.
            if (dataDoCampoDeUsuario == DateTime.MinValue && contrato.UsarDataVencimentoDaParcelaSeCampoDeUsuarioForNulo)
            {
                return parcela.DueDate;
            }

            // A user date earlier than the installment due date is refused, so the boleto never
            // falls due before the installment.
            if (dataDoCampoDeUsuario < parcela.DueDate)
            {
                throw new Exception("A data de vencimento informada no campo de usuário não pode ser anterior a data da parcela!");
            }

            if (dataDoCampoDeUsuario != DateTime.MinValue) return dataDoCampoDeUsuario;

            var mensagem = "O valor do campo [" + contrato.NomeCampoJurosParcela + "] está nulo.";

            throw new Exception(mensagem);
        }

        /// <summary>
        /// Does nothing unless one of the two credit flags is on. Otherwise it throws, aborting
        /// generation, when the partner has credit.
        /// </summary>
        private void VerificaSeOParceiroTemCredito(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, ContratoBancario contrato)
        {
            if (!contrato.VerificaSeClienteTemCredito
                && !contrato.NaoGerarBoletoParceiroTemCreditoFilial) return;

            if (ParceiroTemCredito(documentoOuParcela.ParceiroCodigo, empresaLocal, contrato))
            {
                throw new Exception("O parceiro de negócio [" + documentoOuParcela.ParceiroCodigo + ":" + documentoOuParcela.ParceiroNome + "] possui crédito, não foi possível gerar boleto.");
            }
        }

        private bool ParceiroTemCredito(string parceiroCodigo, EmpresaLocal empresaLocal, ContratoBancario contrato)
        {
            // The branch flag is passed through so the repository decides which credit counts.
            return _todosOsParceiroTemCredito.ValidaSeOParceiroTemCredito(empresaLocal, parceiroCodigo, contrato.NaoGerarBoletoParceiroTemCreditoFilial);
        }

        /// <summary>
        /// Returns the installments of a document that still need a boleto. A parcelaId of 0 means
        /// all installments. A supplied parcelasDocumento list is used instead of loading from SAP.
        /// </summary>
        private List<ParcelaDoDocumentoDoSap> ObterParcelas(EmpresaLocal empresDoDocumento
                                                          , DocumentoOuParcela documentoOuParcela
                                                          , ParametroCobranca parametroCobranca
                                                          , Parceiro parceiro
                                                          , int parcelaId = 0
                                                          , bool excessaoPorFormaDePagamento = true
                                                          , bool ehAgrupado = false
                                                          , List<ParcelaDoDocumentoDoSap> parcelasDocumento = null)
        {
            // Stored in instance state so BoletoEhRequerido sees it; later calls overwrite it.
            ExcessaoPorFormaDePagamento = excessaoPorFormaDePagamento;
            // A payment-blocked document yields no installments.
            if (documentoOuParcela.BloqueioDePagamento) return new List<ParcelaDoDocumentoDoSap>();

            // Manual journal entries and loose boletos are not read from SAP installments; one
            // installment is built from the document itself.
            var tiposSemBoleto = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            var parcelas = new List<ParcelaDoDocumentoDoSap>();

            if (tiposSemBoleto.Contains(documentoOuParcela.TipoDeDocumentoEnum))
            {
                // Paid amounts are zeroed, so the installment value is the whole document total.
                parcelas.Add(new ParcelaDoDocumentoDoSap
                {
                    FormaDePagamento = documentoOuParcela.FormaDePagamento,
                    DocEntry = documentoOuParcela.DocumentoId,
                    ObjType = documentoOuParcela.TipoDeDocumentoEnum.To<int>(),
                    DueDate = documentoOuParcela.VencimentoDaParcela,
                    InsTotal = documentoOuParcela.ValorTotal,
                    InsTotalFC = documentoOuParcela.ValorTotalFc,
                    InstlmntID = documentoOuParcela.ParcelaId,
                    GerarBoleto = '1',
                    Paid = decimal.Zero,
                    PaidFC = decimal.Zero,
                    PaidToDate = decimal.Zero,
                    DocStatusEnum = StatusDoDocumentoEnum.Aberto,
                    InformacaoCobranca = documentoOuParcela.InformacaoCobranca
                });
            }
            else if (parcelasDocumento != null)
            {
                // With parcelaId 0 the supplied list is used unfiltered, even entries of other
                // documents. Otherwise it is narrowed to this document, type and installment.
                parcelas = parcelaId == decimal.Zero ? parcelasDocumento : parcelasDocumento.Where(x => x.DocEntry == documentoOuParcela.DocumentoId && x.ObjType == (int)documentoOuParcela.TipoDeDocumentoEnum && x.InstlmntID == parcelaId)
                    .ToList();
            }
            else
            {
                // Loads every installment of the document and, when an id is given, keeps only
                // that one.
                parcelas = parcelaId == decimal.Zero ? ObterParcelasDoDocumento(empresDoDocumento, documentoOuParcela, new List<IdDoDocumento>()) : ObterParcelasDoDocumento(empresDoDocumento, documentoOuParcela, new List<IdDoDocumento>())
                                                                .Where(x => x.InstlmntID == parcelaId)
                                                                .ToList();
            }

            // Payment methods are resolved once for the whole installment list and shared by every
            // BoletoEhRequerido call.
            var formasDePagamentos = ObterFormaDePagamentoDoDocumentoOuDasParcelas(empresDoDocumento, documentoOuParcela, parcelas, parametroCobranca);

            // && binds tighter than ?:, so the test reads (BoletoEhRequerido && manual entry) ?
            // value != 0 : value > 0. A manual-entry installment of -50 is kept only if
            // BoletoEhRequerido approves it; any other installment is kept when its value is
            // positive.
            var parcelasComBoleto = parcelas.Where(i =>
                    BoletoEhRequerido(empresDoDocumento, documentoOuParcela, i, parametroCobranca, parceiro, formasDePagamentos, ehAgrupado)
                && documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
                    ? ObterValorDaParcela(documentoOuParcela, i, default, default) != decimal.Zero
                    : ObterValorDaParcela(documentoOuParcela, i, default, default) > decimal.Zero).ToList();

            // Collapses the installments into distinct (DocEntry, ObjType) pairs so existing
            // boletos are fetched in one repository call.
            var idDoDocumento = parcelasComBoleto.Select(parcela => new { parcela.DocEntry, parcela.ObjType })
                                                 .GroupBy(p => new { p.DocEntry, p.ObjType })
                                                 .Select(parcela => new IdDoDocumento
                                                 {
                                                     DocumentoId = parcela.Key.DocEntry,
                                                     TipoDoDocumento = parcela.Key.ObjType
                                                 })
                                                 .ToList();

            var boletosDasParcelas = _todosOsBoletosDeCobranca.ObterPorIdsDosDocumentos(empresDoDocumento, idDoDocumento);

            // Removes installments that already have a boleto whose status is neither Cancelado
            // nor Remessa; renegotiation documents skip this check.
            parcelasComBoleto = parcelasComBoleto.Where(p => !ExisteBoletoNaoCancelado(empresDoDocumento, p, boletosDasParcelas, documentoOuParcela.EhDocumentoRenegociacao)).ToList();

            // Final filter on the installment's own generate-boleto flag.
            return parcelasComBoleto.Where(p => p.EhGerarBoleto).ToList();
        }

        /// <summary>
        /// A renegotiation document always returns its full total, whatever the installment.
        /// Otherwise the open value less withheld tax is rounded to 2 places, using PaidFC for
        /// foreign currency and PaidToDate for local. Example: 1000 − 200 − 15.5 = 784.50.
        /// </summary>
        private decimal ObterValorDaParcela(DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcelaDoDocumentoDoSap, bool ehFc = default, bool ehUltimaParcela = default)
        {
            if (documentoOuParcela.EhDocumentoRenegociacao) return documentoOuParcela.ValorTotal;

            return ehFc ? Math.Round((parcelaDoDocumentoDoSap.InsTotalFC - parcelaDoDocumentoDoSap.PaidFC - ObterValorDoImpostoRetido(documentoOuParcela, parcelaDoDocumentoDoSap, ehUltimaParcela))
                                        , decimals: 2)
                           : Math.Round((parcelaDoDocumentoDoSap.InsTotal - parcelaDoDocumentoDoSap.PaidToDate - ObterValorDoImpostoRetido(documentoOuParcela, parcelaDoDocumentoDoSap, ehUltimaParcela))
                                        , decimals: 2);
        }

        /// <summary>
        /// Share of the document's withheld tax that belongs to this installment, reduced by what
        /// was already paid.
        /// </summary>
        private decimal ObterValorDoImpostoRetido(DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcelaDoDocumentoDoSap, bool ehUltimaParcela = default)
        {
            var tiposSemBoleto = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            // The synthesized installment types carry no withheld tax.
            if (tiposSemBoleto.Contains(documentoOuParcela.TipoDeDocumentoEnum)) return decimal.Zero;

            // Tax times the installment percentage, rounded to 4 places away from zero. Example:
            // 45 × 33.3333 / 100 = 14.999985 → 15.0000.
            var valorImposto = decimal.Round(documentoOuParcela.TotalImpostoRetidoNoPagamento * parcelaDoDocumentoDoSap.InstPrcnt / new decimal(100)
                        , decimals: 4
                        , mode: MidpointRounding.AwayFromZero);

            // Removes the tax share of the part already paid. Example: tax 15, InsTotal 1000, Paid
            // 400 → 40% → 6 removed → 9.
            if (parcelaDoDocumentoDoSap.Paid > decimal.Zero && valorImposto > decimal.Zero)
            {
                var porcetagemPaga = parcelaDoDocumentoDoSap.Paid / parcelaDoDocumentoDoSap.InsTotal * new decimal(100);
                var impostoCorrespondenteAoQuePoderIrPagar = valorImposto * porcetagemPaga / new decimal(100);

                valorImposto = decimal.Round(valorImposto - impostoCorrespondenteAoQuePoderIrPagar
                      , decimals: 4
                      , mode: MidpointRounding.AwayFromZero);
            }

            if (ehUltimaParcela)
            {
                // The last installment truncates to cents rather than rounding, e.g. 2.6789 →
                // 2.67, so leftover fractions are not charged.
                valorImposto = Math.Truncate(valorImposto * new decimal(100)) / new decimal(100);
            }

            return valorImposto;
        }

        /// <summary>
        /// Builds the payment-method codes for the document or its installments and loads the
        /// matching FormaDePagamento records.
        /// </summary>
        private List<FormaDePagamento> ObterFormaDePagamentoDoDocumentoOuDasParcelas(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, List<ParcelaDoDocumentoDoSap> parcelaDoDocumentoDoSap, ParametroCobranca parametroCobranca)
        {
            var formaDePagamento = new List<string> { documentoOuParcela.FormaDePagamento };

            // Without general configuration, only the document's own method is used.
            if (_configuracaoGeral != null && _configuracaoGeral.ConsiderarFormaPagamentoDaParcela)
            {
                var formaDePagamentoParcela = parcelaDoDocumentoDoSap.GroupBy(x => x.FormaDePagamento)
                                                                     .Select(f => f.Key).ToList();

                // Distinct installment codes, trimmed; an installment without a code takes the
                // document's code.
                formaDePagamento = formaDePagamentoParcela.Select(f => f?.Trim() ?? formaDePagamento?.FirstOrDefault()).ToList();
            }

            // When running as the service and the document has no method, AtribuirFormaDePagamento
            // fills it in. That single method then replaces any per-installment list.
            if (ChamadoPeloServico && string.IsNullOrEmpty(documentoOuParcela.FormaDePagamento))
            {
                AtribuirFormaDePagamento(empresaLocal, documentoOuParcela, parametroCobranca, null);

                formaDePagamento = new List<string>
                {
                    documentoOuParcela.FormaDePagamento
                };
            }

            var formasDePagamentos = _todasAsFormasDePagamento.ObterPor(formaDePagamento, empresaLocal.BancoDeDados);
            return formasDePagamentos;
        }

        /// <summary>
        /// Decides whether an installment qualifies for a boleto from the document total, the
        /// shared exception flag, the payment method and partner authorization.
        /// </summary>
        private bool BoletoEhRequerido(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, ParcelaDoDocumentoDoSap parcelaDoDocumentoDoSap, ParametroCobranca parametroCobranca, Parceiro parceiro, List<FormaDePagamento> formasDePagamentos, bool ehAgrupado = default)
        {
            // A zero or negative total is rejected, except for a grouped manual journal entry.
            if (documentoOuParcela.ValorTotal <= decimal.Zero && (!ehAgrupado || !(documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual))) return false;
            // With the payment-method exception off, any resolved method is enough.
            if (!ExcessaoPorFormaDePagamento && formasDePagamentos.Any()) return true;
            var formaDePagamento = formasDePagamentos.FirstOrDefault(x => x.Codigo == parcelaDoDocumentoDoSap.FormaDePagamento);

            // Otherwise the installment's method must skip authorization checking, or the partner
            // must be authorized for collection.
            return (formaDePagamento != null && formaDePagamento.VerificarAutorizacaoDeCobrancaEnum == SimNaoEnum.Nao)
                  || (parceiro != null && parceiro.AutorizacaoDeCobracaEnum == SimNaoEnum.Sim);
        }

        /// <summary>
        /// True when a boleto exists for the same company, document, type and installment whose
        /// status is neither Cancelado nor Remessa. Boletos in either of those states do not block
        /// a new one.
        /// </summary>
        private bool ExisteBoletoNaoCancelado(EmpresaLocal empresDoDocumento
            , ParcelaDoDocumentoDoSap parcelaDoDocumentoDoSap
            , List<BoletoDeCobrancaParcela> boletosDasParcelas, bool ehDocumentoRenegociacao = false)
        {
            // Renegotiation documents may always receive a new boleto.
            if (ehDocumentoRenegociacao) return false;

            var listaStatusCancelado = new List<int> { StatusDeBoletoEnum.Cancelado.To<int>(), StatusDeBoletoEnum.Remessa.To<int>() };

            return (boletosDasParcelas.Count(t => empresDoDocumento.Codigo == t.EmpresaId
                                               && t.DocumentoId == parcelaDoDocumentoDoSap.DocEntry
                                               && t.TipoDoObjetoDoSap == parcelaDoDocumentoDoSap.ObjType
                                               && !listaStatusCancelado.Contains(t.Status)
                                               && t.Parcela == parcelaDoDocumentoDoSap.InstlmntID)) > 0;
        }

        /// <summary>
        /// Same question as the overload above, answered directly by the repository for a single
        /// installment.
        /// </summary>
        private bool ExisteBoletoNaoCancelado(EmpresaLocal empresaLocal, int documentoId, int parcelaId, int documentoTipo)
        {
            var idDoDocumento = new IdDoDocumento { DocumentoId = documentoId, TipoDoDocumento = documentoTipo };

            return _todosOsBoletosDeCobranca.ExisteBoletoNaoCanceladoParaNota(empresaLocal, idDoDocumento, parcelaId);
        }

        /// <summary>
        /// Ids of every StatusDeBoletoEnum entry known to the enumerator repository.
        /// </summary>
        private List<StatusDeBoletoEnum> ObterTodosOsStatusDeBoletoDeCobranca()
        {
            return _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>().Select(x => x.ID).ToList();
        }

        /// <summary>
        /// Throws unless the document's model, compared in upper case, is one of the NFSe models.
        /// Contracts set up for the custom remittance with NFSe data need this check.
        /// </summary>
        private void GerarExcessaoSeODocumentoNaoForNfse(ContratoBancario contrato, DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal)
        {
            var modelo = documentoOuParcela.ModeloDaNota?.ToUpper();

            var documentoEhNfse = _servicoDeDanfeXml.ModelosNfse.Contains(modelo);

            if (!documentoEhNfse)
            {
                throw new Exception(
                    $"O contrato [{contrato.Codigo}-{contrato.Descricao}] esta configurado para: \"Gerar remessa customizada com informações do boleto e da NFSe para o Banco Itaú\". " +
                    $"Esse documento [DocType: {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}, DocEntry: {documentoOuParcela.DocumentoId}, CompanyId: {empresaLocal.Codigo} ] não é do tipo NFSe.");
            }
        }
    }
}
