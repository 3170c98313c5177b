/*
 * Merges a statement configuration's stored API parameters with the defaults of its API version,
 * shows them in an editable grid, and on OK writes the grid rows back to the configuration. The
 * constructor builds the controls, then adds any missing defaults straight into
 * _extratoConfiguracao.ParametrosApi, and only then calls PreparaTela to define the columns and
 * bind that same list. Because the grid edits the configuration's own list, added defaults and
 * grid edits are already in it before OK is pressed. Cancel closes without reverting them.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// The extra API parameters (name/value) of a statement configuration: the stored ones, plus
    /// the defaults of its API version that are not stored yet. OK hands the rows back to the
    /// configuration, which the configuration screen saves.
    /// </summary>
    public class ExtratoConfiguracaoParametrosApiForm : Nampula.UI.Form
    {
        /// <summary>
        /// The configuration whose ParametrosApi list is merged into, bound to the grid and
        /// replaced on OK; the caller holds the same object and sees every change.
        /// </summary>
        private readonly ExtratoConfiguracao _extratoConfiguracao;
        private Nampula.UI.DataGrid dataGridParametroAPI;
        private GridView viewParametroAPI;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private IContainer components = null;

        public ExtratoConfiguracaoParametrosApiForm(
            ExtratoConfiguracao extratoConfiguracao,
            IServicoApiDeExtratoBancarioOnline servicoApiDeExtratoBancarioOnline)
        {
            InitializeComponent();
            _extratoConfiguracao = extratoConfiguracao;
            // Looks up the API description for the configuration's VersaoApi. A null ParametrosApi
            // on it is treated by the ?. below as having no defaults.
            var extratoBancarioOnlineApi = servicoApiDeExtratoBancarioOnline.ObterPor(_extratoConfiguracao.VersaoApi);

            // Stored values win; an API parameter with no stored entry of the same name comes in
            // with the API's value.
            extratoBancarioOnlineApi.ParametrosApi?.ForEach(p =>
            {
                // Names are compared with ordinal, case-sensitive equality. A stored "token" does
                // not match an API "Token", so both rows appear. The check also sees rows added
                // earlier in this loop, so a name repeated in the API list is added only once.
                if (_extratoConfiguracao.ParametrosApi.Any(x => x.Nome == p.Nome))
                    return;
                _extratoConfiguracao.ParametrosApi.Add(new ExtratoConfiguracaoParametroApi
                {
                    IdDaCategoria = _extratoConfiguracao.Id,
                    Nome = p.Nome,
                    Valor = p.Valor
                });
            });
            PreparaTela();
        }

        private void PreparaTela()
        {
            // Columns are defined before the data is bound, so BestFitColumns sizes the Nome and
            // Valor columns.
            FormatarControles();
            PreencherControles();
        }

        private void PreencherControles()
        {
            // The Begin/End calls are paired in finally, so the view is not left suspended if
            // binding throws.
            try
            {
                viewParametroAPI.BeginDataUpdate();
                viewParametroAPI.BeginUpdate();
                // Clearing the source first makes the grid rebind even if the same list is passed
                // again.
                dataGridParametroAPI.DataSource = null;
                // BindingList wraps this list without copying it, so rows edited, added or deleted
                // in the grid change the contract's list directly.
                dataGridParametroAPI.DataSource = new BindingList<ExtratoConfiguracaoParametroApi>(_extratoConfiguracao.ParametrosApi);
                viewParametroAPI.RefreshData();
                viewParametroAPI.BestFitColumns();
                dataGridParametroAPI.RefreshDataSource();
            }
            finally
            {
                viewParametroAPI.EndDataUpdate();
                viewParametroAPI.EndUpdate();
            }
        }

        private void FormatarControles()
        {
            FormataGrid();
        }

        private void FormataGrid()
        {
            viewParametroAPI
                .DefinirColunasCom<ExtratoConfiguracaoParametroApi>()
                .IncluirCampo<ExtratoConfiguracaoParametroApi, string>(c => c.Nome, "Nome")
                    .PermitirEdicao<ExtratoConfiguracaoParametroApi>()
                .IncluirCampo<ExtratoConfiguracaoParametroApi, string>(c => c.Valor, "Valor")
                    .PermitirEdicao<ExtratoConfiguracaoParametroApi>();

            viewParametroAPI.IncluirMenuDeExclusao(null);
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The caller reads DialogResult to tell OK from Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception error)
            {
                ShowMessageError(error);
            }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Replaces the shared list with a copy of the grid rows. From here on, later grid
                // changes no longer reach the configuration. Rows typed into the new-item row at
                // the bottom are included.
                _extratoConfiguracao.ParametrosApi = ObterParametrosApi();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception error)
            {
                ShowMessageError(error);
            }
        }

        private List<ExtratoConfiguracaoParametroApi> ObterParametrosApi()
        {
            // Returns a copy of the bound rows. If the grid holds no such list, OK saves an empty
            // parameter list.
            if (dataGridParametroAPI.DataSource is BindingList<ExtratoConfiguracaoParametroApi> dataSource)
                return dataSource.ToList();
            return new List<ExtratoConfiguracaoParametroApi>();
        }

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
            dataGridParametroAPI = new Nampula.UI.DataGrid();
            viewParametroAPI = new GridView();
            cmdCancel = new Nampula.UI.Button();
            cmdOk = new Nampula.UI.Button();
            ((ISupportInitialize)dataGridParametroAPI).BeginInit();
            ((ISupportInitialize)viewParametroAPI).BeginInit();
            SuspendLayout();

            dataGridParametroAPI.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridParametroAPI.DontSavePosition = false;
            dataGridParametroAPI.Font = new Font("Tahoma", 7.25f);
            dataGridParametroAPI.Location = new Point(2, 15);
            dataGridParametroAPI.MainView = viewParametroAPI;
            dataGridParametroAPI.Name = "dataGridParametroAPI";
            dataGridParametroAPI.Size = new Size(768, 351);
            dataGridParametroAPI.TabIndex = 96;
            dataGridParametroAPI.ViewCollection.AddRange(new BaseView[] { viewParametroAPI });

            viewParametroAPI.Appearance.FocusedCell.BackColor = Color.FromArgb(244, 231, 156);
            viewParametroAPI.Appearance.FocusedCell.ForeColor = Color.Black;
            viewParametroAPI.Appearance.FocusedRow.BackColor = Color.FromArgb(244, 231, 156);
            viewParametroAPI.Appearance.FocusedRow.ForeColor = Color.Black;
            viewParametroAPI.Appearance.HideSelectionRow.BackColor = Color.FromArgb(244, 231, 156);
            viewParametroAPI.Appearance.HideSelectionRow.ForeColor = Color.Black;
            viewParametroAPI.Appearance.SelectedRow.BackColor = Color.FromArgb(244, 231, 156);
            viewParametroAPI.Appearance.SelectedRow.ForeColor = Color.Black;
            viewParametroAPI.DetailHeight = 323;
            viewParametroAPI.GridControl = dataGridParametroAPI;
            viewParametroAPI.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            viewParametroAPI.Name = "viewParametroAPI";
            viewParametroAPI.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            viewParametroAPI.OptionsBehavior.AllowDeleteRows = DefaultBoolean.True;
            viewParametroAPI.OptionsView.ColumnAutoWidth = false;
            viewParametroAPI.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            viewParametroAPI.OptionsView.ShowGroupPanel = false;

            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdCancel.Location = new Point(86, 371);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(75, 21);
            cmdCancel.TabIndex = 95;
            cmdCancel.Text = "Cancelar";
            cmdCancel.Click += new EventHandler(cmdCancel_Click);

            cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdOk.Location = new Point(5, 371);
            cmdOk.Name = "cmdOk";
            cmdOk.Size = new Size(75, 21);
            cmdOk.TabIndex = 94;
            cmdOk.Text = "Ok";
            cmdOk.Click += new EventHandler(cmdOk_Click);

            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(772, 403);
            Controls.Add(dataGridParametroAPI);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOk);
            IconOptions.ShowIcon = false;
            Name = "ExtratoConfiguracaoParametrosApiForm";
            Text = "Parâmetros API";
            ((ISupportInitialize)dataGridParametroAPI).EndInit();
            ((ISupportInitialize)viewParametroAPI).EndInit();
            ResumeLayout(false);
        }
    }
}
