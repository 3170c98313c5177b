namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        //
        // Métodos
        //
        private void InitializeComponent()
        {
            cancelarPrevisaoButton = new Nampula.UI.Button(); // 1
            salvarPrevisaoButton = new Nampula.UI.Button(); // 2
            identificadorTransacaoEditStatic = new Nampula.UI.StaticText(); // 3
            identificadorTransacaoEdit = new Nampula.UI.EditText(); // 4
            identificacaoJudicialEdit = new Nampula.UI.EditText(); // 5
            chkPermitirRiscoSacado = new Nampula.UI.CheckBox(); // 6
            chkNaoValidarCredito = new Nampula.UI.CheckBox(); // 7
            observacoesEdit = new Nampula.UI.EditMemo(); // 8
            lbObservacao = new Nampula.UI.StaticText(); // 9
            lbBeneficiario = new Nampula.UI.StaticText(); // 10
            cbBeneficiario = new Nampula.UI.ComboBoxSimple(); // 11
            itemDeFormularioCombo = new Nampula.UI.ComboBox(); // 12
            itemDeFormulariotxt = new Nampula.UI.StaticText(); // 13
            codigoDoContratoEdit = new Nampula.UI.EditTextButton(); // 14
            nomeDoContratoEdit = new Nampula.UI.EditTextButton(); // 15
            formaDePagamentoBancoCombo = new Nampula.UI.ComboBoxSimple(); // 16
            formaDePagamentoBancoStatic = new Nampula.UI.StaticText(); // 17
            novaContaBancariaDoPaceiroButton = new Nampula.UI.Button(); // 18
            finalidadeCombo = new Nampula.UI.ComboBoxSimple(); // 19
            contaBancariaDoFornecedorCombo = new Nampula.UI.ComboBoxSimple(); // 20
            creditoEmContaOption = new Nampula.UI.OptionBtn(); // 21
            pixOutroBancoOption = new Nampula.UI.OptionBtn(); // 22
            pixProprioBancoOption = new Nampula.UI.OptionBtn(); // 23
            tedCipOption = new Nampula.UI.OptionBtn(); // 24
            docOption = new Nampula.UI.OptionBtn(); // 25
            dadosDaTransferenciaStatic = new Nampula.UI.StaticText(); // 26
            dadosDoFornecedorStatic = new Nampula.UI.StaticText(); // 27
            finalidadeStatic = new Nampula.UI.StaticText(); // 28
            contratoStatic = new Nampula.UI.StaticText(); // 29
            contaBancariaDoFornecedorStatic = new Nampula.UI.StaticText(); // 30
            valorDescontoEdit = new Nampula.UI.EditText(); // 31
            descontoTransferenciaStatic = new Nampula.UI.StaticText(); // 32
            valorTransferenciaEdit = new Nampula.UI.EditText(); // 33
            valorTransferenciaStatic = new Nampula.UI.StaticText(); // 34
            dataTransferenciaStatic = new Nampula.UI.StaticText(); // 35
            dataTransferenciaEdit = new Nampula.UI.EditDateTime(); // 36
            codigoDoBancoEdit = new Nampula.UI.EditText(); // 37
            identificacaoJudicialEditStatic = new Nampula.UI.StaticText(); // 38
            nomeDoBancoEdit = new Nampula.UI.EditTextButton(); // 39
            bancoStatic = new Nampula.UI.StaticText(); // 40
            naoHaContaCadastradaStatic = new System.Windows.Forms.Label(); // 41
            taxaAntecipacaoEdit = new Nampula.UI.EditText(); // 42
            txtTaxaAntecipacao = new Nampula.UI.StaticText(); // 43
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)identificadorTransacaoEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)identificacaoJudicialEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.MemoEdit)observacoesEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)cbBeneficiario).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)itemDeFormularioCombo).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ButtonEdit)codigoDoContratoEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ButtonEdit)nomeDoContratoEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)formaDePagamentoBancoCombo).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)finalidadeCombo).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)contaBancariaDoFornecedorCombo).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)valorDescontoEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)valorTransferenciaEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.DateEdit)dataTransferenciaEdit).Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.DateEdit)dataTransferenciaEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)codigoDoBancoEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ButtonEdit)nomeDoBancoEdit).Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)taxaAntecipacaoEdit).Properties).BeginInit();
            base.SuspendLayout();
            // 
            // cancelarPrevisaoButton
            // 
            cancelarPrevisaoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cancelarPrevisaoButton.Location = new System.Drawing.Point(660, 370);
            cancelarPrevisaoButton.Name = "cancelarPrevisaoButton";
            cancelarPrevisaoButton.Size = new System.Drawing.Size(127, 23);
            cancelarPrevisaoButton.TabIndex = 206;
            cancelarPrevisaoButton.Text = "Cancelar Previsão";
            cancelarPrevisaoButton.Click += new System.EventHandler(cancelarPrevisaoButton_Click);
            // 
            // salvarPrevisaoButton
            // 
            salvarPrevisaoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            salvarPrevisaoButton.Location = new System.Drawing.Point(793, 370);
            salvarPrevisaoButton.Name = "salvarPrevisaoButton";
            salvarPrevisaoButton.Size = new System.Drawing.Size(127, 23);
            salvarPrevisaoButton.TabIndex = 207;
            salvarPrevisaoButton.Text = "Salvar Previsão";
            salvarPrevisaoButton.Click += new System.EventHandler(salvarPrevisaoButton_Click);
            // 
            // identificadorTransacaoEditStatic
            // 
            identificadorTransacaoEditStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            identificadorTransacaoEditStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            identificadorTransacaoEditStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            identificadorTransacaoEditStatic.LinkedTo = identificadorTransacaoEdit;
            identificadorTransacaoEditStatic.Location = new System.Drawing.Point(459, 223);
            identificadorTransacaoEditStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            identificadorTransacaoEditStatic.Name = "identificadorTransacaoEditStatic";
            identificadorTransacaoEditStatic.Size = new System.Drawing.Size(193, 17);
            identificadorTransacaoEditStatic.TabIndex = 247;
            identificadorTransacaoEditStatic.Text = "Identificação Ted Judicial";
            // 
            // identificadorTransacaoEdit
            // 
            identificadorTransacaoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            identificadorTransacaoEdit.DataSourceInformation = null;
            identificadorTransacaoEdit.Location = new System.Drawing.Point(652, 223);
            identificadorTransacaoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            identificadorTransacaoEdit.Name = "identificadorTransacaoEdit";
            identificadorTransacaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            identificadorTransacaoEdit.Properties.Appearance.Options.UseFont = true;
            identificadorTransacaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            identificadorTransacaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            identificadorTransacaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            identificadorTransacaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            identificadorTransacaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            identificadorTransacaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            identificadorTransacaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            identificadorTransacaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            identificadorTransacaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            identificadorTransacaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            identificadorTransacaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            identificadorTransacaoEdit.Properties.AutoHeight = false;
            identificadorTransacaoEdit.Properties.DisplayFormat.FormatString = "n0";
            identificadorTransacaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            identificadorTransacaoEdit.Size = new System.Drawing.Size(271, 17);
            identificadorTransacaoEdit.TabIndex = 245;
            // 
            // identificacaoJudicialEdit
            // 
            identificacaoJudicialEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            identificacaoJudicialEdit.DataSourceInformation = null;
            identificacaoJudicialEdit.Location = new System.Drawing.Point(653, 246);
            identificacaoJudicialEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            identificacaoJudicialEdit.Name = "identificacaoJudicialEdit";
            identificacaoJudicialEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            identificacaoJudicialEdit.Properties.Appearance.Options.UseFont = true;
            identificacaoJudicialEdit.Properties.Appearance.Options.UseTextOptions = true;
            identificacaoJudicialEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            identificacaoJudicialEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            identificacaoJudicialEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            identificacaoJudicialEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            identificacaoJudicialEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            identificacaoJudicialEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            identificacaoJudicialEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            identificacaoJudicialEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            identificacaoJudicialEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            identificacaoJudicialEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            identificacaoJudicialEdit.Properties.AutoHeight = false;
            identificacaoJudicialEdit.Properties.DisplayFormat.FormatString = "n0";
            identificacaoJudicialEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            identificacaoJudicialEdit.Size = new System.Drawing.Size(271, 17);
            identificacaoJudicialEdit.TabIndex = 215;
            // 
            // chkPermitirRiscoSacado
            // 
            chkPermitirRiscoSacado.AutoSize = true;
            chkPermitirRiscoSacado.DataSourceInformation = null;
            chkPermitirRiscoSacado.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            chkPermitirRiscoSacado.Location = new System.Drawing.Point(6, 180);
            chkPermitirRiscoSacado.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkPermitirRiscoSacado.Name = "chkPermitirRiscoSacado";
            chkPermitirRiscoSacado.Size = new System.Drawing.Size(123, 17);
            chkPermitirRiscoSacado.TabIndex = 244;
            chkPermitirRiscoSacado.Text = "Permitir risco sacado";
            chkPermitirRiscoSacado.UseVisualStyleBackColor = true;
            // 
            // chkNaoValidarCredito
            // 
            chkNaoValidarCredito.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            chkNaoValidarCredito.AutoSize = true;
            chkNaoValidarCredito.DataSourceInformation = null;
            chkNaoValidarCredito.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            chkNaoValidarCredito.Location = new System.Drawing.Point(520, 131);
            chkNaoValidarCredito.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkNaoValidarCredito.Name = "chkNaoValidarCredito";
            chkNaoValidarCredito.Size = new System.Drawing.Size(115, 17);
            chkNaoValidarCredito.TabIndex = 243;
            chkNaoValidarCredito.Text = "Não validar crédito";
            chkNaoValidarCredito.UseVisualStyleBackColor = true;
            // 
            // observacoesEdit
            // 
            observacoesEdit.DataSourceInformation = null;
            observacoesEdit.Location = new System.Drawing.Point(102, 269);
            observacoesEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            observacoesEdit.Name = "observacoesEdit";
            observacoesEdit.Size = new System.Drawing.Size(826, 84);
            observacoesEdit.TabIndex = 242;
            // 
            // lbObservacao
            // 
            lbObservacao.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            lbObservacao.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbObservacao.LinkedTo = observacoesEdit;
            lbObservacao.Location = new System.Drawing.Point(6, 269);
            lbObservacao.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbObservacao.Name = "lbObservacao";
            lbObservacao.Size = new System.Drawing.Size(96, 84);
            lbObservacao.TabIndex = 241;
            lbObservacao.Text = "Observações";
            lbObservacao.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbBeneficiario
            // 
            lbBeneficiario.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            lbBeneficiario.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbBeneficiario.LinkedTo = cbBeneficiario;
            lbBeneficiario.Location = new System.Drawing.Point(2, 155);
            lbBeneficiario.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbBeneficiario.Name = "lbBeneficiario";
            lbBeneficiario.Size = new System.Drawing.Size(135, 18);
            lbBeneficiario.TabIndex = 230;
            lbBeneficiario.Text = "Beneficiário";
            // 
            // cbBeneficiario
            // 
            cbBeneficiario.DataSourceInformation = null;
            cbBeneficiario.Location = new System.Drawing.Point(137, 155);
            cbBeneficiario.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbBeneficiario.Name = "cbBeneficiario";
            cbBeneficiario.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            cbBeneficiario.Properties.Appearance.Options.UseFont = true;
            cbBeneficiario.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            cbBeneficiario.Properties.AppearanceDisabled.Options.UseBackColor = true;
            cbBeneficiario.Properties.AppearanceDisabled.Options.UseForeColor = true;
            cbBeneficiario.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            cbBeneficiario.Properties.AppearanceFocused.Options.UseBackColor = true;
            cbBeneficiario.Properties.AppearanceFocused.Options.UseForeColor = true;
            cbBeneficiario.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            cbBeneficiario.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            cbBeneficiario.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            cbBeneficiario.Properties.AutoHeight = false;
            cbBeneficiario.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbBeneficiario.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cbBeneficiario.Size = new System.Drawing.Size(507, 18);
            cbBeneficiario.TabIndex = 231;
            // 
            // itemDeFormularioCombo
            // 
            itemDeFormularioCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            itemDeFormularioCombo.DataSourceInformation = null;
            itemDeFormularioCombo.Location = new System.Drawing.Point(652, 201);
            itemDeFormularioCombo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            itemDeFormularioCombo.Name = "itemDeFormularioCombo";
            itemDeFormularioCombo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            itemDeFormularioCombo.Properties.Appearance.Options.UseFont = true;
            itemDeFormularioCombo.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            itemDeFormularioCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            itemDeFormularioCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            itemDeFormularioCombo.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            itemDeFormularioCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            itemDeFormularioCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            itemDeFormularioCombo.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            itemDeFormularioCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            itemDeFormularioCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            itemDeFormularioCombo.Properties.AutoHeight = false;
            itemDeFormularioCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            itemDeFormularioCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            itemDeFormularioCombo.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowDescription;
            itemDeFormularioCombo.Size = new System.Drawing.Size(271, 18);
            itemDeFormularioCombo.TabIndex = 240;
            itemDeFormularioCombo.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // itemDeFormulariotxt
            // 
            itemDeFormulariotxt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            itemDeFormulariotxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            itemDeFormulariotxt.LinkedTo = itemDeFormularioCombo;
            itemDeFormulariotxt.Location = new System.Drawing.Point(459, 201);
            itemDeFormulariotxt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            itemDeFormulariotxt.Name = "itemDeFormulariotxt";
            itemDeFormulariotxt.Size = new System.Drawing.Size(193, 18);
            itemDeFormulariotxt.TabIndex = 239;
            itemDeFormulariotxt.Text = "Item de Formulário";
            // 
            // codigoDoContratoEdit
            // 
            codigoDoContratoEdit.DataSourceInformation = null;
            codigoDoContratoEdit.EditValue = "";
            codigoDoContratoEdit.Location = new System.Drawing.Point(137, 109);
            codigoDoContratoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            codigoDoContratoEdit.Name = "codigoDoContratoEdit";
            codigoDoContratoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            codigoDoContratoEdit.Properties.Appearance.Options.UseFont = true;
            codigoDoContratoEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoDoContratoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoDoContratoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoDoContratoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            codigoDoContratoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoDoContratoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoDoContratoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoDoContratoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            codigoDoContratoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoDoContratoEdit.Properties.AutoHeight = false;
            codigoDoContratoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoDoContratoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoDoContratoEdit.Properties.ValidateOnEnterKey = true;
            codigoDoContratoEdit.Size = new System.Drawing.Size(112, 17);
            codigoDoContratoEdit.TabIndex = 220;
            // 
            // nomeDoContratoEdit
            // 
            nomeDoContratoEdit.DataSourceInformation = null;
            nomeDoContratoEdit.EditValue = "";
            nomeDoContratoEdit.Location = new System.Drawing.Point(251, 109);
            nomeDoContratoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nomeDoContratoEdit.Name = "nomeDoContratoEdit";
            nomeDoContratoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            nomeDoContratoEdit.Properties.Appearance.Options.UseFont = true;
            nomeDoContratoEdit.Properties.Appearance.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AutoHeight = false;
            nomeDoContratoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            nomeDoContratoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            nomeDoContratoEdit.Size = new System.Drawing.Size(393, 17);
            nomeDoContratoEdit.TabIndex = 221;
            // 
            // formaDePagamentoBancoCombo
            // 
            formaDePagamentoBancoCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            formaDePagamentoBancoCombo.DataSourceInformation = null;
            formaDePagamentoBancoCombo.Location = new System.Drawing.Point(652, 178);
            formaDePagamentoBancoCombo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            formaDePagamentoBancoCombo.Name = "formaDePagamentoBancoCombo";
            formaDePagamentoBancoCombo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            formaDePagamentoBancoCombo.Properties.Appearance.Options.UseFont = true;
            formaDePagamentoBancoCombo.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            formaDePagamentoBancoCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            formaDePagamentoBancoCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            formaDePagamentoBancoCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            formaDePagamentoBancoCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            formaDePagamentoBancoCombo.Properties.AutoHeight = false;
            formaDePagamentoBancoCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            formaDePagamentoBancoCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            formaDePagamentoBancoCombo.Size = new System.Drawing.Size(271, 18);
            formaDePagamentoBancoCombo.TabIndex = 233;
            // 
            // formaDePagamentoBancoStatic
            // 
            formaDePagamentoBancoStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            formaDePagamentoBancoStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            formaDePagamentoBancoStatic.LinkedTo = formaDePagamentoBancoCombo;
            formaDePagamentoBancoStatic.Location = new System.Drawing.Point(459, 178);
            formaDePagamentoBancoStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            formaDePagamentoBancoStatic.Name = "formaDePagamentoBancoStatic";
            formaDePagamentoBancoStatic.Size = new System.Drawing.Size(193, 18);
            formaDePagamentoBancoStatic.TabIndex = 232;
            formaDePagamentoBancoStatic.Text = "Forma de Pagamento no Banco";
            // 
            // novaContaBancariaDoPaceiroButton
            // 
            novaContaBancariaDoPaceiroButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            novaContaBancariaDoPaceiroButton.Location = new System.Drawing.Point(816, 22);
            novaContaBancariaDoPaceiroButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            novaContaBancariaDoPaceiroButton.Name = "novaContaBancariaDoPaceiroButton";
            novaContaBancariaDoPaceiroButton.Size = new System.Drawing.Size(107, 29);
            novaContaBancariaDoPaceiroButton.TabIndex = 211;
            novaContaBancariaDoPaceiroButton.Text = "Nova Conta";
            novaContaBancariaDoPaceiroButton.Click += new System.EventHandler(novaContaBancariaDoPaceiroButton_Click);
            // 
            // finalidadeCombo
            // 
            finalidadeCombo.DataSourceInformation = null;
            finalidadeCombo.Location = new System.Drawing.Point(137, 130);
            finalidadeCombo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            finalidadeCombo.Name = "finalidadeCombo";
            finalidadeCombo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            finalidadeCombo.Properties.Appearance.Options.UseFont = true;
            finalidadeCombo.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            finalidadeCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            finalidadeCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            finalidadeCombo.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            finalidadeCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            finalidadeCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            finalidadeCombo.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            finalidadeCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            finalidadeCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            finalidadeCombo.Properties.AutoHeight = false;
            finalidadeCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            finalidadeCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            finalidadeCombo.Size = new System.Drawing.Size(375, 18);
            finalidadeCombo.TabIndex = 225;
            finalidadeCombo.Visible = false;
            // 
            // contaBancariaDoFornecedorCombo
            // 
            contaBancariaDoFornecedorCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            contaBancariaDoFornecedorCombo.DataSourceInformation = null;
            contaBancariaDoFornecedorCombo.Location = new System.Drawing.Point(137, 28);
            contaBancariaDoFornecedorCombo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            contaBancariaDoFornecedorCombo.Name = "contaBancariaDoFornecedorCombo";
            contaBancariaDoFornecedorCombo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            contaBancariaDoFornecedorCombo.Properties.Appearance.Options.UseFont = true;
            contaBancariaDoFornecedorCombo.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            contaBancariaDoFornecedorCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            contaBancariaDoFornecedorCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            contaBancariaDoFornecedorCombo.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            contaBancariaDoFornecedorCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            contaBancariaDoFornecedorCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            contaBancariaDoFornecedorCombo.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            contaBancariaDoFornecedorCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            contaBancariaDoFornecedorCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            contaBancariaDoFornecedorCombo.Properties.AutoHeight = false;
            contaBancariaDoFornecedorCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            contaBancariaDoFornecedorCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            contaBancariaDoFornecedorCombo.Size = new System.Drawing.Size(664, 18);
            contaBancariaDoFornecedorCombo.TabIndex = 210;
            contaBancariaDoFornecedorCombo.Visible = false;
            // 
            // creditoEmContaOption
            // 
            creditoEmContaOption.AutoSize = true;
            creditoEmContaOption.DataSourceInformation = null;
            creditoEmContaOption.Location = new System.Drawing.Point(6, 204);
            creditoEmContaOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            creditoEmContaOption.Name = "creditoEmContaOption";
            creditoEmContaOption.Size = new System.Drawing.Size(109, 17);
            creditoEmContaOption.TabIndex = 234;
            creditoEmContaOption.TabStop = true;
            creditoEmContaOption.Text = "Crédito em Conta";
            creditoEmContaOption.UseVisualStyleBackColor = true;
            creditoEmContaOption.Visible = false;
            // 
            // pixOutroBancoOption
            // 
            pixOutroBancoOption.AutoSize = true;
            pixOutroBancoOption.DataSourceInformation = null;
            pixOutroBancoOption.Location = new System.Drawing.Point(312, 204);
            pixOutroBancoOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            pixOutroBancoOption.Name = "pixOutroBancoOption";
            pixOutroBancoOption.Size = new System.Drawing.Size(104, 17);
            pixOutroBancoOption.TabIndex = 236;
            pixOutroBancoOption.TabStop = true;
            pixOutroBancoOption.Text = "PIX Outro Banco";
            pixOutroBancoOption.UseVisualStyleBackColor = true;
            pixOutroBancoOption.Visible = false;
            // 
            // pixProprioBancoOption
            // 
            pixProprioBancoOption.AutoSize = true;
            pixProprioBancoOption.DataSourceInformation = null;
            pixProprioBancoOption.Location = new System.Drawing.Point(250, 204);
            pixProprioBancoOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            pixProprioBancoOption.Name = "pixProprioBancoOption";
            pixProprioBancoOption.Size = new System.Drawing.Size(41, 17);
            pixProprioBancoOption.TabIndex = 237;
            pixProprioBancoOption.TabStop = true;
            pixProprioBancoOption.Text = "PIX";
            pixProprioBancoOption.UseVisualStyleBackColor = true;
            pixProprioBancoOption.Visible = false;
            // 
            // tedCipOption
            // 
            tedCipOption.AutoSize = true;
            tedCipOption.DataSourceInformation = null;
            tedCipOption.Location = new System.Drawing.Point(192, 204);
            tedCipOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tedCipOption.Name = "tedCipOption";
            tedCipOption.Size = new System.Drawing.Size(44, 17);
            tedCipOption.TabIndex = 238;
            tedCipOption.TabStop = true;
            tedCipOption.Text = "TED";
            tedCipOption.UseVisualStyleBackColor = true;
            tedCipOption.Visible = false;
            // 
            // docOption
            // 
            docOption.AutoSize = true;
            docOption.DataSourceInformation = null;
            docOption.Location = new System.Drawing.Point(132, 204);
            docOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            docOption.Name = "docOption";
            docOption.Size = new System.Drawing.Size(47, 17);
            docOption.TabIndex = 235;
            docOption.TabStop = true;
            docOption.Text = "DOC";
            docOption.UseVisualStyleBackColor = true;
            docOption.Visible = false;
            // 
            // dadosDaTransferenciaStatic
            // 
            dadosDaTransferenciaStatic.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dadosDaTransferenciaStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            dadosDaTransferenciaStatic.LinkedTo = null;
            dadosDaTransferenciaStatic.Location = new System.Drawing.Point(1, 90);
            dadosDaTransferenciaStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            dadosDaTransferenciaStatic.Name = "dadosDaTransferenciaStatic";
            dadosDaTransferenciaStatic.Size = new System.Drawing.Size(214, 16);
            dadosDaTransferenciaStatic.TabIndex = 217;
            dadosDaTransferenciaStatic.Text = "Dados da Transferência";
            dadosDaTransferenciaStatic.Visible = false;
            // 
            // dadosDoFornecedorStatic
            // 
            dadosDoFornecedorStatic.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dadosDoFornecedorStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            dadosDoFornecedorStatic.LinkedTo = null;
            dadosDoFornecedorStatic.Location = new System.Drawing.Point(3, 7);
            dadosDoFornecedorStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            dadosDoFornecedorStatic.Name = "dadosDoFornecedorStatic";
            dadosDoFornecedorStatic.Size = new System.Drawing.Size(307, 20);
            dadosDoFornecedorStatic.TabIndex = 208;
            dadosDoFornecedorStatic.Text = "Dados do Fornecedor";
            // 
            // finalidadeStatic
            // 
            finalidadeStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            finalidadeStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            finalidadeStatic.LinkedTo = finalidadeCombo;
            finalidadeStatic.Location = new System.Drawing.Point(2, 130);
            finalidadeStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            finalidadeStatic.Name = "finalidadeStatic";
            finalidadeStatic.Size = new System.Drawing.Size(135, 18);
            finalidadeStatic.TabIndex = 224;
            finalidadeStatic.Text = "Finalidade";
            finalidadeStatic.Visible = false;
            // 
            // contratoStatic
            // 
            contratoStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            contratoStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            contratoStatic.LinkedTo = codigoDoContratoEdit;
            contratoStatic.Location = new System.Drawing.Point(2, 109);
            contratoStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            contratoStatic.Name = "contratoStatic";
            contratoStatic.Size = new System.Drawing.Size(135, 17);
            contratoStatic.TabIndex = 219;
            contratoStatic.Text = "Contrato";
            contratoStatic.Visible = false;
            // 
            // contaBancariaDoFornecedorStatic
            // 
            contaBancariaDoFornecedorStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            contaBancariaDoFornecedorStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            contaBancariaDoFornecedorStatic.LinkedTo = contaBancariaDoFornecedorCombo;
            contaBancariaDoFornecedorStatic.Location = new System.Drawing.Point(1, 28);
            contaBancariaDoFornecedorStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            contaBancariaDoFornecedorStatic.Name = "contaBancariaDoFornecedorStatic";
            contaBancariaDoFornecedorStatic.Size = new System.Drawing.Size(136, 18);
            contaBancariaDoFornecedorStatic.TabIndex = 209;
            contaBancariaDoFornecedorStatic.Text = "Conta Bancária";
            contaBancariaDoFornecedorStatic.Visible = false;
            // 
            // valorDescontoEdit
            // 
            valorDescontoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            valorDescontoEdit.DataSourceInformation = null;
            valorDescontoEdit.DataType = Nampula.UI.BoDataType.Valor;
            valorDescontoEdit.Enabled = false;
            valorDescontoEdit.Location = new System.Drawing.Point(801, 155);
            valorDescontoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            valorDescontoEdit.Name = "valorDescontoEdit";
            valorDescontoEdit.Properties.AllowMouseWheel = false;
            valorDescontoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            valorDescontoEdit.Properties.Appearance.Options.UseFont = true;
            valorDescontoEdit.Properties.Appearance.Options.UseTextOptions = true;
            valorDescontoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            valorDescontoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            valorDescontoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            valorDescontoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            valorDescontoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            valorDescontoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            valorDescontoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            valorDescontoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            valorDescontoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            valorDescontoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            valorDescontoEdit.Properties.AutoHeight = false;
            valorDescontoEdit.Properties.DisplayFormat.FormatString = "n2";
            valorDescontoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            valorDescontoEdit.Properties.EditFormat.FormatString = "n2";
            valorDescontoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            valorDescontoEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            valorDescontoEdit.Properties.MaskSettings.Set("mask", "n2");
            valorDescontoEdit.Size = new System.Drawing.Size(121, 17);
            valorDescontoEdit.TabIndex = 229;
            valorDescontoEdit.Visible = false;
            // 
            // descontoTransferenciaStatic
            // 
            descontoTransferenciaStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            descontoTransferenciaStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            descontoTransferenciaStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            descontoTransferenciaStatic.LinkedTo = valorDescontoEdit;
            descontoTransferenciaStatic.Location = new System.Drawing.Point(653, 155);
            descontoTransferenciaStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            descontoTransferenciaStatic.Name = "descontoTransferenciaStatic";
            descontoTransferenciaStatic.Size = new System.Drawing.Size(148, 17);
            descontoTransferenciaStatic.TabIndex = 227;
            descontoTransferenciaStatic.Text = "Valor do Desconto";
            descontoTransferenciaStatic.Visible = false;
            // 
            // valorTransferenciaEdit
            // 
            valorTransferenciaEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            valorTransferenciaEdit.DataSourceInformation = null;
            valorTransferenciaEdit.DataType = Nampula.UI.BoDataType.Valor;
            valorTransferenciaEdit.Enabled = false;
            valorTransferenciaEdit.Location = new System.Drawing.Point(801, 133);
            valorTransferenciaEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            valorTransferenciaEdit.Name = "valorTransferenciaEdit";
            valorTransferenciaEdit.Properties.AllowMouseWheel = false;
            valorTransferenciaEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            valorTransferenciaEdit.Properties.Appearance.Options.UseFont = true;
            valorTransferenciaEdit.Properties.Appearance.Options.UseTextOptions = true;
            valorTransferenciaEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            valorTransferenciaEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            valorTransferenciaEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            valorTransferenciaEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            valorTransferenciaEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            valorTransferenciaEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            valorTransferenciaEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            valorTransferenciaEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            valorTransferenciaEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            valorTransferenciaEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            valorTransferenciaEdit.Properties.AutoHeight = false;
            valorTransferenciaEdit.Properties.DisplayFormat.FormatString = "n2";
            valorTransferenciaEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            valorTransferenciaEdit.Properties.EditFormat.FormatString = "n2";
            valorTransferenciaEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            valorTransferenciaEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            valorTransferenciaEdit.Properties.MaskSettings.Set("mask", "n2");
            valorTransferenciaEdit.Size = new System.Drawing.Size(121, 17);
            valorTransferenciaEdit.TabIndex = 228;
            valorTransferenciaEdit.Visible = false;
            // 
            // valorTransferenciaStatic
            // 
            valorTransferenciaStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            valorTransferenciaStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            valorTransferenciaStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            valorTransferenciaStatic.LinkedTo = valorTransferenciaEdit;
            valorTransferenciaStatic.Location = new System.Drawing.Point(653, 133);
            valorTransferenciaStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            valorTransferenciaStatic.Name = "valorTransferenciaStatic";
            valorTransferenciaStatic.Size = new System.Drawing.Size(148, 17);
            valorTransferenciaStatic.TabIndex = 226;
            valorTransferenciaStatic.Text = "Valor da Transferência";
            valorTransferenciaStatic.Visible = false;
            // 
            // dataTransferenciaStatic
            // 
            dataTransferenciaStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            dataTransferenciaStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataTransferenciaStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            dataTransferenciaStatic.LinkedTo = dataTransferenciaEdit;
            dataTransferenciaStatic.Location = new System.Drawing.Point(653, 106);
            dataTransferenciaStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            dataTransferenciaStatic.Name = "dataTransferenciaStatic";
            dataTransferenciaStatic.Size = new System.Drawing.Size(148, 20);
            dataTransferenciaStatic.TabIndex = 222;
            dataTransferenciaStatic.Text = "Data da Transferência";
            dataTransferenciaStatic.Visible = false;
            // 
            // dataTransferenciaEdit
            // 
            dataTransferenciaEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            dataTransferenciaEdit.DataSourceInformation = null;
            dataTransferenciaEdit.EditValue = null;
            dataTransferenciaEdit.Location = new System.Drawing.Point(801, 106);
            dataTransferenciaEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            dataTransferenciaEdit.Name = "dataTransferenciaEdit";
            dataTransferenciaEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataTransferenciaEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataTransferenciaEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataTransferenciaEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataTransferenciaEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataTransferenciaEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataTransferenciaEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataTransferenciaEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataTransferenciaEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataTransferenciaEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataTransferenciaEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            dataTransferenciaEdit.Properties.MaskSettings.Set("allowBlankInput", true);
            dataTransferenciaEdit.Properties.MaskSettings.Set("mask", @"([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            dataTransferenciaEdit.Properties.MaskSettings.Set("showPlaceholders", false);
            dataTransferenciaEdit.Size = new System.Drawing.Size(121, 20);
            dataTransferenciaEdit.TabIndex = 223;
            dataTransferenciaEdit.Visible = false;
            // 
            // codigoDoBancoEdit
            // 
            codigoDoBancoEdit.DataSourceInformation = null;
            codigoDoBancoEdit.Enabled = false;
            codigoDoBancoEdit.Location = new System.Drawing.Point(137, 53);
            codigoDoBancoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            codigoDoBancoEdit.Name = "codigoDoBancoEdit";
            codigoDoBancoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            codigoDoBancoEdit.Properties.Appearance.Options.UseFont = true;
            codigoDoBancoEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoDoBancoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoDoBancoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoDoBancoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoDoBancoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoDoBancoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            codigoDoBancoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoDoBancoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoDoBancoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoDoBancoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoDoBancoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoDoBancoEdit.Properties.AutoHeight = false;
            codigoDoBancoEdit.Properties.DisplayFormat.FormatString = "n0";
            codigoDoBancoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoDoBancoEdit.Size = new System.Drawing.Size(79, 17);
            codigoDoBancoEdit.TabIndex = 214;
            codigoDoBancoEdit.Visible = false;
            // 
            // identificacaoJudicialEditStatic
            // 
            identificacaoJudicialEditStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            identificacaoJudicialEditStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            identificacaoJudicialEditStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            identificacaoJudicialEditStatic.LinkedTo = identificacaoJudicialEdit;
            identificacaoJudicialEditStatic.Location = new System.Drawing.Point(459, 246);
            identificacaoJudicialEditStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            identificacaoJudicialEditStatic.Name = "identificacaoJudicialEditStatic";
            identificacaoJudicialEditStatic.Size = new System.Drawing.Size(194, 17);
            identificacaoJudicialEditStatic.TabIndex = 212;
            identificacaoJudicialEditStatic.Text = "Identificação Judicial";
            // 
            // nomeDoBancoEdit
            // 
            nomeDoBancoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            nomeDoBancoEdit.DataSourceInformation = null;
            nomeDoBancoEdit.Enabled = false;
            nomeDoBancoEdit.Location = new System.Drawing.Point(222, 53);
            nomeDoBancoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nomeDoBancoEdit.Name = "nomeDoBancoEdit";
            nomeDoBancoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            nomeDoBancoEdit.Properties.Appearance.Options.UseFont = true;
            nomeDoBancoEdit.Properties.Appearance.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            nomeDoBancoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            nomeDoBancoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            nomeDoBancoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            nomeDoBancoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            nomeDoBancoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            nomeDoBancoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            nomeDoBancoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            nomeDoBancoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoBancoEdit.Properties.AutoHeight = false;
            nomeDoBancoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            nomeDoBancoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            nomeDoBancoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            nomeDoBancoEdit.Size = new System.Drawing.Size(579, 17);
            nomeDoBancoEdit.TabIndex = 216;
            nomeDoBancoEdit.Visible = false;
            // 
            // bancoStatic
            // 
            bancoStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            bancoStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            bancoStatic.LinkedTo = codigoDoBancoEdit;
            bancoStatic.Location = new System.Drawing.Point(1, 53);
            bancoStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            bancoStatic.Name = "bancoStatic";
            bancoStatic.Size = new System.Drawing.Size(136, 17);
            bancoStatic.TabIndex = 213;
            bancoStatic.Text = "Banco";
            bancoStatic.Visible = false;
            // 
            // naoHaContaCadastradaStatic
            // 
            naoHaContaCadastradaStatic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            naoHaContaCadastradaStatic.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            naoHaContaCadastradaStatic.ForeColor = System.Drawing.Color.Red;
            naoHaContaCadastradaStatic.Location = new System.Drawing.Point(148, 49);
            naoHaContaCadastradaStatic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            naoHaContaCadastradaStatic.Name = "naoHaContaCadastradaStatic";
            naoHaContaCadastradaStatic.Size = new System.Drawing.Size(472, 67);
            naoHaContaCadastradaStatic.TabIndex = 218;
            naoHaContaCadastradaStatic.Text = "Não há conta cadastrada para o fornecedor";
            naoHaContaCadastradaStatic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            naoHaContaCadastradaStatic.Visible = false;
            // 
            // taxaAntecipacaoEdit
            // 
            taxaAntecipacaoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            taxaAntecipacaoEdit.DataSourceInformation = null;
            taxaAntecipacaoEdit.DataType = Nampula.UI.BoDataType.Valor;
            taxaAntecipacaoEdit.Location = new System.Drawing.Point(295, 178);
            taxaAntecipacaoEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            taxaAntecipacaoEdit.Name = "taxaAntecipacaoEdit";
            taxaAntecipacaoEdit.Properties.AllowMouseWheel = false;
            taxaAntecipacaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            taxaAntecipacaoEdit.Properties.Appearance.Options.UseFont = true;
            taxaAntecipacaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            taxaAntecipacaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            taxaAntecipacaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            taxaAntecipacaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            taxaAntecipacaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            taxaAntecipacaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            taxaAntecipacaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            taxaAntecipacaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            taxaAntecipacaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            taxaAntecipacaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            taxaAntecipacaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            taxaAntecipacaoEdit.Properties.AutoHeight = false;
            taxaAntecipacaoEdit.Properties.DisplayFormat.FormatString = "n2";
            taxaAntecipacaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            taxaAntecipacaoEdit.Properties.EditFormat.FormatString = "n2";
            taxaAntecipacaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            taxaAntecipacaoEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            taxaAntecipacaoEdit.Properties.MaskSettings.Set("mask", "n2");
            taxaAntecipacaoEdit.Size = new System.Drawing.Size(121, 17);
            taxaAntecipacaoEdit.TabIndex = 249;
            taxaAntecipacaoEdit.Visible = false;
            // 
            // txtTaxaAntecipacao
            // 
            txtTaxaAntecipacao.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtTaxaAntecipacao.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtTaxaAntecipacao.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            txtTaxaAntecipacao.LinkedTo = taxaAntecipacaoEdit;
            txtTaxaAntecipacao.Location = new System.Drawing.Point(168, 178);
            txtTaxaAntecipacao.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            txtTaxaAntecipacao.Name = "txtTaxaAntecipacao";
            txtTaxaAntecipacao.Size = new System.Drawing.Size(127, 17);
            txtTaxaAntecipacao.TabIndex = 248;
            txtTaxaAntecipacao.Text = "Taxa de Antecipação";
            txtTaxaAntecipacao.Visible = false;
            // 
            // DadosDaTransferenciaForm
            // 
            base.Appearance.Options.UseFont = true;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(932, 405);
            base.Controls.Add(taxaAntecipacaoEdit);
            base.Controls.Add(txtTaxaAntecipacao);
            base.Controls.Add(identificadorTransacaoEditStatic);
            base.Controls.Add(identificadorTransacaoEdit);
            base.Controls.Add(chkPermitirRiscoSacado);
            base.Controls.Add(chkNaoValidarCredito);
            base.Controls.Add(observacoesEdit);
            base.Controls.Add(lbObservacao);
            base.Controls.Add(lbBeneficiario);
            base.Controls.Add(cbBeneficiario);
            base.Controls.Add(itemDeFormularioCombo);
            base.Controls.Add(itemDeFormulariotxt);
            base.Controls.Add(codigoDoContratoEdit);
            base.Controls.Add(nomeDoContratoEdit);
            base.Controls.Add(formaDePagamentoBancoCombo);
            base.Controls.Add(formaDePagamentoBancoStatic);
            base.Controls.Add(novaContaBancariaDoPaceiroButton);
            base.Controls.Add(finalidadeCombo);
            base.Controls.Add(contaBancariaDoFornecedorCombo);
            base.Controls.Add(creditoEmContaOption);
            base.Controls.Add(pixOutroBancoOption);
            base.Controls.Add(pixProprioBancoOption);
            base.Controls.Add(tedCipOption);
            base.Controls.Add(docOption);
            base.Controls.Add(dadosDaTransferenciaStatic);
            base.Controls.Add(dadosDoFornecedorStatic);
            base.Controls.Add(finalidadeStatic);
            base.Controls.Add(contratoStatic);
            base.Controls.Add(contaBancariaDoFornecedorStatic);
            base.Controls.Add(valorDescontoEdit);
            base.Controls.Add(descontoTransferenciaStatic);
            base.Controls.Add(valorTransferenciaEdit);
            base.Controls.Add(valorTransferenciaStatic);
            base.Controls.Add(dataTransferenciaStatic);
            base.Controls.Add(dataTransferenciaEdit);
            base.Controls.Add(identificacaoJudicialEdit);
            base.Controls.Add(codigoDoBancoEdit);
            base.Controls.Add(identificacaoJudicialEditStatic);
            base.Controls.Add(nomeDoBancoEdit);
            base.Controls.Add(bancoStatic);
            base.Controls.Add(naoHaContaCadastradaStatic);
            base.Controls.Add(cancelarPrevisaoButton);
            base.Controls.Add(salvarPrevisaoButton);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.IconOptions.ShowIcon = false;
            base.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            base.MaximizeBox = false;
            base.Name = "DadosDaTransferenciaForm";
            Text = "Dados da Transferência";
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)identificadorTransacaoEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)identificacaoJudicialEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.MemoEdit)observacoesEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)cbBeneficiario).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)itemDeFormularioCombo).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ButtonEdit)codigoDoContratoEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ButtonEdit)nomeDoContratoEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)formaDePagamentoBancoCombo).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)finalidadeCombo).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ComboBoxEdit)contaBancariaDoFornecedorCombo).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)valorDescontoEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)valorTransferenciaEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.DateEdit)dataTransferenciaEdit).Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.DateEdit)dataTransferenciaEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)codigoDoBancoEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.ButtonEdit)nomeDoBancoEdit).Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)((DevExpress.XtraEditors.TextEdit)taxaAntecipacaoEdit).Properties).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
