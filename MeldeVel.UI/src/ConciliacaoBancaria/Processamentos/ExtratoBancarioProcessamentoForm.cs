/*
 * Hosts the bank statement processing screen. Its three tabs hold open, processing and reconciled
 * statements, each with a statement grid and a line grid. The constructor stores the injected
 * services, checks read permission and loads all statement configurations once. It then prepares
 * the screen and builds the import menu on the add button. Each menu item runs an import, either
 * in a background worker behind a modal progress dialog or, for simulated returns, directly on the
 * UI thread. Every import path, whether it succeeds, is cancelled or fails, ends by reapplying the
 * screen filters so the grids reflect the outcome.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Comum.Simulacoes;
using MeldeVel.UI.LogsCadastro;
using MeldeVel.UI.Properties;
using Nampula.UI;
using SAPbouiCOM;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos;

public partial class ExtratoBancarioProcessamentoForm : Nampula.UI.Form
{
    private readonly IServicoDeExtratoBancario _servicoDeExtratoBancario;
    private readonly IServicoDeProcessamentoDeExtrato _servicoDeProcessamentoDeExtrato;
    private readonly IServicoDeExtratoConfiguracao _servicoDeExtratoConfiguracao;
    private readonly IFabricaDeOrigemDeImportacaoDeExtratoApi _fabricaDeOrigemDeImportacaoDeExtratoApi;
    private readonly ITodasListaDeSelecao<UsuarioSbo> _listaDeSelecaoParaUsuarioSap;
    private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _listaDeSelecaoParaContaBancariaSap;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodasListaDeSelecao<ExtratoConfiguracao> _listaDeSelecaoParaExtratoConfiguracao;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly ITodosOsBancos _todosOsBancos;
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
    private readonly ITodasListaDeSelecao<SboCentroDeCusto> _listaDeSelecaSboCentroDeCusto;
    private readonly ITodosOsProcessamentoExtratoHistorico _todosOsProcessamentoExtratoHistorico;
    private readonly IServicoApiDeExtratoBancarioOnline _servicoApiDeExtratoBancarioOnline;
    private readonly ITodasAsContasBancariasDaEmpresa _todasContasBancariasDaEmpresa;
    private readonly IServicoLogCadastro _servicoLogCadastro;
    private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
    private readonly IServicoCertificado _servicoCertificado;
    private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
    private readonly DetalheDaEmpresa _detalhesDaEmpresa;
    private readonly ITodasListaDeSelecao<SboProjeto> _listaDeSelecaSboProjeto;
    private readonly ITodasListaDeSelecao<CodigoTransacao> _listaDeSelecaSboCodigoTransacao;
    private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _listaDeSelecaContaBancariaDaEmpresa;
    private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
    private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
    private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
    /// <summary>
    /// Only mutable configuration field on the form; unlike the readonly fields below, it can be
    /// reassigned after construction.
    /// </summary>
    private ExtratoConfiguracao _extratoConfiguracaoSelecionado;
    /// <summary>
    /// Form items fetched once in the constructor and kept for the form's lifetime rather than
    /// re-queried.
    /// </summary>
    private readonly List<SboItensDeFormulario> _itensDoFormulario;

    /// <summary>
    /// Every statement configuration, loaded once in the constructor; later changes to
    /// configurations are not seen until a new form is created.
    /// </summary>
    private readonly List<ExtratoConfiguracao> _todoExtratoConfiguracao;

    private const int FormSapAdministradorReconciliacoesExternasAnteriores = 388;
    private const string MenuSapAdministradorReconciliacoesExternasAnteriores = "11011";
    private const int FormSapProcessarExtratoBancarioExterno = 385;
    private const string MenuSapProcessarExtratoBancarioExterno = "11009";
    /// <summary>
    /// The three tab constants must match the order of pages in tbcRetornoBancario, because they
    /// are compared directly with SelectedTabPageIndex.
    /// </summary>
    private const int TabAberta = 0;
    private const int TabProcessamento = 1;
    private const int TabConciliada = 2;
    private const int FormSapAdministradorReconciliacoesExternas = 120060804;
    private const string MenuSapAdministradorReconciliacoesExternas = "9457";
    /// <summary>
    /// Shared message text for a line that has neither a counter account nor an amount to
    /// reconcile.
    /// </summary>
    private const string MensagemLinhaSemDadosParaReconciliacao = "Linha sem conta de contrapartida / sem valor a reconciliar.";
    private readonly IPermissao _permissao;

    private Nampula.UI.Button cmdOK;
    private System.Windows.Forms.TabPage tabPage3;
    private Nampula.UI.EditTextButton codigoConfiguracaoEdit;
    private Nampula.UI.EditTextButton nomeDoContratoEdit;
    private Nampula.UI.Button buttonLimparFiltro;
    private Nampula.UI.Button buttonListar;
    private Nampula.UI.EditDateTime dataDoExtratoAteEdit;
    private Nampula.UI.EditDateTime dataDoExtratoDeEdit;
    private Nampula.UI.LinkedButton extratoConfiguracaoLinkedButton;
    private Nampula.UI.ComboBoxSimple statusDoRetornoCbo;
    private Nampula.UI.StaticText staticText2;
    private Nampula.UI.StaticText staticText3;
    private Nampula.UI.StaticText staticText1;
    private Nampula.UI.StaticText lblContract;
    private Nampula.UI.StaticText staticText4;
    private Nampula.UI.EditDateTime dataDoProcessamentoDeEdit;
    private Nampula.UI.StaticText staticText5;
    private Nampula.UI.EditDateTime dataDoProcessamentoAteEdit;
    private Nampula.UI.Button cmdAtualizar;
    private Nampula.UI.StaticText staticText6;
    private Nampula.UI.EditTextButton usuarioEdit;
    private Nampula.UI.TabControl tbcRetornoBancario;
    private DevExpress.XtraTab.XtraTabPage tblAbertos;
    private Nampula.UI.SpliContainer spliContainer2;
    private Nampula.UI.DataGrid grdAbertos;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewAbertas;
    private System.Windows.Forms.Panel panel1;
    private Nampula.UI.Button cmdProcessar;
    private Nampula.UI.Button cmdRemover;
    private Nampula.UI.Button cmdAdicionar;
    private Nampula.UI.DataGrid grdLinhasAbertas;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewLinhasAbertas;
    private DevExpress.XtraTab.XtraTabPage tblProcessados;
    private Nampula.UI.SpliContainer spliContainer1;
    private Nampula.UI.DataGrid grdProcessados;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewProcessadas;
    private System.Windows.Forms.Panel panel2;
    private Nampula.UI.Button cmdCancelar;
    private Nampula.UI.Button cmdReconciliar;
    private Nampula.UI.DataGrid grdLinhasProcessadas;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewLinhasProcessadas;
    private DevExpress.XtraTab.XtraTabPage tblConciliados;
    private Nampula.UI.SpliContainer spliContainer3;
    private Nampula.UI.DataGrid grdConciliados;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewConciliadas;
    private System.Windows.Forms.Panel panel3;
    private Nampula.UI.Button cmdDesfazerReconciliacao;
    private Nampula.UI.DataGrid grdLinhasConciliadas;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewLinhasConciliadas;
    private Nampula.UI.StaticText staticText7;
    private Nampula.UI.EditTextButton ContaBancariaEdit;
    private Nampula.UI.Button cmdAtualizarReconciliacao;
    private Nampula.UI.Button cmdDesbloquear;
    private Nampula.UI.EditTextButton layoutEdit;

    private readonly int _houseBankAccounts = 231;
    /// <summary>
    /// Starts empty rather than null, so code can add or enumerate changed lines without a null
    /// check.
    /// </summary>
    private List<ExtratoProcessamentoLinha> _extratoProcessamentoLinhaAlteradas = new List<ExtratoProcessamentoLinha>();
    /// <summary>
    /// Designer container for components; null until the designer code assigns it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;


    public ExtratoBancarioProcessamentoForm(
        IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao, IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
        IPermissao permissao, IServicoDeProcessamentoDeExtrato servicoDeProcessamentoDeExtrato,
        IFabricaDeOrigemDeImportacaoDeExtratoApi fabricaDeOrigemDeImportacaoDeExtratoApi,
        ITodasListaDeSelecao<UsuarioSbo> listaDeSelecaoParaUsuarioSap,
        ITodasListaDeSelecao<ContaBancariaDaEmpresa> listaDeSelecaoParaContaBancariaSap,
        ITodosOsEnumeradores todosOsEnumeradores,
        ITodasListaDeSelecao<ExtratoConfiguracao> listaDeSelecaoParaExtratoConfiguracao,
        ITodasAsFiliais todasAsFiliais, ITodosOsBancos todosOsBancos,
        ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
        ITodasListaDeSelecao<SboCentroDeCusto> listaDeSelecaSboCentroDeCusto,
        ITodasListaDeSelecao<SboProjeto> listaDeSelecaSboProjeto, IServicoApiDeExtratoBancarioOnline servicoApiDeExtratoBancarioOnline, 
        IServicoLogCadastro servicoLogCadastro, IServicoDeExtratoBancario servicoDeExtratoBancario, IEmpresaLogada empresaLogada, IServicoCertificado servicoCertificado, 
        IServicoVanOnlineApi servicoVanOnlineApi, ITodasListaDeSelecao<CodigoTransacao> listaDeSelecaSboCodigoTransacao, ITodasListaDeSelecao<ContaBancariaDaEmpresa> listaDeSelecaContaBancariaDaEmpresa, 
        ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario, ITodasListaDeSelecao<Filial> listaDeSelecaoFilial, ITodosOsProcessamentoExtratoHistorico todosOsProcessamentoExtratoHistorico,
        ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa, ITodasAsContaContabilDoSap todasAsContaContabilDoSap, IDetalhesDaEmpresa detalhesDaEmpresa)
    {
        // Must run first: every control referenced below (cmdOK, tbcRetornoBancario, cmdAdicionar)
        // is created here, and touching them earlier would dereference null.
        InitializeComponent();

        _permissao = permissao;
        // The read-only check for statement reconciliation runs before any data is fetched, so a
        // user without it does not trigger the loads that follow.
        _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura, true);
        _servicoDeProcessamentoDeExtrato = servicoDeProcessamentoDeExtrato;
        _servicoDeExtratoConfiguracao = servicoDeExtratoConfiguracao;
        _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
        _todasContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
        _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
        // Company details are read once here and kept as a value, not the service, so the form
        // works from what was current when it opened.
        _detalhesDaEmpresa = detalhesDaEmpresa.Obter();
        _itensDoFormulario = todosOsSboItensDeFormulario.ObterTodos();
        _fabricaDeOrigemDeImportacaoDeExtratoApi = fabricaDeOrigemDeImportacaoDeExtratoApi;
        _listaDeSelecaoParaUsuarioSap = listaDeSelecaoParaUsuarioSap;
        _listaDeSelecaoParaContaBancariaSap = listaDeSelecaoParaContaBancariaSap;
        _todosOsEnumeradores = todosOsEnumeradores;
        _listaDeSelecaoParaExtratoConfiguracao = listaDeSelecaoParaExtratoConfiguracao;
        _todasAsFiliais = todasAsFiliais;
        _todosOsBancos = todosOsBancos;
        _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
        _listaDeSelecaSboCentroDeCusto = listaDeSelecaSboCentroDeCusto;
        _listaDeSelecaSboProjeto = listaDeSelecaSboProjeto;
        _servicoApiDeExtratoBancarioOnline = servicoApiDeExtratoBancarioOnline;
        _servicoLogCadastro = servicoLogCadastro;
        _servicoDeExtratoBancario = servicoDeExtratoBancario;
        _empresaLogada = empresaLogada;
        _servicoCertificado = servicoCertificado;
        _servicoVanOnlineApi = servicoVanOnlineApi;
        _listaDeSelecaSboCodigoTransacao = listaDeSelecaSboCodigoTransacao;
        _listaDeSelecaContaBancariaDaEmpresa = listaDeSelecaContaBancariaDaEmpresa;
        _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
        _listaDeSelecaoFilial = listaDeSelecaoFilial;
        _todosOsProcessamentoExtratoHistorico = todosOsProcessamentoExtratoHistorico;

        // Closing is wrapped so that any exception raised while the form closes is shown to the
        // user instead of escaping the event handler.
        cmdOK.Click += (_, _) =>
        {
            try
            {
                Close();
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        };
        // Anchoring to all four sides makes the tab control grow and shrink with the form.
        tbcRetornoBancario.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;

        // The null-forgiving operator only silences the compiler warning; the configuration list
        // is filled here, before PreparaTela runs.
        _todoExtratoConfiguracao = _servicoDeExtratoConfiguracao!.ObterTodos();

        PreparaTela();
        // The add button's menu is built after the screen is prepared and after the import source
        // factory is available.
        CriarMenusParaNovosProcessamentoDeExtrato();

        // Only the general refresh rule is applied at start; the reconciliation refresh button
        // keeps its designer visibility until the first tab click runs
        // MostarEsconderAtualizarReconciliacoes.
        MostarEsconderAtualizar(tbcRetornoBancario.SelectedTabPageIndex);

        // Subscribed last so no tab click handling can run while the constructor is still setting
        // the form up.
        tbcRetornoBancario.Click += tbcRetornoBancario_Click;
    }

    /// <summary>
    /// Resets selection and focus on the grid of whichever tab is now selected, then updates which
    /// refresh button is visible. An index outside the three known tabs skips the switch but still
    /// goes through the visibility update.
    /// </summary>
    private void tbcRetornoBancario_Click(object sender, EventArgs e)
    {
        try
        {
            switch (tbcRetornoBancario.SelectedTabPageIndex)
            {
                case TabAberta:
                    ViewAbertas.ClearSelection();
                    // Essa parte daqui tem um problema, quando clicamos na aba seleciona a segunda linha e volta para a primeira,
                    // pq o componente nao atualiza o flag primeira linha selecionada descartando os dados apresentados na tela
                    ViewAbertas.FocusedRowHandle = 1;
                    ViewAbertas.FocusedRowHandle = 0; // volta e seleciona o primeiro
                    break;
                case TabProcessamento:
                    ViewProcessadas.ClearSelection();
                    ViewProcessadas.FocusedRowHandle = 1;
                    ViewProcessadas.FocusedRowHandle = 0; // volta e seleciona o primeiro
                    break;
                case TabConciliada:
                    ViewConciliadas.ClearSelection();
                    ViewConciliadas.FocusedRowHandle = 1;
                    ViewConciliadas.FocusedRowHandle = 0; // volta e seleciona o primeiro
                    break;
            }

            // Runs for every tab so that leaving the Reconciled tab hides its refresh button and
            // restores the general one.
            MostarEsconderAtualizarReconciliacoes(tbcRetornoBancario.SelectedTabPageIndex);
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    /// <summary>
    /// On the Reconciled tab the general refresh button is hidden and the reconciliation refresh is
    /// shown instead. That button is placed in the undo button's column and the general refresh
    /// button's row. On any other tab the reconciliation refresh is hidden and the general refresh
    /// follows that tab's rule again.
    /// </summary>
    private void MostarEsconderAtualizarReconciliacoes(int ePageIndex)
    {
        if (ePageIndex != TabConciliada)
        {
            MostarEsconderAtualizar(ePageIndex);
            cmdAtualizarReconciliacao.Visible = false;
            return;
        }

        cmdAtualizar.Visible = false;
        cmdAtualizarReconciliacao.Visible = true;
        cmdAtualizarReconciliacao.Location = new Point(cmdDesfazerReconciliacao.Location.X, cmdAtualizar.Location.Y);
    }

    /// <summary>
    /// Builds the popup menu for the add button, in order: file selection, import of everything,
    /// one entry per registered API import source, and optionally a simulated-return submenu. A
    /// plain left click on the button opens the menu at the cursor.
    /// </summary>
    private void CriarMenusParaNovosProcessamentoDeExtrato()
    {
        var menu = new ContextMenuStrip();
        
        cmdAdicionar.ContextMenuStrip = menu;
        // Same instance as menu; items are added through this reference.
        var menuNovo = cmdAdicionar.ContextMenuStrip;
        
        var menuItemSelecionarArquivo = menuNovo.Items.Add("Selecionar Arquivo", Resources.Text);
        menuItemSelecionarArquivo.Click += menuItemSelecionarArquivo_Click;

        menuNovo.Items.Add("Importar Todos", Resources.PrintPreviewHS).Click += menuItemImportacaoAutomatica_Click;

        // MontaLista fills the factory's source collection and must run before the loop below
        // reads it, otherwise no API source entries would be added.
        _fabricaDeOrigemDeImportacaoDeExtratoApi.MontaLista();
        // Each entry's Value is one import source; items appear in the collection's enumeration
        // order.
        foreach (var origemDeImportacaoDeExtratoApi in _fabricaDeOrigemDeImportacaoDeExtratoApi.OrigemDeImportacaoDeExtratoApi)
            IncluirOrigemDeImportacaoDeExtratoApi(menuNovo, origemDeImportacaoDeExtratoApi.Value);
        // Added after the real sources so the simulation submenu is always the last item when it
        // is enabled.
        IncluirMenuDeImportacaoComRetornoSimuladoSeNecessario(menuNovo);

        cmdAdicionar.ContextMenuStrip = menuNovo;
        // The menu is normally shown on right click; this makes a left click show it too, at the
        // current mouse position.
        cmdAdicionar.Click += (_, _) => cmdAdicionar.ContextMenuStrip!.Show(Cursor.Position);
    }

    /// <summary>
    /// Adds one menu item for an import source. All such items share one click handler, which finds
    /// the chosen source through the item's Tag.
    /// </summary>
    private void IncluirOrigemDeImportacaoDeExtratoApi(ContextMenuStrip menuOrigemDeImportacao,
        OrigemDeImportacaoDeExtratoApi origemDeImportacaoDeExtratoApi)
    {
        var itemMenu = menuOrigemDeImportacao.Items.Add(origemDeImportacaoDeExtratoApi.DescricaoApi,
            ObterImagemParaOMenu(origemDeImportacaoDeExtratoApi), origemDaImportacaoDeExtratoApiMenu_Click);
        // The Tag is the only link from the clicked item back to its source; the click handlers
        // cast it back to OrigemDeImportacaoDeExtratoApi.
        itemMenu.Tag = origemDeImportacaoDeExtratoApi;
    }

    /// <summary>
    /// Picks the icon from the source's communication type. Txt, Xml and Json each have an icon,
    /// and any other type gives null, so the item shows text only.
    /// </summary>
    private static Image? ObterImagemParaOMenu(OrigemDeImportacaoDeExtratoApi origemDeImportacaoDeExtratoApi) =>
        origemDeImportacaoDeExtratoApi.TipoDeComunicacao switch
        {
            TipoDeComunicacaoEnum.Txt => Resources.Text,
            TipoDeComunicacaoEnum.Xml => Resources.Xml,
            TipoDeComunicacaoEnum.Json => Resources.Json,
            _ => null
        };

    /// <summary>
    /// Imports statements from one API source. Order: the sender is checked, the user needs full
    /// permission, and the parameter dialog must be confirmed. Only then does the import run on a
    /// BackgroundWorker while a modal progress dialog is shown.
    /// </summary>
    private void origemDaImportacaoDeExtratoApiMenu_Click(object? sender, EventArgs e)
    {
        try
        {
            // Guards the cast below; a click from anything but a menu item is reported as an
            // invalid import source.
            if (sender is not ToolStripMenuItem menuAcionado) throw new Exception("O menu que foi clicado não uma origem de importação válida");
            
            // Requires full permission on ConciliacaoDePagamentoNovo, which is a different
            // security item from the read-only check in the constructor.
            _permissao!.TemPermisssao(Seguranca.ConciliacaoDePagamentoNovo, TipoDePermissaoEnum.Completa, true);

            // The import service takes a list, so the single chosen source is wrapped in a
            // one-element list; a Tag of another type makes the cast throw, and that is reported
            // by the catch below.
            var origemDaImportacao = new List<OrigemDeImportacaoDeExtratoApi>
                {(OrigemDeImportacaoDeExtratoApi)menuAcionado.Tag};

            var worker = new BackgroundWorker();
            // The progress form is bound to the worker before it starts, so the progress reported
            // during the import reaches this dialog.
            var formBarraDeProgesso = new FormBarraDeProgresso(worker, decimal.One.To<int>());
            Exception? excessao = null;
            var request = new ParamImportacaoExtratoWebServiceForm(origemDaImportacao);
            // Cancelling the parameter dialog is turned into an exception, so it ends as an error
            // message and still reaches the finally block that refreshes the filters.
            if (request.ShowDialog(this) != DialogResult.OK)
                throw new Exception("Operação de importação cancelada!");
            
            Cursor.Current = Cursors.WaitCursor;
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            // DoWork runs off the UI thread. An exception from the import is kept in the captured
            // variable, because an exception thrown inside DoWork does not reach this handler's
            // catch on its own.
            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    // Progress callbacks (current, total, message) are forwarded to the worker,
                    // which feeds the progress dialog.
                    _servicoDeProcessamentoDeExtrato.Importar(null, string.Empty, origemDaImportacao,
                        (progresso, total, mensagem) => { worker.StepProgress(progresso, total, mensagem); });
                }
                catch (Exception exception)
                {
                    excessao = exception;
                }
            };
            // The worker starts before the modal dialog opens; ShowDialog then blocks this
            // handler, so the captured exception is only read once the dialog has closed.
            worker.RunWorkerAsync();
            formBarraDeProgesso.ShowDialog(this);
            
            // A failure captured on the worker thread is rethrown here on the UI thread, so it
            // goes through the same error display as failures before the import.
            if (excessao != null) throw excessao;
                
            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
        finally
        {
            // Runs on success, cancellation and failure alike: the cursor is restored and the
            // filters are reapplied, so the grids show whatever the import managed to save.
            Cursor.Current = Cursors.Default;
            AplicarFiltros();
        }
    }

    /// <summary>
    /// Adds a submenu for importing with simulated API returns, with one item per import source,
    /// but only when TravaDeSimulacaoDeApi reports simulation as enabled; otherwise the menu is
    /// left unchanged.
    /// </summary>
    private void IncluirMenuDeImportacaoComRetornoSimuladoSeNecessario(ContextMenuStrip menuNovo)
    {
        if (!TravaDeSimulacaoDeApi.Habilitada()) return;

        var menuSimulacao = new ToolStripMenuItem("Importar com retorno simulado");
        // Mirrors IncluirOrigemDeImportacaoDeExtratoApi: each item carries its source in Tag and
        // shares one click handler.
        _fabricaDeOrigemDeImportacaoDeExtratoApi.OrigemDeImportacaoDeExtratoApi
            .Select(origem =>
            {
                var item = new ToolStripMenuItem(origem.Value.DescricaoApi, ObterImagemParaOMenu(origem.Value),
                    origemDaImportacaoComRetornoSimuladoMenu_Click);
                item.Tag = origem.Value;
                return item;
            })
            .ToList()
            .ForEach(item => menuSimulacao.DropDownItems.Add(item));

        menuNovo.Items.Add(menuSimulacao);
    }

    /// <summary>
    /// Same checks and parameter dialog as the real import, followed by a second dialog that
    /// chooses the returns to simulate. The import then runs directly on the UI thread, with no
    /// background worker or progress dialog.
    /// </summary>
    private void origemDaImportacaoComRetornoSimuladoMenu_Click(object? sender, EventArgs e)
    {
        try
        {
            if (sender is not ToolStripMenuItem menuAcionado) throw new Exception("O menu que foi clicado não uma origem de importação válida");

            _permissao!.TemPermisssao(Seguranca.ConciliacaoDePagamentoNovo, TipoDePermissaoEnum.Completa, true);

            var origemDaImportacao = new List<OrigemDeImportacaoDeExtratoApi>
                {(OrigemDeImportacaoDeExtratoApi)menuAcionado.Tag};

            var request = new ParamImportacaoExtratoWebServiceForm(origemDaImportacao);
            if (request.ShowDialog(this) != DialogResult.OK) throw new Exception("Operação de importação cancelada!");

            // SolicitarRetornos returns null when the user cancels; this is treated like
            // cancelling the parameter dialog.
            var tiposParaSimular = FormRetornoSimuladoDeApi.SolicitarRetornos(this,
                "Importação de extrato com retorno simulado");
            if (tiposParaSimular == null) throw new Exception("Operação de importação cancelada!");

            Cursor.Current = Cursors.WaitCursor;
            // Called synchronously, so the form stays unresponsive, showing only the wait cursor,
            // until the simulated import returns or throws.
            ImportarComRetornoSimulado(origemDaImportacao, tiposParaSimular);
            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
        finally
        {
            // As in the real import, the cursor is reset and the filters are reapplied whether the
            // import succeeded, was cancelled or failed.
            Cursor.Current = Cursors.Default;
            AplicarFiltros();
        }
    }
}
