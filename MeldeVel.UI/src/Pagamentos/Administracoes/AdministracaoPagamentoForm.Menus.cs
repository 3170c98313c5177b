/*
 * Builds the drop-down menus behind three buttons of the payment administration form and handles
 * their items. The situation items change the situation of the payments selected in
 * gridViewDeBoletos through _servicoDePagamento, then re-apply the payment filter. The receipt
 * items first narrow the selection to paid and settled payments with ObterBoletosParaComprovante.
 * They then print, issue or export through _servicoComprovanteDePagamento, or send e-mail on a
 * BackgroundWorker under a progress form. Each handler catches its own exceptions and shows them
 * with ShowMessageError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The menus of the forecast tab's buttons: the payment receipts (print, issue, e-mail to the
    /// partner or to the requester, export) and the change of situation or of contract; and the
    /// receipt menu of the transfers between accounts.
    /// </summary>
    public partial class AdministracaoPagamentoForm
    {
        /// <summary>
        /// A plain click on the button opens its menu, because the Click handler shows the button's
        /// own ContextMenuStrip at the cursor, opening up and to the left. Each call adds one more
        /// Click handler, so each builder should run once per button.
        /// </summary>
        private void CriarMenuParaComprovantePagamento()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Imprimir", null, ImprimirComprovante_Click);
            menu.Items.Add("Emitir", null, EmitirComprovante_Click);
            // Both e-mail items share one handler, and the Tag set here is what
            // EnviarComprovanteEmail_Click compares with ProcessoEnvioSolicitante to choose the
            // recipient.
            menu.Items.Add("Enviar por Email", null, EnviarComprovanteEmail_Click).Tag = ProcessoEnvioPorEmail;
            menu.Items.Add("Enviar para o Solicitante", null, EnviarComprovanteEmail_Click).Tag = ProcessoEnvioSolicitante;
            menu.Items.Add("Exportar", null, ExportarComprovante_Click);
            cmdComprovante.ContextMenuStrip = menu;
            cmdComprovante.Click += (sender, args) => cmdComprovante.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveLeft);
        }

        private void CriarMenuParaComprovantePagamentoTransferenciaEntreConta()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Emitir", null, cmdEmitirComprovante_Click);
            cmdComprovanteTransContas.ContextMenuStrip = menu;
            cmdComprovanteTransContas.Click += (sender, args) => cmdComprovanteTransContas.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveLeft);
        }

        /// <summary>
        /// The change button offers each payment situation and the copy of the payments to another
        /// contract.
        /// </summary>
        private void CriarMenuAlterarSituacaoECopiarPara()
        {
            var menu = new ContextMenuStrip();
            var alterarSituacao = new ToolStripMenuItem("Alterar Situação");
            // One sub-item per entry of _todasSituacaoBoleto: the value is the text shown, and the
            // key goes into Tag for AlterarSituacaoDoPagamento_Click to read back.
            foreach (var situacao in _todasSituacaoBoleto)
                alterarSituacao.DropDownItems.Add(situacao.Value, null, AlterarSituacaoDoPagamento_Click).Tag = situacao.Key;
            menu.Items.Add(alterarSituacao);
            menu.Items.Add("Copiar para outro Contrato", null, menuCopiarParaOutroContrato_Click);
            cmdAlterar.ContextMenuStrip = menu;
            cmdAlterar.Click += (sender, args) => cmdAlterar.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveLeft);
        }

        private void AlterarSituacaoDoPagamento_Click(object sender, EventArgs e)
        {
            try
            {
                // The check runs first and inside the try, so anything it raises reaches
                // ShowMessageError before the selection is read or anything changes.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);
                // Tag holds the boxed key set by CriarMenuAlterarSituacaoECopiarPara. Unboxing it
                // as int requires the key to be exactly an int, and any other type fails here and
                // is caught below.
                var situacao = (BoletoSituacao)(int)((ToolStripItem)sender).Tag;
                var boletos = ObterBoletosSelecionados();
                if (!boletos.Any())
                    throw new Exception("Não foram selecionados pagamentos para alterar a situação!");

                // The question quotes the item's text, which is the situation's display value; any
                // answer but Yes returns with nothing changed.
                if (MessageBox($"Deseja alterar a situação dos pagamentos selecionados para [{((ToolStripItem)sender).Text}]?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                _servicoDePagamento.AlterarSituacaoPrevisaoPagamento(boletos, situacao);
                ShowSucessfullMessage("Operação realizada com sucesso.");
                AplicarFiltroDePagamento();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// GetSelectedRows gives row handles, and a handle whose row is not a Boleto yields null
        /// and is dropped. The list can therefore be shorter than the selection, and it is empty
        /// when nothing usable is selected.
        /// </summary>
        private List<Boleto> ObterBoletosSelecionados() =>
            gridViewDeBoletos.GetSelectedRows().Select(l => gridViewDeBoletos.GetRow(l) as Boleto).Where(b => b != null).ToList();

        /// <summary>
        /// Of the payments selected, those paid and settled, the only ones a receipt exists for;
        /// when some selected were not, the user confirms before going on (null: stop).
        /// </summary>
        private List<Boleto>? ObterBoletosParaComprovante()
        {
            var selecionados = ObterBoletosSelecionados();
            // Example: five rows are selected and three of them are Pago with situation Liquidado.
            // The user is asked, and on Yes those three are returned. With none matching, only the
            // status bar tells why and no dialog opens.
            var pagosELiquidados = selecionados
                .Where(b => b.BoeStatusEnum == BoletoStatus.Pago && b.SituacaoDoBoleto == (int)BoletoSituacao.Liquidado).ToList();
            if (!pagosELiquidados.Any())
            {
                SetTextOnStatusBar("Nenhuma linha com status Pago e situação Liquidado selecionada.", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                return null;
            }

            if (pagosELiquidados.Count != selecionados.Count &&
                MessageBox("Somente as linhas com status Pago e situação Liquidado serão consideradas. Continuar?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return null;
            return pagosELiquidados;
        }

        private void ImprimirComprovante_Click(object sender, EventArgs e) =>
            ExecutarComComprovantes(boletos => _servicoComprovanteDePagamento.ImprimirComprovante(boletos));

        private void EmitirComprovante_Click(object sender, EventArgs e) =>
            ExecutarComComprovantes(boletos => _servicoComprovanteDePagamento.EmitirComprovante(boletos));

        /// <summary>
        /// Cancelling the folder dialog returns from the action before anything is written.
        /// Otherwise the PDFs go to the chosen folder, which is then opened in Explorer.
        /// </summary>
        private void ExportarComprovante_Click(object sender, EventArgs e) =>
            ExecutarComComprovantes(boletos =>
            {
                var pasta = new FolderBrowserDialog { Description = "Salvar PDF Comprovante" };
                if (pasta.ShowDialog(this) != DialogResult.OK) return;
                _servicoComprovanteDePagamento.ImprimirComprovante(boletos, pasta.SelectedPath);
                Process.Start("explorer.exe", pasta.SelectedPath);
            });

        /// <summary>
        /// These are the shared steps of print, issue and export: permission, then the filtered
        /// selection, then the action under a wait cursor. A null selection returns before the
        /// cursor changes, and the finally block restores the default cursor on every path,
        /// including an exception from the action.
        /// </summary>
        private void ExecutarComComprovantes(Action<List<Boleto>> acao)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);
                var boletos = ObterBoletosParaComprovante();
                if (boletos == null) return;

                Cursor.Current = Cursors.WaitCursor;
                acao(boletos);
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
        /// Sends the receipts by e-mail in a background worker with a progress bar, to the partner
        /// or, from the requester's item, to whoever requested the payment; the receipts that could
        /// not be sent are listed afterwards with the reason.
        /// </summary>
        private void EnviarComprovanteEmail_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);
                var boletos = ObterBoletosParaComprovante();
                if (boletos == null) return;

                // Static Equals compares the boxed Tag values and copes with a null. A sender that
                // is not a ToolStripItem therefore counts as a send to the partner.
                var usarEmailSolicitante = Equals((sender as ToolStripItem)?.Tag, ProcessoEnvioSolicitante);
                var worker = new BackgroundWorker { WorkerReportsProgress = true };
                var progresso = new FormBarraDeProgresso(worker, boletos.Count);
                var naoEnviados = new List<ComprovanteExcecao>();
                Exception? excecao = null;

                // This runs on the worker thread. An exception there is stored in excecao instead
                // of escaping, so that it can be rethrown on the UI thread and reach the catch
                // below.
                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        worker.StepProgress(0, boletos.Count, "[TortaRia] Realizando o envio dos comprovantes dos pagamentos selecionados...");
                        // The service reports its own steps through the callback. Example with
                        // four receipts: the bar starts at 0 of 4, follows the service's reports,
                        // and ends at 4 of 4. The returned list holds the receipts that were not
                        // sent.
                        naoEnviados = _servicoComprovanteDePagamento.EnviarEmailComprovante(boletos,
                            p => worker.StepProgress(p.Progresso, p.QuantidadeTotal, p.Mensagem), usarEmailSolicitante);
                        worker.StepProgress(boletos.Count, boletos.Count, "Comprovantes Enviados!");
                    }
                    catch (Exception ex)
                    {
                        excecao = ex;
                    }
                };
                worker.RunWorkerAsync();
                // ShowDialog blocks here, and excecao and naoEnviados, which the worker writes,
                // are read only after it returns.
                progresso.ShowDialog(this);

                if (excecao != null) throw excecao;
                // Any unsent receipt turns the whole send into an error listing one receipt per
                // line as number, partner code and name, then the log. The success message is then
                // skipped even if other receipts went out.
                if (naoEnviados.Any())
                    throw new Exception("Comprovantes não enviados:\n" + string.Join("\n",
                        naoEnviados.Select(c => $"{c.Numero} - {c.ParceiroCodigo} {c.ParceiroNome}: {c.LogProcesso}")));

                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }
    }
}
