/*
 * Builds the payment-administration screen's context menus and runs the batch actions started from
 * them: PIX QR Code batches, manual payment and automatic linking of DDA entries to payments. Each
 * batch action follows the same path: read the selected rows, open a parameter or confirmation
 * dialog, then hand the list to a payment or DDA service on a BackgroundWorker while a progress
 * dialog is shown, and finally re-run the screen's search filter. Results from the worker reach
 * the UI thread through local variables that the DoWork lambdas reassign. The same partial class
 * also fills the checked combos used to filter by boleto situation and status, and keeps the DDA
 * instalment grid in step with the focused DDA row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Properties;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using Nampula.UI.Helpers;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Refreshes the lower grid with the instalments linked to the DDA row that just got focus.
        /// </summary>
        private void ViewDdaFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var dda = viewDDA.GetFocusedRow() as Dda;
            // When the focused row is not a Dda (for example no row at all), the instalment grid
            // keeps whatever data source it already had.
            if (dda is null) return;
            // The lookup key depends on the payment parameter: ChaveBoleto when the SAP boleto
            // feature is switched off, otherwise NumeroBoleto, so the same DDA can match different
            // instalments under the two settings.
            var chave = _parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap ? dda.ChaveBoleto : dda.NumeroBoleto;
            var parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(chave);
            gridControlParcelasDDA.DataSource = parcelas;
        }

        private void btn_HistoricoArquivoDDA_Click(object sender, EventArgs e)
        {
            // Does nothing unless the focused row is a Dda; the pattern match also gives the typed
            // variable passed to the history dialog.
            if (!(viewDDA.GetFocusedRow() is Dda dda)) return;
            // The history dialog gets the form's shared lists and services; the using block
            // disposes it once the modal call returns.
            using (var historico = new DDAs.HistoricoDeOcorrenciasDDAForm(dda, _todasAsOcorrenciasDda, _servicoDoContrato, _servicoDeTransferenciaEntreConta, _todasAsFiliais, _todosOsEnumeradores, _todosOsSboItensDeFormulario, _todosOsParametros, _permissao, _todosOsBancos, _todasAsFormasDePagamento, _todasAsFormasDePagamentoDoContratoDePagamento, _todosOsCodigosDeMovimentoDeRemessa, _todosOsTipoDeEndereco, _empresaLogada, _servicoApiDePagamentoOnline, _servicoPagamentoOnline, _todasAsFilialDoContratoDePagamento, _servicoDePagamento, _servicoCertificado, _servicoDeTransferenciaParaCliente, _servicoApiDeDdaOnline, _servicoDeDda, _servicoLogCadastro, _listaDeSelecaoFilial, _todasListaDeSelecaoSboContaContabil, _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi, _todasListaSelecaoContasBancariasEmpresa, _listaDeSelecaoParaParceiro, _filtroParceiroPorLimitarLinha))
                historico.ShowDialog(this);
        }

        /// <summary>
        /// Fills the boleto-situation filter combo with the full list of situations, all of them
        /// ticked.
        /// </summary>
        private void DefinirEscolhasParaComoboExibirSituacaoBoleto()
        {
            var situacoes = ObterBoletoSituacaoParaCheckedListBox();
            checkedComboBoxEditSituacaoBoleto.Properties.Items.AddRange(situacoes);
        }

        /// <summary>
        /// Same situation list as the boleto combo, but for a combo supplied by the caller, so more
        /// than one filter can share it.
        /// </summary>
        private void DefinirEscolhasParaComoboExibirSituacaoDeTransferencia(CheckedComboBoxEdit checkedComboBoxEdit)
        {
            var situacoes = ObterBoletoSituacaoParaCheckedListBox();
            checkedComboBoxEdit.Properties.Items.AddRange(situacoes);
        }

        /// <summary>
        /// Each call builds a new array of new items, so every combo gets its own
        /// CheckedListBoxItem instances and ticking in one combo does not affect another. Value is
        /// the number the filter works with and Description is the text shown; every item starts
        /// Checked, so by default no situation is filtered out.
        /// </summary>
        private static CheckedListBoxItem[] ObterBoletoSituacaoParaCheckedListBox()
        {
            var situacoes = new CheckedListBoxItem[] {
                new() { CheckState = CheckState.Checked, Description = "Gerado", Enabled = true, Value = 1 },
                new() { CheckState = CheckState.Checked, Description = "Remessa", Enabled = true, Value = 2 },
                new() { CheckState = CheckState.Checked, Description = "Agendado", Enabled = true, Value = 3 },
                new() { CheckState = CheckState.Checked, Description = "Rejeitado", Enabled = true, Value = 4 },
                new() { CheckState = CheckState.Checked, Description = "Liquidado", Enabled = true, Value = 5 },
                new() { CheckState = CheckState.Checked, Description = "Cancelado", Enabled = true, Value = 6 },
                new() { CheckState = CheckState.Checked, Description = "Vinculado OP", Enabled = true, Value = 7 },
                new() { CheckState = CheckState.Checked, Description = "Aguardando Aprovação", Enabled = true, Value = -1 },
                new() { CheckState = CheckState.Checked, Description = "Estorno", Enabled = true, Value = 8 },
                new() { CheckState = CheckState.Checked, Description = "Antecipado", Enabled = true, Value = 9 },
                new() { CheckState = CheckState.Checked, Description = BoletoSituacao.AguardandoLiberacao.GetDescription(), Enabled = true, Value = 11 },
            };
            return situacoes;
        }

        /// <summary>
        /// Fills the boleto-status combo; like the situation list, all entries start ticked.
        /// </summary>
        private void DefinirEscolhasParaComoboDeStatusDoBoleto()
        {
            var status = ObterBoletoStatusParaCheckedListBox();
            checkedComboBoxEditBoletoStatus.Properties.Items.AddRange(status);
        }

        private void DefinirEscolhasParaComoboDeStatusDoTransferencia(CheckedComboBoxEdit checkedComboBoxEditStatus)
        {
            var status = ObterBoletoStatusParaCheckedListBox();
            checkedComboBoxEditStatus.Properties.Items.AddRange(status);
        }

        /// <summary>
        /// Returns a new three-item array on each call, for the same reason as the situation list:
        /// items are not shared between combos.
        /// </summary>
        private static CheckedListBoxItem[] ObterBoletoStatusParaCheckedListBox()
        {
            var status = new[] {
                new CheckedListBoxItem() { CheckState = CheckState.Checked, Description = "Gerado", Enabled = true, Value=1 },
                new CheckedListBoxItem() { CheckState = CheckState.Checked, Description = "Pago", Enabled = true, Value=2 },
                 new CheckedListBoxItem() { CheckState = CheckState.Checked, Description = "Cancelado", Enabled = true, Value=3 },
            };
            return status;
        }

        /// <summary>
        /// Builds the payment-forecast button's menu: first one entry per payment-method type from
        /// the controls factory, then six fixed batch entries in this order. Each call creates a
        /// new menu and adds one more Click subscription to the button.
        /// </summary>
        private void CriarMenuDeMeiosDePagamento()
        {
            var contextMenu = new ContextMenuStrip();
            // IncluirMeioDePagamentoNoMenu receives the dictionary value for each type, so menu
            // order follows the enumeration order of TiposDeMeioDePagamentos.
            foreach (var tipo in _fabricaDeControlesDeMeiosDePagto.TiposDeMeioDePagamentos) { IncluirMeioDePagamentoNoMenu(contextMenu, tipo.Value); }

            previsaoDePagamentoButton.ContextMenuStrip = contextMenu;
            var menu = previsaoDePagamentoButton.ContextMenuStrip;

            // Items.Add returns the created ToolStripItem, which is why each click handler is
            // attached to the returned value.
            var itemTransferenciaEmLoteClicado = menu.Items.Add("Transferência em Lote", Resources.pagar_com_credito_em_conta_16x16);
            itemTransferenciaEmLoteClicado.Click += MenuItemTransferenciaEmLote_Click;

            var itemDeTributosSemCodigoDeBarras = menu.Items.Add("Tributos sem Código de Barras", Resources.calculator_icon16);
            itemDeTributosSemCodigoDeBarras.Click += menuItemTributosSemCodigoDeBarrasEmLote_Click;

            var itemDeBoletoEmLote = menu.Items.Add("Documento com Código de Barras em Lote", Resources.pagar_com_boleto_16x16);
            itemDeBoletoEmLote.Click += MenuItemBoletoEmLote_Click;

            var itemDeOrdemDePagamento = menu.Items.Add("Ordem de Pagamento à Disposição", Resources.OrdemPagamento_16x16);
            itemDeOrdemDePagamento.Click += MenuItemOrDemADisposicaoEmLote_Click;

            var itemDePixQrCode = menu.Items.Add("PIX QrCode em Lote", Resources.qrCode16x16);
            itemDePixQrCode.Click += MenuItemPixQrCodeEmLote_Click;

            var itemPagamentoManual = menu.Items.Add("Pagamento Manual", Resources.vincular_meio_pagamento_botao16x16);
            itemPagamentoManual.Click += MenuItemPagamentoManualEmLote_Click;

            previsaoDePagamentoButton.ContextMenuStrip = menu;
            previsaoDePagamentoButton.Click += PrevisaoDePagamentoButton_Click;
        }

        /// <summary>
        /// Manual payment of the selected instalments: permission check, optional suggested date,
        /// then the manual payment dialog, and a refresh only when it closes with OK.
        /// </summary>
        private void MenuItemPagamentoManualEmLote_Click(object? sender, EventArgs e)
        {
            try
            {
                // The permission check comes before anything is read from the grid.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoBaixarPagamentoManual, TipoDePermissaoEnum.Completa, true);
                var parcelasSelecionadas = ObtemParcelasSeleciondas();

                // An empty selection becomes an exception, which the catch below shows as an error
                // message instead of opening the dialog.
                if (!parcelasSelecionadas.Any())
                    throw new Exception("Não há nenhuma parcela selecionada!");

                var parcelas = new List<Parcela>(parcelasSelecionadas);
                // When a suggested payment date is given, every selected instalment gets it before
                // the dialog opens. The new list holds the same objects, so the selection itself is changed.
                if (dataPagamentoSugestaoEdit.DateTime.Date != DateTime.MinValue)
                    parcelas.ForEach(c => c.DataPagamento = dataPagamentoSugestaoEdit.DateTime);

                var pagamentoManualForm = new PagamentoManualForm(
                  _todosOsBancos, _todasAsContasBancariasDaEmpresa, _empresaDoSapConectada, _servicoDePagamento,
                  _todosOsSboItensDeFormulario, _todasListaDeSelecaoSboContaContabil, _todosOsEnumeradores, _detalhesDaEmpresa, parcelasSelecionadas);

                var result = pagamentoManualForm.ShowDialog(this);
                // A cancelled dialog skips both the error list and the refresh, so the grid is
                // left as it was.
                if (result != DialogResult.OK) return;
                // Instalments the dialog could not process are shown before the search filter is
                // re-applied.
                MostraParcelasNaoGeradasCasoNecessario(pagamentoManualForm.ParcelasComErro);
                AplicarFiltroDeBuscaDeParcelas();
            }
            catch (Exception exception) { ShowMessageError(exception, false); }
        }

        /// <summary>
        /// PIX QR Code batch in three stages: collect parameters, build the forecast boletos with a
        /// wait screen, then confirm and generate on a background worker with a progress bar.
        /// </summary>
        private void MenuItemPixQrCodeEmLote_Click(object? sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarraL, TipoDePermissaoEnum.Completa, true);

                var parcelasBase = ObtemParcelasSeleciondas();

                var parcelasComNovoTotal = new List<Parcela>();

                foreach (var parcelaBase in parcelasBase)
                {
                    // Rounds each selected instalment's total to 2 decimals in place, so the
                    // selected objects themselves change; for example 12.3456 becomes 12.35, and
                    // by default a midpoint like 2.125 goes to the even digit, 2.12.
                    parcelaBase.TotalDoPagamento = Math.Round(parcelaBase.TotalDoPagamento, 2);

                    parcelasComNovoTotal.Add(parcelaBase);
                }

                // An empty selection ends the action silently here, with no message, unlike the
                // manual payment flow.
                if (parcelasComNovoTotal.Count() == 0) return;

                var filialId = ObterFilialSelecionadaNoFiltro();
                DateTime? dataDeSugestao = null;
                // The suggested date counts as absent when the edit's date is DateTime.MinValue;
                // otherwise only its date part is passed on.
                if (dataPagamentoSugestaoEdit.DateTime.Date != DateTime.MinValue)
                {
                    dataDeSugestao = dataPagamentoSugestaoEdit.DateTime.Date;
                }

                var parametroParaPixQrCodeEmLoteForm = new ParametrosParaPixQrCodeEmLoteForm(
                    parcelasComNovoTotal, projetoEdit.Text, filialId, dataDeSugestao, _servicoDoContrato, _todosOsSboItensDeFormulario, _todosOsParametros,
                    _filtraContratoBancarioDePagamentoPorFilial, _filtraContratoBancarioDePagamentoPorStatus, _todosOsParametrosGerais, _detalhesDaEmpresa, _usuarioConectado,
                    _todasFilialUsuario, _listaDeSelecaoParaContratoDePagamento, _permissao, _todosOsBancos, _todasAsFiliais, _todasAsFormasDePagamento,
                    _todasAsFormasDePagamentoDoContratoDePagamento, _todosOsCodigosDeMovimentoDeRemessa, _todosOsTipoDeEndereco, _empresaLogada,
                    _servicoApiDePagamentoOnline, _servicoPagamentoOnline, _todasAsFilialDoContratoDePagamento,  _servicoDePagamento, _servicoCertificado,
                    _servicoDeTransferenciaParaCliente, _servicoDeTransferenciaEntreConta, _servicoApiDeDdaOnline, _servicoDeDda, _todosOsEnumeradores,
                    _servicoLogCadastro, _listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil, _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi,
                    _todasListaSelecaoContasBancariasEmpresa, _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, _todosOsTiposDeFormasDePagamentoBanco,
                    _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento, _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto, _todasListaDeSelecaoParceiro, _filtroParceiroPorLimitarLinha);

                var resultadoForm = parametroParaPixQrCodeEmLoteForm.ShowDialog(this);
                if (resultadoForm != DialogResult.OK) return;

                var parametro = parametroParaPixQrCodeEmLoteForm.ParametroParaPixQrCodeEmLote;

                var parcelas = parcelasComNovoTotal;
                var listaDePrevisaoDePagamento = new List<Boleto>();
                // The service call runs under the wait screen; an exception inside is shown and
                // leaves the list empty, so the check below ends the action.
                WaitingStatusHelper.WaintigFor(() =>
                {
                    try
                    {
                        listaDePrevisaoDePagamento = _servicoDePagamento.ObterListaDePrevisaoPorPixQrCodeEmLote(parcelas, parametro);
                    }
                    catch (Exception exception) { ShowMessageError(exception, false); }
                }, "[TortaRia] Preparando as parcelas selecionadas para os PIX QrCode ...");

                if (!listaDePrevisaoDePagamento.Any()) return;

                var confirmaPixQrCodeEmLoteForm = new ConfirmaPixQrCodeEmLoteForm(listaDePrevisaoDePagamento, parametro, _todosOsBancos,
                    _todosOsTiposDeFormasDePagamentoBanco, _servicoDoContrato, _todosOsSboItensDeFormulario, _todosOsParametros, _servicoDePagamento,
                    _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, _todosOsParceiroContato, _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
                    _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto);

                var resultado = confirmaPixQrCodeEmLoteForm.ShowDialog(this);

                if (resultado != DialogResult.OK) return;

                // The number of forecasts becomes the progress bar's maximum, so each progress
                // step reported by the service maps to one boleto.
                if (listaDePrevisaoDePagamento.Count == 0) return;
                var worker = new System.ComponentModel.BackgroundWorker();
                var tamanhoMaximo = listaDePrevisaoDePagamento.Count;
                var formProgresso = new FormBarraDeProgresso(worker, tamanhoMaximo);
                worker.WorkerReportsProgress = true;

                // Starts empty so that, if generation throws inside the worker, an empty list
                // reaches MostraParcelasNaoGeradasCasoNecessario.
                var listaParcelaNaoGerada = new List<Parcela>();

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        var mensagem = "[TortaRia] Realizando a geração dos PIX QrCode selecionadas ...";
                        // Progress is reported at 0 before the call, through the callback while it
                        // runs, and at the maximum afterwards with the refresh message.
                        worker.StepProgress(0, tamanhoMaximo, mensagem);

                        // The lambda reassigns the captured local, which is how the instalments
                        // that were not generated reach the code after the progress dialog.
                        listaParcelaNaoGerada = _servicoDePagamento.GeraPixQrCodeEmLote(listaDePrevisaoDePagamento,
                            progresso => { worker.StepProgress(progresso, tamanhoMaximo, mensagem); });

                        worker.StepProgress(tamanhoMaximo, tamanhoMaximo, "[TortaRia] Aplicando os filtros de parcelas novamente...");
                    }
                    catch (Exception exception) { ShowMessageError(exception, false); }
                };

                worker.RunWorkerAsync();

                // The not-generated list is read only after the modal progress dialog returns.
                formProgresso.ShowDialog(this);
                MostraParcelasNaoGeradasCasoNecessario(listaParcelaNaoGerada);
                AplicarFiltroDeBuscaDeParcelas();
            }
            catch (Exception exception) { ShowMessageError(exception, false); }
        }

        /// <summary>
        /// Builds the three-entry menu for automatic DDA linking; each entry's Tag holds the
        /// TipoVinculoDdaEnum that VinculaDdaAutomaticoClick casts back to choose the matching
        /// rule.
        /// </summary>
        private void CriarMenuDeVinculoAutomaticoDeDda()
        {
            var contextMenu = new ContextMenuStrip();
            var itemMenuIdentificacaoFiscal = contextMenu.Items.Add("Identificação Fiscal", null, VinculaDdaAutomaticoClick);
            itemMenuIdentificacaoFiscal.Tag = TipoVinculoDdaEnum.VinculoAutomaticoPorIdentificacaoFiscal;

            var itemMenuNumeroDocumento = contextMenu.Items.Add("Nº do Documento", null, VinculaDdaAutomaticoClick);

            itemMenuNumeroDocumento.Tag = TipoVinculoDdaEnum.VinculoAutomaticoPorDocumento;

            var itemMenuNumeroFatura = contextMenu.Items.Add("Nº da Fatura", null, VinculaDdaAutomaticoClick);
            itemMenuNumeroFatura.Tag = TipoVinculoDdaEnum.VinculoAutomaticoPorNumeroFatura;

            buttonVinculoAutomaticoDDA.ContextMenuStrip = contextMenu;

            // A left click opens the same menu at the mouse position, in addition to the usual
            // right-click behaviour of ContextMenuStrip.
            buttonVinculoAutomaticoDDA.Click += ((o, e) =>
            {
                buttonVinculoAutomaticoDDA.ContextMenuStrip.Show(Cursor.Position);
            });
        }

        /// <summary>
        /// Automatic DDA linking: find open documents for the chosen rule, ask for confirmation,
        /// link them with a progress bar, show any that failed, then reload the DDA search.
        /// </summary>
        private void VinculaDdaAutomaticoClick(object? sender, EventArgs e)
        {
            try
            {
                var menuVinculoDdaClicado = sender as ToolStripMenuItem;
                // Only menu items carry the Tag this handler needs; any other sender is ignored.
                if (menuVinculoDdaClicado is null) return;

                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaVincA, TipoDePermissaoEnum.Completa, true);

                var listaDeDda = new List<Dda>();

                // The list is filled by this call and checked right after, so DDAs to link must be
                // added into the list passed in.
                ObterDdasParaVincular(listaDeDda);

                if (!listaDeDda.Any())
                {
                    // This message and any other failure in the outer block end up as status bar
                    // text, not as an error dialog, because of the catch at the end.
                    throw new Exception("Nenhum Dda disponível na tela para o Vínculo Automático!");
                }

                var worker = new System.ComponentModel.BackgroundWorker();
                // The search step has no measurable progress, so the bar runs over a single step.
                var tamanhoMaximo = 1;
                var FormProgresso = new FormBarraDeProgresso(worker, tamanhoMaximo);
                worker.WorkerReportsProgress = true;
                string mensagem = "[TortaRia] Aguarde, buscando documentos...";

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        worker.StepProgress(0, tamanhoMaximo, mensagem);
                        // Replaces the captured list with the open DDAs the service matched by the
                        // chosen rule; the confirmation form below receives that new list, not the
                        // one read from the grid.
                        listaDeDda = _servicoDeDda.MontarListaDeDdaEmAberto(listaDeDda, (TipoVinculoDdaEnum)menuVinculoDdaClicado.Tag);
                    }
                    catch (Exception exception) { ShowMessageError(exception, false); }
                };

                worker.RunWorkerAsync();

                FormProgresso.ShowDialog(this);

                var form = new ConfirmacaoDeVinculoDdaForm(listaDeDda, false, _detalhesDaEmpresa, _todosOsParametrosGerais, _usuarioConectado, _filtraContratoBancarioDePagamentoPorFilial,
                    _servicoDoContrato, _listaDeSelecaoParaContratoDePagamento, _todasFilialUsuario, _todasAsFiliais, _todosOsParametros, _todosOsSboItensDeFormulario);

                var resultado = form?.ShowDialog(this);
                // Cancelling the confirmation returns before linking and without refreshing the
                // DDA search.
                if (resultado != DialogResult.OK) return;

                // The confirmation form works on the same list instance, so it may leave it empty;
                // linking is then skipped.
                if (!listaDeDda.Any()) { return; }

                worker = new System.ComponentModel.BackgroundWorker();
                // The second progress bar gets one step per DDA being linked.
                tamanhoMaximo = listaDeDda.Count;
                FormProgresso = new FormBarraDeProgresso(worker, tamanhoMaximo);
                worker.WorkerReportsProgress = true;

                var ddasComErros = new List<Dda>();

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        mensagem = "[TortaRia] Aguarde, realizando o vínculo dos pagamentos...";
                        worker.StepProgress(0, tamanhoMaximo, mensagem);

                        // The service returns the DDAs it could not link; the captured variable
                        // makes them available once the progress dialog returns.
                        ddasComErros = _servicoDeDda.VinculaPagamentoNoDda(listaDeDda, progresso =>
                        {
                            worker.StepProgress(progresso, tamanhoMaximo, mensagem);
                        });

                        worker.StepProgress(tamanhoMaximo, tamanhoMaximo, "[TortaRia] Aplicando os filtros para busca de DDA novamente...");

                    }
                    catch (Exception exception) { ShowMessageError(exception, false); }
                };

                worker.RunWorkerAsync();

                FormProgresso.ShowDialog(this);

                if (ddasComErros.Any())
                {
                    // The same confirmation form is reused with the true flag to list the DDAs
                    // that failed to link.
                    form = new ConfirmacaoDeVinculoDdaForm(ddasComErros, true, _detalhesDaEmpresa, _todosOsParametrosGerais, _usuarioConectado, _filtraContratoBancarioDePagamentoPorFilial,
                    _servicoDoContrato, _listaDeSelecaoParaContratoDePagamento, _todasFilialUsuario, _todasAsFiliais, _todosOsParametros, _todosOsSboItensDeFormulario);
                    form?.ShowDialog(this);
                }

                // The DDA search is re-applied whether or not some links failed.
                AplicarFiltroParaBuscaDeDda();
            }
            catch (Exception exception)
            {
                SetTextOnStatusBar(exception.Message);
            }
        }
    }
}
