/*
 * Matches bank return occurrences to stored boletos, checks their partners and whether their
 * source documents or parcels are already closed, and works out the credit and settlement amounts
 * with bank- and layout-specific rules. Boletos are fetched in batches according to how the
 * contract identifies them. Grouped boletos get their parcels either in bulk from
 * PreencherParcelasDosBoletos or one by one from CarregarParcelasSeNecessario. Most methods write
 * their outcome straight onto the RetornoCobrancaOcorrencia passed in (status, divergence text,
 * paid and credit flags) instead of returning it. Closure checks go through the injected
 * repositories and the shared _empresasLocal list.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Rejects the occurrence, recording the same text as divergence and processing log, when
        /// its partner is missing from the list or is inactive.
        /// </summary>
        private static void ValidacaoParaParceiroInativo(List<Parceiro> parceirosDoBoleto, RetornoCobrancaOcorrencia ocorrencia)
        {
            var parceiro = parceirosDoBoleto.FirstOrDefault(x => x.Codigo == ocorrencia.ParceiroCodigo);

            // A partner code absent from the preloaded list is treated as a rejection, not as an
            // error.
            if (parceiro == null)
            {
                ocorrencia.Divergencia = $"O Parceiro {ocorrencia.ParceiroCodigo} não foi encontrado";
                ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
                ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                return;
            }

            var ehAtivo = parceiro.Ativo;
            var marcadoComoInativo = parceiro.Inativo == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim);
            var estaAtivo = parceiro.Ativo;
            var estaInativo = !parceiro.Ativo;
            // The first operand combines a value with its own negation, so the net result is true
            // only when the Inativo field equals the "Sim" string and Ativo is false. A partner
            // flagged inactive but still Ativo passes.
            var parceiroEstaInativo = ehAtivo && !estaAtivo || marcadoComoInativo && estaInativo;

            if (!parceiroEstaInativo)
                return;

            ocorrencia.Divergencia = $"O Parceiro {parceiro.Codigo} - {parceiro.RazaoSocial} está inativo";
            ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
            ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
        }

        /// <summary>
        /// Only grouped boletos are touched. Each one gets the parcels whose BoletoId equals its
        /// Codigo. A grouped boleto with no match gets an empty list, which
        /// CarregarParcelasSeNecessario later treats as not loaded and fills from the repository.
        /// </summary>
        private void PreencherParcelasDosBoletos(List<BoletoDeCobranca> boletosDasOcorrencias,
            List<BoletoDeCobrancaParcela> parcelasDosBoletosAgrupados)
        {
            boletosDasOcorrencias
                .Where(b => b.ParcelasAgrupadas)
                .ToList()
                .ForEach(b => b.Parcelas = parcelasDosBoletosAgrupados.Where(p => p.BoletoId == b.Codigo).ToList());
        }

        /// <summary>
        /// Loads every non-cancelled boleto of the contract whose control number or nosso número
        /// appears in the return, querying in batches so that no single filter carries thousands of
        /// keys.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosDoRetorno(RetornoCobranca retornoCobranca,
            ContratoBancario contratoBancario, Action<int, int, string> barraDeProgresso)
        {
            var tamanhoDoLote = 5000;

            // One filter instance is reused: status and contract stay fixed, and only the key list
            // is replaced on each batch.
            var filtro = new FiltroBoletoCobranca();
            var boletos = new List<BoletoDeCobranca>();

            filtro.StatusIds = _statusDoBoletoSemCancelado;
            filtro.ContratoId = contratoBancario.Codigo;

            switch (contratoBancario.BoletoIdentificadoPorEnum)
            {
                case BoletoIdentificadoPorEnum.NumeroDeControle:

                    var numeroDeControles = retornoCobranca.Ocorrencias.Select(o => o.NumeroControle).ToList();

                    // The index advances by the batch's real size. For example, 12000 occurrences
                    // give batches of 5000, 5000 and 2000, with progress reported as 5000/12000,
                    // 10000/12000 and 12000/12000. With no occurrences, no query runs and an empty
                    // list is returned.
                    for (var i = 0; i < numeroDeControles.Count;)
                    {
                        var numerosDoLote = numeroDeControles.Skip(i).Take(tamanhoDoLote).ToList();
                        i += numerosDoLote.Count;

                        filtro.NumerosDeControles = numerosDoLote;
                        var boletosDoLote = _servicoDeBoletoDeCobranca.ObterPor(filtro);

                        // Boletos already collected from an earlier batch are skipped by Codigo,
                        // so repeated keys across batches do not duplicate entries.
                        var boletosQueNaoFoiEncontradoAinda =
                            boletosDoLote.Where(x => !boletos.Exists(p => p.Codigo == x.Codigo));

                        boletos.AddRange(boletosQueNaoFoiEncontradoAinda);

                        var statusMsg = $"Buscando boletos das ocorrencias {i} de {numeroDeControles.Count}";

                        barraDeProgresso?.Invoke(i, numeroDeControles.Count, statusMsg);
                    }

                    break;

                case BoletoIdentificadoPorEnum.NossoNumero:

                    var nossoNumeros = retornoCobranca.Ocorrencias.Select(o => o.NossoNumero).ToList();
                    // Nosso número lookups use smaller batches of 2000 keys.
                    tamanhoDoLote = 2000;

                    for (var i = 0; i < nossoNumeros.Count;)
                    {
                        var numerosDoLote = nossoNumeros.Skip(i).Take(tamanhoDoLote).ToList();
                        i += numerosDoLote.Count;

                        filtro.NossosNumeros = numerosDoLote;
                        var boletosDoLote = _servicoDeBoletoDeCobranca.ObterPor(filtro);

                        var boletosQueNaoFoiEncontradoAinda =
                            boletosDoLote.Where(x => !boletos.Exists(p => p.Codigo == x.Codigo));

                        boletos.AddRange(boletosQueNaoFoiEncontradoAinda);

                        var statusMsg = $"Buscando boletos das ocorrencias {i} de {nossoNumeros.Count}";

                        barraDeProgresso?.Invoke(i, nossoNumeros.Count, statusMsg);
                    }

                    break;

                default:
                    // Any identification mode other than the two handled aborts the whole return.
                    throw new Exception("Não foi encontrado um tipo de identificação do boleto para esse contrato.");
            }

            return boletos;
        }

        /// <summary>
        /// Only the GerarCreditoParaOCliente behaviour acts here. For every other behaviour the
        /// occurrences are left unchanged.
        /// </summary>
        private void CriarCreditoParaParcelaFechadaSeNecessario(ContratoBancario contratoBancario,
            List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            if (contratoBancario.ComportamentoDaParcelaFechadaEnum ==
                ComportamentoDaParcelaFechadaEnum.GerarCreditoParaOCliente)
                CriarCreditoParaParcelaFechada(ocorrencias, true);
        }

        /// <summary>
        /// Acts only on occurrences already flagged ParcelaFechada. With true it marks them to
        /// generate a customer credit; with false it rejects them. Other occurrences are not
        /// touched.
        /// </summary>
        public void CriarCreditoParaParcelaFechada(
            List<RetornoCobrancaOcorrencia> ocorrencias,
            bool gerarCredito)
        {
            if (gerarCredito)
            {
                foreach (var c in ocorrencias.Where(c => c.ParcelaFechada))
                {
                    c.GeraCreditoParaCliente = true;
                }
            }
            else
            {
                foreach (var c in ocorrencias.Where(c => c.ParcelaFechada))
                {
                    c.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                }
            }
        }

        /// <summary>
        /// When the contract does not validate the difference and the boleto is not grouped, the
        /// divergence flag keeps whatever value it already had.
        /// </summary>
        private void VerificaSeOValorDoBoletoEhDiferenteDoValorDoRetorno(ContratoBancario contratoBancario,
            RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boleto)
        {
            if (contratoBancario.ValidarDiferencaValorRetornoBoleto || boleto.ParcelasAgrupadas)
            {
                ocorrencia.ValorBoletoDivergenteRetorno =
                    ObterValorDoBoletoDiferenteDoRetorno(boleto, ocorrencia, contratoBancario);
            }
        }

        /// <summary>
        /// Compares the boleto's document value with the credit minus fine and interest. For
        /// example, a credit of 100 with Multa 2 and Juros 1 gives 97, so a 97 boleto is not
        /// divergent. Caixa or BeldeLor contracts with a 240 return layout add the discount back
        /// first.
        /// </summary>
        private bool ObterValorDoBoletoDiferenteDoRetorno(
            BoletoDeCobranca boletoDeCobranca,
            RetornoCobrancaOcorrencia ocorrencia,
            ContratoBancario contrato)
        {
            if ((_servicoDeContratoBancario.EhCaixa(contrato.BancoNumero) ||
                 _servicoDeContratoBancario.EhBeldeLor(contrato.BancoNumero)) &&
                EhLayout240(contrato.LayoutDeRetorno))
            {
                return boletoDeCobranca.ValorDocumento !=
                       ObterValorDoCredito(ocorrencia, contrato) + ocorrencia.Desconto -
                       (ocorrencia.Multa + ocorrencia.Juros);
            }

            return boletoDeCobranca.ValorDocumento !=
                   ObterValorDoCredito(ocorrencia, contrato) - (ocorrencia.Multa + ocorrencia.Juros);
        }

        /// <summary>
        /// Returns whichever is larger: the credited value (plus the bank fee when the contract
        /// sums it) or the paid value.
        /// </summary>
        private decimal ObterValorDoCredito(RetornoCobrancaOcorrencia occurence, ContratoBancario contract)
        {
            var taxaSobreValorCredito =
                contract.SomarTarifaBancariaValorDoCredito
                    ? occurence.TaxaBancaria
                    : 0;

            // For Bradesco 240 the paid value counts with its discount added. For example, with a
            // credit of 95, a summed fee of 2, ValorPago 100 and Desconto 5, 97 is below 100, so
            // the result is 105 here and 100 for other banks.
            if (_servicoDeContratoBancario.EhBradesco(contract.BancoNumero) && EhLayout240(contract.LayoutDeRetorno))
            {
                return occurence.ValorCredito + taxaSobreValorCredito >= occurence.ValorPago
                    ? occurence.ValorCredito + taxaSobreValorCredito
                    : occurence.ValorPago + occurence.Desconto;
            }

            return occurence.ValorCredito + taxaSobreValorCredito >= occurence.ValorPago
                ? occurence.ValorCredito + taxaSobreValorCredito
                : occurence.ValorPago;
        }

        /// <summary>
        /// Turns an occurrence into a liquidation using the boleto's own value, for return lines
        /// that carry no payment data.
        /// </summary>
        private void VerificaSeEhPagamento(BoletoDeCobranca boleto, RetornoCobrancaOcorrencia ocorrencia,
            bool naoProcessarOcorrenciaDeBaixaSemPagamento)
        {
            // With the contract option set, write-offs without payment are left as they are.
            if (ocorrencia.StatusEnum == StatusDeBoletoEnum.Baixado && naoProcessarOcorrenciaDeBaixaSemPagamento)
                return;

            if (ocorrencia.Pago)
                return;

            // Any boleto status other than NaoProcessarEfetuarLiquidacaoTitulo stops processing
            // with an exception showing the boleto's nosso número and code.
            if (boleto.StatusEnum != StatusDeBoletoEnum.NaoProcessarEfetuarLiquidacaoTitulo)
                throw new Exception(
                    "O status do boleto está efetuar a liquidação do título, porém essa linha não tem informações características de uma liquidação, como exemplo o campo pago.\n, Por favor reconfira a configuração do arquivo de retorno.\n" +
                    $"Nosso Número: [{boleto.NossoNumero}]\n" +
                    $"Boleto [{boleto.Codigo}]");

            ocorrencia.StatusEnum = StatusDeBoletoEnum.Liquidado;
            // A missing credit date (DateTime.MinValue) falls back to the occurrence date.
            if (ocorrencia.DataCredito == DateTime.MinValue) ocorrencia.DataCredito = ocorrencia.DataOcorrencia;
            ocorrencia.ValorPago = boleto.ValorDocumento;
            ocorrencia.Pago = true;
        }

        /// <summary>
        /// Answers whether the boleto's document or parcel is already closed or paid. For a grouped
        /// boleto, this is true as soon as one parcel is closed.
        /// </summary>
        private bool ObterSeAParcelaEstaFechada(BoletoDeCobranca boleto, ContratoBancario contratoBancario)
        {
            // The company is looked up by the boleto's EmpresaId. If no company matches, null is
            // passed on to the closure checks.
            var empresaLocal = _empresasLocal.FirstOrDefault(e => e.Codigo == boleto.EmpresaId);

            if (boleto.ParcelasAgrupadas)
            {
                CarregarParcelasSeNecessario(boleto);

                // A grouped boleto with no parcels, even after loading, leaves the loop and
                // returns false.
                foreach (var parcela in boleto.Parcelas)
                {
                    // Parcels with a negative value never count as closed.
                    var estaFechada = parcela.ValorDaParcela >= 0 &&
                                      (EhDocumentoFechado(empresaLocal,
                                           parcela.DocumentoId,
                                           parcela.TipoDeDocumentoEnum) ||
                                       EhParcelaPagaOuFechada(empresaLocal,
                                           parcela.DocumentoId,
                                           parcela.Parcela,
                                           parcela.TipoDeDocumentoEnum));

                    if (estaFechada &&
                        contratoBancario.ComportamentoDaParcelaFechadaEnum ==
                        ComportamentoDaParcelaFechadaEnum.NaoGerarCreditoParaOCliente)
                        return true;

                    if (estaFechada &&
                        contratoBancario.ComportamentoDaParcelaFechadaEnum ==
                        ComportamentoDaParcelaFechadaEnum.GerarCreditoParaOCliente)
                        return true;

                    if (estaFechada && contratoBancario.ComportamentoDaParcelaFechadaEnum ==
                        ComportamentoDaParcelaFechadaEnum.GerarAdiantamentoParaOCliente)
                        return true;

                    if (estaFechada && contratoBancario.ComportamentoDaParcelaFechadaEnum ==
                        ComportamentoDaParcelaFechadaEnum.DeterminarNoRetorno)
                        return true;

                    // A parcel that is not closed moves on to the next one. A closed parcel
                    // reaches the exception only when the contract's behaviour is none of the four
                    // values that already returned true.
                    if (!estaFechada || contratoBancario.ComportamentoDaParcelaFechadaEnum ==
                        ComportamentoDaParcelaFechadaEnum.DeterminarNoRetorno) continue;

                    var mensagem = $"A parcela [{parcela.Parcela}] No valor de [{parcela.ValorDaParcela:N2}] " +
                                   $"do Documento [{parcela.SerialNota}] do boleto [{boleto.NossoNumero}] está fechada e portando não será possível concluir.";

                    throw new Exception(mensagem);
                }
            }
            else
            {
                // A non-grouped boleto is closed if its document is closed or its single parcel,
                // identified by ParcelaId, is paid or closed.
                return EhDocumentoFechado(empresaLocal, boleto.DocumentoId,
                           boleto.TipoDeDocumentoEnum) ||
                       EhParcelaPagaOuFechada(empresaLocal, boleto.DocumentoId,
                           boleto.ParcelaId, boleto.TipoDeDocumentoEnum);
            }

            return false;
        }

        /// <summary>
        /// Standalone boletos and manual journal entries are never considered paid or closed.
        /// Undefined or NaoInformado document types make ValidaTipoDeDocumentoDoBoleto throw, and
        /// that exception propagates.
        /// </summary>
        public bool EhParcelaPagaOuFechada(EmpresaLocal empresaLocal, int documentoId, int parcelaId,
            TipoDeDocumentoDeBoletoEnum tipoDeDocumento)
        {
            var tmp = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
            };

            if (tmp.Contains(tipoDeDocumento))
                return false;

            // When the type is not accepted by ValidaTipoDeDocumentoDoBoleto, the journal lines of
            // the document are read and the parcel is matched by LinhaId. A missing line, or a
            // debit balance at or below zero, counts as paid.
            if (!ValidaTipoDeDocumentoDoBoleto(tipoDeDocumento))
            {
                var linhasStoneDoJM = _todosOsLancamentoContabilLinhaDoSap.ObterPor(new List<int> {documentoId},
                    empresaLocal);
                var linha = linhasStoneDoJM.FirstOrDefault(x => x.LinhaId == parcelaId);

                return linha is null || linha.SaldoDebito <= 0;
            }
            else
            {
                // The document key pairs the id with the enum's integer value, which the parcel
                // repository takes as the document type.
                var idDocumento = new IdDoDocumento
                {
                    DocumentoId = documentoId,
                    TipoDoDocumento = tipoDeDocumento.To<int>()
                };

                var estaPagoOuFechado =
                    _todasAsParcelasDosDocumentosDoSap.EhParcelaPagaOuFechada(empresaLocal, idDocumento, parcelaId);

                return estaPagoOuFechado;
            }
        }

        /// <summary>
        /// Standalone boletos and manual journal entries are never closed. The other accepted types
        /// are checked against the document repository.
        /// </summary>
        public bool EhDocumentoFechado(IEmpresaLocal empresaLocal, int documentoId,
            TipoDeDocumentoDeBoletoEnum tipoDeDocumento)
        {
            var tmp = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
            };

            if (tmp.Contains(tipoDeDocumento))
                return false;

            if (!ValidaTipoDeDocumentoDoBoleto(tipoDeDocumento))
            {
                return false;
            }

            var idDocumento = new IdDoDocumento
            {
                DocumentoId = documentoId,
                TipoDoDocumento = tipoDeDocumento.To<int>()
            };

            // The cast needs the concrete EmpresaLocal. Any other IEmpresaLocal implementation
            // throws InvalidCastException here.
            var estaFechado = _todosOsDocumentosDoSap.EhDocumentoFechado((EmpresaLocal)empresaLocal, idDocumento);

            return estaFechado;
        }

        /// <summary>
        /// Returns false only for manual journal entries and true for the other defined types. It
        /// throws for NaoInformado or for integer values outside the enum, showing the raw number
        /// in the message.
        /// </summary>
        private bool ValidaTipoDeDocumentoDoBoleto(TipoDeDocumentoDeBoletoEnum tipoDeDocumento)
        {
            if (tipoDeDocumento == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
            {
                return false;
            }

            if (!Enum.IsDefined(typeof(TipoDeDocumentoDeBoletoEnum), tipoDeDocumento) || tipoDeDocumento == TipoDeDocumentoDeBoletoEnum.NaoInformado)
                throw new Exception($"Existem boletos identificados com tipo de documento de origem [{tipoDeDocumento.To<int>()}] incompatível com o Add-on!");

            return true;
        }

        /// <summary>
        /// Loads from the repository only when the boleto is grouped and its parcel list is still
        /// empty, so parcels filled beforehand are kept.
        /// </summary>
        private void CarregarParcelasSeNecessario(BoletoDeCobranca boleto)
        {
            if (boleto.Parcelas.Any() || !boleto.ParcelasAgrupadas) return;

            boleto.Parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boleto.Codigo);
        }

        /// <summary>
        /// Itaú always returns 0. For other banks the result is the settlement value minus the
        /// parcel value; for example, 105 against a parcel of 100 gives 5.
        /// </summary>
        private decimal ObterBaixaEmCartorio(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boleto,
            ContratoBancario contratoBancario)
        {
            if (_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco)) return 0;
            return ObterValorPago(ocorrencia, boleto, contratoBancario) - boleto.ValorDaParcela;
        }

        /// <summary>
        /// Returns the bank fee only when the contract sums it into the credit, and then when the
        /// status is not PagamentoRegistrado or, for Itaú, when the contract does not skip
        /// accounting for the return; the &amp;&amp; groups before the ||. Otherwise the result is
        /// 0.
        /// </summary>
        private decimal ObterTaxaBancariaParaContasAReceber(RetornoCobrancaOcorrencia ocorrencia,
            ContratoBancario contratoBancario)
        {
            if (!contratoBancario.SomarTarifaBancariaValorDoCredito) return 0;
            if (ocorrencia.StatusEnum != StatusDeBoletoEnum.PagamentoRegistrado ||
                _servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco) && !contratoBancario.NaoContabilizarRetorno)
                return ocorrencia.TaxaBancaria;
            return 0;
        }

        /// <summary>
        /// Builds the settlement value starting from the parcel value, then applies the bank and
        /// layout overrides below in order, so a later rule replaces an earlier one.
        /// </summary>
        private decimal ObterValorPago(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boleto,
            ContratoBancario contratoBancario)
        {
            // BeldeLor vendor remittance layouts take the paid value as it stands.
            if (_servicoDeContratoBancario.EhBeldeLorComLayoutVendor(contratoBancario.BancoNumero,
                    contratoBancario.LayoutDeRemessa)) return ocorrencia.ValorPago;

            // Bradesco 240 adds fine, interest and other fees without subtracting discounts or
            // abatements. BeldeLor replaces this value just below.
            var descontosDeReceita =
                _servicoDeContratoBancario.EhBradesco(ocorrencia.Banco) &&
                EhLayout240(contratoBancario.LayoutDeRetorno)
                    ? ocorrencia.Multa + ocorrencia.Juros + ocorrencia.OutrasTaxas
                    : ocorrencia.Multa + ocorrencia.Juros + ocorrencia.OutrasTaxas
                      - (ocorrencia.Desconto + ocorrencia.ValorAbatimento + boleto.DescontoFinanceiro);


            if (_servicoDeContratoBancario.EhBeldeLor(ocorrencia.Banco))
            {
                if (!EhLayout240(contratoBancario.LayoutDeRetorno))
                {
                    descontosDeReceita = ocorrencia.Multa + ocorrencia.Juros + ocorrencia.OutrasTaxas -
                                         (ocorrencia.Desconto + ocorrencia.ValorAbatimento);
                }
                else
                {
                    descontosDeReceita = ocorrencia.Multa + ocorrencia.Juros + ocorrencia.OutrasTaxas -
                                         ocorrencia.ValorAbatimento;
                }
            }

            // For example, with parcel 100, ValorPago 105, Multa 5, Juros 2, Desconto 2 and every
            // other field 0, the adjustment is 5, valor stays 100 and baixa becomes 105.
            var valor = boleto.ValorDaParcela;

            if (_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco) && contratoBancario.SomarTarifaBancariaValorDoCredito)
            {
                // When Itaú sums the fee into the credit, the fee is taken off the parcel value
                // first.
                valor -= ocorrencia.TaxaBancaria;
            }

            // A lower positive paid value caps the base; a paid value of zero leaves the parcel
            // value in place.
            if (valor > ocorrencia.ValorPago && ocorrencia.ValorPago > 0)
            {
                valor = ocorrencia.ValorPago;
            }

            var baixa = valor + descontosDeReceita;


            // The credited value acts as a floor for the result.
            if (ocorrencia.ValorCredito > baixa) baixa = ocorrencia.ValorCredito;

            // For BeldeLor with a financial discount, the document value plus adjustments
            // replaces the result. This also drops any raise to the credit value made just above.
            if (_servicoDeContratoBancario.EhBeldeLor(ocorrencia.Banco) && boleto.DescontoFinanceiro > 0 &&
                boleto.ValorDocumento + descontosDeReceita != baixa)
                baixa = boleto.ValorDocumento + descontosDeReceita;

            // Unicred with a 400 layout always uses the paid value, replacing everything computed
            // above.
            if (_servicoDeContratoBancario.EhUnicred(contratoBancario.BancoNumero) && EhLayout400(contratoBancario.LayoutDeRetorno))
                baixa = ocorrencia.ValorPago;

            // For Itaú without fee summing, the paid value is used when the result plus the fee
            // exactly equals it.
            if (_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco) && !contratoBancario.SomarTarifaBancariaValorDoCredito && baixa + ocorrencia.TaxaBancaria == ocorrencia.ValorPago)
            {
                baixa = ocorrencia.ValorPago;
            }

            // For Itaú with fee summing and no accounting of the return, the result is recomputed
            // from the paid value plus the adjustments.
            if (_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco) && contratoBancario.SomarTarifaBancariaValorDoCredito && contratoBancario.NaoContabilizarRetorno)
            {
                baixa = ocorrencia.ValorPago + descontosDeReceita;
            }

            return baixa;
        }

        /// <summary>
        /// Trims and upper-cases the layout name and looks for any of three markers. The markers
        /// are compared exactly as declared, so they only match if they are themselves upper case.
        /// A null or empty layout is never 240.
        /// </summary>
        private bool EhLayout240(string layoutRetorno)
        {
            return !string.IsNullOrEmpty(layoutRetorno) &&
                   (layoutRetorno.Trim().ToUpper().Contains(LayoutFebraban240) ||
                    layoutRetorno.Trim().ToUpper().Contains(LayoutCnab240) ||
                    layoutRetorno.Trim().ToUpper().Contains(LayoutCob240));
        }

        /// <summary>
        /// Unlike the 240 check, this method also upper-cases the marker before comparing, so the
        /// match ignores case on both sides.
        /// </summary>
        private bool EhItauDescontoDuplicata400(string layoutRetorno)
        {
            return !string.IsNullOrEmpty(layoutRetorno) &&
                   layoutRetorno.Trim().ToUpper().Contains(LayoutItau400Ddp.ToUpper());
        }

        /// <summary>
        /// Throws when no return configuration was found for the occurrence. The message trims
        /// leading zeros from the occurrence code, so "06" shows as "6", and also includes the
        /// bank, the modality description and the nosso número.
        /// </summary>
        private void VerificaSeAhOcorrenciaFoiEncontrada(RetornoBancoConfiguracao ocorrenciaParaRetorno,
            RetornoCobrancaOcorrencia ocorrencia, Banco banco)
        {
            if (ocorrenciaParaRetorno != null) return;

            throw new Exception("Não encontrado configuração de retorno para a ocorrência: " +
                                $"[{ocorrencia.OcorrenciaCodigo.TrimStart('0')}], " +
                                $"Banco [{banco.Codigo}:{banco.Nome}] " +
                                $"e Modalidade [{ocorrencia.ModalidadeEnum.GetDescription()}] " +
                                $"Nosso Número [{ocorrencia.NossoNumero}]");
        }
    }
}
