/*
 * Moves selected boletos to another contract, cancels boletos or DDAs, clears the DDA filter,
 * imports a DDA file and sets the column layout of the payment-occurrence grids. The transfer,
 * cancel and import actions first check a permission from Seguranca. They then read the selected
 * rows of gridViewDeBoletos or viewDDA, get confirmation and input through modal dialogs, and pass
 * the collected objects to _servicoDePagamento or _servicoDeDda. The transfer and the boleto
 * cancellation run their service call on a BackgroundWorker while a progress form is shown
 * modally, and read the outcome only after that dialog returns. Afterwards the matching filter
 * method is run again, and exceptions are shown through ShowMessageError.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.CobrancaEletronica.Renegociacoes;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BarrasDeProgesso = MeldeVel.UI.Comum.BarrasDeProgesso.FormBarraDeProgresso;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        private void menuCopiarParaOutroContrato_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoCopiarPara, TipoDePermissaoEnum.Completa, true);

                // GetSelectedRows returns grid row handles, not objects. Each handle is turned
                // into a Boleto later, inside the worker.
                var pagamentosSelecionados =
                    gridViewDeBoletos.GetSelectedRows();

                if (!pagamentosSelecionados.Any()) return;

                const string pergunta = "Deseja transferir os pagamentos para um outro Contrato?\nTodos os pagamentos selecionados serão cancelados no contrato atual e Gerados no contrato escolhido com os mesmos valores e utilizando a finalidade padrão do novo contrato!\nDeseja continuar mesmo assim?";

                if (MessageBox(pergunta, MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                    DialogResult.Yes)
                    return;

                var formSelecaoDeContrato = new SelecaoDeContratoForm(
                    _todosOsContratos,
                    _todosOsBancos,
                    _servicoDoContrato,
                    _todosOsTipoDeEndereco,
                    _todosOsParametrosGerais,
                    _detalhesDaEmpresa,
                    _todasFilialUsuario,
                    _usuarioConectado,
                    _filtraContratoBancarioDePagamentoPorFilial);
                var resultado = formSelecaoDeContrato.ShowDialog(this);

                if (resultado != DialogResult.OK)
                    return;

                var contratoSelecionado = formSelecaoDeContrato.ContratoSelecionado;

                if (contratoSelecionado == null)
                    return;

                var progressoInterno = new BackgroundWorker();
                // The progress total is the raw selection count, not the number actually
                // transferred. For example, if 5 rows are selected and 2 already belong to the
                // chosen contract, the bar is sized for 5 while only 3 boletos reach the service.
                var totalPagamentos = pagamentosSelecionados.Length;
                var barraDeProgesso = new BarrasDeProgesso(progressoInterno, totalPagamentos);

                progressoInterno.WorkerReportsProgress = true;
                // Starts as an empty list so the check after the progress dialog still works when
                // the worker fails before the service assigns its result.
                var logsErro = new List<LogErroProcessoPagamento>();

                // The worker body builds the transfer list and calls the service. Progress
                // callbacks from the service are forwarded to the worker through StepProgress,
                // which feeds the progress form created above.
                progressoInterno.DoWork += (sd, ev) =>
                {
                    try
                    {
                        var boletosTransferir = new List<Boleto>();
                        foreach (var pagamento in
                            pagamentosSelecionados)
                        {
                            var boleto = gridViewDeBoletos.GetRow(pagamento) as Boleto;
                            // Rows whose object is not a Boleto are skipped.
                            if (boleto == null)
                            {
                                continue;
                            }

                            // Boletos already on the target contract are left out, so they are
                            // neither cancelled nor regenerated.
                            if (boleto.CodigoDoContrato == contratoSelecionado.Codigo)
                            {
                                continue;
                            }
                            
                            // Attaches the parcels linked to this boleto number, looked up in
                            // _todasAsParcelas, so the service receives each boleto with its
                            // parcels.
                            boleto.Parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boleto.BoeNum);
                            
                            boletosTransferir.Add(boleto);
                        }


                        Cursor.Current = Cursors.WaitCursor;

                        // Replaces the empty list with the service's error log. Any boleto that
                        // failed to move is expected to show up here rather than as an exception.
                        logsErro = _servicoDePagamento.TransferirPagamentoDeContrato(boletosTransferir,
                            contratoSelecionado,
                            progresso =>
                            {
                                progressoInterno.StepProgress(progresso.Progresso, progresso.QuantidadeProgresso,
                                    progresso.Mensagem);
                            });
                    }
                    catch (Exception ex)
                    {
                        ShowMessageError(ex);
                    }
                };

                progressoInterno.RunWorkerAsync();
                // ShowDialog blocks this handler until the progress form closes. Only after that
                // is logsErro read, by which point the worker has written it.
                barraDeProgesso.ShowDialog(this);

                // The error log form opens only when the service reported at least one failure.
                if (logsErro.Any()) new LogErroProcessoPagamentoForm(logsErro).ShowDialog(this);

                AplicarFiltroDePagamento();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Lays out the columns of viewHistoricoPagamento for OcorrenciasDoPagamento rows. Origem
        /// is shown as a combo that maps the stored key to its text from
        /// _todasOrigensDeOcorrencias, and DataProcesso is shown as date and time. The two JSON
        /// columns are the ones followed by PermitirEdicao.
        /// </summary>
        private void FormatarListaOcorrenciaPagamentos()
        {
            viewHistoricoPagamento
                .DefinirColunasCom<OcorrenciasDoPagamento>()
                .IncluirCampo(c => c.Origem, "Origem",false)
                .ComoCombo(_todasOrigensDeOcorrencias,c =>c.Key, c=>c.Value)
                .IncluirCampo(c => c.Ocorrencia, "Ocorrência", false)
                .IncluirCampo(c => c.UsuarioProcesso, "Usuário", false)
                .IncluirCampo(c => c.DataProcesso, "Data", false)
                .ComoDataHora()
                .IncluirCampo(c => c.JsonEnviadoNaApi, "JSON Enviado na API", false)
                .PermitirEdicao()
                .IncluirCampo(c => c.JsonRetornoApi, "JSON Retornado na API", false)
                .PermitirEdicao();
            // BestFitColumns sizes each column to its content. It runs after the columns are
            // defined so it measures the final set.
            viewHistoricoPagamento.ImprimirNumeroDeLinhas();
            viewHistoricoPagamento.BestFitColumns();
        }

        /// <summary>
        /// Applies the same column layout as FormatarListaOcorrenciaPagamentos, but to whichever
        /// GridView is passed in instead of the fixed viewHistoricoPagamento.
        /// </summary>
        private void FormatarListaOcorrenciaDoPagamento(GridView gridViewOcorrencia)
        {
            gridViewOcorrencia
                .DefinirColunasCom<OcorrenciasDoPagamento>()
                .IncluirCampo(c => c.Origem, "Origem", false)
                .ComoCombo(_todasOrigensDeOcorrencias, c => c.Key, c => c.Value)
                .IncluirCampo(c => c.Ocorrencia, "Ocorrência", false)
                .IncluirCampo(c => c.UsuarioProcesso, "Usuário", false)
                .IncluirCampo(c => c.DataProcesso, "Data", false)
                .ComoDataHora()
                .IncluirCampo(c => c.JsonEnviadoNaApi, "JSON Enviado na API", false)
                .PermitirEdicao()
                .IncluirCampo(c => c.JsonRetornoApi, "JSON Retornado na API", false)
                .PermitirEdicao();
            gridViewOcorrencia.ImprimirNumeroDeLinhas();
            gridViewOcorrencia.BestFitColumns();
        }


        private void ButtonCancelarPagamento_Click(object? sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoCancelar, TipoDePermissaoEnum.Completa, true);
                // An empty selection is treated as an error, not a silent return, so the user sees
                // the message through the catch below.
                if (gridViewDeBoletos.SelectedRowsCount <= 0)
                    throw new Exception("Não foram selecionados nenhum Pagamento para o cancelamento!");

                if (
                    MessageBox("Deseja Cancelar Todos os pagamentos selecionados?", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes) return;


                var frmCancelamento = new FormMotivoCancelamento();
                if (frmCancelamento.ShowDialog(this) != DialogResult.OK) return;
                // A dialog confirmed with OK but an empty reason is still rejected.
                if (string.IsNullOrEmpty(frmCancelamento.Motivo))
                    throw new Exception("Não foi informado o motivo do(s) cancelamento(os)!");

                var listaDeBoletos = new List<Boleto>();

                // Walks the selection by index. Each pass reads the row handle at position i from
                // GetSelectedRows.
                for (var i = 0; i < gridViewDeBoletos.SelectedRowsCount; i++)
                {
                    var boleto = gridViewDeBoletos.GetRow(gridViewDeBoletos.GetSelectedRows()[i]) as Boleto;

                    if (boleto == null)
                    {
                        continue;
                    }

                    // The same reason text becomes the boleto's Observacao and the text of its new
                    // occurrence entry.
                    boleto.Observacao = frmCancelamento.Motivo;

                    // Records the cancellation in the boleto's history, with origin
                    // CancelamentoPagamento stored as an int, the connected user's name, the
                    // current time and the boleto's BoeKey as the link.
                    var ocorrenciaDoPagamento = new OcorrenciasDoPagamento
                    {
                        Ocorrencia = boleto.Observacao,
                        ChaveBoleto = boleto.BoeKey,
                        UsuarioProcesso = _usuarioConectado.UserName,
                        Origem = EnumOrigemOcorrenciaDoPagamento.CancelamentoPagamento.To<int>(),
                        DataProcesso = DateTime.Now
                    };
                    boleto.ListaDeOcorrenciasDoPagamento.Add(ocorrenciaDoPagamento);
                    
                    listaDeBoletos.Add(boleto);
                }

                var progressoInterno = new BackgroundWorker();
                // Unlike the transfer, the total here counts only rows that resolved to a Boleto.
                var totalPagamentos = listaDeBoletos.Count;
                var barraDeProgesso = new BarrasDeProgesso(progressoInterno, totalPagamentos);

                progressoInterno.WorkerReportsProgress = true;

                // Captures any exception from the worker thread so it can be rethrown here on the
                // UI thread once the progress dialog has closed.
                Exception ex = null;

                progressoInterno.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        _servicoDePagamento.Cancelar(listaDeBoletos, progresso =>
                        {
                            progressoInterno.StepProgress(progresso.Progresso, progresso.QuantidadeProgresso,
                                progresso.Mensagem);
                        });
                    }
                    catch (Exception exp)
                    {
                        ex = exp;
                    }
                };

                progressoInterno.RunWorkerAsync();
                barraDeProgesso.ShowDialog(this);

                // A failure rethrown here goes to the outer catch, so the success message and the
                // filter refresh are skipped.
                if (ex != null) throw ex;
                ShowSucessfullMessage("Operação realizada com sucesso.");

                AplicarFiltroDePagamento();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ButtonCancelarDda_Click(object? sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaCancelar, TipoDePermissaoEnum.Completa, true);

                // Same selection and reason checks as the boleto cancellation, but applied to
                // viewDDA.
                if (viewDDA.SelectedRowsCount <= 0)
                    throw new Exception("Não foram selecionados nenhum DDA para o cancelamento!");

                if (
                    MessageBox("Deseja Cancelar Todos os DDAs selecionados?", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes) return;


                var frmCancelamento = new FormMotivoCancelamento();
                if (frmCancelamento.ShowDialog(this) != DialogResult.OK) return;
                if (string.IsNullOrEmpty(frmCancelamento.Motivo))
                    throw new Exception("Não foi informado o motivo dos cancelamento(os)!");

                var listaDeDda = new List<Dda>();

                for (var i = 0; i < viewDDA.SelectedRowsCount; i++)
                {
                    var dda = viewDDA.GetRow(viewDDA.GetSelectedRows()[i]) as Dda;
                    if (dda == null)
                    {
                        continue;
                    }
                    // The reason goes to each Dda's MotivoDeCancelamento. No occurrence entry is
                    // created, unlike for boletos.
                    dda.MotivoDeCancelamento = frmCancelamento.Motivo;

                    listaDeDda.Add(dda);
                }

                // Runs synchronously on the UI thread, with no progress form.
                _servicoDeDda.CancelarDda(listaDeDda);

                ShowSucessfullMessage("Operação realizada com sucesso.");

                AplicarFiltroParaBuscaDeDda();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Clears every DDA filter field and sets the branch combo back to the code for all
        /// branches. It replaces the selected DDA contract with a new, empty
        /// ContratoBancarioDePagamento and then empties the grids.
        /// </summary>
        private void ButtonLimparFiltroDDAs_Click(object sender, EventArgs e)
        {
            dataVencimentoDdaInicialEdit.EditValue = null;
            dataVencimentoDdaFinalEdit.EditValue = null;
            comboBoxSimpleStatusDDA.EditValue = null;
            cboFilialDda.AtribuirElementoPorCodigo(_codigoParaTodasAsFiliais);
            codigoParceiroDeNegocioDdaEdit.EditValue = null;
            nomeParceiroDeNegocioDdaEdit.EditValue = null;
            codigoDoContratoDdaEdit.EditValue = null;
            nomeDoContratoDdaEdit.EditValue = null;
            // A new instance is used instead of null, so later reads of _contratoSelecionadoDda
            // still have an object to work with.
            _contratoSelecionadoDda = new ContratoBancarioDePagamento();
            LimparGridDda();
        }

        private void LimparGridDda()
        {
            // The DDA grid is first unbound and then bound to an empty List of Dda. The parcels
            // grid is only unbound.
            gridControlDDA.DataSource = null;
            gridControlDDA.DataSource = new List<Dda>();
            gridControlParcelasDDA.DataSource = null;
        }

        private void ButtonImportarDDA_Click(object? sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaAdd, TipoDePermissaoEnum.Completa, true);

                var abrirArquivoDlg = new OpenFileDialog();

                if (abrirArquivoDlg.ShowDialog(this) != DialogResult.OK)
                    return;

                var result = abrirArquivoDlg.FileName;


                // The contract is read after the file is chosen, so cancelling the file dialog
                // never touches the contract selection.
                var contratoSelecionado = ObterContratoSelecionadoDda();

                // Only an inactive contract whose code is greater than zero is rejected. A
                // contract with code zero or less passes this check even if it is marked inactive.
                if (contratoSelecionado.Inativo && contratoSelecionado.Codigo > 0)
                    throw new Exception("Contrato inativo não permitido essa operação!");

                Cursor.Current = Cursors.WaitCursor;

                // Passes the chosen file's full path. The last two arguments are given as null.
                _servicoDeDda.ImportarDda(contratoSelecionado, result, null, null);

                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
            finally
            {
                // Resets the wait cursor on every path, including early returns and exceptions.
                Cursor.Current = Cursors.Default;

            }
        }
    }
}
