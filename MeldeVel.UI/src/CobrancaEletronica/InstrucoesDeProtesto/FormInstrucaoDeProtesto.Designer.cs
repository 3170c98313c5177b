using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto
{
    partial class FormInstrucaoDeProtesto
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdProtest = new Nampula.UI.DataGrid();
            this.viewProtest = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmdCancel = new Nampula.UI.Button();
            this.cmdOk = new Nampula.UI.Button();
            this.cmdLog = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdProtest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewProtest)).BeginInit();
            this.SuspendLayout();
            // 
            // grdProtest
            // 
            this.grdProtest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grdProtest.DontSavePosition = false;
            this.grdProtest.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.grdProtest.Location = new System.Drawing.Point(8, 8);
            this.grdProtest.MainView = this.viewProtest;
            this.grdProtest.Name = "grdProtest";
            this.grdProtest.Size = new System.Drawing.Size(530, 285);
            this.grdProtest.TabIndex = 9;
            this.grdProtest.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewProtest});
            // 
            // viewProtest
            // 
            this.viewProtest.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtest.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewProtest.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtest.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewProtest.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtest.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewProtest.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewProtest.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewProtest.GridControl = this.grdProtest;
            this.viewProtest.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewProtest.Name = "viewProtest";
            this.viewProtest.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.viewProtest.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.viewProtest.OptionsCustomization.AllowColumnMoving = false;
            this.viewProtest.OptionsCustomization.AllowFilter = false;
            this.viewProtest.OptionsCustomization.AllowSort = false;
            this.viewProtest.OptionsDetail.AllowZoomDetail = false;
            this.viewProtest.OptionsDetail.EnableMasterViewMode = false;
            this.viewProtest.OptionsDetail.ShowDetailTabs = false;
            this.viewProtest.OptionsDetail.SmartDetailExpand = false;
            this.viewProtest.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.viewProtest.OptionsView.ShowDetailButtons = false;
            this.viewProtest.OptionsView.ShowGroupPanel = false;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(89, 299);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 15;
            this.cmdCancel.Text = "Cancelar";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(8, 299);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 23);
            this.cmdOk.TabIndex = 14;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdLog
            // 
            this.cmdLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLog.Location = new System.Drawing.Point(170, 299);
            this.cmdLog.Name = "cmdLog";
            this.cmdLog.Size = new System.Drawing.Size(75, 23);
            this.cmdLog.TabIndex = 16;
            this.cmdLog.Text = "Log";
            this.cmdLog.Click += new System.EventHandler(this.cmdLog_Click);
            // 
            // FormInstrucaoDeProtesto
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 334);
            this.Controls.Add(this.cmdLog);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.grdProtest);
            this.IconOptions.ShowIcon = false;
            this.Name = "FormInstrucaoDeProtesto";
            this.Text = "Cadastro de Instruções de Protesto";
            ((System.ComponentModel.ISupportInitialize)(this.grdProtest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewProtest)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Nampula.UI.DataGrid grdProtest;
        private DevExpress.XtraGrid.Views.Grid.GridView viewProtest;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private Nampula.UI.Button cmdLog;
    }
}
