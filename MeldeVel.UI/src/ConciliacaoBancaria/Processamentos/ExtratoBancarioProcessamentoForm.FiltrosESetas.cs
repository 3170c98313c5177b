/*
 * Supports the filter panel, grids and row arrow buttons of the bank statement processing form.
 * AplicarFiltros builds a FiltraExtratoProcessamento from the filled-in controls and queries the
 * service once. It then splits the result into three grids: open and in-processing, processed, and
 * reconciled. Clearing the filters sends an empty list down that same grid path. The chosen
 * configuration lives in _extratoConfiguracaoSelecionado, which is set by SetBancoPadrao or the
 * selection-list callback and reset to an empty object on clear. The arrow handlers find the
 * focused statement line, open an SAP Business One screen through its menu, and fill its account
 * and date fields from that line.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using System.Drawing;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Nampula.UI;
using Application = Nampula.UI.Application;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos;

public partial class ExtratoBancarioProcessamentoForm : Nampula.UI.Form
{
    #region Eventos

    /// <summary>
    /// Resets the filter controls and empties all three grids without calling the service. It also
    /// hides cmdAtualizar, so the user has to filter again before updating.
    /// </summary>
    private void ButtonLimparFiltro_Click(object sender, EventArgs e)
    {
        try
        {
            statusDoRetornoCbo.SelectedIndex = 0;
            codigoConfiguracaoEdit.EditValue = null;
            nomeDoContratoEdit.EditValue = null;
            layoutEdit.EditValue = null;
            dataDoExtratoAteEdit.EditValue = null;
            dataDoExtratoDeEdit.EditValue = null;
            usuarioEdit.EditValue = null;
            ContaBancariaEdit.EditValue = null;

            // Replaces the selected configuration with a new empty object rather than null, so the
            // field stays non-null after a clear.
            _extratoConfiguracaoSelecionado = new ExtratoConfiguracao();

            // One empty list serves all three refreshes. Each call filters it down to an empty
            // data source, and each call also resets _extratoProcessamentoLinhaAlteradas.
            var extratoProcessamentos = new List<ExtratoProcessamento>();

            AtualizaGridComExtratoProcessamentos(
                ViewAbertas
                , extratoProcessamentos
                , ExtratoProcessamentoStatusEnum.Aberto
                , ExtratoProcessamentoStatusEnum.EmProcessamento);

            AtualizaGridComExtratoProcessamentos(
                ViewProcessadas
                , extratoProcessamentos
                , ExtratoProcessamentoStatusEnum.Processado);

            AtualizaGridComExtratoProcessamentos(
                ViewConciliadas
                , extratoProcessamentos
                , ExtratoProcessamentoStatusEnum.Conciliado);

            codigoConfiguracaoEdit.Focus();
            cmdAtualizar.Visible = false;
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    #endregion

    #region Metodos

    /// <summary>
    /// Formats each header grid together with its matching lines view, then applies the
    /// tab-specific layout to each lines view.
    /// </summary>
    private void FormataGrid()
    {
        FormataGridExtratoProcessamento(ViewAbertas,
            ViewLinhasAbertas);
        FormataGridExtratoProcessamento(ViewProcessadas,
            ViewLinhasProcessadas);
        FormataGridExtratoProcessamento(ViewConciliadas,
            ViewLinhasConciliadas);

        FormataGridExtratoProcesssamentoLinhasAbertas(ViewLinhasAbertas);
        FormataGridExtratoProcesssamentoLinhasProcessadas(ViewLinhasProcessadas);
        FormataGridExtratoProcesssamentoLinhasConciliadas(ViewLinhasConciliadas);
    }

    /// <summary>
    /// Presets the flagged default configuration, if any, and a statement date range running from
    /// yesterday to today.
    /// </summary>
    private void CarregarFiltrosIniciais()
    {
        SetBancoPadrao();

        dataDoExtratoDeEdit.DateTime = DateTime.Today.AddDays(-1);
        dataDoExtratoAteEdit.DateTime = DateTime.Today;
    }

    /// <summary>
    /// Only controls with non-empty text set a filter property; blank controls leave their property
    /// unset, so that criterion is not applied.
    /// </summary>
    private void AplicarFiltros()
    {
        var filtraExtratoProcessamento = new FiltraExtratoProcessamento();

        if (!string.IsNullOrEmpty(codigoConfiguracaoEdit.Text))
        {
            // The configuration id comes from the edit's text, not from
            // _extratoConfiguracaoSelecionado.
            filtraExtratoProcessamento.ConfiguracaoExtratoId = codigoConfiguracaoEdit.Text.To<int>();
        }

        // The end date is read only when a start date is present, so an end date entered alone is
        // ignored.
        if (!string.IsNullOrEmpty(dataDoExtratoDeEdit.Text))
        {
            filtraExtratoProcessamento.DataExtratoIni = Convert.ToDateTime(dataDoExtratoDeEdit.EditValue);

            if (!string.IsNullOrEmpty(dataDoExtratoAteEdit.Text))
            {
                filtraExtratoProcessamento.DataExtratoFim = Convert.ToDateTime(dataDoExtratoAteEdit.EditValue);
            }
        }

        // Uses the same rule as the statement dates: the end of the creation-date range counts
        // only when a start is given.
        if (!string.IsNullOrEmpty(dataDoProcessamentoDeEdit.Text))
        {
            filtraExtratoProcessamento.DataCriacaoIni = Convert.ToDateTime(dataDoProcessamentoDeEdit.EditValue);

            if (!string.IsNullOrEmpty(dataDoProcessamentoAteEdit.Text))
            {
                filtraExtratoProcessamento.DataCriacaoFim = Convert.ToDateTime(dataDoProcessamentoAteEdit.EditValue);
            }
        }

        var statusSelecionadoNoCombo = statusDoRetornoCbo.ObterCodigoGenerico<int>();

        if (statusSelecionadoNoCombo != 0)
        {
            filtraExtratoProcessamento.StatusIds = [statusSelecionadoNoCombo];
        }

        if (!string.IsNullOrEmpty(usuarioEdit.Text))
        {
            filtraExtratoProcessamento.UsuarioProcesso = usuarioEdit.Text;
        }

        if (!string.IsNullOrEmpty(ContaBancariaEdit.Text))
        {
            filtraExtratoProcessamento.ContaBancaria = ContaBancariaEdit.Text;
        }

        // A single query feeds all three grids; AtualizaGridComExtratoProcessamentos splits the
        // result by status in memory.
        var extratoProcessamentos = _servicoDeProcessamentoDeExtrato.ObterPor(filtraExtratoProcessamento);

        // True when at least one returned record is still EmProcessamento; that is the only
        // condition that shows cmdDesbloquear.
        var existeAlgumRetornoComFalhaParaDesbloquear =
            extratoProcessamentos.Count(x => x.StatusEnum == ExtratoProcessamentoStatusEnum.EmProcessamento) >
            decimal.Zero;

        VisualizarEsconderBotaoDesbloquear(existeAlgumRetornoComFalhaParaDesbloquear);

        // Aberto and EmProcessamento records share the first grid, so both appear in the open tab.
        AtualizaGridComExtratoProcessamentos(
            ViewAbertas,
            extratoProcessamentos,
            ExtratoProcessamentoStatusEnum.Aberto,
            ExtratoProcessamentoStatusEnum.EmProcessamento);

        AtualizaGridComExtratoProcessamentos(
            ViewProcessadas,
            extratoProcessamentos,
            ExtratoProcessamentoStatusEnum.Processado);

        AtualizaGridComExtratoProcessamentos(
            ViewConciliadas,
            extratoProcessamentos,
            ExtratoProcessamentoStatusEnum.Conciliado);

        if (statusSelecionadoNoCombo == (int)ExtratoProcessamentoStatusEnum.EmProcessamento)
        {
            statusSelecionadoNoCombo = (int)ExtratoProcessamentoStatusEnum.Aberto;
        }

        // Tab index is the combo code minus one, so tab order must match the status codes: Aberto
        // is code 1 and tab 0. EmProcessamento was mapped to Aberto just above because its lines
        // sit in the open tab. A code of 0 ("all") keeps the current tab.
        tbcRetornoBancario.SelectedTabPageIndex =
            statusSelecionadoNoCombo == 0 ? tbcRetornoBancario.SelectedTabPageIndex : statusSelecionadoNoCombo - 1;

        // MostarEsconderAtualizar receives the final tab index, so it must run after the tab has
        // been chosen above.
        UpdateFormMode(cmdAtualizar, BoFormMode.fm_OK_MODE);

        MostarEsconderAtualizar(tbcRetornoBancario.SelectedTabPageIndex);
    }

    private void VisualizarEsconderBotaoDesbloquear(bool exibir)
    {
        cmdDesbloquear.Visible = exibir;
    }

    /// <summary>
    /// Keeps records whose status is in the given set and sorts them newest first by Id. For
    /// example, matching Ids 3, 7 and 5 are shown as 7, 5, 3.
    /// </summary>
    private void AtualizaGridComExtratoProcessamentos(
        GridView gridView,
        List<ExtratoProcessamento> extratoProcessamentos,
        params ExtratoProcessamentoStatusEnum[] statusDoProcessamento)
    {
        var extratoProcessamentoFiltrado = extratoProcessamentos
            .Where(x => statusDoProcessamento.Contains(x.StatusEnum))
            .OrderByDescending(x => x.Id)
            .ToList();

        // The grid is bound to a new filtered list, not to the caller's list.
        gridView.GridControl.DataSource = extratoProcessamentoFiltrado;
        gridView.BestFitColumns();
        gridView.FocusedRowHandle = -100;
        // Every grid refresh discards the pending changed lines. Refreshing any one tab therefore
        // drops edits made in any other tab.
        _extratoProcessamentoLinhaAlteradas = [];
    }

    private void PreencherComboDeStatus()
    {
        // The first enumerator returned is relabelled as the catch-all entry and preselected. With
        // code 0, AplicarFiltros treats it as no status filter.
        var status = _todosOsEnumeradores.ObterTodos<ExtratoProcessamentoStatusEnum>();

        status[0].Description = "Todos os status";

        statusDoRetornoCbo.PreencherComboCom(status,
            s => s.ID.To<int>(),
            s => s.Description);

        statusDoRetornoCbo.SelectedIndex = 0;
    }

    /// <summary>
    /// The code edit and the name edit share one selection source and one callback, and differ only
    /// in the field searched ("Id" or "BancoNome"). Picking from either edit fills code, name and
    /// layout together.
    /// </summary>
    private void PrepararListaDeSelecaoDeBancos()
    {
        var fromParametroExtratoConfiguracaoPorId = new ListaDeSelecaoParametroExtratoConfiguracao("Id");
        codigoConfiguracaoEdit.CriarListaDeSelecaoPara(this,
            _listaDeSelecaoParaExtratoConfiguracao, fromParametroExtratoConfiguracaoPorId,
            null, AposSelecionarUmaConfiguracao);

        var fromParametroExtratoConfiguracaoPorNome = new ListaDeSelecaoParametroExtratoConfiguracao("BancoNome");
        nomeDoContratoEdit.CriarListaDeSelecaoPara(this,
            _listaDeSelecaoParaExtratoConfiguracao, fromParametroExtratoConfiguracaoPorNome,
            null, AposSelecionarUmaConfiguracao);

        _extratoConfiguracaoSelecionado = new ExtratoConfiguracao();
    }

    /// <summary>
    /// Takes the first configuration flagged DefinirComoPadrao, in the order ObterTodos returns
    /// them. If none is flagged, the edits and the stored selection keep their current values.
    /// </summary>
    private void SetBancoPadrao()
    {
        var extratoConfiguracao =
            _servicoDeExtratoConfiguracao.ObterTodos().FirstOrDefault(x => x.DefinirComoPadrao);

        if (extratoConfiguracao is null)
            return;

        codigoConfiguracaoEdit.EditValue = extratoConfiguracao.Id;
        nomeDoContratoEdit.EditValue = extratoConfiguracao.BancoNome;
        layoutEdit.EditValue = extratoConfiguracao.Layout;

        _extratoConfiguracaoSelecionado = extratoConfiguracao;
    }

    /// <summary>
    /// With no selected object, the edits and _extratoConfiguracaoSelecionado stay as they were.
    /// Otherwise all three edits and the field are updated together.
    /// </summary>
    private void AposSelecionarUmaConfiguracao(object arg1,
        ListaDeSelecaoEventArg<ExtratoConfiguracao> extratoConfiguracaoEventArg)
    {
        try
        {
            if (extratoConfiguracaoEventArg.ObjetoSelecionado is null)
                return;

            codigoConfiguracaoEdit.EditValue = extratoConfiguracaoEventArg.ObjetoSelecionado.Id;
            nomeDoContratoEdit.EditValue = extratoConfiguracaoEventArg.ObjetoSelecionado.BancoNome;
            layoutEdit.EditValue = extratoConfiguracaoEventArg.ObjetoSelecionado.Layout;

            _extratoConfiguracaoSelecionado = extratoConfiguracaoEventArg.ObjetoSelecionado;
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    #endregion

    #region Rodape

    /// <summary>
    /// Adds a group sum with two decimals in the current culture; for example, 1234.5 shows as
    /// 1,234.50 under en-US.
    /// </summary>
    private void AddGroupSummary(GridView pGridView, string pFieldName)
    {
        pGridView.GroupSummary.Add(
            SummaryItemType.Sum, pFieldName,
            pGridView.Columns[pFieldName],
            "{0:N2}");
    }

    /// <summary>
    /// Adds a group row count under the given column; for example, a group of 12 rows shows "Linhas
    /// 12".
    /// </summary>
    private void AddGroupCount(GridView pGridView, string pFieldName)
    {
        pGridView.GroupSummary.Add(
            SummaryItemType.Count, pFieldName,
            pGridView.Columns[pFieldName],
            "Linhas {0:N0}");
    }

    #endregion

    #region Evento GRID

    /// <summary>
    /// Colours a line cell by the first matching state, since each check returns early. The order
    /// is Conciliado, then NaoIdentificadoParceiro, then PreLancamento above zero, then
    /// ErroNaConciliacao, then a non-empty LogDoErro. A line that is both reconciled and flagged
    /// with an error is therefore green.
    /// </summary>
    private void ViewLinhasConciliadas_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        try
        {
            var view = sender as GridView;
            // Row handles the view rejects are skipped. Rows that are not
            // ExtratoProcessamentoLinha are skipped just below.
            if (view != null && !view.IsValidRowHandle(e.RowHandle))
                return;

            var extratoProcessamentoLinha = view?.GetRow(e.RowHandle) as ExtratoProcessamentoLinha;

            if (extratoProcessamentoLinha is null)
                return;

            if (extratoProcessamentoLinha.Conciliado)
            {
                e.Appearance.BackColor = Color.LightGreen;
                return;
            }

            if (extratoProcessamentoLinha.NaoIdentificadoParceiro)
            {
                e.Appearance.BackColor = Color.Yellow;
                return;
            }

            if (extratoProcessamentoLinha.PreLancamento > decimal.Zero)
            {
                e.Appearance.BackColor = Color.Khaki;
                return;
            }

            if (extratoProcessamentoLinha.ErroNaConciliacao)
            {
                e.Appearance.BackColor = Color.OrangeRed;
                return;
            }

            if (!string.IsNullOrEmpty(extratoProcessamentoLinha.LogDoErro))
            {
                e.Appearance.BackColor = Color.Khaki;
            }
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// The pressed ButtonEdit's parent is taken as the GridControl, and its first view as the grid.
    /// If either cast fails, null reaches ExibirTelaDeReconcilicoesExterna, which then returns
    /// without doing anything.
    /// </summary>
    private void AoClicarSetaReconsiliacaoExterna(object sender, ButtonPressedEventArgs e)
    {
        try
        {
            var gridControlComPainelRodape = (sender as ButtonEdit)?.Parent as GridControl;
            var gridViewBase = gridControlComPainelRodape?.Views[0] as GridView;
            ExibirTelaDeReconcilicoesExterna(gridViewBase);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }
    
    /// <summary>
    /// Uses the same grid lookup as the other arrow handlers, but it runs outside the try block, so
    /// only the screen-opening call is guarded.
    /// </summary>
    private void AoClicarSetaDeCodigoDoExtratoNoSap(object sender, ButtonPressedEventArgs e)
    {
        var gridControlComPainelRodape = (sender as ButtonEdit)?.Parent as GridControl;
        var gridViewBase = gridControlComPainelRodape?.Views[0] as GridView;

        try
        {
            ExibirTelaDeProcessarExtratoBancarioExterno(gridViewBase);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }
    
    private void AoClicarSetaDeReconciliacao(object sender, ButtonPressedEventArgs e)
    {
        var gridControlComPainelRodape = (sender as ButtonEdit)?.Parent as GridControl;
        var gridViewBase = gridControlComPainelRodape?.Views[0] as GridView;

        try
        {
            ExibirTelaDeAdministrarReconciliacoesExternasAnteriores(gridViewBase);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }
    
    /// <summary>
    /// Checks, in order, that the grid exists, that the focused row is valid and that it is a
    /// statement line; any failure returns silently. After those checks, only a blank account code
    /// produces a message.
    /// </summary>
    private void ExibirTelaDeProcessarExtratoBancarioExterno(GridView gridViewBase)
    {
        if (gridViewBase is null)
        {
            return;
        }

        if (!gridViewBase.IsValidRowHandle(gridViewBase.FocusedRowHandle))
        {
            return;
        }

        if (gridViewBase.GetFocusedRow() is not ExtratoProcessamentoLinha extratoProcessamentoLinha)
        {
            return;
        }

        var codigoConta = ObterIdDaContaNoSap(extratoProcessamentoLinha.ContaContabil);

        if (string.IsNullOrWhiteSpace(codigoConta))
        {
            ShowMessageError(new Exception(MensagemLinhaSemDadosParaReconciliacao));

            return;
        }

        // Activating the menu opens the screen. GetFormByTypeAndCount with count 1 then fetches
        // instance 1 of that form type to fill in.
        var menu = Application.GetInstance().GetMenu(MenuSapProcessarExtratoBancarioExterno);
        menu.Activate();

        var formExtratoExterno = ApplicationSAP.GetInstance().SAPApp.Forms.GetFormByTypeAndCount(
            FormSapProcessarExtratoBancarioExterno,
            1);

        // The account field's item id depends on whether the company uses a segmented chart of
        // accounts.
        var itemContaContabil =
            formExtratoExterno.Items.Item(
                _detalhesDaEmpresa.PlanoDeContaSegmentado ? "17" : "18");
        var itemDataIniSAP = formExtratoExterno.Items.Item("540002002");
        var itemDataFimSAP = formExtratoExterno.Items.Item("540002004");

        var contaContabilEdit = (SAPbouiCOM.EditText)itemContaContabil.Specific;
        var dataIniEdit = (SAPbouiCOM.EditText)itemDataIniSAP.Specific;
        var dataFimEdit = (SAPbouiCOM.EditText)itemDataFimSAP.Specific;

        contaContabilEdit.Value = codigoConta;
        // Start and end both get the line's DataContabil as year, month and day without
        // separators, so the screen covers that single day.
        dataIniEdit.Value = extratoProcessamentoLinha.DataContabil.ToString("yyyyMMdd");
        dataFimEdit.Value = extratoProcessamentoLinha.DataContabil.ToString("yyyyMMdd");

        itemContaContabil.Update();
        itemDataIniSAP.Update();
        itemDataFimSAP.Update();
    }

    /// <summary>
    /// Unlike the statement-processing screen, this first requires LinhaPermiteReconciliacaoManual.
    /// A line it rejects and a blank account code both show the same message.
    /// </summary>
    private void ExibirTelaDeReconcilicoesExterna(GridView gridViewBase)
    {
        if (gridViewBase is null)
        {
            return;
        }

        if (!gridViewBase.IsValidRowHandle(gridViewBase.FocusedRowHandle))
        {
            return;
        }

        if (gridViewBase.GetFocusedRow() is not ExtratoProcessamentoLinha extratoProcessamentoLinha)
        {
            return;
        }

        if (!LinhaPermiteReconciliacaoManual(extratoProcessamentoLinha))
        {
            ShowMessageError(new Exception(MensagemLinhaSemDadosParaReconciliacao));
            return;
        }

        var codigoConta = ObterIdDaContaNoSap(extratoProcessamentoLinha.ContaContabil);

        if (string.IsNullOrWhiteSpace(codigoConta))
        {
            ShowMessageError(new Exception(MensagemLinhaSemDadosParaReconciliacao));

            return;
        }

        var menu = Application.GetInstance().GetMenu(MenuSapAdministradorReconciliacoesExternas);
        menu.Activate();

        var formExtratoExterno = ApplicationSAP.GetInstance().SAPApp.Forms.GetFormByTypeAndCount(
            FormSapAdministradorReconciliacoesExternas,
            1);

        var itemContaContabilDebito = formExtratoExterno.Items.Item("120000116");
        var itemContaContabilCredito = formExtratoExterno.Items.Item("120000117");
        var itemDataDeAtSAP = formExtratoExterno.Items.Item("242000001");
        var itemDataAteSAP = formExtratoExterno.Items.Item("120000067");

        var contaContabilDebitoEdit = (SAPbouiCOM.EditText)itemContaContabilDebito.Specific;
        var contaContabilCreditoEdit = (SAPbouiCOM.EditText)itemContaContabilCredito.Specific;
        var dataDeEdit = (SAPbouiCOM.EditText)itemDataDeAtSAP.Specific;
        var dataAteEdit = (SAPbouiCOM.EditText)itemDataAteSAP.Specific;

        // The same account code fills both the debit and credit fields, and the same single day
        // fills both date fields.
        contaContabilDebitoEdit.Value = codigoConta;
        contaContabilCreditoEdit.Value = codigoConta;
        dataDeEdit.Value = extratoProcessamentoLinha.DataContabil.ToString("yyyyMMdd");
        dataAteEdit.Value = extratoProcessamentoLinha.DataContabil.ToString("yyyyMMdd");

        itemContaContabilDebito.Update();
        itemContaContabilCredito.Update();
        itemDataDeAtSAP.Update();
        itemDataAteSAP.Update();

        // The click happens only after every field has been set and updated, so the screen acts on
        // the filled values.
        formExtratoExterno.Items.Item("120000053").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
    }

    #endregion
}
