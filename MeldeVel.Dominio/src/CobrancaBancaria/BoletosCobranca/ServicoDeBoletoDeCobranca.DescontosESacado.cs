/*
 * Works out conditional discount amounts for a billing slip and fills in the payer, document
 * number and write-off data of the outgoing collection document. The three discount readers share
 * one shortcut: when the general setting to store the conditional discount on the slip is on, a
 * positive value already on the slip is returned without any lookup. Otherwise the discount comes
 * from a user field on a journal entry line or header, on a document installment or document, or
 * from the partner's percentage, summed over grouped installments when the slip has them. During
 * generation, Desconto1 writes its computed value back to the slip, and later reads return that
 * stored value. PreencherDadosDoSacado builds the payer and, when the consolidator setting is on,
 * a guarantor, both through ObterEntidadeParaParceiro.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EnderecoDoParceiro = MeldeVel.Dominio.Parceiros.EnderecoDoParceiro;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns the discount in currency, read from a user field per installment; campoDeUsuario
        /// is given without its prefix and campoDesconto names which stored slip value may
        /// short-circuit. For manual journal entries the field values are summed and returned as
        /// read, without the percentage conversion and regardless of descontoEmValor.
        /// </summary>
        private decimal ObterDescontoPorCampoUsuarioParcela(BoletoDeCobranca boletoDeCobranca, string campoDeUsuario, Empresa.EmpresaLocal empresaLocal, string campoDesconto, bool descontoEmValor = false)
        {
            // Only a strictly positive stored value short-circuits; zero, a negative value or a
            // campoDesconto other than the three names falls through to the lookup below.
            if (_configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto)
            {
                switch (campoDesconto)
                {
                    case "Desconto":
                        if (boletoDeCobranca.Desconto > 0) return boletoDeCobranca.Desconto;
                        break;
                    case "Desconto2":
                        if (boletoDeCobranca.Desconto2 > 0) return boletoDeCobranca.Desconto2;
                        break;
                    case "Desconto3":
                        if (boletoDeCobranca.Desconto3 > 0) return boletoDeCobranca.Desconto3;
                        break;
                }
            }

            // Standalone slips return zero here without reading any user field.
            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso) return 0;
            // Lookups and the field-existence check use the full name, e.g. "Desc" becomes
            // "U_Desc".
            campoDeUsuario = "U_" + campoDeUsuario;

            var descontoPorCento = 0.00m;
            var descontoEmReal = 0.00m;

            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
            {
                if (boletoDeCobranca.ParcelasAgrupadas)
                {
                    // Grouped slips keep one row per installment under the slip code, each with
                    // its own document and installment number; an empty list gives zero.
                    var parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoDeCobranca.Codigo);
                    foreach (var parcela in parcelas)
                    {
                        descontoPorCento = BuscaValorDoDescontoPorLinhaDoLcm(parcela.DocumentoId, parcela.Parcela, empresaLocal, campoDeUsuario);
                        descontoEmReal += descontoPorCento;
                    }

                    return descontoEmReal;
                }

                descontoEmReal = BuscaValorDoDescontoPorLinhaDoLcm(boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId, empresaLocal, campoDeUsuario);
                return descontoEmReal;
            }

            if (boletoDeCobranca.ParcelasAgrupadas)
            {
                var parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoDeCobranca.Codigo);
                foreach (var parcela in parcelas)
                {
                    descontoPorCento = BuscaPercentualDescontoPorParcela(parcela.DocumentoId, parcela.Parcela, boletoDeCobranca.TipoDeDocumento, empresaLocal, campoDeUsuario);
                    // Example: installment value 200.00 with field value 5 adds 200.00 × 5 / 100 =
                    // 10.00; with descontoEmValor the 5 is added as an amount instead.
                    var descontoParcela = descontoEmValor ? descontoPorCento : parcela.ValorDaParcela * (descontoPorCento / 100);
                    descontoEmReal += descontoParcela;
                }
                return descontoEmReal;
            }

            descontoPorCento = BuscaPercentualDescontoPorParcela(boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId, boletoDeCobranca.TipoDeDocumento, empresaLocal, campoDeUsuario);
            // A single installment uses the slip's document value, e.g. 1,000.00 with 2 gives
            // 20.00.
            descontoEmReal = descontoEmValor ? descontoPorCento : (boletoDeCobranca.ValorDocumento * (descontoPorCento / 100));

            return descontoEmReal;
        }

        /// <summary>
        /// Same shortcut and standalone rule as the per-installment reader, but the field is read
        /// at document level and the result is always treated as a percentage. For manual journal
        /// entries, tipoDeDescontoAvancadoEnum chooses between the entry header and its lines.
        /// </summary>
        private decimal ObterDescontoPorCampoUsuarioDocumento(BoletoDeCobranca boletoDeCobranca, string campoDeUsuario, Empresa.EmpresaLocal empresaLocal, string campoDesconto, TipoDeDescontoAvancadoEnum tipoDeDescontoAvancadoEnum)
        {
            if (_configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto)
            {
                switch (campoDesconto)
                {
                    case "Desconto":
                        if (boletoDeCobranca.Desconto > 0) return boletoDeCobranca.Desconto;
                        break;
                    case "Desconto2":
                        if (boletoDeCobranca.Desconto2 > 0) return boletoDeCobranca.Desconto2;
                        break;
                    case "Desconto3":
                        if (boletoDeCobranca.Desconto3 > 0) return boletoDeCobranca.Desconto3;
                        break;
                }
            }

            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso) return 0;

            campoDeUsuario = "U_" + campoDeUsuario;

            var descontoPorCento = 0.00m;
            var descontoEmReal = 0.00m;

            var ehLancamentoContabil = boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual;
            // True only for journal entries in header mode; for every other document type it is
            // false, so the document-level reads further down never take the header branch.
            var percentualDoDescontoNoCabecalho = tipoDeDescontoAvancadoEnum == TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDoLcm && ehLancamentoContabil;

            if (ehLancamentoContabil)
            {
                if (boletoDeCobranca.ParcelasAgrupadas)
                {
                    var parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoDeCobranca.Codigo);
                    foreach (var parcela in parcelas)
                    {
                        // In header mode each installment reads the header of the slip's own
                        // DocumentoId, so the same rate is applied to every installment value.
                        descontoPorCento = !percentualDoDescontoNoCabecalho ? BuscaValorDoDescontoPorLinhaDoLcm(parcela.DocumentoId, parcela.Parcela, empresaLocal, campoDeUsuario)
                                                                            : BuscaValorDoDescontoPorCabecalhoDoLcm(boletoDeCobranca.DocumentoId, empresaLocal, campoDeUsuario);

                        descontoEmReal += parcela.ValorDaParcela * (descontoPorCento / 100);
                    }

                    return descontoEmReal;
                }
                descontoEmReal = !percentualDoDescontoNoCabecalho ? BuscaValorDoDescontoPorLinhaDoLcm(boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId, empresaLocal, campoDeUsuario)
                                                                  : BuscaValorDoDescontoPorCabecalhoDoLcm(boletoDeCobranca.DocumentoId, empresaLocal, campoDeUsuario);

                // Here the value read is a percentage, unlike the journal-entry branch of
                // ObterDescontoPorCampoUsuarioParcela, which returns it as an amount.
                descontoEmReal = boletoDeCobranca.ValorDocumento * (descontoEmReal / 100);

                return descontoEmReal;
            }

            if (boletoDeCobranca.ParcelasAgrupadas)
            {
                var parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoDeCobranca.Codigo);
                foreach (var parcela in parcelas)
                {
                    // The installment number is not passed: the rate comes from the installment's
                    // document, so installments of one document share a rate.
                    descontoPorCento = BuscaPercentualDescontoPorDocumento(parcela.DocumentoId, boletoDeCobranca.TipoDeDocumento, empresaLocal, campoDeUsuario, percentualDoDescontoNoCabecalho);
                    descontoEmReal += parcela.ValorDaParcela * (descontoPorCento / 100);
                }
                return descontoEmReal;
            }

            descontoPorCento = BuscaPercentualDescontoPorDocumento(boletoDeCobranca.DocumentoId, boletoDeCobranca.TipoDeDocumento, empresaLocal, campoDeUsuario, percentualDoDescontoNoCabecalho);
            descontoEmReal = boletoDeCobranca.ValorDocumento * (descontoPorCento / 100);

            return descontoEmReal;
        }

        /// <summary>
        /// Applies the partner's discount percentage to each grouped installment value or to the
        /// slip's document value, after the same stored-value shortcut; there is no standalone-slip
        /// exclusion here.
        /// </summary>
        private decimal ObterDescontoPorPercentualNoParceiro(BoletoDeCobranca boletoDeCobranca, Empresa.EmpresaLocal empresaLocal, string campoDesconto)
        {
            if (_configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto)
            {
                switch (campoDesconto)
                {
                    case "Desconto":
                        if (boletoDeCobranca.Desconto > 0) return boletoDeCobranca.Desconto;
                        break;
                    case "Desconto2":
                        if (boletoDeCobranca.Desconto2 > 0) return boletoDeCobranca.Desconto2;
                        break;
                    case "Desconto3":
                        if (boletoDeCobranca.Desconto3 > 0) return boletoDeCobranca.Desconto3;
                        break;
                }
            }

            var descontoPorCento = 0.00m;
            var descontoEmReal = 0.00m;

            // Looked up once in the company's database before any loop; when no partner is found
            // the rate is zero and so is the result.
            var parceiro = _todosOsParceiros.ObterPor(boletoDeCobranca.ParceiroCodigo, empresaLocal.BancoDeDados);

            if (boletoDeCobranca.ParcelasAgrupadas)
            {
                var parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoDeCobranca.Codigo);
                foreach (var parcela in parcelas)
                {
                    descontoPorCento = parceiro?.PercentualDeDesconto ?? 0;
                    descontoEmReal += parcela.ValorDaParcela * (descontoPorCento / 100);
                }
                return descontoEmReal;
            }

            descontoPorCento = parceiro?.PercentualDeDesconto ?? 0;
            descontoEmReal = boletoDeCobranca.ValorDocumento * (descontoPorCento / 100);

            return descontoEmReal;
        }

        /// <summary>
        /// Reads the user field on a journal entry line identified by entry and line/installment
        /// number. The field's existence is checked in table "JDT1" for the logged company, while
        /// the read uses empresaLocal. A missing field, a missing row or an empty value gives zero.
        /// </summary>
        private decimal BuscaValorDoDescontoPorLinhaDoLcm(int documentoId, int parcelaId, Empresa.EmpresaLocal empresaLocal, string campoDeUsuario)
        {
            if (!_todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "JDT1", campoDeUsuario)) return 0;

            var lcm = _todosOsLancamentoContabilLinhaDoSap.ObterComCampoDeUsuario(empresaLocal, documentoId, parcelaId, new[] { campoDeUsuario });
            var valor = lcm?.CamposDeUsuario[campoDeUsuario];

            return string.IsNullOrEmpty(valor?.ToString()) ? 0 : Convert.ToDecimal(valor);
        }

        /// <summary>
        /// Reads the field from the first journal entry header returned for the document; unlike
        /// the line reader there is no existence check before the read. A null result or an empty
        /// value gives zero.
        /// </summary>
        private decimal BuscaValorDoDescontoPorCabecalhoDoLcm(int documentoId, Empresa.EmpresaLocal empresaLocal, string campoDeUsuario)
        {
            var lcm = _todosOsLancamentoContabilDoSap.ObterPorComCampoDeUsuario(new List<int> { documentoId }, new[] { campoDeUsuario }, empresaLocal);
            var valor = lcm?.FirstOrDefault()?.CamposDeUsuario[campoDeUsuario];
            return string.IsNullOrEmpty(valor?.ToString()) ? 0 : Convert.ToDecimal(valor);
        }

        /// <summary>
        /// Identifies the installment by document id plus document type and reads its user field,
        /// giving zero when the installment is not found or the value is empty.
        /// </summary>
        private decimal BuscaPercentualDescontoPorParcela(int parcelaDocumentoId, int parcelaId, int tipoDeDocumento, Empresa.EmpresaLocal empresaLocal, string campoDeUsuario)
        {
            var documento = new IdDoDocumento { DocumentoId = parcelaDocumentoId, TipoDoDocumento = tipoDeDocumento };
            
            var parcela = _todasAsParcelasDosDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, documento, parcelaId, campoDeUsuario);
            var valor = parcela?.CamposDeUsuario[campoDeUsuario];
            
            return string.IsNullOrEmpty(valor?.ToString()) ? 0 : Convert.ToDecimal(valor);

        }

        /// <summary>
        /// With ehCabecalhoLcm the header reader handles everything. Otherwise the field's
        /// existence is checked in table "OINV" for any tipoDeDocumento, then the document's value
        /// is read, empty giving zero.
        /// </summary>
        private decimal BuscaPercentualDescontoPorDocumento(int documentoId, int tipoDeDocumento, Empresa.EmpresaLocal empresaLocal, string campoDeUsuario, bool ehCabecalhoLcm = false)

        {
            var documento = new IdDoDocumento { DocumentoId = documentoId, TipoDoDocumento = tipoDeDocumento };

            if (ehCabecalhoLcm) return BuscaValorDoDescontoPorCabecalhoDoLcm(documentoId, empresaLocal, campoDeUsuario);

            if (!_todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "OINV", campoDeUsuario)) return 0;

            var dados = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, documento, campoDeUsuario);

            var valor = dados?.CamposDeUsuario[campoDeUsuario];
            return string.IsNullOrEmpty(valor?.ToString()) ? 0 : Convert.ToDecimal(valor);
        }

        /// <summary>
        /// Adds one discount message to the remittance. A value of zero or less adds nothing and
        /// leaves the slip untouched; descontoEmValor makes descontoPorcento an amount rather than
        /// a percentage.
        /// </summary>
        private void Desconto1(BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, decimal descontoPorcento, int diasVencimento, ContratoBancario contrato, bool descontoEmValor = false)
        {
            if (descontoPorcento <= 0) return;

            // Example: due on the 20th with diasVencimento 5 gives a discount date of the 15th.
            var dataDesconto = boletoDeCobranca.DataVencimento.AddDays(-diasVencimento);

            // The percentage branch rounds to six places, e.g. 3% of 1,234.56 gives 37.0368.
            var desconto = new Mensagem
            {
                Codigo = 1,
                Ordem = 1,
                CodigoInstrucao = TipoDescontoGenericoEnum.DescontoValor.To<int>().ToString(),
                DestinoEnum = DestinoMensagenEnum.Remessa,
                TipoEnum = TipoMensagemEnum.Desconto,
                Data = dataDesconto,
                DiasAplicar = diasVencimento,
                Valor = descontoEmValor ? descontoPorcento : Math.Round(descontoPorcento * boletoDeCobranca.ValorDocumento / 100, 6)
            };
            // Built after the initializer because the text needs the final Valor.
            desconto.Descricao = FormatarMensagenDeDesconto(dataDesconto, desconto.Valor, descontoPorcento, boletoDeCobranca.ValorDocumento, descontoEmValor, contrato);

            documentoDeCobranca.Mensagens.Add(desconto);

            // Stored only while generating, so later calls to the readers above return this value
            // through their shortcut instead of recomputing it.
            if (_configuracaoGeral.GravarValorDoDescontoCondicionalNoBoleto && EhGeracao)
            {
                boletoDeCobranca.Desconto = desconto.Valor;
            }
        }

        /// <summary>
        /// Builds the printed discount instruction. The percentage form is used only when the
        /// contract shows percentages, the percentage is positive and the discount is not per day
        /// of early payment.
        /// </summary>
        private string FormatarMensagenDeDesconto(DateTime dataDesconto, decimal valorDesconto, decimal percetualDesconto, decimal valorDocumento, bool descontoEmValor, ContratoBancario contrato)
        {
            string mensagem;
            if (contrato.ExibirPercentualDeJurosEMultaNoBoleto && percetualDesconto > 0 && !contrato.DescontoPorDiaDeAntecipacao)
            {
                // For amount discounts the percentage is derived back from the document value,
                // e.g. 50.00 on 1,000.00 gives 5.
                var percentual = descontoEmValor ? (valorDesconto / valorDocumento) * 100 : percetualDesconto;

                // Whole percentages print without decimals ("5"); others print with six, e.g.
                // 10.00 on 300.00 gives 3.333333 in the current culture's number format.
                var percentualFormatado = percentual % 1 != 0 ? $"{percentual:n6}" : $"{(int)percentual}";

                return $"Conceder desconto de {percentualFormatado}%  no valor de R$ {valorDesconto:n2} até o dia {dataDesconto:dd/MM/yyyy}";
            }

            // Per-day contracts get the per-day text and others the dated text; either way a value
            // of zero or less yields an empty string.
            mensagem = contrato.DescontoPorDiaDeAntecipacao ? valorDesconto > 0 ? $"Desconto de R$ {valorDesconto:n2} por dia de antecipação" : string.Empty
                                                            : valorDesconto > 0 ? $"Até o dia { dataDesconto:dd/MM/yyyy} aplicar desconto de R$ {valorDesconto:n2}" : string.Empty;

            return mensagem;
        }

        /// <summary>
        /// Returns empty during generation. Otherwise the double negation reduces to this: grouped
        /// slips, or contracts set to use the slip number, get the slip code, and all other cases
        /// derive the number from the source document.
        /// </summary>
        private string ChecaBoletosAgrupadosUsuarioDoNumeroDeDocumento(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca, Empresa.EmpresaLocal empresaLocal)
        {
            if (EhGeracao)
                return string.Empty;

            return !(!boletoDeCobranca.ParcelasAgrupadas && contrato.OrigemNrDocumentoEnum != OrigemNrDocumentoEnum.UsarNumeroDoBoleto)
                        ? boletoDeCobranca.Codigo.ToString(CultureInfo.InvariantCulture)
                        : ObterNumeroDoDocumento(empresaLocal, contrato, boletoDeCobranca);
        }

        /// <summary>
        /// Checks run in order: an NFSe number when the contract asks for it and it is present,
        /// then advance payments, standalone slips, the invoice serial, and finally the custom
        /// process overload.
        /// </summary>
        private string ObterNumeroDoDocumento(Empresa.EmpresaLocal empresaLocal, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca)
        {
            if (contrato.OrigemNrDocumentoEnum == OrigemNrDocumentoEnum.UsarNumeroNfse && !String.IsNullOrEmpty(boletoDeCobranca.NumeroNfse))
            {
                // Example: NFSe 870 with installment 2 gives "870 2"; installment 0 or less gives
                // just "870". When the NFSe number is empty, the checks below apply instead.
                var retorno = boletoDeCobranca.ParcelaId <= 0 ? $"{boletoDeCobranca.NumeroNfse}" : $"{boletoDeCobranca.NumeroNfse} {boletoDeCobranca.ParcelaId}";
                return retorno;
            }

            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente
                && contrato.OrigemNrDocumentoEnum != OrigemNrDocumentoEnum.UsarProcessoCustomizado)
            {
                return string.Format("{0} {1}", boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId);
            }

            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso
                && contrato.OrigemNrDocumentoEnum != OrigemNrDocumentoEnum.UsarProcessoCustomizado)
            {
                return string.Format("{0} {1}", boletoDeCobranca.Codigo, boletoDeCobranca.ParcelaId);
            }

            if (contrato.OrigemNrDocumentoEnum != OrigemNrDocumentoEnum.UsarProcessoCustomizado)
            {
                // Example: serial 4512 with installment 3 gives "4512 3".
                return string.Format("{0} {1}", boletoDeCobranca.SerialDaNf, boletoDeCobranca.ParcelaId);
            }

            return ObterNumeroDoDocumento(empresaLocal, contrato, boletoDeCobranca.SerialDaNf, boletoDeCobranca.TipoDeDocumento, boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId, boletoDeCobranca.NumeroNfse);
        }

        /// <summary>
        /// Copies the contract's write-off/return code whenever its enum is non-zero. For the
        /// write-off-and-return option it also sets the day count, with placement depending on the
        /// bank.
        /// </summary>
        private void AtribuirCodigoParaBaixaDevolucao(ContratoBancario contrato, DocumentoCobranca documentoDeCobranca, IContaCorrenteCobranca contaCorrente)
        {
            if ((int)contrato.CodigoDeBaixaERetornoEnum != 0)
                documentoDeCobranca.CodigoBaixaDevolucao = contrato.CodigoDeBaixaERetorno;

            if (contrato.CodigoDeBaixaERetornoEnum == CodigoDeBaixaNoRetornoEnum.BaixarDevolver)
            {
                documentoDeCobranca.DiasParaBaixaDevolucao = contrato.DiasParaBaixaOuDevolucao;
                // Other banks carry the code in Instrucao3 and the days in ValorInstrucao3;
                // Santander carries only the days, in ValorInstrucao1.
                if (!_servicoDeContratoBancario.EhSantander(contaCorrente.Banco))
                {
                    // Para os demais bancos
                    documentoDeCobranca.Instrucao3 = contrato.CodigoDeBaixaERetorno.ToString();
                    documentoDeCobranca.ValorInstrucao3 = contrato.DiasParaBaixaOuDevolucao;
                }
                else
                {
                    // Para Santander
                    documentoDeCobranca.ValorInstrucao1 = contrato.DiasParaBaixaOuDevolucao;
                }
            }
        }

        /// <summary>
        /// Only for Banco do Nordeste accounts whose wallet code is exactly "4" adds a custom field
        /// TipoOperacao with the fixed value "21"; every other account is left unchanged.
        /// </summary>
        private void AtribuirTipoDeOperacaoParaBancoDoNordeste(IContaCorrenteCobranca contaCorrente, DocumentoCobranca documentoCobranca)
        {
            if (!_servicoDeContratoBancario.EhBancoDoNordeste(contaCorrente.Banco)) return;
            if (!contaCorrente.Carteira.Codigo.Equals("4")) return;

            var documentoType = new MeusCampos
            {
                Nome = "TipoOperacao",
                Valor = "21"
            };

            documentoCobranca.MeusCampos.Add(documentoType);
        }

        /// <summary>
        /// Fills the collection document's payer from the partner and, when configured, a guarantor
        /// from the linked partner.
        /// </summary>
        private void PreencherDadosDoSacado(ContratoBancario contrato, bool ehRemessa, Parceiro parceiro, DocumentoCobranca documentoDeCobranca, List<CredenciamentoExterno> credenciamentosExternos)
        {
            var dadosFiscaisDoParceiro = parceiro.DadosFiscais;
            var endereco = parceiro.EnderecoPadraoPagamento;

            CredenciamentoExterno credenciamentoExterno = null;
            // The external credential lookup runs only outside generation for contracts with an
            // API version. It matches partner code, API version and company, and needs
            // credenciamentosExternos to be non-null.
            if (!string.IsNullOrEmpty(contrato.VersaoApi) && !EhGeracao)
                credenciamentoExterno = credenciamentosExternos.FirstOrDefault(x => x.CodigoParceiro == parceiro.Codigo && x.ItemExterno == contrato.VersaoApi && x.EmpresaId == contrato.EmpresaId);

            var entidadeBancaria = ObterEntidadeParaParceiro(contrato, ehRemessa, parceiro, dadosFiscaisDoParceiro, endereco);
            if (credenciamentoExterno != null)
                entidadeBancaria.IdCredenciamento = credenciamentoExterno.IdExterno;


            // The email step runs on the built entity before it is assigned as Sacado.
            AtribuirEnderecoDeEmailParaSacado(contrato, parceiro, documentoDeCobranca, entidadeBancaria);

            documentoDeCobranca.Sacado = entidadeBancaria as IEntidadeBancaria;

            // Needs both the consolidator setting and a linked partner; the linked partner's
            // address and fiscal data build the guarantor.
            if (_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
            {
                if (parceiro.ParceiroVinculado != null)
                {
                    var parceiroVinculado = parceiro.ParceiroVinculado;
                    var dadosFiscaisParceiroVinculado = parceiroVinculado?.DadosFiscais;
                    endereco = parceiroVinculado?.EnderecoPadraoPagamento;
                    var entidadeBancariaParceiroVinculdado = ObterEntidadeParaParceiro(contrato, ehRemessa, parceiroVinculado, dadosFiscaisParceiroVinculado, endereco);
                    documentoDeCobranca.SacadorAvalista = entidadeBancariaParceiroVinculdado as IEntidadeBancaria;
                    // When the linked partner's email is blank the guarantor is left without one;
                    // otherwise it receives the main partner's Email.
                    if (string.IsNullOrEmpty(parceiroVinculado?.Email?.Trim())) return;

                    entidadeBancariaParceiroVinculdado.EnderecoDeEmail = parceiro.Email;
                }
            }
        }

        /// <summary>
        /// Builds a bank entity from fiscal data and address. CNPJ wins when non-blank, else CPF,
        /// and TipoDeInscricao follows the same test, so missing fiscal data gives a null number
        /// with type Cpf.
        /// </summary>
        private static EntidadeBancaria ObterEntidadeParaParceiro(ContratoBancario contrato, bool ehRemessa, Parceiro parceiro, DadosFiscaisDoParceiro dadosFiscaisDoParceiro, EnderecoDoParceiro endereco)
        {
            var cnpjCpfSacado = string.IsNullOrEmpty(dadosFiscaisDoParceiro?.Cnpj?.Trim()) ? dadosFiscaisDoParceiro?.Cpf?.LimparCpf() : dadosFiscaisDoParceiro?.Cnpj?.LimparCnpj();

            var entidadeBancaria = new EntidadeBancaria
            {
                CnpjCpf = cnpjCpfSacado,
                TipoDeInscricao = string.IsNullOrEmpty(dadosFiscaisDoParceiro?.Cnpj?.Trim()) ? EnumTipoDeInscricaoGenerico.Cpf : EnumTipoDeInscricaoGenerico.Cnpj,
            };

            if (dadosFiscaisDoParceiro != null)
            {
                entidadeBancaria.EhEstrangeiro = dadosFiscaisDoParceiro.EhEstrangeiro;
            }

            // Outside remittance the name is cut to 49 characters and may stay null; for
            // remittance the full name is used, or a single space when it is null.
            entidadeBancaria.Nome = !ehRemessa ? parceiro.RazaoSocial?.MaxLength(49) : parceiro.RazaoSocial ?? " ";
            // Text fields have accents removed and default to empty strings; Cep has no default,
            // so a missing address leaves it null.
            entidadeBancaria.TipoDeEndereco = endereco?.TipoDeLogradouro?.RemoverAcentos() ?? "";
            entidadeBancaria.Endereco = endereco?.Logradouro?.RemoverAcentos() ?? "";
            entidadeBancaria.NumeroDoEndereco = endereco?.Numero?.RemoverAcentos() ?? "";
            entidadeBancaria.ComplementoDoEndereco = endereco?.Complemento?.RemoverAcentos() ?? "";
            entidadeBancaria.BairroDoFavorecido = endereco?.Bairro?.RemoverAcentos() ?? "";
            entidadeBancaria.Cidade = endereco?.Municipio?.Nome ?? "";
            entidadeBancaria.Uf = endereco?.Estado ?? "";
            entidadeBancaria.Cep = endereco?.Cep?.RemoveCharacter("-.", "");

            var telefones = ObterTelefonesDoParceiro(contrato, parceiro);
            entidadeBancaria.Telefone = telefones?.Item1;
            entidadeBancaria.Telefone2 = telefones?.Item2;
            
            return entidadeBancaria;
        }

        /// <summary>
        /// Maps the contract's phone setting onto two phone values. With both fields they are
        /// copied separately, empty when null. The concatenating options join the trimmed values
        /// into the first, leaving the second empty. Any other setting returns two empty strings.
        /// </summary>
        private static Tuple<string, string> ObterTelefonesDoParceiro(ContratoBancario contrato, Parceiro parceiro)
        {
            var telefone1 = string.Empty; var telefone2 = string.Empty;
            switch (contrato.ConfigTelefoneNoParceiroEnum)
            {
                case ConfiguracaoDeTelefoneNoParceiroEnum.AmbosCamposDddMaisTelefone:
                    telefone1 = parceiro.Telefone1 ?? "";
                    telefone2 = parceiro.Telefone2 ?? "";
                    break;

                case ConfiguracaoDeTelefoneNoParceiroEnum.Telefone1MaisTelefone2:
                    // A null part adds nothing to the concatenation, so a partner with only
                    // Telefone2 still gets that number in the first phone.
                    telefone1 = parceiro.Telefone1?.Trim() + parceiro.Telefone2?.Trim();
                    break;

                case ConfiguracaoDeTelefoneNoParceiroEnum.Telefone2MaisTelefone1:
                    telefone1 = parceiro.Telefone2?.Trim() + parceiro.Telefone1?.Trim();
                    break;
            }
            return new Tuple<string, string>(telefone1, telefone2);
        }
    }
}
