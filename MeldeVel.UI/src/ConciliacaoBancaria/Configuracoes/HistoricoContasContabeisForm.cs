/*
 * Dialog that edits the history-to-ledger-account mappings of either a statement category or one
 * of its accounts, chosen by the origemCategoria flag. The grid edits a property-by-property copy
 * of that list. OK writes the edited list onto the owner the flag selects; Cancel leaves the owner
 * unchanged. The account code and description columns each open a selection list, by code or by
 * name, and a pick fills both fields on the focused row or on a newly appended row. Edits,
 * selections and deletions switch the form to update mode unless it is in add mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public class HistoricoContasContabeisForm : Nampula.UI.Form
    {
        private readonly ExtratoConfiguracaoCategoria _configuracaoCategoriaDeExtratoCorrente;
        private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
        private readonly ExtratoConfiguracaoCategoriaConta _extratoConfiguracaoCategoriaConta;
        /// <summary>
        /// True means the category's list is shown and written back; false means the account's list
        /// is.
        /// </summary>
        private readonly bool _origemCategoria;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private DevExpress.XtraGrid.GridControl gridHistoricoContaContabil;
        private GridView viewHistoricoContaContabil;
        private IContainer components = null;

        public HistoricoContasContabeisForm(ExtratoConfiguracaoCategoria configuracaoCategoriaDeExtratoCorrente,
            ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            ExtratoConfiguracaoCategoriaConta extratoConfiguracaoCategoriaConta, bool origemCategoria)
        {
            // This must run first, because FormatarControles and PreencherDadosDaGrid use the view
            // and grid it creates.
            InitializeComponent();

            _configuracaoCategoriaDeExtratoCorrente = configuracaoCategoriaDeExtratoCorrente;
            _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
            _extratoConfiguracaoCategoriaConta = extratoConfiguracaoCategoriaConta;
            _origemCategoria = origemCategoria;

            // Columns must exist before the selection lists look them up by field name, and before
            // BestFitColumns sizes them.
            FormatarControles();
            PreencherDadosDaGrid();
        }

        private void FormatarControles()
        {
            // AutoPopulateColumns is off, so only these three editable columns appear.
            viewHistoricoContaContabil.DefinirColunasCom<ExtratoConfiguracaoHistoricoContaContabil>()
                .IncluirCampo(p => p.Historico, "Histórico")
                .PermitirEdicao<ExtratoConfiguracaoHistoricoContaContabil>()
                .IncluirCampo(p => p.ContaContabil, "Conta Contábil")
                .PermitirEdicao<ExtratoConfiguracaoHistoricoContaContabil>()
                .IncluirCampo(p => p.ContaContabilDescricao, "Descrição da Conta Contábil")
                .PermitirEdicao<ExtratoConfiguracaoHistoricoContaContabil>();

            viewHistoricoContaContabil.CreateMenuExport();
            viewHistoricoContaContabil.CellValueChanged += gridviewHistoricoContaContabil_CellValueChanged;
            // Deleting a row switches the form to update mode.
            viewHistoricoContaContabil.IncluirMenuDeExclusao((_, _) => AtualizarModoParaUpdate());

            CriarListaDeSelecaoParaHistoricoContaContabil();
        }

        private void PreencherDadosDaGrid()
        {
            // Binds a copy of the chosen owner's list, so grid edits reach the owner only when
            // OK writes the list back. In account mode a null account leaves the
            // grid with no data source.
            gridHistoricoContaContabil.DataSource = CopiarHistorico(_origemCategoria 
                ? _configuracaoCategoriaDeExtratoCorrente.HistoricoContaContabil 
                : _extratoConfiguracaoCategoriaConta?.HistoricoContaContabil);
            
            viewHistoricoContaContabil.BestFitColumns();
        }

        /// <summary>
        /// Copies only public, readable, writable, non-indexed properties. Reference-type values
        /// are shared between original and copy, not cloned. A null source returns null.
        /// </summary>
        private static List<ExtratoConfiguracaoHistoricoContaContabil> CopiarHistorico(IEnumerable<ExtratoConfiguracaoHistoricoContaContabil> origem)
        {
            if (origem == null) return null;

            var copia = new List<ExtratoConfiguracaoHistoricoContaContabil>();
            foreach (var item in origem)
            {
                var novo = new ExtratoConfiguracaoHistoricoContaContabil();
                foreach (var propriedade in typeof(ExtratoConfiguracaoHistoricoContaContabil).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (propriedade.CanRead && propriedade.CanWrite && propriedade.GetIndexParameters().Length == 0)
                        propriedade.SetValue(novo, propriedade.GetValue(item));
                copia.Add(novo);
            }
            return copia;
        }

        private void CriarListaDeSelecaoParaHistoricoContaContabil()
        {
            var porCodigo = new ListaDeSelecaoParametroSboContaContabil(nameof(ContaContabilDoSap.Codigo));
            var porNome = new ListaDeSelecaoParametroSboContaContabil(nameof(ContaContabilDoSap.Nome));

            // Both columns open the same account list. One searches by code and the other by name,
            // and both report back to AposSelecionarContaContabil.
            var colunaContaContabil = viewHistoricoContaContabil.Columns[nameof(ExtratoConfiguracaoHistoricoContaContabil.ContaContabil)];
            colunaContaContabil.CriarListaDeSelecaoPara(viewHistoricoContaContabil, this, _listaDeSelecaoSboContaContabil, porCodigo, null,
                AposSelecionarContaContabil);
            colunaContaContabil.ComoSetaLaranja(Nampula.UI.BoLinkedObject.lf_GLAccounts);

            var colunaContaContabilDescricao = viewHistoricoContaContabil.Columns[nameof(ExtratoConfiguracaoHistoricoContaContabil.ContaContabilDescricao)];
            colunaContaContabilDescricao.CriarListaDeSelecaoPara(viewHistoricoContaContabil, this, _listaDeSelecaoSboContaContabil, porNome, null,
                AposSelecionarContaContabil);
        }

        private void AposSelecionarContaContabil(object sender, ListaDeSelecaoEventArg<ContaContabilDoSap> sboContaContabilArg)
        {
            try
            {
                // When nothing was picked, the row is left unchanged.
                if (sboContaContabilArg.ObjetoSelecionado == null) return;

                var linhaSelecionada = viewHistoricoContaContabil.FocusedRowHandle;

                // When no data row is focused, for example the empty new-item row, a new item is
                // appended to the bound list and its index becomes the row to refocus.
                if (viewHistoricoContaContabil.GetFocusedRow() is not ExtratoConfiguracaoHistoricoContaContabil configuracaoContaContabil)
                {
                    configuracaoContaContabil = new ExtratoConfiguracaoHistoricoContaContabil();
                    var lista = (List<ExtratoConfiguracaoHistoricoContaContabil>)viewHistoricoContaContabil.DataSource;
                    lista.Add(configuracaoContaContabil);
                    linhaSelecionada = lista.Count - 1;
                }

                configuracaoContaContabil.ContaContabil = sboContaContabilArg.ObjetoSelecionado.Codigo;
                configuracaoContaContabil.ContaContabilDescricao = sboContaContabilArg.ObjetoSelecionado.Nome;

                // The bound source is a plain List, which raises no change events, so the grid
                // must be refreshed to show the new values.
                viewHistoricoContaContabil.RefreshData();
                viewHistoricoContaContabil.FocusedRowHandle = linhaSelecionada;

                AtualizarModoParaUpdate();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void gridviewHistoricoContaContabil_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                // Edits to an existing row are already written into its bound object by the grid.
                // Only the new-item row, which has no object yet, is handled below.
                if (viewHistoricoContaContabil.GetRow(e.RowHandle) is ExtratoConfiguracaoHistoricoContaContabil) return;

                var editor = (sender as GridView)?.ActiveEditor;
                var configuracaoCategoriaContaContabil = new ExtratoConfiguracaoHistoricoContaContabil();
                var lista = (List<ExtratoConfiguracaoHistoricoContaContabil>)viewHistoricoContaContabil.DataSource;
                lista.Add(configuracaoCategoriaContaContabil);

                // The column's field name selects the property to set, so an entry typed into the
                // Histórico column fills Historico on the new item.
                var propriedade = configuracaoCategoriaContaContabil.GetType().GetProperty(e.Column.FieldName);

                // If the editor has no value, the appended row stays empty.
                if (propriedade != null && editor?.EditValue != null)
                    propriedade.SetPropertyValue(configuracaoCategoriaContaContabil, editor?.EditValue);

                viewHistoricoContaContabil.RefreshData();

                AtualizarModoParaUpdate();

                // Focus moves to the appended row, which is always last in the list.
                viewHistoricoContaContabil.FocusedRowHandle = lista.Count - 1;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void AtualizarModoParaUpdate()
        {
            // A form in add mode stays in add mode, so a new record is not marked as an update.
            if(FormMode != Nampula.UI.BoFormMode.fm_ADD_MODE)
                UpdateFormMode(cmdOk, Nampula.UI.BoFormMode.fm_UPDATE_MODE);
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one of these two calls acts, depending on _origemCategoria. The owner
                // receives the grid's list and its previous list is replaced.
                PreencherHistoricoDaCategoria();
                PreencherHistoricoDaConta();

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        
        private void PreencherHistoricoDaConta()
        {
            if (_origemCategoria) return;

            // The owner gets the same list instance the grid was editing.
            _extratoConfiguracaoCategoriaConta.HistoricoContaContabil = viewHistoricoContaContabil.DataSource as List<ExtratoConfiguracaoHistoricoContaContabil>;
        }

        private void PreencherHistoricoDaCategoria()
        {
            if (!_origemCategoria) return;

            _configuracaoCategoriaDeExtratoCorrente.HistoricoContaContabil = viewHistoricoContaContabil.DataSource as List<ExtratoConfiguracaoHistoricoContaContabil>;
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
        /// Designer layout: OK sits left of Cancel. AllowAddRows together with
        /// NewItemRowPosition.Bottom gives the empty bottom row that CellValueChanged and
        /// AposSelecionarContaContabil turn into new items.
        /// </summary>
        private void InitializeComponent()
        {
            cmdCancel = new Nampula.UI.Button();
            cmdOk = new Nampula.UI.Button();
            gridHistoricoContaContabil = new DevExpress.XtraGrid.GridControl();
            viewHistoricoContaContabil = new GridView();
            ((ISupportInitialize)gridHistoricoContaContabil).BeginInit();
            ((ISupportInitialize)viewHistoricoContaContabil).BeginInit();
            SuspendLayout();

            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdCancel.Location = new System.Drawing.Point(93, 370);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(75, 21);
            cmdCancel.TabIndex = 96;
            cmdCancel.Text = "Cancelar";
            cmdCancel.Click += cmdCancel_Click;

            cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdOk.Location = new System.Drawing.Point(12, 370);
            cmdOk.Name = "cmdOk";
            cmdOk.Size = new System.Drawing.Size(75, 21);
            cmdOk.TabIndex = 95;
            cmdOk.Text = "Ok";
            cmdOk.Click += cmdOk_Click;

            gridHistoricoContaContabil.Location = new System.Drawing.Point(8, 8);
            gridHistoricoContaContabil.MainView = viewHistoricoContaContabil;
            gridHistoricoContaContabil.Name = "gridHistoricoContaContabil";
            gridHistoricoContaContabil.Size = new System.Drawing.Size(698, 356);
            gridHistoricoContaContabil.TabIndex = 97;
            gridHistoricoContaContabil.ViewCollection.AddRange(new BaseView[] { viewHistoricoContaContabil });

            viewHistoricoContaContabil.GridControl = gridHistoricoContaContabil;
            viewHistoricoContaContabil.Name = "viewHistoricoContaContabil";
            viewHistoricoContaContabil.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            viewHistoricoContaContabil.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            viewHistoricoContaContabil.OptionsBehavior.AutoPopulateColumns = false;
            viewHistoricoContaContabil.OptionsDetail.EnableMasterViewMode = false;
            viewHistoricoContaContabil.OptionsView.ColumnAutoWidth = true;
            viewHistoricoContaContabil.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            viewHistoricoContaContabil.OptionsView.ShowGroupPanel = false;

            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(711, 394);
            Controls.Add(gridHistoricoContaContabil);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOk);
            IconOptions.ShowIcon = false;
            Name = "HistoricoContasContabeisForm";
            Text = "Histórico e Conta Contábil";
            ((ISupportInitialize)gridHistoricoContaContabil).EndInit();
            ((ISupportInitialize)viewHistoricoContaContabil).EndInit();
            ResumeLayout(false);
        }
    }
}
