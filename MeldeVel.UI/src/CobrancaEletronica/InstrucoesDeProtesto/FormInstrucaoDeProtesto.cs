/*
 * Shows every protest instruction in an editable grid and saves the whole list at once. The
 * constructor checks read permission, resolves its services, builds the columns, loads the rows
 * from the service and starts in OK mode. Any cell edit or row deletion switches the form to
 * update mode, and the OK button then either just closes (OK mode) or saves the grid's list,
 * reloads it and goes back to OK mode. The Log button opens the change history of the focused
 * instruction.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.LogsCadastro;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;

public partial class FormInstrucaoDeProtesto : Nampula.UI.Form
{
    /// <summary>
    /// Resolved once in the constructor, with this form passed to the resolver, and kept for the
    /// form's lifetime.
    /// </summary>
    private readonly IServicoDeInstrucaoDeProtesto _servicoDeInstrucaoDeProtesto;
    private readonly IPermissao _permissao;
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly IServicoLogCadastro _servicoLogCadastro;

    public FormInstrucaoDeProtesto()
    {
        InitializeComponent();
        _permissao = InjecaoDependenciaInfraUi.Resolve<IPermissao>(this);
        // The read permission check runs before any service is resolved or any data is loaded.
        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoInstrucaoProtesto, TipoDePermissaoEnum.SomenteLeitura, true);
        _servicoDeInstrucaoDeProtesto = InjecaoDependenciaInfraUi.Resolve<IServicoDeInstrucaoDeProtesto>(this);
        _bancoDeDadosAddon = InjecaoDependenciaInfraUi.Resolve<IBancoDeDadosAddon>(this);
        _servicoLogCadastro = InjecaoDependenciaInfraUi.Resolve<IServicoLogCadastro>(this);
        PrepararTela();
    }

    private void PrepararTela()
    {
        FormatarControles();
        PreencherControles();
        // The form starts in OK mode, so pressing OK without editing just closes it.
        UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
    }

    private void FormatarControles()
    {
        viewProtest.DefinirColunasCom<InstrucaoDeProtesto>()
            .IncluirCampo(p => p.Codigo, "Código", false)
            .IncluirCampo(p => p.Descricao, "Descrição", false)
            .PermitirEdicao()
            .IncluirCampo(p => p.Dias, "Dias", false)
            .PermitirEdicao()
            .IncluirCampo(p => p.ProtestarEmDiaUtil, "Protesto em Dias Úteis", false)
            .PermitirEdicao()
            .IncluirCampo(p => p.MensagemDeProtesto, "Mensagem de Protesto", false)
            .PermitirEdicao()
            .IncluirCampo(p => p.NaoProtesta, "Não Protesta", false)
            .PermitirEdicao();

        // The code column stays bound to the rows but is hidden from the user.
        viewProtest.SetVisible(new List<string> { "Codigo" }, false);
        viewProtest.CellValueChanged += ViewProtest_CellValueChanged;
        // Deleting a row through the grid menu marks the form as changed, just as a cell edit
        // does.
        viewProtest.IncluirMenuDeExclusao(
            (s, e) => AlterarParaAtualizacaoSeNecessario()
        );
    }

    private void ViewProtest_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        try
        {
            AlterarParaAtualizacaoSeNecessario();

            // Edits on an existing bound row are already written to that object by the grid, so
            // only the form mode needs changing.
            if (viewProtest.GetRow(e.RowHandle) is InstrucaoDeProtesto)
                return;

            // For a row with no object behind it, the edited value is read from the active editor
            // and placed on a new instruction appended to the bound list.
            var valor = ((sender as GridView)?.ActiveEditor as BaseEdit)?.EditValue;
            var instrucao = new InstrucaoDeProtesto();
            var lista = ObterInstrucoesDaGrid();
            lista.Add(instrucao);
            
            // The grid column's field name picks the property to set; a column with no matching
            // property leaves the new object with default values.
            var pi = instrucao.GetType().GetProperty(e.Column.FieldName);
            if (pi == null)
                return;

            pi.SetPropertyValue(instrucao, valor);

            viewProtest.RefreshData();
            // Focuses the appended row; with 4 rows loaded, the list holds 5 after the add and
            // handle 4 gets focus.
            viewProtest.FocusedRowHandle =  lista.Count - 1;
        }
        catch (Exception exception)
        {
            this.ShowMessageError(exception);
        }
    }

    private void AlterarParaAtualizacaoSeNecessario()
    {
        // Switches only once, so repeated edits don't reset the OK button each time.
        if (FormMode != BoFormMode.fm_UPDATE_MODE)
            UpdateFormMode(cmdOk, BoFormMode.fm_UPDATE_MODE);
    }

    private void PreencherControles()
    {
        var instrucoes = _servicoDeInstrucaoDeProtesto.ObterTodas();
        grdProtest.DataSource = instrucoes;
        viewProtest.BestFitColumns();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exception)
        {
            this.ShowMessageError(exception);
        }
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The update permission check runs before the mode test, so even a plain close in OK
            // mode goes through it.
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoInstrucaoProtestoAtualizar,
                TipoDePermissaoEnum.SomenteLeitura, true);
            if (FormMode == BoFormMode.fm_OK_MODE)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            // Sends the entire bound list, edited, unchanged and new rows together, in one save
            // call.
            var instrucoes = ObterInstrucoesDaGrid();
            _servicoDeInstrucaoDeProtesto.Salvar(instrucoes);

            // Reloads from the service so the grid shows the saved state before returning to OK
            // mode.
            PreencherControles();
            UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
            this.ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception exception)
        {
            this.ShowMessageError(exception);
        }
    }
    private List<InstrucaoDeProtesto> ObterInstrucoesDaGrid()
    {
        // Gives the grid's bound list itself, so adding to it changes what the grid shows after a
        // refresh.
        return viewProtest.DataSource as List<InstrucaoDeProtesto>;
    }
    private void cmdLog_Click(object sender, EventArgs e)
    {
        try
        {
            // The focused view is cast to a column view to read whether its focused row is loaded.
            if(!((ColumnView)grdProtest.FocusedView).IsFocusedRowLoaded)
                throw new Exception("Não há linha selecionada!");
            var instrucao = (InstrucaoDeProtesto)((ColumnView)grdProtest.FocusedView).FocusedRowObject;
            if (instrucao is null)
                return;
            VisualizarLog(instrucao);
        }
        catch (Exception exception)
        {
            this.ShowMessageError(exception);
        }
    }

    private void VisualizarLog(InstrucaoDeProtesto instrucao)
    {
        // The filter matches log entries by database, class name and instruction code; for code 3
        // and description "Boleto", the origin reads "Instrução de Protesto: 3 - Boleto".
        var filtro = new FiltroLogCadastro
        {
            Ambiente = _bancoDeDadosAddon.BancoDeDados,
            Classe = nameof(InstrucaoDeProtesto),
            Objeto = instrucao.Codigo.ToString(),
            Origem = $"Instrução de Protesto: {instrucao.Codigo} - {instrucao.Descricao}"
        };

        var tela = new FormLogCadastroList(_servicoLogCadastro, filtro);
        tela.ShowDialog(this);
    }
}
