namespace MeldeVel.UI.AdministracoesDeCredito.Scores;

partial class FormConsultaDeParceiroSemCadastro
{
    private System.ComponentModel.IContainer components = null;

    private Nampula.UI.Button cmdOk;
    private Nampula.UI.GroupBox gbMensagens;
    private DevExpress.XtraGrid.Views.Grid.GridView viewParceiro;
    private Nampula.UI.DataGrid grdParceiro;
    private Nampula.UI.Button cmdLimpar;
    private Nampula.UI.Button btnCancelar;
    private Nampula.UI.EditText recursosAdicionaisEdit;
    private Nampula.UI.StaticText RecursosAdicionaisText;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.cmdOk = new Nampula.UI.Button();
        this.gbMensagens = new Nampula.UI.GroupBox();
        this.grdParceiro = new Nampula.UI.DataGrid();
        this.viewParceiro = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.cmdLimpar = new Nampula.UI.Button();
        this.btnCancelar = new Nampula.UI.Button();
        this.recursosAdicionaisEdit = new Nampula.UI.EditText();
        this.RecursosAdicionaisText = new Nampula.UI.StaticText();
        this.gbMensagens.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.grdParceiro)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.viewParceiro)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.recursosAdicionaisEdit.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // cmdOk
        // 
        this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.cmdOk.Location = new System.Drawing.Point(15, 371);
        this.cmdOk.Name = "cmdOk";
        this.cmdOk.Size = new System.Drawing.Size(75, 23);
        this.cmdOk.TabIndex = 0;
        this.cmdOk.Text = "Ok";
        this.cmdOk.ToolTip = "Clique aqui para continuar o processo de consulta de Score!";
        this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
        // 
        // gbMensagens
        // 
        this.gbMensagens.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
        this.gbMensagens.Controls.Add(this.grdParceiro);
        this.gbMensagens.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.gbMensagens.Location = new System.Drawing.Point(12, 12);
        this.gbMensagens.Name = "gbMensagens";
        this.gbMensagens.Size = new System.Drawing.Size(635, 342);
        this.gbMensagens.TabIndex = 2;
        this.gbMensagens.TabStop = false;
        // 
        // grdParceiro
        // 
        this.grdParceiro.Dock = System.Windows.Forms.DockStyle.Fill;
        this.grdParceiro.DontSavePosition = false;
        this.grdParceiro.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.grdParceiro.Location = new System.Drawing.Point(3, 18);
        this.grdParceiro.MainView = this.viewParceiro;
        this.grdParceiro.Name = "grdParceiro";
        this.grdParceiro.Size = new System.Drawing.Size(629, 321);
        this.grdParceiro.TabIndex = 2;
        this.grdParceiro.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.viewParceiro});
        // 
        // viewParceiro
        // 
        this.viewParceiro.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        this.viewParceiro.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        this.viewParceiro.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        this.viewParceiro.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        this.viewParceiro.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        this.viewParceiro.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        this.viewParceiro.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        this.viewParceiro.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        this.viewParceiro.GridControl = this.grdParceiro;
        this.viewParceiro.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        this.viewParceiro.Name = "viewParceiro";
        this.viewParceiro.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
        this.viewParceiro.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
        this.viewParceiro.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
        this.viewParceiro.OptionsClipboard.AllowCsvFormat = DevExpress.Utils.DefaultBoolean.True;
        this.viewParceiro.OptionsClipboard.AllowExcelFormat = DevExpress.Utils.DefaultBoolean.True;
        this.viewParceiro.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
        this.viewParceiro.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
        this.viewParceiro.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.viewParceiro.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.viewParceiro.OptionsSelection.MultiSelect = true;
        this.viewParceiro.OptionsView.ColumnAutoWidth = false;
        this.viewParceiro.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
        this.viewParceiro.OptionsView.ShowGroupPanel = false;
        // 
        // cmdLimpar
        // 
        this.cmdLimpar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.cmdLimpar.Location = new System.Drawing.Point(93, 371);
        this.cmdLimpar.Name = "cmdLimpar";
        this.cmdLimpar.Size = new System.Drawing.Size(75, 23);
        this.cmdLimpar.TabIndex = 0;
        this.cmdLimpar.Text = "Limpar";
        this.cmdLimpar.Click += new System.EventHandler(this.cmdLimpar_Click);
        // 
        // btnCancelar
        // 
        this.btnCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnCancelar.Location = new System.Drawing.Point(572, 371);
        this.btnCancelar.Name = "btnCancelar";
        this.btnCancelar.Size = new System.Drawing.Size(75, 23);
        this.btnCancelar.TabIndex = 3;
        this.btnCancelar.Text = "Cancelar";
        this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
        // 
        // recursosAdicionaisEdit
        // 
        this.recursosAdicionaisEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
        this.recursosAdicionaisEdit.DataSourceInformation = null;
        this.recursosAdicionaisEdit.Location = new System.Drawing.Point(125, 7);
        this.recursosAdicionaisEdit.Name = "recursosAdicionaisEdit";
        this.recursosAdicionaisEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.recursosAdicionaisEdit.Properties.Appearance.Options.UseFont = true;
        this.recursosAdicionaisEdit.Properties.Appearance.Options.UseTextOptions = true;
        this.recursosAdicionaisEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        this.recursosAdicionaisEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
        this.recursosAdicionaisEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.recursosAdicionaisEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.recursosAdicionaisEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
        this.recursosAdicionaisEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
        this.recursosAdicionaisEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
        this.recursosAdicionaisEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
        this.recursosAdicionaisEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
        this.recursosAdicionaisEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
        this.recursosAdicionaisEdit.Properties.AutoHeight = false;
        this.recursosAdicionaisEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.recursosAdicionaisEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.recursosAdicionaisEdit.Size = new System.Drawing.Size(519, 17);
        this.recursosAdicionaisEdit.TabIndex = 95;
        // 
        // RecursosAdicionaisText
        // 
        this.RecursosAdicionaisText.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.RecursosAdicionaisText.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        this.RecursosAdicionaisText.LinkedTo = this.recursosAdicionaisEdit;
        this.RecursosAdicionaisText.Location = new System.Drawing.Point(12, 7);
        this.RecursosAdicionaisText.Name = "RecursosAdicionaisText";
        this.RecursosAdicionaisText.Size = new System.Drawing.Size(113, 17);
        this.RecursosAdicionaisText.TabIndex = 96;
        this.RecursosAdicionaisText.Text = "Recursos adicionais";
        // 
        // FormConsultaDeParceiroSemCadastro
        // 
        this.Appearance.Options.UseFont = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(659, 406);
        this.Controls.Add(this.RecursosAdicionaisText);
        this.Controls.Add(this.recursosAdicionaisEdit);
        this.Controls.Add(this.btnCancelar);
        this.Controls.Add(this.gbMensagens);
        this.Controls.Add(this.cmdLimpar);
        this.Controls.Add(this.cmdOk);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.IconOptions.ShowIcon = false;
        this.MinimizeBox = false;
        this.Name = "FormConsultaDeParceiroSemCadastro";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Parceiros de Negócios";
        this.TopMost = true;
        this.gbMensagens.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.grdParceiro)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.viewParceiro)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.recursosAdicionaisEdit.Properties)).EndInit();
        this.ResumeLayout(false);
    }
}
