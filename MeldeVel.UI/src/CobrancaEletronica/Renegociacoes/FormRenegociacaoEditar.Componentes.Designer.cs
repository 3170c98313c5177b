using Obberel = Nampula;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    partial class FormRenegociacaoEditar
    {
        private void InitializeComponent()
        {
            this.cmdOk = new Obberel.UI.Button();
            this.cmdCancelar = new Obberel.UI.Button();
            this.pagProposta = new DevExpress.XtraTab.XtraTabPage();
            this.spliContainer2 = new Obberel.UI.SpliContainer();
            this.chkAplicarDiaFixoVencimento = new Obberel.UI.CheckBox();
            this.txtDiasIntervaloParcela = new Obberel.UI.EditTextButton();
            this.staticText18 = new Obberel.UI.StaticText();
            this.cboFormaPgto = new Obberel.UI.ComboBox();
            this.staticText3 = new Obberel.UI.StaticText();
            this.cboVendedor = new Obberel.UI.ComboBox();
            this.staticText19 = new Obberel.UI.StaticText();
            this.cboFormaDePagamentoProposta = new Obberel.UI.ComboBox();
            this.staticText16 = new Obberel.UI.StaticText();
            this.dataVencimentoProposta = new Obberel.UI.EditDateTime();
            this.cmdGerar = new Obberel.UI.Button();
            this.staticText8 = new Obberel.UI.StaticText();
            this.txtQuantidadeParcelas = new Obberel.UI.EditTextButton();
            this.staticText7 = new Obberel.UI.StaticText();
            this.labelValorFinalParcelas = new Obberel.UI.EditTextButton();
            this.textValorFinalParcelas = new Obberel.UI.StaticText();
            this.labelJurosTotalAplicado = new Obberel.UI.EditTextButton();
            this.textTotalJurosAplicados = new Obberel.UI.StaticText();
            this.labelTotalPrincipal = new Obberel.UI.EditTextButton();
            this.textValorPrincipal = new Obberel.UI.StaticText();
            this.txtComentario = new Obberel.UI.EditMemo();
            this.staticText17 = new Obberel.UI.StaticText();
            this.staticText9 = new Obberel.UI.StaticText();
            this.txtValorTotalRenegociado = new Obberel.UI.EditTextButton();
            this.txtValorTotalDesconto = new Obberel.UI.EditTextButton();
            this.txtValorTotalTaxa = new Obberel.UI.EditTextButton();
            this.staticText15 = new Obberel.UI.StaticText();
            this.txtValorTotalMulta = new Obberel.UI.EditTextButton();
            this.staticText10 = new Obberel.UI.StaticText();
            this.gridPropostas = new Obberel.UI.DataGrid();
            this.viewPropostas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.staticText11 = new Obberel.UI.StaticText();
            this.txtValorTotalJuros = new Obberel.UI.EditTextButton();
            this.staticText12 = new Obberel.UI.StaticText();
            this.pagGeral = new DevExpress.XtraTab.XtraTabPage();
            this.spliContainer1 = new Obberel.UI.SpliContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textValorJurosGlobal = new Obberel.UI.StaticText();
            this.editTextValorJurosGlobal = new Obberel.UI.EditTextButton();
            this.txtNomeFilial = new Obberel.UI.EditTextButton();
            this.txtCodigoFilial = new Obberel.UI.EditTextButton();
            this.staticText1 = new Obberel.UI.StaticText();
            this.parceiroDeNegocioLinked = new Obberel.UI.LinkedButton();
            this.dataRenegociacao = new Obberel.UI.EditDateTime();
            this.txtDescontoPercentual = new Obberel.UI.EditTextButton();
            this.txtTaxaPercentual = new Obberel.UI.EditTextButton();
            this.txtMultaPercentual = new Obberel.UI.EditTextButton();
            this.txtNomeParceiroNegocio = new Obberel.UI.EditTextButton();
            this.staticText14 = new Obberel.UI.StaticText();
            this.txtCodigoParceiroNegocio = new Obberel.UI.EditTextButton();
            this.staticText6 = new Obberel.UI.StaticText();
            this.staticText5 = new Obberel.UI.StaticText();
            this.staticText4 = new Obberel.UI.StaticText();
            this.txtJurosPercentual = new Obberel.UI.EditTextButton();
            this.staticText2 = new Obberel.UI.StaticText();
            this.fornecedorPrevisaoStatic = new Obberel.UI.StaticText();
            this.dataVencimentoDe = new Obberel.UI.EditDateTime();
            this.dataVencimentoAte = new Obberel.UI.EditDateTime();
            this.staticText20 = new Obberel.UI.StaticText();
            this.staticText21 = new Obberel.UI.StaticText();
            this.staticText22 = new Obberel.UI.StaticText();
            this.panel2 = new System.Windows.Forms.Panel();
            this.staticText13 = new Obberel.UI.StaticText();
            this.cmdRemover = new Obberel.UI.Button();
            this.cmdAdicionar = new Obberel.UI.Button();
            this.gridParcelas = new Obberel.UI.DataGrid();
            this.viewParcelas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tabControl1 = new Obberel.UI.TabControl();
            this.pagProposta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer2.Panel1)).BeginInit();
            this.spliContainer2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer2.Panel2)).BeginInit();
            this.spliContainer2.Panel2.SuspendLayout();
            this.spliContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDiasIntervaloParcela.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFormaPgto.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboVendedor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFormaDePagamentoProposta.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoProposta.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoProposta.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuantidadeParcelas.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelValorFinalParcelas.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelJurosTotalAplicado.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelTotalPrincipal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComentario.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalRenegociado.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalDesconto.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalTaxa.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalMulta.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPropostas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewPropostas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalJuros.Properties)).BeginInit();
            this.pagGeral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer1.Panel1)).BeginInit();
            this.spliContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer1.Panel2)).BeginInit();
            this.spliContainer1.Panel2.SuspendLayout();
            this.spliContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editTextValorJurosGlobal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeFilial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodigoFilial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRenegociacao.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRenegociacao.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescontoPercentual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTaxaPercentual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMultaPercentual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeParceiroNegocio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodigoParceiroNegocio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtJurosPercentual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoDe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoDe.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoAte.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoAte.Properties.CalendarTimeProperties)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridParcelas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParcelas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(12, 513);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(69, 23);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancelar
            // 
            this.cmdCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCancelar.Location = new System.Drawing.Point(87, 513);
            this.cmdCancelar.Name = "cmdCancelar";
            this.cmdCancelar.Size = new System.Drawing.Size(69, 23);
            this.cmdCancelar.TabIndex = 0;
            this.cmdCancelar.Text = "Cancelar";
            this.cmdCancelar.Click += new System.EventHandler(this.cmdCancelar_Click);
            // 
            // pagProposta
            // 
            this.pagProposta.Controls.Add(this.spliContainer2);
            this.pagProposta.Name = "pagProposta";
            this.pagProposta.Size = new System.Drawing.Size(850, 470);
            this.pagProposta.Text = "Proposta";
            // 
            // spliContainer2
            // 
            this.spliContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spliContainer2.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            this.spliContainer2.Horizontal = false;
            this.spliContainer2.Location = new System.Drawing.Point(3, 3);
            this.spliContainer2.Name = "spliContainer2";
            this.spliContainer2.Panel1.Controls.Add(this.chkAplicarDiaFixoVencimento);
            this.spliContainer2.Panel1.Controls.Add(this.txtDiasIntervaloParcela);
            this.spliContainer2.Panel1.Controls.Add(this.staticText18);
            this.spliContainer2.Panel1.Controls.Add(this.cboFormaPgto);
            this.spliContainer2.Panel1.Controls.Add(this.staticText3);
            this.spliContainer2.Panel1.Controls.Add(this.cboVendedor);
            this.spliContainer2.Panel1.Controls.Add(this.staticText19);
            this.spliContainer2.Panel1.Controls.Add(this.cboFormaDePagamentoProposta);
            this.spliContainer2.Panel1.Controls.Add(this.staticText16);
            this.spliContainer2.Panel1.Controls.Add(this.dataVencimentoProposta);
            this.spliContainer2.Panel1.Controls.Add(this.cmdGerar);
            this.spliContainer2.Panel1.Controls.Add(this.staticText8);
            this.spliContainer2.Panel1.Controls.Add(this.txtQuantidadeParcelas);
            this.spliContainer2.Panel1.Controls.Add(this.staticText7);
            this.spliContainer2.Panel1.Text = "Panel1";
            this.spliContainer2.Panel2.Controls.Add(this.labelValorFinalParcelas);
            this.spliContainer2.Panel2.Controls.Add(this.textValorFinalParcelas);
            this.spliContainer2.Panel2.Controls.Add(this.labelJurosTotalAplicado);
            this.spliContainer2.Panel2.Controls.Add(this.textTotalJurosAplicados);
            this.spliContainer2.Panel2.Controls.Add(this.labelTotalPrincipal);
            this.spliContainer2.Panel2.Controls.Add(this.textValorPrincipal);
            this.spliContainer2.Panel2.Controls.Add(this.txtComentario);
            this.spliContainer2.Panel2.Controls.Add(this.staticText17);
            this.spliContainer2.Panel2.Controls.Add(this.staticText9);
            this.spliContainer2.Panel2.Controls.Add(this.txtValorTotalDesconto);
            this.spliContainer2.Panel2.Controls.Add(this.txtValorTotalTaxa);
            this.spliContainer2.Panel2.Controls.Add(this.txtValorTotalRenegociado);
            this.spliContainer2.Panel2.Controls.Add(this.staticText15);
            this.spliContainer2.Panel2.Controls.Add(this.txtValorTotalMulta);
            this.spliContainer2.Panel2.Controls.Add(this.staticText10);
            this.spliContainer2.Panel2.Controls.Add(this.gridPropostas);
            this.spliContainer2.Panel2.Controls.Add(this.staticText11);
            this.spliContainer2.Panel2.Controls.Add(this.txtValorTotalJuros);
            this.spliContainer2.Panel2.Controls.Add(this.staticText12);
            this.spliContainer2.Panel2.Text = "Panel2";
            this.spliContainer2.Size = new System.Drawing.Size(839, 464);
            this.spliContainer2.SplitterPosition = 83;
            this.spliContainer2.TabIndex = 0;
            this.spliContainer2.Text = "spliContainer2";
            // 
            // chkAplicarDiaFixoVencimento
            // 
            this.chkAplicarDiaFixoVencimento.AutoSize = true;
            this.chkAplicarDiaFixoVencimento.DataSourceInformation = null;
            this.chkAplicarDiaFixoVencimento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkAplicarDiaFixoVencimento.Location = new System.Drawing.Point(524, 40);
            this.chkAplicarDiaFixoVencimento.Name = "chkAplicarDiaFixoVencimento";
            this.chkAplicarDiaFixoVencimento.Size = new System.Drawing.Size(169, 17);
            this.chkAplicarDiaFixoVencimento.TabIndex = 221;
            this.chkAplicarDiaFixoVencimento.Text = "Aplicar dia fixo de vencimento";
            this.chkAplicarDiaFixoVencimento.UseVisualStyleBackColor = true;
            this.chkAplicarDiaFixoVencimento.CheckedChanged += new System.EventHandler(this.chkAplicarDiaFixoVencimento_CheckedChanged);
            // 
            // txtDiasIntervaloParcela
            // 
            this.txtDiasIntervaloParcela.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiasIntervaloParcela.DataSourceInformation = null;
            this.txtDiasIntervaloParcela.DataType = Obberel.UI.BoDataType.Inteiro;
            this.txtDiasIntervaloParcela.EditValue = "";
            this.txtDiasIntervaloParcela.Location = new System.Drawing.Point(644, 20);
            this.txtDiasIntervaloParcela.Name = "txtDiasIntervaloParcela";
            this.txtDiasIntervaloParcela.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtDiasIntervaloParcela.Properties.Appearance.Options.UseFont = true;
            this.txtDiasIntervaloParcela.Properties.Appearance.Options.UseTextOptions = true;
            this.txtDiasIntervaloParcela.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDiasIntervaloParcela.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtDiasIntervaloParcela.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDiasIntervaloParcela.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtDiasIntervaloParcela.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDiasIntervaloParcela.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtDiasIntervaloParcela.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtDiasIntervaloParcela.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDiasIntervaloParcela.Properties.AutoHeight = false;
            this.txtDiasIntervaloParcela.Properties.DisplayFormat.FormatString = "f0";
            this.txtDiasIntervaloParcela.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDiasIntervaloParcela.Properties.EditFormat.FormatString = "f0";
            this.txtDiasIntervaloParcela.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDiasIntervaloParcela.Properties.Mask.EditMask = "f0";
            this.txtDiasIntervaloParcela.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtDiasIntervaloParcela.Properties.ValidateOnEnterKey = true;
            this.txtDiasIntervaloParcela.Size = new System.Drawing.Size(117, 17);
            this.txtDiasIntervaloParcela.TabIndex = 112;
            // 
            // staticText18
            // 
            this.staticText18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText18.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText18.LinkedTo = this.txtDiasIntervaloParcela;
            this.staticText18.Location = new System.Drawing.Point(521, 20);
            this.staticText18.Name = "staticText18";
            this.staticText18.Size = new System.Drawing.Size(123, 17);
            this.staticText18.TabIndex = 113;
            this.staticText18.Text = "Dias entre as Parcelas";
            // 
            // cboFormaPgto
            // 
            this.cboFormaPgto.DataSourceInformation = null;
            this.cboFormaPgto.Location = new System.Drawing.Point(179, 19);
            this.cboFormaPgto.Name = "cboFormaPgto";
            this.cboFormaPgto.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboFormaPgto.Properties.Appearance.Options.UseFont = true;
            this.cboFormaPgto.Properties.AutoHeight = false;
            this.cboFormaPgto.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboFormaPgto.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cboFormaPgto.ShowTextCombo = Obberel.UI.eShowTextCombo.Todos;
            this.cboFormaPgto.Size = new System.Drawing.Size(248, 17);
            this.cboFormaPgto.TabIndex = 106;
            this.cboFormaPgto.ValueAlign = Obberel.UI.eValueAlign.Left;
            // 
            // staticText3
            // 
            this.staticText3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText3.LinkedTo = this.cboFormaPgto;
            this.staticText3.Location = new System.Drawing.Point(7, 19);
            this.staticText3.Name = "staticText3";
            this.staticText3.Size = new System.Drawing.Size(172, 17);
            this.staticText3.TabIndex = 107;
            this.staticText3.Text = "Forma de Pagamento";
            // 
            // cboVendedor
            // 
            this.cboVendedor.DataSourceInformation = null;
            this.cboVendedor.Location = new System.Drawing.Point(179, 58);
            this.cboVendedor.Name = "cboVendedor";
            this.cboVendedor.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboVendedor.Properties.Appearance.Options.UseFont = true;
            this.cboVendedor.Properties.AutoHeight = false;
            this.cboVendedor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboVendedor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cboVendedor.ShowTextCombo = Obberel.UI.eShowTextCombo.Todos;
            this.cboVendedor.Size = new System.Drawing.Size(248, 17);
            this.cboVendedor.TabIndex = 104;
            this.cboVendedor.ValueAlign = Obberel.UI.eValueAlign.Left;
            // 
            // staticText19
            // 
            this.staticText19.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText19.LinkedTo = this.cboVendedor;
            this.staticText19.Location = new System.Drawing.Point(6, 58);
            this.staticText19.Name = "staticText19";
            this.staticText19.Size = new System.Drawing.Size(173, 17);
            this.staticText19.TabIndex = 105;
            this.staticText19.Text = "Vendedor";
            // 
            // cboFormaDePagamentoProposta
            // 
            this.cboFormaDePagamentoProposta.DataSourceInformation = null;
            this.cboFormaDePagamentoProposta.Location = new System.Drawing.Point(179, 38);
            this.cboFormaDePagamentoProposta.Name = "cboFormaDePagamentoProposta";
            this.cboFormaDePagamentoProposta.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboFormaDePagamentoProposta.Properties.Appearance.Options.UseFont = true;
            this.cboFormaDePagamentoProposta.Properties.AutoHeight = false;
            this.cboFormaDePagamentoProposta.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboFormaDePagamentoProposta.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cboFormaDePagamentoProposta.ShowTextCombo = Obberel.UI.eShowTextCombo.Todos;
            this.cboFormaDePagamentoProposta.Size = new System.Drawing.Size(248, 17);
            this.cboFormaDePagamentoProposta.TabIndex = 104;
            this.cboFormaDePagamentoProposta.ValueAlign = Obberel.UI.eValueAlign.Left;
            // 
            // staticText16
            // 
            this.staticText16.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText16.LinkedTo = this.cboFormaDePagamentoProposta;
            this.staticText16.Location = new System.Drawing.Point(6, 38);
            this.staticText16.Name = "staticText16";
            this.staticText16.Size = new System.Drawing.Size(173, 17);
            this.staticText16.TabIndex = 105;
            this.staticText16.Text = "Forma de Pagamento na Parcela";
            // 
            // dataVencimentoProposta
            // 
            this.dataVencimentoProposta.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataVencimentoProposta.DataSourceInformation = null;
            this.dataVencimentoProposta.EditValue = null;
            this.dataVencimentoProposta.Location = new System.Drawing.Point(644, -1);
            this.dataVencimentoProposta.Name = "dataVencimentoProposta";
            this.dataVencimentoProposta.Properties.Appearance.Options.UseTextOptions = true;
            this.dataVencimentoProposta.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoProposta.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.dataVencimentoProposta.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoProposta.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.dataVencimentoProposta.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoProposta.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.dataVencimentoProposta.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoProposta.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataVencimentoProposta.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataVencimentoProposta.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            this.dataVencimentoProposta.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.dataVencimentoProposta.Properties.Mask.ShowPlaceHolders = false;
            this.dataVencimentoProposta.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataVencimentoProposta.Size = new System.Drawing.Size(117, 20);
            this.dataVencimentoProposta.TabIndex = 1;
            // 
            // cmdGerar
            // 
            this.cmdGerar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGerar.Location = new System.Drawing.Point(767, 0);
            this.cmdGerar.Name = "cmdGerar";
            this.cmdGerar.Size = new System.Drawing.Size(69, 23);
            this.cmdGerar.TabIndex = 2;
            this.cmdGerar.Text = "Gerar";
            this.cmdGerar.Click += new System.EventHandler(this.cmdGerar_Click);
            // 
            // staticText8
            // 
            this.staticText8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText8.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText8.LinkedTo = this.dataVencimentoProposta;
            this.staticText8.Location = new System.Drawing.Point(524, -1);
            this.staticText8.Name = "staticText8";
            this.staticText8.Size = new System.Drawing.Size(120, 20);
            this.staticText8.TabIndex = 103;
            this.staticText8.Text = "Data Vencimento";
            // 
            // txtQuantidadeParcelas
            // 
            this.txtQuantidadeParcelas.DataSourceInformation = null;
            this.txtQuantidadeParcelas.DataType = Obberel.UI.BoDataType.Inteiro;
            this.txtQuantidadeParcelas.EditValue = "";
            this.txtQuantidadeParcelas.Location = new System.Drawing.Point(179, 0);
            this.txtQuantidadeParcelas.Name = "txtQuantidadeParcelas";
            this.txtQuantidadeParcelas.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtQuantidadeParcelas.Properties.Appearance.Options.UseFont = true;
            this.txtQuantidadeParcelas.Properties.Appearance.Options.UseTextOptions = true;
            this.txtQuantidadeParcelas.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtQuantidadeParcelas.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtQuantidadeParcelas.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtQuantidadeParcelas.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtQuantidadeParcelas.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtQuantidadeParcelas.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtQuantidadeParcelas.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtQuantidadeParcelas.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtQuantidadeParcelas.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtQuantidadeParcelas.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtQuantidadeParcelas.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtQuantidadeParcelas.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtQuantidadeParcelas.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtQuantidadeParcelas.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtQuantidadeParcelas.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtQuantidadeParcelas.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtQuantidadeParcelas.Properties.AutoHeight = false;
            this.txtQuantidadeParcelas.Properties.DisplayFormat.FormatString = "f0";
            this.txtQuantidadeParcelas.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtQuantidadeParcelas.Properties.EditFormat.FormatString = "f0";
            this.txtQuantidadeParcelas.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtQuantidadeParcelas.Properties.Mask.EditMask = "f0";
            this.txtQuantidadeParcelas.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtQuantidadeParcelas.Properties.ValidateOnEnterKey = true;
            this.txtQuantidadeParcelas.Size = new System.Drawing.Size(248, 17);
            this.txtQuantidadeParcelas.TabIndex = 0;
            // 
            // staticText7
            // 
            this.staticText7.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText7.LinkedTo = this.txtQuantidadeParcelas;
            this.staticText7.Location = new System.Drawing.Point(6, 0);
            this.staticText7.Name = "staticText7";
            this.staticText7.Size = new System.Drawing.Size(173, 17);
            this.staticText7.TabIndex = 74;
            this.staticText7.Text = "Quantidade de Parcelas";
            // 
            // labelValorFinalParcelas
            // 
            this.labelValorFinalParcelas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelValorFinalParcelas.DataSourceInformation = null;
            this.labelValorFinalParcelas.DataType = Obberel.UI.BoDataType.Valor;
            this.labelValorFinalParcelas.EditValue = "";
            this.labelValorFinalParcelas.Enabled = false;
            this.labelValorFinalParcelas.Location = new System.Drawing.Point(568, 249);
            this.labelValorFinalParcelas.Name = "labelValorFinalParcelas";
            this.labelValorFinalParcelas.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.labelValorFinalParcelas.Properties.Appearance.Options.UseFont = true;
            this.labelValorFinalParcelas.Properties.Appearance.Options.UseTextOptions = true;
            this.labelValorFinalParcelas.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValorFinalParcelas.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.labelValorFinalParcelas.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.labelValorFinalParcelas.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.labelValorFinalParcelas.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.labelValorFinalParcelas.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValorFinalParcelas.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.labelValorFinalParcelas.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.labelValorFinalParcelas.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.labelValorFinalParcelas.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.labelValorFinalParcelas.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValorFinalParcelas.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.labelValorFinalParcelas.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.labelValorFinalParcelas.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.labelValorFinalParcelas.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.labelValorFinalParcelas.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValorFinalParcelas.Properties.AutoHeight = false;
            this.labelValorFinalParcelas.Properties.DisplayFormat.FormatString = "n2";
            this.labelValorFinalParcelas.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.labelValorFinalParcelas.Properties.EditFormat.FormatString = "n2";
            this.labelValorFinalParcelas.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.labelValorFinalParcelas.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.labelValorFinalParcelas.Properties.MaskSettings.Set("mask", "n2");
            this.labelValorFinalParcelas.Properties.ValidateOnEnterKey = true;
            this.labelValorFinalParcelas.Size = new System.Drawing.Size(113, 17);
            this.labelValorFinalParcelas.TabIndex = 118;
            // 
            // textValorFinalParcelas
            // 
            this.textValorFinalParcelas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textValorFinalParcelas.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.textValorFinalParcelas.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.textValorFinalParcelas.LinkedTo = this.labelValorFinalParcelas;
            this.textValorFinalParcelas.Location = new System.Drawing.Point(442, 249);
            this.textValorFinalParcelas.Name = "textValorFinalParcelas";
            this.textValorFinalParcelas.Size = new System.Drawing.Size(126, 17);
            this.textValorFinalParcelas.TabIndex = 119;
            this.textValorFinalParcelas.Text = "Valor Final das Parcelas";
            // 
            // labelJurosTotalAplicado
            // 
            this.labelJurosTotalAplicado.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelJurosTotalAplicado.DataSourceInformation = null;
            this.labelJurosTotalAplicado.DataType = Obberel.UI.BoDataType.Valor;
            this.labelJurosTotalAplicado.EditValue = "";
            this.labelJurosTotalAplicado.Enabled = false;
            this.labelJurosTotalAplicado.Location = new System.Drawing.Point(324, 249);
            this.labelJurosTotalAplicado.Name = "labelJurosTotalAplicado";
            this.labelJurosTotalAplicado.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.labelJurosTotalAplicado.Properties.Appearance.Options.UseFont = true;
            this.labelJurosTotalAplicado.Properties.Appearance.Options.UseTextOptions = true;
            this.labelJurosTotalAplicado.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelJurosTotalAplicado.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.labelJurosTotalAplicado.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.labelJurosTotalAplicado.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.labelJurosTotalAplicado.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.labelJurosTotalAplicado.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelJurosTotalAplicado.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.labelJurosTotalAplicado.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.labelJurosTotalAplicado.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.labelJurosTotalAplicado.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.labelJurosTotalAplicado.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelJurosTotalAplicado.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.labelJurosTotalAplicado.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.labelJurosTotalAplicado.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.labelJurosTotalAplicado.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.labelJurosTotalAplicado.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelJurosTotalAplicado.Properties.AutoHeight = false;
            this.labelJurosTotalAplicado.Properties.DisplayFormat.FormatString = "n2";
            this.labelJurosTotalAplicado.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.labelJurosTotalAplicado.Properties.EditFormat.FormatString = "n2";
            this.labelJurosTotalAplicado.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.labelJurosTotalAplicado.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.labelJurosTotalAplicado.Properties.MaskSettings.Set("mask", "n2");
            this.labelJurosTotalAplicado.Properties.ValidateOnEnterKey = true;
            this.labelJurosTotalAplicado.Size = new System.Drawing.Size(112, 17);
            this.labelJurosTotalAplicado.TabIndex = 116;
            // 
            // textTotalJurosAplicados
            // 
            this.textTotalJurosAplicados.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textTotalJurosAplicados.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.textTotalJurosAplicados.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.textTotalJurosAplicados.LinkedTo = this.labelJurosTotalAplicado;
            this.textTotalJurosAplicados.Location = new System.Drawing.Point(209, 249);
            this.textTotalJurosAplicados.Name = "textTotalJurosAplicados";
            this.textTotalJurosAplicados.Size = new System.Drawing.Size(115, 17);
            this.textTotalJurosAplicados.TabIndex = 117;
            this.textTotalJurosAplicados.Text = "Total Juros Aplicados";
            // 
            // labelTotalPrincipal
            // 
            this.labelTotalPrincipal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTotalPrincipal.DataSourceInformation = null;
            this.labelTotalPrincipal.DataType = Obberel.UI.BoDataType.Valor;
            this.labelTotalPrincipal.EditValue = "";
            this.labelTotalPrincipal.Enabled = false;
            this.labelTotalPrincipal.Location = new System.Drawing.Point(91, 247);
            this.labelTotalPrincipal.Name = "labelTotalPrincipal";
            this.labelTotalPrincipal.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.labelTotalPrincipal.Properties.Appearance.Options.UseFont = true;
            this.labelTotalPrincipal.Properties.Appearance.Options.UseTextOptions = true;
            this.labelTotalPrincipal.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTotalPrincipal.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.labelTotalPrincipal.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.labelTotalPrincipal.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.labelTotalPrincipal.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.labelTotalPrincipal.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTotalPrincipal.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.labelTotalPrincipal.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.labelTotalPrincipal.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.labelTotalPrincipal.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.labelTotalPrincipal.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTotalPrincipal.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.labelTotalPrincipal.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.labelTotalPrincipal.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.labelTotalPrincipal.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.labelTotalPrincipal.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTotalPrincipal.Properties.AutoHeight = false;
            this.labelTotalPrincipal.Properties.DisplayFormat.FormatString = "n2";
            this.labelTotalPrincipal.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.labelTotalPrincipal.Properties.EditFormat.FormatString = "n2";
            this.labelTotalPrincipal.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.labelTotalPrincipal.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.labelTotalPrincipal.Properties.MaskSettings.Set("mask", "n2");
            this.labelTotalPrincipal.Properties.ValidateOnEnterKey = true;
            this.labelTotalPrincipal.Size = new System.Drawing.Size(112, 17);
            this.labelTotalPrincipal.TabIndex = 114;
            // 
            // textValorPrincipal
            // 
            this.textValorPrincipal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textValorPrincipal.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.textValorPrincipal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.textValorPrincipal.LinkedTo = this.labelTotalPrincipal;
            this.textValorPrincipal.Location = new System.Drawing.Point(9, 247);
            this.textValorPrincipal.Name = "textValorPrincipal";
            this.textValorPrincipal.Size = new System.Drawing.Size(82, 17);
            this.textValorPrincipal.TabIndex = 115;
            this.textValorPrincipal.Text = "Total Principal";
            // 
            // txtComentario
            // 
            this.txtComentario.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComentario.DataSourceInformation = null;
            this.txtComentario.Location = new System.Drawing.Point(9, 306);
            this.txtComentario.Name = "txtComentario";
            this.txtComentario.Size = new System.Drawing.Size(424, 64);
            this.txtComentario.TabIndex = 113;
            // 
            // staticText17
            // 
            this.staticText17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.staticText17.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText17.LinkedTo = null;
            this.staticText17.Location = new System.Drawing.Point(6, 287);
            this.staticText17.Name = "staticText17";
            this.staticText17.Size = new System.Drawing.Size(72, 17);
            this.staticText17.TabIndex = 112;
            this.staticText17.Text = "Comentário";
            // 
            // staticText9
            // 
            this.staticText9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText9.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText9.LinkedTo = this.txtValorTotalRenegociado;
            this.staticText9.Location = new System.Drawing.Point(592, 352);
            this.staticText9.Name = "staticText9";
            this.staticText9.Size = new System.Drawing.Size(144, 17);
            this.staticText9.TabIndex = 107;
            this.staticText9.Text = " Total           R$";
            // 
            // txtValorTotalRenegociado
            // 
            this.txtValorTotalRenegociado.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValorTotalRenegociado.DataSourceInformation = null;
            this.txtValorTotalRenegociado.DataType = Obberel.UI.BoDataType.Valor;
            this.txtValorTotalRenegociado.EditValue = "";
            this.txtValorTotalRenegociado.Enabled = false;
            this.txtValorTotalRenegociado.Location = new System.Drawing.Point(736, 352);
            this.txtValorTotalRenegociado.Name = "txtValorTotalRenegociado";
            this.txtValorTotalRenegociado.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtValorTotalRenegociado.Properties.Appearance.Options.UseFont = true;
            this.txtValorTotalRenegociado.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValorTotalRenegociado.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalRenegociado.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalRenegociado.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtValorTotalRenegociado.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtValorTotalRenegociado.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtValorTotalRenegociado.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalRenegociado.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtValorTotalRenegociado.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtValorTotalRenegociado.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtValorTotalRenegociado.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtValorTotalRenegociado.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalRenegociado.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalRenegociado.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtValorTotalRenegociado.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtValorTotalRenegociado.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtValorTotalRenegociado.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalRenegociado.Properties.AutoHeight = false;
            this.txtValorTotalRenegociado.Properties.DisplayFormat.FormatString = "n2";
            this.txtValorTotalRenegociado.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalRenegociado.Properties.EditFormat.FormatString = "n2";
            this.txtValorTotalRenegociado.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalRenegociado.Properties.Mask.EditMask = "n2";
            this.txtValorTotalRenegociado.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValorTotalRenegociado.Properties.ValidateOnEnterKey = true;
            this.txtValorTotalRenegociado.Size = new System.Drawing.Size(100, 17);
            this.txtValorTotalRenegociado.TabIndex = 106;
            // 
            // txtValorTotalDesconto
            // 
            this.txtValorTotalDesconto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValorTotalDesconto.DataSourceInformation = null;
            this.txtValorTotalDesconto.DataType = Obberel.UI.BoDataType.Valor;
            this.txtValorTotalDesconto.EditValue = "";
            this.txtValorTotalDesconto.Enabled = false;
            this.txtValorTotalDesconto.Location = new System.Drawing.Point(736, 335);
            this.txtValorTotalDesconto.Name = "txtValorTotalDesconto";
            this.txtValorTotalDesconto.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtValorTotalDesconto.Properties.Appearance.Options.UseFont = true;
            this.txtValorTotalDesconto.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValorTotalDesconto.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalDesconto.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalDesconto.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtValorTotalDesconto.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtValorTotalDesconto.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtValorTotalDesconto.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalDesconto.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtValorTotalDesconto.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtValorTotalDesconto.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtValorTotalDesconto.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtValorTotalDesconto.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalDesconto.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalDesconto.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtValorTotalDesconto.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtValorTotalDesconto.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtValorTotalDesconto.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalDesconto.Properties.AutoHeight = false;
            this.txtValorTotalDesconto.Properties.DisplayFormat.FormatString = "n2";
            this.txtValorTotalDesconto.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalDesconto.Properties.EditFormat.FormatString = "n2";
            this.txtValorTotalDesconto.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalDesconto.Properties.Mask.EditMask = "n2";
            this.txtValorTotalDesconto.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValorTotalDesconto.Properties.ValidateOnEnterKey = true;
            this.txtValorTotalDesconto.Size = new System.Drawing.Size(100, 17);
            this.txtValorTotalDesconto.TabIndex = 108;
            // 
            // txtValorTotalTaxa
            // 
            this.txtValorTotalTaxa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValorTotalTaxa.DataSourceInformation = null;
            this.txtValorTotalTaxa.DataType = Obberel.UI.BoDataType.Valor;
            this.txtValorTotalTaxa.EditValue = "";
            this.txtValorTotalTaxa.Enabled = false;
            this.txtValorTotalTaxa.Location = new System.Drawing.Point(736, 318);
            this.txtValorTotalTaxa.Name = "txtValorTotalTaxa";
            this.txtValorTotalTaxa.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtValorTotalTaxa.Properties.Appearance.Options.UseFont = true;
            this.txtValorTotalTaxa.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValorTotalTaxa.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalTaxa.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalTaxa.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtValorTotalTaxa.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtValorTotalTaxa.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtValorTotalTaxa.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalTaxa.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtValorTotalTaxa.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtValorTotalTaxa.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtValorTotalTaxa.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtValorTotalTaxa.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalTaxa.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalTaxa.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtValorTotalTaxa.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtValorTotalTaxa.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtValorTotalTaxa.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalTaxa.Properties.AutoHeight = false;
            this.txtValorTotalTaxa.Properties.DisplayFormat.FormatString = "n2";
            this.txtValorTotalTaxa.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalTaxa.Properties.EditFormat.FormatString = "n2";
            this.txtValorTotalTaxa.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalTaxa.Properties.Mask.EditMask = "n2";
            this.txtValorTotalTaxa.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValorTotalTaxa.Properties.ValidateOnEnterKey = true;
            this.txtValorTotalTaxa.Size = new System.Drawing.Size(100, 17);
            this.txtValorTotalTaxa.TabIndex = 108;
            // 
            // staticText15
            // 
            this.staticText15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText15.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText15.LinkedTo = this.txtValorTotalDesconto;
            this.staticText15.Location = new System.Drawing.Point(595, 335);
            this.staticText15.Name = "staticText15";
            this.staticText15.Size = new System.Drawing.Size(141, 17);
            this.staticText15.TabIndex = 109;
            this.staticText15.Text = "Total Desconto";
            // 
            // txtValorTotalMulta
            // 
            this.txtValorTotalMulta.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValorTotalMulta.DataSourceInformation = null;
            this.txtValorTotalMulta.DataType = Obberel.UI.BoDataType.Valor;
            this.txtValorTotalMulta.EditValue = "";
            this.txtValorTotalMulta.Enabled = false;
            this.txtValorTotalMulta.Location = new System.Drawing.Point(736, 301);
            this.txtValorTotalMulta.Name = "txtValorTotalMulta";
            this.txtValorTotalMulta.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtValorTotalMulta.Properties.Appearance.Options.UseFont = true;
            this.txtValorTotalMulta.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValorTotalMulta.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalMulta.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalMulta.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtValorTotalMulta.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtValorTotalMulta.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtValorTotalMulta.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalMulta.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtValorTotalMulta.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtValorTotalMulta.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtValorTotalMulta.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtValorTotalMulta.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalMulta.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalMulta.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtValorTotalMulta.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtValorTotalMulta.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtValorTotalMulta.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalMulta.Properties.AutoHeight = false;
            this.txtValorTotalMulta.Properties.DisplayFormat.FormatString = "n2";
            this.txtValorTotalMulta.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalMulta.Properties.EditFormat.FormatString = "n2";
            this.txtValorTotalMulta.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalMulta.Properties.Mask.EditMask = "n2";
            this.txtValorTotalMulta.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValorTotalMulta.Properties.ValidateOnEnterKey = true;
            this.txtValorTotalMulta.Size = new System.Drawing.Size(100, 17);
            this.txtValorTotalMulta.TabIndex = 107;
            // 
            // staticText10
            // 
            this.staticText10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText10.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText10.LinkedTo = this.txtValorTotalTaxa;
            this.staticText10.Location = new System.Drawing.Point(595, 318);
            this.staticText10.Name = "staticText10";
            this.staticText10.Size = new System.Drawing.Size(141, 17);
            this.staticText10.TabIndex = 109;
            this.staticText10.Text = "Total Taxa";
            // 
            // gridPropostas
            // 
            this.gridPropostas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridPropostas.DontSavePosition = false;
            this.gridPropostas.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.gridPropostas.Location = new System.Drawing.Point(-2, 1);
            this.gridPropostas.MainView = this.viewPropostas;
            this.gridPropostas.Name = "gridPropostas";
            this.gridPropostas.Size = new System.Drawing.Size(838, 243);
            this.gridPropostas.TabIndex = 1;
            this.gridPropostas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewPropostas,
            this.gridView3});
            // 
            // viewPropostas
            // 
            this.viewPropostas.GridControl = this.gridPropostas;
            this.viewPropostas.Name = "viewPropostas";
            this.viewPropostas.OptionsBehavior.AutoPopulateColumns = false;
            this.viewPropostas.OptionsDetail.EnableMasterViewMode = false;
            this.viewPropostas.OptionsView.ColumnAutoWidth = false;
            this.viewPropostas.OptionsView.ShowGroupPanel = false;
            // 
            // gridView3
            // 
            this.gridView3.GridControl = this.gridPropostas;
            this.gridView3.Name = "gridView3";
            // 
            // staticText11
            // 
            this.staticText11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText11.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText11.LinkedTo = this.txtValorTotalMulta;
            this.staticText11.Location = new System.Drawing.Point(595, 301);
            this.staticText11.Name = "staticText11";
            this.staticText11.Size = new System.Drawing.Size(141, 17);
            this.staticText11.TabIndex = 110;
            this.staticText11.Text = "Total Multa";
            // 
            // txtValorTotalJuros
            // 
            this.txtValorTotalJuros.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValorTotalJuros.DataSourceInformation = null;
            this.txtValorTotalJuros.DataType = Obberel.UI.BoDataType.Valor;
            this.txtValorTotalJuros.EditValue = "";
            this.txtValorTotalJuros.Enabled = false;
            this.txtValorTotalJuros.Location = new System.Drawing.Point(736, 284);
            this.txtValorTotalJuros.Name = "txtValorTotalJuros";
            this.txtValorTotalJuros.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtValorTotalJuros.Properties.Appearance.Options.UseFont = true;
            this.txtValorTotalJuros.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValorTotalJuros.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalJuros.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalJuros.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtValorTotalJuros.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtValorTotalJuros.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtValorTotalJuros.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalJuros.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtValorTotalJuros.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtValorTotalJuros.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtValorTotalJuros.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtValorTotalJuros.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalJuros.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtValorTotalJuros.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtValorTotalJuros.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtValorTotalJuros.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtValorTotalJuros.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValorTotalJuros.Properties.AutoHeight = false;
            this.txtValorTotalJuros.Properties.DisplayFormat.FormatString = "n2";
            this.txtValorTotalJuros.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalJuros.Properties.EditFormat.FormatString = "n2";
            this.txtValorTotalJuros.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtValorTotalJuros.Properties.Mask.EditMask = "n2";
            this.txtValorTotalJuros.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValorTotalJuros.Properties.ValidateOnEnterKey = true;
            this.txtValorTotalJuros.Size = new System.Drawing.Size(100, 17);
            this.txtValorTotalJuros.TabIndex = 106;
            // 
            // staticText12
            // 
            this.staticText12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText12.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText12.LinkedTo = this.txtValorTotalJuros;
            this.staticText12.Location = new System.Drawing.Point(595, 284);
            this.staticText12.Name = "staticText12";
            this.staticText12.Size = new System.Drawing.Size(141, 17);
            this.staticText12.TabIndex = 111;
            this.staticText12.Text = "Total  Juros ";
            // 
            // pagGeral
            // 
            this.pagGeral.Controls.Add(this.spliContainer1);
            this.pagGeral.Name = "pagGeral";
            this.pagGeral.Size = new System.Drawing.Size(850, 470);
            this.pagGeral.Text = "Geral";
            // 
            // spliContainer1
            // 
            this.spliContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spliContainer1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            this.spliContainer1.Horizontal = false;
            this.spliContainer1.Location = new System.Drawing.Point(3, 3);
            this.spliContainer1.Name = "spliContainer1";
            this.spliContainer1.Panel1.Controls.Add(this.panel1);
            this.spliContainer1.Panel1.Text = "Panel1";
            this.spliContainer1.Panel2.Controls.Add(this.panel2);
            this.spliContainer1.Panel2.Text = "Panel2";
            this.spliContainer1.Size = new System.Drawing.Size(837, 420);
            this.spliContainer1.SplitterPosition = 96;
            this.spliContainer1.TabIndex = 1;
            this.spliContainer1.Text = "spliContainer1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textValorJurosGlobal);
            this.panel1.Controls.Add(this.editTextValorJurosGlobal);
            this.panel1.Controls.Add(this.txtNomeFilial);
            this.panel1.Controls.Add(this.txtCodigoFilial);
            this.panel1.Controls.Add(this.staticText1);
            this.panel1.Controls.Add(this.parceiroDeNegocioLinked);
            this.panel1.Controls.Add(this.dataRenegociacao);
            this.panel1.Controls.Add(this.txtDescontoPercentual);
            this.panel1.Controls.Add(this.txtTaxaPercentual);
            this.panel1.Controls.Add(this.txtMultaPercentual);
            this.panel1.Controls.Add(this.txtNomeParceiroNegocio);
            this.panel1.Controls.Add(this.staticText14);
            this.panel1.Controls.Add(this.txtCodigoParceiroNegocio);
            this.panel1.Controls.Add(this.staticText6);
            this.panel1.Controls.Add(this.staticText5);
            this.panel1.Controls.Add(this.staticText4);
            this.panel1.Controls.Add(this.txtJurosPercentual);
            this.panel1.Controls.Add(this.staticText2);
            this.panel1.Controls.Add(this.fornecedorPrevisaoStatic);
            this.panel1.Controls.Add(this.dataVencimentoDe);
            this.panel1.Controls.Add(this.dataVencimentoAte);
            this.panel1.Controls.Add(this.staticText20);
            this.panel1.Controls.Add(this.staticText21);
            this.panel1.Controls.Add(this.staticText22);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(837, 96);
            this.panel1.TabIndex = 0;
            // 
            // textValorJurosGlobal
            // 
            this.textValorJurosGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.textValorJurosGlobal.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.textValorJurosGlobal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.textValorJurosGlobal.LinkedTo = this.editTextValorJurosGlobal;
            this.textValorJurosGlobal.Location = new System.Drawing.Point(341, 74);
            this.textValorJurosGlobal.Name = "textValorJurosGlobal";
            this.textValorJurosGlobal.Size = new System.Drawing.Size(148, 17);
            this.textValorJurosGlobal.TabIndex = 117;
            this.textValorJurosGlobal.Text = "Valor Total de Juros (R$)";
            // 
            // editTextValorJurosGlobal
            // 
            this.editTextValorJurosGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.editTextValorJurosGlobal.DataSourceInformation = null;
            this.editTextValorJurosGlobal.DataType = Obberel.UI.BoDataType.Valor;
            this.editTextValorJurosGlobal.EditValue = "";
            this.editTextValorJurosGlobal.Location = new System.Drawing.Point(489, 74);
            this.editTextValorJurosGlobal.Name = "editTextValorJurosGlobal";
            this.editTextValorJurosGlobal.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.editTextValorJurosGlobal.Properties.Appearance.Options.UseFont = true;
            this.editTextValorJurosGlobal.Properties.Appearance.Options.UseTextOptions = true;
            this.editTextValorJurosGlobal.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextValorJurosGlobal.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextValorJurosGlobal.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editTextValorJurosGlobal.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editTextValorJurosGlobal.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.editTextValorJurosGlobal.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextValorJurosGlobal.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.editTextValorJurosGlobal.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.editTextValorJurosGlobal.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editTextValorJurosGlobal.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.editTextValorJurosGlobal.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextValorJurosGlobal.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextValorJurosGlobal.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editTextValorJurosGlobal.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.editTextValorJurosGlobal.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.editTextValorJurosGlobal.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextValorJurosGlobal.Properties.AutoHeight = false;
            this.editTextValorJurosGlobal.Properties.DisplayFormat.FormatString = "n2";
            this.editTextValorJurosGlobal.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextValorJurosGlobal.Properties.EditFormat.FormatString = "n2";
            this.editTextValorJurosGlobal.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextValorJurosGlobal.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.editTextValorJurosGlobal.Properties.MaskSettings.Set("mask", "n2");
            this.editTextValorJurosGlobal.Properties.ValidateOnEnterKey = true;
            this.editTextValorJurosGlobal.Size = new System.Drawing.Size(122, 17);
            this.editTextValorJurosGlobal.TabIndex = 116;
            // 
            // txtNomeFilial
            // 
            this.txtNomeFilial.DataSourceInformation = null;
            this.txtNomeFilial.EditValue = "";
            this.txtNomeFilial.Location = new System.Drawing.Point(232, 5);
            this.txtNomeFilial.Name = "txtNomeFilial";
            this.txtNomeFilial.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtNomeFilial.Properties.Appearance.Options.UseFont = true;
            this.txtNomeFilial.Properties.Appearance.Options.UseTextOptions = true;
            this.txtNomeFilial.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeFilial.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtNomeFilial.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtNomeFilial.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtNomeFilial.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtNomeFilial.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeFilial.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtNomeFilial.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtNomeFilial.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtNomeFilial.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtNomeFilial.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeFilial.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtNomeFilial.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtNomeFilial.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtNomeFilial.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtNomeFilial.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeFilial.Properties.AutoHeight = false;
            this.txtNomeFilial.Properties.DisplayFormat.FormatString = "f0";
            this.txtNomeFilial.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNomeFilial.Properties.EditFormat.FormatString = "f0";
            this.txtNomeFilial.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNomeFilial.Size = new System.Drawing.Size(251, 17);
            this.txtNomeFilial.TabIndex = 1;
            // 
            // txtCodigoFilial
            // 
            this.txtCodigoFilial.DataSourceInformation = null;
            this.txtCodigoFilial.EditValue = "";
            this.txtCodigoFilial.Location = new System.Drawing.Point(134, 5);
            this.txtCodigoFilial.Name = "txtCodigoFilial";
            this.txtCodigoFilial.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtCodigoFilial.Properties.Appearance.Options.UseFont = true;
            this.txtCodigoFilial.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCodigoFilial.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoFilial.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtCodigoFilial.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtCodigoFilial.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtCodigoFilial.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtCodigoFilial.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoFilial.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtCodigoFilial.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtCodigoFilial.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtCodigoFilial.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtCodigoFilial.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoFilial.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtCodigoFilial.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtCodigoFilial.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtCodigoFilial.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtCodigoFilial.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoFilial.Properties.AutoHeight = false;
            this.txtCodigoFilial.Properties.DisplayFormat.FormatString = "f0";
            this.txtCodigoFilial.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtCodigoFilial.Properties.EditFormat.FormatString = "f0";
            this.txtCodigoFilial.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtCodigoFilial.Properties.ValidateOnEnterKey = true;
            this.txtCodigoFilial.Size = new System.Drawing.Size(96, 17);
            this.txtCodigoFilial.TabIndex = 0;
            // 
            // staticText1
            // 
            this.staticText1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText1.LinkedTo = this.txtCodigoFilial;
            this.staticText1.Location = new System.Drawing.Point(10, 5);
            this.staticText1.Name = "staticText1";
            this.staticText1.Size = new System.Drawing.Size(124, 17);
            this.staticText1.TabIndex = 108;
            this.staticText1.Text = "Filial";
            // 
            // parceiroDeNegocioLinked
            // 
            this.parceiroDeNegocioLinked.LinkedTo = null;
            this.parceiroDeNegocioLinked.Location = new System.Drawing.Point(115, 24);
            this.parceiroDeNegocioLinked.Name = "parceiroDeNegocioLinked";
            this.parceiroDeNegocioLinked.Size = new System.Drawing.Size(19, 13);
            this.parceiroDeNegocioLinked.TabIndex = 2;
            this.parceiroDeNegocioLinked.Text = "linkedButton1";
            this.parceiroDeNegocioLinked.Click += new System.EventHandler(this.parceiroDeNegocioLinked_Click);
            // 
            // dataRenegociacao
            // 
            this.dataRenegociacao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataRenegociacao.DataSourceInformation = null;
            this.dataRenegociacao.EditValue = null;
            this.dataRenegociacao.Location = new System.Drawing.Point(738, 3);
            this.dataRenegociacao.Name = "dataRenegociacao";
            this.dataRenegociacao.Properties.Appearance.Options.UseTextOptions = true;
            this.dataRenegociacao.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataRenegociacao.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.dataRenegociacao.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataRenegociacao.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.dataRenegociacao.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataRenegociacao.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.dataRenegociacao.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataRenegociacao.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataRenegociacao.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataRenegociacao.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            this.dataRenegociacao.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.dataRenegociacao.Properties.Mask.ShowPlaceHolders = false;
            this.dataRenegociacao.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataRenegociacao.Size = new System.Drawing.Size(96, 20);
            this.dataRenegociacao.TabIndex = 5;
            // 
            // txtDescontoPercentual
            // 
            this.txtDescontoPercentual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescontoPercentual.DataSourceInformation = null;
            this.txtDescontoPercentual.DataType = Obberel.UI.BoDataType.Valor;
            this.txtDescontoPercentual.DecimalPlaces = 4;
            this.txtDescontoPercentual.EditValue = "";
            this.txtDescontoPercentual.Location = new System.Drawing.Point(738, 76);
            this.txtDescontoPercentual.Name = "txtDescontoPercentual";
            this.txtDescontoPercentual.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtDescontoPercentual.Properties.Appearance.Options.UseFont = true;
            this.txtDescontoPercentual.Properties.Appearance.Options.UseTextOptions = true;
            this.txtDescontoPercentual.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDescontoPercentual.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtDescontoPercentual.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtDescontoPercentual.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtDescontoPercentual.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtDescontoPercentual.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDescontoPercentual.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtDescontoPercentual.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtDescontoPercentual.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtDescontoPercentual.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtDescontoPercentual.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDescontoPercentual.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtDescontoPercentual.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtDescontoPercentual.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtDescontoPercentual.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtDescontoPercentual.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtDescontoPercentual.Properties.AutoHeight = false;
            this.txtDescontoPercentual.Properties.DisplayFormat.FormatString = "n4";
            this.txtDescontoPercentual.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDescontoPercentual.Properties.EditFormat.FormatString = "n4";
            this.txtDescontoPercentual.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDescontoPercentual.Properties.Mask.EditMask = "n4";
            this.txtDescontoPercentual.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtDescontoPercentual.Properties.ValidateOnEnterKey = true;
            this.txtDescontoPercentual.Size = new System.Drawing.Size(96, 17);
            this.txtDescontoPercentual.TabIndex = 9;
            // 
            // txtTaxaPercentual
            // 
            this.txtTaxaPercentual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTaxaPercentual.DataSourceInformation = null;
            this.txtTaxaPercentual.DataType = Obberel.UI.BoDataType.Valor;
            this.txtTaxaPercentual.DecimalPlaces = 4;
            this.txtTaxaPercentual.EditValue = "";
            this.txtTaxaPercentual.Location = new System.Drawing.Point(738, 59);
            this.txtTaxaPercentual.Name = "txtTaxaPercentual";
            this.txtTaxaPercentual.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtTaxaPercentual.Properties.Appearance.Options.UseFont = true;
            this.txtTaxaPercentual.Properties.Appearance.Options.UseTextOptions = true;
            this.txtTaxaPercentual.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtTaxaPercentual.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtTaxaPercentual.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtTaxaPercentual.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtTaxaPercentual.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtTaxaPercentual.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtTaxaPercentual.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtTaxaPercentual.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtTaxaPercentual.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtTaxaPercentual.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtTaxaPercentual.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtTaxaPercentual.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtTaxaPercentual.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtTaxaPercentual.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtTaxaPercentual.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtTaxaPercentual.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtTaxaPercentual.Properties.AutoHeight = false;
            this.txtTaxaPercentual.Properties.DisplayFormat.FormatString = "n4";
            this.txtTaxaPercentual.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTaxaPercentual.Properties.EditFormat.FormatString = "n4";
            this.txtTaxaPercentual.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTaxaPercentual.Properties.Mask.EditMask = "n4";
            this.txtTaxaPercentual.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTaxaPercentual.Properties.ValidateOnEnterKey = true;
            this.txtTaxaPercentual.Size = new System.Drawing.Size(96, 17);
            this.txtTaxaPercentual.TabIndex = 8;
            // 
            // txtMultaPercentual
            // 
            this.txtMultaPercentual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMultaPercentual.DataSourceInformation = null;
            this.txtMultaPercentual.DataType = Obberel.UI.BoDataType.Valor;
            this.txtMultaPercentual.DecimalPlaces = 4;
            this.txtMultaPercentual.EditValue = "";
            this.txtMultaPercentual.Location = new System.Drawing.Point(738, 41);
            this.txtMultaPercentual.Name = "txtMultaPercentual";
            this.txtMultaPercentual.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtMultaPercentual.Properties.Appearance.Options.UseFont = true;
            this.txtMultaPercentual.Properties.Appearance.Options.UseTextOptions = true;
            this.txtMultaPercentual.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtMultaPercentual.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtMultaPercentual.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtMultaPercentual.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtMultaPercentual.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtMultaPercentual.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtMultaPercentual.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtMultaPercentual.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtMultaPercentual.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtMultaPercentual.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtMultaPercentual.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtMultaPercentual.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtMultaPercentual.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtMultaPercentual.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtMultaPercentual.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtMultaPercentual.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtMultaPercentual.Properties.AutoHeight = false;
            this.txtMultaPercentual.Properties.DisplayFormat.FormatString = "n4";
            this.txtMultaPercentual.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMultaPercentual.Properties.EditFormat.FormatString = "n4";
            this.txtMultaPercentual.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMultaPercentual.Properties.Mask.EditMask = "n4";
            this.txtMultaPercentual.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMultaPercentual.Properties.ValidateOnEnterKey = true;
            this.txtMultaPercentual.Size = new System.Drawing.Size(96, 17);
            this.txtMultaPercentual.TabIndex = 7;
            // 
            // txtNomeParceiroNegocio
            // 
            this.txtNomeParceiroNegocio.DataSourceInformation = null;
            this.txtNomeParceiroNegocio.EditValue = "";
            this.txtNomeParceiroNegocio.Location = new System.Drawing.Point(232, 23);
            this.txtNomeParceiroNegocio.Name = "txtNomeParceiroNegocio";
            this.txtNomeParceiroNegocio.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtNomeParceiroNegocio.Properties.Appearance.Options.UseFont = true;
            this.txtNomeParceiroNegocio.Properties.Appearance.Options.UseTextOptions = true;
            this.txtNomeParceiroNegocio.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeParceiroNegocio.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtNomeParceiroNegocio.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeParceiroNegocio.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtNomeParceiroNegocio.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeParceiroNegocio.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtNomeParceiroNegocio.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtNomeParceiroNegocio.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtNomeParceiroNegocio.Properties.AutoHeight = false;
            this.txtNomeParceiroNegocio.Properties.DisplayFormat.FormatString = "f0";
            this.txtNomeParceiroNegocio.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNomeParceiroNegocio.Properties.EditFormat.FormatString = "f0";
            this.txtNomeParceiroNegocio.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNomeParceiroNegocio.Size = new System.Drawing.Size(251, 17);
            this.txtNomeParceiroNegocio.TabIndex = 3;
            // 
            // staticText14
            // 
            this.staticText14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText14.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText14.LinkedTo = this.txtDescontoPercentual;
            this.staticText14.Location = new System.Drawing.Point(621, 76);
            this.staticText14.Name = "staticText14";
            this.staticText14.Size = new System.Drawing.Size(117, 17);
            this.staticText14.TabIndex = 101;
            this.staticText14.Text = " Desconto %";
            // 
            // txtCodigoParceiroNegocio
            // 
            this.txtCodigoParceiroNegocio.DataSourceInformation = null;
            this.txtCodigoParceiroNegocio.EditValue = "";
            this.txtCodigoParceiroNegocio.Location = new System.Drawing.Point(134, 23);
            this.txtCodigoParceiroNegocio.Name = "txtCodigoParceiroNegocio";
            this.txtCodigoParceiroNegocio.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtCodigoParceiroNegocio.Properties.Appearance.Options.UseFont = true;
            this.txtCodigoParceiroNegocio.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCodigoParceiroNegocio.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoParceiroNegocio.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtCodigoParceiroNegocio.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoParceiroNegocio.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtCodigoParceiroNegocio.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoParceiroNegocio.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtCodigoParceiroNegocio.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtCodigoParceiroNegocio.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCodigoParceiroNegocio.Properties.AutoHeight = false;
            this.txtCodigoParceiroNegocio.Properties.DisplayFormat.FormatString = "f0";
            this.txtCodigoParceiroNegocio.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtCodigoParceiroNegocio.Properties.EditFormat.FormatString = "f0";
            this.txtCodigoParceiroNegocio.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtCodigoParceiroNegocio.Properties.ValidateOnEnterKey = true;
            this.txtCodigoParceiroNegocio.Size = new System.Drawing.Size(96, 17);
            this.txtCodigoParceiroNegocio.TabIndex = 2;
            // 
            // staticText6
            // 
            this.staticText6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText6.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText6.LinkedTo = this.txtTaxaPercentual;
            this.staticText6.Location = new System.Drawing.Point(621, 59);
            this.staticText6.Name = "staticText6";
            this.staticText6.Size = new System.Drawing.Size(117, 17);
            this.staticText6.TabIndex = 101;
            this.staticText6.Text = " Taxa %";
            // 
            // staticText5
            // 
            this.staticText5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText5.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText5.LinkedTo = this.txtMultaPercentual;
            this.staticText5.Location = new System.Drawing.Point(624, 41);
            this.staticText5.Name = "staticText5";
            this.staticText5.Size = new System.Drawing.Size(114, 17);
            this.staticText5.TabIndex = 101;
            this.staticText5.Text = "Multa %";
            // 
            // staticText4
            // 
            this.staticText4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText4.LinkedTo = this.txtJurosPercentual;
            this.staticText4.Location = new System.Drawing.Point(621, 23);
            this.staticText4.Name = "staticText4";
            this.staticText4.Size = new System.Drawing.Size(117, 17);
            this.staticText4.TabIndex = 101;
            this.staticText4.Text = " Juros  a.m. %";
            // 
            // txtJurosPercentual
            // 
            this.txtJurosPercentual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtJurosPercentual.DataSourceInformation = null;
            this.txtJurosPercentual.DataType = Obberel.UI.BoDataType.Valor;
            this.txtJurosPercentual.DecimalPlaces = 4;
            this.txtJurosPercentual.EditValue = "";
            this.txtJurosPercentual.Location = new System.Drawing.Point(738, 23);
            this.txtJurosPercentual.Name = "txtJurosPercentual";
            this.txtJurosPercentual.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtJurosPercentual.Properties.Appearance.Options.UseFont = true;
            this.txtJurosPercentual.Properties.Appearance.Options.UseTextOptions = true;
            this.txtJurosPercentual.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtJurosPercentual.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtJurosPercentual.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtJurosPercentual.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtJurosPercentual.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtJurosPercentual.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtJurosPercentual.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtJurosPercentual.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtJurosPercentual.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtJurosPercentual.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtJurosPercentual.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtJurosPercentual.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtJurosPercentual.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtJurosPercentual.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtJurosPercentual.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtJurosPercentual.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtJurosPercentual.Properties.AutoHeight = false;
            this.txtJurosPercentual.Properties.DisplayFormat.FormatString = "n4";
            this.txtJurosPercentual.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtJurosPercentual.Properties.EditFormat.FormatString = "n4";
            this.txtJurosPercentual.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtJurosPercentual.Properties.Mask.EditMask = "n4";
            this.txtJurosPercentual.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtJurosPercentual.Properties.ValidateOnEnterKey = true;
            this.txtJurosPercentual.Size = new System.Drawing.Size(96, 17);
            this.txtJurosPercentual.TabIndex = 6;
            // 
            // staticText2
            // 
            this.staticText2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.staticText2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText2.LinkedTo = this.dataRenegociacao;
            this.staticText2.Location = new System.Drawing.Point(624, 3);
            this.staticText2.Name = "staticText2";
            this.staticText2.Size = new System.Drawing.Size(114, 20);
            this.staticText2.TabIndex = 101;
            this.staticText2.Text = "Data Renegociação";
            // 
            // fornecedorPrevisaoStatic
            // 
            this.fornecedorPrevisaoStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.fornecedorPrevisaoStatic.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.fornecedorPrevisaoStatic.LinkedTo = this.txtCodigoParceiroNegocio;
            this.fornecedorPrevisaoStatic.Location = new System.Drawing.Point(10, 23);
            this.fornecedorPrevisaoStatic.Name = "fornecedorPrevisaoStatic";
            this.fornecedorPrevisaoStatic.Size = new System.Drawing.Size(124, 17);
            this.fornecedorPrevisaoStatic.TabIndex = 101;
            this.fornecedorPrevisaoStatic.Text = "Parceiro de Negócio";
            // 
            // dataVencimentoDe
            // 
            this.dataVencimentoDe.DataSourceInformation = null;
            this.dataVencimentoDe.EditValue = null;
            this.dataVencimentoDe.Location = new System.Drawing.Point(134, 43);
            this.dataVencimentoDe.Name = "dataVencimentoDe";
            this.dataVencimentoDe.Properties.Appearance.Options.UseTextOptions = true;
            this.dataVencimentoDe.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoDe.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.dataVencimentoDe.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoDe.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.dataVencimentoDe.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoDe.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.dataVencimentoDe.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoDe.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataVencimentoDe.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataVencimentoDe.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.dataVencimentoDe.Properties.MaskSettings.Set("allowBlankInput", true);
            this.dataVencimentoDe.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            this.dataVencimentoDe.Properties.MaskSettings.Set("showPlaceholders", false);
            this.dataVencimentoDe.Size = new System.Drawing.Size(96, 20);
            this.dataVencimentoDe.TabIndex = 109;
            // 
            // dataVencimentoAte
            // 
            this.dataVencimentoAte.DataSourceInformation = null;
            this.dataVencimentoAte.EditValue = null;
            this.dataVencimentoAte.Location = new System.Drawing.Point(271, 43);
            this.dataVencimentoAte.Name = "dataVencimentoAte";
            this.dataVencimentoAte.Properties.Appearance.Options.UseTextOptions = true;
            this.dataVencimentoAte.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoAte.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.dataVencimentoAte.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoAte.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.dataVencimentoAte.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoAte.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.dataVencimentoAte.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataVencimentoAte.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataVencimentoAte.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataVencimentoAte.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.dataVencimentoAte.Properties.MaskSettings.Set("allowBlankInput", true);
            this.dataVencimentoAte.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            this.dataVencimentoAte.Properties.MaskSettings.Set("showPlaceholders", false);
            this.dataVencimentoAte.Size = new System.Drawing.Size(96, 20);
            this.dataVencimentoAte.TabIndex = 111;
            // 
            // staticText20
            // 
            this.staticText20.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText20.LinkedTo = this.dataVencimentoAte;
            this.staticText20.Location = new System.Drawing.Point(236, 43);
            this.staticText20.Name = "staticText20";
            this.staticText20.Size = new System.Drawing.Size(35, 20);
            this.staticText20.TabIndex = 113;
            this.staticText20.Text = "Até";
            // 
            // staticText21
            // 
            this.staticText21.Font = new System.Drawing.Font("Tahoma", 6.6F);
            this.staticText21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText21.LinkedTo = null;
            this.staticText21.Location = new System.Drawing.Point(286, 44);
            this.staticText21.Name = "staticText21";
            this.staticText21.Size = new System.Drawing.Size(0, 17);
            this.staticText21.TabIndex = 110;
            this.staticText21.Text = "Vencimento de";
            // 
            // staticText22
            // 
            this.staticText22.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText22.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText22.LinkedTo = this.dataVencimentoDe;
            this.staticText22.Location = new System.Drawing.Point(10, 43);
            this.staticText22.Name = "staticText22";
            this.staticText22.Size = new System.Drawing.Size(124, 20);
            this.staticText22.TabIndex = 112;
            this.staticText22.Text = "Vencimento";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.staticText13);
            this.panel2.Controls.Add(this.cmdRemover);
            this.panel2.Controls.Add(this.cmdAdicionar);
            this.panel2.Controls.Add(this.gridParcelas);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(837, 314);
            this.panel2.TabIndex = 0;
            // 
            // staticText13
            // 
            this.staticText13.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText13.LinkedTo = null;
            this.staticText13.Location = new System.Drawing.Point(3, 0);
            this.staticText13.Name = "staticText13";
            this.staticText13.Size = new System.Drawing.Size(47, 13);
            this.staticText13.TabIndex = 4;
            this.staticText13.Text = "Parcelas";
            // 
            // cmdRemover
            // 
            this.cmdRemover.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemover.Location = new System.Drawing.Point(764, 287);
            this.cmdRemover.Name = "cmdRemover";
            this.cmdRemover.Size = new System.Drawing.Size(69, 23);
            this.cmdRemover.TabIndex = 2;
            this.cmdRemover.Text = "Remover";
            this.cmdRemover.Click += new System.EventHandler(this.cmdRemover_Click);
            // 
            // cmdAdicionar
            // 
            this.cmdAdicionar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAdicionar.Location = new System.Drawing.Point(689, 287);
            this.cmdAdicionar.Name = "cmdAdicionar";
            this.cmdAdicionar.Size = new System.Drawing.Size(69, 23);
            this.cmdAdicionar.TabIndex = 1;
            this.cmdAdicionar.Text = "Adicionar";
            this.cmdAdicionar.Click += new System.EventHandler(this.cmdAdicionar_Click);
            // 
            // gridParcelas
            // 
            this.gridParcelas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridParcelas.DontSavePosition = false;
            this.gridParcelas.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.gridParcelas.Location = new System.Drawing.Point(0, 16);
            this.gridParcelas.MainView = this.viewParcelas;
            this.gridParcelas.Name = "gridParcelas";
            this.gridParcelas.Size = new System.Drawing.Size(829, 266);
            this.gridParcelas.TabIndex = 0;
            this.gridParcelas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewParcelas,
            this.gridView1});
            // 
            // viewParcelas
            // 
            this.viewParcelas.GridControl = this.gridParcelas;
            this.viewParcelas.Name = "viewParcelas";
            this.viewParcelas.OptionsBehavior.AutoPopulateColumns = false;
            this.viewParcelas.OptionsDetail.EnableMasterViewMode = false;
            this.viewParcelas.OptionsDetail.SmartDetailExpand = false;
            this.viewParcelas.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.viewParcelas.OptionsView.ColumnAutoWidth = false;
            this.viewParcelas.OptionsView.ShowGroupPanel = false;
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridParcelas;
            this.gridView1.Name = "gridView1";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabPage = this.pagGeral;
            this.tabControl1.Size = new System.Drawing.Size(852, 495);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pagGeral,
            this.pagProposta});
            // 
            // FormRenegociacaoEditar
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(876, 549);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdCancelar);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormRenegociacaoEditar";
            this.Text = "Renegociação";
            this.pagProposta.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer2.Panel1)).EndInit();
            this.spliContainer2.Panel1.ResumeLayout(false);
            this.spliContainer2.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer2.Panel2)).EndInit();
            this.spliContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer2)).EndInit();
            this.spliContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtDiasIntervaloParcela.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFormaPgto.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboVendedor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFormaDePagamentoProposta.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoProposta.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoProposta.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuantidadeParcelas.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelValorFinalParcelas.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelJurosTotalAplicado.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelTotalPrincipal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComentario.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalRenegociado.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalDesconto.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalTaxa.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalMulta.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPropostas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewPropostas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValorTotalJuros.Properties)).EndInit();
            this.pagGeral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer1.Panel1)).EndInit();
            this.spliContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer1.Panel2)).EndInit();
            this.spliContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer1)).EndInit();
            this.spliContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.editTextValorJurosGlobal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeFilial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodigoFilial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRenegociacao.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRenegociacao.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescontoPercentual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTaxaPercentual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMultaPercentual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeParceiroNegocio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodigoParceiroNegocio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtJurosPercentual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoDe.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoDe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoAte.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVencimentoAte.Properties)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridParcelas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParcelas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
