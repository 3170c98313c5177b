/*
 * Binds a boleto payment model to the controls of a modal dialog, fills those controls from the
 * current payment's parcels, and on save turns the selected parcels into a persisted Boleto.
 * IniciarComportamentoDaTela must run before PreencherTela or PreencherPropriedades, because it
 * builds _controleDeFormulario, the control-to-property map both of them use. Saving first copies
 * the controls into _meioDePagamentoBoleto and lets _linhaDigitavelDoBoleto override its boleto
 * type. It then builds the Boleto, runs the payment service's conversion and checks, adds an
 * inclusion occurrence, persists, refreshes the parent form's parcel filter and closes. Any
 * exception on the way aborts the save and is shown by the button handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Nampula.UI.Helpers.Extentions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.UI.Pagamentos.Extensoes;
using DevExpress.XtraEditors;
using Nampula.UI;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    public partial class DadosBoletoForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        public void IniciarComportamentoDaTela()
        {
            Text = ItemDeTipoDePagamento.Descricao;

            OcultarControlesDeBoleto();

            // Both radio options map to the same TiposDeMeioDePagamentoBoleto property. Each
            // option is checked when the property equals its value. When writing back, each yields
            // its own value only if checked and otherwise returns the current value, so the
            // unchecked option leaves untouched what the checked one wrote.
            _controleDeFormulario = this.DefinirControlesPara<MeioDePagamentoBoleto>()
            .Para(c => c.LinhaDigitavel, linhaDigitavalEdit)
            .Para(c => c.CodigoBarras, codigoDeBarrasEdit)
            .Para(c => c.CodigoDoBanco, bancoEdit)
            .Para(c => c.TiposDeMeioDePagamentoBoleto, boletoBancarioOption)
            .ValorParaControle(c => c.TiposDeMeioDePagamentoBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario)
            .ValorParaClasse(c => boletoBancarioOption.Checked ? TiposDeMeioDePagamentoBoleto.BoletoBancario : c.TiposDeMeioDePagamentoBoleto)
            .Para(c => c.TiposDeMeioDePagamentoBoleto, boletoConcessionariaOption)
            .ValorParaControle(c => c.TiposDeMeioDePagamentoBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
            .ValorParaClasse(c => boletoConcessionariaOption.Checked ? TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao : c.TiposDeMeioDePagamentoBoleto)
            .Para(c => c.Vencimento, vencimentoEdit)
            .Para(c => c.CodigoDoContrato, codigoDoContratoEdit)
            .Para(c => c.Observacao, oberservacoesEdit)
            .Para(c => c.DataDePagamento, dataDoPagamentoEdit)
            .Para(c => c.ValorDoBoleto, valorDoBoletoEdit)
            .Para(c => c.CodigoDaReceita, codigoDaReceitaEdit)
            .Para(c => c.IdentificadorFgts, identificadorFgtsEdit)
            .Para(c => c.DescontoPorInstrucao, ckbDescontoPorInstrucao)
            .Para(c => c.PermitirPagaBoletoMultaJuros, chkPermitirPagaBoletoMultaJuros)
            .Para(c => c.ItemDeFormulario, ItemFormularioCombo)
            .Para(c => c.BeneficiarioDePagamento, cbBeneficiario)
            .Para(c => c.NaoValidarCredito, chkNaoValidarCredito);

            // The fill steps run after the map exists. They write straight into controls, which
            // the map later reads back through PreencherPropriedades.
            PreencherCodigoDeBarras();

            PrepararListaDeSelecaoDeContrato();

            SetContratoPadrao();

            PreencherSugestaoData();

            PreencherBeneficiario();

            PreencherItensDeFormulario();

            PreencherCodigoDaReceitaEIdentificadorFgts();
        }

        /// <summary>
        /// Only acts for arrecadação boletos. With parcel TipoImposto values [0, 5, 7], tributos is
        /// [5, 7] and the combo entry with key 5 is selected. If no entry has that key,
        /// FirstOrDefault gives the default pair, which normally yields index -1 and leaves the
        /// combo without a selection.
        /// </summary>
        private void SetaTiposDeFormaDePagamento(List<KeyValuePair<int, string>> todosOsTiposDeFormaDePagamento)
        {
            if (_linhaDigitavelDoBoleto.TipoDeBoleto != TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
                return;

            List<int> tributos = Pagamento.Parcelas.Where(c => c.TipoImposto is not 0).Select(c => c.TipoImposto).ToList();

            if (tributos.Any())
            {
                var Item = todosOsTiposDeFormaDePagamento.FirstOrDefault(c => c.Key == tributos.FirstOrDefault());

                int index = todosOsTiposDeFormaDePagamento.IndexOf(Item);

                formaDePagamentoBancoCombo.SelectedIndex = index;

                // The DARF Simples test and the due date both read the first parcel, whichever
                // parcel supplied the tax type above.
                if (Pagamento.Parcelas.FirstOrDefault()?.TipoImposto == (int)TiposDeFormaDePagamentoBancoEnum.TributoDarfSimples)
                    vencimentoEdit.EditValue = Pagamento.Parcelas.FirstOrDefault()?.DataVencimento;
            }
        }

        /// <summary>
        /// Fills only when all parcels share one barcode and one digitable line. Distinct values
        /// form separate groups, and null is its own group, so mixed values return early. With no
        /// parcels both counts are 0, so it also returns early.
        /// </summary>
        private void PreencherCodigoDeBarras()
        {
            List<string> codigosDeBarras = Pagamento.Parcelas.GroupBy(p => p.CodigoDeBarras).Select(p => p.Key).ToList();
            List<string> linhaDigitavel = Pagamento.Parcelas.GroupBy(p => p.LinhaDigitavel).Select(p => p.Key).ToList();

            if (codigosDeBarras.Count() != 1 || linhaDigitavel.Count() != 1)
                return;

            var codigoDeBarras = codigosDeBarras.FirstOrDefault();

            if (!string.IsNullOrEmpty(codigoDeBarras))
            {
                ckbBarras.Checked = true;
                codigoDeBarrasEdit.EditValue = codigoDeBarras;
                // Runs the same handler as pressing Enter in the barcode field, so the barcode
                // gets whatever processing a typed one would.
                CodigoDeBarrasEdit_KeyDown(codigoDeBarrasEdit, new KeyEventArgs(Keys.Enter));
                return;
            }

            // Reached when the shared barcode is null or empty. The shared line is copied as is,
            // even if it is also empty.
            linhaDigitavalEdit.EditValue = linhaDigitavel.FirstOrDefault();
            ckbLinha.Checked = true;
        }

        /// <summary>
        /// Focuses the digitable line when its option is checked, and the barcode field in every
        /// other case.
        /// </summary>
        public void FocarNoPrimeiroControle()
        {
            if (ckbLinha.Checked)
            {
                linhaDigitavalEdit.Focus();
                return;
            }

            codigoDeBarrasEdit.Focus();
        }

        public void PreencherTela()
        {
            _controleDeFormulario.PreencherTela(_meioDePagamentoBoleto);
        }

        /// <summary>
        /// Precedence: the parent form's suggested date unless it is MinValue, then the first
        /// parcel's due date unless it is null or MinValue, then today at midnight.
        /// </summary>
        private void PreencherSugestaoData()
        {
            if (AdministracaoPagamentoForm.DataDePagamentoSugestao != DateTime.MinValue)
            {
                dataDoPagamentoEdit.DateTime = AdministracaoPagamentoForm.DataDePagamentoSugestao;

                return;
            }

            if (Pagamento?.Parcelas?.FirstOrDefault()?.DataVencimento != null && Pagamento?.Parcelas?.FirstOrDefault()?.DataVencimento != DateTime.MinValue)
            {
                dataDoPagamentoEdit.DateTime = (Pagamento?.Parcelas?.FirstOrDefault()?.DataVencimento).GetValueOrDefault();

                return;
            }

            dataDoPagamentoEdit.DateTime = DateTime.Now.Date;
        }

        /// <summary>
        /// Throws before touching the model if no contract code is shown. The later contract lookup
        /// relies on one being selected.
        /// </summary>
        public void PreencherPropriedades()
        {
            if (string.IsNullOrEmpty(codigoDoContratoEdit.Text))
            {
                throw new Exception("Nenhum contrato foi selecionado!");
            }

            _controleDeFormulario.PreencherPropriedades(_meioDePagamentoBoleto);
            if (_meioDePagamentoBoleto == null) return;

            // The boleto type parsed from the digitable line overrides whatever the radio options
            // wrote.
            _meioDePagamentoBoleto.TiposDeMeioDePagamentoBoleto = _linhaDigitavelDoBoleto.TipoDeBoleto;
            // The ternary returns the combo code when it is non-zero and 0 otherwise, so the
            // result is the code itself cast to the enum.
            _meioDePagamentoBoleto.FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)(formaDePagamentoBancoCombo.ObterCodigo<int>() != 0 ? formaDePagamentoBancoCombo.ObterCodigo<int>() : 0);
            _meioDePagamentoBoleto.SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)(segmentoBoletoCombo.ObterCodigo<int>() != 0 ? segmentoBoletoCombo.ObterCodigo<int>() : 0);

            string validaBancoCobrancaLinhaDigitavel = ObterBancoDaLinhaDigitavel(_linhaDigitavelDoBoleto);
            ContratoBancarioDePagamento contrato = ObterContratoSelecionado();

            var bancoContrato = _servicoDoContrato.ObterPorCodigo(contrato.Codigo, false)?.CodigoDoBanco;

            _meioDePagamentoBoleto.Contrato = contrato;
            // A bancário boleto whose line bank differs from the contract's bank is marked
            // BoletoBancarioNaoIdentificado. For example, line bank "001" against contract bank
            // "237" gives that result. If the contract lookup returns null, bancoContrato is null
            // and also counts as different. The non-short-circuit & evaluates both sides.
            _meioDePagamentoBoleto.FormaDePagamentoBanco = validaBancoCobrancaLinhaDigitavel != bancoContrato & _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario
                ? TiposDeFormaDePagamentoBancoEnum.BoletoBancarioNaoIdentificado
                : _meioDePagamentoBoleto.FormaDePagamentoBanco;
        }


        public void MostraTela()
        {
            // Modal, owned by the parent administration form.
            ShowDialog(AdministracaoPagamentoForm);
        }

        private void cancelarPrevisaoButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.ConfirmQuertion("Deseja cancelar a edição do meio de pagamento?"))
                    return;

                // The flag is set before Close so it already holds while the form is closing.
                // FormMode is set afterwards.
                _chamadoPeloCancelarDoBotao = true;
                Close();
                FormMode = Nampula.UI.BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void salvarPrevisaoButton_Click(object sender, EventArgs e)
        {
            try
            {
                VinculaParcelaComMeiodePagamento();
            }
            catch (Exception exc)
            {
                // An exception with an empty message is shown through its inner exception instead.
                if (string.IsNullOrEmpty(exc.Message))
                {
                    ShowMessageError(exc.InnerException, false);

                    return;
                }

                ShowMessageError(exc, false);
            }
        }

        private void VinculaParcelaComMeiodePagamento()
        {
            // PreencherPropriedades goes first: it throws when no contract is selected and fills
            // the model that everything below reads.
            PreencherPropriedades();
            ValidarLinhaDigivelOuCodigoDeBarras();

            List<Parcela> parcelas = ParcelasSelecionadas;

            if (!parcelas.Any())
                throw new Exception("Nenhuma parcela selecionada!");

            List<Parcela> parcelasSelecionadas = new List<Parcela>();

            foreach (var parcela in parcelas)
            {
                // decimal.Round uses banker's rounding. For example, 10.125 becomes 10.12 and
                // 5.005 becomes 5.00, so BoeSum below is 15.12.
                parcela.TotalDoPagamento = decimal.Round(parcela.TotalDoPagamento, 2);
                parcelasSelecionadas.Add(parcela);
            }

            Boleto previsao = new Boleto();

            var meioDePagamento = _meioDePagamentoBoleto;

            if (meioDePagamento.CodigoDoContrato <= 0) 
                throw new Exception("Contrato não informado");

            previsao.CodigoDoContrato = meioDePagamento.CodigoDoContrato;

            // TipoDoBoleto is compared with an int cast further down, so this stores its numeric
            // text.
            previsao.TipoBoleto = meioDePagamento.TipoDoBoleto.ToString();
            previsao.FormaDePagamentoBanco = meioDePagamento.FormaDePagamentoBanco.To<int>();
            previsao.SegmentoDoBoleto = meioDePagamento.SegmentoDoBoleto.To<short>().To<int>();

            // Boleto is the payment type during the service checks. It is switched to
            // BoletoDeArrecadacao only after they pass.
            meioDePagamento.TipoDePagamento = TiposDeMeioPagamento.Boleto;
            previsao.BoeSum = parcelasSelecionadas.Sum(x => x.TotalDoPagamento);

            previsao.CodigoDaReceita = meioDePagamento.CodigoDaReceita;
            previsao.IdentificadorFgts = meioDePagamento.IdentificadorFgts;
            previsao.ItemDeFormulario = meioDePagamento.ItemDeFormulario;
            previsao.BeneficiarioDePagamento = meioDePagamento.BeneficiarioDePagamento;

            previsao.LinhaDigitavel = meioDePagamento.LinhaDigitavel;
            previsao.CodigoBarras = meioDePagamento.CodigoBarras;
            previsao.Observacao = meioDePagamento.Observacao;

            previsao.TipoInscricaoTerceiro = EnumTipoDeInscricaoGenerico.NaoInformado.To<int>();

            // The first parcel with a note number above 0 that is not a legal-interest document
            // supplies the note reference. If none qualifies, these fields stay unset.
            var parcelaComNota = parcelasSelecionadas.FirstOrDefault(x => x.NumeroNota > 0 && x.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.JurosJuridico);
            if (parcelaComNota != null)
            {
                previsao.DataReferenciaNota = parcelaComNota.DataDocumento;
                previsao.NumeroDaNota = parcelaComNota.NumeroNota.ToString();
                previsao.NumeroParcelaNotificacao = parcelaComNota.NumeroDaParcela.ToString();
                previsao.SerieStr = parcelaComNota.SerieStr;
            }

            // Any of these service calls may throw. That stops the save before Incluir and
            // surfaces in salvarPrevisaoButton_Click.
            _servicoDePagamento.ConverteParaTipoDePagamento(previsao, meioDePagamento);
            _servicoDePagamento.ValidarValorDasParcelasDoBoleto(parcelasSelecionadas, meioDePagamento);
            _servicoDePagamento.ValidaCreditoFornecedorNoMeioDePagamento(parcelasSelecionadas, meioDePagamento, _parametro);

            if (meioDePagamento.TipoDoBoleto == (int)TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
            {
                meioDePagamento.TipoDePagamento = TiposDeMeioPagamento.BoletoDeArrecadacao;
            }

            previsao.IncluirParcela(parcelasSelecionadas.ToArray());
            previsao.VinculeMeioDePagamento(meioDePagamento);
            previsao.CreateDate = DateTime.Now;

            // The occurrence reads previsao.BoeKey before Incluir runs, so it carries the key the
            // Boleto holds at this point.
            VinculaOcorrenciaDeInclusaoDePagamento(previsao);

            _servicoDePagamento.Incluir(previsao);
            // The parent grid is re-filtered so it reflects the parcels just linked.
            AdministracaoPagamentoForm.AplicarFiltroDeBuscaDeParcelas();

            ShowSucessfullMessage("Operação realizada com sucesso.");

            FormMode = Nampula.UI.BoFormMode.fm_OK_MODE;
            // Same closing sequence as cancel, except FormMode is set before Close here.
            _chamadoPeloCancelarDoBotao = true;
            Close();
        }

        /// <summary>
        /// The two checks are independent. If both options are checked, both fields are required.
        /// If neither is checked, nothing is required.
        /// </summary>
        private void ValidarLinhaDigivelOuCodigoDeBarras()
        {
            if (ckbLinha.Checked)
            {
                if (string.IsNullOrEmpty(linhaDigitavalEdit?.Text))
                    throw new Exception("Informa a linha digitável para pagamento!");
            }

            if (ckbBarras.Checked)
            {
                if (string.IsNullOrEmpty(codigoDeBarrasEdit?.Text))
                    throw new Exception("Informa a linha código de barras para pagamento!");
            }

        }

        /// <summary>
        /// Records who created the payment, from which origin and when, attached to the Boleto
        /// before it is persisted.
        /// </summary>
        private void VinculaOcorrenciaDeInclusaoDePagamento(Boleto previsao)
        {
            OcorrenciasDoPagamento ocorrencia = new()
            {
                Ocorrencia = "Inclusão de Pagamento no SAP",
                ChaveBoleto = previsao.BoeKey,
                UsuarioProcesso = _usuarioConectado.UserName,
                Origem = EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento.To<int>(),
                DataProcesso = DateTime.Now
            };

            previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
        }

        /// <summary>
        /// Disposes the designer's component container when disposing managed resources, then
        /// defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
