/*
 * Manages the bank payment contracts screen. It fills the approval combo and builds the contract's
 * payment-forms grid. When either lookup in that grid changes, the chosen value is written into
 * the focused row by reflection, a payment means already used by another live row is rejected, and
 * the row is added to or updated in the current contract's collection. It also creates a new
 * contract with default settings and shows it in add mode, focuses a given contract in the list,
 * and switches controls between view and edit modes. It loads every contract and then shows or
 * hides the API, DDA, VAN and risk sections based on `_contratoBancarioDePagamento`, the contract
 * every method here works on.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.FormasDePagamento;
using Nampula.UI.Helpers.Extentions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Button = Nampula.UI.Button;
using Component = System.ComponentModel.Component;
using ContainerControl = DevExpress.XtraEditors.XtraUserControl;
using Control = System.Windows.Forms.Control;
using DataGrid = Nampula.UI.DataGrid;
using Form = Nampula.UI.Form;

namespace MeldeVel.UI.Pagamentos;

public partial class ContratosBancariosForm : Form
{
    #region Eventos

    private void PrencherItensDeProcesoDeAprovacao()
    {
        // Every TiposDeAprovacoesEnum value becomes an item, with its ID converted to int as the
        // value and its Description as the text.
        var itensDeAprovacao = _todosOsEnumeradores.ObterTodos<TiposDeAprovacoesEnum>();

        itemDeAprovacaoPagamentoCombo.PreencherComboCom(itensDeAprovacao,
            i => i.ID.To<int>(), j => j.Description);
    }

    /// <summary>
    /// The contract's payment forms: each row pairs a means of payment with one of the company's
    /// payment forms; editing either cell goes through FormaDePagamentoEMeioDePagamento_EditValueChanged.
    /// </summary>
    private void FormatarFormaDePagamento()
    {
        // The column field names must stay "MeioDePagamento" and "FormaDePagamento", because
        // SetEventColumnChange looks the columns up by those names. Only forms of type Pagamento
        // are offered in the second combo.
        viewFormaDePagamento.DefinirColunasCom<FormaDePagamentoDoContratoDePagamento>()
            .IncluirCampo(f => f.MeioDePagamento, "Meio de Pagamento", false)
            .ComoCombo(_todosOsEnumeradores.ObterTodos<TiposDeMeioPagamento>(), e => e.ID.To<int>(), e => e.Description)
            .IncluirCampo(f => f.FormaDePagamento, "Forma de Pagamento", false)
            .ComoCombo(_todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Pagamento), f => f.Codigo, f => f.Descricao);
        viewFormaDePagamento.IncluirMenuDeExclusao();
        // This has to run after the columns are defined, because it reads each column's ColumnEdit
        // to attach the handler.
        SetEventColumnChange();
    }

    /// <summary>
    /// The same handler goes on both lookup repository items. If a column's editor is not a
    /// RepositoryItemLookUpEdit, the `as` cast gives null and that column is skipped without an
    /// error.
    /// </summary>
    private void SetEventColumnChange()
    {
        var lookUpMeioDePagamento = viewFormaDePagamento.Columns["MeioDePagamento"].ColumnEdit as RepositoryItemLookUpEdit;
        if (lookUpMeioDePagamento != null)
            lookUpMeioDePagamento.EditValueChanged += FormaDePagamentoEMeioDePagamento_EditValueChanged;

        var lookUpFormaDePagamento = viewFormaDePagamento.Columns["FormaDePagamento"].ColumnEdit as RepositoryItemLookUpEdit;
        if (lookUpFormaDePagamento != null)
            lookUpFormaDePagamento.EditValueChanged += FormaDePagamentoEMeioDePagamento_EditValueChanged;
    }

    /// <summary>
    /// The sender is the in-place LookUpEdit. Its Parent is the grid control, whose first view
    /// gives the focused column, and that column's FieldName names the property to set. A missing
    /// grid, view, column or value ends the handler quietly. Any exception, including the
    /// duplicate-means one, is shown as a message instead of being raised further.
    /// </summary>
    private void FormaDePagamentoEMeioDePagamento_EditValueChanged(object sender, EventArgs e)
    {
        try
        {
            var pesquisa = sender as LookUpEdit;
            var grid = pesquisa?.Parent as DataGrid;
            if (grid == null)
                return;

            var view = grid.Views[0] as GridView;
            var propertyName = view?.FocusedColumn.FieldName;
            if (propertyName == null)
                return;
            var propertyValue = pesquisa.EditValue;
            if (propertyValue == null)
                return;
            // If the focused row is not a FormaDePagamentoDoContratoDePagamento, or no row is
            // focused, this is null and the next call creates a new row.
            var formaPgtoSelecionada = view.GetFocusedRow() as FormaDePagamentoDoContratoDePagamento;
            AddFormasDePagamentoDoContrato(formaPgtoSelecionada, propertyName, propertyValue);
            // This runs only when the add or update finished without throwing.
            UpdateViewFormaDePagamento();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    /// <summary>
    /// The value is assigned through the public instance property whose name matches the column.
    /// SetValue throws if the value's type does not fit the property, and that error reaches the
    /// handler's message. Example: on an empty grid, choosing means 3 creates a new row, sets
    /// MeioDePagamento to 3, finds no other live row with 3, and appends the row.
    /// </summary>
    private void AddFormasDePagamentoDoContrato(FormaDePagamentoDoContratoDePagamento formaPgtoSelecionada, string propertyName, object propertyValue)
    {
        bool isNew = false;
        if (formaPgtoSelecionada == null)
        {
            isNew = true;
            // If the duplicate check below throws, this object was never added to the collection,
            // so it is simply dropped.
            formaPgtoSelecionada = new FormaDePagamentoDoContratoDePagamento(EnumStateRecord.eAdd);
        }
        var prop = formaPgtoSelecionada.GetType().GetProperty(propertyName,
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        // A column whose FieldName is not a public property of the row changes nothing.
        if (prop == null)
            return;
        if (propertyValue == null)
            return;
        prop.SetValue(formaPgtoSelecionada, propertyValue);
        // The duplicate check runs after the reflected assignment, so it compares against the
        // payment means just chosen. It throws for a new row and for an edited one alike when
        // another live (not deleted) row, not the row itself, is already linked to that means.
        if (_contratoBancarioDePagamento.FormasDePagamento.Where(
                x => 
                    x != formaPgtoSelecionada &&
                    x.MeioDePagamento == formaPgtoSelecionada.MeioDePagamento &&
                    x.StateRecord != EnumStateRecord.eRemove).Count() > 0)
            throw new Exception("Meio de Pagamento ja Vinculado nesse Contrato!");
        // An existing row was already changed through reflection. This branch copies its values to
        // the live row with the same payment means, which after the check above is only itself. A
        // row in srNone becomes srUpdated; srNew and other states are kept, so a row added in this
        // session still saves as new.
        if (isNew)
        { _contratoBancarioDePagamento.FormasDePagamento.Add(formaPgtoSelecionada); }
        else
            _contratoBancarioDePagamento.FormasDePagamento.Where(
                x => x.MeioDePagamento == formaPgtoSelecionada.MeioDePagamento &&
                     x.StateRecord != EnumStateRecord.eRemove
            ).ToList().ForEach(
                c =>
                {
                    c.Codigo = formaPgtoSelecionada.Codigo;
                    c.CodigoDoContrato = formaPgtoSelecionada.CodigoDoContrato;
                    c.MeioDePagamento = formaPgtoSelecionada.MeioDePagamento;
                    c.FormaDePagamento = formaPgtoSelecionada.FormaDePagamento;
                    c.StateRecord = formaPgtoSelecionada.StateRecord == EnumStateRecord.eDatabase
                        ? EnumStateRecord.eUpdate
                        : formaPgtoSelecionada.StateRecord;
                });
    }

    private void novoContratoButton_Click(object? sender, EventArgs e)
    {
        try
        {
            // This check runs before any state changes, so if it throws, the catch shows the error
            // and the current contract stays as it was.
            _permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.PagamentoContratoAdd, TipoDePermissaoEnum.Completa, true);

            var novoContrato = new ContratoBancarioDePagamento()
            {
                RestringirProjeto = false,
                SequencialDaProximaRemessa = _numeroInicialSequencialRemessa,
                FiltroParaArquivoDeRetorno = _filtroPadraoParaArquivoDeRetorno,
                CodigoMovimentoRemessaEnum = CodigoMovimentoRemessaEnum.InclusaoDePagamento
            };

            // The field is replaced before the calls below, so later payment-form edits are
            // written to this new contract's collection.
            _contratoBancarioDePagamento = novoContrato;

            UpdateViewFormaDePagamento();
            ExibirContrato(novoContrato, BoFormMode.fm_ADD_MODE);

            // The remittance file name field is reset to the template for every new contract.
            GeraTemplateNomeArquivo();
            tabContrato.SelectedTabPageIndex = 0;
            ExibirEsconderProjeto(novoContrato.RestringirProjeto);


            descricaoEdit.Focus();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void GeraTemplateNomeArquivo()
    {
        nomeDoArquivoEdit.Text = TemplateNomeArquivoRemessa;
    }

    #endregion

    #region Metodos

    public void FocarNoContrato(ContratoBancarioDePagamento contratoBancarioDePagamento)
    {
        // Only a List data source is searched; any other DataSource leaves the focus unchanged.
        if (!(gridDeContratos.DataSource is List<ContratoBancarioDePagamento> contratos))
            return;

        // The match is by Codigo, not by reference, so an instance loaded separately still finds
        // its row.
        var contratoPossicionar = contratos.FirstOrDefault(c => c.Codigo == contratoBancarioDePagamento.Codigo);

        // GetRowHandle turns the list index into the grid's row handle, which keeps the right row
        // even when the view is sorted or grouped.
        var rowHandle = viewContratos.GetRowHandle(contratos.IndexOf(contratoPossicionar));

        // The selection is cleared first so that only the target row ends up selected.
        viewContratos.ClearSelection();

        viewContratos.FocusedRowHandle = rowHandle;
        viewContratos.SelectRow(viewContratos.FocusedRowHandle);
    }

    private void ExibirContrato(ContratoBancarioDePagamento novoContrato, BoFormMode modoFormulario)
    {
        LimparControles();
        ExibirEdicao(novoContrato);
        AlterarModoPara(modoFormulario);
    }   

    private void AlterarModoPara(BoFormMode fmEditMode)
    {
        // View and OK modes lock the fields and show only the edit button. Every other mode
        // unlocks them and shows save and cancel.
        bool desabilitarCampos = fmEditMode == BoFormMode.fm_VIEW_MODE || fmEditMode == BoFormMode.fm_OK_MODE;
        if (desabilitarCampos)
        {
            DesativarControles();
        }
        else
        {
            AtivarControles();
        }

        editarButton.Visible = desabilitarCampos;
        cancelButton.Visible = salvarButton.Visible = !desabilitarCampos;
        // The branches button follows the restrict-branch checkbox whatever the mode.
        cmdDefinirFiliais.Visible = chkRestringirfilial.Checked;
        UpdateFormMode(salvarButton, fmEditMode);
    }

    private void LimparControles()
    {
    }

    private void PreencheContratoBancario()
    {
        var contratos = _servicoDoContrato.ObterTodos();
        gridDeContratos.DataSource = contratos;
        viewContratos.BestFitColumns();
        if (!contratos.Any())
        {
            // With no stored contracts, this acts like a click on New, which creates and shows a
            // blank contract, so the sections below see a non-null contract.
            novoContratoButton_Click(novoButton, new EventArgs());
        }

        //Blocos de exibição condicional
        ExibirEsconderGrupoDeParametroApi(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.PagamentoOnlineApi);
        // A blank or whitespace-only version falls back to "0". Example: " 2 " becomes "2", while
        // null or "  " becomes "0".
        var versaoDaApi = !string.IsNullOrEmpty(_contratoBancarioDePagamento?.VersaoApi?.Trim())
            ? _contratoBancarioDePagamento.VersaoApi?.Trim()
            : "0";
        CarregarApiSelecionada(versaoDaApi);
        
        MostrarEsconderIntegracaoVanApi(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.IntegracaoVanApi);
        MostrarEsconderContaContabilRiscoSacado(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
        MostrarEsconderParceiroRiscoSacado(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
        // 0 is used when no contract is current.
        cbVanApiCodigo.Select(_contratoBancarioDePagamento?.VanApiCodigo ?? 0);

        // The DDA version uses the same trimming and "0" fallback as the payment API version
        // above.
        var versaoDaApiDda = !string.IsNullOrEmpty(_contratoBancarioDePagamento?.DdaVersaoApi?.Trim())
            ? _contratoBancarioDePagamento.DdaVersaoApi?.Trim()
            : "0";
        ExibirEsconderGrupoDeParametroDdaApi(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.DdaOnlineApi);
        CarregarApiDdaSelecionada(versaoDaApiDda);
    }

    #endregion
}
