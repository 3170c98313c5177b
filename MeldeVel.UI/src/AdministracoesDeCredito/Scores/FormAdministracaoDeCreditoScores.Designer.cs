namespace MeldeVel.UI.AdministracoesDeCredito.Scores {
    using Nampula.Framework;
    using Nampula.UI;
    
    
    public partial class FormAdministracaoDeCreditoScores : global::Nampula.UI.Form {
        
        private void InitializeComponent() {
            this.cmdOK = new global::Nampula.UI.Button();
            this.lbParceiro = new global::Nampula.UI.StaticText();
            this.txtParceiroCodigo = new global::Nampula.UI.EditTextButton();
            this.cmdListar = new global::Nampula.UI.Button();
            this.cmdLimpar = new global::Nampula.UI.Button();
            this.lbDataConsulta = new global::Nampula.UI.StaticText();
            this.txtConsultaDe = new global::Nampula.UI.EditDateTime();
            this.txtParceiroNome = new global::Nampula.UI.EditTextButton();
            this.btnConsulta = new global::Nampula.UI.Button();
            this.parceiroLinkeButton = new global::Nampula.UI.LinkedButton();
            this.lblRisco = new global::Nampula.UI.StaticText();
            this.cboRisco = new global::Nampula.UI.ComboBox();
            this.spliContainer3 = new global::Nampula.UI.SpliContainer();
            this.grdAdministracoesScore = new global::Nampula.UI.DataGrid();
            this.viewAdministracoesScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView5 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblScore = new global::Nampula.UI.TabControl();
            this.tblCadastro = new DevExpress.XtraTab.XtraTabPage();
            this.grdCadastroScore = new global::Nampula.UI.DataGrid();
            this.viewCadastroScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView15 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblCobEmAberto = new DevExpress.XtraTab.XtraTabPage();
            this.grdCobEmAberto = new global::Nampula.UI.DataGrid();
            this.viewCobEmAberto = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView14 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblProtesto = new DevExpress.XtraTab.XtraTabPage();
            this.grdProtestosScore = new global::Nampula.UI.DataGrid();
            this.viewProtestosScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView13 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblDebito = new DevExpress.XtraTab.XtraTabPage();
            this.grdDebitoScore = new global::Nampula.UI.DataGrid();
            this.viewDebitoScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView12 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblAtividade = new DevExpress.XtraTab.XtraTabPage();
            this.grdAtividadeScore = new global::Nampula.UI.DataGrid();
            this.viewAtividadeScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView11 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblEmpresa = new DevExpress.XtraTab.XtraTabPage();
            this.grdEmpresaScore = new global::Nampula.UI.DataGrid();
            this.viewEmpresaScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView10 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblSocio = new DevExpress.XtraTab.XtraTabPage();
            this.grdSocioScore = new global::Nampula.UI.DataGrid();
            this.viewSocioScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView9 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblEndereco = new DevExpress.XtraTab.XtraTabPage();
            this.grdEnderecoScore = new global::Nampula.UI.DataGrid();
            this.viewEnderecoScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView8 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblContato = new DevExpress.XtraTab.XtraTabPage();
            this.grdContatoScore = new global::Nampula.UI.DataGrid();
            this.viewContatoScore = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView7 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tblUltimaConsulta = new DevExpress.XtraTab.XtraTabPage();
            this.grdUltimaConsulta = new global::Nampula.UI.DataGrid();
            this.viewUltimaConsulta = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView6 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tbEmpresasAntecessoras = new DevExpress.XtraTab.XtraTabPage();
            this.grdEmpresaAntecessora = new global::Nampula.UI.DataGrid();
            this.viewEmpresaAntecessora = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tbFaturamentoPositivo = new DevExpress.XtraTab.XtraTabPage();
            this.grdFaturamentoPositivo = new global::Nampula.UI.DataGrid();
            this.viewFaturamentoPositivo = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tbParticipacoes = new DevExpress.XtraTab.XtraTabPage();
            this.grdParticipacoes = new global::Nampula.UI.DataGrid();
            this.viewParticipacoes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView17 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tbJsonDeRetorno = new DevExpress.XtraTab.XtraTabPage();
            this.txtJsonDeRetorno = new global::Nampula.UI.EditMemo();
            this.lbEntidade = new global::Nampula.UI.StaticText();
            this.cboEntidade = new global::Nampula.UI.ComboBox();
            this.ConvenioLinkedButton = new global::Nampula.UI.LinkedButton();
            this.cboConvenio = new global::Nampula.UI.ComboBox();
            this.lblConvenio = new global::Nampula.UI.StaticText();
            this.txtConsultaAte = new global::Nampula.UI.EditDateTime();
            this.staticText7 = new global::Nampula.UI.StaticText();
            this.btnRelatorio = new global::Nampula.UI.Button();
            this.txtCpfCnpj = new global::Nampula.UI.EditText();
            this.staticText1 = new global::Nampula.UI.StaticText();
            this.cmdCadastrar = new global::Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtParceiroCodigo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaDe.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaDe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParceiroNome.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboRisco.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer3.Panel1)).BeginInit();
            this.spliContainer3.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer3.Panel2)).BeginInit();
            this.spliContainer3.Panel2.SuspendLayout();
            this.spliContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAdministracoesScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAdministracoesScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tblScore)).BeginInit();
            this.tblScore.SuspendLayout();
            this.tblCadastro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdCadastroScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCadastroScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView15)).BeginInit();
            this.tblCobEmAberto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdCobEmAberto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCobEmAberto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView14)).BeginInit();
            this.tblProtesto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdProtestosScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewProtestosScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView13)).BeginInit();
            this.tblDebito.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDebitoScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewDebitoScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView12)).BeginInit();
            this.tblAtividade.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAtividadeScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAtividadeScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView11)).BeginInit();
            this.tblEmpresa.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdEmpresaScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEmpresaScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView10)).BeginInit();
            this.tblSocio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSocioScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewSocioScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView9)).BeginInit();
            this.tblEndereco.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdEnderecoScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEnderecoScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView8)).BeginInit();
            this.tblContato.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdContatoScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewContatoScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView7)).BeginInit();
            this.tblUltimaConsulta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdUltimaConsulta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewUltimaConsulta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView6)).BeginInit();
            this.tbEmpresasAntecessoras.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdEmpresaAntecessora)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEmpresaAntecessora)).BeginInit();
            this.tbFaturamentoPositivo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFaturamentoPositivo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewFaturamentoPositivo)).BeginInit();
            this.tbParticipacoes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdParticipacoes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParticipacoes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView17)).BeginInit();
            this.tbJsonDeRetorno.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtJsonDeRetorno.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEntidade.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboConvenio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaAte.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaAte.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCpfCnpj.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.cmdOK.Location = new System.Drawing.Point(12, 547);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 33;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lbParceiro
            // 
            this.lbParceiro.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.lbParceiro.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.lbParceiro.LinkedTo = this.txtParceiroCodigo;
            this.lbParceiro.Location = new System.Drawing.Point(9, 31);
            this.lbParceiro.Name = "lbParceiro";
            this.lbParceiro.Size = new System.Drawing.Size(132, 17);
            this.lbParceiro.TabIndex = 0;
            this.lbParceiro.Text = "Parceiro";
            // 
            // txtParceiroCodigo
            // 
            this.txtParceiroCodigo.DataSourceInformation = null;
            this.txtParceiroCodigo.DecimalPlaces = 0;
            this.txtParceiroCodigo.Location = new System.Drawing.Point(141, 31);
            this.txtParceiroCodigo.Name = "txtParceiroCodigo";
            this.txtParceiroCodigo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtParceiroCodigo.Properties.Appearance.Options.UseFont = true;
            this.txtParceiroCodigo.Properties.Appearance.Options.UseTextOptions = true;
            this.txtParceiroCodigo.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroCodigo.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtParceiroCodigo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtParceiroCodigo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtParceiroCodigo.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtParceiroCodigo.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroCodigo.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtParceiroCodigo.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtParceiroCodigo.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtParceiroCodigo.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtParceiroCodigo.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroCodigo.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtParceiroCodigo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtParceiroCodigo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtParceiroCodigo.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtParceiroCodigo.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroCodigo.Properties.AutoHeight = false;
            this.txtParceiroCodigo.Properties.DisplayFormat.FormatString = "n0";
            this.txtParceiroCodigo.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtParceiroCodigo.Properties.EditFormat.FormatString = "n0";
            this.txtParceiroCodigo.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtParceiroCodigo.Size = new System.Drawing.Size(140, 17);
            this.txtParceiroCodigo.TabIndex = 1;
            // 
            // cmdListar
            // 
            this.cmdListar.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cmdListar.Location = new System.Drawing.Point(1234, 12);
            this.cmdListar.Name = "cmdListar";
            this.cmdListar.Size = new System.Drawing.Size(75, 23);
            this.cmdListar.TabIndex = 24;
            this.cmdListar.Text = "Listar";
            this.cmdListar.Click += new System.EventHandler(this.cmdListar_Click);
            // 
            // cmdLimpar
            // 
            this.cmdLimpar.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cmdLimpar.Location = new System.Drawing.Point(1234, 42);
            this.cmdLimpar.Name = "cmdLimpar";
            this.cmdLimpar.Size = new System.Drawing.Size(75, 23);
            this.cmdLimpar.TabIndex = 25;
            this.cmdLimpar.Text = "Limpar";
            this.cmdLimpar.Click += new System.EventHandler(this.cmdLimpar_Click);
            // 
            // lbDataConsulta
            // 
            this.lbDataConsulta.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.lbDataConsulta.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.lbDataConsulta.LinkedTo = this.txtConsultaDe;
            this.lbDataConsulta.Location = new System.Drawing.Point(9, 53);
            this.lbDataConsulta.Name = "lbDataConsulta";
            this.lbDataConsulta.Size = new System.Drawing.Size(132, 20);
            this.lbDataConsulta.TabIndex = 12;
            this.lbDataConsulta.Text = "Data da Consulta";
            // 
            // txtConsultaDe
            // 
            this.txtConsultaDe.DataSourceInformation = null;
            this.txtConsultaDe.EditValue = null;
            this.txtConsultaDe.Location = new System.Drawing.Point(141, 53);
            this.txtConsultaDe.Name = "txtConsultaDe";
            this.txtConsultaDe.Properties.Appearance.Options.UseTextOptions = true;
            this.txtConsultaDe.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaDe.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtConsultaDe.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaDe.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtConsultaDe.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaDe.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtConsultaDe.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaDe.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.txtConsultaDe.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtConsultaDe.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtConsultaDe.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.txtConsultaDe.Properties.MaskSettings.Set("allowBlankInput", true);
            this.txtConsultaDe.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            this.txtConsultaDe.Properties.MaskSettings.Set("showPlaceholders", false);
            this.txtConsultaDe.Size = new System.Drawing.Size(140, 20);
            this.txtConsultaDe.TabIndex = 168;
            // 
            // txtParceiroNome
            // 
            this.txtParceiroNome.DataSourceInformation = null;
            this.txtParceiroNome.Location = new System.Drawing.Point(287, 31);
            this.txtParceiroNome.Name = "txtParceiroNome";
            this.txtParceiroNome.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtParceiroNome.Properties.Appearance.Options.UseFont = true;
            this.txtParceiroNome.Properties.Appearance.Options.UseTextOptions = true;
            this.txtParceiroNome.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroNome.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtParceiroNome.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtParceiroNome.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtParceiroNome.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtParceiroNome.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroNome.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtParceiroNome.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtParceiroNome.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtParceiroNome.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtParceiroNome.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroNome.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtParceiroNome.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtParceiroNome.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtParceiroNome.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtParceiroNome.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtParceiroNome.Properties.AutoHeight = false;
            this.txtParceiroNome.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtParceiroNome.Properties.DisplayFormat.FormatString = "f0";
            this.txtParceiroNome.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtParceiroNome.Properties.EditFormat.FormatString = "f0";
            this.txtParceiroNome.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtParceiroNome.Size = new System.Drawing.Size(302, 17);
            this.txtParceiroNome.TabIndex = 2;
            // 
            // btnConsulta
            // 
            this.btnConsulta.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnConsulta.Location = new System.Drawing.Point(1218, 547);
            this.btnConsulta.Name = "btnConsulta";
            this.btnConsulta.Size = new System.Drawing.Size(91, 23);
            this.btnConsulta.TabIndex = 32;
            this.btnConsulta.Text = "Consultar";
            // 
            // parceiroLinkeButton
            // 
            this.parceiroLinkeButton.LinkedTo = null;
            this.parceiroLinkeButton.Location = new System.Drawing.Point(115, 32);
            this.parceiroLinkeButton.Name = "parceiroLinkeButton";
            this.parceiroLinkeButton.Size = new System.Drawing.Size(16, 12);
            this.parceiroLinkeButton.TabIndex = 130;
            this.parceiroLinkeButton.Text = "linkedButton1";
            this.parceiroLinkeButton.Click += new System.EventHandler(this.ParceiroLinkeButton_Click);
            // 
            // lblRisco
            // 
            this.lblRisco.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.lblRisco.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.lblRisco.LinkedTo = this.cboRisco;
            this.lblRisco.Location = new System.Drawing.Point(287, 78);
            this.lblRisco.Name = "lblRisco";
            this.lblRisco.Size = new System.Drawing.Size(162, 21);
            this.lblRisco.TabIndex = 139;
            this.lblRisco.Text = "Risco";
            // 
            // cboRisco
            // 
            this.cboRisco.DataSourceInformation = null;
            this.cboRisco.Location = new System.Drawing.Point(449, 78);
            this.cboRisco.Name = "cboRisco";
            this.cboRisco.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboRisco.Properties.Appearance.Options.UseFont = true;
            this.cboRisco.Properties.AutoHeight = false;
            this.cboRisco.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.cboRisco.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboRisco.ShowTextCombo = global::Nampula.UI.eShowTextCombo.ShowValue;
            this.cboRisco.Size = new System.Drawing.Size(140, 21);
            this.cboRisco.TabIndex = 164;
            this.cboRisco.ValueAlign = global::Nampula.UI.eValueAlign.Left;
            // 
            // spliContainer3
            // 
            this.spliContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spliContainer3.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            this.spliContainer3.Horizontal = false;
            this.spliContainer3.Location = new System.Drawing.Point(12, 123);
            this.spliContainer3.Name = "spliContainer3";
            // 
            // spliContainer3.Panel1
            // 
            this.spliContainer3.Panel1.Controls.Add(this.grdAdministracoesScore);
            this.spliContainer3.Panel1.Text = "Panel1";
            // 
            // spliContainer3.Panel2
            // 
            this.spliContainer3.Panel2.Controls.Add(this.tblScore);
            this.spliContainer3.Panel2.Text = "Panel2";
            this.spliContainer3.Size = new System.Drawing.Size(1297, 410);
            this.spliContainer3.SplitterPosition = 195;
            this.spliContainer3.TabIndex = 17;
            this.spliContainer3.Text = "spliContainer3";
            // 
            // grdAdministracoesScore
            // 
            this.grdAdministracoesScore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAdministracoesScore.DontSavePosition = false;
            this.grdAdministracoesScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdAdministracoesScore.Location = new System.Drawing.Point(0, 0);
            this.grdAdministracoesScore.MainView = this.viewAdministracoesScore;
            this.grdAdministracoesScore.Name = "grdAdministracoesScore";
            this.grdAdministracoesScore.Size = new System.Drawing.Size(1297, 195);
            this.grdAdministracoesScore.TabIndex = 18;
            this.grdAdministracoesScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewAdministracoesScore,
            this.gridView1,
            this.gridView2,
            this.gridView3,
            this.gridView4,
            this.gridView5});
            // 
            // viewAdministracoesScore
            // 
            this.viewAdministracoesScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdministracoesScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewAdministracoesScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewAdministracoesScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewAdministracoesScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdministracoesScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewAdministracoesScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewAdministracoesScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewAdministracoesScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdministracoesScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewAdministracoesScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewAdministracoesScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewAdministracoesScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdministracoesScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewAdministracoesScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewAdministracoesScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewAdministracoesScore.DetailHeight = 323;
            this.viewAdministracoesScore.GridControl = this.grdAdministracoesScore;
            this.viewAdministracoesScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewAdministracoesScore.Name = "viewAdministracoesScore";
            this.viewAdministracoesScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewAdministracoesScore.OptionsView.ColumnAutoWidth = false;
            this.viewAdministracoesScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView1
            // 
            this.gridView1.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView1.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView1.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView1.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView1.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView1.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView1.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView1.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView1.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView1.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView1.DetailHeight = 323;
            this.gridView1.GridControl = this.grdAdministracoesScore;
            this.gridView1.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridView2
            // 
            this.gridView2.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView2.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridView2.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView2.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView2.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView2.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView2.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView2.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView2.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView2.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridView2.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView2.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView2.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView2.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView2.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView2.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView2.DetailHeight = 323;
            this.gridView2.GridControl = this.grdAdministracoesScore;
            this.gridView2.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsDetail.EnableMasterViewMode = false;
            this.gridView2.OptionsView.ColumnAutoWidth = false;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // gridView3
            // 
            this.gridView3.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView3.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridView3.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView3.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView3.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView3.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView3.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView3.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView3.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView3.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridView3.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView3.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView3.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView3.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView3.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView3.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView3.DetailHeight = 323;
            this.gridView3.GridControl = this.grdAdministracoesScore;
            this.gridView3.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsDetail.EnableMasterViewMode = false;
            this.gridView3.OptionsView.ColumnAutoWidth = false;
            this.gridView3.OptionsView.ShowGroupPanel = false;
            // 
            // gridView4
            // 
            this.gridView4.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView4.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridView4.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView4.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView4.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView4.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView4.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView4.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView4.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView4.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridView4.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView4.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView4.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView4.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView4.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView4.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView4.DetailHeight = 323;
            this.gridView4.GridControl = this.grdAdministracoesScore;
            this.gridView4.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.gridView4.Name = "gridView4";
            this.gridView4.OptionsDetail.EnableMasterViewMode = false;
            this.gridView4.OptionsView.ColumnAutoWidth = false;
            this.gridView4.OptionsView.ShowGroupPanel = false;
            // 
            // gridView5
            // 
            this.gridView5.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView5.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridView5.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView5.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView5.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView5.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView5.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView5.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView5.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView5.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridView5.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView5.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView5.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.gridView5.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView5.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView5.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView5.DetailHeight = 323;
            this.gridView5.GridControl = this.grdAdministracoesScore;
            this.gridView5.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.gridView5.Name = "gridView5";
            this.gridView5.OptionsDetail.EnableMasterViewMode = false;
            this.gridView5.OptionsView.ColumnAutoWidth = false;
            this.gridView5.OptionsView.ShowGroupPanel = false;
            // 
            // tblScore
            // 
            this.tblScore.AppearancePage.Header.Options.UseTextOptions = true;
            this.tblScore.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tblScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblScore.Location = new System.Drawing.Point(0, 0);
            this.tblScore.Name = "tblScore";
            this.tblScore.SelectedTabPage = this.tblCadastro;
            this.tblScore.Size = new System.Drawing.Size(1297, 209);
            this.tblScore.TabIndex = 215;
            this.tblScore.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tblCadastro,
            this.tblCobEmAberto,
            this.tblProtesto,
            this.tblDebito,
            this.tblAtividade,
            this.tblEmpresa,
            this.tblSocio,
            this.tblEndereco,
            this.tblContato,
            this.tblUltimaConsulta,
            this.tbEmpresasAntecessoras,
            this.tbFaturamentoPositivo,
            this.tbParticipacoes,
            this.tbJsonDeRetorno});
            this.tblScore.TabPageWidth = 100;
            // 
            // tblCadastro
            // 
            this.tblCadastro.Controls.Add(this.grdCadastroScore);
            this.tblCadastro.Name = "tblCadastro";
            this.tblCadastro.Size = new System.Drawing.Size(1290, 182);
            this.tblCadastro.Text = "Cadastro";
            // 
            // grdCadastroScore
            // 
            this.grdCadastroScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdCadastroScore.DontSavePosition = false;
            this.grdCadastroScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdCadastroScore.Location = new System.Drawing.Point(0, 0);
            this.grdCadastroScore.MainView = this.viewCadastroScore;
            this.grdCadastroScore.Name = "grdCadastroScore";
            this.grdCadastroScore.Size = new System.Drawing.Size(1290, 182);
            this.grdCadastroScore.TabIndex = 15;
            this.grdCadastroScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewCadastroScore,
            this.gridView15});
            // 
            // viewCadastroScore
            // 
            this.viewCadastroScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCadastroScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewCadastroScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewCadastroScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewCadastroScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCadastroScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewCadastroScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewCadastroScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewCadastroScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCadastroScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewCadastroScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewCadastroScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewCadastroScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCadastroScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewCadastroScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewCadastroScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewCadastroScore.DetailHeight = 323;
            this.viewCadastroScore.GridControl = this.grdCadastroScore;
            this.viewCadastroScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewCadastroScore.Name = "viewCadastroScore";
            this.viewCadastroScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewCadastroScore.OptionsView.ColumnAutoWidth = false;
            this.viewCadastroScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView15
            // 
            this.gridView15.GridControl = this.grdCadastroScore;
            this.gridView15.Name = "gridView15";
            // 
            // tblCobEmAberto
            // 
            this.tblCobEmAberto.Controls.Add(this.grdCobEmAberto);
            this.tblCobEmAberto.Name = "tblCobEmAberto";
            this.tblCobEmAberto.Size = new System.Drawing.Size(1295, 181);
            this.tblCobEmAberto.Text = "Cobrança em Aberto";
            // 
            // grdCobEmAberto
            // 
            this.grdCobEmAberto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdCobEmAberto.DontSavePosition = false;
            this.grdCobEmAberto.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdCobEmAberto.Location = new System.Drawing.Point(-3, -4);
            this.grdCobEmAberto.MainView = this.viewCobEmAberto;
            this.grdCobEmAberto.Name = "grdCobEmAberto";
            this.grdCobEmAberto.Size = new System.Drawing.Size(1297, 194);
            this.grdCobEmAberto.TabIndex = 19;
            this.grdCobEmAberto.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewCobEmAberto,
            this.gridView14});
            // 
            // viewCobEmAberto
            // 
            this.viewCobEmAberto.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCobEmAberto.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewCobEmAberto.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewCobEmAberto.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewCobEmAberto.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCobEmAberto.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewCobEmAberto.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewCobEmAberto.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewCobEmAberto.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCobEmAberto.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewCobEmAberto.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewCobEmAberto.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewCobEmAberto.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewCobEmAberto.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewCobEmAberto.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewCobEmAberto.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewCobEmAberto.DetailHeight = 323;
            this.viewCobEmAberto.GridControl = this.grdCobEmAberto;
            this.viewCobEmAberto.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewCobEmAberto.Name = "viewCobEmAberto";
            this.viewCobEmAberto.OptionsDetail.EnableMasterViewMode = false;
            this.viewCobEmAberto.OptionsView.ColumnAutoWidth = false;
            this.viewCobEmAberto.OptionsView.ShowGroupPanel = false;
            // 
            // gridView14
            // 
            this.gridView14.GridControl = this.grdCobEmAberto;
            this.gridView14.Name = "gridView14";
            // 
            // tblProtesto
            // 
            this.tblProtesto.Appearance.PageClient.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tblProtesto.Appearance.PageClient.Options.UseBackColor = true;
            this.tblProtesto.Controls.Add(this.grdProtestosScore);
            this.tblProtesto.Name = "tblProtesto";
            this.tblProtesto.Padding = new System.Windows.Forms.Padding(3);
            this.tblProtesto.Size = new System.Drawing.Size(1295, 181);
            this.tblProtesto.Text = "Protesto";
            // 
            // grdProtestosScore
            // 
            this.grdProtestosScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdProtestosScore.DontSavePosition = false;
            this.grdProtestosScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdProtestosScore.Location = new System.Drawing.Point(3, 3);
            this.grdProtestosScore.MainView = this.viewProtestosScore;
            this.grdProtestosScore.Name = "grdProtestosScore";
            this.grdProtestosScore.Size = new System.Drawing.Size(1289, 175);
            this.grdProtestosScore.TabIndex = 14;
            this.grdProtestosScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewProtestosScore,
            this.gridView13});
            // 
            // viewProtestosScore
            // 
            this.viewProtestosScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtestosScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewProtestosScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewProtestosScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewProtestosScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtestosScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewProtestosScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewProtestosScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewProtestosScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtestosScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewProtestosScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewProtestosScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewProtestosScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtestosScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewProtestosScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewProtestosScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewProtestosScore.DetailHeight = 323;
            this.viewProtestosScore.GridControl = this.grdProtestosScore;
            this.viewProtestosScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewProtestosScore.Name = "viewProtestosScore";
            this.viewProtestosScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewProtestosScore.OptionsView.ColumnAutoWidth = false;
            this.viewProtestosScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView13
            // 
            this.gridView13.GridControl = this.grdProtestosScore;
            this.gridView13.Name = "gridView13";
            // 
            // tblDebito
            // 
            this.tblDebito.Controls.Add(this.grdDebitoScore);
            this.tblDebito.Name = "tblDebito";
            this.tblDebito.Size = new System.Drawing.Size(1295, 181);
            this.tblDebito.Text = "Débito";
            // 
            // grdDebitoScore
            // 
            this.grdDebitoScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdDebitoScore.DontSavePosition = false;
            this.grdDebitoScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdDebitoScore.Location = new System.Drawing.Point(0, 0);
            this.grdDebitoScore.MainView = this.viewDebitoScore;
            this.grdDebitoScore.Name = "grdDebitoScore";
            this.grdDebitoScore.Size = new System.Drawing.Size(1295, 181);
            this.grdDebitoScore.TabIndex = 15;
            this.grdDebitoScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewDebitoScore,
            this.gridView12});
            // 
            // viewDebitoScore
            // 
            this.viewDebitoScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewDebitoScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewDebitoScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewDebitoScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewDebitoScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewDebitoScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewDebitoScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewDebitoScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewDebitoScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewDebitoScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewDebitoScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewDebitoScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewDebitoScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewDebitoScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewDebitoScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewDebitoScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewDebitoScore.DetailHeight = 323;
            this.viewDebitoScore.GridControl = this.grdDebitoScore;
            this.viewDebitoScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewDebitoScore.Name = "viewDebitoScore";
            this.viewDebitoScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewDebitoScore.OptionsView.ColumnAutoWidth = false;
            this.viewDebitoScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView12
            // 
            this.gridView12.GridControl = this.grdDebitoScore;
            this.gridView12.Name = "gridView12";
            // 
            // tblAtividade
            // 
            this.tblAtividade.Controls.Add(this.grdAtividadeScore);
            this.tblAtividade.Name = "tblAtividade";
            this.tblAtividade.Size = new System.Drawing.Size(1295, 181);
            this.tblAtividade.Text = "Atividade";
            // 
            // grdAtividadeScore
            // 
            this.grdAtividadeScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdAtividadeScore.DontSavePosition = false;
            this.grdAtividadeScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdAtividadeScore.Location = new System.Drawing.Point(0, 0);
            this.grdAtividadeScore.MainView = this.viewAtividadeScore;
            this.grdAtividadeScore.Name = "grdAtividadeScore";
            this.grdAtividadeScore.Size = new System.Drawing.Size(1295, 181);
            this.grdAtividadeScore.TabIndex = 15;
            this.grdAtividadeScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewAtividadeScore,
            this.gridView11});
            // 
            // viewAtividadeScore
            // 
            this.viewAtividadeScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAtividadeScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewAtividadeScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewAtividadeScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewAtividadeScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAtividadeScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewAtividadeScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewAtividadeScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewAtividadeScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAtividadeScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewAtividadeScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewAtividadeScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewAtividadeScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAtividadeScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewAtividadeScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewAtividadeScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewAtividadeScore.DetailHeight = 323;
            this.viewAtividadeScore.GridControl = this.grdAtividadeScore;
            this.viewAtividadeScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewAtividadeScore.Name = "viewAtividadeScore";
            this.viewAtividadeScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewAtividadeScore.OptionsView.ColumnAutoWidth = false;
            this.viewAtividadeScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView11
            // 
            this.gridView11.GridControl = this.grdAtividadeScore;
            this.gridView11.Name = "gridView11";
            // 
            // tblEmpresa
            // 
            this.tblEmpresa.Controls.Add(this.grdEmpresaScore);
            this.tblEmpresa.Name = "tblEmpresa";
            this.tblEmpresa.Size = new System.Drawing.Size(1295, 181);
            this.tblEmpresa.Text = "Empresa";
            // 
            // grdEmpresaScore
            // 
            this.grdEmpresaScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdEmpresaScore.DontSavePosition = false;
            this.grdEmpresaScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdEmpresaScore.Location = new System.Drawing.Point(0, 0);
            this.grdEmpresaScore.MainView = this.viewEmpresaScore;
            this.grdEmpresaScore.Name = "grdEmpresaScore";
            this.grdEmpresaScore.Size = new System.Drawing.Size(1295, 181);
            this.grdEmpresaScore.TabIndex = 15;
            this.grdEmpresaScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewEmpresaScore,
            this.gridView10});
            // 
            // viewEmpresaScore
            // 
            this.viewEmpresaScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewEmpresaScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewEmpresaScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewEmpresaScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewEmpresaScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewEmpresaScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewEmpresaScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewEmpresaScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewEmpresaScore.DetailHeight = 323;
            this.viewEmpresaScore.GridControl = this.grdEmpresaScore;
            this.viewEmpresaScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewEmpresaScore.Name = "viewEmpresaScore";
            this.viewEmpresaScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewEmpresaScore.OptionsView.ColumnAutoWidth = false;
            this.viewEmpresaScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView10
            // 
            this.gridView10.GridControl = this.grdEmpresaScore;
            this.gridView10.Name = "gridView10";
            // 
            // tblSocio
            // 
            this.tblSocio.Controls.Add(this.grdSocioScore);
            this.tblSocio.Name = "tblSocio";
            this.tblSocio.Size = new System.Drawing.Size(1295, 181);
            this.tblSocio.Text = "Sócio";
            // 
            // grdSocioScore
            // 
            this.grdSocioScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSocioScore.DontSavePosition = false;
            this.grdSocioScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdSocioScore.Location = new System.Drawing.Point(0, 0);
            this.grdSocioScore.MainView = this.viewSocioScore;
            this.grdSocioScore.Name = "grdSocioScore";
            this.grdSocioScore.Size = new System.Drawing.Size(1295, 181);
            this.grdSocioScore.TabIndex = 15;
            this.grdSocioScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewSocioScore,
            this.gridView9});
            // 
            // viewSocioScore
            // 
            this.viewSocioScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewSocioScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewSocioScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewSocioScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewSocioScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewSocioScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewSocioScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewSocioScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewSocioScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewSocioScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewSocioScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewSocioScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewSocioScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewSocioScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewSocioScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewSocioScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewSocioScore.DetailHeight = 323;
            this.viewSocioScore.GridControl = this.grdSocioScore;
            this.viewSocioScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewSocioScore.Name = "viewSocioScore";
            this.viewSocioScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewSocioScore.OptionsView.ColumnAutoWidth = false;
            this.viewSocioScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView9
            // 
            this.gridView9.GridControl = this.grdSocioScore;
            this.gridView9.Name = "gridView9";
            // 
            // tblEndereco
            // 
            this.tblEndereco.Controls.Add(this.grdEnderecoScore);
            this.tblEndereco.Name = "tblEndereco";
            this.tblEndereco.Size = new System.Drawing.Size(1295, 181);
            this.tblEndereco.Text = "Endereço";
            // 
            // grdEnderecoScore
            // 
            this.grdEnderecoScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdEnderecoScore.DontSavePosition = false;
            this.grdEnderecoScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdEnderecoScore.Location = new System.Drawing.Point(0, 0);
            this.grdEnderecoScore.MainView = this.viewEnderecoScore;
            this.grdEnderecoScore.Name = "grdEnderecoScore";
            this.grdEnderecoScore.Size = new System.Drawing.Size(1295, 181);
            this.grdEnderecoScore.TabIndex = 15;
            this.grdEnderecoScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewEnderecoScore,
            this.gridView8});
            // 
            // viewEnderecoScore
            // 
            this.viewEnderecoScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEnderecoScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewEnderecoScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewEnderecoScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewEnderecoScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEnderecoScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewEnderecoScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewEnderecoScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewEnderecoScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEnderecoScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewEnderecoScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewEnderecoScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewEnderecoScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEnderecoScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewEnderecoScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewEnderecoScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewEnderecoScore.DetailHeight = 323;
            this.viewEnderecoScore.GridControl = this.grdEnderecoScore;
            this.viewEnderecoScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewEnderecoScore.Name = "viewEnderecoScore";
            this.viewEnderecoScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewEnderecoScore.OptionsView.ColumnAutoWidth = false;
            this.viewEnderecoScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView8
            // 
            this.gridView8.GridControl = this.grdEnderecoScore;
            this.gridView8.Name = "gridView8";
            // 
            // tblContato
            // 
            this.tblContato.Controls.Add(this.grdContatoScore);
            this.tblContato.Name = "tblContato";
            this.tblContato.Size = new System.Drawing.Size(1295, 181);
            this.tblContato.Text = "Contato";
            // 
            // grdContatoScore
            // 
            this.grdContatoScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdContatoScore.DontSavePosition = false;
            this.grdContatoScore.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdContatoScore.Location = new System.Drawing.Point(0, 0);
            this.grdContatoScore.MainView = this.viewContatoScore;
            this.grdContatoScore.Name = "grdContatoScore";
            this.grdContatoScore.Size = new System.Drawing.Size(1295, 181);
            this.grdContatoScore.TabIndex = 15;
            this.grdContatoScore.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewContatoScore,
            this.gridView7});
            // 
            // viewContatoScore
            // 
            this.viewContatoScore.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewContatoScore.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewContatoScore.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewContatoScore.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewContatoScore.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewContatoScore.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewContatoScore.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewContatoScore.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewContatoScore.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewContatoScore.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewContatoScore.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewContatoScore.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewContatoScore.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewContatoScore.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewContatoScore.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewContatoScore.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewContatoScore.DetailHeight = 323;
            this.viewContatoScore.GridControl = this.grdContatoScore;
            this.viewContatoScore.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewContatoScore.Name = "viewContatoScore";
            this.viewContatoScore.OptionsDetail.EnableMasterViewMode = false;
            this.viewContatoScore.OptionsView.ColumnAutoWidth = false;
            this.viewContatoScore.OptionsView.ShowGroupPanel = false;
            // 
            // gridView7
            // 
            this.gridView7.GridControl = this.grdContatoScore;
            this.gridView7.Name = "gridView7";
            // 
            // tblUltimaConsulta
            // 
            this.tblUltimaConsulta.Controls.Add(this.grdUltimaConsulta);
            this.tblUltimaConsulta.Name = "tblUltimaConsulta";
            this.tblUltimaConsulta.Size = new System.Drawing.Size(1295, 181);
            this.tblUltimaConsulta.Text = "Últimas Consultas";
            // 
            // grdUltimaConsulta
            // 
            this.grdUltimaConsulta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdUltimaConsulta.DontSavePosition = false;
            this.grdUltimaConsulta.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdUltimaConsulta.Location = new System.Drawing.Point(0, 0);
            this.grdUltimaConsulta.MainView = this.viewUltimaConsulta;
            this.grdUltimaConsulta.Name = "grdUltimaConsulta";
            this.grdUltimaConsulta.Size = new System.Drawing.Size(1295, 181);
            this.grdUltimaConsulta.TabIndex = 16;
            this.grdUltimaConsulta.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewUltimaConsulta,
            this.gridView6});
            // 
            // viewUltimaConsulta
            // 
            this.viewUltimaConsulta.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewUltimaConsulta.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewUltimaConsulta.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewUltimaConsulta.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewUltimaConsulta.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewUltimaConsulta.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewUltimaConsulta.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewUltimaConsulta.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewUltimaConsulta.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewUltimaConsulta.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewUltimaConsulta.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewUltimaConsulta.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewUltimaConsulta.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewUltimaConsulta.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewUltimaConsulta.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewUltimaConsulta.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewUltimaConsulta.DetailHeight = 323;
            this.viewUltimaConsulta.GridControl = this.grdUltimaConsulta;
            this.viewUltimaConsulta.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewUltimaConsulta.Name = "viewUltimaConsulta";
            this.viewUltimaConsulta.OptionsDetail.EnableMasterViewMode = false;
            this.viewUltimaConsulta.OptionsView.ColumnAutoWidth = false;
            this.viewUltimaConsulta.OptionsView.ShowGroupPanel = false;
            // 
            // gridView6
            // 
            this.gridView6.GridControl = this.grdUltimaConsulta;
            this.gridView6.Name = "gridView6";
            // 
            // tbEmpresasAntecessoras
            // 
            this.tbEmpresasAntecessoras.Controls.Add(this.grdEmpresaAntecessora);
            this.tbEmpresasAntecessoras.Name = "tbEmpresasAntecessoras";
            this.tbEmpresasAntecessoras.Size = new System.Drawing.Size(1295, 181);
            this.tbEmpresasAntecessoras.TabPageWidth = 125;
            this.tbEmpresasAntecessoras.Text = "Empresas Antecessoras";
            // 
            // grdEmpresaAntecessora
            // 
            this.grdEmpresaAntecessora.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdEmpresaAntecessora.DontSavePosition = false;
            this.grdEmpresaAntecessora.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdEmpresaAntecessora.Location = new System.Drawing.Point(0, 0);
            this.grdEmpresaAntecessora.MainView = this.viewEmpresaAntecessora;
            this.grdEmpresaAntecessora.Name = "grdEmpresaAntecessora";
            this.grdEmpresaAntecessora.Size = new System.Drawing.Size(1295, 181);
            this.grdEmpresaAntecessora.TabIndex = 17;
            this.grdEmpresaAntecessora.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewEmpresaAntecessora});
            // 
            // viewEmpresaAntecessora
            // 
            this.viewEmpresaAntecessora.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaAntecessora.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaAntecessora.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewEmpresaAntecessora.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewEmpresaAntecessora.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaAntecessora.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaAntecessora.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewEmpresaAntecessora.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewEmpresaAntecessora.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaAntecessora.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaAntecessora.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewEmpresaAntecessora.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewEmpresaAntecessora.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewEmpresaAntecessora.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewEmpresaAntecessora.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewEmpresaAntecessora.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewEmpresaAntecessora.DetailHeight = 323;
            this.viewEmpresaAntecessora.GridControl = this.grdEmpresaAntecessora;
            this.viewEmpresaAntecessora.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewEmpresaAntecessora.Name = "viewEmpresaAntecessora";
            this.viewEmpresaAntecessora.OptionsDetail.EnableMasterViewMode = false;
            this.viewEmpresaAntecessora.OptionsView.ColumnAutoWidth = false;
            this.viewEmpresaAntecessora.OptionsView.ShowGroupPanel = false;
            // 
            // tbFaturamentoPositivo
            // 
            this.tbFaturamentoPositivo.Controls.Add(this.grdFaturamentoPositivo);
            this.tbFaturamentoPositivo.Name = "tbFaturamentoPositivo";
            this.tbFaturamentoPositivo.Size = new System.Drawing.Size(1295, 181);
            this.tbFaturamentoPositivo.TabPageWidth = 125;
            this.tbFaturamentoPositivo.Text = "Faturamento Positivo";
            // 
            // grdFaturamentoPositivo
            // 
            this.grdFaturamentoPositivo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdFaturamentoPositivo.DontSavePosition = false;
            this.grdFaturamentoPositivo.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdFaturamentoPositivo.Location = new System.Drawing.Point(0, 0);
            this.grdFaturamentoPositivo.MainView = this.viewFaturamentoPositivo;
            this.grdFaturamentoPositivo.Name = "grdFaturamentoPositivo";
            this.grdFaturamentoPositivo.Size = new System.Drawing.Size(1295, 181);
            this.grdFaturamentoPositivo.TabIndex = 18;
            this.grdFaturamentoPositivo.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewFaturamentoPositivo});
            // 
            // viewFaturamentoPositivo
            // 
            this.viewFaturamentoPositivo.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewFaturamentoPositivo.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewFaturamentoPositivo.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewFaturamentoPositivo.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewFaturamentoPositivo.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewFaturamentoPositivo.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewFaturamentoPositivo.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewFaturamentoPositivo.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewFaturamentoPositivo.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewFaturamentoPositivo.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewFaturamentoPositivo.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewFaturamentoPositivo.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewFaturamentoPositivo.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewFaturamentoPositivo.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewFaturamentoPositivo.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewFaturamentoPositivo.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewFaturamentoPositivo.DetailHeight = 323;
            this.viewFaturamentoPositivo.GridControl = this.grdFaturamentoPositivo;
            this.viewFaturamentoPositivo.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewFaturamentoPositivo.Name = "viewFaturamentoPositivo";
            this.viewFaturamentoPositivo.OptionsDetail.EnableMasterViewMode = false;
            this.viewFaturamentoPositivo.OptionsView.ColumnAutoWidth = false;
            this.viewFaturamentoPositivo.OptionsView.ShowGroupPanel = false;
            // 
            // tbParticipacoes
            // 
            this.tbParticipacoes.Controls.Add(this.grdParticipacoes);
            this.tbParticipacoes.Name = "tbParticipacoes";
            this.tbParticipacoes.Size = new System.Drawing.Size(1290, 182);
            this.tbParticipacoes.Text = "Participações";
            // 
            // grdParticipacoes
            // 
            this.grdParticipacoes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdParticipacoes.DontSavePosition = false;
            this.grdParticipacoes.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdParticipacoes.Location = new System.Drawing.Point(0, 0);
            this.grdParticipacoes.MainView = this.viewParticipacoes;
            this.grdParticipacoes.Name = "grdParticipacoes";
            this.grdParticipacoes.Size = new System.Drawing.Size(1290, 182);
            this.grdParticipacoes.TabIndex = 16;
            this.grdParticipacoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewParticipacoes,
            this.gridView17});
            // 
            // viewParticipacoes
            // 
            this.viewParticipacoes.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParticipacoes.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewParticipacoes.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewParticipacoes.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewParticipacoes.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParticipacoes.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewParticipacoes.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewParticipacoes.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewParticipacoes.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParticipacoes.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewParticipacoes.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewParticipacoes.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewParticipacoes.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParticipacoes.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewParticipacoes.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewParticipacoes.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewParticipacoes.DetailHeight = 323;
            this.viewParticipacoes.GridControl = this.grdParticipacoes;
            this.viewParticipacoes.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewParticipacoes.Name = "viewParticipacoes";
            this.viewParticipacoes.OptionsDetail.EnableMasterViewMode = false;
            this.viewParticipacoes.OptionsView.ColumnAutoWidth = false;
            this.viewParticipacoes.OptionsView.ShowGroupPanel = false;
            // 
            // gridView17
            // 
            this.gridView17.GridControl = this.grdParticipacoes;
            this.gridView17.Name = "gridView17";
            // 
            // tbJsonDeRetorno
            // 
            this.tbJsonDeRetorno.Controls.Add(this.txtJsonDeRetorno);
            this.tbJsonDeRetorno.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tbJsonDeRetorno.Name = "tbJsonDeRetorno";
            this.tbJsonDeRetorno.Size = new System.Drawing.Size(1295, 181);
            this.tbJsonDeRetorno.Text = "JSON de Retorno";
            // 
            // txtJsonDeRetorno
            // 
            this.txtJsonDeRetorno.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtJsonDeRetorno.DataSourceInformation = null;
            this.txtJsonDeRetorno.Location = new System.Drawing.Point(-3, 0);
            this.txtJsonDeRetorno.Name = "txtJsonDeRetorno";
            this.txtJsonDeRetorno.Size = new System.Drawing.Size(1294, 191);
            this.txtJsonDeRetorno.TabIndex = 12;
            // 
            // lbEntidade
            // 
            this.lbEntidade.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.lbEntidade.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.lbEntidade.LinkedTo = this.cboEntidade;
            this.lbEntidade.Location = new System.Drawing.Point(9, 78);
            this.lbEntidade.Name = "lbEntidade";
            this.lbEntidade.Size = new System.Drawing.Size(132, 21);
            this.lbEntidade.TabIndex = 141;
            this.lbEntidade.Text = "Convênio";
            // 
            // cboEntidade
            // 
            this.cboEntidade.DataSourceInformation = null;
            this.cboEntidade.Location = new System.Drawing.Point(141, 78);
            this.cboEntidade.Name = "cboEntidade";
            this.cboEntidade.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboEntidade.Properties.Appearance.Options.UseFont = true;
            this.cboEntidade.Properties.AutoHeight = false;
            this.cboEntidade.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.cboEntidade.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboEntidade.ShowTextCombo = global::Nampula.UI.eShowTextCombo.ShowValue;
            this.cboEntidade.Size = new System.Drawing.Size(140, 21);
            this.cboEntidade.TabIndex = 163;
            this.cboEntidade.ValueAlign = global::Nampula.UI.eValueAlign.Left;
            // 
            // ConvenioLinkedButton
            // 
            this.ConvenioLinkedButton.LinkedTo = null;
            this.ConvenioLinkedButton.Location = new System.Drawing.Point(115, 9);
            this.ConvenioLinkedButton.Name = "ConvenioLinkedButton";
            this.ConvenioLinkedButton.Size = new System.Drawing.Size(16, 12);
            this.ConvenioLinkedButton.TabIndex = 167;
            this.ConvenioLinkedButton.Text = "linkedButton1";
            this.ConvenioLinkedButton.Click += new System.EventHandler(this.ConvenioLinkedButton_Click);
            // 
            // cboConvenio
            // 
            this.cboConvenio.DataSourceInformation = null;
            this.cboConvenio.Location = new System.Drawing.Point(141, 9);
            this.cboConvenio.Name = "cboConvenio";
            this.cboConvenio.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboConvenio.Properties.Appearance.Options.UseFont = true;
            this.cboConvenio.Properties.AutoHeight = false;
            this.cboConvenio.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.cboConvenio.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboConvenio.ShowTextCombo = global::Nampula.UI.eShowTextCombo.ShowDescription;
            this.cboConvenio.Size = new System.Drawing.Size(448, 17);
            this.cboConvenio.TabIndex = 166;
            this.cboConvenio.ValueAlign = global::Nampula.UI.eValueAlign.Left;
            // 
            // lblConvenio
            // 
            this.lblConvenio.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.lblConvenio.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.lblConvenio.LinkedTo = this.cboConvenio;
            this.lblConvenio.Location = new System.Drawing.Point(9, 9);
            this.lblConvenio.Name = "lblConvenio";
            this.lblConvenio.Size = new System.Drawing.Size(132, 17);
            this.lblConvenio.TabIndex = 165;
            this.lblConvenio.Text = "Convênio";
            // 
            // txtConsultaAte
            // 
            this.txtConsultaAte.DataSourceInformation = null;
            this.txtConsultaAte.EditValue = null;
            this.txtConsultaAte.Location = new System.Drawing.Point(449, 53);
            this.txtConsultaAte.Name = "txtConsultaAte";
            this.txtConsultaAte.Properties.Appearance.Options.UseTextOptions = true;
            this.txtConsultaAte.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaAte.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtConsultaAte.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaAte.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtConsultaAte.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaAte.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtConsultaAte.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtConsultaAte.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.txtConsultaAte.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtConsultaAte.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtConsultaAte.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.txtConsultaAte.Properties.MaskSettings.Set("allowBlankInput", true);
            this.txtConsultaAte.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            this.txtConsultaAte.Properties.MaskSettings.Set("showPlaceholders", false);
            this.txtConsultaAte.Size = new System.Drawing.Size(140, 20);
            this.txtConsultaAte.TabIndex = 170;
            // 
            // staticText7
            // 
            this.staticText7.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.staticText7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText7.LinkedTo = this.txtConsultaAte;
            this.staticText7.Location = new System.Drawing.Point(287, 53);
            this.staticText7.Name = "staticText7";
            this.staticText7.Size = new System.Drawing.Size(162, 20);
            this.staticText7.TabIndex = 169;
            this.staticText7.Text = "Até";
            // 
            // btnRelatorio
            // 
            this.btnRelatorio.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnRelatorio.Location = new System.Drawing.Point(1121, 547);
            this.btnRelatorio.Name = "btnRelatorio";
            this.btnRelatorio.Size = new System.Drawing.Size(91, 23);
            this.btnRelatorio.TabIndex = 171;
            this.btnRelatorio.Text = "Relatório";
            this.btnRelatorio.Click += new System.EventHandler(this.btnRelatorio_Click);
            // 
            // txtCpfCnpj
            // 
            this.txtCpfCnpj.DataSourceInformation = null;
            this.txtCpfCnpj.DecimalPlaces = 0;
            this.txtCpfCnpj.Location = new System.Drawing.Point(141, 105);
            this.txtCpfCnpj.Name = "txtCpfCnpj";
            this.txtCpfCnpj.Properties.AllowMouseWheel = false;
            this.txtCpfCnpj.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtCpfCnpj.Properties.Appearance.Options.UseFont = true;
            this.txtCpfCnpj.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCpfCnpj.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtCpfCnpj.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtCpfCnpj.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtCpfCnpj.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtCpfCnpj.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtCpfCnpj.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtCpfCnpj.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtCpfCnpj.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtCpfCnpj.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtCpfCnpj.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtCpfCnpj.Properties.AutoHeight = false;
            this.txtCpfCnpj.Properties.DisplayFormat.FormatString = "n0";
            this.txtCpfCnpj.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtCpfCnpj.Properties.EditFormat.FormatString = "n0";
            this.txtCpfCnpj.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtCpfCnpj.Size = new System.Drawing.Size(448, 17);
            this.txtCpfCnpj.TabIndex = 172;
            // 
            // staticText1
            // 
            this.staticText1.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.staticText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText1.LinkedTo = this.txtCpfCnpj;
            this.staticText1.Location = new System.Drawing.Point(9, 105);
            this.staticText1.Name = "staticText1";
            this.staticText1.Size = new System.Drawing.Size(132, 17);
            this.staticText1.TabIndex = 173;
            this.staticText1.Text = "CPF / CNPJ";
            // 
            // cmdCadastrar
            // 
            this.cmdCadastrar.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.cmdCadastrar.Location = new System.Drawing.Point(1024, 547);
            this.cmdCadastrar.Name = "cmdCadastrar";
            this.cmdCadastrar.Size = new System.Drawing.Size(91, 23);
            this.cmdCadastrar.TabIndex = 174;
            this.cmdCadastrar.Text = "Cadastrar";
            this.cmdCadastrar.Click += new System.EventHandler(this.cmdCadastrar_Click);
            // 
            // FormAdministracaoDeCreditoScores
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1321, 582);
            this.Controls.Add(this.cmdCadastrar);
            this.Controls.Add(this.staticText1);
            this.Controls.Add(this.txtCpfCnpj);
            this.Controls.Add(this.btnRelatorio);
            this.Controls.Add(this.txtConsultaAte);
            this.Controls.Add(this.txtConsultaDe);
            this.Controls.Add(this.staticText7);
            this.Controls.Add(this.ConvenioLinkedButton);
            this.Controls.Add(this.cboConvenio);
            this.Controls.Add(this.lblConvenio);
            this.Controls.Add(this.cboRisco);
            this.Controls.Add(this.cboEntidade);
            this.Controls.Add(this.lbEntidade);
            this.Controls.Add(this.spliContainer3);
            this.Controls.Add(this.lblRisco);
            this.Controls.Add(this.parceiroLinkeButton);
            this.Controls.Add(this.btnConsulta);
            this.Controls.Add(this.txtParceiroNome);
            this.Controls.Add(this.lbDataConsulta);
            this.Controls.Add(this.cmdLimpar);
            this.Controls.Add(this.cmdListar);
            this.Controls.Add(this.txtParceiroCodigo);
            this.Controls.Add(this.lbParceiro);
            this.Controls.Add(this.cmdOK);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Text = "Análise de Crédito";
            ((System.ComponentModel.ISupportInitialize)(this.txtParceiroCodigo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaDe.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaDe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParceiroNome.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboRisco.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer3.Panel1)).EndInit();
            this.spliContainer3.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer3.Panel2)).EndInit();
            this.spliContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliContainer3)).EndInit();
            this.spliContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdAdministracoesScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAdministracoesScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tblScore)).EndInit();
            this.tblScore.ResumeLayout(false);
            this.tblCadastro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdCadastroScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCadastroScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView15)).EndInit();
            this.tblCobEmAberto.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdCobEmAberto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCobEmAberto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView14)).EndInit();
            this.tblProtesto.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdProtestosScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewProtestosScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView13)).EndInit();
            this.tblDebito.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdDebitoScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewDebitoScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView12)).EndInit();
            this.tblAtividade.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdAtividadeScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAtividadeScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView11)).EndInit();
            this.tblEmpresa.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdEmpresaScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEmpresaScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView10)).EndInit();
            this.tblSocio.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSocioScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewSocioScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView9)).EndInit();
            this.tblEndereco.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdEnderecoScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEnderecoScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView8)).EndInit();
            this.tblContato.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdContatoScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewContatoScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView7)).EndInit();
            this.tblUltimaConsulta.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdUltimaConsulta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewUltimaConsulta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView6)).EndInit();
            this.tbEmpresasAntecessoras.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdEmpresaAntecessora)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewEmpresaAntecessora)).EndInit();
            this.tbFaturamentoPositivo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFaturamentoPositivo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewFaturamentoPositivo)).EndInit();
            this.tbParticipacoes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdParticipacoes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParticipacoes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView17)).EndInit();
            this.tbJsonDeRetorno.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtJsonDeRetorno.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEntidade.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboConvenio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaAte.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConsultaAte.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCpfCnpj.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
