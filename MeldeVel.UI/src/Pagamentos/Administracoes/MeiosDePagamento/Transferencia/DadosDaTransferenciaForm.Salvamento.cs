/*
 * Fills and reads back a transfer-payment screen, keeps its transfer-type option buttons
 * consistent, and saves the selected installments as a new Boleto linked to the transfer.
 * PreencherTela pushes totals and suggested observations into the shared _transferencia and then
 * into the inner transfer form. PreencherPropriedades pulls screen values back into
 * _transferencia. DefinirTransacoesDisponiveis recomputes which options are visible and checked
 * from the contracts and partner accounts. The save handler validates, copies fields from
 * _transferencia onto the Boleto, calls the payment service to convert and persist it, then clears
 * the contract state and closes the form.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.Framework;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        public void PreencherTela()
        {
            // Both totals are recomputed from every installment on each call, replacing earlier
            // values; for example, installments of 100.00 and 50.50 give a payment total of
            // 150.50.
            _transferencia.TotalDoPagamento = Pagamento.Parcelas.Sum(c => c.TotalDoPagamento);
            _transferencia.TotalDescontos = Pagamento.Parcelas.Sum(c => c.ValorDoDesconto);

            // Observations are suggested only when the parameter exists and its flag is set;
            // otherwise Observacoes keeps its current value.
            if (_parametro is not null && _parametro.SugerirObservacaoDoumentoNaPrevisao)
            {
                // Gives the distinct non-empty observations in first-seen order, joined with ", ";
                // installments "A", "B", "A" and "" produce "A, B".
                var observacao = string.Join(", ", Pagamento.Parcelas.Where(x => !string.IsNullOrEmpty(x.Observacao))
                                                             .GroupBy(x => x.Observacao)
                                                             .Select(x => x.Key));

                _transferencia.Observacoes = observacao;
            }
            
            // Risk-sacado stays false whenever no contract is selected.
            _transferencia.PermitirRiscoSacado = _contratoSelecionado is not null && _contratoSelecionado.SugerirRiscoSacadoPadraoNaPrevisaoPagamento;

            // The inner form is filled only after _transferencia is updated, so it shows the fresh
            // totals; the beneficiary is filled last.
            _formularioDeTransferencia.PreencherTela(_transferencia);
            PreencherBeneficiario();
        }

        public void PreencherPropriedades()
        {
            // The inner form copies its fields into _transferencia before the null check, and the
            // assignments below run only when _transferencia exists.
            _formularioDeTransferencia.PreencherPropriedades(_transferencia);

            if (_transferencia == null) return;

            // The selected bank payment-form code is cast to the enum, and a zero code stays 0.
            _transferencia.FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)(formaDePagamentoBancoCombo.ObterCodigo<int>() != 0 ? formaDePagamentoBancoCombo.ObterCodigo<int>() : 0);
            // Transfers reset the Boleto type and segment to their enum defaults instead of
            // reading them from the screen.
            _transferencia.TipoDoBoleto = default(TiposDeMeioDePagamentoBoleto).To<int>();
            _transferencia.SegmentoDoBoleto = default(TipoSegmentoDeBoletoEnum);
            _transferencia.Contrato = ObterContratoSelecionado();
        }

        /// <summary>
        /// A cached contract with a positive Codigo wins. Otherwise, empty text or text equal to
        /// zero's string form gives a new empty contract, and any other text is parsed and loaded
        /// through the service. Convert.ToInt32 throws on non-numeric text.
        /// </summary>
        private ContratoBancarioDePagamento ObterContratoSelecionado()
        {
            if (_contratoSelecionado?.Codigo > 0)
            {
                return _contratoSelecionado;
            }

            if (string.IsNullOrEmpty(codigoDoContratoEdit.Text) || codigoDoContratoEdit.Text.Equals(decimal.Zero.To<int>().ToString())) return new ContratoBancarioDePagamento();

            int codigocontrato = Convert.ToInt32(codigoDoContratoEdit.Text);
            return _servicoDoContrato.ObterPorCodigo(codigocontrato, true);
        }

        /// <summary>
        /// Never returns null; an empty account is returned when nothing is selected, so callers
        /// can read CodigoDoBanco without checks.
        /// </summary>
        private ContaBancariaDoParceiro ObterContaSelecionada()
        {
            if (contaBancariaDoFornecedorCombo.ObterSelecionado<ContaBancariaDoParceiro>() == null) return new ContaBancariaDoParceiro();

            return contaBancariaDoFornecedorCombo.ObterSelecionado<ContaBancariaDoParceiro>();
        }

        private void novaContaBancariaDoPaceiroButton_Click(object sender, EventArgs e)
        {
            // Any exception from the permission check, the dialog or the reload is shown as an
            // error message instead of propagating.
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoNovaConta, TipoDePermissaoEnum.Completa);
                CriacaoDeContaBancariaDoFornecedorForm criacaoDeContaBancariaDoFornecedorForm = new CriacaoDeContaBancariaDoFornecedorForm(_todasAsContasBancariasDoParceiro, _validadorDeContrato, _todosOsEnumeradores);
                // The new account is pre-linked to the payment's partner, and account choices are
                // reloaded only when the dialog returns OK.
                criacaoDeContaBancariaDoFornecedorForm.ContaBancariaDoParceiro = new ContaBancariaDoParceiro { CodigoDoParceiro = Pagamento.CardCode };
                criacaoDeContaBancariaDoFornecedorForm.InicieComportamento();

                if (criacaoDeContaBancariaDoFornecedorForm.ShowDialog(this) != DialogResult.OK) return;

                DefineEscolhasDasContas();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void DefinirTransacoesDisponiveis(ContaBancariaDoParceiro contaBancariaDoParceiro)
        {
            // _transferencia must reflect the current screen before the available transfer types
            // are computed from it.
            PreencherPropriedades();

            List<TiposDeTransferenciaEnum> tiposDeTransferencias = _transferencia.ObterTiposTransacoesDisponiveis(_todosOsContratos, _todoAsContasBancariasDoParceiro);
            DefinirTransacoesDisponiveis(tiposDeTransferencias.ToArray());
            // Order matters: options are first shown or hidden, hidden ones are unchecked, and a
            // lone visible option is auto-checked. Only then are preferences applied.
            DesmarqueSeNaoEstiverVisivel(tedCipOption, docOption, creditoEmContaOption, pixProprioBancoOption, pixOutroBancoOption);
            MarqueAutomaticamenteSeTiverSomenteUmVisivel(tedCipOption, docOption, creditoEmContaOption, pixProprioBancoOption, pixOutroBancoOption);
            DefineEscolhasDeFinalidades();

            // When the account has a PIX key, the PIX options are preferred; otherwise
            // credit-in-account and TED are, each checked only if its type is available.
            if (!string.IsNullOrEmpty(contaBancariaDoParceiro.ChavePix))
            {
                pixProprioBancoOption.Checked = tiposDeTransferencias.Any(x => x == TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco);
                pixOutroBancoOption.Checked = tiposDeTransferencias.Any(x => x == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
            }
            else
            {
                creditoEmContaOption.Checked = tiposDeTransferencias.Any(x => x == TiposDeTransferenciaEnum.CreditoEmConta);
                tedCipOption.Checked = tiposDeTransferencias.Any(x => x == TiposDeTransferenciaEnum.TED_CIP);
            }
            
            // The inner form is read again so _transferencia reflects the options just chosen,
            // before the parameter default is applied.
            _formularioDeTransferencia.PreencherPropriedades(_transferencia);

            PreencherTipoDeTranfericiaPadrao();
        }

        private void PreencherTipoDeTranfericiaPadrao()
        {
            // The parameter default is skipped when credit-in-account is already checked or the
            // parameter default is 0.
            if (creditoEmContaOption.Checked || _parametro.MeioPagamentoPadraoTransferenciaEmLote == 0) return;

            ContaBancariaDoParceiro contaBancaria = ObterContaSelecionada();
            ContratoBancarioDePagamento contrato = ObterContratoSelecionado();
            
            int codigoBancoDoContrato = contrato.CodigoDoBanco.To<int>();
            int codigoBancoDaConta = contaBancaria.CodigoDoBanco.To<int>();
            
            // Compares bank codes: with contract bank 10 and account bank 20, the Doc and Ted
            // defaults check their option and case 2 checks the other-bank PIX option. With both
            // at 10, Doc or Ted sets its option unchecked, and case 2 checks the same-bank PIX
            // option.
            switch (_parametro.MeioPagamentoPadraoTransferenciaEmLote)
            {
                case (int)TipoTransferenciaPadraoEnum.Doc:
                    docOption.Checked = codigoBancoDoContrato != codigoBancoDaConta;
                    break;
                case (int)TipoTransferenciaPadraoEnum.Ted:
                    tedCipOption.Checked = codigoBancoDoContrato != codigoBancoDaConta;
                    break;
                case 2:
                    if (codigoBancoDoContrato != codigoBancoDaConta)
                    {
                        pixOutroBancoOption.Checked = true;
                    }
                    else
                        pixProprioBancoOption.Checked = true;
                    break;
            }
        }

        //Esse método é especifico da UI que quer fazer a marcção automatica dos pagamentos
        //Eu não estou passando para nenhum lugar como um codigo extra, para evitar de quebrar nas aplicações que usam
        private static void MarqueAutomaticamenteSeTiverSomenteUmVisivel(params OptionBtn[] optionsButtons)
        {
            // Only visible buttons count; with zero or several visible, nothing changes.
            var botoesDisponiveis = optionsButtons.Where(c => c.Visible).ToList();

            if (botoesDisponiveis.Count == 1)
            {
                botoesDisponiveis[0].Checked = true;
            }
        }

        private void DefinirTransacoesDisponiveis(params TiposDeTransferenciaEnum[] tiposDeTransferencias)
        {
            // Each option is visible exactly when its type is in the list; DOC only gets
            // visibility, while the others are also checked when present.
            tedCipOption.Visible = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.TED_CIP);
            docOption.Visible = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.DOC);

            creditoEmContaOption.Visible = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.CreditoEmConta);
            creditoEmContaOption.Checked = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.CreditoEmConta);

            pixProprioBancoOption.Visible = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco);
            pixProprioBancoOption.Checked = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco);

            pixOutroBancoOption.Visible = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
            pixOutroBancoOption.Checked = tiposDeTransferencias.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
        }

        private static void DesmarqueSeNaoEstiverVisivel(params OptionBtn[] optionsButtons)
        {
            // Keeps a hidden option from staying checked and steering ObterTipoDePagamento or the
            // transfer type.
            foreach (var optionBtn in optionsButtons)
            {
                if (!optionBtn.Visible && optionBtn.Checked)
                {
                    optionBtn.Checked = false;
                }
            }
        }
        
        public void MostraTela()
        {
            // Opens modally with the administration form as owner.
            ShowDialog(AdministracaoPagamentoForm);
        }

        private void cancelarPrevisaoButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Declining the confirmation leaves the contract and form untouched.
                if (!this.ConfirmQuertion("Deseja cancelar a edição do meio de pagamento?")) return;

                // The flag is set before Close so it already holds while the form closes; FormMode
                // is reset afterwards.
                _chamadoPeloCancelarDoBotao = true;
                LimparContrato();
                Close();
                FormMode = BoFormMode.fm_OK_MODE;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ValidarContratoSelecionadoAoSalvarProvisionamento()
        {
            // Trim('0') treats "", "0" and "000" as no contract, while "0120" becomes "12" and
            // passes.
            if (string.IsNullOrEmpty(codigoDoContratoEdit.Text.Trim('0')))
            {
                throw new Exception("Nenhum contrato foi selecionado!");
            }
        }

        private void salvarPrevisaoButton_Click(object sender, EventArgs e)
        {
            try
            {
                ValidarContratoSelecionadoAoSalvarProvisionamento();
                // Screen values are copied into _transferencia before any check that reads it.
                PreencherPropriedades();

                var parcelas = ParcelasSelecionadas;

                if (!parcelas.Any()) throw new Exception("Nenhuma parcela selecionada!");

                var parcelasParaPagar = new List<Parcela>();

                foreach (var parcela in parcelas)
                {
                    // decimal.Round uses banker's rounding here, so 10.005 becomes 10.00 and
                    // 10.015 becomes 10.02; the installment objects themselves are changed.
                    parcela.TotalDoPagamento = decimal.Round(parcela.TotalDoPagamento, 2);
                    parcelasParaPagar.Add(parcela);
                }

                Boleto boleto = new();

                var meio = _transferencia;
                // The payment type is first taken from the option buttons. A PIX transfer type
                // then forces PixTransferencia even if neither PIX option is checked.
                meio.AtualizarMeioDePagamento(ObterTipoDePagamento());

                if (meio.CodigoDoContrato <= decimal.Zero) throw new Exception("Contrato não informado");

                var tiposDeTransferenciaPix = new List<TiposDeTransferenciaEnum>()
                    {
                        TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco,
                        TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco
                    };

                if (tiposDeTransferenciaPix.Contains(meio.TipoDeTransferencia))
                {
                    meio.AtualizarMeioDePagamento(TiposDeMeioPagamento.PixTransferencia);
                }                

                // Supplier credit is validated against the rounded installments before the Boleto
                // is built.
                _servicoDePagamento.ValidaCreditoFornecedorNoMeioDePagamento(parcelasParaPagar, meio, _parametro);

                // The contract falls back to a lookup by code; a missing bank yields an empty
                // Swift code below.
                var contrato = meio.Contrato ?? _todosOsContratos.ObterPor(meio.CodigoDoContrato);
                var banco = _todosOsBancos.ObterPor(contrato.CodigoDoBanco);

                boleto.CodigoDoContrato = meio.CodigoDoContrato;
                boleto.TipoBoleto = meio.TipoDoBoleto.To<string>();
                boleto.FormaDePagamentoBanco = meio.FormaDePagamentoBanco.To<int>();
                boleto.SegmentoDoBoleto = meio.SegmentoDoBoleto.To<short>();
                boleto.BoeSum = parcelasParaPagar.Sum(x => x.TotalDoPagamento);
                // The Boleto sum and the transfer total are both the sum of the rounded
                // installment values.
                meio.TotalDoPagamento = parcelasParaPagar.Sum(x => x.TotalDoPagamento);
                boleto.TipoTransf = meio.TipoDeTransferencia.To<int>();
                boleto.ItemDeFormulario = meio.ItemDeFormulario;
                boleto.BeneficiarioDePagamento = meio.BeneficiarioDePagamento;
                boleto.Observacao = meio.Observacoes;
                boleto.IdentificacaoJudicial = meio.IdentificacaoJudicial;
                boleto.PermitirRiscoSacado = meio.PermitirRiscoSacado;
                // The earlier non-empty check guarantees that FirstOrDefault returns an
                // installment, so currency and foreign total come from the first one.
                boleto.Moeda = parcelasParaPagar.FirstOrDefault().Moeda;
                boleto.TotalMoedaEstrangeira = parcelasParaPagar.FirstOrDefault().TotalMoedaEstrangeira;
                boleto.TipoInscricaoTerceiro = EnumTipoDeInscricaoGenerico.NaoInformado.To<int>();
                boleto.IdentificadorTedJudicial = meio.IdentificadorTedJudicial;
                boleto.DataPagamento = meio.DataDePagamento;
                boleto.IBAN = meio.IBAN;
                boleto.CodigoSwiftContaParceiro = meio.CodigoSwiftContaParceiro;
                boleto.CodigoSwiftContaEmpresa = banco?.CodigoSwift ?? string.Empty;
                // An empty fee field gives zero instead of a conversion.
                boleto.TaxaAntecipacao = string.IsNullOrEmpty(taxaAntecipacaoEdit.Text) ? decimal.Zero : taxaAntecipacaoEdit.Text.To<decimal>();

                // Only the first installment with an invoice number supplies it.
                var parcelaComNumeroDaFatura = parcelasParaPagar.FirstOrDefault(x => !string.IsNullOrEmpty(x.NumeroDaFatura));
                if(parcelaComNumeroDaFatura != null)
                    boleto.NumeroDaFatura = parcelaComNumeroDaFatura.NumeroDaFatura;

                // Currency conversion runs after the amounts and currency are set, and before note
                // data and the payment-type conversion.
                _servicoDePagamento.ConverterValorParaMoedaCorrenteSeNecessario(parcelasParaPagar, boleto, meio);

                // Note data comes from the first installment with a positive note number that is
                // not a service-invoice document.
                var parcelaComNumeroDaNota = parcelasParaPagar.FirstOrDefault(x => x.NumeroNota > decimal.Zero && x.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.NotaFiscalServico);

                if (parcelaComNumeroDaNota != null)
                {
                    boleto.DataReferenciaNota = parcelaComNumeroDaNota.DataDocumento;
                    boleto.NumeroDaNota = parcelaComNumeroDaNota.NumeroNota.ToString();
                    boleto.NumeroParcelaNotificacao = parcelaComNumeroDaNota.NumeroDaParcela.ToString();
                    boleto.SerieStr = parcelaComNumeroDaNota.SerieStr;
                }

                _servicoDePagamento.ConverteParaTipoDePagamento(boleto, meio);

                // Installments are attached, the transfer linked, the timestamp and inclusion
                // occurrence added, and only then is the Boleto persisted.
                boleto.IncluirParcela(parcelasParaPagar.ToArray());
                boleto.VinculeMeioDePagamento(_transferencia);
                boleto.CreateDate = DateTime.Now;
                VinculaOcorrenciaDeInclusaoDePagamento(boleto);
                _servicoDePagamento.Incluir(boleto);

                // After persisting, the contract is cleared and the parent's installment search is
                // re-run before the success message and close.
                LimparContrato();
                AdministracaoPagamentoForm.AplicarFiltroDeBuscaDeParcelas();

                ShowSucessfullMessage("Operação realizada com sucesso.");
                FormMode = BoFormMode.fm_OK_MODE;
                _chamadoPeloCancelarDoBotao = true;
                Close();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void LimparContrato()
        {
            // Clears the cached contract, the code field and, when present, the contract held by
            // the transfer, so later lookups start empty.
            _contratoSelecionado = null;
            codigoDoContratoEdit.EditValue = decimal.Zero.To<int>();
            if (_transferencia is not null)
            {
                _transferencia.CodigoDoContrato = decimal.Zero.To<int>();
                _transferencia.Contrato = null;
            }                
        }
        /// <summary>
        /// Returns PixTransferencia if either PIX option is checked, and Boleto otherwise.
        /// </summary>
        private TiposDeMeioPagamento ObterTipoDePagamento() => pixProprioBancoOption.Checked || pixOutroBancoOption.Checked ? TiposDeMeioPagamento.PixTransferencia : TiposDeMeioPagamento.Boleto;
    }
}
