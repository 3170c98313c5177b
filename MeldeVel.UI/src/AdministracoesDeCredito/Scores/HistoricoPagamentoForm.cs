/*
 * Shows the payment-history rows of one AdministracaoCreditoScore for a single history identifier.
 * The constructor builds the controls first, then stores the score, identifier and service.
 * FormatarControles needs the view to exist, and PreencherDadosDaGrid reads all three fields. The
 * grid is filled once, using the enum's int value and the score's Codigo as the key, and the Ok
 * button closes the form with DialogResult.OK.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI.Helpers.Extentions;
using MeldeVel.UI.Pagamentos.Extensoes;
using System;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores
{
    public class HistoricoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Only its Codigo is read, as the score key of the history query.
        /// </summary>
        private readonly AdministracaoCreditoScore _score;
        /// <summary>
        /// Passed to the service as its underlying int value, not as the enum.
        /// </summary>
        private readonly IdentificadorHistoricoPagamentoEnum _identificadorHistoricoPagamentoEnum;
        private readonly IServicoAdministracaoCreditoScore _servicoAdministracaoCreditoScore;
        private GridControl gridHistoricoPagamento;
        private GridView viewHistoricoPagamento;
        private Nampula.UI.Button cmdOk;
        private System.ComponentModel.IContainer components = null;

        public HistoricoPagamentoForm(AdministracaoCreditoScore score, IdentificadorHistoricoPagamentoEnum identificadorHistoricoPagamentoEnum, IServicoAdministracaoCreditoScore servicoAdministracaoCreditoScore)
        {
            this.InitializeComponent();

            this._score = score;
            this._identificadorHistoricoPagamentoEnum = identificadorHistoricoPagamentoEnum;
            this._servicoAdministracaoCreditoScore = servicoAdministracaoCreditoScore;

            this.FormatarControles();
            this.PreencherDadosDaGrid();
        }

        private void FormatarControles()
        {
            // Each amount column is given two decimals by the ComoDecimal call chained right after
            // it, and Tipo is the only column added without a format call.
            this.viewHistoricoPagamento
                .DefinirColunasCom<AdministracaoCreditoScoreHistoricoDePagamento>()
                .IncluirCampo(e => e.Tipo, "Tipo", false)
                .IncluirCampo(e => e.Emprestimos, "Empréstimos", false)
                .ComoDecimal(2)
                .IncluirCampo(e => e.Financiamentos, "Financiamentos", false)
                .ComoDecimal(2)
                .IncluirCampo(e => e.CartoesDeCredito, "Cartões de Crédito", false)
                .ComoDecimal(2)
                .IncluirCampo(e => e.ContasDeConsumo, "Contas de Consumo", false)
                .ComoDecimal(2)
                .IncluirCampo(e => e.Consorcio, "Consórico", false)
                .ComoDecimal(2)
                .IncluirCampo(e => e.OutrasOperacoes, "Outras Operações", false)
                .ComoDecimal(2);

            // The export menu is attached to the view after its columns are defined.
            viewHistoricoPagamento.CreateMenuExport();
        }

        private void PreencherDadosDaGrid()
        {
            // The service result is bound directly, with no reset to null first, since this runs
            // only once, from the constructor.
            this.gridHistoricoPagamento.DataSource = this._servicoAdministracaoCreditoScore.ObterHistoricoDePagamentosPorIdentificadorEScoreId((int)_identificadorHistoricoPagamentoEnum, _score.Codigo);
            // Widths are fitted to the loaded rows, so this must follow the binding.
            this.viewHistoricoPagamento.BestFitColumns();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult before Close lets a caller that used ShowDialog read OK.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                this.ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte do Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridHistoricoPagamento = new DevExpress.XtraGrid.GridControl();
            this.viewHistoricoPagamento = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmdOk = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridHistoricoPagamento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewHistoricoPagamento)).BeginInit();
            this.SuspendLayout();
            // 
            // gridHistoricoPagamento
            // 
            this.gridHistoricoPagamento.Location = new System.Drawing.Point(12, 12);
            this.gridHistoricoPagamento.MainView = this.viewHistoricoPagamento;
            this.gridHistoricoPagamento.Name = "gridHistoricoPagamento";
            this.gridHistoricoPagamento.Size = new System.Drawing.Size(776, 401);
            this.gridHistoricoPagamento.TabIndex = 98;
            this.gridHistoricoPagamento.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewHistoricoPagamento});
            // 
            // viewHistoricoPagamento
            // 
            this.viewHistoricoPagamento.GridControl = this.gridHistoricoPagamento;
            this.viewHistoricoPagamento.Name = "viewHistoricoPagamento";
            this.viewHistoricoPagamento.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.viewHistoricoPagamento.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.viewHistoricoPagamento.OptionsBehavior.AutoPopulateColumns = false;
            this.viewHistoricoPagamento.OptionsDetail.EnableMasterViewMode = false;
            this.viewHistoricoPagamento.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.viewHistoricoPagamento.OptionsView.ShowGroupPanel = false;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(12, 418);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 21);
            this.cmdOk.TabIndex = 99;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // HistoricoPagamentoForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 451);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.gridHistoricoPagamento);
            this.IconOptions.ShowIcon = false;
            this.Name = "HistoricoPagamentoForm";
            this.Text = "HistoricoPagamentoForm";
            ((System.ComponentModel.ISupportInitialize)(this.gridHistoricoPagamento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewHistoricoPagamento)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
