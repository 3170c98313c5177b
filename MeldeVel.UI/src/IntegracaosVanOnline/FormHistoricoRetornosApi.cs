/*
 * Shows a dialog that lists the API return history records passed to the constructor in a grid.
 * The constructor builds the controls, defines the grid columns, binds the list and then fits the
 * column widths. The form keeps the caller's list reference rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.IntegracaosVanOnline
{
    public class FormHistoricoRetornosApi : Nampula.UI.Form
    {
        private readonly List<HistoricoIntegracaoVanRetornoApi> _historicoIntegracaoVanRetornoApis;
        private Nampula.UI.DataGrid grdHistoricoRetronoApi;
        private GridView viewRetornoApi;
        private Nampula.UI.Button cmdOK;
        private System.ComponentModel.IContainer? components = null;

        public FormHistoricoRetornosApi(List<HistoricoIntegracaoVanRetornoApi> historicoIntegracaoVanRetornoApis)
        {
            _historicoIntegracaoVanRetornoApis = historicoIntegracaoVanRetornoApis;
            // Must run before PrepararTela, because the grid, view and button fields stay null
            // until it creates them.
            InitializeComponent();
            PrepararTela();
        }

        private void PrepararTela()
        {
            // Columns are defined before the data is bound, so BestFitColumns later sizes the
            // defined columns.
            FormatarGrid();
            PreencherGrid();
        }

        private void PreencherGrid()
        {
            grdHistoricoRetronoApi.DataSource = _historicoIntegracaoVanRetornoApis;
            // ColumnAutoWidth is false, so these fitted widths are kept and the grid scrolls
            // sideways instead of squeezing them.
            viewRetornoApi.BestFitColumns();
        }

        private void FormatarGrid()
        {
            viewRetornoApi
                .DefinirColunasCom<HistoricoIntegracaoVanRetornoApi>()
                .IncluirCampo(h => h.DataProcesso, "Data do Processo")
                .ComoDataHora()
                .IncluirCampo(h => h.TamanhoArquivo, "Tamanho do Arquivo KB")
                .IncluirCampo(h => h.ConteudoRetorno, "Conteudo Retorno")
                .PermitirCopiar()
                .IncluirCampo(h => h.ConteudoEnvio, "Conteudo Envio")
                .PermitirCopiar();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting OK before Close lets a ShowDialog caller read OK as the result.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here only the base disposal runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grdHistoricoRetronoApi = new Nampula.UI.DataGrid();
            this.viewRetornoApi = new GridView();
            this.cmdOK = new Nampula.UI.Button();
            ((ISupportInitialize)this.grdHistoricoRetronoApi).BeginInit();
            ((ISupportInitialize)this.viewRetornoApi).BeginInit();
            this.SuspendLayout();
            // 
            // grdHistoricoRetronoApi
            // 
            this.grdHistoricoRetronoApi.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdHistoricoRetronoApi.DontSavePosition = false;
            this.grdHistoricoRetronoApi.Font = new Font("Tahoma", 7.25f);
            this.grdHistoricoRetronoApi.Location = new Point(12, 12);
            this.grdHistoricoRetronoApi.MainView = this.viewRetornoApi;
            this.grdHistoricoRetronoApi.Name = "grdHistoricoRetronoApi";
            this.grdHistoricoRetronoApi.Size = new Size(648, 293);
            this.grdHistoricoRetronoApi.TabIndex = 12;
            this.grdHistoricoRetronoApi.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.viewRetornoApi });
            // 
            // viewRetornoApi
            // 
            this.viewRetornoApi.Appearance.FocusedCell.BackColor = Color.FromArgb(244, 231, 156);
            this.viewRetornoApi.Appearance.FocusedCell.ForeColor = Color.Black;
            this.viewRetornoApi.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewRetornoApi.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewRetornoApi.Appearance.FocusedRow.BackColor = Color.FromArgb(244, 231, 156);
            this.viewRetornoApi.Appearance.FocusedRow.ForeColor = Color.Black;
            this.viewRetornoApi.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewRetornoApi.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewRetornoApi.Appearance.HideSelectionRow.BackColor = Color.FromArgb(244, 231, 156);
            this.viewRetornoApi.Appearance.HideSelectionRow.ForeColor = Color.Black;
            this.viewRetornoApi.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewRetornoApi.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewRetornoApi.Appearance.SelectedRow.BackColor = Color.FromArgb(244, 231, 156);
            this.viewRetornoApi.Appearance.SelectedRow.ForeColor = Color.Black;
            this.viewRetornoApi.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewRetornoApi.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewRetornoApi.GridControl = this.grdHistoricoRetronoApi;
            this.viewRetornoApi.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewRetornoApi.Name = "viewRetornoApi";
            this.viewRetornoApi.OptionsView.ColumnAutoWidth = false;
            this.viewRetornoApi.OptionsView.ShowGroupPanel = false;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdOK.Location = new Point(12, 311);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.TabIndex = 13;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // FormHistoricoRetornosApi
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(672, 346);
            this.Controls.Add(this.grdHistoricoRetronoApi);
            this.Controls.Add(this.cmdOK);
            this.IconOptions.ShowIcon = false;
            this.Name = "FormHistoricoRetornosApi";
            this.Text = "Histórico Retorno API";
            ((ISupportInitialize)this.grdHistoricoRetronoApi).EndInit();
            ((ISupportInitialize)this.viewRetornoApi).EndInit();
            this.ResumeLayout(false);
        }
    }
}
