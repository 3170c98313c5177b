/*
 * Imports card sales movements into the reconciliation form, either from a file the user picks or
 * from a given list of import origins, and then reloads the grid. The import service runs on a
 * BackgroundWorker while a modal progress form is shown, and the service's progress callback is
 * forwarded to the worker. An exception raised on the worker thread is stored in a local and
 * rethrown on the UI thread after the progress dialog returns, so the grid is only reloaded when
 * no exception was captured. Static helpers build the display text for statement types, branches,
 * contracts and operators.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ConciliacaoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.Filiais;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MovimentoCartaoEnums = MeldeVel.Dominio.ConciliacaoDeCartao.Enums;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    public partial class ConciliacaoDeVendaForm : Nampula.UI.Form
    {       
        #region Formatação
        internal static string FormataTipoDeExtrato(TipoDeExtratoDoContrato tipoDeExtratoDoContrato) =>
            $"[{tipoDeExtratoDoContrato.Codigo}] [{tipoDeExtratoDoContrato.Descricao}] ";

        /// <summary>
        /// The branch code is left-aligned and padded to 15 characters, so a code "12" is followed
        /// by 13 spaces before " - " and the company names line up in a list.
        /// </summary>
        internal static string FormataFilial(Filial filial) =>
            $"{filial.Codigo,-15} - {filial.NomeDaEmpresa}";

        internal static string FormataContrato(ContratoDeCartaoDeCredito contratoDeCartao) =>
            $"{contratoDeCartao.Codigo} - {contratoDeCartao.Descricao} ";

        internal static string FormataOperadora(OperadoraDeCartao operadoraDeCartao) =>
            operadoraDeCartao.Codigo + " - " + operadoraDeCartao.Nome + " ";
        #endregion Formatação

        #region Eventos do form
        private void ConciliacaoDeVendaForm_Load(object sender, EventArgs e)
        {
            PreenchimentoDasTelasEPesquisasAntesDoLoad();
        }


        private void btnImportar_Click(object sender, EventArgs e)
        {
            // Passing null makes the import prompt the user for a file instead of using preset
            // origins.
            ImportaMovimentosDeVenda(null);
        }


        private void ImportaMovimentosDeVenda(List<OrigemDeImportacaoDeCartao> origemDaImportacao)
        {
            BackgroundWorker worker = null;
            // Assigned inside DoWork on the worker thread and read after the dialog returns, so
            // the failure can be raised on the calling thread.
            Exception excessao = null;

            var objInfo = new {Mensagem = "Importando arquivo..."};

            if (origemDaImportacao != null)
            {
                worker = new BackgroundWorker { WorkerReportsProgress = true };
                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // With preset origins, the file path is empty and the origins list drives
                        // the import.
                        _servicoDeImportacaoDeMovimentoDeCartao.Aberto(
                            string.Empty,
                            TipoDeConciliacao.Venda,
                            origemDaImportacao,
                            (progresso, total, mensagem) =>
                                worker.StepProgress(progresso, total, mensagem)
                        );
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };
            }
            else
            {
                var openFileDialog = new OpenFileDialog
                {
                    Filter = "Todos os arquivos (*.*)|*.*|" +
                             "Arquivos de texto (*.txt)|*.txt|" +
                             "Documentos PDF (*.pdf)|*.pdf|" +
                             "Arquivos XML (*.xml)|*.xml",
                    FilterIndex = 1,
                    RestoreDirectory = true,
                    Title = "Selecionar Arquivo para Importação"
                };

                var retornoOpenfile = openFileDialog.ShowDialog();

                // Cancelling the file dialog returns before any worker is created, so nothing is
                // imported and the grid is not reloaded.
                if (retornoOpenfile != DialogResult.OK)
                    return;

                var arquivo = new FileInfo(openFileDialog.FileName);

                // The full path is captured in a local that the DoWork lambda reads later on the
                // worker thread.
                var caminhoRetorno = arquivo.FullName;

                worker = new BackgroundWorker { WorkerReportsProgress = true };
                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // For a file import, the path is given and the origins list is null, which
                        // is the reverse of the preset-origin branch.
                        _servicoDeImportacaoDeMovimentoDeCartao.Aberto(
                            caminhoRetorno,
                            TipoDeConciliacao.Venda,
                            null,
                            (progresso, total, mensagem) =>
                                worker.StepProgress(progresso, total, mensagem)
                        );
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };
            }

            worker.RunWorkerAsync();
            // ShowDialog blocks this method while the worker runs, so the checks below run only
            // after the progress form closes.
            new FormBarraDeProgresso(worker, 1) { Text = "Importação de arquivo" }.ShowDialog(this);

            if (excessao != null)
                throw excessao;

            // Reached only when no exception was captured, so the grid reflects the completed
            // import.
            CarregaGrid();
        }

        #endregion Eventos do form
    }
}
