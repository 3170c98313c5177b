/*
 * Lays out and drives the grids of a bank statement processing form: a grid of statement files
 * and, for each tab (open, processed, reconciled), a grid of the focused file's lines. Focusing a
 * file row reloads its lines through _servicoDeProcessamentoDeExtrato, and which line columns can
 * be edited depends on the selected statement configuration and on the Name of the lines grid
 * being filled. The remove, process and cancel commands each check a permission, collect the
 * checked file rows of the tab that matches a status, and ask for confirmation. They then run the
 * service call on a BackgroundWorker while a modal progress dialog is shown, and keep any
 * exception in a local variable so it can be rethrown after the dialog closes.
 * AddReturnBackGround_RunWorkerCompleted re-enables the command buttons, and AplicarFiltros
 * refreshes the grids whether the call succeeds or fails.
 */
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Sbo;
using FastReport.Utils;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Pagamentos.Extensoes;
using Microsoft.Extensions.DependencyInjection;
using Nampula.UI.Helpers;
using Nampula.UI.Helpers.Extentions;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos;

public partial class ExtratoBancarioProcessamentoForm : Nampula.UI.Form
{
    /// <summary>
    /// Builds the file grid's columns; each ComoX call formats the column added just before it. The
    /// bank column is a combo that stores BancoCodigo and shows "code - name" taken from the
    /// configurations in _todoExtratoConfiguracao.
    /// </summary>
    private void FormataGridExtratoProcessamento(GridView viewProcessamento, GridView viewProcessamentoLinhas)
    {
        viewProcessamento.DefinirColunasCom<ExtratoProcessamento>()
            .IncluirCampo<ExtratoProcessamento, int>(c => c.Id, "Nº")
            .ComoNumerico<ExtratoProcessamento>()
            .IncluirCampo<ExtratoProcessamento, ExtratoProcessamentoStatusEnum>(c => c.StatusEnum, "Status")
            .IncluirCampo<ExtratoProcessamento, string>(c => c.BancoCodigo, "Banco")
            .ComoCombo<ExtratoProcessamento, ExtratoConfiguracao>(
                _todoExtratoConfiguracao,
                c => c.BancoCodigo, c => $"{c.BancoCodigo} - {c.BancoNome}")
            .IncluirCampo<ExtratoProcessamento, string>(c => c.Descricao, "Descrição")
            .IncluirCampo<ExtratoProcessamento, DateTime>(c => c.DataExtrato, "Data do Extrato")
            .ComoData<ExtratoProcessamento>()
            .IncluirCampo<ExtratoProcessamento, DateTime>(c => c.DataDeCriacao, "Data de Processamento")
            .ComoData<ExtratoProcessamento>()
            .IncluirCampo<ExtratoProcessamento, decimal>(c => c.SaldoInicial, "Saldo Inicial")
            .ComoDecimal<ExtratoProcessamento>(2)
            .IncluirCampo<ExtratoProcessamento, string>(c => c.UsuarioProcesso, "Usuário Responsável")
            .IncluirCampo<ExtratoProcessamento, bool>(c => c.ErroDeProcessamento, "Erro no Processamento")
            .ComoBooleano<ExtratoProcessamento>()
            .IncluirCampo<ExtratoProcessamento, int>(
                c => c.NrTentativaProcessamento, "Nº Tentativas de Processamento")
            .IncluirCampo<ExtratoProcessamento, List<ExtratoProcessamentoHistorico>>(
                c => c.Historico, "Histórico")
            .ComSetaLaranja<ExtratoProcessamento>(AoClicarSetaBancoCodigo);


        // The commands act on the rows checked here, because ObterExtratoProcessamentoSelecionados
        // reads GetSelectedRows.
        viewProcessamento.MultiSelecaoComCheckoBox();

        viewProcessamento.CustomDrawCell += ViewProcessamento_CustomDrawCell;

        // Every focus change reloads the lines grid passed in, and any error is caught and shown
        // so it does not escape the grid event.
        viewProcessamento.FocusedRowChanged += (s, e) =>
        {
            try
            {
                PreencheGridExtratoProcessamentoLinha(viewProcessamento, viewProcessamentoLinhas);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        };

        viewProcessamento.CreateMenuExport();
    }

    /// <summary>
    /// The columns of a statement file's lines, the same in the three tabs; every column starts
    /// read-only and PreencheGridExtratoProcessamentoLinha unlocks the ones that the configuration
    /// lets the user change.
    /// </summary>
    private void FormataGridExtratoProcessamentoLinhas(GridView viewLinhas)
    {
        viewLinhas.DefinirColunasCom<ExtratoProcessamentoLinha>()
            .IncluirCampo(c => c.Id, "Nº")
            .IncluirCampo(c => c.DataLancamento, "Data do Lançamento").ComoData()
            .IncluirCampo(c => c.Documento, "Documento")
            .IncluirCampo(c => c.NumeroLancamento, "Nº do Lançamento")
            .IncluirCampo(c => c.Categoria, "Categoria")
            .IncluirCampo(c => c.Historico, "Histórico")
            .IncluirCampo(c => c.ValorLancamento, "Valor").ComoDecimal(2).ExibirRodape().SomarNoRodape()
            .IncluirCampo(c => c.TipoDeOperacao, "Tipo de Operação")
                .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoTipoOperacaoEnum>(), e => e.ID.To<int>(), e => e.Description)
            .IncluirCampo(c => c.TipoDeLancamento, "Tipo de Lançamento")
                .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoTipoLancamentoEnum>(), e => e.ID.To<int>(), e => e.Description)
            .IncluirCampo(c => c.ContaContabil, "Conta Contábil")
            .IncluirCampo(c => c.ContaContabilContraPartida, "Conta Contrapartida")
            .IncluirCampo(c => c.DescricaoContraPartida, "Descrição da Contrapartida")
            .IncluirCampo(c => c.Projeto, "Projeto")
            .IncluirCampo(c => c.Dimensao1, "Dimensão 1")
            .IncluirCampo(c => c.Dimensao2, "Dimensão 2")
            .IncluirCampo(c => c.Dimensao3, "Dimensão 3")
            .IncluirCampo(c => c.Dimensao4, "Dimensão 4")
            .IncluirCampo(c => c.Dimensao5, "Dimensão 5")
            .IncluirCampo(c => c.ErroNaConciliacao, "Erro na Conciliação").ComoBooleano()
            .IncluirCampo(c => c.LogDoErro, "Log do Erro");

        // The footer must be shown for the Valor total requested by SomarNoRodape to be visible.
        viewLinhas.OptionsView.ShowFooter = true;
        viewLinhas.CreateMenuExport();
    }

    /// <summary>
    /// Open lines get the shared layout and a handler for edited cells. Their editable columns are
    /// set later by PreencheGridExtratoProcessamentoLinha.
    /// </summary>
    private void FormataGridExtratoProcesssamentoLinhasAbertas(GridView viewLinhas)
    {
        FormataGridExtratoProcessamentoLinhas(viewLinhas);
        viewLinhas.CellValueChanged += viewLinhasAbertas_CellValueChanged;
    }

    /// <summary>
    /// Processed lines may get their offset account, project and dimensions from the pick lists
    /// before they are reconciled.
    /// </summary>
    private void FormataGridExtratoProcesssamentoLinhasProcessadas(GridView viewLinhas)
    {
        // The processed grid adds three handlers to the shared layout: edited cells, custom
        // drawing and row focus.
        FormataGridExtratoProcessamentoLinhas(viewLinhas);
        viewLinhas.CellValueChanged += viewLinhasProcessadas_CellValueChanged;
        viewLinhas.CustomDrawCell += viewLinhasProcessadas_CustomDrawCell;
        viewLinhas.FocusedRowChanged += ViewLinhasProcessadas_FocusedRowChanged;

        // The offset account column gets a pick list from _listaDeSelecaoSboContaContabil, matched
        // by "Codigo", and AposSelecionarContaContabil is called after a pick.
        var parametroContaContabil = new ListaDeSelecaoParametroSboContaContabil("Codigo");
        viewLinhas.Columns["ContaContabilContraPartida"].CriarListaDeSelecaoPara(viewLinhas, this,
            _listaDeSelecaoSboContaContabil, parametroContaContabil, null, AposSelecionarContaContabil);
        CriarListaDeSelecaoParaCategorias(viewLinhas);
    }

    private void FormataGridExtratoProcesssamentoLinhasConciliadas(GridView viewLinhas)
    {
        FormataGridExtratoProcessamentoLinhas(viewLinhas);
        viewLinhas.CustomDrawCell += ViewLinhasConciliadas_CustomDrawCell;
    }

    /// <summary>
    /// Colours file rows. Partially reconciled rows turn red and the method returns, so that colour
    /// wins over the orange-red used for a processing error. For example, a ConciliadosParcial row
    /// with ErroDeProcessamento true is drawn red.
    /// </summary>
    private void ViewProcessamento_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        try
        {
            var gridView = sender as GridView;
            // Row handles that do not point at a data row are skipped before GetRow is called.
            if (gridView != null && !gridView.IsValidRowHandle(e.RowHandle)) return;

            var processamento = gridView?.GetRow(e.RowHandle) as ExtratoProcessamento;
            if (processamento == null) return;

            if (processamento.StatusEnum == ExtratoProcessamentoStatusEnum.ConciliadosParcial)
            {
                e.Appearance.BackColor = System.Drawing.Color.Red;
                return;
            }

            if (!processamento.ErroDeProcessamento) return;
            e.Appearance.BackColor = System.Drawing.Color.OrangeRed;
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// One method fills all three lines grids. It tells them apart by the view's Name,
    /// "ViewLinhasProcessadas" or "ViewLinhasAbertas", so renaming a view changes which columns can
    /// be unlocked.
    /// </summary>
    private void PreencheGridExtratoProcessamentoLinha(GridView viewProcessamentos, GridView viewProcessamentoLinhas)
    {
        // The grid is emptied first, so when no file row is focused it shows nothing instead of
        // the previous file's lines.
        viewProcessamentoLinhas.GridControl.DataSource = new List<ExtratoProcessamentoLinha>();

        if (!viewProcessamentos.IsValidRowHandle(viewProcessamentos.FocusedRowHandle)) return;

        var processamento = viewProcessamentos.GetFocusedRow() as ExtratoProcessamento;
        if (processamento == null) return;

        // These columns are locked on every call and unlocked only below, so edit rights left over
        // from an earlier file or configuration do not carry over. The ?. skips a grid that lacks
        // a column.
        viewProcessamentoLinhas.Columns["ContaContabilContraPartida"]?.NaoPermitirEdicao();
        viewProcessamentoLinhas.Columns["DescricaoContraPartida"]?.NaoPermitirEdicao();
        viewProcessamentoLinhas.Columns["TipoDeLancamento"]?.NaoPermitirEdicao();

        // For example, with PermitirAlteracaoNoProcessamento true, the processed grid unlocks the
        // offset account, its description and the entry type, while the open grid keeps them
        // locked.
        if (ObterExtratoConfiguracaoSelecionado().PermitirAlteracaoNoProcessamento
            && viewProcessamentoLinhas.Name.Equals("ViewLinhasProcessadas"))
        {
            viewProcessamentoLinhas.Columns["ContaContabilContraPartida"]?.PermitirEdicao();
            viewProcessamentoLinhas.Columns["DescricaoContraPartida"]?.PermitirEdicao();
            viewProcessamentoLinhas.Columns["TipoDeLancamento"]?.PermitirEdicao();
        }

        // Projeto is locked first, and PermitirEditarProjetoEDimensoes then applies the
        // configuration's AlterProjetoEDimensoesProcessamento flag to the processed grid.
        if (viewProcessamentoLinhas.Name.Equals("ViewLinhasProcessadas"))
        {
            viewProcessamentoLinhas.Columns["Projeto"]?.NaoPermitirEdicao();
            PermitirEditarProjetoEDimensoes(ObterExtratoConfiguracaoSelecionado().AlterProjetoEDimensoesProcessamento, viewProcessamentoLinhas);
        }

        // In the open grid, this flag unlocks the entry type and the operation type, independently
        // of the processed-grid rules above.
        if (ObterExtratoConfiguracaoSelecionado().PermitirAlterarOperacaoNoProcessamento
            && viewProcessamentoLinhas.Name.Equals("ViewLinhasAbertas"))
        {
            viewProcessamentoLinhas.Columns["TipoDeLancamento"].PermitirEdicao();
            viewProcessamentoLinhas.Columns["TipoDeOperacao"]?.PermitirEdicao();
        }

        // The data source is reset to null before the new list is assigned. The lines are fetched
        // for the single focused file id, with false passed as the service's second argument.
        viewProcessamentoLinhas.GridControl.DataSource = null;
        viewProcessamentoLinhas.GridControl.DataSource = _servicoDeProcessamentoDeExtrato.ObterLinhasPor(new int[] { processamento.Id }, false);
        viewProcessamentoLinhas.GridControl.Refresh();
    }

    /// <summary>
    /// Removes the files checked in the open tab. The permission check takes true as its third
    /// argument, and any exception from it ends in the catch below.
    /// </summary>
    private void cmdRemover_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoRemover, TipoDePermissaoEnum.Completa, true);
            // Aberto maps to ViewAbertas in ObterExtratoProcessamentoSelecionados, so only rows
            // checked in the open tab are removed.
            var extratoProcessamentoSelecionados = ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Aberto);
            if (!extratoProcessamentoSelecionados.Any()) throw new Exception("Não há arquivo de extratos selecionados!");
            if (!this.ConfirmQuertion("Deseja remover os arquivo(s) de extrato selecionado(s)?")) return;

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            // The progress dialog is bound to the worker and starts at 0; StepProgress calls on
            // the worker feed it.
            var formPgr = new FormProgressoDoRetorno(processReturnBackGround, 0);

            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;
            // These buttons stay disabled until RunWorkerCompleted runs
            // AddReturnBackGround_RunWorkerCompleted.
            cmdAdicionar.Enabled = false;
            cmdRemover.Enabled = false;
            cmdProcessar.Enabled = false;
            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            // DoWork writes this captured variable on the worker thread, and the UI thread reads
            // it once the dialog has closed.
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.Remover(
                        extratoProcessamentoSelecionados,
                    (posicao, total, mensagem) =>
                    {
                        // The service reports its position, the total and a message through this
                        // callback, which is forwarded to the progress dialog.
                        processReturnBackGround.StepProgress(posicao, total, mensagem);
                    });
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };
            processReturnBackGround.RunWorkerAsync();
            // ShowDialog holds this method until the progress dialog closes, so the check below
            // sees the worker's final result.
            formPgr.ShowDialog(this);
            // Rethrowing on the UI thread sends a worker failure through the same catch as the
            // checks above: filters are reapplied and the error is shown.
            if (excessao != null) throw excessao;
            ShowSucessfullMessage("Operação realizada com sucesso.");
            AplicarFiltros();
        }
        catch (Exception ex)
        {
            // The grids are refreshed on failure as well, so they show what the service left
            // behind.
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Maps a status to the tab grid that lists it. Aberto and ConciliadosParcial both read
    /// ViewAbertas, and any other status throws. Checked handles whose row is not an
    /// ExtratoProcessamento are skipped. With nothing checked the list is empty, and every caller
    /// turns that into the "Não há arquivo" error.
    /// </summary>
    private List<ExtratoProcessamento> ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum statusDoProcessamento)
    {
        GridView gridParaASelecao;
        switch (statusDoProcessamento)
        {
            case ExtratoProcessamentoStatusEnum.Aberto:
            case ExtratoProcessamentoStatusEnum.ConciliadosParcial:
                gridParaASelecao = this.ViewAbertas;
                break;
            case ExtratoProcessamentoStatusEnum.Processado:
                gridParaASelecao = this.ViewProcessadas;
                break;
            case ExtratoProcessamentoStatusEnum.Conciliado:
                gridParaASelecao = this.ViewConciliadas;
                break;
            default:
                throw new Exception("Status [statusDoProcessamento] não permitido para obter processamento de extrato selecionados");
        }
        var linhasSelecionadas = gridParaASelecao.GetSelectedRows().ToList();
        var retornosSelecionados = new List<ExtratoProcessamento>();
        linhasSelecionadas.ForEach(linha =>
        {
            var linhaSelecionada = gridParaASelecao.GetRow(linha) as ExtratoProcessamento;

            if (linhaSelecionada != null)
                retornosSelecionados.Add(linhaSelecionada);
        });

        return retornosSelecionados;
    }

    /// <summary>
    /// Processes the files checked in the open tab, following the same worker and dialog steps as
    /// removal.
    /// </summary>
    private void cmdProcessar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoProcessar, TipoDePermissaoEnum.Completa, true);
            var extratoProcessamentoSelecionados = ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Aberto);
            if (!extratoProcessamentoSelecionados.Any()) throw new Exception("Não há arquivo de extratos selecionados!");
            if (!this.ConfirmQuertion("Deseja processar os arquivos de extratos selecionados?")) return;

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            // decimal.Zero.To<int>() gives 0, the same starting value removal passes directly.
            var formPgr = new FormProgressoDoRetorno(processReturnBackGround, decimal.Zero.To<int>());

            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;
            cmdAdicionar.Enabled = false;
            cmdRemover.Enabled = false;
            cmdProcessar.Enabled = false;
            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.Processar(
                        extratoProcessamentoSelecionados,
                    (posicao, total, mensagem) =>
                    {
                        processReturnBackGround.StepProgress(posicao, total, mensagem);
                    });
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };
            processReturnBackGround.RunWorkerAsync();
            formPgr.ShowDialog(this);
            if (excessao != null) throw excessao;
            AplicarFiltros();
            // After the filters are reapplied, the open lines grid is reloaded for whichever file
            // row is focused now.
            PreencheGridExtratoProcessamentoLinha(ViewAbertas, ViewLinhasAbertas);
        }
        catch (Exception ex)
        {
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// All six command buttons are enabled, including those the finished command did not disable.
    /// For example, cancel disables only cancel and reconcile, yet add, remove and process are
    /// enabled here too.
    /// </summary>
    private void AddReturnBackGround_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        cmdAdicionar.Enabled = true;
        cmdRemover.Enabled = true;
        cmdProcessar.Enabled = true;
        cmdCancelar.Enabled = true;
        cmdReconciliar.Enabled = true;
        cmdDesfazerReconciliacao.Enabled = true;
    }

    /// <summary>
    /// Cancels processing for the files checked in the processed tab; the confirmation text says
    /// they return to open status.
    /// </summary>
    private void cmdCancelar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoCancelar, TipoDePermissaoEnum.Completa, true);
            var extratoProcessamentoSelecionados = ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Processado);
            if (!extratoProcessamentoSelecionados.Any()) throw new Exception("Não há arquivo de extratos selecionados!!");
            if (!this.ConfirmQuertion("Deseja cancelar o processamento dos arquivos de extratos selecionados?\nOs arquivos selecionados voltarão para o status de aberto.")) return;

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            var formPgr = new FormProgressoDoRetorno(processReturnBackGround, decimal.Zero.To<int>());

            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;
            // Unlike remove and process, only the cancel and reconcile buttons are disabled here.
            cmdCancelar.Enabled = false;
            cmdReconciliar.Enabled = false;
            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.Cancelar(
                        extratoProcessamentoSelecionados,
                    (posicao, total, mensagem) =>
                    {
                        processReturnBackGround.StepProgress(posicao, total, mensagem);
                    });
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };
            processReturnBackGround.RunWorkerAsync();
            formPgr.ShowDialog(this);
            if (excessao != null) throw excessao;
            AplicarFiltros();
            // The processed lines grid is reloaded so it no longer shows lines of files that were
            // moved back to open.
            PreencheGridExtratoProcessamentoLinha(ViewProcessadas, ViewLinhasProcessadas);
            ShowSucessfullMessage("Operação realizada com sucesso.");

        }
        catch (Exception ex)
        {
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Resolves the configuration in three steps. A cached _extratoConfiguracaoSelecionado with Id
    /// above zero wins; a null cache fails the check through ?.. Otherwise an empty code box gives
    /// a new ExtratoConfiguracao with default flags. Otherwise the text is converted to int and
    /// fetched: for example, no cache and text "12" calls ObterPor(12).
    /// </summary>
    private ExtratoConfiguracao ObterExtratoConfiguracaoSelecionado()
    {
        if (_extratoConfiguracaoSelecionado?.Id > decimal.Zero)
        {
            return _extratoConfiguracaoSelecionado;
        }
        else if (string.IsNullOrEmpty(codigoConfiguracaoEdit.Text))
            return new ExtratoConfiguracao();

        return _servicoDeExtratoConfiguracao.ObterPor(codigoConfiguracaoEdit.Text.To<int>());
    }
}
