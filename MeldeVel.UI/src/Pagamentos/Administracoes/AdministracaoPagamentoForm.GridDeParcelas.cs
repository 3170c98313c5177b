/*
 * Handles the parcel grid of the payment administration form: which rows are selected, how columns
 * are set up, how edits are applied, and the actions started from the grid. Most actions begin
 * with ObtemParcelasSeleciondas, which returns the Parcela objects bound to the selected data
 * rows. Those objects feed either a batch flow for tax payments without a barcode, or a single
 * Boleto that gets a payment method resolved from the dependency-injection provider. The column
 * helpers remove or lock grid columns according to parameter objects and cost-centre dictionaries.
 * The remaining handlers keep the selection total label current, recalculate a parcel after a cell
 * edit, and open the source document of the focused row.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FastReport;
using FastReport.Data;
using MeldeVel.Dominio;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.UI.Filiais;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento;
using MeldeVel.UI.Pagamentos.Extensoes;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using Nampula.DI;
using Nampula.UI;
using Nampula.UI.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Batch flow with five steps: check permission, collect and round the selected parcels,
        /// ask for batch parameters, build and confirm the payment forecasts, then generate them on
        /// a background worker behind a progress dialog. Returning early at any dialog cancels the
        /// rest, and the outer catch shows any failure as a message.
        /// </summary>
        void menuItemTributosSemCodigoDeBarrasEmLote_Click(object? sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddDarfSb, TipoDePermissaoEnum.Completa);

                // Parcels of type OutrosPagamentos are left out of the batch.
                var parcelasSelecionadas = ObtemParcelasSeleciondas().Where(c => c.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.OutrosPagamentos);

                var parcelas = new List<Parcela>();

                foreach (var parcela in parcelasSelecionadas)
                {
                    // The rounding changes the bound grid objects, not copies. With Math.Round's
                    // default midpoint-to-even rule, 10.125 becomes 10.12 and 10.135 becomes
                    // 10.14.
                    parcela.TotalDoPagamento = Math.Round(parcela.TotalDoPagamento, 2);
                    parcelas.Add(parcela);
                }

                // If nothing is left after the filter, the flow ends before any dialog is opened.
                if (parcelas.Count() == decimal.Zero)
                    return;

                var filialSelecionada = ObterFilialSelecionadaNoFiltro();

                using (var formParametroTributoEmLote = new ParametrosTributoSemBarrasEmLoteForm(
                    parcelas,
                    dataPagamentoSugestaoEdit.DateTime,
                    projetoEdit.Text,
                    filialSelecionada,
                    _servicoDoContrato,
                    _todosOsSboItensDeFormulario,
                    _todosOsParametros,
                    _todosOsParametrosGerais,
                    _detalhesDaEmpresa,
                    _filtraContratoBancarioDePagamentoPorFilial,
                    _filtraContratoBancarioDePagamentoPorStatus,
                    _usuarioConectado,
                    _todasFilialUsuario,
                    _listaDeSelecaoParaContratoDePagamento,
                    _permissao,
                    _todosOsBancos,
                    _todasAsFiliais,
                    _todasAsFormasDePagamento,
                    _todasAsFormasDePagamentoDoContratoDePagamento,
                    _todosOsCodigosDeMovimentoDeRemessa,
                    _todosOsTipoDeEndereco,
                    _empresaLogada,
                    _servicoApiDePagamentoOnline,
                    _servicoPagamentoOnline,
                    _todasAsFilialDoContratoDePagamento,
                    _servicoDePagamento,
                    _servicoCertificado,
                    _servicoDeTransferenciaParaCliente,
                    _servicoDeTransferenciaEntreConta,
                    _servicoApiDeDdaOnline,
                    _servicoDeDda,
                    _todosOsEnumeradores,
                    _servicoLogCadastro,
                    _listaDeSelecaoFilial,
                    _listaDeSelecaoSboContaContabil,
                    _todosOsContratoBancarioDePagamentoParametroApi,
                    _servicoWebHook,
                    _servicoVanOnlineApi,
                    _todasListaSelecaoContasBancariasEmpresa,
                    _todosOsTiposDeFormasDePagamentoBanco,
                    _todasListaDeSelecaoParceiro,
                    _filtroParceiroPorLimitarLinha))
                {
                    // Closing the parameter dialog with anything other than OK ends the flow. When
                    // it returns OK, its ParametroDoTributosSemCodigoDeBarraEmLote result drives
                    // the forecast build below.
                    if (formParametroTributoEmLote.ShowDialog(this) != DialogResult.OK)
                        return;

                    var parametroTributosSemCodigoDeBarraEmLote = formParametroTributoEmLote.ParametroDoTributosSemCodigoDeBarraEmLote;

                    var listaDePrevisaoDePagamento = new List<Boleto>();

                    // The forecast is built while a waiting message is shown. An exception inside
                    // is shown to the user and leaves the list empty, so the Any check below ends
                    // the flow.
                    WaitingStatusHelper.WaintigFor(() =>
                    {
                        try
                        {
                            listaDePrevisaoDePagamento = _servicoDePagamento.ObterListaDePrevisaoPorTributosSemCodigoDeBarrasEmLote(parcelas, parametroTributosSemCodigoDeBarraEmLote);
                        }
                        catch (Exception ex)
                        {
                            ShowMessageError(ex);
                        }
                    }, "[TortaRia] Preparando as parcelas selecionadas para as Darfs ...");


                    if (!listaDePrevisaoDePagamento.Any())
                        return;

                    using (var confirmarTributoEmLoteForm = new ConfirmarTributoSemBarrasEmLoteForm(
                        listaDePrevisaoDePagamento,
                        parametroTributosSemCodigoDeBarraEmLote,
                        _todosOsTiposDeFormasDePagamentoBanco,
                        _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
                        _servicoDoContrato,
                        _todasAsFiliais,
                        _servicoDeParcela,
                        _todosOsSboItensDeFormulario,
                        _todosOsParametros,
                        _servicoDeFilial,
                        _servicoDePagamento,
                        _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
                        _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
                        _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia))
                    {
                        if (confirmarTributoEmLoteForm.ShowDialog(this) != DialogResult.OK)
                            return;

                        // The list is checked again after the confirmation dialog, which received
                        // this same list instance.
                        if (listaDePrevisaoDePagamento.Count() == decimal.Zero)
                            return;

                        // The worker and the maximum step count are handed to the progress form
                        // before the DoWork handler is attached and the worker is started.
                        var worker = new BackgroundWorker();

                        var tamanhoMaximo = listaDePrevisaoDePagamento.Count;

                        using (var progressForm = new FormBarraDeProgresso(worker, tamanhoMaximo))
                        {

                            // Progress reports from the worker need this flag.
                            // BackgroundWorker.ReportProgress throws when it is false.
                            worker.WorkerReportsProgress = true;

                            // Assigned inside DoWork and read only after the progress dialog has
                            // closed.
                            var listaParcelasNaoGeradas = new List<Parcela>();

                            worker.DoWork += (workSender, workEvent) =>
                            {
                                try
                                {
                                    var mensagem = "[TortaRia] Gerando os Tributos selecionados ...";

                                    worker.StepProgress(0, tamanhoMaximo, mensagem);

                                    // The service reports each step through the callback, which
                                    // forwards the count so the bar moves toward tamanhoMaximo. It
                                    // returns the parcels it could not turn into a tax payment.
                                    listaParcelasNaoGeradas = _servicoDePagamento.GeraTributosSemCodigoDeBarrasEmEmLote(listaDePrevisaoDePagamento, progresso =>
                                    {
                                        worker.StepProgress(progresso, tamanhoMaximo, mensagem);
                                    });

                                    // Forces the bar to full before the grid is filtered again.
                                    worker.StepProgress(tamanhoMaximo, tamanhoMaximo, "[TortaRia] Aplicando os filtros de parcelas novamente...");
                                }
                                catch (Exception ex)
                                {
                                    ShowMessageError(ex);
                                }
                            };

                            // The worker is started before ShowDialog, because ShowDialog blocks
                            // this method until the progress form closes.
                            worker.RunWorkerAsync();

                            progressForm.ShowDialog(this);

                            // Runs after the dialog closes, so it sees the list assigned by
                            // DoWork.
                            MostraParcelasNaoGeradasCasoNecessario(listaParcelasNaoGeradas);

                            // Reapplies the search filter so the grid shows the parcels as they
                            // are after generation.
                            AplicarFiltroDeBuscaDeParcelas();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Opens the modal list of failed parcels only when there is at least one. An empty list
        /// shows nothing.
        /// </summary>
        private void MostraParcelasNaoGeradasCasoNecessario(List<Parcela> listaParcelaNaoGeradas)
        {
            if (listaParcelaNaoGeradas.Any())
            {
                var listaParcelasNaoGeradasForm = new ListaParcelasNaoGeradasForm(listaParcelaNaoGeradas, _todasAsFiliais);

                listaParcelasNaoGeradasForm.ShowDialog(this);
            }

        }

        /// <summary>
        /// Adds one menu entry per payment type, using its description and image. The item itself
        /// goes into Tag so vincularMeioPagamentoMenu_Click can recover which type was clicked.
        /// </summary>
        private void IncluirMeioDePagamentoNoMenu(ToolStrip menuDeMeioDePagamento, ItemDeTipoDePagamento tipoDePrevisao)
        {
            ToolStripItem toolStripMenu = menuDeMeioDePagamento.Items.Add(tipoDePrevisao.Descricao, (Image)tipoDePrevisao.Imagem, vincularMeioPagamentoMenu_Click);
            toolStripMenu.Tag = tipoDePrevisao;
        }

        /// <summary>
        /// Builds one Boleto from every selected parcel, attaches the payment method chosen in the
        /// menu, and opens that method's screen through ExibirMeioPagamentoDePagamento.
        /// </summary>
        private void vincularMeioPagamentoMenu_Click(object? sender, EventArgs e)
        {
            try
            {
                var parametro = _todosOsParametros.Obter();

                // Only ToolStripMenuItem senders carry the payment type in Tag. Any other sender
                // is turned into an error message by the catch.
                if (sender is not ToolStripMenuItem menu)
                    throw new Exception("O menu que foi clicado não apresenta meio de pagamento válido");

                var itemMeioDePagmento = (ItemDeTipoDePagamento)menu.Tag;

                // Permission is checked only for the boleto and transfer method types. Other types
                // skip these checks.
                if (itemMeioDePagmento.TipoDeMeioDePagamento == typeof(MeioDePagamentoBoleto))
                {
                    _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarra, TipoDePermissaoEnum.Completa);
                }

                if (itemMeioDePagmento.TipoDeMeioDePagamento == typeof(MeioDePagamentoTransferencia))
                {
                    _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa);
                }

                var parcelas = ObtemParcelasSeleciondas();

                // An empty selection becomes an error message instead of an empty payment.
                if (!parcelas.Any())
                    throw new Exception("Não há nenhuma parcela selecionada!");

                var pagamento = new Boleto();
                pagamento.IncluirParcela(parcelas.ToArray());

                // GetRequiredService throws when the type is not registered. The as cast gives
                // null when the service is not an IMeioDePagamento, and both Projeto assignments
                // below check for that null.
                var meioDePagamento = InjecaoDependenciaInfraUi.GetProvider().GetRequiredService(itemMeioDePagmento.TipoDeMeioDePagamento) as IMeioDePagamento;

                // The project typed in the filter is applied first.
                if (!string.IsNullOrEmpty(projetoEdit.Text) && meioDePagamento != null)
                    meioDePagamento.Projeto = projetoEdit.Text;

                // When the parameter asks to filter contracts by branch, this step runs second and
                // overrides the typed project with the first selected parcel's project. That value
                // can be null.
                if (parametro is not null && parametro.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento)
                    if (meioDePagamento is not null)
                        meioDePagamento.Projeto = parcelas.FirstOrDefault()?.Projeto;

                pagamento.VinculeMeioDePagamento(meioDePagamento);
                ExibirMeioPagamentoDePagamento(itemMeioDePagmento, pagamento);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Unlike the menu handler, GetService returns null for an unregistered type, so callers
        /// must handle a null result.
        /// </summary>
        internal IMeioDePagamento ObterMeioDePagamentoPor(ItemDeTipoDePagamento itemMeioDePagamento)
        {
            return InjecaoDependenciaInfraUi.GetProvider().GetService(itemMeioDePagamento.TipoDeMeioDePagamento) as IMeioDePagamento;
        }

        /// <summary>
        /// Resolves the screen registered for TipoDeControle and gives it the selected parcels, the
        /// payment, its method and this form. It then starts the screen's behaviour before either
        /// filling it or focusing it, and finally shows it.
        /// </summary>
        private void ExibirMeioPagamentoDePagamento(ItemDeTipoDePagamento itemDeTipoDePagamento, Boleto pagamento)
        {
            IControleDeMeioDePagamento controle = (IControleDeMeioDePagamento)InjecaoDependenciaInfraUi.GetProvider().GetService(itemDeTipoDePagamento.TipoDeControle);
            controle.ParcelasSelecionadas = ObtemParcelasSeleciondas();
            controle.ItemDeTipoDePagamento = itemDeTipoDePagamento;
            controle.Pagamento = pagamento;
            controle.MeioDePagamento = pagamento.MeioDePagamento;
            controle.AdministracaoPagamentoForm = this;
            controle.IniciarComportamentoDaTela();
            // A nonzero BoeKey takes the path that fills the screen from the payment. Otherwise
            // focus goes to the first input.
            if (pagamento.BoeKey != 0)
            {
                controle.PreencherTela();
            }
            else
            {
                controle.FocarNoPrimeiroControle();
            }
            controle.MostraTela();
        }

        /// <summary>
        /// GetSelectedRows returns row handles in selection order. Invalid handles and group rows
        /// have no Parcela behind them and are skipped. A row bound to another type comes back as
        /// null, because of the as cast.
        /// </summary>
        protected internal List<Parcela> ObtemParcelasSeleciondas()
        {
            var itensSelecionados = gridViewDeParcelas
                                    .GetSelectedRows()
                                    .Where(rowNumber => gridViewDeParcelas.IsValidRowHandle(rowNumber) && !gridViewDeParcelas.IsGroupRow(rowNumber))
                                    .Select(rowNumber => gridViewDeParcelas.GetRow(rowNumber) as Parcela)
                                    .ToList();


            return itensSelecionados;
        }

        /// <summary>
        /// The holder-name column stays only when the general parameters exist and enable
        /// HabilitarPropriedadeDados. A missing parameter object also removes it.
        /// </summary>
        private void RemoverColunasTitularSeNecessario()
        {
            var parametroGeral = _servicoDeParametrosGerais.Obter();

            if (parametroGeral is not null && parametroGeral.HabilitarPropriedadeDados)
                return;

            gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["DonoTitularNome"]);
        }

        /// <summary>
        /// The beneficiary column is removed unless the payment parameter exists and allows
        /// informing a third-party payee.
        /// </summary>
        private void RemoverColunaBeneficiarioPagamentoSeNecessario()
        {
            var parametro = _servicoDeParametro.Obter();

            if (parametro is not null && parametro.PermitirInformarPagamentoTerceiroDocumento)
                return;

            gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["NomeBeneficiarioDePagamento"]);
        }

        /// <summary>
        /// The three payment bank, agency and account columns are kept or removed together, under
        /// the same parameter flag.
        /// </summary>
        private void RemoverColunasBancoPagamentoSeNecessario()
        {
            var parametro = _servicoDeParametro.Obter();

            if (parametro is not null && parametro.PermitirInformarContaPagamentoDocumento)
                return;

            gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["BancoPagamento"]);
            gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["AgenciaPagamento"]);
            gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["ContaPagamento"]);
        }

        /// <summary>
        /// When NaoPermitirAlterarMultasJuros is set, the eight interest and fine columns stay
        /// visible but become read-only.
        /// </summary>
        private void BloquearEdicaoDosJurosEMultaSeNecessario()
        {
            if (!_parametroPagamento.NaoPermitirAlterarMultasJuros)
                return;

            gridViewDeParcelas.Columns["TipoDeJurosId"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["PorcentagemJurosMora"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["ValorDoJurosMora"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["ValorTotalJurosMora"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["PorcentagemMulta"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["ValorMulta"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["ValorMultaMe"].OptionsColumn.AllowEdit = false;
            gridViewDeParcelas.Columns["ValorDoJurosMe"].OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Each dictionary decides its own DimensaoN column: a count of 0 or 1 removes it. For
        /// example, a dictionary with one entry removes its column, and one with two entries keeps
        /// it.
        /// </summary>
        private void RemoverColunasCentroDeCustoSeNecessario(Dictionary<string, string> centrosDeCusto1, Dictionary<string, string> centrosDeCusto2, Dictionary<string, string> centrosDeCusto3, Dictionary<string, string> centrosDeCusto4, Dictionary<string, string> centrosDeCusto5)
        {
            if (centrosDeCusto1.Count <= decimal.One)
            {
                gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["Dimensao1"]);
            }

            if (centrosDeCusto2.Count <= decimal.One)
            {
                gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["Dimensao2"]);
            }

            if (centrosDeCusto3.Count <= decimal.One)
            {
                gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["Dimensao3"]);
            }

            if (centrosDeCusto4.Count <= decimal.One)
            {
                gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["Dimensao4"]);
            }

            if (centrosDeCusto5.Count <= decimal.One)
            {
                gridViewDeParcelas.Columns.Remove(gridViewDeParcelas.Columns["Dimensao5"]);
            }
        }

        /// <summary>
        /// True when every data row except linhaId is selected and linhaId is not. With 10 data
        /// rows, 9 selected and linhaId unselected, it returns true. If linhaId were already
        /// selected, it returns false.
        /// </summary>
        static bool VerificarSeForamSelecionasTodasAslinhas(GridView? view, int totalSelecionado, int linhaId)
        {
            return totalSelecionado == view.DataRowCount - 1 && !view.IsRowSelected(linhaId);
        }

        /// <summary>
        /// Marks the mouse event as handled, so the grid skips its own handling of the click.
        /// </summary>
        private static void ParaEventoDeSelecao(MouseEventArgs e)
        {
            ((DevExpress.Utils.DXMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Recomputes the label from the current selection each time it changes. The label is
        /// hidden when nothing is selected.
        /// </summary>
        private void GridViewDeParcelas_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            List<Parcela> parcelasSelecionadas = ObtemParcelasSeleciondas();

            if (parcelasSelecionadas.Count == decimal.Zero)
            {
                totalSelecionadoTxt.Visible = false;

                return;
            }

            // Falls back to "R$" when the company has no currency set.
            var moeda = _detalheDaEmpresa.MoedaCorrente ?? "R$";

            List<int> lista = new() { 1, 3 };

            // Values 1 and 3 of ConsiderarValorMoedaDocumento blank the currency symbol, since the
            // totals may then be in document currencies.
            if (lista.Contains(_parametroPagamento.ConsiderarValorMoedaDocumento))
                moeda = string.Empty;

            totalSelecionadoTxt.Visible = true;

            // N2 follows the current culture. For totals of 100, 50.5 and 25, it shows a count of
            // 3 and 175.50, or 175,50 under a comma-decimal culture.
            totalSelecionadoTxt.Text = $"Total Selecionados: {parcelasSelecionadas.Count } Total {moeda}: {parcelasSelecionadas.Sum(x => x.TotalDoPagamento):N2}";
        }

        /// <summary>
        /// Recalculates the focused parcel from the edited field and puts the form in update mode
        /// so it can be saved. Errors are shown rather than thrown.
        /// </summary>
        void GridViewDeParcelas_CellValueChanged(object? sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (gridViewDeParcelas.GetFocusedRow() is not Parcela parcela)
                    return;

                // Under this parameter, the first exchange rate is overwritten with the parcel's
                // own rate before recalculation. The rate list is then passed to the parcel
                // service with that change.
                if (_parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap &&
                    _taxasDeCambio.Any())
                {
                    var taxa = _taxasDeCambio?.FirstOrDefault();
                    if (taxa is not null)
                        taxa.Taxa = parcela.TaxaMoedaCorrente;
                }

                _servicoDeParcela.ObtemNovaParcelaPeloCampo(parcela, e.Column.FieldName, _taxasDeCambio);

                FormMode = BoFormMode.fm_UPDATE_MODE;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The ButtonEdit sits in a GridControl, and that control's first view is treated as the
        /// grid whose focused row is opened.
        /// </summary>
        private void AoClicarSetaDeDocumento(object? sender, ButtonPressedEventArgs e)
        {
            var grid = (sender as ButtonEdit)?.Parent as GridControl;
            var gridViewBase = grid?.Views[0] as GridView;

            try
            {
                ExibirTelaDeDocumento(gridViewBase!);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Opens the source document of the focused row through the application's linked-button
        /// mechanism. Nothing happens when the handle is invalid or when the document number or
        /// type is zero.
        /// </summary>
        private void ExibirTelaDeDocumento(GridView gridViewBase)
        {
            if (!gridViewBase.IsValidRowHandle(gridViewBase.FocusedRowHandle))
                return;

            var parcela = gridViewBase.GetRow(gridViewBase.FocusedRowHandle) as Parcela;

            var numeroDocumento = 0;
            var codigoDoTipoDeDocumento = 0;

            if (parcela is not null)
            {
                // The payment's parcel view and the DDA view link by NumeroManual. Every other
                // view uses NumeroInterno.
                numeroDocumento = gridViewBase.Equals(viewDeParcelasDoPagamento) || gridViewBase.Equals(viewParcelaDDA) ? parcela.NumeroManual : parcela.NumeroInterno;
                codigoDoTipoDeDocumento = parcela.CodigoDoTipoDeDocumento;
            }

            // Rows in the client-transfer view are TransferenciaParaClienteParcela, so their
            // number and type override the values taken above.
            if (gridViewBase.Equals(viewTransferenciaClienteParcelas))
            {
                var parcelaDeTransferencia = gridViewBase.GetRow(gridViewBase.FocusedRowHandle) as TransferenciaParaClienteParcela;
                if (parcelaDeTransferencia is not null)
                {
                    numeroDocumento = parcelaDeTransferencia.NumeroInterno;
                    codigoDoTipoDeDocumento = parcelaDeTransferencia.CodigoDoTipoDeDocumento;
                }
            }

            if (numeroDocumento == decimal.Zero || codigoDoTipoDeDocumento == decimal.Zero)
                return;

            var numeroDoDocumentoCopiado = numeroDocumento;

            // The linked object type comes from ConverterTipoDeObjetoSap, and the single value
            // passed is the document number.
            var evento = new Nampula.UI.LinkedButtonEventArgs
            {
                LinkedObjectType = ConverterTipoDeObjetoSap(codigoDoTipoDeDocumento),
                Values = new List<object>
                             {
                                 numeroDoDocumentoCopiado
                             }
            };

            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, evento);
        }

        /// <summary>
        /// Maps -2 to 30 and passes every other code through as the linked object type.
        /// </summary>
        private BoLinkedObject ConverterTipoDeObjetoSap(int tipoDocumento)
        {
            return (BoLinkedObject)(tipoDocumento == -2 ? 30 : tipoDocumento);
        }

        /// <summary>
        /// Both branch combos get the same list, and each starts on the code meaning all branches.
        /// </summary>
        private void PreencherComboDeFilial()
        {
            filialCombo.PreencherComboDeFilial(_filiais);

            filialCombo.AtribuirElementoPorCodigo(_codigoParaTodasAsFiliais);

            cboFilialDda.PreencherComboDeFilial(_filiais);

            cboFilialDda.AtribuirElementoPorCodigo(_codigoParaTodasAsFiliais);
        }

        private void PreencherMeioPagamentos()
        {
            tipoDePagamentoCombo.PreencherComboDeTiposDeMeioDePagamentos(_meiosPgto);
        }

        /// <summary>
        /// The forecast, parcel and DDA filters pick from suppliers. The client-transfer filter
        /// picks from clients.
        /// </summary>
        private void DefinaEscolhaParceiroDeNegocios()
        {
            PrepararListaDeSelecaoParceirosFornecedor(codigoParceiroDeNegocioPrevisaoEdit, nomeParceiroDeNegocioPrevisaoEdit);

            PrepararListaDeSelecaoParceirosFornecedor(codigoParceiroDeNegocioEdit, nomeDoParceiroDeNegocioEdit);

            PrepararListaDeSelecaoParceirosFornecedor(codigoParceiroDeNegocioDdaEdit, nomeParceiroDeNegocioDdaEdit);

            PrepararListaDeSelecaoParceirosCliente(codigoParceiroDeNegocioTransfClienteEdit, nomeDoParceiroDeNegocioTransfClienteEdit);
        }
    }
}
