/*
 * Event handlers and helpers for a credit-score administration form. The filter controls are
 * turned into a FiltroAdministracaoCreditoScore, which the score service uses to fill the main
 * grid. The same grid view is then handed to a chain of fillers that load the detail grids.
 * Partner lookups fill the code and name boxes together, and the link buttons open the business
 * partner or the selected agreement. Score queries and partner registration run on a
 * BackgroundWorker behind a modal progress form, after which the main grid is listed again. The
 * shared field _convenioSelecionado is reloaded by PreencherConvenioSelecionado before every
 * action that depends on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.AdministracoesDeCredito.Configuracoes;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Parceiros;
using MeldeVel.UI.Sbo;
using Nampula.Framework;
using Form = Nampula.UI.Form;
using ComboBox = Nampula.UI.ComboBox;
using Application = Nampula.UI.Application;
using ApplicationSAP = Nampula.UI.ApplicationSAP;
using LinkedButtonEventArgs = Nampula.UI.LinkedButtonEventArgs;
using BoLinkedObject = Nampula.UI.BoLinkedObject;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores;

public partial class FormAdministracaoDeCreditoScores : Form
{
    private void PreencheGridFaturamentoPositivo(GridView viewAdmiScore)
    {
        // The grid is emptied before the service call, so if ObterCodigoLinha or the service
        // throws, the grid shows nothing instead of the previous row's data.
        viewFaturamentoPositivo.GridControl.DataSource = new List<AdministracaoCreditoScoreFaturamentoPositivo>();
        int codigo = ObterCodigoLinha(viewAdmiScore);
        viewFaturamentoPositivo.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterFaturamentoPositivo(codigo);
        viewFaturamentoPositivo.BestFitColumns();
    }

    private void PreencheGridParticipacoes(GridView viewAdmiScore)
    {
        // Emptied first for the same reason as the billing grid, so an exception leaves no rows
        // from an earlier selection.
        viewParticipacoes.GridControl.DataSource = new List<AdministracaoCreditoScoreParticipacoes>();
        int codigo = ObterCodigoLinha(viewAdmiScore);
        viewParticipacoes.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterParticipacoes(codigo);
        viewParticipacoes.BestFitColumns();
    }

    /// <summary>
    /// Every detail grid is filled from the same view in this fixed order. Nothing here catches
    /// errors, so an exception in one filler skips all the fillers after it and reaches the caller.
    /// </summary>
    private void PreencherGridsDeAdministracao(GridView viewAdmiScore)
    {
        PreencheGridDebitoLinha(viewAdmiScore);
        PreencheGridProtestoLinha(viewAdmiScore);
        PreencheGridAtividadeLinha(viewAdmiScore);
        PreencheGridCadastroLinha(viewAdmiScore);
        PreencheGridContatoLinha(viewAdmiScore);
        PreencheGridEmpresaLinha(viewAdmiScore);
        PreencheGridEnderecoLinha(viewAdmiScore);
        PreencheGridSocioLinha(viewAdmiScore);
        PreencheGridUltimaConsultaLinha(viewAdmiScore);
        PreencheGridCobrancaEmAbertoLinha(viewAdmiScore);
        PreencheGridJsonDeRetorno(viewAdmiScore);
        PreencheGridEmpresasAntecessoras(viewAdmiScore);
        PreencheGridFaturamentoPositivo(viewAdmiScore);
        PreencheGridParticipacoes(viewAdmiScore);
    }


    /// <summary>
    /// Both text boxes share the same lookup list and the same before and after callbacks. Only the
    /// searched property differs, "Codigo" or "RazaoSocial", so a pick made from either box fills
    /// both.
    /// </summary>
    private void CriarListaDeSelecaoParaParceiroDeNegocio()
    {
        ListaDeSelecaoParametroParceiro paramPorCodigo = new ListaDeSelecaoParametroParceiro("Codigo");
        ListaDeSelecaoParametroParceiro paramPorRazaoSocial = new ListaDeSelecaoParametroParceiro("RazaoSocial");

        txtParceiroCodigo.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoParceiro, paramPorCodigo, AntesDeSelecionarParceiro, AposSelecionarParceiro);
        txtParceiroNome.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoParceiro, paramPorRazaoSocial, AntesDeSelecionarParceiro, AposSelecionarParceiro);
    }

    private void AposSelecionarParceiro(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
    {
        try
        {
            // Closing the lookup without a choice leaves both boxes as they were.
            if (parceiroArg.ObjetoSelecionado == null) return;
            txtParceiroCodigo.Text = parceiroArg.ObjetoSelecionado.Codigo;
            txtParceiroNome.Text = parceiroArg.ObjetoSelecionado.RazaoSocial;
        }
        catch (Exception e)
        {
            ShowMessageError(e, false);
        }
    }



    private void AntesDeSelecionarParceiro(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
    {
        try
        {
            // The limit is written into the shared filter field on every lookup. The same object
            // is then placed in the condition list below.
            _filtroParceiroPorLimitarLinha.LimiteRegistro = 1000;
            parceiroArg.BancoDeDados = _empresaLocalLogada.BancoDeDados;

            // A Parceiro is built only to read the CodigoDoTipoDeParceiro it derives for the
            // Cliente type. That code becomes the value of the equality condition.
            Parceiro filtrarParceiro = new Parceiro { TipoDeParceiro = TipoDeParceiro.Cliente };

            // The first condition restricts the list to partners of that type. The second
            // condition carries the row-limit filter object rather than a property comparison.
            parceiroArg.CondicaoLista = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(Parceiro.CodigoDoTipoDeParceiro),
                    ValorDaPropriedade = filtrarParceiro.CodigoDoTipoDeParceiro,
                },
                new CondicaoListaDeSelecao
                {
                    Filtros = new List<object> {_filtroParceiroPorLimitarLinha}
                }
            };
        }
        catch (Exception e)
        {
            ShowMessageError(e, false);
        }
    }

    private void ParceiroLinkeButton_Click(object sender, EventArgs e)
    {
        try
        {
            var codParceiroSap = txtParceiroCodigo.EditValue?.ToString();
            // An empty code returns before the wait cursor is set, so nothing needs restoring.
            if (string.IsNullOrEmpty(codParceiroSap)) return;
            Cursor.Current = Cursors.WaitCursor;

            LinkedButtonEventArgs bpArgs = new LinkedButtonEventArgs
            {
                LinkedObjectType = BoLinkedObject.lf_BusinessPartner,
                Values = new List<object> { codParceiroSap }
            };

            // Opens the business partner whose code is in txtParceiroCodigo through the
            // linked-object mechanism. Failures go to the status bar, not a message box.
            Application.GetInstance().PeformLinkedButton(this, bpArgs);
        }
        catch (Exception ex)
        {
            ApplicationSAP.GetInstance().StatusBar(ex.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void cmdListar_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            PreencherGrdScore();
        }
        catch (Exception erro)
        {
            ShowMessageError(erro, false);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// There is no catch here, so query errors reach the caller, which shows them. The finally
    /// block still resets the focused row either way.
    /// </summary>
    private void PreencherGrdScore()
    {
        try
        {
            var filtro = FiltrarScores();
            var lstScores = _servicoAdministracaoCreditoScore.ObterPor(filtro);
            // Newest codes come first. For example, codes 3, 7 and 5 are shown as 7, 5, 3.
            grdAdministracoesScore.DataSource = lstScores.OrderByDescending(s => s.Codigo).ToList();

            grdAdministracoesScore.RefreshDataSource();
            viewAdministracoesScore.RefreshData();
            viewAdministracoesScore.BestFitColumns();

            // The detail grids are filled after the new data source and refresh, and before the
            // finally block changes the focused row handle.
            PreencherGridsDeAdministracao(viewAdministracoesScore);
        }
        finally
        {
            viewAdministracoesScore.FocusedRowHandle = -100;
        }
    }

    /// <summary>
    /// Only fields the user filled in are set. Empty text boxes and unselected combos leave the
    /// matching filter property at its default.
    /// </summary>
    private FiltroAdministracaoCreditoScore FiltrarScores()
    {
        FiltroAdministracaoCreditoScore filtro = new FiltroAdministracaoCreditoScore();

        if (!string.IsNullOrEmpty(txtParceiroCodigo.Text))
            filtro.ParceiroCodigo = txtParceiroCodigo.Text;

        if (!string.IsNullOrEmpty(txtConsultaDe.Text))
            filtro.DataInicio = txtConsultaDe.Text.To<DateTime>();

        if (!string.IsNullOrEmpty(txtConsultaAte.Text))
            filtro.DataFinal = txtConsultaAte.Text.To<DateTime>();

        // 0 means no choice or no selection, and Todos (-1) any risk, so no risk filter is added.
        // A chosen risk goes into the TiposRisco list.
        var risco = cboRisco.Selected?.Value.To<int>() ?? 0;
        if (risco > 0) filtro.TiposRisco.Add(risco);

        var tipoEntidade = cboEntidade.Selected?.Value.To<int>() ?? 0;
        // Unlike the risk filter, any non-zero value is applied here, negatives included. An
        // entity value of -1 would become EntidadeId = -1, while a risk of -1 adds nothing.
        if (tipoEntidade != 0) filtro.EntidadeId = tipoEntidade;

        var convenio = cboConvenio.Selected?.Value.To<int>() ?? 0;
        if (convenio != 0) filtro.ConvenioId = convenio;

        var cpfCnpj = txtCpfCnpj.EditValue?.ToString();
        if (!string.IsNullOrEmpty(cpfCnpj)) filtro.CpfCnpj = cpfCnpj;

        return filtro;
    }

    private void cmdLimpar_Click(object sender, EventArgs e)
    {
        try
        {
            LimparControles();
        }
        catch (Exception erro)
        {
            ShowMessageError(erro, false);
        }
    }

    /// <summary>
    /// The agreement combo is not reset, so the next listing still uses the current agreement.
    /// </summary>
    private void LimparControles()
    {
        cboEntidade.SelectedIndex = 0;
        cboRisco.SelectedIndex = 0;
        txtParceiroCodigo.Text = string.Empty;
        txtParceiroNome.Text = string.Empty;
        txtConsultaDe.EditValue = null;
        txtConsultaAte.EditValue = null;
        txtCpfCnpj.EditValue = null;
        
        // Clearing the main grid and the detail grids together keeps stale detail rows from
        // showing next to an empty score list.
        grdAdministracoesScore.DataSource = null;
        
        grdProtestosScore.DataSource = null;
        grdDebitoScore.DataSource = null;
        grdAtividadeScore.DataSource = null;
        grdCadastroScore.DataSource = null;
        grdContatoScore.DataSource = null;
        grdEmpresaScore.DataSource = null;
        grdEnderecoScore.DataSource = null;
        grdSocioScore.DataSource = null;
        grdUltimaConsulta.DataSource = null;
        grdCobEmAberto.DataSource = null;
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        try
        {
            Close();
        }
        catch (Exception erro)
        {
            ShowMessageError(erro, false);
        }
    }

    private void consultarParceiroCadastrado_Click(object sender, EventArgs e)
    {
        try
        {
            // The full-access permission check runs before anything else. Any exception it raises
            // is caught below and shown as an error.
            _permissao.TemPermisssao(Seguranca.AdminCreditoScoreConsultar, TipoDePermissaoEnum.Completa);

            // PreencherConvenioSelecionado catches its own errors, so the null and Codigo == 0
            // checks are what stop this action when no valid agreement is loaded.
            PreencherConvenioSelecionado();
            if (_convenioSelecionado is null || _convenioSelecionado.Codigo == 0) return;

            FormSelecaoDeParceiro formParceiro = new FormSelecaoDeParceiro(FormularioOrigemEnum.SerasaScore, _convenioSelecionado);
            if (formParceiro.ShowDialog(this) != DialogResult.OK || formParceiro.Parceiros.Count == 0) return;

            // A non-empty RecursosAdicionais from the dialog replaces the agreement's
            // ChaveAutenticacao3Api on the in-memory object used for this run.
            if (!string.IsNullOrEmpty(formParceiro.RecursosAdicionais) && formParceiro.RecursosAdicionais != _convenioSelecionado.ChaveAutenticacao3Api)
                _convenioSelecionado.ChaveAutenticacao3Api = formParceiro.RecursosAdicionais;

            Cursor.Current = Cursors.WaitCursor;

            BackgroundWorker worker = new BackgroundWorker();
            FormBarraDeProgresso formBarraProgresso = new FormBarraDeProgresso(worker, 1);
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;

            Exception excessao = null;

            // The exception is stored in a captured local rather than thrown. The handler can read
            // it on the UI thread once the modal progress form returns.
            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    // The service reports progress as (total, progresso, mensagem), and the
                    // callback passes it to StepProgress with the first two values swapped.
                    _servicoAdministracaoCreditoScore.ProcessarScore(_convenioSelecionado, formParceiro.Parceiros,
                        (total, progresso, mensagem) => { worker.StepProgress(progresso, total, mensagem); });
                }
                catch (Exception e)
                {
                    excessao = e;
                }
            };

            worker.RunWorkerAsync();

            // The modal dialog blocks this handler, so excessao is checked only after the progress
            // form closes.
            formBarraProgresso.ShowDialog(this);

            if (excessao != null)
            {
                ShowMessageError(excessao, false);
            }
            else
            {
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }

            // The grid is listed again whether the run failed or succeeded, so scores stored
            // before a failure are shown.
            PreencherGrdScore();
        }
        catch (Exception erro)
        {
            ShowMessageError(erro, false);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Follows the same sequence as the registered-partner query, but partners come from
    /// FormConsultaDeParceiroSemCadastro instead of the selection form.
    /// </summary>
    private void consultarParceiroSemCadastro_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.AdminCreditoScoreConsultar, TipoDePermissaoEnum.Completa);

            PreencherConvenioSelecionado();
            if (_convenioSelecionado is null || _convenioSelecionado.Codigo == 0) return;

            FormConsultaDeParceiroSemCadastro formParceiro = new FormConsultaDeParceiroSemCadastro(_convenioSelecionado);
            if (formParceiro.ShowDialog(this) != DialogResult.OK || formParceiro.Parceiros.Count == 0) return;

            if (!string.IsNullOrEmpty(formParceiro.RecursosAdicionais) && formParceiro.RecursosAdicionais != _convenioSelecionado.ChaveAutenticacao3Api)
                _convenioSelecionado.ChaveAutenticacao3Api = formParceiro.RecursosAdicionais;

            Cursor.Current = Cursors.WaitCursor;

            BackgroundWorker worker = new BackgroundWorker();
            FormBarraDeProgresso formBarraProgresso = new FormBarraDeProgresso(worker, 1);
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;

            Exception excessao = null;

            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoAdministracaoCreditoScore.ProcessarScore(_convenioSelecionado, formParceiro.Parceiros,
                        (total, progresso, mensagem) => { worker.StepProgress(progresso, total, mensagem); });
                }
                catch (Exception e)
                {
                    excessao = e;
                    // In this flow the error message is shown from inside DoWork, on the worker
                    // thread. The stored exception is used afterwards only to skip the success
                    // message.
                    ShowMessageError(e, false);
                }
            };

            worker.RunWorkerAsync();

            formBarraProgresso.ShowDialog(this);

            if (excessao == null)
                ShowSucessfullMessage("Operação realizada com sucesso.");

            PreencherGrdScore();
        }
        catch (Exception erro)
        {
            ShowMessageError(erro, false);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }
    #region Convenio

    private void ConvenioLinkedButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Without a loaded agreement there is nothing to open.
            if (_convenioSelecionado is null) return;

            FormAdminCreditoConvenio formAdminCreditoConvenio =
                new FormAdminCreditoConvenio(_servicoAdministracaoCreditoScore,
                                             _todasAsSerieDoParceiroDeNegocio,
                                             _permissao,
                                             _servicoDeConvenioAdminCredito,
                                             _servicoDeContaCorrenteAdminCredito,
                                             _servicoAdminCreditoRemessa,
                                             _todosOsEnumeradores,
                                             _servicoCertificado,
                                             _servicoAdminCreditoLayout,
                                             _convenioSelecionado);

            // Shown non-modally, so this form stays usable while the agreement form is open.
            formAdminCreditoConvenio.Show();
        }
        catch (Exception y)
        {
            ApplicationSAP.GetInstance().StatusBar(y.Message);
        }
    }

    private void cboConvenio_OnSelectedValueChanged(object sender, EventArgs e)
    {
        try
        {
            // Only a ComboBox sender reloads the agreement and relists the grid.
            if (!(sender is ComboBox)) return;

            PreencherConvenioSelecionado();
            PreencherGrdScore();
        }
        catch (Exception erro)
        {
            ShowMessageError(erro, false);
        }
    }

    private void PreencherConvenioSelecionado()
    {
        try
        {
            // The throw happens before the assignment and is caught just below. With no selection,
            // _convenioSelecionado keeps whatever value it already held and the message goes to
            // the status bar.
            if (cboConvenio.Selected == null)
                throw new Exception("Nenhum convênio selecionado!");
            
            var convenioId = cboConvenio.Selected?.Value.To<int>() ?? 0;

            _convenioSelecionado = _servicoDeConvenioAdminCredito.ObterPor(convenioId);

            // The register button appears only when the agreement exists and its
            // CadastrarPnDaConsulta flag is set.
            cmdCadastrar.Visible = _convenioSelecionado != null && _convenioSelecionado.CadastrarPnDaConsulta;
        }
        catch (Exception ex)
        {
            ApplicationSAP.GetInstance().StatusBar(ex.Message);
        }
    }

    #endregion Convenio


    #region Interações com a grid

    private void btnRelatorio_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.Default;

            // Only the focused row is used, even when several rows are selected.
            if (!viewAdministracoesScore.IsValidRowHandle(viewAdministracoesScore.FocusedRowHandle))
                throw new Exception("Para Gerar o Relatório selecione uma ou mais linhas!");
            if (MessageBox("Gerar relatório para linha selecionada?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            AdministracaoCreditoScore linhaDaAdmi = viewAdministracoesScore.GetRow(viewAdministracoesScore.FocusedRowHandle) as AdministracaoCreditoScore;
            if (linhaDaAdmi is null) return;

            var memoryPdf = _servicoRelatorioScore.ObterRelatorioPdf(linhaDaAdmi);

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Arquivos Pdf (*.pdf)|*.pdf|Todos os arquivos (*.*)|*.*";
            // The name is built from a leading space, the partner name, the date as ddMMyyyy and
            // the time as HHmmss. That gives eight and six digits, so repeated exports get
            // distinct names.
            sfd.FileName = $" Relatorio_De_Administração_De_Crédito_{linhaDaAdmi.ParceiroNome}_{DateTime.Today:ddMMyyyy}_{DateTime.Now:HHmmss}.pdf";
            sfd.RestoreDirectory = true;

            if (sfd.ShowDialog() != DialogResult.OK) return;
            var arquivopdf = sfd.FileName;

            // The PDF bytes are written, flushed and closed before the file is opened. The file is
            // complete when the shell opens it.
            Stream s = File.Create(arquivopdf);
            memoryPdf.WriteTo(s);
            s.Flush();
            s.Close();

            // UseShellExecute lets the system open the file with the viewer associated with its
            // extension.
            Process.Start(new ProcessStartInfo(arquivopdf)
            {
                UseShellExecute = true,
            });
        }
        catch (Exception ex)
        {
            ApplicationSAP.GetInstance().StatusBar(ex.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void cmdCadastrar_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.Default;

            var scores = ObterScoresSelecionados();
            // Checked before the agreement is loaded, so an empty selection never reaches the
            // service.
            if (scores == null || !scores.Any()) throw new Exception("Para cadastrar um parceiro selecione uma ou mais linhas!");

            PreencherConvenioSelecionado();
            if (_convenioSelecionado is null || _convenioSelecionado.Codigo == 0) return;

            // If any selected row already has a ParceiroCodigo, the user sees a warning instead of
            // the plain prompt. For example, three rows with one already registered trigger the
            // warning.
            var mensagem = scores.Count(x => !string.IsNullOrEmpty(x.ParceiroCodigo)) > 0
                ? "Parceiros já cadastrados não serão cadastrados novamente!\n deseja continuar mesmo assim?"
                : "Cadastrar parceiro(s) da(s) linha(s) selecionada(s)?";

            if (MessageBox(mensagem, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            BackgroundWorker worker = new BackgroundWorker();
            FormBarraDeProgresso formBarraProgresso = new FormBarraDeProgresso(worker, 1);
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;

            Exception excessao = null;

            // Same worker pattern as the score queries: the exception is captured in the local and
            // evaluated after the progress form closes.
            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoAdministracaoCreditoScore.CadastarParceiroNoSap(scores, _convenioSelecionado,
                        (total, progresso, mensagem) => { worker.StepProgress(progresso, total, mensagem); });
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            worker.RunWorkerAsync();

            formBarraProgresso.ShowDialog(this);

            if (excessao != null)
            {
                ShowMessageError(excessao, false);
            }
            else
            {
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }

            PreencherGrdScore();
        }
        catch (Exception ex)
        {
            // Errors raised outside the worker, including the empty-selection check, are reported
            // on the status bar.
            ApplicationSAP.GetInstance().StatusBar(ex.Message);
        }
    }

    /// <summary>
    /// Returns an empty list, never null, when no rows are selected.
    /// </summary>
    private List<AdministracaoCreditoScore> ObterScoresSelecionados()
    {
        List<AdministracaoCreditoScore> retorno = new List<AdministracaoCreditoScore>();

        for (int handle = 0; handle < viewAdministracoesScore.SelectedRowsCount; handle++)
        {
            // GetSelectedRows is read again on each pass, and the loop index is the position in
            // that array. Rows whose object is not an AdministracaoCreditoScore are skipped.
            AdministracaoCreditoScore? linhaDoScore = viewAdministracoesScore.GetRow(viewAdministracoesScore.GetSelectedRows()[handle]) as AdministracaoCreditoScore;
            if (linhaDoScore is null) continue;

            retorno.Add(linhaDoScore);
        }

        return retorno;
    }

    #endregion Interações com a grid


    protected override void Dispose(bool disposing)
    {
        // The components container is disposed only on an explicit dispose. Base disposal always
        // runs afterwards.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
