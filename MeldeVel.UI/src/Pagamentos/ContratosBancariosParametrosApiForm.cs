/*
 * A Windows Forms dialog for editing the name/value parameters that a bank payment contract holds
 * for one API. The constructor loads the contract's stored parameters from the repository and adds
 * defaults from the API's parameter list for any names not yet stored. PreparaTela then defines
 * the editable Nome and Valor columns and binds copies of the parameters. OK writes the bound rows
 * back to the contract's ParametrosApi and closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel. The form saves nothing to the repository; the result is left on the
 * contract object.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    public class ContratosBancariosParametrosApiForm : Nampula.UI.Form
    {
        /// <summary>
        /// The caller's contract object. It is written twice: by the constructor, with the stored
        /// and merged list, and by OK, with the edited rows.
        /// </summary>
        private readonly ContratoBancarioDePagamento _contratoBancarioDePagamento;
        private Nampula.UI.DataGrid dataGridParametroAPI;
        private GridView viewParametroAPI;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private IContainer components = null;

        /// <summary>
        /// Looks up the API for the contract's VersaoApi through the service and passes that API's
        /// ParametrosApi to the other constructor. The lookup runs before the other constructor's
        /// body, so before InitializeComponent.
        /// </summary>
        public ContratosBancariosParametrosApiForm(
            ContratoBancarioDePagamento contratoBancarioDePagamento,
            IServicoApiDePagamentoOnline servicoApiDePagamentoOnline,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi)
            : this(contratoBancarioDePagamento, servicoApiDePagamentoOnline.ObterPor(contratoBancarioDePagamento.VersaoApi).ParametrosApi, todosOsContratoBancarioDePagamentoParametroApi)
        {
        }

        /// <summary>
        /// The contract's parameters for the API whose own parameters are given: the payment
        /// API's or the DDA API's.
        /// </summary>
        public ContratosBancariosParametrosApiForm(
            ContratoBancarioDePagamento contratoBancarioDePagamento,
            List<IParametroApi> parametrosDaApi,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi)
        {
            InitializeComponent();
            _contratoBancarioDePagamento = contratoBancarioDePagamento;
            // Replaces whatever list the contract carried with the stored parameters for its code.
            // The caller's contract object is changed here, before the user picks OK or Cancel.
            _contratoBancarioDePagamento.ParametrosApi = todosOsContratoBancarioDePagamentoParametroApi.ObterPor(_contratoBancarioDePagamento.Codigo);

            // Adds each API parameter that has no stored entry with the exact same name
            // (case-sensitive), using the API's value as the default. Stored values always win:
            // stored {A=1} with API {A=0, B=5} gives A=1, B=5.
            parametrosDaApi.ForEach(p =>
            {
                // Duplicate names collapse to one entry. Two stored entries named A give a match
                // on the first, so nothing is added. An API list of {B=1, B=2} adds B=1, then
                // finds that new entry for the second B, so B=2 is skipped.
                var parametroApi = _contratoBancarioDePagamento.ParametrosApi.FirstOrDefault(x => x.Nome == p.Nome);
                if (parametroApi == null)
                {
                    var parametro = new ContratoBancarioDePagamentoParametroApi
                    {
                        ContratoCodigo = _contratoBancarioDePagamento.Codigo,
                        Nome = p.Nome,
                        Valor = p.Valor
                    };
                    _contratoBancarioDePagamento.ParametrosApi.Add(parametro);
                }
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
                // Clearing the data source first makes the grid drop its previous binding before
                // the new list is attached.
                dataGridParametroAPI.DataSource = null;
                // The grid edits copies of the contract's parameters, so rows edited, added or
                // deleted reach the contract only through OK; Cancel leaves its list as it was.
                dataGridParametroAPI.DataSource = new BindingList<ContratoBancarioDePagamentoParametroApi>(_contratoBancarioDePagamento.ParametrosApi
                    .Select(p => new ContratoBancarioDePagamentoParametroApi { Codigo = p.Codigo, ContratoCodigo = p.ContratoCodigo, Nome = p.Nome, Valor = p.Valor })
                    .ToList());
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
                .DefinirColunasCom<ContratoBancarioDePagamentoParametroApi>()
                .IncluirCampo<ContratoBancarioDePagamentoParametroApi, string>(c => c.Nome, "Nome")
                    .PermitirEdicao<ContratoBancarioDePagamentoParametroApi>()
                .IncluirCampo<ContratoBancarioDePagamentoParametroApi, string>(c => c.Valor, "Valor")
                    .PermitirEdicao<ContratoBancarioDePagamentoParametroApi>();

            // Together with AllowDeleteRows, this offers removal of rows from the bound list.
            // Removed rows are absent from what OK writes back.
            viewParametroAPI.IncluirMenuDeExclusao(null);
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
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
                // Replaces the contract's whole list with the grid's rows, including any typed
                // into the new-item row. If this throws, the error is shown and the dialog stays
                // open with DialogResult unchanged.
                _contratoBancarioDePagamento.ParametrosApi = ObterParametrosApi();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception error)
            {
                ShowMessageError(error);
            }
        }

        private List<ContratoBancarioDePagamentoParametroApi> ObterParametrosApi()
        {
            // Returns a copy of the bound rows. If the grid holds no such list, OK saves an empty
            // parameter list.
            if (dataGridParametroAPI.DataSource is BindingList<ContratoBancarioDePagamentoParametroApi> dataSource)
                return dataSource.ToList();
            return new List<ContratoBancarioDePagamentoParametroApi>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so the property
        /// changes take effect as a batch. The grid is anchored on all four sides so it resizes
        /// with the form, while the buttons stay at the bottom left. AllowAddRows combined with
        /// NewItemRowPosition.Bottom shows an empty row at the end where new parameters are typed.
        /// </summary>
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
            Name = "ContratosBancariosParametrosApiForm";
            Text = "Parâmetros API";
            ((ISupportInitialize)dataGridParametroAPI).EndInit();
            ((ISupportInitialize)viewParametroAPI).EndInit();
            ResumeLayout(false);
        }
    }
}
