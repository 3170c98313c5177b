/*
 * Report window shown when a bank return file is rejected. It lists each title whose matching
 * segment is missing, above a message that names the file and gives the count. The constructor
 * builds the controls, then defines the grid columns, then binds the list. The only action is OK,
 * which closes with DialogResult.OK. The window opens centered and stays on top of other windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    public class FormRetornoDeCobrancaTitulosComSegmentoAusente : Nampula.UI.Form
    {
        #region Criar Controles

        private Nampula.UI.Button cmdOk;
        private Nampula.UI.StaticText stcMensagem;
        private Nampula.UI.GroupBox gbTitulos;
        private Nampula.UI.DataGrid grdTitulos;
        private GridView ViewTitulos;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construtor

        /// <summary>
        /// titulos must not be null, because its Count goes into the message. Its items become the
        /// grid rows as they are.
        /// </summary>
        public FormRetornoDeCobrancaTitulosComSegmentoAusente(string nomeDoArquivo, List<TituloComSegmentoAusente> titulos)
        {
            InitializeComponent();
            FormatarControles();
            // FormatarControles runs first because the view does not auto-populate columns, so the
            // four columns defined there are the only ones the bound list shows.
            PreencherControles(nomeDoArquivo, titulos);
        }

        private void FormatarControles()
        {
            // Defines columns for four TituloComSegmentoAusente properties, each followed by
            // NaoPermitirEdicao. The captions become the grid headers.
            ViewTitulos.DefinirColunasCom<TituloComSegmentoAusente>()
                .IncluirCampo(t => t.NossoNumero, "Nosso Número", readOnly: false)
                .NaoPermitirEdicao()
                .IncluirCampo(t => t.LoteDeServico, "Lote", readOnly: false)
                .NaoPermitirEdicao()
                .IncluirCampo(t => t.SequencialDoSegmentoK, "Sequencial do Segmento K", readOnly: false)
                .NaoPermitirEdicao()
                .IncluirCampo(t => t.SegmentoAusente, "Segmento Ausente", readOnly: false)
                .NaoPermitirEdicao();

            ViewTitulos.CreateMenuExport();
            ViewTitulos.SetColors();
        }

        private void PreencherControles(string nomeDoArquivo, List<TituloComSegmentoAusente> titulos)
        {
            // The number shown is titulos.Count, so a list of 3 entries reads "3 título(s)". The
            // rest of the text is fixed except for the file name in brackets.
            stcMensagem.Text =
                $"O arquivo [{nomeDoArquivo}] não foi importado: {titulos.Count} título(s) estão sem o Segmento M correspondente. " +
                "Nenhum título do arquivo foi gravado. Solicite ao banco o reenvio do arquivo com os segmentos completos e importe novamente.";

            grdTitulos.DataSource = titulos;
            // Runs after DataSource is set so the widths fit the loaded values. ColumnAutoWidth is
            // off, so the columns keep these widths instead of stretching to the grid width.
            ViewTitulos.BestFitColumns();
        }
        #endregion

        #region Acções dos Controles

        private void cmdOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (System.Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOk = new Nampula.UI.Button();
            this.stcMensagem = new Nampula.UI.StaticText();
            this.gbTitulos = new Nampula.UI.GroupBox();
            this.grdTitulos = new Nampula.UI.DataGrid();
            this.ViewTitulos = new GridView();
            this.gbTitulos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdTitulos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewTitulos)).BeginInit();
            this.SuspendLayout();
            // 
            // stcMensagem
            // 
            this.stcMensagem.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.stcMensagem.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.stcMensagem.ForeColor = Color.Firebrick;
            this.stcMensagem.LinkedTo = null;
            this.stcMensagem.Location = new Point(7, 9);
            this.stcMensagem.Name = "stcMensagem";
            this.stcMensagem.Size = new Size(636, 48);
            this.stcMensagem.TabIndex = 0;
            // 
            // gbTitulos
            // 
            this.gbTitulos.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gbTitulos.Controls.Add(this.grdTitulos);
            this.gbTitulos.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbTitulos.Location = new Point(7, 62);
            this.gbTitulos.Name = "gbTitulos";
            this.gbTitulos.Size = new Size(636, 250);
            this.gbTitulos.TabIndex = 1;
            this.gbTitulos.TabStop = false;
            this.gbTitulos.Text = "Títulos com Segmento Ausente";
            // 
            // grdTitulos
            // 
            this.grdTitulos.Dock = DockStyle.Fill;
            this.grdTitulos.DontSavePosition = false;
            this.grdTitulos.Font = new Font("Tahoma", 7.25F);
            this.grdTitulos.Location = new Point(3, 18);
            this.grdTitulos.MainView = this.ViewTitulos;
            this.grdTitulos.Name = "grdTitulos";
            this.grdTitulos.Size = new Size(630, 229);
            this.grdTitulos.TabIndex = 0;
            this.grdTitulos.ViewCollection.AddRange(new BaseView[] { this.ViewTitulos });
            // 
            // ViewTitulos
            // 
            this.ViewTitulos.GridControl = this.grdTitulos;
            this.ViewTitulos.Name = "ViewTitulos";
            this.ViewTitulos.OptionsBehavior.AutoPopulateColumns = false;
            this.ViewTitulos.OptionsSelection.MultiSelect = true;
            this.ViewTitulos.OptionsView.ColumnAutoWidth = false;
            this.ViewTitulos.OptionsView.ShowGroupPanel = false;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdOk.Location = new Point(7, 322);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(75, 23);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // FormRetornoDeCobrancaTitulosComSegmentoAusente
            // 
            this.Appearance.Font = new Font("Tahoma", 7.85F);
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(650, 353);
            this.Controls.Add(this.stcMensagem);
            this.Controls.Add(this.gbTitulos);
            this.Controls.Add(this.cmdOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRetornoDeCobrancaTitulosComSegmentoAusente";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Retorno não importado";
            this.TopMost = true;
            this.gbTitulos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdTitulos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewTitulos)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
