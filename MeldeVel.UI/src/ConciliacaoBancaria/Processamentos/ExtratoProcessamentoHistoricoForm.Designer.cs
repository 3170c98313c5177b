namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
    partial class ExtratoProcessamentoHistoricoForm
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
            cmdOK = new Nampula.UI.Button();
            gridExtratoProcessamentoHistorico = new Nampula.UI.DataGrid();
            viewExtratoProcessamentoHistorico = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)gridExtratoProcessamentoHistorico).BeginInit();
            ((System.ComponentModel.ISupportInitialize)viewExtratoProcessamentoHistorico).BeginInit();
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
            cmdOK.Click += AoClicarEmFechar;
            // 
            // gridExtratoProcessamentoHistorico
            // 
            gridExtratoProcessamentoHistorico.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridExtratoProcessamentoHistorico.DontSavePosition = false;
            gridExtratoProcessamentoHistorico.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            gridExtratoProcessamentoHistorico.Location = new System.Drawing.Point(12, 5);
            gridExtratoProcessamentoHistorico.MainView = viewExtratoProcessamentoHistorico;
            gridExtratoProcessamentoHistorico.Name = "gridExtratoProcessamentoHistorico";
            gridExtratoProcessamentoHistorico.Size = new System.Drawing.Size(765, 247);
            gridExtratoProcessamentoHistorico.TabIndex = 71;
            gridExtratoProcessamentoHistorico.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewExtratoProcessamentoHistorico });
            // 
            // viewExtratoProcessamentoHistorico
            // 
            viewExtratoProcessamentoHistorico.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewExtratoProcessamentoHistorico.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            viewExtratoProcessamentoHistorico.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewExtratoProcessamentoHistorico.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            viewExtratoProcessamentoHistorico.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewExtratoProcessamentoHistorico.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            viewExtratoProcessamentoHistorico.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewExtratoProcessamentoHistorico.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            viewExtratoProcessamentoHistorico.GridControl = gridExtratoProcessamentoHistorico;
            viewExtratoProcessamentoHistorico.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            viewExtratoProcessamentoHistorico.Name = "viewExtratoProcessamentoHistorico";
            viewExtratoProcessamentoHistorico.OptionsDetail.EnableMasterViewMode = false;
            viewExtratoProcessamentoHistorico.OptionsDetail.SmartDetailExpand = false;
            viewExtratoProcessamentoHistorico.OptionsSelection.EnableAppearanceFocusedCell = false;
            viewExtratoProcessamentoHistorico.OptionsView.ColumnAutoWidth = false;
            viewExtratoProcessamentoHistorico.OptionsView.ShowGroupPanel = false;
            // 
            // ExtratoProcessamentoHistoricoForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(787, 293);
            Controls.Add(cmdOK);
            Controls.Add(gridExtratoProcessamentoHistorico);
            IconOptions.ShowIcon = false;
            Margin = new System.Windows.Forms.Padding(4);
            Name = "ExtratoProcessamentoHistoricoForm";
            Text = "Histórico de Retornos";
            ((System.ComponentModel.ISupportInitialize)gridExtratoProcessamentoHistorico).EndInit();
            ((System.ComponentModel.ISupportInitialize)viewExtratoProcessamentoHistorico).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Nampula.UI.Button cmdOK;
        private Nampula.UI.DataGrid gridExtratoProcessamentoHistorico;
        private DevExpress.XtraGrid.Views.Grid.GridView viewExtratoProcessamentoHistorico;
    }
}
