namespace MeldeVel.UI.ConciliacaoDeCartao;

partial class MovimentoDeCartaoHistoricoForm {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Código gerado pelo Windows Form Designer

    private void InitializeComponent() {
        cmdOK = new Nampula.UI.Button();
        gridMovimentoDeCartaoProcessamentoHistorico = new Nampula.UI.DataGrid();
        viewMovimentoDeCartaoProcessamentoHistorico = new DevExpress.XtraGrid.Views.Grid.GridView();
        ((System.ComponentModel.ISupportInitialize)gridMovimentoDeCartaoProcessamentoHistorico).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewMovimentoDeCartaoProcessamentoHistorico).BeginInit();
        SuspendLayout();
        // 
        // cmdOK
        // 
        cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        cmdOK.Location = new System.Drawing.Point(10, 259);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(75, 23);
        cmdOK.TabIndex = 75;
        cmdOK.Text = "Fechar";
        cmdOK.Click += this.AoClicarEmFechar;
        // 
        // gridMovimentoDeCartaoProcessamentoHistorico
        // 
        gridMovimentoDeCartaoProcessamentoHistorico.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        gridMovimentoDeCartaoProcessamentoHistorico.DontSavePosition = false;
        gridMovimentoDeCartaoProcessamentoHistorico.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        gridMovimentoDeCartaoProcessamentoHistorico.Location = new System.Drawing.Point(12, 5);
        gridMovimentoDeCartaoProcessamentoHistorico.MainView = viewMovimentoDeCartaoProcessamentoHistorico;
        gridMovimentoDeCartaoProcessamentoHistorico.Name = "gridMovimentoDeCartaoProcessamentoHistorico";
        gridMovimentoDeCartaoProcessamentoHistorico.Size = new System.Drawing.Size(765, 247);
        gridMovimentoDeCartaoProcessamentoHistorico.TabIndex = 71;
        gridMovimentoDeCartaoProcessamentoHistorico.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewMovimentoDeCartaoProcessamentoHistorico });
        // 
        // viewMovimentoDeCartaoProcessamentoHistorico
        // 
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewMovimentoDeCartaoProcessamentoHistorico.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        viewMovimentoDeCartaoProcessamentoHistorico.GridControl = gridMovimentoDeCartaoProcessamentoHistorico;
        viewMovimentoDeCartaoProcessamentoHistorico.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        viewMovimentoDeCartaoProcessamentoHistorico.Name = "viewMovimentoDeCartaoProcessamentoHistorico";
        viewMovimentoDeCartaoProcessamentoHistorico.OptionsDetail.EnableMasterViewMode = false;
        viewMovimentoDeCartaoProcessamentoHistorico.OptionsDetail.SmartDetailExpand = false;
        viewMovimentoDeCartaoProcessamentoHistorico.OptionsSelection.EnableAppearanceFocusedCell = false;
        viewMovimentoDeCartaoProcessamentoHistorico.OptionsView.ColumnAutoWidth = false;
        viewMovimentoDeCartaoProcessamentoHistorico.OptionsView.ShowGroupPanel = false;
        // 
        // MovimentoDeCartaoHistoricoForm
        // 
        Appearance.Options.UseFont = true;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(787, 293);
        Controls.Add(cmdOK);
        Controls.Add(gridMovimentoDeCartaoProcessamentoHistorico);
        IconOptions.ShowIcon = false;
        Margin = new System.Windows.Forms.Padding(4);
        Name = "MovimentoDeCartaoHistoricoForm";
        Text = "Histórico de Retornos";
        ((System.ComponentModel.ISupportInitialize)gridMovimentoDeCartaoProcessamentoHistorico).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewMovimentoDeCartaoProcessamentoHistorico).EndInit();
        ResumeLayout(false);
    }

    #endregion

    private Nampula.UI.Button cmdOK;
    private Nampula.UI.DataGrid gridMovimentoDeCartaoProcessamentoHistorico;
    private DevExpress.XtraGrid.Views.Grid.GridView viewMovimentoDeCartaoProcessamentoHistorico;
}
