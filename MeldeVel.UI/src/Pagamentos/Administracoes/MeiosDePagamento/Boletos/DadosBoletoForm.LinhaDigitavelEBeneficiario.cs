/*
 * Manages the boleto form's barcode or digitable-line entry, contract choice, beneficiary combo,
 * form-item combo and tax-code fields. PrepararTela attaches the event handlers and sets the
 * starting state. A barcode is reduced to digits on Enter or on leaving its editor, then
 * ValidarCodigoDeBarras clears dependent fields and derives the digitable line through the shared
 * _linhaDigitavelDoBoleto object. A digitable line typed by hand is normalized on leave, and it is
 * checked only when the _ehParaValidar flag was set by Tab or Enter. Both the contract selection
 * and the form-item fill give an item already set on a parcel priority over the contract default.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using CheckBox = Nampula.UI.CheckBox;
using Form = Nampula.UI.Form;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos;

public partial class DadosBoletoForm : Form, IControleDeMeioDePagamento
{
    /// <summary>
    /// Copies the chosen contract's code and description into the editors, then reloads the full
    /// contract by code and puts the list item's description onto it. Finally it picks a form item
    /// and refreshes the contract parameters.
    /// </summary>
    private void AposSelecionarUmContrato(object? arg1,
        Dominio.Comum.ListaDeSelecao.ListaDeSelecaoEventArg<ContratoBancarioDePagamento> contratoEventArg)
    {
        try
        {
            // When nothing is selected, it returns before any field or _contratoSelecionado
            // changes.
            if (contratoEventArg.ObjetoSelecionado == null) return;

            codigoDoContratoEdit.EditValue = contratoEventArg.ObjetoSelecionado.Codigo;
            nomeDoContratoEdit.EditValue = contratoEventArg.ObjetoSelecionado.DescricaoComContaEBanco;
            _contratoSelecionado = _servicoDoContrato.ObterPorCodigo(contratoEventArg.ObjetoSelecionado.Codigo, false);
            _contratoSelecionado.DescricaoComContaEBanco = contratoEventArg.ObjetoSelecionado.DescricaoComContaEBanco;
            // An item on any parcel (greater than 0, with 0m meaning none) wins over the
            // contract's default. For example, parcels with items 0 and 5 select 5, even when the
            // contract default is 3.
            var itemDeFormularioForaContrato = Pagamento.Parcelas
                .FirstOrDefault(x => x.ItemDeFormulario > 0)?.ItemDeFormulario ?? 0m;

            if (itemDeFormularioForaContrato > 0)
            {
                ItemFormularioCombo.Select(itemDeFormularioForaContrato);
            }
            else
            {
                if (_contratoSelecionado?.ItemDeFormularioPadrao > 0)
                    ItemFormularioCombo.Select(_contratoSelecionado?.ItemDeFormularioPadrao);
            }

            AtualizaParametroDeContrato();
        }
        catch (Exception e)
        {
            // Failures such as a failed contract lookup are shown to the user and not thrown out
            // of the event handler.
            ShowMessageError(e);
        }
    }

    private void PrepararTela()
    {
        linhaDigitavalEdit.EditValueChanging += EditorDeLinhaDigitacalDoBoleto_EditValueChanging;
        linhaDigitavalEdit.Validating += LinhaDigitavalEdit_Validating;
        linhaDigitavalEdit.KeyDown += LinhaDigitavalEdit_KeyDown;
        linhaDigitavalEdit.Leave += LinhaDigitavalEdit_Leave;
        codigoDeBarrasEdit.KeyDown += CodigoDeBarrasEdit_KeyDown;
        codigoDeBarrasEdit.Leave += CodigoDeBarrasEdit_Leave;
        bancoEdit.Properties.ReadOnly = true;
        nomeDoBancoEdit.Properties.ReadOnly = true;
        boletoBancarioOption.Enabled = false;
        boletoConcessionariaOption.Enabled = false;
        // The beneficiary and form-item controls start hidden.
        lbBeneficiario.Visible = cbBeneficiario.Visible = ItemFormularioCombo.Visible = itemDeFormulariotxt.Visible = false;
        // Simple mask with blanks kept and placeholders hidden, so an empty or partly typed line
        // shows no mask characters.
        linhaDigitavalEdit.Properties.Mask.MaskType = MaskType.Simple;
        linhaDigitavalEdit.Properties.Mask.IgnoreMaskBlank = false;
        linhaDigitavalEdit.Properties.Mask.ShowPlaceHolders = false;
        formaDePagamentoBancoCombo.EditValueChanged += FormaDePagamentoBancoCombo_EditValueChanged;
        chkPermitirPagaBoletoMultaJuros.CheckedChanged += ChkPermitirPagaBoletoMultaJuros_CheckedChanged;
        ckbBarras.Checked = true;
    }

    /// <summary>
    /// Stores the normalized line on focus loss without checking it. Only the Validating handler
    /// can block on an invalid line.
    /// </summary>
    private void LinhaDigitavalEdit_Leave(object sender, EventArgs e)
    {
        try
        {
            if (sender is not EditText linhaDigitavelTextBox) return;
            var linhaDigitavel = linhaDigitavelTextBox.EditValue?.ToString();
            if (string.IsNullOrEmpty(linhaDigitavel)) return;
            _linhaDigitavelDoBoleto.LinhaDigitavel
                = linhaDigitavel.Trim().RemovaEspacos().RemovaSimbolos();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void CodigoDeBarrasEdit_Leave(object sender, EventArgs e)
    {
        try
        {
            // Like the Enter handler, it keeps only digits before decoding. An empty result leaves
            // the form unchanged.
            if (sender is not EditText codigoDeBarrasTextBox) return;
            var codigoDeBarras = codigoDeBarrasTextBox.EditValue?.ToString()?.SomenteNumeros();
            if (string.IsNullOrEmpty(codigoDeBarras)) return;
            ValidarCodigoDeBarras(codigoDeBarras);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Stores the barcode, clears the bank options and the fields taken from a previous boleto, and
    /// then has GeraLinhaDigitavel derive the line that is written back to the line editor.
    /// Exceptions from generation reach the caller's catch.
    /// </summary>
    private void ValidarCodigoDeBarras(string codigoDeBarras)
    {
        _linhaDigitavelDoBoleto.CodigoDeBarras = codigoDeBarras;
        boletoBancarioOption.Checked = false;
        boletoConcessionariaOption.Checked = false;
        // Cleared before generation, so if GeraLinhaDigitavel throws, the editor is left empty and
        // shows no stale line from an earlier boleto.
        linhaDigitavalEdit.EditValue = string.Empty;
        bancoEdit.EditValue = string.Empty;
        nomeDoBancoEdit.EditValue = string.Empty;
        oberservacoesEdit.EditValue = string.Empty;
        vencimentoEdit.EditValue = null;
        vencimentoEdit.EditValue = null;
        dataDoPagamentoEdit.EditValue = null;
        valorDoBoletoEdit.EditValue = null;
        _linhaDigitavelDoBoleto.GeraLinhaDigitavel();
        linhaDigitavalEdit.EditValue = _linhaDigitavelDoBoleto.LinhaDigitavel;
    }

    /// <summary>
    /// Unlocks the value editor only when the parameter blocks fine and interest changes and the
    /// box is checked. Unchecking does not set ReadOnly back here.
    /// </summary>
    private void ChkPermitirPagaBoletoMultaJuros_CheckedChanged(object sender, EventArgs e)
    {
        if (sender is not CheckBox checkPermiteMultaJuros) return;
        if (_parametro.NaoPermitirAlterarMultasJuros && checkPermiteMultaJuros.Checked)
            valorDoBoletoEdit.Properties.ReadOnly = false;
    }

    /// <summary>
    /// Any key other than Tab or Enter clears the flag, so leaving the editor by mouse does not
    /// trigger the check in Validating.
    /// </summary>
    private void LinhaDigitavalEdit_KeyDown(object? sender, KeyEventArgs e)
    {
        _ehParaValidar = e.KeyCode == Keys.Tab || e.KeyCode == Keys.Enter;
    }

    /// <summary>
    /// Normalizes the line the same way as the leave handler and cancels validation when it is
    /// invalid, which keeps focus in the editor. Empty text is never rejected.
    /// </summary>
    private void LinhaDigitavalEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (!_ehParaValidar) return;
        if (sender is not EditText linhaDigitavelTextBox) return;
        if (string.IsNullOrEmpty(linhaDigitavelTextBox.EditValue?.ToString())) return;
        _linhaDigitavelDoBoleto.LinhaDigitavel = linhaDigitavelTextBox.EditValue.ToString()!.Trim().RemovaEspacos()
            .RemovaSimbolos();
        if (_linhaDigitavelDoBoleto.LinhaEhValida) return;
        // Reached only when LinhaEhValida is false, so Cancel is always set to true here.
        e.Cancel = !_linhaDigitavelDoBoleto.LinhaEhValida;
    }

    private void PreencherBeneficiario()
    {
        // Supplier code of the first parcel, or an empty string when there are no parcels.
        var parcelaPrincipal = Pagamento.Parcelas.FirstOrDefault()?.CodigoFornecedor ?? "";

        ExtensoesDoBeneficiario.PreencherBeneficiario(lbBeneficiario, cbBeneficiario, _parametro, parcelaPrincipal,
            out var parceiroContato);

        // Can replace the default fill with the beneficiary recorded on the parcels.
        this.UsarBeneficiarioNotaSeNecessario();
    }

    private void UsarBeneficiarioNotaSeNecessario()
    {
        // Runs only when the parameter allows payment to a third party named on the document.
        if (_parametro == null || !_parametro.PermitirInformarPagamentoTerceiroDocumento) return;
        // Distinct beneficiary codes above 0. For example, parcels with 7, 7, 0 and 9 give [7, 9].
        var codigosDeBeneficiarioDasParcelas =
            Pagamento.Parcelas.Where(x => x.BeneficiarioDePagamento > 0).GroupBy(b => b.BeneficiarioDePagamento).Select(s => s.Key)
                .ToList();
        var contatosDeFornecedores = _todosOsParceiroContato.ObterPor(codigosDeBeneficiarioDasParcelas);

        if (!contatosDeFornecedores.Any())
        {
            // When no contact is found for those codes, the combo is set to code 0, meaning no
            // payer.
            int semPagador = 0;
            cbBeneficiario.AtribuirElementoPorCodigo(semPagador);
            return;
        }

        var parcelaComBeneficiario =
            Pagamento.Parcelas.FirstOrDefault(x => x.BeneficiarioDePagamento > 0);
        if (parcelaComBeneficiario == null) return;
        // Matches by contact name, treating a null parcel name as empty. If no name matches, the
        // earlier fill stays.
        var contatoDoParceiroDaParcela =
            contatosDeFornecedores.FirstOrDefault(p =>
                p.NomeDoContato == (parcelaComBeneficiario.NomeBeneficiarioDePagamento ?? ""));
        if (contatoDoParceiroDaParcela == null) return;
        // Refills from the supplier of the parcel that has the beneficiary before selecting the
        // matched contact's code.
        cbBeneficiario.Properties.Items.Clear();
        ExtensoesDoBeneficiario.PreencherBeneficiario(lbBeneficiario, cbBeneficiario, _parametro,
            parcelaComBeneficiario.CodigoFornecedor, out _);
        cbBeneficiario.AtribuirElementoPorCodigo(contatoDoParceiroDaParcela.Codigo);
    }

    private void PreencherItensDeFormulario()
    {
        // With no parameter or with the option off, both controls are hidden and the combo is not
        // filled.
        if (_parametro == null || !_parametro.DefinirItemDeFormulario)
        {
            itemDeFormulariotxt.Visible = false;
            ItemFormularioCombo.Visible = false;
        }
        else
        {
            var itensDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();
            // A code 0 "Não Informado" entry is put first so that a parcel or contract without an
            // item still has a selectable value.
            itensDeFormulario.Insert(0,
                new SboItensDeFormulario() { Codigo = 0, Descricao = $"Não Informado" });
            ItemFormularioCombo.Properties.Items.Clear();
            itensDeFormulario.ForEach(f => { ItemFormularioCombo.ValidValues.Add(f.Codigo, f.Descricao); });
            var itemDeFormularioForaContrato = Pagamento.Parcelas
                .FirstOrDefault(x => x.ItemDeFormulario > 0)?.ItemDeFormulario ?? 0m;

            if (itemDeFormularioForaContrato > 0)
            {
                ItemFormularioCombo.Select(itemDeFormularioForaContrato);
            }
            else
            {
                if (_contratoSelecionado?.ItemDeFormularioPadrao > 0)
                    ItemFormularioCombo.Select(_contratoSelecionado?.ItemDeFormularioPadrao);
            }
        }
    }

    private void PreencherCodigoDaReceitaEIdentificadorFgts()
    {
        // Takes the first non-empty value from any parcel. When every parcel is empty, the editor
        // keeps its current value.
        var codigoDaReceita = Pagamento.Parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.CodigoDaReceita))
            ?.CodigoDaReceita ?? string.Empty;
        if (!string.IsNullOrEmpty(codigoDaReceita)) codigoDaReceitaEdit.EditValue = codigoDaReceita;

        var identificadorFGTS = Pagamento.Parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.IdentificadorFgts))
            ?.IdentificadorFgts ?? string.Empty;

        if (!string.IsNullOrEmpty(identificadorFGTS)) identificadorFgtsEdit.EditValue = identificadorFGTS;
    }

    private void FormaDePagamentoBancoCombo_EditValueChanged(object sender, EventArgs e)
    {
        var combo = sender as ComboBoxSimple;
        var tipoFormaPagamento = combo == null
            ? (int?)null
            : ExtensoesParaCombo.ObterCodigoGenerico<int>(combo);

        // A missing combo or code 0 returns early and leaves the field visibility as it was.
        if ((tipoFormaPagamento ?? 0) == 0) return;

        // GPS shows only the revenue code, limited to 6 characters, and hides the FGTS identifier.
        if (tipoFormaPagamento == TiposDeFormaDePagamentoBancoEnum.TributoGps.To<int>())
        {
            codigoDaReceitaEdit.Properties.MaxLength = 6;
            codigoDaReceitaEdit.Visible = codigoDaReceitaStatic.Visible = true;
            identificadorFgtsEdit.Visible = identificadorFgtsStatic.Visible = false;
        }
        else
        {
            // Both field pairs are shown only for FGTS GFIP and are hidden for any other type.
            codigoDaReceitaEdit.Visible = codigoDaReceitaStatic.Visible = identificadorFgtsEdit.Visible =
                identificadorFgtsStatic.Visible = tipoFormaPagamento == TiposDeFormaDePagamentoBancoEnum.TributoFgtsGfip.To<int>();
        }
    }

    private void CodigoDeBarrasEdit_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Enter) return;
            // Only digits are kept, so a pasted barcode with separators decodes; focus loss applies
            // the same filtering.
            var codigoDeBarras = ((EditText)sender).EditValue?.ToString()?.SomenteNumeros();
            if (string.IsNullOrEmpty(codigoDeBarras)) return;
            ValidarCodigoDeBarras(codigoDeBarras);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Makes line entry and barcode entry exclusive by setting ckbBarras to the opposite state and
    /// enabling only the matching editor.
    /// </summary>
    private void ckbLinha_CheckedChanged(object sender, EventArgs e)
    {
        linhaDigitavalEdit.Enabled = ((CheckBox)sender).Checked;
        codigoDeBarrasEdit.Enabled = !((CheckBox)sender).Checked;
        ckbBarras.Checked = !((CheckBox)sender).Checked;
        if (((CheckBox)sender).Checked) linhaDigitavalEdit.Focus();
    }

    private void ckbBarras_CheckedChanged(object sender, EventArgs e)
    {
        linhaDigitavalEdit.Enabled = !((CheckBox)sender).Checked;
        codigoDeBarrasEdit.Enabled = ((CheckBox)sender).Checked;
        // The barcode editor is also made read-only when it is not the active mode.
        codigoDeBarrasEdit.Properties.ReadOnly = !((CheckBox)sender).Checked;
        ckbLinha.Checked = !((CheckBox)sender).Checked;
        if (((CheckBox)sender).Checked) codigoDeBarrasEdit.Focus();
    }
}
