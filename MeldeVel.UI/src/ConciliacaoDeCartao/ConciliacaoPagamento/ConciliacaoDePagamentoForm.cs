/*
 * Starts card-movement imports for payment reconciliation and fills the cascading filter combos of
 * the form. Both import handlers check permission, run the import service on a BackgroundWorker
 * while a modal progress dialog holds the form, then reapply the file import filter and rethrow
 * any exception the worker captured so the outer catch shows it. In the conciliation area,
 * choosing a consolidator reloads its operators and contracts, and choosing an operator narrows
 * the contracts. In the import area, choosing a consolidator reloads the statement types.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento
{
    public partial class ConciliacaoDePagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Imports every file of the consolidator chosen in consolidadorCombo. Errors are reported
        /// through ShowMessageError rather than propagated, and the cursor is always restored in
        /// finally.
        /// </summary>
        private void todosOsArquivosDoConsolidador_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the type of the sender is checked here; the menu item itself is not used
                // afterwards.
                if (sender is not ToolStripMenuItem) throw new Exception("O menu que foi clicado não uma origem de importação válida");

                // Runs before any import work, so if it throws, the outer catch reports it and
                // nothing is imported.
                _permissao.TemPermisssao(Seguranca.ConciliacaoDePagamentoNovo, TipoDePermissaoEnum.Completa);

                // A code of 0 is treated as no consolidator selected and stops the import with a
                // message.
                int codigo = consolidadorCombo.ObterCodigoGenerico<int>();
                if (codigo == 0)
                {
                    throw new Exception("Selecione o consolidador para a importação dos arquivos!");
                }

                Cursor.Current = Cursors.WaitCursor;
                // The repository lookup takes the code as a zero-padded three-digit string, for
                // example 7 becomes "007".
                var consolidador = _todosConsolidadorDeCartao.ObterPor(codigo.ToString("000"));

                // Only consolidators whose communication type is the zero value are accepted; any
                // other type is rejected with the message below.
                if (consolidador.TipoDeComunicacaoEnum != 0)
                {
                    throw new Exception("Selecionar Apenas consolidadores que tenham arquivos!");
                }

                Cursor.Current = Cursors.WaitCursor;

                BackgroundWorker worker = new();
                var barra = new FormBarraDeProgresso(worker, 1);

                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                // Captured by the DoWork lambda so a failure on the worker thread can be rethrown
                // later on the UI thread.
                Exception excessao = null;

                worker.DoWork += new DoWorkEventHandler(
                (workSender, workEvent) =>
                {
                    try
                    {
                        // The service reports progress through this callback, which forwards
                        // progress, total and message to the worker's StepProgress.
                        _servicoDeImportacaoDeMovimentoDeCartao.ImportacaoAutomatica(consolidador, barraProgresso: (progresso, total, mensagem) =>
                        {
                            worker.StepProgress(progresso, total, mensagem);
                        });
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                });

                worker.RunWorkerAsync();

                // ShowDialog is modal, so the lines after it run only once the progress dialog has
                // closed.
                barra.ShowDialog(this);

                // The filter is reapplied before the captured exception is rethrown, so the grid
                // is reloaded whether or not the import failed.
                AplicarFiltroDeImportacaoDeArquivo();

                if (excessao != null) throw excessao;

                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Chooses the menu icon from the origin's communication type: text file, SOAP or REST. Any
        /// other type gets null, so the menu item shows no image.
        /// </summary>
        private static System.Drawing.Image? ObterImagemParaOMenu(OrigemDeImportacaoDeCartao origemDeImportacaoDeCartao)
        {
            switch (origemDeImportacaoDeCartao.TipoDeComunicacao)
            {
                case MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.ArquivoTexto:
                    return MeldeVel.UI.Properties.Resources.Text;
                case MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.WebServiceSoap:
                    return MeldeVel.UI.Properties.Resources.Xml;
                case MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.WebServiceRest:
                    return MeldeVel.UI.Properties.Resources.Json;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Imports from the single origin stored in the clicked menu item's Tag. A text-file origin
        /// asks for a file and imports from it. Any other origin first collects web-service
        /// parameters in ParamImportacaoWebServiceForm.
        /// </summary>
        private void origemDaImportacaoDeCartaoMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // The Tag is cast to OrigemDeImportacaoDeCartao below; a Tag of another type
                // throws there and is caught by the outer catch.
                if (sender is not ToolStripMenuItem menu) throw new Exception("O menu que foi clicado não uma origem de importação válida");

                _permissao.TemPermisssao(Seguranca.ConciliacaoDePagamentoNovo, TipoDePermissaoEnum.Completa);

                // Wrapped in a one-item list because both the parameter form and the service
                // overload used for web services take a list of origins.
                List<OrigemDeImportacaoDeCartao> origemDaImportacao = [(OrigemDeImportacaoDeCartao)menu.Tag];
                BackgroundWorker worker = new();
                var barra = new FormBarraDeProgresso(worker, 1);
                Exception excessao = null;

                if (origemDaImportacao[0].TipoDeComunicacao == MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.ArquivoTexto)
                {
                    var caixaDeDialogo = new System.Windows.Forms.OpenFileDialog();
                    var resultadoCaixaDeDialogo = caixaDeDialogo.ShowDialog(this);
                    // Cancelling the file dialog returns silently with no message; the finally
                    // block still resets the cursor.
                    if (resultadoCaixaDeDialogo != DialogResult.OK) return;
                    var caminhoRetorno = caixaDeDialogo.FileName;

                    Cursor.Current = Cursors.WaitCursor;
                    worker.WorkerReportsProgress = true;
                    worker.WorkerSupportsCancellation = true;

                    worker.DoWork += new DoWorkEventHandler(
                    (object? workSender, DoWorkEventArgs workEvent) =>
                    {
                        try
                        {
                            // Imports the chosen file path with the Pagamento conciliation type;
                            // the origin list is not passed on this path.
                            _servicoDeImportacaoDeMovimentoDeCartao.Aberto(caminhoRetorno, MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.Pagamento);
                        }
                        catch (Exception ex)
                        {
                            excessao = ex;
                        }
                    });

                    worker.RunWorkerAsync();
                    barra.ShowDialog(this);
                    AplicarFiltroDeImportacaoDeArquivo();
                    if (excessao != null) throw excessao;
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                    // Returning here keeps the web-service branch below from running after a file
                    // import.
                    return;
                }

                var form = new ParamImportacaoWebServiceForm(origemDaImportacao, _todosConsolidadorDeCartao, _todosOsContratosDeCartaoDeCredito);
                // Cancelling the parameter form is turned into an exception, so the user sees it
                // as an error message.
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    throw new Exception("Operação de importação cancelada!");
                }

                Cursor.Current = Cursors.WaitCursor;
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;

                worker.DoWork += new DoWorkEventHandler(
                (object? workSender, DoWorkEventArgs workEvent) =>
                {
                    try
                    {
                        // Web-service imports pass an empty path together with the origin list.
                        _servicoDeImportacaoDeMovimentoDeCartao.Aberto(string.Empty, MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.Pagamento, origemDaImportacao);
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                });

                worker.RunWorkerAsync();
                barra.ShowDialog(this);
                AplicarFiltroDeImportacaoDeArquivo();

                if (excessao != null) throw excessao;

                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills the branch combo only for companies with multiple branches enabled. Otherwise the
        /// combo is disabled and left unfilled.
        /// </summary>
        private void PreencherComboFilial()
        {
            var empresaMultifilial = _detalhesDaEmpresa.Obter().MultiplasFiliaisAtivada;
            filialCombo.Enabled = empresaMultifilial;

            if (!empresaMultifilial) return;
            // Items use the branch code as value and show "code - company name".
            filialCombo.PreencherComboCom(_filiais, c => c.Codigo, (Filial c) => $"{c.Codigo} - {c.NomeDaEmpresa}");
        }

        /// <summary>
        /// The same consolidator list fills both the import and the conciliation combos. The
        /// EditValueChanged handlers are subscribed only after the combos are filled.
        /// </summary>
        private void PreencherConsolidadores()
        {
            var consolidadores = _todosConsolidadorDeCartao.ObterTodos();
            consolidadorCombo.PreencherComboCom(consolidadores, o => o.Codigo, (ConsolidadorDeCartao o) => o.Codigo + " - " + o.Nome);
            consolidadorConciliacaoCombo.PreencherComboCom(consolidadores, o => o.Codigo, (ConsolidadorDeCartao o) => o.Codigo + " - " + o.Nome);
            consolidadorCombo.EditValueChanged += ConsolidadorCombo_EditValueChanged;
            consolidadorConciliacaoCombo.EditValueChanged += ConsolidadorConciliacaoCombo_EditValueChanged;
            operadoraConciliacaoCombo.EditValueChanged += OperadoraConciliacaoCombo_EditValueChanged;
        }

        /// <summary>
        /// Contracts are cleared first, so clearing the operator leaves the contract combo empty
        /// rather than showing stale entries.
        /// </summary>
        private void OperadoraConciliacaoCombo_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                contratosCombo.Text = "";
                contratosCombo.Properties.Items.Clear();

                // An empty or null EditValue means the selection was cleared; the method returns
                // with the contracts left empty.
                if (string.IsNullOrEmpty(((ComboBoxSimple)sender).EditValue?.ToString())) return;

                var operadoraSelecionada = operadoraConciliacaoCombo.ObterSelecionadoGenerico<OperadoraDeCartao>();
                if (operadoraSelecionada == null) return;

                PreecherContratosDoConsolidador(operadora: operadoraSelecionada);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Resets the operator combo and then reloads both operators and contracts for the newly
        /// chosen consolidator.
        /// </summary>
        private void ConsolidadorConciliacaoCombo_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                operadoraConciliacaoCombo.Text = "";
                operadoraConciliacaoCombo.Properties.Items.Clear();

                if (string.IsNullOrEmpty(((ComboBoxSimple)sender).EditValue?.ToString())) return;

                var consolidadorDeCartaoSelecionado = consolidadorConciliacaoCombo.ObterSelecionadoGenerico<ConsolidadorDeCartao>();
                if (consolidadorDeCartaoSelecionado == null) return;

                PreecherOperadorasDoConsolidador(consolidadorDeCartaoSelecionado);
                PreecherContratosDoConsolidador(consolidador: consolidadorDeCartaoSelecionado);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void PreecherContratosDoConsolidador(ConsolidadorDeCartao? consolidador = null, OperadoraDeCartao? operadora = null)
        {
            contratosCombo.Text = "";
            contratosCombo.Properties.Items.Clear();

            var contratos = ObterContratosDoConsolidadorOuOperadora(consolidador, operadora);

            contratos.Insert(0, new ContratoDeCartaoDeCredito { Codigo = _codigoParaTodosOsContratos, Descricao = "Todos os Contratos" });

            contratosCombo.PreencherComboCom(contratos, c => c.Codigo, (ContratoDeCartaoDeCredito c) => $"{c.Codigo} - {c.Descricao}");
        }

        /// <summary>
        /// Reloads the operators of the consolidator. A single operator is selected automatically,
        /// and the combo stays enabled only when there is more than one item to choose from. With
        /// one item the choice is fixed, and with none the combo is disabled.
        /// </summary>
        private void PreecherOperadorasDoConsolidador(ConsolidadorDeCartao consolidador)
        {
            operadoraConciliacaoCombo.Text = "";
            operadoraConciliacaoCombo.Properties.Items.Clear();

            var operadoras = ObterOperadorasDoConsolidador(consolidador);

            operadoraConciliacaoCombo.PreencherComboCom(operadoras, c => c.Codigo, (OperadoraDeCartao c) => $"{c.Codigo} - {c.Nome}");

            if (operadoras.Count == 1)
            {
                operadoraConciliacaoCombo.SelectedItem = operadoraConciliacaoCombo.Properties.Items[0];
            }

            operadoraConciliacaoCombo.Enabled = operadoraConciliacaoCombo.Properties.Items.Count > 1;
        }

        /// <summary>
        /// Keeps only operators that appear in at least one contract of the consolidator, then
        /// removes duplicate codes and keeps the first of each. For example, operators with codes
        /// 1, 2, 1 and contracts only for code 1 give a single operator with code 1.
        /// </summary>
        private List<OperadoraDeCartao> ObterOperadorasDoConsolidador(ConsolidadorDeCartao consolidador)
        {
            var codigosDoContratos = _servicoDeContratoDeCartaoDeCredito.ObterPorConsoliador(consolidador.Codigo).Select(c => c.OperadoraCodigo).ToHashSet();

            return _todasAsOperadoras.ObterTodasPor(consolidador.Codigo)
                .Where(o => codigosDoContratos.Contains(o.Codigo))
                .GroupBy(o => o.Codigo)
                .Select(g => g.First())
                .ToList();
        }

        /// <summary>
        /// The consolidator takes precedence when both are given. With only an operator, all
        /// contracts are filtered by the operator's consolidator code and its own code. With
        /// neither, an empty list is returned, so the caller still gets just the "all contracts"
        /// entry.
        /// </summary>
        private List<ContratoDeCartaoDeCredito> ObterContratosDoConsolidadorOuOperadora(ConsolidadorDeCartao? consolidador = null, OperadoraDeCartao? operadora = null)
        {
            if (consolidador == null && operadora == null) return new List<ContratoDeCartaoDeCredito>();
            else if (consolidador != null) { return _servicoDeContratoDeCartaoDeCredito.ObterPorConsoliador(consolidador.Codigo); }
            return _servicoDeContratoDeCartaoDeCredito.ObterTodos()
                .Where(c => c.ConsolidadorCodigo == operadora.ConsolidadorCodigo && c.OperadoraCodigo == operadora.Codigo).ToList()!;
        }

        /// <summary>
        /// Resets the statement type combo. If a consolidator is still selected, the combo is
        /// refilled with that consolidator's statement types.
        /// </summary>
        private void ConsolidadorCombo_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                tipoDeExtratoCombo.Text = "";
                tipoDeExtratoCombo.Properties.Items.Clear();

                if (string.IsNullOrEmpty(((ComboBoxSimple)sender).EditValue?.ToString())) return;

                var consolidador = consolidadorCombo.ObterSelecionadoGenerico<ConsolidadorDeCartao>();
                if (consolidador == null) return;
                PreecherTipoDeExtratoCombo(consolidador);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Resets the import filters: dates become empty, the consolidator and statement-type
        /// combos become null, and every status check is unchecked. Both file grids are bound to
        /// empty lists so no previous results remain visible.
        /// </summary>
        private void DefinirLimpezaDeFiltrosDeArquivo()
        {
            dataDeCriacaoInicialEdit.EditValue = "";
            dataDeCriacaoFinalEdit.EditValue = "";
            dataDoExtratoInicialEdit.EditValue = "";
            dataDoExtratoFinalEdit.EditValue = "";

            consolidadorCombo.EditValue = null;
            tipoDeExtratoCombo.EditValue = null;

            tipoDeExtratoCombo.Properties.Items.Clear();

            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in ckbComboBoxEditArquivoStatus.Properties.Items)
            {
                item.CheckState = System.Windows.Forms.CheckState.Unchecked;
            }

            ViewArquivos.GridControl.DataSource = new List<ImportacaoDeMovimentoDeCartao>();
            ViewArquivoLinhas.GridControl.DataSource = new List<ImportacaoDeMovimentoDeCartaoLinha>();
        }

        /// <summary>
        /// Applies the column formatting of the five grids of the form, one after another.
        /// </summary>
        private void FormataGrid()
        {
            FormataGridArquivos();
            FormataGridArquivoLinhas();
            FormataGridExtratoAdquirente();
            FormataGridMovimentoConciliado();
            FormataGridComprovanteCartao();
        }
    }
}
