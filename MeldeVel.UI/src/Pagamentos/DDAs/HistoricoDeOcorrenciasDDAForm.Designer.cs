namespace MeldeVel.UI.Pagamentos.DDAs
{
    partial class HistoricoDeOcorrenciasDDAForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cmdOk = new Nampula.UI.Button();
            this.gbParam = new System.Windows.Forms.GroupBox();
            this.gridDeHistoricoDda = new Nampula.UI.DataGrid();
            this.gridViewDeHistoricoDda = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView6 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.editCodigoDoContrato = new Nampula.UI.EditTextButton();
            this.txt_ContratoBancario = new Nampula.UI.StaticText();
            this.linkedButton2 = new Nampula.UI.LinkedButton();
            this.editContratoDoDescricao = new Nampula.UI.EditTextButton();
            this.gbParam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDeHistoricoDda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDeHistoricoDda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCodigoDoContrato.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editContratoDoDescricao.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(6, 268);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(69, 23);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // gbParam
            // 
            this.gbParam.Controls.Add(this.gridDeHistoricoDda);
            this.gbParam.Location = new System.Drawing.Point(12, 35);
            this.gbParam.Name = "gbParam";
            this.gbParam.Size = new System.Drawing.Size(741, 214);
            this.gbParam.TabIndex = 0;
            this.gbParam.TabStop = false;
            // 
            // gridDeHistoricoDda
            // 
            this.gridDeHistoricoDda.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDeHistoricoDda.DontSavePosition = false;
            this.gridDeHistoricoDda.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.gridDeHistoricoDda.Location = new System.Drawing.Point(3, 16);
            this.gridDeHistoricoDda.MainView = this.gridViewDeHistoricoDda;
            this.gridDeHistoricoDda.Name = "gridDeHistoricoDda";
            this.gridDeHistoricoDda.Size = new System.Drawing.Size(735, 195);
            this.gridDeHistoricoDda.TabIndex = 1;
            this.gridDeHistoricoDda.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDeHistoricoDda,
            this.gridView6});
            // 
            // gridViewDeHistoricoDda
            // 
            this.gridViewDeHistoricoDda.GridControl = this.gridDeHistoricoDda;
            this.gridViewDeHistoricoDda.Name = "gridViewDeHistoricoDda";
            this.gridViewDeHistoricoDda.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewDeHistoricoDda.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewDeHistoricoDda.OptionsView.ColumnAutoWidth = false;
            this.gridViewDeHistoricoDda.OptionsView.ShowGroupPanel = false;
            // 
            // gridView6
            // 
            this.gridView6.GridControl = this.gridDeHistoricoDda;
            this.gridView6.Name = "gridView6";
            // 
            // editCodigoDoContrato
            // 
            this.editCodigoDoContrato.DataSourceInformation = null;
            this.editCodigoDoContrato.EditValue = "";
            this.editCodigoDoContrato.Enabled = false;
            this.editCodigoDoContrato.Location = new System.Drawing.Point(131, 12);
            this.editCodigoDoContrato.Name = "editCodigoDoContrato";
            this.editCodigoDoContrato.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.editCodigoDoContrato.Properties.Appearance.Options.UseFont = true;
            this.editCodigoDoContrato.Properties.Appearance.Options.UseTextOptions = true;
            this.editCodigoDoContrato.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editCodigoDoContrato.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editCodigoDoContrato.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editCodigoDoContrato.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editCodigoDoContrato.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.editCodigoDoContrato.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editCodigoDoContrato.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.editCodigoDoContrato.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.editCodigoDoContrato.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editCodigoDoContrato.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.editCodigoDoContrato.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editCodigoDoContrato.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editCodigoDoContrato.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editCodigoDoContrato.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.editCodigoDoContrato.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.editCodigoDoContrato.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editCodigoDoContrato.Properties.AutoHeight = false;
            this.editCodigoDoContrato.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.editCodigoDoContrato.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.editCodigoDoContrato.Properties.ValidateOnEnterKey = true;
            this.editCodigoDoContrato.Size = new System.Drawing.Size(96, 17);
            this.editCodigoDoContrato.TabIndex = 13;
            // 
            // txt_ContratoBancario
            // 
            this.txt_ContratoBancario.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txt_ContratoBancario.LinkedTo = this.editCodigoDoContrato;
            this.txt_ContratoBancario.Location = new System.Drawing.Point(12, 12);
            this.txt_ContratoBancario.Name = "txt_ContratoBancario";
            this.txt_ContratoBancario.Size = new System.Drawing.Size(119, 17);
            this.txt_ContratoBancario.TabIndex = 14;
            this.txt_ContratoBancario.Text = "Contrato Bancário";
            // 
            // linkedButton2
            // 
            this.linkedButton2.LinkedTo = null;
            this.linkedButton2.Location = new System.Drawing.Point(109, 15);
            this.linkedButton2.Name = "linkedButton2";
            this.linkedButton2.Size = new System.Drawing.Size(16, 12);
            this.linkedButton2.TabIndex = 15;
            this.linkedButton2.Text = "linkedButton1";
            this.linkedButton2.Click += new System.EventHandler(this.linkedButton2_Click);
            // 
            // editContratoDoDescricao
            // 
            this.editContratoDoDescricao.DataSourceInformation = null;
            this.editContratoDoDescricao.EditValue = "";
            this.editContratoDoDescricao.Enabled = false;
            this.editContratoDoDescricao.Location = new System.Drawing.Point(233, 12);
            this.editContratoDoDescricao.Name = "editContratoDoDescricao";
            this.editContratoDoDescricao.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.editContratoDoDescricao.Properties.Appearance.Options.UseFont = true;
            this.editContratoDoDescricao.Properties.Appearance.Options.UseTextOptions = true;
            this.editContratoDoDescricao.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editContratoDoDescricao.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editContratoDoDescricao.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editContratoDoDescricao.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editContratoDoDescricao.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.editContratoDoDescricao.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editContratoDoDescricao.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.editContratoDoDescricao.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.editContratoDoDescricao.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editContratoDoDescricao.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.editContratoDoDescricao.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editContratoDoDescricao.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editContratoDoDescricao.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editContratoDoDescricao.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.editContratoDoDescricao.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.editContratoDoDescricao.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editContratoDoDescricao.Properties.AutoHeight = false;
            this.editContratoDoDescricao.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.editContratoDoDescricao.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.editContratoDoDescricao.Properties.ValidateOnEnterKey = true;
            this.editContratoDoDescricao.Size = new System.Drawing.Size(345, 17);
            this.editContratoDoDescricao.TabIndex = 13;
            // 
            // HistoricoDeOcorrenciasDDAForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(765, 303);
            this.Controls.Add(this.linkedButton2);
            this.Controls.Add(this.txt_ContratoBancario);
            this.Controls.Add(this.editContratoDoDescricao);
            this.Controls.Add(this.editCodigoDoContrato);
            this.Controls.Add(this.gbParam);
            this.Controls.Add(this.cmdOk);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistoricoDeOcorrenciasDDAForm";
            this.Text = "Histórico do Boleto";
            this.gbParam.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDeHistoricoDda)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDeHistoricoDda)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCodigoDoContrato.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editContratoDoDescricao.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Nampula.UI.Button cmdOk;
        private System.Windows.Forms.GroupBox gbParam;
        private Nampula.UI.DataGrid gridDeHistoricoDda;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDeHistoricoDda;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView6;
        private Nampula.UI.EditTextButton editCodigoDoContrato;
        private Nampula.UI.StaticText txt_ContratoBancario;
        private Nampula.UI.LinkedButton linkedButton2;
        private Nampula.UI.EditTextButton editContratoDoDescricao;
    }
}
