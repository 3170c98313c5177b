/*
 * Handles the control side of the cash-flow view form. It loads the enum lists into fields, fills
 * the combos and turns each filter grid into an editable list bound directly to a list on the
 * current VisaoFluxo. Check boxes show or hide the tab of their filter. CarregarListasDeEnums must
 * run before PreencherCombosNecessarios and FormatarGrids, because both read the fields it sets.
 * Grid edits, row removals and reordering move a saved view from OK mode to update mode. The OK
 * button then copies the screen into the view, saves it through the service and shows the saved
 * view again.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo
{
    public partial class FormVisaoDeFluxo
    {
        private void CarregarListasDeEnums()
        {
            // These fields feed both the combos and the grouping and boleto-status grid columns.
            _tiposAnaliseFluxo = _todosOsEnumeradores.ObterTodos<TipoAnaliseFluxoFinanceiroEnum>();
            _tiposIntervaloFluxoFinanceiro = _todosOsEnumeradores.ObterTodos<TipoIntervaloFluxoFinanceiroEnum>();
            _tiposFluxoFinanceiro = _todosOsEnumeradores.ObterTodos<TipoFluxoFinanceiroEnum>();
            _tiposDocumentoFluxoFinanceiro = _todosOsEnumeradores.ObterTodos<TipoMovimentoFluxoFinanceiroEnum>();
            _considerarContasCaixaFluxoFinanceiro = _todosOsEnumeradores.ObterTodos<ConsiderarContaCaixaFluxoFinanceiroEnum>();
            _tiposAgrupamentoFluxoFinanceiro = _todosOsEnumeradores.ObterTodos<TipoAgrupamentoFluxoFinanceiroEnum>();
            _statusDosBoletos = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
        }

        private void PreencherCombosNecessarios()
        {
            PreencherCombo(cbTipoAnalise, _tiposAnaliseFluxo);
            PreencherCombo(cbTipoIntervalo, _tiposIntervaloFluxoFinanceiro);
            PreencherCombo(cbTipoFluxo, _tiposFluxoFinanceiro);
            PreencherCombo(cbTipoMovimento, _tiposDocumentoFluxoFinanceiro);
            PreencherCombo(cbConsiderarContaCaixa, _considerarContasCaixaFluxoFinanceiro);
        }

        /// <summary>
        /// One entry an enum value, keyed by its number, as the view stores it.
        /// </summary>
        private static void PreencherCombo<T>(ComboBox combo, List<BaseParaEnumerador<T>> itens)
        {
            // Clearing first lets the combo be filled again without duplicating entries.
            combo.ValidValues.Clear();
            foreach (var item in itens)
                combo.ValidValues.Add(Convert.ToInt32(item.ID), item.Description);
        }

        /// <summary>
        /// Shows the view (a new one with today's period in add mode) and binds each filter list
        /// to its grid; a tab shows only while its switch is on.
        /// </summary>
        private void PreencherControles()
        {
            // A view that is already loaded is kept. Only when there is none is a new one created,
            // with today as both the start and the end of the period.
            _visaoFluxo ??= new VisaoFluxo { PeriodoInicio = DateTime.Today, PeriodoFinal = DateTime.Today };
            _formularioVisaoFluxo!.PreencherTela(_visaoFluxo);

            // Each grid is bound to the view's own list object. Cell edits and removals therefore
            // change the same lists that CmdOK_Click saves.
            grdUsuario.DataSource = _visaoFluxo.Usuarios;
            grdAgrupamento.DataSource = _visaoFluxo.Agrupamentos;
            grdFilial.DataSource = _visaoFluxo.Filiais;
            grdContaCaixa.DataSource = _visaoFluxo.ContasCaixa;
            grdCategoria.DataSource = _visaoFluxo.CategoriasFinanceira;
            grdItemFluxo.DataSource = _visaoFluxo.ItemsFluxo;
            grdStatusBoleto.DataSource = _visaoFluxo.StatusBoleto;
            grdSituacaoBoleto.DataSource = _visaoFluxo.SituacoesBoleto;
            grdProjeto.DataSource = _visaoFluxo.Projetos;
            gridContasParaDesconsiderar.DataSource = _visaoFluxo.ContasParaDesconsiderar;
            gridTipoDocumento.DataSource = _visaoFluxo.TipoDeDocumentos;

            ExibirEsconderAba(tabUsuario, chkRestringirUsuario.Checked);
            ExibirEsconderAba(tabAgrupamento, chkAgruparFluxoPor.Checked);
            // Unlike the other tabs, the branch tab also requires the company to have multiple
            // branches enabled.
            ExibirEsconderAba(tabFilial, chkFiltrarFilial.Checked && _detalheDaEmpresa.MultiplasFiliaisAtivada);
            ExibirEsconderAba(tabContaCaixa, chkFiltrarContaCaixa.Checked);
            ExibirEsconderAba(tabCategorias, chkFiltrarPorCategoria.Checked);
            ExibirEsconderAba(tabItemFluxo, chkFiltrarItemFluxo.Checked);
            ExibirEsconderAba(tabStatusBoleto, chkFiltrarStatusBoleto.Checked);
            ExibirEsconderAba(tabSituacaoBoleto, chkFiltrarSituacaoBoleto.Checked);
            ExibirEsconderAba(tabProjetos, chkFiltarProjeto.Checked);
            ExibirEsconderAba(tabContasParaDesconsiderar, chkFiltrarPorContasParaDesconsiderar.Checked);
            ExibirEsconderAba(tabTipoDocumentos, chkFiltraPorTipoDocumento.Checked);
        }

        private static void ExibirEsconderAba(XtraTabPage aba, bool exibir) => aba.PageVisible = exibir;

        /// <summary>
        /// Each filter list is edited in its grid: a new line at the foot, the key picked from the
        /// list it names.
        /// </summary>
        private void FormatarGrids()
        {
            // Fetched once and shared by the cash-account grid and the accounts-to-disregard grid.
            var contasContabeis = _listaDeSelecaoContaContabil.ObterPor();

            viewUsuario.DefinirColunasCom<VisaoFluxoUsuario>()
                .IncluirCampo(c => c.Usuario, "Usuário").PermitirEdicao()
                .ComoCombo(_listaDeSelecaoUsuarioSap.ObterPor(), u => u.UsuarioCodigo, u => u.Nome);
            // Ordem has no PermitirEdicao; MoverAgrupamento is what renumbers it.
            viewAgrupamento.DefinirColunasCom<VisaoFluxoAgrupamento>()
                .IncluirCampo(c => c.Ordem, "Ordem")
                .IncluirCampo(c => c.TipoAgrupamento, "Agrupamento").PermitirEdicao()
                .ComoCombo(_tiposAgrupamentoFluxoFinanceiro, a => Convert.ToInt32(a.ID), a => a.Description)
                .IncluirCampo(c => c.CorDoFundo, "Cor do Fundo").PermitirEdicao();
            viewFilial.DefinirColunasCom<VisaoFluxoFilial>()
                .IncluirCampo(c => c.FilialId, "Filial").PermitirEdicao()
                .ComoCombo(_listaDeSelecaoFilial.ObterPor(), f => f.Codigo, f => f.NomeDaFilial);
            viewContaCaixa.DefinirColunasCom<VisaoFluxoContaCaixa>()
                .IncluirCampo(c => c.ContaContabil, "Conta Caixa").PermitirEdicao()
                .ComoCombo(contasContabeis, c => c.Codigo, c => c.Codigo + " - " + c.Nome);
            viewCategoria.DefinirColunasCom<VisaoFluxoCategoriaFinanceira>()
                .IncluirCampo(c => c.CategoriaId, "Categoria Financeira").PermitirEdicao()
                .ComoCombo(_listaDeSelecaoCategoriaFinanceira.ObterPor(), c => c.Codigo, c => c.Nome);
            viewItemFluxo.DefinirColunasCom<VisaoFluxoItemFluxo>()
                .IncluirCampo(c => c.ItemFluxoId, "Item de Fluxo").PermitirEdicao()
                .ComoCombo(_listaDeSelecaoItemDeFluxo.ObterPor(), i => i.Codigo, i => i.Descricao);
            viewStatusBoleto.DefinirColunasCom<VisaoFluxoStatusBoleto>()
                .IncluirCampo(c => c.StatusId, "Status do Boleto").PermitirEdicao()
                .ComoCombo(_statusDosBoletos, s => Convert.ToInt32(s.ID), s => s.Description);
            viewSituacaoBoleto.DefinirColunasCom<VisaoFluxoSituacaoBoleto>()
                .IncluirCampo(c => c.SituacaoId, "Situação do Boleto").PermitirEdicao()
                .ComoCombo(_situacaoBoleto, s => s.Id, s => s.Descricao);
            viewProjeto.DefinirColunasCom<VisaoFluxoProjeto>()
                .IncluirCampo(c => c.Projeto, "Projeto").PermitirEdicao()
                .ComoCombo(_listaDeSelecaoContaProjeto.ObterPor(), p => p.PrjCode, p => p.PrjName);
            viewContasParaDesconsiderar.DefinirColunasCom<VisaoFluxoContasParaDesconsiderar>()
                .IncluirCampo(c => c.ContaContabil, "Conta Contábil").PermitirEdicao()
                .ComoCombo(contasContabeis, c => c.Codigo, c => c.Codigo + " - " + c.Nome);
            viewTipoDocumento.DefinirColunasCom<VisaoFluxoTipoDeDocumento>()
                .IncluirCampo(c => c.TipoDocumento, "Tipo de Documento").PermitirEdicao()
                .ComoCombo(_todosOsVisaoFluxoTipoDeDocumento.ObterTodos(), o => o.Codigo, o => o.Descricao);

            // Every filter grid gets a new-item row at its foot and an export menu.
            var views = new[] { viewUsuario, viewAgrupamento, viewFilial, viewContaCaixa, viewCategoria, viewItemFluxo,
                viewStatusBoleto, viewSituacaoBoleto, viewProjeto, viewContasParaDesconsiderar, viewTipoDocumento };
            foreach (var view in views)
            {
                view.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
                view.CreateMenuExport();
            }

            viewUsuario.CellValueChanged += Coluna1ObligationCellValueChanged;
            viewAgrupamento.CellValueChanged += Coluna2ObligationCellValueChanged;
            viewFilial.CellValueChanged += Coluna3ObligationCellValueChanged;
            viewContaCaixa.CellValueChanged += Coluna4ObligationCellValueChanged;
            viewCategoria.CellValueChanged += Coluna5ObligationCellValueChanged;
            viewItemFluxo.CellValueChanged += Coluna6ObligationCellValueChanged;
            viewStatusBoleto.CellValueChanged += Coluna7ObligationCellValueChanged;
            viewSituacaoBoleto.CellValueChanged += Coluna8ObligationCellValueChanged;
            viewProjeto.CellValueChanged += Coluna9ObligationCellValueChanged;
            viewContasParaDesconsiderar.CellValueChanged += Coluna10ObligationCellValueChanged;
            viewTipoDocumento.CellValueChanged += Coluna11ObligationCellValueChanged;
        }

        /// <summary>
        /// An edit takes a saved view out of OK mode, so that OK saves it.
        /// </summary>
        private void AtualizaFormParaUpdate()
        {
            // Only a saved view in OK mode is switched; a form already in add or update mode keeps
            // its mode.
            if (FormMode == BoFormMode.fm_OK_MODE)
                UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
        }

        private void AlterarFormularioParaAtualizacao(object? sender, EventArgs e) => AtualizaFormParaUpdate();

        private void CbTipoFluxoOnSelectedValueChanged(object? sender, EventArgs e) => AtualizaFormParaUpdate();

        /// <summary>
        /// The check-box handlers only show or hide a tab. The list behind a hidden tab keeps its
        /// rows, and the form mode does not change.
        /// </summary>
        private void ChkRestringirUsuarioOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabUsuario, chkRestringirUsuario.Checked);
        private void ChkAgruparFluxoPorOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabAgrupamento, chkAgruparFluxoPor.Checked);
        private void ChkFiltrarFilialOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabFilial, chkFiltrarFilial.Checked);
        private void ChkFiltrarContaCaixaOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabContaCaixa, chkFiltrarContaCaixa.Checked);
        private void ChkFiltrarPorCategoriaOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabCategorias, chkFiltrarPorCategoria.Checked);
        private void ChkFiltrarItemFluxoOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabItemFluxo, chkFiltrarItemFluxo.Checked);
        private void ChkFiltrarStatusBoletoOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabStatusBoleto, chkFiltrarStatusBoleto.Checked);
        private void ChkFiltrarSituacaoBoletoOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabSituacaoBoleto, chkFiltrarSituacaoBoleto.Checked);
        private void ChkFiltarProjetoOnCheckStateChanged(object? sender, EventArgs e) => ExibirEsconderAba(tabProjetos, chkFiltarProjeto.Checked);
        private void ChkFiltrarPorContasParaDesconsiderar_CheckedChanged(object sender, EventArgs e) => ExibirEsconderAba(tabContasParaDesconsiderar, chkFiltrarPorContasParaDesconsiderar.Checked);
        private void ChkFiltraPorTipoDocumento_CheckStateChanged(object sender, EventArgs e) => ExibirEsconderAba(tabTipoDocumentos, chkFiltraPorTipoDocumento.Checked);

        private void CmdRemoverUsuarioOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewUsuario, _visaoFluxo!.Usuarios);
        private void CmdRemoverAgrupOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewAgrupamento, _visaoFluxo!.Agrupamentos);
        private void CmdRemoverFilOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewFilial, _visaoFluxo!.Filiais);
        private void CmdRemoverContaCaixaOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewContaCaixa, _visaoFluxo!.ContasCaixa);
        private void CmdRemoverCategoriaOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewCategoria, _visaoFluxo!.CategoriasFinanceira);
        private void CmdRemoverItemFluxoOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewItemFluxo, _visaoFluxo!.ItemsFluxo);
        private void CmdRemoverStatusBoletoOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewStatusBoleto, _visaoFluxo!.StatusBoleto);
        private void CmdRemoverSitBolOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewSituacaoBoleto, _visaoFluxo!.SituacoesBoleto);
        private void CmdRemoverProjetoOnClick(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewProjeto, _visaoFluxo!.Projetos);
        private void CmdRemoverContasParaDesconsiderar_Click(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewContasParaDesconsiderar, _visaoFluxo!.ContasParaDesconsiderar);
        private void CmdRemoverTipoDocumento_Click(object? sender, EventArgs e) => RemoverLinhaSelecionada(viewTipoDocumento, _visaoFluxo!.TipoDeDocumentos);

        private void RemoverLinhaSelecionada<T>(GridView view, List<T> linhas)
        {
            // Returns without any change when no row has the focus or the focused row is not a T.
            if (!(view.GetFocusedRow() is T linha)) return;
            // List.Remove drops the first element equal to the focused row.
            linhas.Remove(linha);
            // A List<T> sends no change notifications, so the grid has to be refreshed before it
            // shows the removal.
            view.RefreshData();
            AtualizaFormParaUpdate();
        }

        private void CmdOrdemParaCimaOnClick(object? sender, EventArgs e) => MoverAgrupamento(-1);

        private void CmdOrdemParaBaixoOnClick(object? sender, EventArgs e) => MoverAgrupamento(1);

        /// <summary>
        /// Swaps the focused grouping with its neighbour and numbers the order again from 1.
        /// </summary>
        private void MoverAgrupamento(int deslocamento)
        {
            var agrupamentos = _visaoFluxo!.Agrupamentos;
            // With no focused row, IndexOf gets null and returns -1, which the guard below
            // rejects.
            var origem = agrupamentos.IndexOf((viewAgrupamento.GetFocusedRow() as VisaoFluxoAgrupamento)!);
            var destino = origem + deslocamento;
            // With three groupings and the focus on index 0, moving up gives a destination of -1
            // and nothing happens, while moving down gives 1 and swaps indexes 0 and 1.
            if (origem < 0 || destino < 0 || destino >= agrupamentos.Count) return;

            (agrupamentos[origem], agrupamentos[destino]) = (agrupamentos[destino], agrupamentos[origem]);
            // Renumbers from list position: after [A(1), B(2), C(3)] swaps its first two entries,
            // the list becomes [B, A, C] with Ordem 1, 2, 3. Earlier gaps or repeats, such as 1,
            // 5, 5, also become 1, 2, 3.
            for (var ordem = 0; ordem < agrupamentos.Count; ordem++)
                agrupamentos[ordem].Ordem = ordem + 1;

            viewAgrupamento.RefreshData();
            // The focus moves to the destination index, so repeated clicks keep moving the same
            // grouping.
            viewAgrupamento.FocusedRowHandle = destino;
            AtualizaFormParaUpdate();
        }

        /// <summary>
        /// In OK mode it closes; otherwise it saves the view and returns to OK mode.
        /// </summary>
        private void CmdOK_Click(object? sender, EventArgs e)
        {
            try
            {
                // In OK mode nothing has been edited since the last save, so OK just closes the
                // form.
                if (FormMode == BoFormMode.fm_OK_MODE)
                {
                    Close();
                    return;
                }

                // The screen values are copied into the view before it is saved, and the screen is
                // refilled from the view afterwards. If Salvar throws, the view already holds the
                // screen values and the form stays in its current mode.
                _formularioVisaoFluxo!.PreencherPropriedades(_visaoFluxo!);
                _servicoDeVisaoFluxo.Salvar(_visaoFluxo!);
                _formularioVisaoFluxo.PreencherTela(_visaoFluxo!);
                AtualizarFormModeParaOk();
                ShowSucessfullMessage();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
