/*
 * Collects CPF/CNPJ values as new partner objects and hands them to the caller when the dialog is
 * confirmed. The constructor builds the grid and binds it to _listaDeRepositorioDeSelecao. Rows
 * are added either by pasting with Ctrl+V or by typing into the grid's new-item row. OK copies the
 * non-empty entries into Parceiros, reads the extra-resources text only when an agreement was
 * passed, and closes with DialogResult.OK. Limpar empties the list and rebinds the grid.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Nampula.UI.Helpers.Extentions;
using Environment = System.Environment;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores;

public partial class FormConsultaDeParceiroSemCadastro : Nampula.UI.Form
{

    /// <summary>
    /// The list the grid is bound to, so both paste and cell editing end up appending here.
    /// </summary>
    private readonly List<Parceiro> _listaDeRepositorioDeSelecao = [];

    private readonly ConvenioAdminCredito _convenioSelecionado;
    /// <summary>
    /// Filled only by the OK button, for the caller to read after DialogResult.OK.
    /// </summary>
    public readonly List<Parceiro> Parceiros = [];
    public string RecursosAdicionais = string.Empty;

    /// <summary>
    /// Without an agreement, the extra-resources field is neither prefilled nor read back on OK.
    /// </summary>
    public FormConsultaDeParceiroSemCadastro(ConvenioAdminCredito convenioSelecionado = null)
    {
        InitializeComponent();
        _convenioSelecionado = convenioSelecionado;
        grdParceiro.ProcessGridKey += GrdParceiroOnProcessGridKey;
        FormatGrid();
        FillControls();
        PreencherEditDeRecursosAdicionaisSeNecessario();
    }

    private void PreencherEditDeRecursosAdicionaisSeNecessario()
    {
        if(_convenioSelecionado == null) return;
        recursosAdicionaisEdit.Text = _convenioSelecionado.ChaveAutenticacao3Api;
    }

    private void FillControls()
    {
        // Setting DataSource again rebinds the grid, so rows added straight to the list become
        // visible.
        grdParceiro.DataSource = _listaDeRepositorioDeSelecao;
        viewParceiro.BestFitColumns();
    }

    private void GrdParceiroOnProcessGridKey(object sender, KeyEventArgs e)
    {
        if (e.Control && e.KeyCode == Keys.V)
        {
            // Clipboard content that is not text yields null and is ignored.
            var conteudo = Clipboard.GetDataObject()?.GetData(typeof(string))?.ToString();
            if (!string.IsNullOrEmpty(conteudo))
            {
                // Each line contributes only its first tab-separated field. For example,
                // "123\t456" plus "789" on separate lines produce partners with CpfCnpj "123" and
                // "789". Blank lines are dropped.
                var linhas = conteudo.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries);
                foreach (var linha in linhas)
                {
                    var colunas = linha.Split(["\t"], StringSplitOptions.RemoveEmptyEntries);
                    // A line made only of tabs has no columns, so colunas[0] throws. The error is
                    // shown and the remaining lines are still processed.
                    try
                    {
                        var cpfCnpj = Convert.ToString(colunas[0].Trim());
                        var parceiro = ObterUmNovoParceiro();
                        parceiro.CpfCnpj = cpfCnpj;
                        _listaDeRepositorioDeSelecao.Add(parceiro);
                    }
                    catch (Exception exception)
                    {
                        ShowMessageError(exception);
                    }
                }
                FillControls();
            }
            // Marked handled even when the clipboard held nothing, so the grid's own paste
            // handling does not run.
            e.Handled = true;
        }
    }

    private void FormatGrid()
    {
        try
        {
            viewParceiro.BeginUpdate();
            viewParceiro.Columns.Clear();

            viewParceiro.Columns.AddVisible("CpfCnpj", "CPF/CNPJ").ComoNumerico().PermitirEdicao();

            viewParceiro.CellValueChanged += ViewNumeroParceiroOnCellValueChanged;

            viewParceiro.CreateMenuExport();
            viewParceiro.IncluirMenuDeExclusao();
            viewParceiro.SelectionChanged += (s, e) =>
            {
                var parceiroSelecionado = viewParceiro.DataSource != null;
                cmdOk.Text = parceiroSelecionado ? "Consultar" : "Ok";
            };
        }
        finally
        {
            viewParceiro.EndUpdate();
            viewParceiro.BestFitColumns();
        }
    }

    /// <summary>
    /// An edit to an existing row returns early, since the value went straight into the bound
    /// Parceiro. Otherwise a new partner is appended to the bound list, and the property named by
    /// the column is set from the active editor's value through reflection. The grid is then
    /// refreshed and the new last row is focused.
    /// </summary>
    private void ViewNumeroParceiroOnCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        try
        {
            var selectedRow = viewParceiro.GetRow(e.RowHandle);
            if (selectedRow is Parceiro) return;

            var editor = (sender as GridView)?.ActiveEditor;
            var parceiro = ObterUmNovoParceiro();
            var parceiros = (List<Parceiro>)viewParceiro.DataSource;
            parceiros.Add(parceiro);

            var prop = parceiro.GetType().GetProperty(e.Column.FieldName);
            // If the column names no property, the partner just appended stays in the list with no
            // value set.
            if (prop == null) return;

            // A blank editor value leaves the property at its default.
            if (!string.IsNullOrEmpty(editor?.EditValue?.ToString()))
                prop.SetPropertyValue(parceiro, editor?.EditValue);

            viewParceiro.RefreshData();
            viewParceiro.FocusedRowHandle = parceiros.Count - 1;

        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    private static Parceiro ObterUmNovoParceiro()
    {
        // Every row, whether pasted or typed, starts from these same defaults.
        return new Parceiro
        {
            TipoDeParceiro = TipoDeParceiro.Cliente,
            TipoDeConsolidacao = TipoDeConsolidacao.DePagamento,
            AutorizacaoDeCobracaEnum = SimNaoEnum.Sim
        };
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            // If either step throws, the dialog stays open and DialogResult is not set to OK.
            PreencherParceiro();
            PreencherRecursosAdicionaisSeNecessario();
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void PreencherRecursosAdicionaisSeNecessario()
    {
        if (_convenioSelecionado == null) return;
        RecursosAdicionais = recursosAdicionaisEdit.Text;
    }

    private void PreencherParceiro()
    {
        var viewParceiroDataSource = viewParceiro.DataSource as List<Parceiro>;
        // Entries whose CpfCnpj is empty after RemovaSimbolos are discarded before being handed to
        // the caller.
        viewParceiroDataSource = viewParceiroDataSource!.Where(x => !string.IsNullOrEmpty(x.CpfCnpj.RemovaSimbolos())).ToList();
        Parceiros.AddRange(viewParceiroDataSource);
    }

    private void cmdLimpar_Click(object sender, EventArgs e)
    {
        try
        {
            // The list is cleared first, then rebound so the grid shows no rows.
            _listaDeRepositorioDeSelecao.Clear();
            FillControls();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void btnCancelar_Click(object sender, EventArgs e)
    {
        try
        {
            // Parceiros stays empty here, since it is filled only in the OK path.
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }
}
