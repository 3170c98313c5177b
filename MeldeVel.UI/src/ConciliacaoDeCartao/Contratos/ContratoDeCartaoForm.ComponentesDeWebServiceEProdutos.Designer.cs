using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Form
    {
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContratoDeCartaoForm));
            this.wsSenhaEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.wsSenhaEdit.Properties.Appearance.Options.UseFont = true;
            this.wsSenhaEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.wsSenhaEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.wsSenhaEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsSenhaEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.wsSenhaEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.wsSenhaEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.wsSenhaEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.wsSenhaEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.wsSenhaEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsSenhaEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.wsSenhaEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.wsSenhaEdit.Properties.AutoHeight = false;
            this.wsSenhaEdit.Properties.DisplayFormat.FormatString = "n0";
            this.wsSenhaEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsSenhaEdit.Properties.EditFormat.FormatString = "n0";
            this.wsSenhaEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsSenhaEdit.Properties.PasswordChar = '*';
            this.wsSenhaEdit.Size = new System.Drawing.Size(269, 17);
            this.wsSenhaEdit.TabIndex = 8;
            // 
            // cmdAtualizarUrl
            // 
            this.cmdAtualizarUrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdAtualizarUrl.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("cmdAtualizarUrl.ImageOptions.Image")));
            this.cmdAtualizarUrl.Location = new System.Drawing.Point(777, 44);
            this.cmdAtualizarUrl.Name = "cmdAtualizarUrl";
            this.cmdAtualizarUrl.Size = new System.Drawing.Size(24, 23);
            this.cmdAtualizarUrl.TabIndex = 2;
            this.cmdAtualizarUrl.ToolTip = "Buscar Url do Layout";
            this.cmdAtualizarUrl.Click += new System.EventHandler(this.cmdAtualizarUrl_Click);
            // 
            // wsUsuarioStatic
            // 
            this.wsUsuarioStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.wsUsuarioStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.wsUsuarioStatic.LinkedTo = (System.Windows.Forms.Control)this.wsUsuarioEdit;
            this.wsUsuarioStatic.Location = new System.Drawing.Point(5, 125);
            this.wsUsuarioStatic.Name = "wsUsuarioStatic";
            this.wsUsuarioStatic.Size = new System.Drawing.Size(194, 17);
            this.wsUsuarioStatic.TabIndex = 5;
            this.wsUsuarioStatic.Text = "Usuario de Autenticação";
            // 
            // wsUsuarioEdit
            // 
            this.wsUsuarioEdit.DataSourceInformation = null;
            this.wsUsuarioEdit.Location = new System.Drawing.Point(199, 125);
            this.wsUsuarioEdit.Name = "wsUsuarioEdit";
            this.wsUsuarioEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.wsUsuarioEdit.Properties.Appearance.Options.UseFont = true;
            this.wsUsuarioEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.wsUsuarioEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.wsUsuarioEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsUsuarioEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.wsUsuarioEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.wsUsuarioEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.wsUsuarioEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.wsUsuarioEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.wsUsuarioEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsUsuarioEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.wsUsuarioEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.wsUsuarioEdit.Properties.AutoHeight = false;
            this.wsUsuarioEdit.Properties.DisplayFormat.FormatString = "n0";
            this.wsUsuarioEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsUsuarioEdit.Properties.EditFormat.FormatString = "n0";
            this.wsUsuarioEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsUsuarioEdit.Size = new System.Drawing.Size(199, 17);
            this.wsUsuarioEdit.TabIndex = 6;
            // 
            // staticText10
            // 
            this.staticText10.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText10.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.staticText10.LinkedTo = null;
            this.staticText10.Location = new System.Drawing.Point(6, 27);
            this.staticText10.Name = "staticText10";
            this.staticText10.Size = new System.Drawing.Size(171, 17);
            this.staticText10.TabIndex = 0;
            this.staticText10.Text = "Layout do WebService";
            // 
            // wsUrlStatic
            // 
            this.wsUrlStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.wsUrlStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.wsUrlStatic.LinkedTo = (System.Windows.Forms.Control)this.wsUrlEdit;
            this.wsUrlStatic.Location = new System.Drawing.Point(6, 47);
            this.wsUrlStatic.Name = "wsUrlStatic";
            this.wsUrlStatic.Size = new System.Drawing.Size(193, 17);
            this.wsUrlStatic.TabIndex = 0;
            this.wsUrlStatic.Text = "Url Base do WebService";
            // 
            // wsUrlEdit
            // 
            this.wsUrlEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wsUrlEdit.DataSourceInformation = null;
            this.wsUrlEdit.DataType = BoDataType.Inteiro;
            this.wsUrlEdit.Enabled = false;
            this.wsUrlEdit.Location = new System.Drawing.Point(199, 47);
            this.wsUrlEdit.Name = "wsUrlEdit";
            this.wsUrlEdit.Properties.AllowMouseWheel = false;
            this.wsUrlEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.wsUrlEdit.Properties.Appearance.Options.UseFont = true;
            this.wsUrlEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.wsUrlEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.wsUrlEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsUrlEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.wsUrlEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.wsUrlEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.wsUrlEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.wsUrlEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.wsUrlEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsUrlEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.wsUrlEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.wsUrlEdit.Properties.AutoHeight = false;
            this.wsUrlEdit.Properties.DisplayFormat.FormatString = "n0";
            this.wsUrlEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsUrlEdit.Properties.EditFormat.FormatString = "n0";
            this.wsUrlEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsUrlEdit.Properties.MaxLength = 200;
            this.wsUrlEdit.Size = new System.Drawing.Size(572, 17);
            this.wsUrlEdit.TabIndex = 1;
            // 
            // wsChaveAutorizacaoEncryptedDataStatic
            // 
            this.wsChaveAutorizacaoEncryptedDataStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.wsChaveAutorizacaoEncryptedDataStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.wsChaveAutorizacaoEncryptedDataStatic.LinkedTo = (System.Windows.Forms.Control)this.wsChaveAutorizacaoEncryptedDataEdit;
            this.wsChaveAutorizacaoEncryptedDataStatic.Location = new System.Drawing.Point(6, 105);
            this.wsChaveAutorizacaoEncryptedDataStatic.Name = "wsChaveAutorizacaoEncryptedDataStatic";
            this.wsChaveAutorizacaoEncryptedDataStatic.Size = new System.Drawing.Size(193, 17);
            this.wsChaveAutorizacaoEncryptedDataStatic.TabIndex = 3;
            this.wsChaveAutorizacaoEncryptedDataStatic.Text = "Chave de Autorização Encrypted Data";
            this.wsChaveAutorizacaoEncryptedDataStatic.Visible = false;
            // 
            // wsChaveAutorizacaoEncryptedDataEdit
            // 
            this.wsChaveAutorizacaoEncryptedDataEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wsChaveAutorizacaoEncryptedDataEdit.DataSourceInformation = null;
            this.wsChaveAutorizacaoEncryptedDataEdit.DataType = BoDataType.Inteiro;
            this.wsChaveAutorizacaoEncryptedDataEdit.Location = new System.Drawing.Point(199, 105);
            this.wsChaveAutorizacaoEncryptedDataEdit.Name = "wsChaveAutorizacaoEncryptedDataEdit";
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AllowMouseWheel = false;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.Appearance.Options.UseFont = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.AutoHeight = false;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.DisplayFormat.FormatString = "n0";
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.EditFormat.FormatString = "n0";
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsChaveAutorizacaoEncryptedDataEdit.Properties.MaxLength = 200;
            this.wsChaveAutorizacaoEncryptedDataEdit.Size = new System.Drawing.Size(602, 17);
            this.wsChaveAutorizacaoEncryptedDataEdit.TabIndex = 4;
            this.wsChaveAutorizacaoEncryptedDataEdit.Visible = false;
            // 
            // wsChaveAutorizacaoRawDataStatic
            // 
            this.wsChaveAutorizacaoRawDataStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.wsChaveAutorizacaoRawDataStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.wsChaveAutorizacaoRawDataStatic.LinkedTo = (System.Windows.Forms.Control)this.wsChaveAutorizacaoRawDataEdit;
            this.wsChaveAutorizacaoRawDataStatic.Location = new System.Drawing.Point(6, 85);
            this.wsChaveAutorizacaoRawDataStatic.Name = "wsChaveAutorizacaoRawDataStatic";
            this.wsChaveAutorizacaoRawDataStatic.Size = new System.Drawing.Size(193, 17);
            this.wsChaveAutorizacaoRawDataStatic.TabIndex = 3;
            this.wsChaveAutorizacaoRawDataStatic.Text = "Chave de Autorização Raw Data";
            this.wsChaveAutorizacaoRawDataStatic.Visible = false;
            // 
            // wsChaveAutorizacaoRawDataEdit
            // 
            this.wsChaveAutorizacaoRawDataEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wsChaveAutorizacaoRawDataEdit.DataSourceInformation = null;
            this.wsChaveAutorizacaoRawDataEdit.DataType = BoDataType.Inteiro;
            this.wsChaveAutorizacaoRawDataEdit.Location = new System.Drawing.Point(199, 85);
            this.wsChaveAutorizacaoRawDataEdit.Name = "wsChaveAutorizacaoRawDataEdit";
            this.wsChaveAutorizacaoRawDataEdit.Properties.AllowMouseWheel = false;
            this.wsChaveAutorizacaoRawDataEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.wsChaveAutorizacaoRawDataEdit.Properties.Appearance.Options.UseFont = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.wsChaveAutorizacaoRawDataEdit.Properties.AutoHeight = false;
            this.wsChaveAutorizacaoRawDataEdit.Properties.DisplayFormat.FormatString = "n0";
            this.wsChaveAutorizacaoRawDataEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsChaveAutorizacaoRawDataEdit.Properties.EditFormat.FormatString = "n0";
            this.wsChaveAutorizacaoRawDataEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsChaveAutorizacaoRawDataEdit.Properties.MaxLength = 200;
            this.wsChaveAutorizacaoRawDataEdit.Size = new System.Drawing.Size(602, 17);
            this.wsChaveAutorizacaoRawDataEdit.TabIndex = 4;
            this.wsChaveAutorizacaoRawDataEdit.Visible = false;
            // 
            // wsChaveDeAutorizacaoStatic
            // 
            this.wsChaveDeAutorizacaoStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.wsChaveDeAutorizacaoStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.wsChaveDeAutorizacaoStatic.LinkedTo = (System.Windows.Forms.Control)this.wsChaveDeAutorizacaoEdit;
            this.wsChaveDeAutorizacaoStatic.Location = new System.Drawing.Point(6, 65);
            this.wsChaveDeAutorizacaoStatic.Name = "wsChaveDeAutorizacaoStatic";
            this.wsChaveDeAutorizacaoStatic.Size = new System.Drawing.Size(193, 17);
            this.wsChaveDeAutorizacaoStatic.TabIndex = 3;
            this.wsChaveDeAutorizacaoStatic.Text = "Chave de Autorização";
            this.wsChaveDeAutorizacaoStatic.Visible = false;
            // 
            // wsChaveDeAutorizacaoEdit
            // 
            this.wsChaveDeAutorizacaoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wsChaveDeAutorizacaoEdit.DataSourceInformation = null;
            this.wsChaveDeAutorizacaoEdit.DataType = BoDataType.Inteiro;
            this.wsChaveDeAutorizacaoEdit.Location = new System.Drawing.Point(199, 65);
            this.wsChaveDeAutorizacaoEdit.Name = "wsChaveDeAutorizacaoEdit";
            this.wsChaveDeAutorizacaoEdit.Properties.AllowMouseWheel = false;
            this.wsChaveDeAutorizacaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.wsChaveDeAutorizacaoEdit.Properties.Appearance.Options.UseFont = true;
            this.wsChaveDeAutorizacaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.wsChaveDeAutorizacaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.wsChaveDeAutorizacaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.wsChaveDeAutorizacaoEdit.Properties.AutoHeight = false;
            this.wsChaveDeAutorizacaoEdit.Properties.DisplayFormat.FormatString = "n0";
            this.wsChaveDeAutorizacaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsChaveDeAutorizacaoEdit.Properties.EditFormat.FormatString = "n0";
            this.wsChaveDeAutorizacaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.wsChaveDeAutorizacaoEdit.Properties.MaxLength = 200;
            this.wsChaveDeAutorizacaoEdit.Size = new System.Drawing.Size(602, 17);
            this.wsChaveDeAutorizacaoEdit.TabIndex = 4;
            this.wsChaveDeAutorizacaoEdit.Visible = false;
            // 
            // cmdSolicitarAutorizacao
            // 
            this.cmdSolicitarAutorizacao.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdSolicitarAutorizacao.Location = new System.Drawing.Point(734, 253);
            this.cmdSolicitarAutorizacao.Name = "cmdSolicitarAutorizacao";
            this.cmdSolicitarAutorizacao.Size = new System.Drawing.Size(75, 23);
            this.cmdSolicitarAutorizacao.TabIndex = 1;
            this.cmdSolicitarAutorizacao.Text = "Credenciar";
            this.cmdSolicitarAutorizacao.Click += new System.EventHandler(this.cmdSolicitarAutorizacao_Click);
            // 
            // tabConfiguracao
            // 
            this.tabConfiguracao.AccessibleDescription = "";
            this.tabConfiguracao.Controls.Add(this.accountDeterminationTabControl);
            this.tabConfiguracao.Name = "tabConfiguracao";
            this.tabConfiguracao.Padding = new System.Windows.Forms.Padding(3);
            this.tabConfiguracao.Size = new System.Drawing.Size(991, 568);
            this.tabConfiguracao.TabPageWidth = 70;
            this.tabConfiguracao.Text = "Configurações";
            // 
            // accountDeterminationTabControl
            // 
            this.accountDeterminationTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.accountDeterminationTabControl.AppearancePage.Header.Options.UseTextOptions = true;
            this.accountDeterminationTabControl.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.accountDeterminationTabControl.Location = new System.Drawing.Point(12, 6);
            this.accountDeterminationTabControl.Name = "accountDeterminationTabControl";
            this.accountDeterminationTabControl.SelectedTabPage = this.tabProdutos;
            this.accountDeterminationTabControl.Size = new System.Drawing.Size(816, 561);
            this.accountDeterminationTabControl.TabIndex = 113;
            this.accountDeterminationTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabProdutos,
            this.tabLayouts,
            this.tabPontosDeVenda});
            this.accountDeterminationTabControl.TabPageWidth = 100;
            // 
            // tabProdutos
            // 
            this.tabProdutos.Controls.Add(this.grdProdutos);
            this.tabProdutos.Controls.Add(this.cmdCarregaProduto);
            this.tabProdutos.Controls.Add(this.panel2);
            this.tabProdutos.Controls.Add(this.companiesStatic);
            this.tabProdutos.Name = "tabProdutos";
            this.tabProdutos.Size = new System.Drawing.Size(814, 536);
            this.tabProdutos.TabPageWidth = 110;
            this.tabProdutos.Text = "Produtos";
            // 
            // grdProdutos
            // 
            this.grdProdutos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdProdutos.DontSavePosition = false;
            this.grdProdutos.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.grdProdutos.Location = new System.Drawing.Point(0, 35);
            this.grdProdutos.MainView = this.ViewProdutos;
            this.grdProdutos.Name = "grdProdutos";
            this.grdProdutos.Size = new System.Drawing.Size(814, 466);
            this.grdProdutos.TabIndex = 6;
            this.grdProdutos.ViewCollection.AddRange(new BaseView[] {
            this.ViewProdutos});
            // 
            // ViewProdutos
            // 
            this.ViewProdutos.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewProdutos.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.ViewProdutos.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewProdutos.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.ViewProdutos.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewProdutos.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.ViewProdutos.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewProdutos.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.ViewProdutos.GridControl = this.grdProdutos;
            this.ViewProdutos.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.ViewProdutos.Name = "ViewProdutos";
            this.ViewProdutos.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.ViewProdutos.OptionsView.ColumnAutoWidth = false;
            this.ViewProdutos.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.ViewProdutos.OptionsView.ShowGroupPanel = false;
            // 
            // cmdCarregaProduto
            // 
            this.cmdCarregaProduto.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdCarregaProduto.Location = new System.Drawing.Point(637, 3);
            this.cmdCarregaProduto.Name = "cmdCarregaProduto";
            this.cmdCarregaProduto.Size = new System.Drawing.Size(165, 23);
            this.cmdCarregaProduto.TabIndex = 5;
            this.cmdCarregaProduto.Text = "Carregar da Operadora";
            this.cmdCarregaProduto.ToolTip = "Carregar produtos do Layout da  Operadora";
            this.cmdCarregaProduto.Click += new System.EventHandler(this.cmdCarregaProduto_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btAdicionarTaxaParcelamento);
            this.panel2.Controls.Add(this.cmdRemoveProduto);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 504);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(814, 32);
            this.panel2.TabIndex = 2;
            // 
            // btAdicionarTaxaParcelamento
            // 
            this.btAdicionarTaxaParcelamento.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btAdicionarTaxaParcelamento.Location = new System.Drawing.Point(583, 3);
            this.btAdicionarTaxaParcelamento.Name = "btAdicionarTaxaParcelamento";
            this.btAdicionarTaxaParcelamento.Size = new System.Drawing.Size(138, 23);
            this.btAdicionarTaxaParcelamento.TabIndex = 3;
            this.btAdicionarTaxaParcelamento.Text = "Parametrização de Taxas";
            this.btAdicionarTaxaParcelamento.Click += new System.EventHandler(this.btAdicionarTaxaParcelamento_Click);
            // 
            // cmdRemoveProduto
            // 
            this.cmdRemoveProduto.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdRemoveProduto.Location = new System.Drawing.Point(727, 3);
            this.cmdRemoveProduto.Name = "cmdRemoveProduto";
            this.cmdRemoveProduto.Size = new System.Drawing.Size(75, 23);
            this.cmdRemoveProduto.TabIndex = 3;
            this.cmdRemoveProduto.Text = "Remover";
            this.cmdRemoveProduto.Click += new System.EventHandler(this.cmdRemoveProduto_Click);
            // 
            // companiesStatic
            // 
            this.companiesStatic.Dock = System.Windows.Forms.DockStyle.Top;
            this.companiesStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.companiesStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.companiesStatic.LinkedTo = null;
            this.companiesStatic.Location = new System.Drawing.Point(0, 0);
            this.companiesStatic.Margin = new System.Windows.Forms.Padding(3);
            this.companiesStatic.Name = "companiesStatic";
            this.companiesStatic.Padding = new System.Windows.Forms.Padding(3);
            this.companiesStatic.Size = new System.Drawing.Size(814, 93);
            this.companiesStatic.TabIndex = 1;
            this.companiesStatic.Text = "Lista de Produtos do contrato";
            // 
            // tabLayouts
            // 
            this.tabLayouts.Controls.Add(this.cmdCarregaTipoExtrato);
            this.tabLayouts.Controls.Add(this.panel1);
            this.tabLayouts.Controls.Add(this.staticText3);
            this.tabLayouts.Controls.Add(this.grdTipoDeExtrato);
            this.tabLayouts.Name = "tabLayouts";
            this.tabLayouts.Size = new System.Drawing.Size(814, 536);
            this.tabLayouts.TabPageWidth = 110;
            this.tabLayouts.Text = "Tipos De Extrato";
            // 
            // cmdCarregaTipoExtrato
            // 
            this.cmdCarregaTipoExtrato.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdCarregaTipoExtrato.Location = new System.Drawing.Point(637, 3);
            this.cmdCarregaTipoExtrato.Name = "cmdCarregaTipoExtrato";
            this.cmdCarregaTipoExtrato.Size = new System.Drawing.Size(165, 23);
            this.cmdCarregaTipoExtrato.TabIndex = 6;
            this.cmdCarregaTipoExtrato.Text = "Carregar da Operadora";
            this.cmdCarregaTipoExtrato.ToolTip = "Carregar Tipos de Extrato do Layout da Operadora";
            this.cmdCarregaTipoExtrato.Click += new System.EventHandler(this.cmdCarregaTipoExtrato_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 504);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(814, 32);
            this.panel1.TabIndex = 4;
            // 
            // staticText3
            // 
            this.staticText3.Dock = System.Windows.Forms.DockStyle.Top;
            this.staticText3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText3.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.staticText3.LinkedTo = null;
            this.staticText3.Location = new System.Drawing.Point(0, 0);
            this.staticText3.Margin = new System.Windows.Forms.Padding(3);
            this.staticText3.Name = "staticText3";
            this.staticText3.Padding = new System.Windows.Forms.Padding(3);
            this.staticText3.Size = new System.Drawing.Size(814, 26);
            this.staticText3.TabIndex = 2;
            this.staticText3.Text = "Lista de Tipos de Extrato do Contrato";
            // 
            // grdTipoDeExtrato
            // 
            this.grdTipoDeExtrato.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTipoDeExtrato.DontSavePosition = false;
            this.grdTipoDeExtrato.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.grdTipoDeExtrato.Location = new System.Drawing.Point(0, 33);
            this.grdTipoDeExtrato.MainView = this.ViewTipoDeExtrato;
            this.grdTipoDeExtrato.Name = "grdTipoDeExtrato";
            this.grdTipoDeExtrato.Size = new System.Drawing.Size(814, 465);
            this.grdTipoDeExtrato.TabIndex = 1;
            this.grdTipoDeExtrato.ViewCollection.AddRange(new BaseView[] {
            this.ViewTipoDeExtrato});
            // 
            // ViewTipoDeExtrato
            // 
            this.ViewTipoDeExtrato.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewTipoDeExtrato.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.ViewTipoDeExtrato.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewTipoDeExtrato.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.ViewTipoDeExtrato.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewTipoDeExtrato.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.ViewTipoDeExtrato.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewTipoDeExtrato.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.ViewTipoDeExtrato.GridControl = this.grdTipoDeExtrato;
            this.ViewTipoDeExtrato.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.ViewTipoDeExtrato.Name = "ViewTipoDeExtrato";
            this.ViewTipoDeExtrato.OptionsView.ColumnAutoWidth = false;
            this.ViewTipoDeExtrato.OptionsView.ShowGroupPanel = false;
            // 
            // tabPontosDeVenda
            // 
            this.tabPontosDeVenda.Controls.Add(this.panel3);
            this.tabPontosDeVenda.Controls.Add(this.staticText4);
            this.tabPontosDeVenda.Controls.Add(this.grdPontoDeVenda);
            this.tabPontosDeVenda.Name = "tabPontosDeVenda";
            this.tabPontosDeVenda.Size = new System.Drawing.Size(814, 536);
            this.tabPontosDeVenda.TabPageWidth = 110;
            this.tabPontosDeVenda.Text = "Pontos de Venda";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cmdRemoverPv);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 504);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(814, 32);
            this.panel3.TabIndex = 4;
            // 
            // cmdRemoverPv
            // 
            this.cmdRemoverPv.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdRemoverPv.Location = new System.Drawing.Point(726, 3);
            this.cmdRemoverPv.Name = "cmdRemoverPv";
            this.cmdRemoverPv.Size = new System.Drawing.Size(75, 23);
            this.cmdRemoverPv.TabIndex = 3;
            this.cmdRemoverPv.Text = "Remover";
            this.cmdRemoverPv.Click += new System.EventHandler(this.cmdRemoverPv_Click);
            // 
            // staticText4
            // 
            this.staticText4.Dock = System.Windows.Forms.DockStyle.Top;
            this.staticText4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText4.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.staticText4.LinkedTo = null;
            this.staticText4.Location = new System.Drawing.Point(0, 0);
            this.staticText4.Margin = new System.Windows.Forms.Padding(3);
            this.staticText4.Name = "staticText4";
            this.staticText4.Padding = new System.Windows.Forms.Padding(3);
            this.staticText4.Size = new System.Drawing.Size(814, 26);
            this.staticText4.TabIndex = 3;
            this.staticText4.Text = "Lista de Pontos de Vendas do Contrato";
            // 
            // grdPontoDeVenda
            // 
            this.grdPontoDeVenda.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdPontoDeVenda.DontSavePosition = false;
            this.grdPontoDeVenda.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.grdPontoDeVenda.Location = new System.Drawing.Point(0, 32);
            this.grdPontoDeVenda.MainView = this.ViewPontoDeVenda;
            this.grdPontoDeVenda.Name = "grdPontoDeVenda";
            this.grdPontoDeVenda.Size = new System.Drawing.Size(814, 466);
            this.grdPontoDeVenda.TabIndex = 1;
            this.grdPontoDeVenda.ViewCollection.AddRange(new BaseView[] {
            this.ViewPontoDeVenda});
            // 
            // ViewPontoDeVenda
            // 
            this.ViewPontoDeVenda.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewPontoDeVenda.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.ViewPontoDeVenda.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewPontoDeVenda.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.ViewPontoDeVenda.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewPontoDeVenda.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.ViewPontoDeVenda.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            this.ViewPontoDeVenda.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.ViewPontoDeVenda.GridControl = this.grdPontoDeVenda;
            this.ViewPontoDeVenda.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.ViewPontoDeVenda.Name = "ViewPontoDeVenda";
            this.ViewPontoDeVenda.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.ViewPontoDeVenda.OptionsView.ColumnAutoWidth = false;
            this.ViewPontoDeVenda.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.ViewPontoDeVenda.OptionsView.ShowGroupPanel = false;
            // 
            // tabMaisConfiguracoes
            // 
            this.tabMaisConfiguracoes.Appearance.PageClient.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tabMaisConfiguracoes.Appearance.PageClient.Options.UseBackColor = true;
            this.tabMaisConfiguracoes.Controls.Add(this.cbFormaDePagamento);
            this.tabMaisConfiguracoes.Controls.Add(this.lbFormaDePagamento);
            this.tabMaisConfiguracoes.Controls.Add(this.cbCartao);
            this.tabMaisConfiguracoes.Controls.Add(this.lbCartaoDeCredito);
            this.tabMaisConfiguracoes.Controls.Add(this.chkUsarProjetoDoEquipamento);
            this.tabMaisConfiguracoes.Controls.Add(this.chkGerarLcmAgrupadoComprovanteCartao);
            this.tabMaisConfiguracoes.Controls.Add(this.chkContasReceberAgrupado);
            this.tabMaisConfiguracoes.Controls.Add(this.cmdCriarTabMovVenda);
            this.tabMaisConfiguracoes.Controls.Add(this.chkGerarComprovanteCartao);
            this.tabMaisConfiguracoes.Name = "tabMaisConfiguracoes";
            this.tabMaisConfiguracoes.Padding = new System.Windows.Forms.Padding(3);
            this.tabMaisConfiguracoes.Size = new System.Drawing.Size(991, 568);
            this.tabMaisConfiguracoes.TabPageWidth = 150;
            this.tabMaisConfiguracoes.Text = "Mais configurações";
            // 
            // cbFormaDePagamento
            // 
            this.cbFormaDePagamento.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFormaDePagamento.DataSourceInformation = null;
            this.cbFormaDePagamento.Location = new System.Drawing.Point(165, 72);
            this.cbFormaDePagamento.Name = "cbFormaDePagamento";
            this.cbFormaDePagamento.Properties.Appearance.Options.UseFont = true;
            this.cbFormaDePagamento.Properties.AutoHeight = false;
            this.cbFormaDePagamento.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFormaDePagamento.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbFormaDePagamento.Size = new System.Drawing.Size(350, 17);
            this.cbFormaDePagamento.TabIndex = 31;
            // 
            // lbFormaDePagamento
            // 
            this.lbFormaDePagamento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbFormaDePagamento.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lbFormaDePagamento.LinkedTo = (System.Windows.Forms.Control)this.cbFormaDePagamento;
            this.lbFormaDePagamento.Location = new System.Drawing.Point(9, 72);
            this.lbFormaDePagamento.Name = "lbFormaDePagamento";
            this.lbFormaDePagamento.Size = new System.Drawing.Size(156, 17);
            this.lbFormaDePagamento.TabIndex = 30;
            this.lbFormaDePagamento.Text = "Forma de Pagamento";
            // 
            // cbCartao
            // 
            this.cbCartao.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCartao.DataSourceInformation = null;
            this.cbCartao.Location = new System.Drawing.Point(165, 49);
            this.cbCartao.Name = "cbCartao";
            this.cbCartao.Properties.Appearance.Options.UseFont = true;
            this.cbCartao.Properties.AutoHeight = false;
            this.cbCartao.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbCartao.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbCartao.Size = new System.Drawing.Size(350, 17);
            this.cbCartao.TabIndex = 29;
            // 
            // lbCartaoDeCredito
            // 
            this.lbCartaoDeCredito.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbCartaoDeCredito.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lbCartaoDeCredito.LinkedTo = (System.Windows.Forms.Control)this.cbCartao;
            this.lbCartaoDeCredito.Location = new System.Drawing.Point(9, 49);
            this.lbCartaoDeCredito.Name = "lbCartaoDeCredito";
            this.lbCartaoDeCredito.Size = new System.Drawing.Size(156, 17);
            this.lbCartaoDeCredito.TabIndex = 28;
            this.lbCartaoDeCredito.Text = "Cartão";
            // 
            // chkUsarProjetoDoEquipamento
            // 
            this.chkUsarProjetoDoEquipamento.AutoSize = true;
            this.chkUsarProjetoDoEquipamento.DataSourceInformation = null;
            this.chkUsarProjetoDoEquipamento.Font = new System.Drawing.Font("Tahoma", 8.25F);
        }
    }
}
