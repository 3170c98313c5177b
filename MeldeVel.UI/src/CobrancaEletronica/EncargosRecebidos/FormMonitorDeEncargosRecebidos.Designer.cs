namespace MeldeVel.UI.CobrancaEletronica.EncargosRecebidos
{
	public partial class FormMonitorDeEncargosRecebidos
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblFilial = new Nampula.UI.StaticText();
            this.cboFilial = new Nampula.UI.ComboBox();
            this.lblDataDeApuracao = new Nampula.UI.StaticText();
            this.txtDataDeApuracaoInicio = new Nampula.UI.EditDateTime();
            this.lblAte = new Nampula.UI.StaticText();
            this.txtDataDeApuracaoFim = new Nampula.UI.EditDateTime();
            this.lblStatus = new Nampula.UI.StaticText();
            this.cboStatus = new Nampula.UI.ComboBox();
            this.lblParceiro = new Nampula.UI.StaticText();
            this.txtParceiro = new Nampula.UI.EditTextButton();
            this.lblContrato = new Nampula.UI.StaticText();
            this.cboContrato = new Nampula.UI.ComboBox();
            this.lblTipoDeTitulo = new Nampula.UI.StaticText();
            this.cboTipoDeTitulo = new Nampula.UI.ComboBox();
            this.lblOrigemDoRetorno = new Nampula.UI.StaticText();
            this.cboOrigemDoRetorno = new Nampula.UI.ComboBox();
            this.lblModelo = new Nampula.UI.StaticText();
            this.cboModelo = new Nampula.UI.ComboBox();
            this.lblBanco = new Nampula.UI.StaticText();
            this.cboBanco = new Nampula.UI.ComboBox();
            this.cmdListar = new Nampula.UI.Button();
            this.cmdLimpar = new Nampula.UI.Button();
            this.grdEncargos = new Nampula.UI.DataGrid();
            this.viewEncargos = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.lblEncargosSelecionados = new Nampula.UI.StaticText();
            this.cmdFechar = new Nampula.UI.Button();
            this.cmdAlterar = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.cboFilial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoInicio.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoInicio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoFim.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoFim.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParceiro.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboContrato.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTipoDeTitulo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOrigemDoRetorno.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboModelo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBanco.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdEncargos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEncargos)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFilial
            // 
            this.lblFilial.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblFilial.LinkedTo = this.cboFilial;
            this.lblFilial.Location = new System.Drawing.Point(10, 10);
            this.lblFilial.Name = "lblFilial";
            this.lblFilial.Size = new System.Drawing.Size(95, 17);
            this.lblFilial.TabIndex = 0;
            this.lblFilial.Text = "Filial";
            // 
            // cboFilial
            // 
            this.cboFilial.DataSourceInformation = null;
            this.cboFilial.Location = new System.Drawing.Point(105, 10);
            this.cboFilial.Name = "cboFilial";
            this.cboFilial.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboFilial.Properties.Appearance.Options.UseFont = true;
            this.cboFilial.Properties.AutoHeight = false;
            this.cboFilial.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboFilial.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboFilial.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboFilial.Size = new System.Drawing.Size(150, 17);
            this.cboFilial.TabIndex = 1;
            this.cboFilial.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // lblDataDeApuracao
            // 
            this.lblDataDeApuracao.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblDataDeApuracao.LinkedTo = this.txtDataDeApuracaoInicio;
            this.lblDataDeApuracao.Location = new System.Drawing.Point(275, 10);
            this.lblDataDeApuracao.Name = "lblDataDeApuracao";
            this.lblDataDeApuracao.Size = new System.Drawing.Size(95, 17);
            this.lblDataDeApuracao.TabIndex = 2;
            this.lblDataDeApuracao.Text = "Data de Apuração";
            // 
            // txtDataDeApuracaoInicio
            // 
            this.txtDataDeApuracaoInicio.DataSourceInformation = null;
            this.txtDataDeApuracaoInicio.EditValue = null;
            this.txtDataDeApuracaoInicio.Location = new System.Drawing.Point(370, 10);
            this.txtDataDeApuracaoInicio.Name = "txtDataDeApuracaoInicio";
            this.txtDataDeApuracaoInicio.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDataDeApuracaoInicio.Properties.Appearance.Options.UseFont = true;
            this.txtDataDeApuracaoInicio.Properties.AutoHeight = false;
            this.txtDataDeApuracaoInicio.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtDataDeApuracaoInicio.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtDataDeApuracaoInicio.Size = new System.Drawing.Size(95, 17);
            this.txtDataDeApuracaoInicio.TabIndex = 3;
            // 
            // lblAte
            // 
            this.lblAte.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblAte.LinkedTo = this.txtDataDeApuracaoFim;
            this.lblAte.Location = new System.Drawing.Point(470, 10);
            this.lblAte.Name = "lblAte";
            this.lblAte.Size = new System.Drawing.Size(25, 17);
            this.lblAte.TabIndex = 4;
            this.lblAte.Text = "Até";
            // 
            // txtDataDeApuracaoFim
            // 
            this.txtDataDeApuracaoFim.DataSourceInformation = null;
            this.txtDataDeApuracaoFim.EditValue = null;
            this.txtDataDeApuracaoFim.Location = new System.Drawing.Point(500, 10);
            this.txtDataDeApuracaoFim.Name = "txtDataDeApuracaoFim";
            this.txtDataDeApuracaoFim.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDataDeApuracaoFim.Properties.Appearance.Options.UseFont = true;
            this.txtDataDeApuracaoFim.Properties.AutoHeight = false;
            this.txtDataDeApuracaoFim.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtDataDeApuracaoFim.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtDataDeApuracaoFim.Size = new System.Drawing.Size(95, 17);
            this.txtDataDeApuracaoFim.TabIndex = 5;
            // 
            // lblStatus
            // 
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblStatus.LinkedTo = this.cboStatus;
            this.lblStatus.Location = new System.Drawing.Point(615, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(95, 17);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "Status";
            // 
            // cboStatus
            // 
            this.cboStatus.DataSourceInformation = null;
            this.cboStatus.Location = new System.Drawing.Point(710, 10);
            this.cboStatus.Name = "cboStatus";
            this.cboStatus.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboStatus.Properties.Appearance.Options.UseFont = true;
            this.cboStatus.Properties.AutoHeight = false;
            this.cboStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboStatus.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboStatus.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboStatus.Size = new System.Drawing.Size(150, 17);
            this.cboStatus.TabIndex = 7;
            this.cboStatus.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // lblParceiro
            // 
            this.lblParceiro.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblParceiro.LinkedTo = this.txtParceiro;
            this.lblParceiro.Location = new System.Drawing.Point(10, 32);
            this.lblParceiro.Name = "lblParceiro";
            this.lblParceiro.Size = new System.Drawing.Size(95, 17);
            this.lblParceiro.TabIndex = 8;
            this.lblParceiro.Text = "Código do PN";
            // 
            // txtParceiro
            // 
            this.txtParceiro.DataSourceInformation = null;
            this.txtParceiro.DecimalPlaces = 0;
            this.txtParceiro.Location = new System.Drawing.Point(105, 32);
            this.txtParceiro.Name = "txtParceiro";
            this.txtParceiro.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtParceiro.Properties.Appearance.Options.UseFont = true;
            this.txtParceiro.Properties.AutoHeight = false;
            this.txtParceiro.Size = new System.Drawing.Size(150, 17);
            this.txtParceiro.TabIndex = 9;
            // 
            // lblContrato
            // 
            this.lblContrato.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblContrato.LinkedTo = this.cboContrato;
            this.lblContrato.Location = new System.Drawing.Point(275, 32);
            this.lblContrato.Name = "lblContrato";
            this.lblContrato.Size = new System.Drawing.Size(95, 17);
            this.lblContrato.TabIndex = 10;
            this.lblContrato.Text = "Contrato";
            // 
            // cboContrato
            // 
            this.cboContrato.DataSourceInformation = null;
            this.cboContrato.Location = new System.Drawing.Point(370, 32);
            this.cboContrato.Name = "cboContrato";
            this.cboContrato.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboContrato.Properties.Appearance.Options.UseFont = true;
            this.cboContrato.Properties.AutoHeight = false;
            this.cboContrato.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboContrato.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboContrato.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboContrato.Size = new System.Drawing.Size(225, 17);
            this.cboContrato.TabIndex = 11;
            this.cboContrato.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // lblTipoDeTitulo
            // 
            this.lblTipoDeTitulo.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblTipoDeTitulo.LinkedTo = this.cboTipoDeTitulo;
            this.lblTipoDeTitulo.Location = new System.Drawing.Point(615, 32);
            this.lblTipoDeTitulo.Name = "lblTipoDeTitulo";
            this.lblTipoDeTitulo.Size = new System.Drawing.Size(95, 17);
            this.lblTipoDeTitulo.TabIndex = 12;
            this.lblTipoDeTitulo.Text = "Tipo de Título";
            // 
            // cboTipoDeTitulo
            // 
            this.cboTipoDeTitulo.DataSourceInformation = null;
            this.cboTipoDeTitulo.Location = new System.Drawing.Point(710, 32);
            this.cboTipoDeTitulo.Name = "cboTipoDeTitulo";
            this.cboTipoDeTitulo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTipoDeTitulo.Properties.Appearance.Options.UseFont = true;
            this.cboTipoDeTitulo.Properties.AutoHeight = false;
            this.cboTipoDeTitulo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboTipoDeTitulo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboTipoDeTitulo.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboTipoDeTitulo.Size = new System.Drawing.Size(150, 17);
            this.cboTipoDeTitulo.TabIndex = 13;
            this.cboTipoDeTitulo.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // lblOrigemDoRetorno
            // 
            this.lblOrigemDoRetorno.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblOrigemDoRetorno.LinkedTo = this.cboOrigemDoRetorno;
            this.lblOrigemDoRetorno.Location = new System.Drawing.Point(10, 54);
            this.lblOrigemDoRetorno.Name = "lblOrigemDoRetorno";
            this.lblOrigemDoRetorno.Size = new System.Drawing.Size(95, 17);
            this.lblOrigemDoRetorno.TabIndex = 14;
            this.lblOrigemDoRetorno.Text = "Origem do Retorno";
            // 
            // cboOrigemDoRetorno
            // 
            this.cboOrigemDoRetorno.DataSourceInformation = null;
            this.cboOrigemDoRetorno.Location = new System.Drawing.Point(105, 54);
            this.cboOrigemDoRetorno.Name = "cboOrigemDoRetorno";
            this.cboOrigemDoRetorno.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboOrigemDoRetorno.Properties.Appearance.Options.UseFont = true;
            this.cboOrigemDoRetorno.Properties.AutoHeight = false;
            this.cboOrigemDoRetorno.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboOrigemDoRetorno.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboOrigemDoRetorno.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboOrigemDoRetorno.Size = new System.Drawing.Size(150, 17);
            this.cboOrigemDoRetorno.TabIndex = 15;
            this.cboOrigemDoRetorno.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // lblModelo
            // 
            this.lblModelo.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblModelo.LinkedTo = this.cboModelo;
            this.lblModelo.Location = new System.Drawing.Point(275, 54);
            this.lblModelo.Name = "lblModelo";
            this.lblModelo.Size = new System.Drawing.Size(95, 17);
            this.lblModelo.TabIndex = 16;
            this.lblModelo.Text = "Modelo da NF";
            // 
            // cboModelo
            // 
            this.cboModelo.DataSourceInformation = null;
            this.cboModelo.Location = new System.Drawing.Point(370, 54);
            this.cboModelo.Name = "cboModelo";
            this.cboModelo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboModelo.Properties.Appearance.Options.UseFont = true;
            this.cboModelo.Properties.AutoHeight = false;
            this.cboModelo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboModelo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboModelo.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboModelo.Size = new System.Drawing.Size(225, 17);
            this.cboModelo.TabIndex = 17;
            this.cboModelo.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // lblBanco
            // 
            this.lblBanco.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblBanco.LinkedTo = this.cboBanco;
            this.lblBanco.Location = new System.Drawing.Point(615, 54);
            this.lblBanco.Name = "lblBanco";
            this.lblBanco.Size = new System.Drawing.Size(95, 17);
            this.lblBanco.TabIndex = 18;
            this.lblBanco.Text = "Banco";
            // 
            // cboBanco
            // 
            this.cboBanco.DataSourceInformation = null;
            this.cboBanco.Location = new System.Drawing.Point(710, 54);
            this.cboBanco.Name = "cboBanco";
            this.cboBanco.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBanco.Properties.Appearance.Options.UseFont = true;
            this.cboBanco.Properties.AutoHeight = false;
            this.cboBanco.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboBanco.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboBanco.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboBanco.Size = new System.Drawing.Size(150, 17);
            this.cboBanco.TabIndex = 19;
            this.cboBanco.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // cmdListar
            // 
            this.cmdListar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdListar.Location = new System.Drawing.Point(1013, 6);
            this.cmdListar.Name = "cmdListar";
            this.cmdListar.Size = new System.Drawing.Size(75, 23);
            this.cmdListar.TabIndex = 20;
            this.cmdListar.Text = "Listar";
            this.cmdListar.Click += new System.EventHandler(this.cmdListar_Click);
            // 
            // cmdLimpar
            // 
            this.cmdLimpar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLimpar.Location = new System.Drawing.Point(1013, 33);
            this.cmdLimpar.Name = "cmdLimpar";
            this.cmdLimpar.Size = new System.Drawing.Size(75, 23);
            this.cmdLimpar.TabIndex = 21;
            this.cmdLimpar.Text = "Limpar";
            this.cmdLimpar.Click += new System.EventHandler(this.cmdLimpar_Click);
            // 
            // grdEncargos
            // 
            this.grdEncargos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grdEncargos.DontSavePosition = false;
            this.grdEncargos.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdEncargos.Location = new System.Drawing.Point(10, 82);
            this.grdEncargos.MainView = this.viewEncargos;
            this.grdEncargos.Name = "grdEncargos";
            this.grdEncargos.Size = new System.Drawing.Size(1078, 438);
            this.grdEncargos.TabIndex = 22;
            this.grdEncargos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewEncargos});
            // 
            // viewEncargos
            // 
            this.viewEncargos.GridControl = this.grdEncargos;
            this.viewEncargos.Name = "viewEncargos";
            this.viewEncargos.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.viewEncargos.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.viewEncargos.OptionsBehavior.AutoExpandAllGroups = true;
            this.viewEncargos.OptionsDetail.EnableMasterViewMode = false;
            this.viewEncargos.OptionsView.ColumnAutoWidth = false;
            this.viewEncargos.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.viewEncargos_SelectionChanged);
            // 
            // lblEncargosSelecionados
            // 
            this.lblEncargosSelecionados.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblEncargosSelecionados.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEncargosSelecionados.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblEncargosSelecionados.LinkedTo = null;
            this.lblEncargosSelecionados.Location = new System.Drawing.Point(10, 532);
            this.lblEncargosSelecionados.Name = "lblEncargosSelecionados";
            this.lblEncargosSelecionados.Size = new System.Drawing.Size(500, 17);
            this.lblEncargosSelecionados.TabIndex = 26;
            this.lblEncargosSelecionados.Text = "Encargos Selecionados: 0 Total R$ :  0,00";
            // 
            // cmdFechar
            // 
            this.cmdFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFechar.Location = new System.Drawing.Point(1013, 528);
            this.cmdFechar.Name = "cmdFechar";
            this.cmdFechar.Size = new System.Drawing.Size(75, 23);
            this.cmdFechar.TabIndex = 25;
            this.cmdFechar.Text = "Fechar";
            this.cmdFechar.Click += new System.EventHandler(this.cmdFechar_Click);
            // 
            // cmdAlterar
            // 
            this.cmdAlterar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAlterar.Location = new System.Drawing.Point(932, 528);
            this.cmdAlterar.Name = "cmdAlterar";
            this.cmdAlterar.Size = new System.Drawing.Size(75, 23);
            this.cmdAlterar.TabIndex = 23;
            this.cmdAlterar.Text = "Alterar";
            this.cmdAlterar.Click += new System.EventHandler(this.cmdAlterar_Click);
            // 
            // FormMonitorDeEncargosRecebidos
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 560);
            this.Controls.Add(this.lblFilial);
            this.Controls.Add(this.cboFilial);
            this.Controls.Add(this.lblDataDeApuracao);
            this.Controls.Add(this.txtDataDeApuracaoInicio);
            this.Controls.Add(this.lblAte);
            this.Controls.Add(this.txtDataDeApuracaoFim);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.cboStatus);
            this.Controls.Add(this.lblParceiro);
            this.Controls.Add(this.txtParceiro);
            this.Controls.Add(this.lblContrato);
            this.Controls.Add(this.cboContrato);
            this.Controls.Add(this.lblTipoDeTitulo);
            this.Controls.Add(this.cboTipoDeTitulo);
            this.Controls.Add(this.lblOrigemDoRetorno);
            this.Controls.Add(this.cboOrigemDoRetorno);
            this.Controls.Add(this.lblModelo);
            this.Controls.Add(this.cboModelo);
            this.Controls.Add(this.lblBanco);
            this.Controls.Add(this.cboBanco);
            this.Controls.Add(this.cmdListar);
            this.Controls.Add(this.cmdLimpar);
            this.Controls.Add(this.grdEncargos);
            this.Controls.Add(this.lblEncargosSelecionados);
            this.Controls.Add(this.cmdFechar);
            this.Controls.Add(this.cmdAlterar);
            this.IconOptions.ShowIcon = false;
            this.Name = "FormMonitorDeEncargosRecebidos";
            this.Text = "Monitor de Encargos Recebidos";
            ((System.ComponentModel.ISupportInitialize)(this.cboFilial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoInicio.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoInicio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoFim.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataDeApuracaoFim.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParceiro.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboContrato.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTipoDeTitulo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOrigemDoRetorno.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboModelo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBanco.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdEncargos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEncargos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private Nampula.UI.StaticText lblFilial;
		private Nampula.UI.ComboBox cboFilial;
		private Nampula.UI.StaticText lblDataDeApuracao;
		private Nampula.UI.EditDateTime txtDataDeApuracaoInicio;
		private Nampula.UI.StaticText lblAte;
		private Nampula.UI.EditDateTime txtDataDeApuracaoFim;
		private Nampula.UI.StaticText lblStatus;
		private Nampula.UI.ComboBox cboStatus;
		private Nampula.UI.StaticText lblParceiro;
		private Nampula.UI.EditTextButton txtParceiro;
		private Nampula.UI.StaticText lblContrato;
		private Nampula.UI.ComboBox cboContrato;
		private Nampula.UI.StaticText lblTipoDeTitulo;
		private Nampula.UI.ComboBox cboTipoDeTitulo;
		private Nampula.UI.StaticText lblOrigemDoRetorno;
		private Nampula.UI.ComboBox cboOrigemDoRetorno;
		private Nampula.UI.StaticText lblModelo;
		private Nampula.UI.ComboBox cboModelo;
		private Nampula.UI.StaticText lblBanco;
		private Nampula.UI.ComboBox cboBanco;
		private Nampula.UI.Button cmdListar;
		private Nampula.UI.Button cmdLimpar;
		private Nampula.UI.DataGrid grdEncargos;
		private DevExpress.XtraGrid.Views.Grid.GridView viewEncargos;
		private Nampula.UI.StaticText lblEncargosSelecionados;
		private Nampula.UI.Button cmdFechar;
		private Nampula.UI.Button cmdAlterar;
	}
}
