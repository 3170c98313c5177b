namespace MeldeVel.UI.Parceiros
{
    partial class FormSelecaoDeParceiro
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Código gerado pelo Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOk = new Nampula.UI.Button();
            this.grdParceiro = new Nampula.UI.DataGrid();
            this.viewParceiro = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.staticText7 = new Nampula.UI.StaticText();
            this.procurarEdit = new Nampula.UI.EditText();
            this.recursosAdicionaisEdit = new Nampula.UI.EditText();
            this.RecursosAdicionaisText = new Nampula.UI.StaticText();
            ((System.ComponentModel.ISupportInitialize)(this.grdParceiro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParceiro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurarEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recursosAdicionaisEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(12, 323);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(80, 23);
            this.cmdOk.TabIndex = 12;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // grdParceiro
            // 
            this.grdParceiro.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdParceiro.DontSavePosition = false;
            this.grdParceiro.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdParceiro.Location = new System.Drawing.Point(12, 32);
            this.grdParceiro.MainView = this.viewParceiro;
            this.grdParceiro.Name = "grdParceiro";
            this.grdParceiro.Size = new System.Drawing.Size(775, 285);
            this.grdParceiro.TabIndex = 91;
            this.grdParceiro.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewParceiro});
            // 
            // viewParceiro
            // 
            this.viewParceiro.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParceiro.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewParceiro.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewParceiro.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewParceiro.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParceiro.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewParceiro.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewParceiro.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewParceiro.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParceiro.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewParceiro.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewParceiro.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewParceiro.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewParceiro.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewParceiro.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewParceiro.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewParceiro.GridControl = this.grdParceiro;
            this.viewParceiro.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewParceiro.Name = "viewParceiro";
            this.viewParceiro.OptionsView.ColumnAutoWidth = false;
            this.viewParceiro.OptionsView.ShowDetailButtons = false;
            this.viewParceiro.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.viewParceiro.OptionsView.ShowGroupPanel = false;
            // 
            // staticText7
            // 
            this.staticText7.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.staticText7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText7.LinkedTo = this.procurarEdit;
            this.staticText7.Location = new System.Drawing.Point(9, 9);
            this.staticText7.Name = "staticText7";
            this.staticText7.Size = new System.Drawing.Size(84, 17);
            this.staticText7.TabIndex = 93;
            this.staticText7.Text = "Procurar";
            // 
            // procurarEdit
            // 
            this.procurarEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.procurarEdit.DataSourceInformation = null;
            this.procurarEdit.Location = new System.Drawing.Point(93, 9);
            this.procurarEdit.Name = "procurarEdit";
            this.procurarEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.procurarEdit.Properties.Appearance.Options.UseFont = true;
            this.procurarEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.procurarEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.procurarEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.procurarEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.procurarEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.procurarEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.procurarEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.procurarEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.procurarEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.procurarEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.procurarEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.procurarEdit.Properties.AutoHeight = false;
            this.procurarEdit.Properties.DisplayFormat.FormatString = "n0";
            this.procurarEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.procurarEdit.Properties.EditFormat.FormatString = "n0";
            this.procurarEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.procurarEdit.Size = new System.Drawing.Size(361, 17);
            this.procurarEdit.TabIndex = 92;
            // 
            // recursosAdicionaisEdit
            // 
            this.recursosAdicionaisEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.recursosAdicionaisEdit.DataSourceInformation = null;
            this.recursosAdicionaisEdit.Location = new System.Drawing.Point(252, 323);
            this.recursosAdicionaisEdit.Name = "recursosAdicionaisEdit";
            this.recursosAdicionaisEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.recursosAdicionaisEdit.Properties.Appearance.Options.UseFont = true;
            this.recursosAdicionaisEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.recursosAdicionaisEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.recursosAdicionaisEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.recursosAdicionaisEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.recursosAdicionaisEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.recursosAdicionaisEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.recursosAdicionaisEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.recursosAdicionaisEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.recursosAdicionaisEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.recursosAdicionaisEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.recursosAdicionaisEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.recursosAdicionaisEdit.Properties.AutoHeight = false;
            this.recursosAdicionaisEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.recursosAdicionaisEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.recursosAdicionaisEdit.Size = new System.Drawing.Size(535, 17);
            this.recursosAdicionaisEdit.TabIndex = 94;
            // 
            // RecursosAdicionaisText
            // 
            this.RecursosAdicionaisText.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RecursosAdicionaisText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.RecursosAdicionaisText.LinkedTo = this.recursosAdicionaisEdit;
            this.RecursosAdicionaisText.Location = new System.Drawing.Point(146, 323);
            this.RecursosAdicionaisText.Name = "RecursosAdicionaisText";
            this.RecursosAdicionaisText.Size = new System.Drawing.Size(106, 17);
            this.RecursosAdicionaisText.TabIndex = 95;
            this.RecursosAdicionaisText.Text = "Recursos adicionais";
            // 
            // FormSelecaoDeParceiro
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(801, 358);
            this.Controls.Add(this.RecursosAdicionaisText);
            this.Controls.Add(this.recursosAdicionaisEdit);
            this.Controls.Add(this.staticText7);
            this.Controls.Add(this.procurarEdit);
            this.Controls.Add(this.grdParceiro);
            this.Controls.Add(this.cmdOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.Name = "FormSelecaoDeParceiro";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parceiros de Negócios";
            ((System.ComponentModel.ISupportInitialize)(this.grdParceiro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParceiro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurarEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recursosAdicionaisEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Nampula.UI.Button cmdOk;
        private Nampula.UI.DataGrid grdParceiro;
        private DevExpress.XtraGrid.Views.Grid.GridView viewParceiro;
        private Nampula.UI.StaticText staticText7;
        private Nampula.UI.EditText procurarEdit;
        private Nampula.UI.EditText recursosAdicionaisEdit;
        private Nampula.UI.StaticText RecursosAdicionaisText;
    }
}
