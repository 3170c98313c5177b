/*
 * Shows a grid of the participants linked to one AdministracaoCreditoScoreParticipacoes record.
 * The constructor stores the record and the service, builds the controls, defines the grid columns
 * and then loads the rows. That order matters because PreencherControles reads both stored fields
 * and the view created by InitializeComponent. While the grid paints, a display-text handler masks
 * the participant document column, and the Ok button just closes the form.
 */
using System;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using static MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString;


namespace MeldeVel.UI.AdministracoesDeCredito.Scores
{
    public class FormParticipantesDaEmpresa : Nampula.UI.Form
    {
        /// <summary>
        /// Its Documento and ScoreCodigo are the lookup key that PreencherControles passes to the
        /// service.
        /// </summary>
        private readonly AdministracaoCreditoScoreParticipacoes _participacao;
        private readonly IServicoAdministracaoCreditoScore _servicoAdministracaoCreditoScore;

        private Nampula.UI.DataGrid grdParticipantes;
        private GridView viewParticipantes;
        private Nampula.UI.Button cmdOk;
        private System.ComponentModel.IContainer components = null;

        public FormParticipantesDaEmpresa(AdministracaoCreditoScoreParticipacoes participacao, IServicoAdministracaoCreditoScore servicoAdministracaoCreditoScore)
        {
            _participacao = participacao;
            _servicoAdministracaoCreditoScore = servicoAdministracaoCreditoScore;
            this.InitializeComponent();

            this.FormatarGridParticipantes();
            this.PreencherControles();
        }

        private void FormatarGridParticipantes()
        {
            try
            {
                // Columns are bound by lambda to AdministracaoCreditoScoreParticipantes
                // properties, and each ComoBooleano or ComoDecimal call sits right after the field
                // it formats in the chain.
                this.viewParticipantes
                    .DefinirColunasCom<AdministracaoCreditoScoreParticipantes>()
                    .IncluirCampo(c => c.DocumentoDoParticipante, "Documento do participante", false)
                    .IncluirCampo(c => c.NomeDoParticipante, "Nome do participante", false)
                    .IncluirCampo(c => c.TipoDoParticipante, "Tipo do vínculo do participante com a empresa participada", false)
                    .IncluirCampo(c => c.StatusDoParticipante, "Status do participante", false)
                    .IncluirCampo(c => c.IndicatorDeNegativo, "Indicador de negativo do participante", false)
                    .ComoBooleano()
                    .IncluirCampo(c => c.PercentualDeParticipacaoDoParticipante, "Percentual de participação", false)
                    .ComoDecimal(2);

                // The handler is attached after the columns exist, so only the shown text of the
                // document column changes and the bound value stays as loaded.
                viewParticipantes.CustomColumnDisplayText += viewParticipantes_CustomColumnDisplayText;
                viewParticipantes.CreateMenuExport();
            }
            catch (Exception ex)
            {
                // A failure while setting up the columns goes to the status bar, and the form
                // still opens.
                ApplicationSAP.GetInstance().StatusBar(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the shown text of DocumentoDoParticipante with a masked number, chosen by the
        /// character count left after RemovaSimbolos.
        /// </summary>
        private static void viewParticipantes_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Other columns, and rows reported with ListSourceRowIndex int.MinValue, keep their
            // default text.
            if (e.Column.FieldName != "DocumentoDoParticipante" || e.ListSourceRowIndex == int.MinValue) return;

            string cnpj = e.Value?.ToString()?.RemovaSimbolos();

            if (String.IsNullOrEmpty(cnpj)) return;

            //Transformar o valor da coluna em um valor numérico
            Int64.TryParse(cnpj, out var _cnpj);

            // A failed TryParse leaves _cnpj at 0, so text that is not a whole number, or is all
            // zeros, keeps its raw display.
            if (_cnpj == 0) return;

            // Eleven characters take the 000.000.000-00 mask, and its zero placeholders restore
            // leading zeros lost in the UInt64 conversion: 01234567890 shows as 012.345.678-90.
            if (cnpj.Length.Equals(11))
            {
                e.DisplayText = String.Format(@"{0:000\.000\.000-00}", Convert.ToUInt64(cnpj));

                return;
            }

            // Any other length gets the 00.000.000/0000-00 mask, so 12345678000195 becomes
            // 12.345.678/0001-95, and shorter values are zero-padded on the left.
            e.DisplayText = String.Format(@"{0:00\.000\.000/0000-00}", Convert.ToUInt64(cnpj));
        }

        private void PreencherControles()
        {
            var dados = _servicoAdministracaoCreditoScore.ObterParticipantesPorParticipacaoEScore(_participacao.Documento, _participacao.ScoreCodigo);

            // Clearing DataSource first makes the grid drop its previous binding before the new
            // list is attached.
            this.grdParticipantes.DataSource = null;
            this.grdParticipantes.DataSource = dados;

            // Widths are fitted after the data arrives, because the designer turns ColumnAutoWidth
            // off.
            this.viewParticipantes.BestFitColumns();
        }

        #region Eventos
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes without setting a DialogResult, so a caller gets whatever value the form
                // already holds.
                this.Close();
            }
            catch (Exception exception)
            {
                this.ShowMessageError(exception);
            }
        }
        #endregion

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
            this.grdParticipantes = new Nampula.UI.DataGrid();
            this.viewParticipantes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmdOk = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdParticipantes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParticipantes)).BeginInit();
            this.SuspendLayout();
            // 
            // grdParticipantes
            // 
            this.grdParticipantes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdParticipantes.DontSavePosition = false;
            this.grdParticipantes.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdParticipantes.Location = new System.Drawing.Point(4, 1);
            this.grdParticipantes.MainView = this.viewParticipantes;
            this.grdParticipantes.Name = "grdParticipantes";
            this.grdParticipantes.Size = new System.Drawing.Size(791, 250);
            this.grdParticipantes.TabIndex = 131;
            this.grdParticipantes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewParticipantes});
            // 
            // viewParticipantes
            // 
            this.viewParticipantes.GridControl = this.grdParticipantes;
            this.viewParticipantes.Name = "viewParticipantes";
            this.viewParticipantes.OptionsBehavior.AutoPopulateColumns = false;
            this.viewParticipantes.OptionsDetail.EnableMasterViewMode = false;
            this.viewParticipantes.OptionsDetail.SmartDetailExpand = false;
            this.viewParticipantes.OptionsView.ColumnAutoWidth = false;
            this.viewParticipantes.OptionsView.ShowGroupPanel = false;
            //
            // cmdOk
            //
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(4, 257);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 23);
            this.cmdOk.TabIndex = 132;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // FormParticipantesDaEmpresa
            //
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 295);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.grdParticipantes);
            this.IconOptions.ShowIcon = false;
            this.Text = "Participantes da Empresa";
            ((System.ComponentModel.ISupportInitialize)(this.grdParticipantes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewParticipantes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
