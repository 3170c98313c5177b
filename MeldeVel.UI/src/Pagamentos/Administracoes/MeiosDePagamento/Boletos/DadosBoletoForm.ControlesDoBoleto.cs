/*
 * Takes the boleto digitable line the user types into the payment form and fills the rest of the
 * boleto fields from it. The change handler strips the text to digits and stores it in the shared
 * _linhaDigitavelDoBoleto, clears the dependent fields and adjusts the input mask. An invalid line
 * hides the boleto controls. A valid line sets the bank, dates, value, barcode and suggestions.
 * Both preparers run in turn, and each returns early unless the line's type is its own, so only
 * one fills the segment and payment-form combos. ContruaListaDeFiltro rewrites two shared filter
 * fields before each link query.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    public partial class DadosBoletoForm : Form, IControleDeMeioDePagamento
    {
        /// <summary>
        /// Runs before the editor commits the new value, so parsing reads the pending text from
        /// e.NewValue rather than from the editor.
        /// </summary>
        private void EditorDeLinhaDigitacalDoBoleto_EditValueChanging(object sender, ChangingEventArgs e)
        {
            try
            {
                // A null pending value leaves every field as it was.
                if (e.NewValue == null) return;

                
                // Validity, type, bank, dates, value and barcode read further down all come from
                // the shared line object after this assignment.
                _linhaDigitavelDoBoleto.LinhaDigitavel = e.NewValue.ToString().Trim().RemovaEspacos().RemovaSimbolos().SomenteNumeros();
                // Earlier results are cleared first, so an edited or shortened line cannot leave
                // stale data from a previous line.
                boletoBancarioOption.Checked = false;
                boletoConcessionariaOption.Checked = false;
                codigoDeBarrasEdit.EditValue = string.Empty;
                bancoEdit.EditValue = string.Empty;
                nomeDoBancoEdit.EditValue = string.Empty;
                oberservacoesEdit.EditValue = string.Empty;
                vencimentoEdit.EditValue = null;
                vencimentoEdit.EditValue = null;
                dataDoPagamentoEdit.EditValue = null;
                valorDoBoletoEdit.EditValue = null;
                cbBeneficiario.Visible = lbBeneficiario.Visible = true;
                // The form-item controls show only when parameters exist and ask for them.
                ItemFormularioCombo.Visible = itemDeFormulariotxt.Visible = _parametro != null && _parametro.DefinirItemDeFormulario;
                // The mask is updated before the validity check, so the editor's format follows
                // the typed digits even while the line is incomplete.
                DefinirFormatacaoDaLinha(_linhaDigitavelDoBoleto.LinhaDigitavel);
                // The barcode stays editable only while the line is invalid; a valid line supplies
                // the barcode itself.
                codigoDeBarrasEdit.Properties.ReadOnly = _linhaDigitavelDoBoleto.LinhaEhValida;
                if (!_linhaDigitavelDoBoleto.LinhaEhValida)
                {
                    // An invalid line leaves the fields cleared, hides the boleto controls and
                    // skips all the filling below.
                    OcultarControlesDeBoleto();
                    return;
                }

                // Exactly one of the two options ends up visible and checked, matching the parsed
                // boleto type.
                boletoBancarioOption.Visible = boletoBancarioOption.Checked = _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario;
                boletoConcessionariaOption.Visible = boletoConcessionariaOption.Checked = _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;
                // Both preparers are called; each returns early unless the boleto is of its type.
                PreparaControlesBoleto();
                PreparaControlesBoletoArrecadacao();

                // The due date is locked only when the line carries one, a contract is selected
                // and that contract does not waive blocking overdue boletos; with no contract
                // selected it stays editable.
                vencimentoEdit.Properties.ReadOnly = _linhaDigitavelDoBoleto.BoletoTemVencimento && _contratoSelecionado != null && !_contratoSelecionado.NaoBloquearBoletoVencido;

                bancoEdit.EditValue = _linhaDigitavelDoBoleto.CodigoDoBanco;
                var banco = _todosOsBancos.ObterPor(_linhaDigitavelDoBoleto.CodigoDoBanco);
                // An unknown bank code only gets a display placeholder name; nothing is stored for
                // it.
                if (banco == null)
                {
                    banco = new Banco() { Nome = "Banco não cadastrado" };
                }
                nomeDoBancoEdit.Text = banco.Nome;

                if (_linhaDigitavelDoBoleto.BoletoTemVencimento)
                {
                    vencimentoEdit.EditValue = _linhaDigitavelDoBoleto.DataDeVencimento;
                    // DateTime.MinValue means no suggestion is set, so the payment date falls back
                    // to the line's due date.
                    if (AdministracaoPagamentoForm.DataDePagamentoSugestao != DateTime.MinValue)
                    {
                        dataDoPagamentoEdit.DateTime = AdministracaoPagamentoForm.DataDePagamentoSugestao;
                    }
                    else
                        dataDoPagamentoEdit.EditValue = _linhaDigitavelDoBoleto.DataDeVencimento;
                }
                // A line that encodes its value locks the value editor, and the payment-method
                // flag records the opposite.
                valorDoBoletoEdit.Properties.ReadOnly = _linhaDigitavelDoBoleto.BoletoTemValor;

                _meioDePagamentoBoleto.BoletoSemValor = !_linhaDigitavelDoBoleto.BoletoTemValor;

                if (_linhaDigitavelDoBoleto.BoletoTemValor)
                {
                    valorDoBoletoEdit.EditValue = _linhaDigitavelDoBoleto.ValorDoBoleto;
                }

                // This reads the checkbox state left from before, because the checkbox is
                // recomputed only further down in the handler.
                if (_parametro.NaoPermitirAlterarMultasJuros && chkPermitirPagaBoletoMultaJuros.Checked)
                    valorDoBoletoEdit.Properties.ReadOnly = false;

                codigoDeBarrasEdit.EditValue = _linhaDigitavelDoBoleto.CodigoDeBarras;

                // The discount checkbox is suggested when the parcels' discounts add up to more
                // than zero.
                if (_parametro != null && _parametro.SugerirDescontoPorInstrucao)
                    ckbDescontoPorInstrucao.Checked = Pagamento.Parcelas.Sum(c => c.ValorDoDesconto) > 0;

                if (_parametro != null && _parametro.SugerirObservacaoDoumentoNaPrevisao)
                {
                    // Distinct non-empty parcel notes are joined in first-seen order; notes "A",
                    // "B", "A" and "" give "A, B".
                    var observacoes = string.Join(", ",
                        Pagamento.Parcelas
                            .Where(x => !string.IsNullOrEmpty(x.Observacao))
                            .Select(x => x.Observacao)
                            .GroupBy(x => x).Select(x => x.Key));
                    _meioDePagamentoBoleto.Observacao = observacoes;
                    oberservacoesEdit.EditValue = observacoes;
                }

                // Checked only when the default-instruction parameter is on and at least one
                // parcel has interest or a fine above zero.
                bool temJuros = _parametro.InstrucaoJurosEMultaPadrao && (Pagamento.Parcelas.Any(x => x.ValorDoJurosMora > 0) || Pagamento.Parcelas.Any(x => x.ValorMulta > 0));
                chkPermitirPagaBoletoMultaJuros.Checked = temJuros;

                ExibirControlesDoBoleto();
            }
            catch (Exception ex)
            {
                // The exception is shown but e.Cancel is not set, so the edit itself still goes
                // through.
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// For a bank boleto, fills the segment combo with NaoDefinido and the payment-form combo
        /// with the bank forms linked to the Boleto payment method.
        /// </summary>
        private void PreparaControlesBoleto()
        {
            // These controls are visible only for collection boletos; a bank boleto fills them but
            // keeps them hidden.
            segmentoBoletoCombo.Visible = formaDePagamentoBancoStatic.Visible =
                formaDePagamentoBancoCombo.Visible = _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;

            if (_linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
            {

                return;
            }


            PreencherSegmentoDoBoleto(TipoSegmentoDeBoletoEnum.NaoDefinido);


            IFiltroFormaDePagamentoBancoComMeioDePagamento[] filtros =
                ContruaListaDeFiltro(TiposDeMeioPagamento.Boleto, TipoSegmentoDeBoletoEnum.NaoDefinido);


            // ToDictionary throws if two links share a FormaDePagamentoBanco, and the handler's
            // catch shows that error.
            var vinculoFormaPagtoBancoMeioPagto =
                _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento.ObterPor(filtros).ToDictionary(c => c.FormaDePagamentoBanco.To<int>(), c => c.Codigo);

            // Only the link keys are used here, to pick the matching payment forms; the link
            // Codigo values are not read.
            var todosOsFormaDePagamentosPorFiltros = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos()
                .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();

            PreecherFormaDePagamentoBanco(todosOsFormaDePagamentosPorFiltros);
            // Set after filling, so it overrides the Enabled value that
            // PreecherFormaDePagamentoBanco computes from the item count.
            formaDePagamentoBancoCombo.Enabled = false;
        }

        private string ObterBancoDaLinhaDigitavel(LinhaDigitavelDoBoleto linhaDigitavelDoBoleto)
        {
            if (!linhaDigitavelDoBoleto.LinhaEhValida) return string.Empty;
            // The bank code is the first three digits, and the null-conditional yields empty when
            // the text is null.
            return linhaDigitavelDoBoleto.LinhaDigitavel?.Substring(0, 3) ?? string.Empty;
        }

        private void PreencherSegmentoDoBoleto(TipoSegmentoDeBoletoEnum segmentoDeBoleto)
        {
            // Keeps only the segment whose key equals the argument, so the list has at most one
            // entry and the combo ends up disabled.
            var todosTiposDeSegmentos = _todosTipoSegmentoDeBoleto
                .ObterTodos().Where(x => x.Key == segmentoDeBoleto.To<int>())
                .ToDictionary(c => c.Key, c => c.Value)
                .ToList();

            segmentoBoletoCombo.Properties.Items.Clear();

            segmentoBoletoCombo.PreencherComboCom(todosTiposDeSegmentos, c => c.Key, c => c.Value);
            segmentoBoletoCombo.EditValue = todosTiposDeSegmentos.FirstOrDefault().Value;
            segmentoBoletoCombo.Enabled = todosTiposDeSegmentos.Count > 1;
            segmentoBoletoCombo.SelectedIndex = 0;

        }

        private void PreparaControlesBoletoArrecadacao()
        {

            if (_linhaDigitavelDoBoleto.TipoDeBoleto != TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
            {

                return;
            }

            // For collection boletos, the segment comes from the line and also drives the filter
            // passed with BoletoDeArrecadacao.
            PreencherSegmentoDoBoleto(_linhaDigitavelDoBoleto.SegmentoDoBoleto);

            IFiltroFormaDePagamentoBancoComMeioDePagamento[] filtros =
                ContruaListaDeFiltro(TiposDeMeioPagamento.BoletoDeArrecadacao, _linhaDigitavelDoBoleto.SegmentoDoBoleto);


            var vinculoFormaPagtoBancoMeioPagto =
                _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento.ObterPor(filtros).ToDictionary(c => c.FormaDePagamentoBanco.To<int>(), c => c.Codigo);

            var todosOsFormaDePagamentosPorFiltros = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos()
                .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();

            // Defaults the due date to the latest parcel due date, or null without a payment or
            // parcels; the handler overwrites it later if the line carries its own due date.
            vencimentoEdit.EditValue = Pagamento?.Parcelas?.OrderByDescending(x => x.DataVencimento)
    ?.FirstOrDefault()?.DataVencimento;

            PreencherSugestaoData();


            TipoSegmentoDeBoletoEnum[] TipoSegmentoSemVencimento = new[] { TipoSegmentoDeBoletoEnum.Prefeituras, TipoSegmentoDeBoletoEnum.Taxa, TipoSegmentoDeBoletoEnum.CreditoPagamentoEmCheque };

            // Outside these three segments, a "Não configurada" entry with key 0 goes first, so it
            // becomes the default selection and the combo is enabled as soon as one real form
            // exists.
            if (!TipoSegmentoSemVencimento.Contains(_linhaDigitavelDoBoleto.SegmentoDoBoleto))
                todosOsFormaDePagamentosPorFiltros.Insert(0, new KeyValuePair<int, string>(0, "Não configurada"));

            PreecherFormaDePagamentoBanco(todosOsFormaDePagamentosPorFiltros);

            formaDePagamentoBancoCombo.Visible = formaDePagamentoBancoStatic.Visible = segmentoBoletoCombo.Visible =
                _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;

        }

        /// <summary>
        /// Rebuilds the combo, selects the first entry, enables it only when there is a real
        /// choice, then passes the same list to SetaTiposDeFormaDePagamento.
        /// </summary>
        private void PreecherFormaDePagamentoBanco(System.Collections.Generic.List<KeyValuePair<int, string>> todosOsTiposDeFormaDePagamento)
        {
            formaDePagamentoBancoCombo.Properties.Items.Clear();
            formaDePagamentoBancoCombo.PreencherComboCom(todosOsTiposDeFormaDePagamento, c => c.Key, c => c.Value);
            formaDePagamentoBancoCombo.EditValue = todosOsTiposDeFormaDePagamento.FirstOrDefault().Value;
            formaDePagamentoBancoCombo.SelectedIndex = 0;
            formaDePagamentoBancoCombo.Enabled = todosOsTiposDeFormaDePagamento.Count > 1;
            SetaTiposDeFormaDePagamento(todosOsTiposDeFormaDePagamento);
        }

        private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro(TiposDeMeioPagamento tipoMeioPagamento,
            TipoSegmentoDeBoletoEnum tipoSegmentoDeBoleto)
        {
            // Both filters are reused field instances, so each call overwrites their properties,
            // and arrays returned by earlier calls see the new values.
            List<IFiltroFormaDePagamentoBancoComMeioDePagamento> filtros =
                new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>() { _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento };

            _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento.MeioDePagamento = tipoMeioPagamento;

            _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto.SegmentoDoBoleto = tipoSegmentoDeBoleto;
            filtros.Add(_filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto);
            return filtros.ToArray();
        }

        private void DefinirFormatacaoDaLinha(string newValue)
        {
            // The mask is swapped only when it differs, so ordinary keystrokes do not reset the
            // text or the caret.
            if (linhaDigitavalEdit.Properties.Mask.EditMask == _linhaDigitavelDoBoleto.MascaraDeFormatacao) return;

            var posicaoDoCursor = linhaDigitavalEdit.SelectionStart;
            linhaDigitavalEdit.Properties.Mask.EditMask = _linhaDigitavelDoBoleto.MascaraDeFormatacao;

            if (linhaDigitavalEdit.Text != newValue)
            {
                linhaDigitavalEdit.Text = newValue;
            }

            // The caret goes one place past where it was before the swap; a caret at 10 lands at
            // 11.
            linhaDigitavalEdit.SelectionStart = posicaoDoCursor + 1;
        }

        private void ExibirControlesDoBoleto()
        {
            ExibirOuOcultarControles(true);
        }

        private void OcultarControlesDeBoleto()
        {
            ExibirOuOcultarControles(false);
        }

        /// <summary>
        /// Toggles the option, bank, date, value, contract and notes controls together; the line
        /// editor, barcode, beneficiary and form-item controls are not changed.
        /// </summary>
        private void ExibirOuOcultarControles(bool exibir)
        {
            boletoBancarioOption.Visible = exibir;
            boletoConcessionariaOption.Visible = exibir;

            chkPermitirPagaBoletoMultaJuros.Visible = ckbDescontoPorInstrucao.Visible = chkPermitirPagaBoletoMultaJuros.Visible =
                dataDoPagamentoEdit.Visible = valorDoBoletoEdit.Visible = valorBoletoLabel.Visible = vencimentoEdit.Visible = vencimentoStatic.Visible =
                bancoLabel.Visible = bancoEdit.Visible = nomeDoBancoEdit.Visible = contratoStatic.Visible = codigoDoContratoEdit.Visible = nomeDoContratoEdit.Visible =
                dataPagamentoLavel.Visible = obervacoesLabel.Visible = oberservacoesEdit.Visible = exibir;
        }
    }
}
