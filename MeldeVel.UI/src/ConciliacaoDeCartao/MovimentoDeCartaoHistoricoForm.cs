/*
 * Shows the history records stored for one card movement in a read-only grid.
 * ExibirTodosOsMovimentoDeCartaoHistorico drives the flow: it first defines the grid columns, then
 * asks the injected repository for the records of the given id, binds them and fits the column
 * widths. The Fechar button closes the form with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoDeCartao;

public partial class MovimentoDeCartaoHistoricoForm : Nampula.UI.Form {
    private readonly ITodosOsMovimentoDeCartaoHistorico _todosOsMovimentoDeCartaoHistorico;

    public MovimentoDeCartaoHistoricoForm(ITodosOsMovimentoDeCartaoHistorico todosOsProcessamentoMovimentoDeCartaoHistorico) {
        InitializeComponent();
        _todosOsMovimentoDeCartaoHistorico = todosOsProcessamentoMovimentoDeCartaoHistorico;
    }

    private void AoClicarEmFechar(object sender, EventArgs e) {
        try {
            DialogResult = DialogResult.OK;
            Close();
        } catch (Exception erro) {
            ShowMessageError(erro, false);
        }
    }

    public void FormatarGridMovimentoDeCartaoProcessamentoHistorico() {
        viewMovimentoDeCartaoProcessamentoHistorico.DefinirColunasCom<MovimentoDeCartaoHistorico>()
            .IncluirCampo(e => e.MovimentoId, "N°")
            .IncluirCampo(e => e.DataHora, "Data").ComoDataHora()
            .IncluirCampo(e => e.UsuarioProcesso, "Usuário")
            .IncluirCampo(e => e.JsonRetorno, "Json de Retorno");

        // The DevExpress Columns indexer matches by field name, so this string must stay in step
        // with the JsonRetorno property used above.
        GridColumn colunaJsonRetorno = viewMovimentoDeCartaoProcessamentoHistorico.Columns["JsonRetorno"];
        // A memo editor lets the long return JSON show as multi-line text in the cell.
        colunaJsonRetorno.ColumnEdit = new RepositoryItemMemoEdit();
        colunaJsonRetorno.AtribuirTamanhoMaximo(0);
        colunaJsonRetorno.PermitirCopiar();
    }

    public void ExibirTodosOsMovimentoDeCartaoHistorico(int movimentoCartaoId) {
        // Columns are defined before DataSource is set, so the binding uses these captions and
        // editors.
        FormatarGridMovimentoDeCartaoProcessamentoHistorico();

        var processamentos = _todosOsMovimentoDeCartaoHistorico.ObterPor(movimentoCartaoId);

        gridMovimentoDeCartaoProcessamentoHistorico.DataSource = processamentos;
        // Fitting runs after binding so widths follow the loaded values, since the view has
        // ColumnAutoWidth turned off.
        viewMovimentoDeCartaoProcessamentoHistorico.BestFitColumns();
    }
}
