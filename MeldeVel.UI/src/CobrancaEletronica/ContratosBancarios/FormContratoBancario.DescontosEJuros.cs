/*
 * Drives the visibility and enabled state of the discount, interest and fine, remittance account,
 * advance discount, cost center and closed installment sections of FormContratoBancario, and lets
 * the user edit the journal entry observation template stored on _contratoBancario. Checkbox
 * handlers set their own controls and then call Show* helpers, which recompute the dependent
 * fields from both the checkbox and the current combo value. Combo handlers recompute from the
 * combo value alone. The cost center section reloads five dimension combos from
 * _servicoDeSboCentroDeCusto and preselects the contract's saved centers. Every event handler
 * catches any exception and passes it to ShowMessageError.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    public partial class FormContratoBancario : Nampula.UI.Form
    {
        /// <summary>
        /// Opens the observation template editor. The list of insertable fields comes from the
        /// return service, which is given a document, a return and an installment built here with
        /// fixed values.
        /// </summary>
        private void journalEntryHistButton_Click(object sender, EventArgs e)
        {
            try
            {
                var doc = new DocumentoDoSap()
                {
                    ParceiroCodigo = "C1234",
                    ParceiroNome = "Parceiro Nome Teste",
                    NumeroSerial = 123,
                    DocumentoId = 25
                };

                var ret = new RetornoCobranca()
                {
                    Codigo = 1,
                };

                var parcela = new BoletoDeCobranca()
                {
                    ParcelaId = 1999
                };

                // The three objects exist only so the service can report which fields an
                // observation may use; nothing here reads their values back.
                var campos = _servicoDeRetornoDeCobranca.ObterCamposParaObservacaoNoDiario(doc, ret, parcela);

                // A contract with no observation yet opens the dialog with an empty string rather
                // than null.
                var form = new MeldeVel.UI.Pagamentos.FormObservacaoDiarioBaixaManual(_todasAsTemplateDeString, campos,
                    _contratoBancario.ObservacaoDoDiario ?? "", "Observação do Diário");
                // Only OK writes the edited template back to _contratoBancario; cancelling leaves
                // the stored observation as it was.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    _contratoBancario.ObservacaoDoDiario = form.Template;
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void discountBoeEnableCheck_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The mode label and combo share the checkbox state; ShowDiscountBoeField then
                // recomputes the field-name and percentage inputs, which also depend on the mode.
                discountBoeModeStatic.Visible = discountBoeModeCombBox.Visible = discountBoeEnableCheck.Checked;
                ShowDiscountBoeField();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void ShowDiscountBoeField()
        {
            // With no item selected, the value falls back to 0, so the mode is whatever member of
            // ModalidadeDeDescontoEnum has value 0.
            var selectedMode = (ModalidadeDeDescontoEnum)Convert.ToInt32(discountBoeModeCombBox.Selected?.Value ?? (decimal)0);

            // The field-name input shows only when discounts are enabled and the mode reads the
            // discount from a named field. This method always chains to the percentage check
            // below.
            discountBoeFieldStatic.Visible = discountBoeFieldEditText.Visible = discountBoeEnableCheck.Checked && selectedMode.EhPeloNomeDoCampo();
            ShowDiscountPercBoeField();
        }
        private void ShowDiscountPercBoeField()
        {
            var selectedMode = (ModalidadeDeDescontoEnum)Convert.ToInt32(discountBoeModeCombBox.Selected?.Value ?? (decimal)0);
            // The percentage input shows only when discounts are enabled and the mode is a
            // percentage. For example, an unchecked box hides it whatever the mode.
            discountBoePercStatic.Visible = discountBoePercEditText.Visible = discountBoeEnableCheck.Checked && selectedMode.EhEmPercentual();
        }

        private void discountBoeModeCombBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Here the visibility depends on the mode alone; discountBoeEnableCheck is not
                // consulted, unlike the Show* helpers above.
                var selectedMode = (ModalidadeDeDescontoEnum)Convert.ToInt32(discountBoeModeCombBox.Selected?.Value ?? (decimal)0);

                discountBoePercStatic.Visible = discountBoePercEditText.Visible = selectedMode.EhEmPercentual();
                discountBoeFieldStatic.Visible = discountBoeFieldEditText.Visible = selectedMode.EhPeloNomeDoCampo();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void interestBoeEnableCheck_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // After the mode label and combo follow the checkbox, the three helpers run in
                // this order. ShowInstallmentField reads the due-date combo, whose own visibility
                // ShowDueDateInterest has just set.
                interestBoeModeStatic.Visible = interestBoeModeCombBox.Visible = interestBoeEnableCheck.Checked;
                ShowDueDateInterest();
                ShowInterestFields();
                ShowInstallmentField();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void ShowDueDateInterest()
        {
            var selectedMode = (OrigemDeJurosEMultasEnum)Convert.ToInt32(interestBoeModeCombBox.Selected?.Value ?? (decimal)0);

            // The due-date origin combo shows when interest is enabled and an interest origin
            // other than undefined is chosen.
            dueDateInterestBoeModeCombBox.Visible = dueDateInterestBoeModeCombBox.Visible = interestBoeEnableCheck.Checked && !selectedMode.EhNaoDefinido();
        }

        private void ShowInterestFields()
        {
            var selectedMode = (OrigemDeJurosEMultasEnum)Convert.ToInt32(interestBoeModeCombBox.Selected?.Value ?? (decimal)0);

            // The fine field and the default interest field move together: both show only for the
            // by-field-name origin while interest is enabled.
            interestFineBoeFieldStatic.Visible = interestFineBoeFieldEditText.Visible = interestBoeEnableCheck.Checked && selectedMode.EhPeloNomeDoCampo();
            defaultInterestBoeFieldStatic.Visible = defaultInterestBoeFieldEditText.Visible = interestBoeEnableCheck.Checked && selectedMode.EhPeloNomeDoCampo();
        }
        private void ShowInstallmentField()
        {
            var selectedMode = (OrigemDeVencimentoDoBoletoEnum)Convert.ToInt32(dueDateInterestBoeModeCombBox.Selected?.Value ?? (decimal)0);

            // The installment field, its label and useDueDateIfUserIsNullCheck show when interest
            // is enabled and the due date comes from a user field of the installment.
            installmentBoeFieldStatic.Visible = installmentBoeFieldEditText.Visible = useDueDateIfUserIsNullCheck.Visible = interestBoeEnableCheck.Checked && selectedMode.EhCampoDeUsuarioDaParcela();
        }

        private void interestBoeModeCombBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // There is no fallback to 0 here, unlike the Show* helpers; a failure reading the
                // selection ends in the catch below, and no visibility changes.
                var selectedMode = (OrigemDeJurosEMultasEnum)interestBoeModeCombBox.Selected.Value.To<int>();

                interestFineBoeFieldStatic.Visible = interestFineBoeFieldEditText.Visible = selectedMode.EhPeloNomeDoCampo();
                defaultInterestBoeFieldStatic.Visible = defaultInterestBoeFieldEditText.Visible = selectedMode.EhPeloNomeDoCampo();

                // These installment controls follow the interest origin here (any defined origin
                // shows them), while ShowInstallmentField and the due-date handler tie them to the
                // due-date origin instead.
                useDueDateIfUserIsNullCheck.Visible = installmentBoeFieldEditText.Visible = installmentBoeFieldStatic.Visible = !selectedMode.EhNaoDefinido();

                // Refreshes the due-date combo so it hides again when the origin is set back to
                // undefined.
                ShowDueDateInterest();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void dueDateInterestBoeModeCombBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedMode = (OrigemDeVencimentoDoBoletoEnum)dueDateInterestBoeModeCombBox.Selected.Value.To<int>();

                // Picking the installment user-field origin shows the installment field name and
                // the fallback checkbox; any other origin hides them.
                installmentBoeFieldStatic.Visible = installmentBoeFieldEditText.Visible = useDueDateIfUserIsNullCheck.Visible = selectedMode.EhCampoDeUsuarioDaParcela();

                ShowDueDateInterest();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void remittanceAccountCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The account and branch inputs, with their labels, show only while a separate
                // remittance account is selected.
                remittanceAccountLabel.Visible = remittanceAccountEdit.Visible = remittanceBranchEdit.Visible = remittanceBranchLabel.Visible = remittanceAccountCheckBox.Checked;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void advancementDiscountCheck_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The checkbox is taken from sender instead of by field name, so this handler
                // reads the state of whichever Nampula.UI.CheckBox raised the event.
                var checkbox = (sender as Nampula.UI.CheckBox);

                // The per-day option, plus the type combo, the from-day input and their labels of
                // all three rows, follow the checkbox as one group.
                chkDescontoPorDiaDeAntecipacao.Visible = advancementDiscountCombo3.Visible = lblBeforePercentage3.Visible = advFromDay3txt.Visible = lblFromDay3.Visible =
                advancementDiscountCombo2.Visible = lblBeforePercentage2.Visible = advFromDay2txt.Visible = lblFromDay2.Visible =
                advancementDiscountCombo1.Visible = lblBeforePercentage1.Visible = advFromDay1txt.Visible = lblFromDay1.Visible = checkbox.Checked;

                // Every row's percentage and user-field controls are hidden first, then
                // FormatCamp1 to FormatCamp3 show again whichever ones each row's current type
                // needs. These calls run whether the box was checked or unchecked.
                advDiscountPrcnt1txt.Visible = advDiscountPrcnt2txt.Visible = advDiscountPrcnt3txt.Visible = advInstamentUser1Text.Visible = advInstamentUser2Text.Visible = advInstamentUser3Text.Visible =
                lblAdvInstamentUser1.Visible = lblAdvInstamentUser2.Visible = lblAdvInstamentUser3.Visible = lblPercentage1.Visible = lblPercentage2.Visible = lblPercentage3.Visible = false;
                var Combo = (TipoDeDescontoAvancadoEnum)advancementDiscountCombo1.Selected.Value.To<int>();
                FormatCamp1(Combo);
                var Combo2 = (TipoDeDescontoAvancadoEnum)advancementDiscountCombo2.Selected.Value.To<int>();
                FormatCamp2(Combo2);
                var Combo3 = (TipoDeDescontoAvancadoEnum)advancementDiscountCombo3.Selected.Value.To<int>();
                FormatCamp3(Combo3);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void EnableCenterCostCheck_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // A company code of 0 stops the handler before any control changes, and the thrown
                // message reaches the user through the catch.
                var codigoEmpresa = txtCompany.EditValue.To<int>();

                if (codigoEmpresa == 0)
                    throw new Exception("Por favor informe uma empresa.");

                chkJournalEntryExpenses.Visible = chkJournalEntryRevenues.Visible = EnableCenterCostCheck.Checked;
                // All five dimension pairs are shown here; when checked, PreencherCentroDeCusto
                // then hides the pairs whose dimension is missing or inactive.
                lblOcrCode.Visible = cboOcrCode.Visible = lblOcrCode2.Visible = cboOcrCode2.Visible = lblOcrCode3.Visible = cboOcrCode3.Visible = lblOcrCode4.Visible = cboOcrCode4.Visible = lblOcrCode5.Visible = cboOcrCode5.Visible = chkCenterCostForJournalEntries.Visible = AllowChangeOnDocumentCheck.Visible = EnableCenterCostCheck.Checked;

                // Unchecking only hides the controls; the combos keep their loaded values until
                // the next fill.
                if (EnableCenterCostCheck.Checked)
                    PreencherCentroDeCusto();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Reloads the five cost center combos. Combo N is paired with DimensaoIdN and with
        /// CentroDeLucro (for 1) or CentroDeLucroN. The dimensions and their centers are both
        /// looked up for _contratoBancario.EmpresaLocal, not the code typed in txtCompany.
        /// </summary>
        private void PreencherCentroDeCusto()
        {
            List<SboDimensao> dimensao = _servicoDeSboCentroDeCusto.ObterTodasDimensaoPor(_contratoBancario.EmpresaLocal);

            // A dimension id with no match in the list yields null. Its label text then becomes
            // null and its pair stays hidden.
            SboDimensao sboDimensao1 = dimensao.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId1);
            SboDimensao sboDimensao2 = dimensao.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId2);
            SboDimensao sboDimensao3 = dimensao.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId3);
            SboDimensao sboDimensao4 = dimensao.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId4);
            SboDimensao sboDimensao5 = dimensao.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId5);

            lblOcrCode.Text = sboDimensao1?.Descricao;
            lblOcrCode2.Text = sboDimensao2?.Descricao;
            lblOcrCode3.Text = sboDimensao3?.Descricao;
            lblOcrCode4.Text = sboDimensao4?.Descricao;
            lblOcrCode5.Text = sboDimensao5?.Descricao;

            // A pair is shown only for a dimension that exists and is active.
            lblOcrCode.Visible = cboOcrCode.Visible = sboDimensao1?.EhAtivo ?? false;
            lblOcrCode2.Visible = cboOcrCode2.Visible = sboDimensao2?.EhAtivo ?? false;
            lblOcrCode3.Visible = cboOcrCode3.Visible = sboDimensao3?.EhAtivo ?? false;
            lblOcrCode4.Visible = cboOcrCode4.Visible = sboDimensao4?.EhAtivo ?? false;
            lblOcrCode5.Visible = cboOcrCode5.Visible = sboDimensao5?.EhAtivo ?? false;

            // Clearing first keeps repeated toggles from adding the same centers again.
            cboOcrCode.ValidValues.Clear();
            var valores = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId1, _contratoBancario.EmpresaLocal);
            // The entry with an empty key comes first, so "no cost center" can always be chosen.
            cboOcrCode.ValidValues.Add("", "Não informado");
            foreach (var suppliers in valores)
            {
                cboOcrCode.ValidValues.Add(suppliers.Key, suppliers.Value);
            }

            // The saved center is preselected only when the contract has one; otherwise no center
            // is selected in this code.
            if (!_contratoBancario.CentroDeLucro.IsEmpty())
                cboOcrCode.Select(_contratoBancario.CentroDeLucro);

            // Dimension 2 repeats the steps of dimension 1 with cboOcrCode2 and CentroDeLucro2;
            // dimensions 3 to 5 below do the same with their own combo and field.
            cboOcrCode2.ValidValues.Clear();
            var valores2 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId2, _contratoBancario.EmpresaLocal);
            cboOcrCode2.ValidValues.Add("", "Não informado");
            foreach (var suppliers in valores2)
            {
                cboOcrCode2.ValidValues.Add(suppliers.Key, suppliers.Value);
            }

            if (!_contratoBancario.CentroDeLucro2.IsEmpty())
                cboOcrCode2.Select(_contratoBancario.CentroDeLucro2);

            cboOcrCode3.ValidValues.Clear();
            var valores3 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId3, _contratoBancario.EmpresaLocal);
            cboOcrCode3.ValidValues.Add("", "Não informado");
            foreach (var suppliers in valores3)
            {
                cboOcrCode3.ValidValues.Add(suppliers.Key, suppliers.Value);
            }

            if (!_contratoBancario.CentroDeLucro3.IsEmpty())
                cboOcrCode3.Select(_contratoBancario.CentroDeLucro3);

            cboOcrCode4.ValidValues.Clear();
            var valores4 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId4, _contratoBancario.EmpresaLocal);
            cboOcrCode4.ValidValues.Add("", "Não informado");
            foreach (var suppliers in valores4)
            {
                cboOcrCode4.ValidValues.Add(suppliers.Key, suppliers.Value);
            }

            if (!_contratoBancario.CentroDeLucro4.IsEmpty())
                cboOcrCode4.Select(_contratoBancario.CentroDeLucro4);

            cboOcrCode5.ValidValues.Clear();
            var valores5 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId5, _contratoBancario.EmpresaLocal);
            cboOcrCode5.ValidValues.Add("", "Não informado");
            foreach (var suppliers in valores5)
            {
                cboOcrCode5.ValidValues.Add(suppliers.Key, suppliers.Value);
            }

            if (!_contratoBancario.CentroDeLucro5.IsEmpty())
                cboOcrCode5.Select(_contratoBancario.CentroDeLucro5);
        }

        /// <summary>
        /// Each row's type combo reformats only its own row, through FormatCamp1, FormatCamp2 or
        /// FormatCamp3.
        /// </summary>
        private void advancementDiscountCombo1_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                var selected = (TipoDeDescontoAvancadoEnum)advancementDiscountCombo1.Selected.Value.To<int>();

                FormatCamp1(selected);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void advancementDiscountCombo2_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                var selected = (TipoDeDescontoAvancadoEnum)advancementDiscountCombo2.Selected.Value.To<int>();

                FormatCamp2(selected);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void advancementDiscountCombo3_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                var selected = (TipoDeDescontoAvancadoEnum)advancementDiscountCombo3.Selected.Value.To<int>();

                FormatCamp3(selected);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Maps a row-1 discount type to the fields it needs. PorFaixaDevalorDoCampoDoUsuario, like
        /// the other value ranges, shows the user field its ranges are read from. Types not listed
        /// go to DefaultNonePercentual1.
        /// </summary>
        private void FormatCamp1(TipoDeDescontoAvancadoEnum selected)
        {
            // PercentualFixo shows only the percentage, the listed ranges and the default both
            // show only the user field, and NaoDefinido hides both. This is the same result
            // ExibirCamposDoDesconto gives for rows 2 and 3.
            switch (selected)
            {
                case TipoDeDescontoAvancadoEnum.PercentualFixo:
                    PercentualFixedVisible1();
                    break;
                // For example, PorFaixaDevalorDoSaldo shows the user-field name input and its
                // label and hides the percentage pair.
                case TipoDeDescontoAvancadoEnum.PorFaixaDevalorDoSaldo:
                case TipoDeDescontoAvancadoEnum.PorFaixaDevalorDaParcela:
                case TipoDeDescontoAvancadoEnum.PorFaixaDevalorDaParcelaEValorFixo:
                case TipoDeDescontoAvancadoEnum.PorFaixaDevalorDoSaldoPercentualFrete:
                case TipoDeDescontoAvancadoEnum.PorFaixaDevalorDoCampoDoUsuario:
                    PortionUserVisible1();
                    break;
                case TipoDeDescontoAvancadoEnum.NaoDefinido:
                    NaoDefinido1();
                    break;
                default:
                    DefaultNonePercentual1();
                    break;
            }
        }

        /// <summary>
        /// Hides both the percentage pair and the user-field pair of row 1, which is
        /// ExibirCamposDaLinha1 with both flags false.
        /// </summary>
        private void NaoDefinido1()
        {
            lblPercentage1.Visible = lblAdvInstamentUser1.Visible = advInstamentUser1Text.Visible
                = advDiscountPrcnt1txt.Visible = false;
        }

        /// <summary>
        /// A fixed percentage is typed in the row; no user field is read.
        /// </summary>
        private void PercentualFixedVisible1() => ExibirCamposDaLinha1(percentual: true, campoDeUsuario: false);

        /// <summary>
        /// The value ranges come from a user field, whose name is typed in the row.
        /// </summary>
        private void PortionUserVisible1() => ExibirCamposDaLinha1(percentual: false, campoDeUsuario: true);

        /// <summary>
        /// The other types read a user field (of the installment, document or entry) or the
        /// partner's or payment terms' percentage: no percentage is typed.
        /// </summary>
        private void DefaultNonePercentual1() => ExibirCamposDaLinha1(percentual: false, campoDeUsuario: true);

        /// <summary>
        /// Each flag drives a label together with its input, so a label never shows without its
        /// input.
        /// </summary>
        private void ExibirCamposDaLinha1(bool percentual, bool campoDeUsuario)
        {
            lblPercentage1.Visible = advDiscountPrcnt1txt.Visible = percentual;
            lblAdvInstamentUser1.Visible = advInstamentUser1Text.Visible = campoDeUsuario;
        }

        /// <summary>
        /// Rows 2 and 3 follow the rule of row 1 (FormatCamp1) on their own fields.
        /// </summary>
        private void FormatCamp2(TipoDeDescontoAvancadoEnum selected) =>
            ExibirCamposDoDesconto(selected, lblPercentage2, advDiscountPrcnt2txt, lblAdvInstamentUser2, advInstamentUser2Text);

        /// <summary>
        /// Passes the row 3 controls to the same rule used for row 2.
        /// </summary>
        private void FormatCamp3(TipoDeDescontoAvancadoEnum selected) =>
            ExibirCamposDoDesconto(selected, lblPercentage3, advDiscountPrcnt3txt, lblAdvInstamentUser3, advInstamentUser3Text);

        /// <summary>
        /// Derives both flags from the type, so for each type exactly one pair shows, or none.
        /// PercentualFixo gives (true, false), NaoDefinido gives (false, false), and any other
        /// type, such as PorFaixaDevalorDaParcela, gives (false, true).
        /// </summary>
        private static void ExibirCamposDoDesconto(TipoDeDescontoAvancadoEnum selected, StaticText rotuloPercentual,
            EditText percentual, StaticText rotuloCampoDeUsuario, EditText campoDeUsuario)
        {
            var exibirPercentual = selected == TipoDeDescontoAvancadoEnum.PercentualFixo;
            // Excluding PercentualFixo through exibirPercentual keeps the two pairs from ever
            // showing at once.
            var exibirCampoDeUsuario = !exibirPercentual && selected != TipoDeDescontoAvancadoEnum.NaoDefinido;

            rotuloPercentual.Visible = percentual.Visible = exibirPercentual;
            rotuloCampoDeUsuario.Visible = campoDeUsuario.Visible = exibirCampoDeUsuario;
        }

        /// <summary>
        /// The item of the customer's advance is asked only when a closed installment's payment
        /// becomes an advance to the customer.
        /// </summary>
        private void installmentClosedBeahaviorCombBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // With no selection the value falls back to 0. The item code and description are
                // disabled rather than hidden, so the user still sees any values already in them.
                var comportamento = (ComportamentoDaParcelaFechadaEnum)Convert.ToInt32(cboInstallmentClosedBeahavior.Selected?.Value ?? 0);
                txtAdvanceItemCode.Enabled = edittxtAdvanceItemDesc.Enabled =
                    comportamento == ComportamentoDaParcelaFechadaEnum.GerarAdiantamentoParaOCliente;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }
    }
}
