/*
 * Three batch flows turn the instalments selected on this form into payments: payment orders "à
 * disposição", barcode documents (boletos) and transfers. Each handler runs the same pipeline. It
 * checks a permission, collects the selected instalments with their totals rounded, and opens a
 * parameter dialog. It then asks _servicoDePagamento for a preview list under a waiting message
 * and opens a confirmation dialog over that list. Finally it generates the payments on a
 * BackgroundWorker behind a modal progress form, shows any instalments that were not generated and
 * reapplies the instalment filter. A separate click handler stores the suggested date and opens
 * the button's context menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia;
using Nampula.UI.Helpers;
using log4net;

namespace MeldeVel.UI.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoForm : Nampula.UI.Form
{
    private void MenuItemOrDemADisposicaoEmLote_Click(object sender, EventArgs e)
    {
        try
        {
            // The return value is not used, so this call can stop the flow only by throwing; the
            // outer catch then shows the error and nothing else runs.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddOrdemPagDisp, TipoDePermissaoEnum.Completa);
            var parcelasInformadas = ObtemParcelasSeleciondas();

            var parcelas = new List<Parcela>();
            // Rounding is written back onto each Parcela object itself, so a total of 123.456
            // becomes 123.46 on the same object later sent to the service; Math.Round with two
            // digits rounds halves to even by default.
            foreach (var p in parcelasInformadas)
            {
                p.TotalDoPagamento = Math.Round(p.TotalDoPagamento, 2);
                parcelas.Add(p);
            }

            // With no selected instalments the handler returns silently, before any dialog is
            // built.
            if (parcelas.Count() == 0)
                return;


            var filialSelecionada = ObterFilialSelecionadaNoFiltro();

            // The suggested date goes in as read from the editor, time part included, with the
            // project text, the filter's branch and the form's cached lists and services.
            var parametroDialog = new ParametrosParaOpADisposicaoEmLoteForm(parcelas, dataPagamentoSugestaoEdit.DateTime, projetoEdit.Text, 
                filialSelecionada, _servicoDoContrato, _todosOsSboItensDeFormulario, _todosOsParametros,
                _todosOsParametrosGerais, _detalhesDaEmpresa, _filtraContratoBancarioDePagamentoPorFilial,
                _filtraContratoBancarioDePagamentoPorStatus, _usuarioConectado, _todasFilialUsuario,
                _listaDeSelecaoParaContratoDePagamento, _permissao, _todosOsBancos, _todasAsFiliais,
                _todasAsFormasDePagamento, _todasAsFormasDePagamentoDoContratoDePagamento,
                _todosOsCodigosDeMovimentoDeRemessa, _todosOsTipoDeEndereco, _empresaLogada,
                _servicoApiDePagamentoOnline, _servicoPagamentoOnline, _todasAsFilialDoContratoDePagamento,
                _servicoDePagamento, _servicoCertificado, _servicoDeTransferenciaParaCliente,
                _servicoDeTransferenciaEntreConta, _servicoApiDeDdaOnline, _servicoDeDda,
                _todosOsEnumeradores, _servicoLogCadastro, _listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil,
                _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi,
                _todasListaSelecaoContasBancariasEmpresa, _todasListaDeSelecaoParceiro, _filtroParceiroPorLimitarLinha);

            // Cancelling the parameter dialog ends the flow before anything reaches the payment
            // service.
            if (parametroDialog.ShowDialog(this) != DialogResult.OK)
                return;

            var parametroDaOrdemDePagamentoADisposicao = parametroDialog.ParametroDaOrdemDePagamentoADisposicao;

            List<Boleto> listaDePrevisaoDePagamento = new List<Boleto>();
            // The lines after this call read listaDePrevisaoDePagamento, so they rely on the
            // preview work having finished when the helper returns.
            WaitingStatusHelper.WaintigFor(() =>
            {
                try { 
                        listaDePrevisaoDePagamento = _servicoDePagamento.ObterListaDePrevisaoPorOrdemDePagamentoADisposicaoEmLote(parcelas, parametroDaOrdemDePagamentoADisposicao);
                    }
                catch (Exception exception)
                { 
                    // After a failure the list keeps the empty value assigned above, so the Any
                    // check below ends the flow.
                    ShowMessageError(exception); }

            }, $"[TortaRia] Preparando as parcelas selecionadas para as Ordens de Pagamento ...");

            // An empty preview leaves nothing to confirm or generate.
            if (!listaDePrevisaoDePagamento.Any())
                return;

            // The confirmation dialog receives the same list instance that is later passed to the
            // generation call.
            var confirmacaoBoletoDialog = new ConfirmacaoDeOpADisposicaoEmLoteForm(listaDePrevisaoDePagamento, _todosOsTiposDeFormasDePagamentoBanco,
                _servicoDoContrato, _todasAsContasBancariasDoParceiro, _todosOsBancos, _permissao, _validadorDeContrato, _todosOsEnumeradores, _servicoDePagamento);

            if (confirmacaoBoletoDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // Because the list object is shared with the confirmation dialog, this count reflects
            // its contents after that dialog closes; an empty list skips the worker and the
            // progress form.
            if (listaDePrevisaoDePagamento.Count == 0)
                return;

            // Generation runs on a BackgroundWorker while the progress form, built with the same
            // worker and the preview count as its maximum, is shown modally on the UI thread.
            BackgroundWorker worker = new BackgroundWorker();
            int tamanhoMaximo = listaDePrevisaoDePagamento.Count;
            var loadingForm = new FormBarraDeProgresso(worker, tamanhoMaximo);
            worker.WorkerReportsProgress = true;

            // Captured by the DoWork lambda and read after the progress form closes; it stays
            // empty if generation throws.
            var listaParcelaNaoGerada = new List<Parcela>();

            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    const string mensagem = "[TortaRia] Realizando as Ordens de Pagamento selecionadas ...";
                    // Progress is reported as a count out of tamanhoMaximo: 0 before the call,
                    // each value from the service's callback during it, and the maximum once it
                    // returns, so with 5 previews the bar runs from 0 to 5.
                    worker.StepProgress(0, tamanhoMaximo, mensagem);
                    listaParcelaNaoGerada = _servicoDePagamento.GeraOrdemDePagamentoADisposicaoEmLote(listaDePrevisaoDePagamento
                        , (progresso => worker.StepProgress(progresso, tamanhoMaximo, mensagem)));
                    worker.StepProgress(tamanhoMaximo, tamanhoMaximo, $"[TortaRia] Aplicando os filtros de parcelas novamente...");
                }
                catch (Exception exception)
                { ShowMessageError(exception); }
            };

            // The worker starts before ShowDialog because ShowDialog blocks this method until the
            // progress form closes; only then are the lines below reached.
            worker.RunWorkerAsync();
            loadingForm.ShowDialog(this);

            // Receives the instalments the service reported as not generated, or the empty list
            // when generation threw.
            MostraParcelasNaoGeradasCasoNecessario(listaParcelaNaoGerada);

            // The instalment filter is applied again on the UI thread, after the progress form has
            // closed.
            AplicarFiltroDeBuscaDeParcelas();
        }
        catch (Exception exception)
        {
            // Catches failures outside the two inner handlers, such as the permission check,
            // building the dialogs or showing them.
            ShowMessageError(exception); }
    }

    /// <summary>
    /// Stores the editor's date in DataDePagamentoSugestao, then opens the button's context menu at
    /// the mouse position, dropping up and to the left.
    /// </summary>
    private void PrevisaoDePagamentoButton_Click(object sender, EventArgs e)
    {
        DataDePagamentoSugestao = dataPagamentoSugestaoEdit.DateTime;
        previsaoDePagamentoButton.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveLeft);
    }

    /// <summary>
    /// Same pipeline as the payment-order batch, for barcode documents; it differs in the
    /// permission checked, the two dialogs and the two service calls.
    /// </summary>
    private void MenuItemBoletoEmLote_Click(object sender, EventArgs e)
    {
        try
        {
            // Only a thrown exception stops the flow here; the outer catch shows it.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarraL,
                TipoDePermissaoEnum.Completa);
            var parcelasInformadas = ObtemParcelasSeleciondas();

            var parcelas = new List<Parcela>();
            foreach (var p in parcelasInformadas)
            {
                // Same in-place rounding to two decimals as in the other batch flows.
                p.TotalDoPagamento = Math.Round(p.TotalDoPagamento, 2);
                parcelas.Add(p);
            }

            // No selection means a silent return.
            if (parcelas.Count() == 0)
                return;

            var filialSelecionada = ObterFilialSelecionadaNoFiltro();

            // Unlike the other two flows, the suggested date is nullable here: DateTime.MinValue
            // becomes null, and any other value loses its time part through .Date.
            DateTime? dataPagamentoSugestao = null;
            if (dataPagamentoSugestaoEdit.DateTime.Date != DateTime.MinValue)
            {
                dataPagamentoSugestao = dataPagamentoSugestaoEdit.DateTime.Date;
            }

            var parametroDialog = new ParametrosParaBoletoEmLoteForm(parcelas, projetoEdit.Text, filialSelecionada, dataPagamentoSugestao,
                _servicoDoContrato, _todosOsSboItensDeFormulario, _todosOsParametros, _todosOsParametrosGerais,
                _detalhesDaEmpresa, _filtraContratoBancarioDePagamentoPorFilial, _filtraContratoBancarioDePagamentoPorStatus, 
                _usuarioConectado, _todasFilialUsuario, _listaDeSelecaoParaContratoDePagamento, _permissao, _todosOsBancos,
                _todasAsFiliais, _todasAsFormasDePagamento, _todasAsFormasDePagamentoDoContratoDePagamento,
                _todosOsCodigosDeMovimentoDeRemessa, _todosOsTipoDeEndereco, _empresaLogada, _servicoApiDePagamentoOnline, _servicoPagamentoOnline,
                _todasAsFilialDoContratoDePagamento, _servicoDePagamento, _servicoCertificado, _servicoDeTransferenciaParaCliente,
                _servicoDeTransferenciaEntreConta, _servicoApiDeDdaOnline, _servicoDeDda, 
                _todosOsEnumeradores, _servicoLogCadastro, _listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil,
                _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi, 
                _todasListaSelecaoContasBancariasEmpresa, _todasListaDeSelecaoParceiro, _filtroParceiroPorLimitarLinha);

            // Cancelling ends the flow before any preview is built.
            if (parametroDialog.ShowDialog(this) != DialogResult.OK)
                return;

            var parametroParaBoletoEmLote = parametroDialog.ParametroParaBoletoEmLote;

            List<Boleto> listaDePrevisaoDePagamento = new List<Boleto>();
            WaitingStatusHelper.WaintigFor(() =>
            {
                try {
                        // If this throws, the error is shown and the still-empty list ends the
                        // flow at the next check.
                        listaDePrevisaoDePagamento = _servicoDePagamento.ObterListaDePrevisaoPorBoletoEmLote(parcelas, parametroParaBoletoEmLote);
                    }
                catch (Exception exception)
                { 
                    ShowMessageError(exception); }

            }, $"[TortaRia] Preparando as parcelas selecionadas para os Documentos com Código de Barras ...");

            if (!listaDePrevisaoDePagamento.Any())
                return;

            // The chosen parameters also reach the confirmation dialog, together with the boleto
            // segment and type lists and the filters on bank payment methods by payment means and
            // by boleto segment.
            var confirmacaoBoletoDialog = new ConfirmaBoletoEmLoteForm(listaDePrevisaoDePagamento, 
                parametroParaBoletoEmLote, 
                _todosOsBancos,
                _todosOsTiposDeFormasDePagamentoBanco,
                _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, 
                _servicoDoContrato,
                _todosOsSboItensDeFormulario, 
                _todosOsParametros, 
                _todosTipoSegmentoDeBoleto,
                _todosOsTiposDeBoleto, 
                _servicoDePagamento, 
                _todosOsParceiroContato, 
                _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
                _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto
            );

            if (confirmacaoBoletoDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // Re-checked after the confirmation dialog, which holds the same list instance.
            if (listaDePrevisaoDePagamento.Count == 0)
                return;

            BackgroundWorker worker = new BackgroundWorker();
            int tamanhoMaximo = listaDePrevisaoDePagamento.Count;
            var loadingForm = new FormBarraDeProgresso(worker, tamanhoMaximo);
            worker.WorkerReportsProgress = true;

            var listaParcelaNaoGerada = new List<Parcela>();

            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    const string mensagem = "[TortaRia] Realizando a geração dos boletos selecionadas ...";
                    worker.StepProgress(0, tamanhoMaximo, mensagem);
                    // Each progress value the service passes to the callback is forwarded to the
                    // progress form against the preview count.
                    listaParcelaNaoGerada = _servicoDePagamento.GeraBoletoEmLote(listaDePrevisaoDePagamento, 
                        (progresso => worker.StepProgress(progresso, tamanhoMaximo, mensagem)));
                    worker.StepProgress(tamanhoMaximo, tamanhoMaximo, $"[TortaRia] Aplicando os filtros de parcelas novamente...");
                }
                catch (Exception exception)
                { ShowMessageError(exception); }
            };

            worker.RunWorkerAsync();
            // ShowDialog blocks until the progress form closes, so the not-generated list below is
            // read only after that.
            loadingForm.ShowDialog(this);

            MostraParcelasNaoGeradasCasoNecessario(listaParcelaNaoGerada);

            // The filter is reapplied after the progress form closes, whether or not generation
            // failed.
            AplicarFiltroDeBuscaDeParcelas();
        }
        catch (Exception exception)
        {
            ShowMessageError(exception); }
    }

    /// <summary>
    /// The batch transfers' parameter dialog for the instalments, suggested date, project and branch given.
    /// </summary>
    private ParametrosParaTransferenciaEmLoteForm NovoParametrosParaTransferenciaEmLote(List<Parcela> parcelas, DateTime dataPagamento, string projeto, int filial) =>
        new ParametrosParaTransferenciaEmLoteForm(parcelas, dataPagamento, projeto,
                filial, _todasAsFinalidadesDeTedOuDoc, _todasAsConfiguracaoesDeBancos, 
                _todosOsEnumeradores, _servicoDoContrato, _todosOsSboItensDeFormulario, _todosOsParametros, _filtraContratoBancarioDePagamentoPorFilial,
                _filtraContratoBancarioDePagamentoPorStatus, _todosOsParametrosGerais, _detalhesDaEmpresa, _usuarioConectado, _todasFilialUsuario,
                _listaDeSelecaoParaContratoDePagamento, _permissao, _todosOsBancos,
                _todasAsFiliais, _todasAsFormasDePagamento, _todasAsFormasDePagamentoDoContratoDePagamento,
                _todosOsCodigosDeMovimentoDeRemessa, _todosOsTipoDeEndereco, _empresaLogada, _servicoApiDePagamentoOnline, 
                _servicoPagamentoOnline, _todasAsFilialDoContratoDePagamento, _servicoDePagamento, _servicoCertificado,
                _servicoDeTransferenciaParaCliente, _servicoDeTransferenciaEntreConta, _servicoApiDeDdaOnline, 
                _servicoDeDda, _servicoLogCadastro, _listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil,
                _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi, _todasListaSelecaoContasBancariasEmpresa,
                _todasListaDeSelecaoParceiro, _filtroParceiroPorLimitarLinha);

    /// <summary>
    /// Same pipeline for batch transfers; the parameter dialog comes from
    /// NovoParametrosParaTransferenciaEmLote.
    /// </summary>
    private void MenuItemTransferenciaEmLote_Click(object sender, EventArgs e)
    {
        try
        {
            // Only a thrown exception stops the flow here.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransL,
                TipoDePermissaoEnum.Completa);
            var parcelasInformadas = ObtemParcelasSeleciondas();

            var parcelas = new List<Parcela>();
            foreach (var p in parcelasInformadas)
            {
                // Totals are rounded to two decimals on the selected objects themselves.
                p.TotalDoPagamento = Math.Round(p.TotalDoPagamento, 2);
                parcelas.Add(p);
            }

            if (parcelas.Count() == 0)
                return;

            var filialSelecionada = ObterFilialSelecionadaNoFiltro();

            // The date is passed as read from the editor, time part included and without the
            // MinValue check the boleto flow makes.
            var parametroDialog = NovoParametrosParaTransferenciaEmLote(parcelas, dataPagamentoSugestaoEdit.DateTime, projetoEdit.Text, filialSelecionada);

            if (parametroDialog.ShowDialog(this) != DialogResult.OK)
                return;

            var parametroDaTransferenciaEmLote = parametroDialog.ParametroDaTransferenciaEmLote;

            List<Boleto> listaDePrevisaoDePagamento = new List<Boleto>();
            WaitingStatusHelper.WaintigFor(() =>
            {
                try {
                        // A failure here is shown and leaves the list empty, which ends the flow
                        // at the Any check.
                        listaDePrevisaoDePagamento = _servicoDePagamento.ObterListaDePrevisaoPorTransferenciaEmLote(parcelas, parametroDaTransferenciaEmLote);
                    }
                catch (Exception exception)
                { 
                    ShowMessageError(exception); }

            }, $"[TortaRia] Preparando as parcelas selecionadas para as transferências ...");

            if (!listaDePrevisaoDePagamento.Any())
                return;

            // Besides the shared lists, the transfer confirmation receives the partner bank
            // accounts, the transfer types, the instalment service, the contract validator and the
            // filter by transfer type.
            var confirmacaoTransferenciaDialog = new ConfirmacaoDeTransferenciaEmLoteForm(listaDePrevisaoDePagamento, 
                parametroDaTransferenciaEmLote, _todasAsContasBancariasDoParceiro,
                _todosTipoDeTransferencia, _todosOsBancos, _todosOsTiposDeFormasDePagamentoBanco, 
                _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, _servicoDoContrato,
                _todosOsSboItensDeFormulario, _todosOsParametros, _todosOsEnumeradores, _servicoDeParcela, 
                _todosOsParceiroContato, _permissao, _validadorDeContrato, _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
                _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto, _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia,
                _servicoDePagamento);

            if (confirmacaoTransferenciaDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // Re-checked after the confirmation dialog, which holds the same list instance.
            if (listaDePrevisaoDePagamento.Count == 0)
                return;

            BackgroundWorker worker = new BackgroundWorker();
            int tamanhoMaximo = listaDePrevisaoDePagamento.Count;
            var loadingForm = new FormBarraDeProgresso(worker, tamanhoMaximo);
            worker.WorkerReportsProgress = true;

            // Captured by the DoWork lambda; it stays empty if the transfer generation throws.
            var listaParcelaNaoGeradas = new List<Parcela>();

            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    const string mensagem = "[TortaRia] Realizando as transferêcias selecionadas ...";
                    worker.StepProgress(0, tamanhoMaximo, mensagem);
                    // Each progress value the service passes to the callback is forwarded to the
                    // progress form against the preview count.
                    listaParcelaNaoGeradas = _servicoDePagamento.GeraTransferenciaEmLote(listaDePrevisaoDePagamento, 
                        (progresso => worker.StepProgress(progresso, tamanhoMaximo, mensagem)));
                    worker.StepProgress(tamanhoMaximo, tamanhoMaximo, $"[TortaRia] Aplicando os filtros de parcelas novamente...");
                }
                catch (Exception exception)
                { ShowMessageError(exception); }
            };

            worker.RunWorkerAsync();
            // Blocks until the progress form closes, so the lines below run only afterwards.
            loadingForm.ShowDialog(this);

            MostraParcelasNaoGeradasCasoNecessario(listaParcelaNaoGeradas);

            // The filter is reapplied after the progress form closes, even when nothing was
            // generated.
            AplicarFiltroDeBuscaDeParcelas();
        }
        catch (Exception exception)
        {
            ShowMessageError(exception); }
    }
}
