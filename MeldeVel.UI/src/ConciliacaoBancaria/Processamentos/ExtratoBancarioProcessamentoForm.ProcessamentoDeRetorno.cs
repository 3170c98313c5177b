/*
 * Reverts processing entries chosen in the processing grid, and runs the next distribution step
 * for the current bank statement. The click handler filters the selected rows and asks for
 * confirmation when some are skipped. It then passes the remaining rows to a background worker,
 * which calls the service's undo-reconciliation routine and reports progress. When the worker
 * finishes, the form reloads the grid for ExtratoBancario or shows the captured error.
 */
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Comum.ListaDeSelecao;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
    public partial class ExtratoBancarioProcessamentoForm : Form
    {
        /// <summary>
        /// Skips the distribution when the statement is already Concluido, and reduces any failure
        /// to its message in an error box.
        /// </summary>
        private void AoExecutarProximaDistribuicao(object sendeer, EventArgs e)
        {
            try
            {
                if (!ExtratoBancario.Situacao.Equals(ExtratoSituacao.Concluido))
                    ExecutaProximaDistribuicao();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex.Message);
            }
        }

        #region Processamento de Retorno

        private void AoClicarEmProcessarReturnSelecionados(object sender, EventArgs e)
        {
            try
            {
                // An empty selection becomes an exception, which the catch below shows.
                var indices = viewProcessamento.GetSelectedRows();

                if (indices.Length <= 0)
                    throw new Exception("Selecione um lançamento para excluir");

                var extratoProcessamentoSelecionados = new List<ExtratoProcessamento>();

                List<long> idsDosExtratosComProcessamentosNaoConciliados = [];
                foreach (var indice in indices)
                {
                    var processamento = viewProcessamento.GetRow(indice) as ExtratoProcessamento;
                    // A row is kept when it is Concluido or its type is Conciliacao, and skipped
                    // only when it fails both tests. Each skipped row adds its statement id, so
                    // the same id can repeat in the message.
                    if (processamento.Situacao != ExtratoProcessamentoSituacao.Concluido &&
                        processamento.ProcessamentoTipo != (int?)ExtratoProcessamentoTipo.Conciliacao
                        )
                    {
                        idsDosExtratosComProcessamentosNaoConciliados.Add(processamento.ExtratoId);
                        continue;
                    }
                    extratoProcessamentoSelecionados.Add(processamento);
                }

                if (idsDosExtratosComProcessamentosNaoConciliados.Count > 0)
                {
                    var idsToString = String.Join(", ", idsDosExtratosComProcessamentosNaoConciliados);
                    var msg = $"Apenas os processamentos de Conciliados serão revertidos, pois os Extrato: {idsToString} não estão Conciliados.\nDeseja continuar?";

                    // Declining cancels the whole operation. Accepting goes on with the kept rows,
                    // which may be none if every selected row was skipped.
                    if (!ShowQuestion(msg))
                        return;
                }

                AoExcluirProcessamentos(extratoProcessamentoSelecionados);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void AoExcluirProcessamentos(List<ExtratoProcessamento> extratoProcessamentoSelecionados)
        {
            var processReturnBackGround = new System.ComponentModel.BackgroundWorker();
            Exception excessao = null;
            // Errors are caught inside the work delegate and stored in excessao, so the completed
            // handler reads that variable, not the event's error.
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    // Forwards each position and total the service reports to the progress
                    // display, for example 3 of 10.
                    _servicoDeProcessamentoDeExtrato.DesfazerReconciliacao(extratoProcessamentoSelecionados, (posicao, total, msg) =>
                    {
                        processReturnBackGround.StepProgress(posicao: posicao, maximo: total, msg);
                    });

                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            processReturnBackGround.RunWorkerCompleted += (workSender, workEvent) =>
            {
                processReturnBackGround.StepHide();

                processReturnBackGround = null;

                // On failure, processing is not re-enabled and the grid is not reloaded.
                if (excessao != null)
                {
                    ShowMessageError(excessao, false);

                    return;
                }

                HabilitarTodosOsProcessamentos(true);

                PreencheGridExtratoProcessamento(ExtratoBancario.Id);
            };

            processReturnBackGround.StepInitialize("Desfazendo reconciliações...");
            processReturnBackGround.Run();
        }

        #endregion Processamento de Return

        #region Métodos Privados

        /// <summary>
        /// Each call adds another handler to the given view, so calling it twice makes every focus
        /// change refill the line grid twice. Errors are shown, not thrown.
        /// </summary>
        public void CapturaSelecaoGridDeProcessamento(GridView viewProcessamento, GridView viewProcessamentoLinhas)
        {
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
        }

        #endregion Métodos Privados
    }
}
