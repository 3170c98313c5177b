using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using Microsoft.Extensions.DependencyInjection;
using Nampula.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    public partial class DadosBoletoForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            vencimentoEdit = new Nampula.UI.EditDateTime();
            lbBeneficiario = new Nampula.UI.StaticText();
            cbBeneficiario = new Nampula.UI.ComboBoxSimple();
            itemDeFormulariotxt = new Nampula.UI.StaticText();
            ItemFormularioCombo = new Nampula.UI.ComboBox();
            staticText1 = new Nampula.UI.StaticText();
            oberservacoesEdit = new Nampula.UI.EditMemo();
            codigoDoContratoEdit = new Nampula.UI.EditTextButton();
            nomeDoContratoEdit = new Nampula.UI.EditTextButton();
            ckbBarras = new Nampula.UI.CheckBox();
            chkNaoValidarCredito = new Nampula.UI.CheckBox();
            chkPermitirPagaBoletoMultaJuros = new Nampula.UI.CheckBox();
            ckbDescontoPorInstrucao = new Nampula.UI.CheckBox();
            ckbLinha = new Nampula.UI.CheckBox();
            formaDePagamentoBancoCombo = new Nampula.UI.ComboBoxSimple();
            segmentoBoletoCombo = new Nampula.UI.ComboBoxSimple();
            contratoStatic = new Nampula.UI.StaticText();
            identificadorFgtsEdit = new Nampula.UI.EditText();
            codigoDaReceitaEdit = new Nampula.UI.EditText();
            valorDoBoletoEdit = new Nampula.UI.EditText();
            identificadorFgtsStatic = new Nampula.UI.StaticText();
            codigoDaReceitaStatic = new Nampula.UI.StaticText();
            valorBoletoLabel = new Nampula.UI.StaticText();
            dataPagamentoLavel = new Nampula.UI.StaticText();
            dataDoPagamentoEdit = new Nampula.UI.EditDateTime();
            formaDePagamentoBancoStatic = new Nampula.UI.StaticText();
            vencimentoStatic = new Nampula.UI.StaticText();
            boletoConcessionariaOption = new Nampula.UI.OptionBtn();
            boletoBancarioOption = new Nampula.UI.OptionBtn();
            obervacoesLabel = new Nampula.UI.StaticText();
            bancoEdit = new Nampula.UI.EditText();
            nomeDoBancoEdit = new Nampula.UI.EditTextButton();
            bancoLabel = new Nampula.UI.StaticText();
            linhaDigitavalEdit = new Nampula.UI.EditText();
            linhaDigitavelLabel = new Nampula.UI.StaticText();
            codigoDeBarrasEdit = new Nampula.UI.EditText();
            codigoDeBarrasLabel = new Nampula.UI.StaticText();
            cancelarPrevisaoButton = new Nampula.UI.Button();
            salvarPrevisaoButton = new Nampula.UI.Button();
            ((ISupportInitialize)vencimentoEdit.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)vencimentoEdit.Properties).BeginInit();
            ((ISupportInitialize)cbBeneficiario.Properties).BeginInit();
            ((ISupportInitialize)ItemFormularioCombo.Properties).BeginInit();
            ((ISupportInitialize)oberservacoesEdit.Properties).BeginInit();
            ((ISupportInitialize)codigoDoContratoEdit.Properties).BeginInit();
            ((ISupportInitialize)nomeDoContratoEdit.Properties).BeginInit();
            ((ISupportInitialize)formaDePagamentoBancoCombo.Properties).BeginInit();
            ((ISupportInitialize)segmentoBoletoCombo.Properties).BeginInit();
            ((ISupportInitialize)identificadorFgtsEdit.Properties).BeginInit();
            ((ISupportInitialize)codigoDaReceitaEdit.Properties).BeginInit();
            ((ISupportInitialize)valorDoBoletoEdit.Properties).BeginInit();
            ((ISupportInitialize)dataDoPagamentoEdit.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)dataDoPagamentoEdit.Properties).BeginInit();
            ((ISupportInitialize)bancoEdit.Properties).BeginInit();
            ((ISupportInitialize)nomeDoBancoEdit.Properties).BeginInit();
            ((ISupportInitialize)linhaDigitavalEdit.Properties).BeginInit();
            ((ISupportInitialize)codigoDeBarrasEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // vencimentoEdit
            // 
            vencimentoEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            vencimentoEdit.DataSourceInformation = null;
            vencimentoEdit.EditValue = null;
            vencimentoEdit.Location = new Point(779, 8);
            vencimentoEdit.Margin = new Padding(3, 2, 3, 2);
            vencimentoEdit.Name = "vencimentoEdit";
            vencimentoEdit.Properties.Appearance.Options.UseTextOptions = true;
            vencimentoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            vencimentoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            vencimentoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Near;
            vencimentoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            vencimentoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Near;
            vencimentoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            vencimentoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Near;
            vencimentoEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            vencimentoEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            vencimentoEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            vencimentoEdit.Properties.MaskSettings.Set("allowBlankInput", true);
            vencimentoEdit.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            vencimentoEdit.Properties.MaskSettings.Set("showPlaceholders", false);
            vencimentoEdit.Size = new Size(104, 20);
            vencimentoEdit.TabIndex = 42;
            // 
            // lbBeneficiario
            // 
            lbBeneficiario.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            lbBeneficiario.ForeColor = Color.FromArgb(40, 40, 40);
            lbBeneficiario.LinkedTo = cbBeneficiario;
            lbBeneficiario.Location = new Point(9, 87);
            lbBeneficiario.Name = "lbBeneficiario";
            lbBeneficiario.Size = new Size(116, 18);
            lbBeneficiario.TabIndex = 63;
            lbBeneficiario.Text = "Beneficiário";
            // 
            // cbBeneficiario
            // 
            cbBeneficiario.DataSourceInformation = null;
            cbBeneficiario.Location = new Point(125, 87);
            cbBeneficiario.Margin = new Padding(3, 2, 3, 2);
            cbBeneficiario.Name = "cbBeneficiario";
            cbBeneficiario.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            cbBeneficiario.Properties.Appearance.Options.UseFont = true;
            cbBeneficiario.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            cbBeneficiario.Properties.AppearanceDisabled.Options.UseBackColor = true;
            cbBeneficiario.Properties.AppearanceDisabled.Options.UseForeColor = true;
            cbBeneficiario.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            cbBeneficiario.Properties.AppearanceFocused.Options.UseBackColor = true;
            cbBeneficiario.Properties.AppearanceFocused.Options.UseForeColor = true;
            cbBeneficiario.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            cbBeneficiario.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            cbBeneficiario.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            cbBeneficiario.Properties.AutoHeight = false;
            cbBeneficiario.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbBeneficiario.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cbBeneficiario.Size = new Size(350, 18);
            cbBeneficiario.TabIndex = 64;
            // 
            // itemDeFormulariotxt
            // 
            itemDeFormulariotxt.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            itemDeFormulariotxt.ForeColor = Color.FromArgb(40, 40, 40);
            itemDeFormulariotxt.LinkedTo = ItemFormularioCombo;
            itemDeFormulariotxt.Location = new Point(10, 107);
            itemDeFormulariotxt.Name = "itemDeFormulariotxt";
            itemDeFormulariotxt.Size = new Size(115, 20);
            itemDeFormulariotxt.TabIndex = 65;
            itemDeFormulariotxt.Text = "Item de Formulário";
            // 
            // ItemFormularioCombo
            // 
            ItemFormularioCombo.DataSourceInformation = null;
            ItemFormularioCombo.Location = new Point(125, 107);
            ItemFormularioCombo.Margin = new Padding(3, 2, 3, 2);
            ItemFormularioCombo.Name = "ItemFormularioCombo";
            ItemFormularioCombo.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            ItemFormularioCombo.Properties.Appearance.Options.UseFont = true;
            ItemFormularioCombo.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            ItemFormularioCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            ItemFormularioCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            ItemFormularioCombo.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            ItemFormularioCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            ItemFormularioCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            ItemFormularioCombo.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            ItemFormularioCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            ItemFormularioCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            ItemFormularioCombo.Properties.AutoHeight = false;
            ItemFormularioCombo.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ItemFormularioCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            ItemFormularioCombo.ShowTextCombo = eShowTextCombo.ShowDescription;
            ItemFormularioCombo.Size = new Size(350, 20);
            ItemFormularioCombo.TabIndex = 66;
            ItemFormularioCombo.ValueAlign = eValueAlign.Left;
            // 
            // staticText1
            // 
            staticText1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            staticText1.ForeColor = Color.FromArgb(40, 40, 40);
            staticText1.LinkedTo = oberservacoesEdit;
            staticText1.Location = new Point(344, 180);
            staticText1.Name = "staticText1";
            staticText1.Size = new Size(0, 31);
            staticText1.TabIndex = 57;
            staticText1.Text = "Observações";
            // 
            // oberservacoesEdit
            // 
            oberservacoesEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            oberservacoesEdit.DataSourceInformation = null;
            oberservacoesEdit.Location = new Point(125, 131);
            oberservacoesEdit.Margin = new Padding(3, 2, 3, 2);
            oberservacoesEdit.Name = "oberservacoesEdit";
            oberservacoesEdit.Size = new Size(350, 49);
            oberservacoesEdit.TabIndex = 56;
            // 
            // codigoDoContratoEdit
            // 
            codigoDoContratoEdit.DataSourceInformation = null;
            codigoDoContratoEdit.EditValue = "";
            codigoDoContratoEdit.Location = new Point(125, 67);
            codigoDoContratoEdit.Margin = new Padding(3, 2, 3, 2);
            codigoDoContratoEdit.Name = "codigoDoContratoEdit";
            codigoDoContratoEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            codigoDoContratoEdit.Properties.Appearance.Options.UseFont = true;
            codigoDoContratoEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            codigoDoContratoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoDoContratoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoDoContratoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            codigoDoContratoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoDoContratoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoDoContratoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            codigoDoContratoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AutoHeight = false;
            codigoDoContratoEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            codigoDoContratoEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            codigoDoContratoEdit.Properties.ValidateOnEnterKey = true;
            codigoDoContratoEdit.Size = new Size(58, 17);
            codigoDoContratoEdit.TabIndex = 51;
            // 
            // nomeDoContratoEdit
            // 
            nomeDoContratoEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nomeDoContratoEdit.DataSourceInformation = null;
            nomeDoContratoEdit.EditValue = "";
            nomeDoContratoEdit.Location = new Point(195, 67);
            nomeDoContratoEdit.Margin = new Padding(3, 2, 3, 2);
            nomeDoContratoEdit.Name = "nomeDoContratoEdit";
            nomeDoContratoEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            nomeDoContratoEdit.Properties.Appearance.Options.UseFont = true;
            nomeDoContratoEdit.Properties.Appearance.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AutoHeight = false;
            nomeDoContratoEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            nomeDoContratoEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            nomeDoContratoEdit.Size = new Size(441, 17);
            nomeDoContratoEdit.TabIndex = 52;
            // 
            // ckbBarras
            // 
            ckbBarras.AutoSize = true;
            ckbBarras.DataSourceInformation = null;
            ckbBarras.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            ckbBarras.Location = new Point(108, 27);
            ckbBarras.Margin = new Padding(3, 2, 3, 2);
            ckbBarras.Name = "ckbBarras";
            ckbBarras.Size = new Size(15, 14);
            ckbBarras.TabIndex = 39;
            ckbBarras.UseVisualStyleBackColor = true;
            // 
            // chkNaoValidarCredito
            // 
            chkNaoValidarCredito.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkNaoValidarCredito.DataSourceInformation = null;
            chkNaoValidarCredito.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            chkNaoValidarCredito.Location = new Point(478, 117);
            chkNaoValidarCredito.Margin = new Padding(3, 2, 3, 2);
            chkNaoValidarCredito.Name = "chkNaoValidarCredito";
            chkNaoValidarCredito.Size = new Size(158, 16);
            chkNaoValidarCredito.TabIndex = 58;
            chkNaoValidarCredito.Text = "Não validar crédito";
            chkNaoValidarCredito.UseVisualStyleBackColor = true;
            // 
            // chkPermitirPagaBoletoMultaJuros
            // 
            chkPermitirPagaBoletoMultaJuros.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkPermitirPagaBoletoMultaJuros.DataSourceInformation = null;
            chkPermitirPagaBoletoMultaJuros.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            chkPermitirPagaBoletoMultaJuros.Location = new Point(478, 100);
            chkPermitirPagaBoletoMultaJuros.Margin = new Padding(3, 2, 3, 2);
            chkPermitirPagaBoletoMultaJuros.Name = "chkPermitirPagaBoletoMultaJuros";
            chkPermitirPagaBoletoMultaJuros.Size = new Size(158, 18);
            chkPermitirPagaBoletoMultaJuros.TabIndex = 59;
            chkPermitirPagaBoletoMultaJuros.Text = "Boleto possui multa/juros?";
            chkPermitirPagaBoletoMultaJuros.UseVisualStyleBackColor = true;
            // 
            // ckbDescontoPorInstrucao
            // 
            ckbDescontoPorInstrucao.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ckbDescontoPorInstrucao.DataSourceInformation = null;
            ckbDescontoPorInstrucao.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            ckbDescontoPorInstrucao.Location = new Point(478, 86);
            ckbDescontoPorInstrucao.Margin = new Padding(3, 2, 3, 2);
            ckbDescontoPorInstrucao.Name = "ckbDescontoPorInstrucao";
            ckbDescontoPorInstrucao.Size = new Size(158, 16);
            ckbDescontoPorInstrucao.TabIndex = 60;
            ckbDescontoPorInstrucao.Text = "Desconto por instrução?";
            ckbDescontoPorInstrucao.UseVisualStyleBackColor = true;
            // 
            // ckbLinha
            // 
            ckbLinha.AutoSize = true;
            ckbLinha.DataSourceInformation = null;
            ckbLinha.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            ckbLinha.Location = new Point(108, 10);
            ckbLinha.Margin = new Padding(3, 2, 3, 2);
            ckbLinha.Name = "ckbLinha";
            ckbLinha.Size = new Size(15, 14);
            ckbLinha.TabIndex = 36;
            ckbLinha.UseVisualStyleBackColor = true;
            // 
            // formaDePagamentoBancoCombo
            // 
            formaDePagamentoBancoCombo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            formaDePagamentoBancoCombo.DataSourceInformation = null;
            formaDePagamentoBancoCombo.Location = new Point(660, 161);
            formaDePagamentoBancoCombo.Margin = new Padding(3, 2, 3, 2);
            formaDePagamentoBancoCombo.Name = "formaDePagamentoBancoCombo";
            formaDePagamentoBancoCombo.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            formaDePagamentoBancoCombo.Properties.Appearance.Options.UseFont = true;
            formaDePagamentoBancoCombo.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            formaDePagamentoBancoCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            formaDePagamentoBancoCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            formaDePagamentoBancoCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            formaDePagamentoBancoCombo.Properties.AutoHeight = false;
            formaDePagamentoBancoCombo.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            formaDePagamentoBancoCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            formaDePagamentoBancoCombo.Size = new Size(223, 19);
            formaDePagamentoBancoCombo.TabIndex = 71;
            formaDePagamentoBancoCombo.Visible = false;
            // 
            // segmentoBoletoCombo
            // 
            segmentoBoletoCombo.DataSourceInformation = null;
            segmentoBoletoCombo.Location = new Point(218, 184);
            segmentoBoletoCombo.Margin = new Padding(3, 2, 3, 2);
            segmentoBoletoCombo.Name = "segmentoBoletoCombo";
            segmentoBoletoCombo.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            segmentoBoletoCombo.Properties.Appearance.Options.UseFont = true;
            segmentoBoletoCombo.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            segmentoBoletoCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            segmentoBoletoCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            segmentoBoletoCombo.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            segmentoBoletoCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            segmentoBoletoCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            segmentoBoletoCombo.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            segmentoBoletoCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            segmentoBoletoCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            segmentoBoletoCombo.Properties.AutoHeight = false;
            segmentoBoletoCombo.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            segmentoBoletoCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            segmentoBoletoCombo.Size = new Size(195, 19);
            segmentoBoletoCombo.TabIndex = 69;
            segmentoBoletoCombo.Visible = false;
            // 
            // contratoStatic
            // 
            contratoStatic.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            contratoStatic.ForeColor = Color.FromArgb(40, 40, 40);
            contratoStatic.LinkedTo = codigoDoContratoEdit;
            contratoStatic.Location = new Point(9, 67);
            contratoStatic.Name = "contratoStatic";
            contratoStatic.Size = new Size(116, 17);
            contratoStatic.TabIndex = 50;
            contratoStatic.Text = "Contrato";
            contratoStatic.Visible = false;
            // 
            // identificadorFgtsEdit
            // 
            identificadorFgtsEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            identificadorFgtsEdit.DataSourceInformation = null;
            identificadorFgtsEdit.DecimalPlaces = 0;
            identificadorFgtsEdit.Location = new Point(779, 88);
            identificadorFgtsEdit.Margin = new Padding(3, 2, 3, 2);
            identificadorFgtsEdit.Name = "identificadorFgtsEdit";
            identificadorFgtsEdit.Properties.AllowMouseWheel = false;
            identificadorFgtsEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            identificadorFgtsEdit.Properties.Appearance.Options.UseFont = true;
            identificadorFgtsEdit.Properties.Appearance.Options.UseTextOptions = true;
            identificadorFgtsEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            identificadorFgtsEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            identificadorFgtsEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            identificadorFgtsEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            identificadorFgtsEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            identificadorFgtsEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            identificadorFgtsEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            identificadorFgtsEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            identificadorFgtsEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            identificadorFgtsEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            identificadorFgtsEdit.Properties.AutoHeight = false;
            identificadorFgtsEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            identificadorFgtsEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            identificadorFgtsEdit.Properties.MaxLength = 30;
            identificadorFgtsEdit.Size = new Size(104, 17);
            identificadorFgtsEdit.TabIndex = 62;
            identificadorFgtsEdit.Visible = false;
            // 
            // codigoDaReceitaEdit
            // 
            codigoDaReceitaEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            codigoDaReceitaEdit.DataSourceInformation = null;
            codigoDaReceitaEdit.DecimalPlaces = 0;
            codigoDaReceitaEdit.Location = new Point(779, 69);
            codigoDaReceitaEdit.Margin = new Padding(3, 2, 3, 2);
            codigoDaReceitaEdit.Name = "codigoDaReceitaEdit";
            codigoDaReceitaEdit.Properties.AllowMouseWheel = false;
            codigoDaReceitaEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            codigoDaReceitaEdit.Properties.Appearance.Options.UseFont = true;
            codigoDaReceitaEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoDaReceitaEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            codigoDaReceitaEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            codigoDaReceitaEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoDaReceitaEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoDaReceitaEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            codigoDaReceitaEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoDaReceitaEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoDaReceitaEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            codigoDaReceitaEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoDaReceitaEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoDaReceitaEdit.Properties.AutoHeight = false;
            codigoDaReceitaEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            codigoDaReceitaEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            codigoDaReceitaEdit.Properties.MaxLength = 4;
            codigoDaReceitaEdit.Size = new Size(104, 17);
            codigoDaReceitaEdit.TabIndex = 54;
            codigoDaReceitaEdit.Visible = false;
            // 
            // valorDoBoletoEdit
            // 
            valorDoBoletoEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            valorDoBoletoEdit.DataSourceInformation = null;
            valorDoBoletoEdit.DataType = BoDataType.Valor;
            valorDoBoletoEdit.Location = new Point(779, 50);
            valorDoBoletoEdit.Margin = new Padding(3, 2, 3, 2);
            valorDoBoletoEdit.Name = "valorDoBoletoEdit";
            valorDoBoletoEdit.Properties.AllowMouseWheel = false;
            valorDoBoletoEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            valorDoBoletoEdit.Properties.Appearance.Options.UseFont = true;
            valorDoBoletoEdit.Properties.Appearance.Options.UseTextOptions = true;
            valorDoBoletoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            valorDoBoletoEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            valorDoBoletoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            valorDoBoletoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            valorDoBoletoEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            valorDoBoletoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            valorDoBoletoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            valorDoBoletoEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            valorDoBoletoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            valorDoBoletoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            valorDoBoletoEdit.Properties.AutoHeight = false;
            valorDoBoletoEdit.Properties.DisplayFormat.FormatString = "n2";
            valorDoBoletoEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            valorDoBoletoEdit.Properties.EditFormat.FormatString = "n2";
            valorDoBoletoEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            valorDoBoletoEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            valorDoBoletoEdit.Properties.MaskSettings.Set("mask", "n2");
            valorDoBoletoEdit.Size = new Size(104, 17);
            valorDoBoletoEdit.TabIndex = 49;
            // 
            // identificadorFgtsStatic
            // 
            identificadorFgtsStatic.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            identificadorFgtsStatic.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            identificadorFgtsStatic.ForeColor = Color.FromArgb(40, 40, 40);
            identificadorFgtsStatic.LinkedTo = identificadorFgtsEdit;
            identificadorFgtsStatic.Location = new Point(642, 88);
            identificadorFgtsStatic.Name = "identificadorFgtsStatic";
            identificadorFgtsStatic.Size = new Size(137, 17);
            identificadorFgtsStatic.TabIndex = 61;
            identificadorFgtsStatic.Text = "Identificador do Fgts";
            identificadorFgtsStatic.Visible = false;
            // 
            // codigoDaReceitaStatic
            // 
            codigoDaReceitaStatic.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            codigoDaReceitaStatic.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            codigoDaReceitaStatic.ForeColor = Color.FromArgb(40, 40, 40);
            codigoDaReceitaStatic.LinkedTo = codigoDaReceitaEdit;
            codigoDaReceitaStatic.Location = new Point(642, 69);
            codigoDaReceitaStatic.Name = "codigoDaReceitaStatic";
            codigoDaReceitaStatic.Size = new Size(137, 17);
            codigoDaReceitaStatic.TabIndex = 53;
            codigoDaReceitaStatic.Text = "Codigo da Receita";
            codigoDaReceitaStatic.Visible = false;
            // 
            // valorBoletoLabel
            // 
            valorBoletoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            valorBoletoLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            valorBoletoLabel.ForeColor = Color.FromArgb(40, 40, 40);
            valorBoletoLabel.LinkedTo = valorDoBoletoEdit;
            valorBoletoLabel.Location = new Point(642, 50);
            valorBoletoLabel.Name = "valorBoletoLabel";
            valorBoletoLabel.Size = new Size(137, 17);
            valorBoletoLabel.TabIndex = 48;
            valorBoletoLabel.Text = "Valor do Pagamento";
            // 
            // dataPagamentoLavel
            // 
            dataPagamentoLavel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dataPagamentoLavel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            dataPagamentoLavel.ForeColor = Color.FromArgb(40, 40, 40);
            dataPagamentoLavel.LinkedTo = null;
            dataPagamentoLavel.Location = new Point(642, 28);
            dataPagamentoLavel.Name = "dataPagamentoLavel";
            dataPagamentoLavel.Size = new Size(127, 34);
            dataPagamentoLavel.TabIndex = 43;
            dataPagamentoLavel.Text = "Data de Pagamento";
            // 
            // dataDoPagamentoEdit
            // 
            dataDoPagamentoEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dataDoPagamentoEdit.DataSourceInformation = null;
            dataDoPagamentoEdit.EditValue = null;
            dataDoPagamentoEdit.Location = new Point(779, 29);
            dataDoPagamentoEdit.Margin = new Padding(3, 2, 3, 2);
            dataDoPagamentoEdit.Name = "dataDoPagamentoEdit";
            dataDoPagamentoEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataDoPagamentoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            dataDoPagamentoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataDoPagamentoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Near;
            dataDoPagamentoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataDoPagamentoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Near;
            dataDoPagamentoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataDoPagamentoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Near;
            dataDoPagamentoEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoPagamentoEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataDoPagamentoEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            dataDoPagamentoEdit.Properties.MaskSettings.Set("allowBlankInput", true);
            dataDoPagamentoEdit.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            dataDoPagamentoEdit.Properties.MaskSettings.Set("showPlaceholders", false);
            dataDoPagamentoEdit.Size = new Size(104, 20);
            dataDoPagamentoEdit.TabIndex = 44;
            // 
            // formaDePagamentoBancoStatic
            // 
            formaDePagamentoBancoStatic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            formaDePagamentoBancoStatic.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            formaDePagamentoBancoStatic.LinkedTo = formaDePagamentoBancoCombo;
            formaDePagamentoBancoStatic.Location = new Point(485, 161);
            formaDePagamentoBancoStatic.Name = "formaDePagamentoBancoStatic";
            formaDePagamentoBancoStatic.Size = new Size(175, 19);
            formaDePagamentoBancoStatic.TabIndex = 70;
            formaDePagamentoBancoStatic.Text = "Forma de Pagamento no Banco";
            formaDePagamentoBancoStatic.Visible = false;
            // 
            // vencimentoStatic
            // 
            vencimentoStatic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            vencimentoStatic.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            vencimentoStatic.LinkedTo = null;
            vencimentoStatic.Location = new Point(642, 10);
            vencimentoStatic.Name = "vencimentoStatic";
            vencimentoStatic.Size = new Size(128, 37);
            vencimentoStatic.TabIndex = 41;
            vencimentoStatic.Text = "Data de Vencimento";
            // 
            // boletoConcessionariaOption
            // 
            boletoConcessionariaOption.AutoSize = true;
            boletoConcessionariaOption.DataSourceInformation = null;
            boletoConcessionariaOption.Location = new Point(126, 185);
            boletoConcessionariaOption.Margin = new Padding(3, 2, 3, 2);
            boletoConcessionariaOption.Name = "boletoConcessionariaOption";
            boletoConcessionariaOption.Size = new Size(86, 17);
            boletoConcessionariaOption.TabIndex = 68;
            boletoConcessionariaOption.TabStop = true;
            boletoConcessionariaOption.Text = "Arrecadação";
            boletoConcessionariaOption.UseVisualStyleBackColor = true;
            // 
            // boletoBancarioOption
            // 
            boletoBancarioOption.AutoSize = true;
            boletoBancarioOption.DataSourceInformation = null;
            boletoBancarioOption.Location = new Point(7, 185);
            boletoBancarioOption.Margin = new Padding(3, 2, 3, 2);
            boletoBancarioOption.Name = "boletoBancarioOption";
            boletoBancarioOption.Size = new Size(99, 17);
            boletoBancarioOption.TabIndex = 67;
            boletoBancarioOption.TabStop = true;
            boletoBancarioOption.Text = "Boleto Bancário";
            boletoBancarioOption.UseVisualStyleBackColor = true;
            // 
            // obervacoesLabel
            // 
            obervacoesLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            obervacoesLabel.ForeColor = Color.FromArgb(40, 40, 40);
            obervacoesLabel.LinkedTo = oberservacoesEdit;
            obervacoesLabel.Location = new Point(9, 131);
            obervacoesLabel.Name = "obervacoesLabel";
            obervacoesLabel.Size = new Size(116, 49);
            obervacoesLabel.TabIndex = 55;
            obervacoesLabel.Text = "Observações";
            // 
            // bancoEdit
            // 
            bancoEdit.DataSourceInformation = null;
            bancoEdit.Location = new Point(125, 46);
            bancoEdit.Margin = new Padding(3, 2, 3, 2);
            bancoEdit.Name = "bancoEdit";
            bancoEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            bancoEdit.Properties.Appearance.Options.UseFont = true;
            bancoEdit.Properties.Appearance.Options.UseTextOptions = true;
            bancoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            bancoEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            bancoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            bancoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            bancoEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            bancoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            bancoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            bancoEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            bancoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            bancoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            bancoEdit.Properties.AutoHeight = false;
            bancoEdit.Properties.DisplayFormat.FormatString = "n0";
            bancoEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            bancoEdit.Size = new Size(58, 17);
            bancoEdit.TabIndex = 46;
            // 
            // nomeDoBancoEdit
            // 
            nomeDoBancoEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nomeDoBancoEdit.DataSourceInformation = null;
            nomeDoBancoEdit.Location = new Point(195, 46);
            nomeDoBancoEdit.Margin = new Padding(3, 2, 3, 2);
            nomeDoBancoEdit.Name = "nomeDoBancoEdit";
            nomeDoBancoEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            nomeDoBancoEdit.Properties.Appearance.Options.UseFont = true;
            nomeDoBancoEdit.Properties.Appearance.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            nomeDoBancoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            nomeDoBancoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            nomeDoBancoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            nomeDoBancoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            nomeDoBancoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            nomeDoBancoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            nomeDoBancoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AutoHeight = false;
            nomeDoBancoEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            nomeDoBancoEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            nomeDoBancoEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            nomeDoBancoEdit.Size = new Size(441, 17);
            nomeDoBancoEdit.TabIndex = 47;
            // 
            // bancoLabel
            // 
            bancoLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            bancoLabel.ForeColor = Color.FromArgb(40, 40, 40);
            bancoLabel.LinkedTo = bancoEdit;
            bancoLabel.Location = new Point(10, 46);
            bancoLabel.Name = "bancoLabel";
            bancoLabel.Size = new Size(115, 17);
            bancoLabel.TabIndex = 45;
            bancoLabel.Text = "Banco";
            // 
            // linhaDigitavalEdit
            // 
            linhaDigitavalEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            linhaDigitavalEdit.DataSourceInformation = null;
            linhaDigitavalEdit.Location = new Point(125, 8);
            linhaDigitavalEdit.Margin = new Padding(3, 2, 3, 2);
            linhaDigitavalEdit.Name = "linhaDigitavalEdit";
            linhaDigitavalEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            linhaDigitavalEdit.Properties.Appearance.Options.UseFont = true;
            linhaDigitavalEdit.Properties.Appearance.Options.UseTextOptions = true;
            linhaDigitavalEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            linhaDigitavalEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            linhaDigitavalEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            linhaDigitavalEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            linhaDigitavalEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            linhaDigitavalEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            linhaDigitavalEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            linhaDigitavalEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            linhaDigitavalEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            linhaDigitavalEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            linhaDigitavalEdit.Properties.AutoHeight = false;
            linhaDigitavalEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            linhaDigitavalEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            linhaDigitavalEdit.Size = new Size(511, 17);
            linhaDigitavalEdit.TabIndex = 37;
            // 
            // linhaDigitavelLabel
            // 
            linhaDigitavelLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            linhaDigitavelLabel.ForeColor = Color.FromArgb(40, 40, 40);
            linhaDigitavelLabel.LinkedTo = linhaDigitavalEdit;
            linhaDigitavelLabel.Location = new Point(10, 8);
            linhaDigitavelLabel.Name = "linhaDigitavelLabel";
            linhaDigitavelLabel.Size = new Size(115, 17);
            linhaDigitavelLabel.TabIndex = 35;
            linhaDigitavelLabel.Text = "Linha Digitável";
            // 
            // codigoDeBarrasEdit
            // 
            codigoDeBarrasEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            codigoDeBarrasEdit.DataSourceInformation = null;
            codigoDeBarrasEdit.EditValue = "";
            codigoDeBarrasEdit.Location = new Point(125, 26);
            codigoDeBarrasEdit.Margin = new Padding(3, 2, 3, 2);
            codigoDeBarrasEdit.Name = "codigoDeBarrasEdit";
            codigoDeBarrasEdit.Properties.Appearance.Font = new Font("Tahoma", 7.25F, FontStyle.Regular, GraphicsUnit.Point);
            codigoDeBarrasEdit.Properties.Appearance.Options.UseFont = true;
            codigoDeBarrasEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoDeBarrasEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            codigoDeBarrasEdit.Properties.AppearanceDisabled.BackColor = Color.FromArgb(217, 229, 242);
            codigoDeBarrasEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoDeBarrasEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoDeBarrasEdit.Properties.AppearanceFocused.BackColor = Color.FromArgb(255, 243, 156);
            codigoDeBarrasEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoDeBarrasEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoDeBarrasEdit.Properties.AppearanceReadOnly.BackColor = Color.FromArgb(217, 229, 242);
            codigoDeBarrasEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoDeBarrasEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoDeBarrasEdit.Properties.AutoHeight = false;
            codigoDeBarrasEdit.Properties.DisplayFormat.FormatString = "00000'.'00000'.'00000'.'000000'.'00000'.'000000'.'0'.'0000000000000";
            codigoDeBarrasEdit.Properties.DisplayFormat.FormatType = FormatType.Custom;
            codigoDeBarrasEdit.Properties.EditFormat.FormatString = "00000'.'00000'.'00000'.'000000'.'00000'.'000000'.'0'.'0000000000000";
            codigoDeBarrasEdit.Properties.EditFormat.FormatType = FormatType.Custom;
            codigoDeBarrasEdit.Size = new Size(511, 17);
            codigoDeBarrasEdit.TabIndex = 40;
            // 
            // codigoDeBarrasLabel
            // 
            codigoDeBarrasLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            codigoDeBarrasLabel.ForeColor = Color.FromArgb(40, 40, 40);
            codigoDeBarrasLabel.LinkedTo = codigoDeBarrasEdit;
            codigoDeBarrasLabel.Location = new Point(9, 26);
            codigoDeBarrasLabel.Name = "codigoDeBarrasLabel";
            codigoDeBarrasLabel.Size = new Size(116, 17);
            codigoDeBarrasLabel.TabIndex = 38;
            codigoDeBarrasLabel.Text = "Código de Barras";
            // 
            // cancelarPrevisaoButton
            // 
            cancelarPrevisaoButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelarPrevisaoButton.Location = new Point(623, 236);
            cancelarPrevisaoButton.Name = "cancelarPrevisaoButton";
            cancelarPrevisaoButton.Size = new Size(127, 23);
            cancelarPrevisaoButton.TabIndex = 72;
            cancelarPrevisaoButton.Text = "Cancelar Previsão";
            cancelarPrevisaoButton.Click += cancelarPrevisaoButton_Click;
            // 
            // salvarPrevisaoButton
            // 
            salvarPrevisaoButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            salvarPrevisaoButton.Location = new Point(756, 236);
            salvarPrevisaoButton.Name = "salvarPrevisaoButton";
            salvarPrevisaoButton.Size = new Size(127, 23);
            salvarPrevisaoButton.TabIndex = 73;
            salvarPrevisaoButton.Text = "Salvar Previsão";
            salvarPrevisaoButton.Click += salvarPrevisaoButton_Click;
            // 
            // DadosBoletoForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(895, 271);
            Controls.Add(cancelarPrevisaoButton);
            Controls.Add(salvarPrevisaoButton);
            Controls.Add(vencimentoEdit);
            Controls.Add(lbBeneficiario);
            Controls.Add(itemDeFormulariotxt);
            Controls.Add(cbBeneficiario);
            Controls.Add(staticText1);
            Controls.Add(ItemFormularioCombo);
            Controls.Add(codigoDoContratoEdit);
            Controls.Add(nomeDoContratoEdit);
            Controls.Add(ckbBarras);
            Controls.Add(chkNaoValidarCredito);
            Controls.Add(chkPermitirPagaBoletoMultaJuros);
            Controls.Add(ckbDescontoPorInstrucao);
            Controls.Add(ckbLinha);
            Controls.Add(formaDePagamentoBancoCombo);
            Controls.Add(segmentoBoletoCombo);
            Controls.Add(contratoStatic);
            Controls.Add(identificadorFgtsEdit);
            Controls.Add(codigoDaReceitaEdit);
            Controls.Add(valorDoBoletoEdit);
            Controls.Add(identificadorFgtsStatic);
            Controls.Add(codigoDaReceitaStatic);
            Controls.Add(valorBoletoLabel);
            Controls.Add(dataPagamentoLavel);
            Controls.Add(dataDoPagamentoEdit);
            Controls.Add(formaDePagamentoBancoStatic);
            Controls.Add(vencimentoStatic);
            Controls.Add(boletoConcessionariaOption);
            Controls.Add(boletoBancarioOption);
            Controls.Add(oberservacoesEdit);
            Controls.Add(obervacoesLabel);
            Controls.Add(bancoEdit);
            Controls.Add(nomeDoBancoEdit);
            Controls.Add(bancoLabel);
            Controls.Add(linhaDigitavalEdit);
            Controls.Add(linhaDigitavelLabel);
            Controls.Add(codigoDeBarrasEdit);
            Controls.Add(codigoDeBarrasLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            IconOptions.ShowIcon = false;
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            Name = "DadosBoletoForm";
            Text = "Dados Boleto";
            ((ISupportInitialize)vencimentoEdit.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)vencimentoEdit.Properties).EndInit();
            ((ISupportInitialize)cbBeneficiario.Properties).EndInit();
            ((ISupportInitialize)ItemFormularioCombo.Properties).EndInit();
            ((ISupportInitialize)oberservacoesEdit.Properties).EndInit();
            ((ISupportInitialize)codigoDoContratoEdit.Properties).EndInit();
            ((ISupportInitialize)nomeDoContratoEdit.Properties).EndInit();
            ((ISupportInitialize)formaDePagamentoBancoCombo.Properties).EndInit();
            ((ISupportInitialize)segmentoBoletoCombo.Properties).EndInit();
            ((ISupportInitialize)identificadorFgtsEdit.Properties).EndInit();
            ((ISupportInitialize)codigoDaReceitaEdit.Properties).EndInit();
            ((ISupportInitialize)valorDoBoletoEdit.Properties).EndInit();
            ((ISupportInitialize)dataDoPagamentoEdit.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dataDoPagamentoEdit.Properties).EndInit();
            ((ISupportInitialize)bancoEdit.Properties).EndInit();
            ((ISupportInitialize)nomeDoBancoEdit.Properties).EndInit();
            ((ISupportInitialize)linhaDigitavalEdit.Properties).EndInit();
            ((ISupportInitialize)codigoDeBarrasEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
