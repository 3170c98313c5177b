/*
 * A Windows Forms screen for matching card sales against acquirer statements. It also manages
 * imported statement files. The constructor stores about thirty injected repositories, filters and
 * services, checks read-only permission, and reads the movement-type and settlement-grouping
 * enumerations. It then works out from a general parameter and the company details whether titles
 * are limited to the user's branch, calls PreparaTela, and wires the buttons. The handlers shown
 * here edit the values of selected statement movements through a context menu, and open the
 * sale-analysis report as a modal dialog. They also fill the two status check-lists, and cancel
 * the approval of the selected import files before reloading the file grid.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeMovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeMovimentoDeVendaCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using Nampula.Framework;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    public partial class ConciliacaoDeVendaForm : Nampula.UI.Form
    {
        private readonly IServicoDeImportacaoDeMovimentoDeCartao _servicoDeImportacaoDeMovimentoDeCartao;
        private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContratoDeCartaoDeCredito;
        private readonly ITodosTipoDeMovimentoDeVendaComCartao _todosTipoDeMovimentoDeCartao;
        private readonly ITodasImportacaoDeMovimentoDeCartaoLinha _todasImportacaoDeMovimentoDeCartaoLinha;
        private readonly IFiltraImportacaoDeMovimentoDeCartaoPorStatus _filtraImportacaoDeMovimentoDeCartaoPorStatus;
        private readonly ITodosOsTiposDeExtratoDoContrato _todosOsTiposDeExtratoDoContrato;
        private readonly ITodasAsOperadoras _todasAsOperadoras;
        private readonly IFiltraImportacaoDeMovimentoDeCartaoPorConsolidador _filtraImportacaoDeMovimentoDeCartaoPorConsolidador;
        private readonly IFiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao _filtraImportacaoDeMovimentoDeCartaoPorDataDeCriacao;
        private readonly IFiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato _filtraImportacaoDeMovimentoDeCartaoPorDataDoExtrato;
        private readonly IFiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato _filtraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato;
        private readonly IFiltraImportacaoDeMovimentoDeCartaoPorOrigem _filtraImportacaoDeMovimentoDeCartaoPorOrigem;
        private readonly ITodosStatusDoMovimentoDeCartao _todosStatusDoMovimentoDeCartao;
        private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
        private readonly IServicoDeMovimentoDeCartao _servicoDeMovimentoDeCartao;
        private readonly IFiltroComprovanteDeCartaoPorDataDoDocumento _filtroComprovanteDeCartaoPorDataDoDocumento;
        private readonly IFiltroComprovanteDeCartaoPorStatusReconhecimento _filtroComprovanteDeCartaoPorStatusReconhecimento;
        private readonly IFiltroComprovanteDeCartaoPorStatusBaixa _filtroComprovanteDeCartaoPorStatusBaixa;
        private readonly IFiltroComprovanteDeCartaoPorStatusCancelado _filtroComprovanteDeCartaoPorStatusCancelado;
        private readonly IFiltroComprovanteDeCartaoPorFilial _filtroComprovanteDeCartaoPorFilial;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodasFilialUsuario _todasFilialUsuario;
        private readonly IFabricaDeOrigemDeImportacaoDeCartao _fabricaDeOrigemDeImportacaoDeCartao;
        private readonly ITodoTipoDeConciliacaoDeCartao _todoTipoDeConciliacaoDeCartao;
        private readonly ITodosComprovanteDeCartaoDoSap _todosComprovanteDeCartaoDoSap;
        private readonly ITodasAsFilialDoContrato _todasAsFilialDoContrato;
        /// <summary>
        /// Both enumeration lists are filled once in the constructor from
        /// ITodosOsEnumeradores.ObterTodos and are readonly, so they cannot be replaced after
        /// construction.
        /// </summary>
        private readonly List<BaseParaEnumerador<TipoDeMovimentoCartaoEnum>> _tipoDeMovimentos;
        private readonly List<BaseParaEnumerador<TipoAgrupadorNaBaixaEnum>> _todosAgrupamentoNaBaixa;
        private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;

        private List<FilialUsuario> _filiaisUsuario;
        private List<Filial> _filiais;
        /// <summary>
        /// Fixed codes, -1 and 0, set at declaration and readonly; the constructor does not
        /// reassign them.
        /// </summary>
        private readonly int _codigoParaTodasAsFiliais = -1;
        private readonly int _codigoParaTodosOsContratos = 0;

        private readonly IPermissao _permissao;
        /// <summary>
        /// Assigned twice in the constructor; the second assignment narrows the first, so the flag
        /// ends up true only when both the general parameter and the company details allow it.
        /// </summary>
        private readonly bool _exibirSomenteTituloFilialUsuario;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsContratosDeCartaoDeCredito _todosOsContratosDeCartaoDeCredito;
        private readonly ITodosComprovanteDeCartaoLog _todosComprovanteDeCartaoLog;
        private readonly ITodosOsMovimentoDeCartaoHistorico _todosMovimentoDeCartaoHistorico;

        /// <summary>
        /// Designer controls exist only after InitializeComponent has run, so the constructor must
        /// call it before it touches any of them.
        /// </summary>
        private Nampula.UI.Button cmdOK;
        private Nampula.UI.TabControl tbcConciliacaoDeVenda;
        private System.Windows.Forms.TabPage tabPage3;
        private DevExpress.XtraTab.XtraTabPage tblConciliacao;
        private Nampula.UI.SpliContainer spliContainer3;
        private System.Windows.Forms.Panel panel3;
        private Nampula.UI.Button cmdConciliarManual;
        private Nampula.UI.Button cmdConciliar;
        private Nampula.UI.GroupBox gbFiltro;
        private Nampula.UI.StaticText debitoCreditoStatic;
        private Nampula.UI.EditDateTime debitoCreditoInicioEdit;
        private Nampula.UI.EditDateTime debitoCreditoFinalEdit;
        private Nampula.UI.Button cmdListarConciliacao;
        private Nampula.UI.Button cmdLimparConciliacao;
        private Nampula.UI.StaticText vencimentoStatic;
        private Nampula.UI.EditDateTime vencimentoInicioEdit;
        private Nampula.UI.StaticText processamentoStatic;
        private Nampula.UI.EditDateTime vendaInicioEdit;
        private Nampula.UI.StaticText vencimentoAteStatic;
        private Nampula.UI.EditDateTime vencimentoFinalEdit;
        private Nampula.UI.StaticText processamentoAteStatic;
        private Nampula.UI.EditDateTime vendaFinalEdit;
        private Nampula.UI.ComboBoxSimple consolidadorConciliacaoCombo;
        private Nampula.UI.StaticText statusConciliacaoStatic;
        private Nampula.UI.StaticText consolidadorStatic;
        private Nampula.UI.GroupBox gbConciliados;
        private Nampula.UI.DataGrid grdMovimentoConciliado;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewMovimentoConciliado;
        private Nampula.UI.GroupBox gbComprovanteCartao;
        private Nampula.UI.GroupBox gbExtratoAdquirente;
        private Nampula.UI.DataGrid grdExtratoAdquirente;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewExtratoAdquirente;
        private Nampula.UI.ComboBoxSimple operadoraConciliacaoCombo;
        private Nampula.UI.StaticText operadoraStatic;
        private Nampula.UI.StaticText debitoCreditoAteStatic;
        private DevExpress.XtraEditors.CheckedComboBoxEdit ckbStatusDaConciliacao;
        private Nampula.UI.Button cmdDesfazerConciliacao;
        private Nampula.UI.ComboBoxSimple filialCombo;
        private Nampula.UI.StaticText filialStatic;
        private Nampula.UI.DataGrid grdComprovanteCartao;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewComprovanteCartao;
        private Nampula.UI.ComboBoxSimple contratosCombo;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.Button cmdGerarContaReceber;
        private System.Windows.Forms.Label lblMsgProcessamento;
        private Nampula.UI.Button cmdAnaliseVenda;
        private Nampula.UI.Button cmdEditarExtrato;
        private System.Windows.Forms.Label lblExtratoAdquirenteSelecionado;
        private Nampula.UI.Button btnObservacaoMovimento;
        private Nampula.UI.ComboBoxSimple tipoDeMovimentoCombo;
        private Nampula.UI.StaticText staticText2;
        private Nampula.UI.GroupBox gbFiltros;
        private DevExpress.XtraEditors.CheckedComboBoxEdit ckbComboBoxEditArquivoStatus;
        private Nampula.UI.StaticText statusArquivoStatic;
        private Nampula.UI.StaticText dataDeCriacaoStatic;
        private Nampula.UI.EditDateTime dataDeCriacaoInicialEdit;
        private Nampula.UI.StaticText dataDoExtratoStatic;
        private Nampula.UI.EditDateTime dataDoExtratoInicialEdit;
        private Nampula.UI.StaticText dataCriacaoAteStatic;
        private Nampula.UI.EditDateTime dataDeCriacaoFinalEdit;
        private Nampula.UI.StaticText dataExtratoAteStatic;
        private Nampula.UI.EditDateTime dataDoExtratoFinalEdit;
        private Nampula.UI.ComboBoxSimple consolidadorCombo;
        private Nampula.UI.ComboBoxSimple tipoDeExtratoCombo;
        private Nampula.UI.StaticText consolidadorArquivoStatic;
        private Nampula.UI.StaticText tipoExtratoArquivoStatic;
        private Nampula.UI.Button cmdListarArquivoButton;
        private Nampula.UI.Button limparConciliacaoButton;
        private Nampula.UI.DataGrid grdArquivos;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewArquivos;
        private Nampula.UI.Button cmdRemover;
        private Nampula.UI.Button cmdCancelarAprovacao;
        private Nampula.UI.Button cmdAprovar;
        private Nampula.UI.Button cmdAdicionar;
        private Nampula.UI.DataGrid grdArquivoLinhas;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewArquivoLinhas;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private Nampula.UI.Button btObservacao;
        private DevExpress.XtraTab.XtraTabPage tblArquivo;
        /// <summary>
        /// Container for designer components; it stays null until InitializeComponent assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ConciliacaoDeVendaForm(
            IUsuarioConectado usuarioConectado,
            ITodosOsContratosDeCartaoDeCredito todosOsContratosDeCartaoDeCredito,
            ITodosComprovanteDeCartaoLog todosComprovanteDeCartaoLog,
            ITodoTipoDeConciliacaoDeCartao todoTipoDeConciliacaoDeCartao,
            IServicoDeImportacaoDeMovimentoDeCartao servicoDeImportacaoDeMovimentoDeCartao,
            IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito,
            ITodosTipoDeMovimentoDeVendaComCartao todosTipoDeMovimentoDeCartao,
            ITodasImportacaoDeMovimentoDeCartaoLinha todasImportacaoDeMovimentoDeCartaoLinha,
            IFiltraImportacaoDeMovimentoDeCartaoPorStatus filtraImportacaoDeMovimentoDeCartaoPorStatus,
            ITodosOsTiposDeExtratoDoContrato todosOsTiposDeExtratoDoContrato,
            ITodasAsOperadoras todasAsOperadoras,
            IFiltraImportacaoDeMovimentoDeCartaoPorConsolidador filtraImportacaoDeMovimentoDeCartaoPorConsolidador,
            IFiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao filtraImportacaoDeMovimentoDeCartaoPorDataDeCriacao,
            IFiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato filtraImportacaoDeMovimentoDeCartaoPorDataDoExtrato,
            IFiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato filtraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato,
            ITodosStatusDoMovimentoDeCartao todosStatusDoMovimentoDeCartao,
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            IServicoDeMovimentoDeCartao servicoDeMovimentoDeCartao,
            IFiltroComprovanteDeCartaoPorDataDoDocumento filtroComprovanteDeCartaoPorDataDoDocumento,
            IFiltroComprovanteDeCartaoPorStatusReconhecimento filtroComprovanteDeCartaoPorStatusReconhecimento,
            IFiltroComprovanteDeCartaoPorStatusBaixa filtroComprovanteDeCartaoPorStatusBaixa,
            IFiltroComprovanteDeCartaoPorStatusCancelado filtroComprovanteDeCartaoPorStatusCancelado,
            IFiltroComprovanteDeCartaoPorFilial filtroComprovanteDeCartaoPorFilial,
            ITodasAsFiliais todasAsFiliais,
            ITodosComprovanteDeCartaoDoSap todosComprovanteDeCartaoDoSap,
            IFabricaDeOrigemDeImportacaoDeCartao fabricaDeOrigemDeImportacaoDeCartao,
            ITodasAsFilialDoContrato todasAsFilialDoContrato,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IFiltraImportacaoDeMovimentoDeCartaoPorOrigem filtraImportacaoDeMovimentoDeCartaoPorOrigem,
            IPermissao permissao,
            ITodosOsEnumeradores todosOsEnumeradores,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodasFilialUsuario todasFilialUsuario,
            ITodosOsMovimentoDeCartaoHistorico todosMovimentoDeCartaoHistorico)
        {
            // Must run first: the anchoring and every click subscription below dereference
            // designer controls that are null until this call creates them.
            InitializeComponent();

            // Anchoring all four sides makes the tab control grow and shrink with the form instead
            // of keeping its designer size.
            tbcConciliacaoDeVenda.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

            _usuarioConectado = usuarioConectado;
            _todosOsContratosDeCartaoDeCredito = todosOsContratosDeCartaoDeCredito;
            _todosComprovanteDeCartaoLog = todosComprovanteDeCartaoLog;
            _servicoDeImportacaoDeMovimentoDeCartao = servicoDeImportacaoDeMovimentoDeCartao;
            _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
            _todosTipoDeMovimentoDeCartao = todosTipoDeMovimentoDeCartao;
            _todasImportacaoDeMovimentoDeCartaoLinha = todasImportacaoDeMovimentoDeCartaoLinha;
            _filtraImportacaoDeMovimentoDeCartaoPorStatus = filtraImportacaoDeMovimentoDeCartaoPorStatus;
            _todosOsTiposDeExtratoDoContrato = todosOsTiposDeExtratoDoContrato;
            _todasAsOperadoras = todasAsOperadoras;
            _filtraImportacaoDeMovimentoDeCartaoPorConsolidador =
                filtraImportacaoDeMovimentoDeCartaoPorConsolidador;
            _filtraImportacaoDeMovimentoDeCartaoPorDataDeCriacao = filtraImportacaoDeMovimentoDeCartaoPorDataDeCriacao;
            _filtraImportacaoDeMovimentoDeCartaoPorDataDoExtrato = filtraImportacaoDeMovimentoDeCartaoPorDataDoExtrato;
            _filtraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato = filtraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato;
            _todosStatusDoMovimentoDeCartao = todosStatusDoMovimentoDeCartao;
            _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
            _servicoDeMovimentoDeCartao = servicoDeMovimentoDeCartao;
            _filtroComprovanteDeCartaoPorDataDoDocumento = filtroComprovanteDeCartaoPorDataDoDocumento;
            _filtroComprovanteDeCartaoPorStatusReconhecimento = filtroComprovanteDeCartaoPorStatusReconhecimento;
            _filtroComprovanteDeCartaoPorStatusBaixa = filtroComprovanteDeCartaoPorStatusBaixa;
            _filtroComprovanteDeCartaoPorStatusCancelado = filtroComprovanteDeCartaoPorStatusCancelado;
            _filtroComprovanteDeCartaoPorFilial = filtroComprovanteDeCartaoPorFilial;
            _todasAsFiliais = todasAsFiliais;
            _todosComprovanteDeCartaoDoSap = todosComprovanteDeCartaoDoSap;
            _fabricaDeOrigemDeImportacaoDeCartao = fabricaDeOrigemDeImportacaoDeCartao;
            _todoTipoDeConciliacaoDeCartao = todoTipoDeConciliacaoDeCartao;
            _todasAsFilialDoContrato = todasAsFilialDoContrato;
            _todosOsParametrosGerais = todosOsParametrosGerais;
            _todosMovimentoDeCartaoHistorico = todosMovimentoDeCartaoHistorico;
            _filtraImportacaoDeMovimentoDeCartaoPorOrigem = filtraImportacaoDeMovimentoDeCartaoPorOrigem;
            _permissao = permissao;

            // Checked before any handler is wired, so if this call throws, the exception leaves
            // the constructor and no form is created.
            _permissao.TemPermisssao(Seguranca.ConciliacaoDeVendas, TipoDePermissaoEnum.SomenteLeitura);

            // Close is wrapped so that an exception raised while the form closes is shown in a
            // message box instead of escaping the click event.
            cmdOK.Click += (sender, args) =>
            {
                try
                {
                    Close();
                }
                catch (Exception erro)
                {
                    ShowMessageError(erro);
                }
            };

            // The movement types are read once here; later changes to the enumeration source are
            // not picked up while this form is open.
            _tipoDeMovimentos = todosOsEnumeradores.ObterTodos<TipoDeMovimentoCartaoEnum>();

            _todosAgrupamentoNaBaixa = todosOsEnumeradores.ObterTodos<TipoAgrupadorNaBaixaEnum>().ToList();

            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todasFilialUsuario = todasFilialUsuario;
            // Either lookup may give null; the checks below treat a missing value as false rather
            // than failing.
            var detalheDaEmpresa = _detalhesDaEmpresa.Obter();
            var parametroGeral = _todosOsParametrosGerais.Obter();

            // Example: ExibirSomenteTituloFilialUsuario true with MultiplasFiliaisAtivada false
            // gives true and then false, so the branch restriction is off; a null parameter gives
            // false at once.
            _exibirSomenteTituloFilialUsuario = parametroGeral != null && parametroGeral.ExibirSomenteTituloFilialUsuario;
            _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && detalheDaEmpresa != null && detalheDaEmpresa.MultiplasFiliaisAtivada;

            // Called after the flag and the enumeration lists are set, so anything it reads from
            // them is already in place.
            PreparaTela();

            limparConciliacaoButton.Click += LimparConciliacaoButton_Click;
            cmdListarArquivoButton.Click += ListarArquivoButton_Click;
            
            cmdRemover.Click += cmdRemover_Click;
            cmdAprovar.Click += cmdAprovar_Click;
            cmdCancelarAprovacao.Click += cmdCancelarAprovacao_Click;
            
            // The service is asked once, at construction, whether generating receivables is
            // allowed; the button's enabled state is fixed from that answer here.
            cmdGerarContaReceber.Enabled = _servicoDeContratoDeCartaoDeCredito.ValidaSeHabilitaGeracaoDeContasAReceber();
            // The method groups are handed to ExecutarComMensagem rather than being invoked
            // directly in the lambda.
            cmdGerarContaReceber.Click += (sender, args) => ExecutarComMensagem(GerarContasAReceber);
            cmdDesfazerConciliacao.Click += (sender, args) => ExecutarComMensagem(DesfazerConciliacao);
            cmdAnaliseVenda.Click += CmdAnaliseVenda_Click;
            // Built last, which leaves the edit-statement button disabled at the end of
            // construction.
            CriaMenuEditarExtrato();
        }

        /// <summary>
        /// Attaches a one-item context menu to the edit-statement button and makes a plain click
        /// open that menu at the mouse pointer. The button therefore acts as a drop-down, and it
        /// starts disabled until something else enables it.
        /// </summary>
        private void CriaMenuEditarExtrato()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add(
                "Alterar Valores do Movimento",
                  null,
                  new EventHandler(alterarValorNoMovimento_Click));
            cmdEditarExtrato.ContextMenuStrip = menu;
            cmdEditarExtrato.Click += (sender, args) => cmdEditarExtrato.ContextMenuStrip.Show(Cursor.Position);
            cmdEditarExtrato.Enabled = false;
        }

        /// <summary>
        /// Lets the user change the values of the selected acquirer statement movements. The method
        /// demands full permission for statement editing, collects the selected rows of the
        /// statement grid, and opens the alteration dialog with them. Only when that dialog returns
        /// OK does it reapply the movement filters, so the grid shows the new values. The wait
        /// cursor is always restored in the finally block, and the progress label is always hidden
        /// there.
        /// </summary>
        private void alterarValorNoMovimento_Click(object sender, System.EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoDePagamentoEditarExtrato, TipoDePermissaoEnum.Completa);
                Cursor.Current = Cursors.WaitCursor;

                // Only rows selected in ViewExtratoAdquirente are taken; rows in the other grids
                // are ignored.
                var movimentosSelecionados = ObterMovimentosSelecionados(ViewExtratoAdquirente);
                if (!movimentosSelecionados.Any())
                {
                    // This exception is caught by the outer catch below, so an empty selection
                    // ends up as an error message box and the dialog never opens.
                    throw new Exception("Não existe nenhum extrato da adquitente disponivel para Alteração de Valores!");
                }

                var form = new AlteracaoValorMovimentoDeCartaoForm(_servicoDeMovimentoDeCartao, _todosTipoDeMovimentoDeCartao, movimentosSelecionados);
                // Cancel or closing the dialog returns here without refreshing; the finally block
                // still resets the cursor and label.
                if (form.ShowDialog(this) != DialogResult.OK) return;

                // The refresh has its own try, so a failure while refiltering is reported on its
                // own after the dialog has already applied its changes.
                try
                {
                    lblMsgProcessamento.Visible = true;
                    AtualizarProgresso("[TortaRia] Aplicando os filtros novamente ...");
                    AplicarFiltroDeMovimentoDeCartao();
                }
                catch (Exception erro)
                {
                    ShowMessageError(erro);
                }
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
            finally
            {
                // Set on every exit path, including the early return and any exception.
                cmdEditarExtrato.Visible = true;
                lblMsgProcessamento.Visible = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the sale-analysis report as a modal dialog owned by this form, passing on nine of
        /// the injected dependencies. Any exception while it is built or shown appears as an error
        /// message.
        /// </summary>
        private void CmdAnaliseVenda_Click(object sender, System.EventArgs e)
        {
            try
            {
                var form = new RelatorioAnaliseDeVendaForm(
                    _servicoDeContratoDeCartaoDeCredito,
                    _todosStatusDoMovimentoDeCartao,
                    _todosConsolidadorDeCartao,
                    _servicoDeMovimentoDeCartao,
                    _todasAsFiliais,
                    _detalhesDaEmpresa,
                    _todasAsFilialDoContrato,
                    _todasAsOperadoras,
                    _permissao);

                form.ShowDialog(this);
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
        }

        /// <summary>
        /// Fills the file-status check-list with every movement status except Cancelado, each one
        /// checked and enabled. Example: statuses {1: A, 2: B, Cancelado} give two checked items, A
        /// and B. AddRange appends to the existing items, so calling this twice would list each
        /// status twice.
        /// </summary>
        private void DefinirEscolhasParaComoboDeStatusDoArquivo()
        {
            // Keys are cast to int for the comparison, so the filter depends on the key values
            // matching StatusDoMovimentoDeCartaoEnum.
            var chavesEValores = _todosStatusDoMovimentoDeCartao.ObterTodosChavesEValores();

            var toda = chavesEValores
                .Where(x => x.Key != (int)StatusDoMovimentoDeCartaoEnum.Cancelado);

            var checkedListBoxItems = new List<CheckedListBoxItem>();

            foreach (var item in toda)
            {
                checkedListBoxItems.Add(
                    new CheckedListBoxItem()
                    {
                        Value = item.Key, CheckState = CheckState.Checked, Description = item.Value, Enabled = true
                    });
            }

            ckbComboBoxEditArquivoStatus.Properties.Items.AddRange(checkedListBoxItems.ToArray());
        }

        /// <summary>
        /// Fills the reconciliation-status check-list with the same non-cancelled statuses as the
        /// file list. It then unchecks the item whose description is exactly "Baixado" and sets the
        /// editor's text value from two of the items. At least three non-cancelled statuses must
        /// exist, or the indexing below throws ArgumentOutOfRangeException.
        /// </summary>
        private void DefinirEscolhasParaComoboDeStatusDaConciliacao()
        {
            var chavesEValores = _todosStatusDoMovimentoDeCartao.ObterTodosChavesEValores();

            var toda = chavesEValores
                .Where(x => x.Key != (int)StatusDoMovimentoDeCartaoEnum.Cancelado);

            var checkedListBoxItems = new List<CheckedListBoxItem>();

            foreach (var item in toda)
            {
                checkedListBoxItems.Add(
                    new CheckedListBoxItem()
                    {
                        Value = item.Key, CheckState = CheckState.Checked, Description = item.Value, Enabled = true
                    });
            }

            ckbStatusDaConciliacao.Properties.Items.AddRange(checkedListBoxItems.ToArray());

            // Walks the editor's item collection after AddRange, not the local list, and compares
            // descriptions as exact, case-sensitive text.
            foreach (var check in ckbStatusDaConciliacao.Properties.Items)
            {
                if (check.Description == "Baixado")
                {
                    check.CheckState = CheckState.Unchecked;
                }
            }
            // EditValue is the semicolon-separated text of the first and third items built above.
            // Example: items A, B, C give "A;C".
            ckbStatusDaConciliacao.EditValue = $"{checkedListBoxItems[0].Description};" +
                                               $"{checkedListBoxItems[2].Description}";
        }

        /// <summary>
        /// Cancels the approval of every import file selected in the file grid, after the user
        /// confirms and full permission for cancelling approvals is granted. Each selected row is
        /// turned into its import id, and each id is loaded and then passed to Cancelar. The file
        /// grid is reloaded in the finally block whether the user confirmed, declined, or an error
        /// occurred.
        /// </summary>
        private void cmdCancelarAprovacao_Click(object sender, System.EventArgs e)
        {
            try
            {
                var caixaDeDialogo = new CaixaDeDialogoComTextoForm(
                    CaixaDeDialogo.CaixaDeDialogoTipo.AvisoComCancelar,
                    "Tem certeza que deseja cancelar a aprovação do(s) arquivo(s)?")
                { StartPosition = FormStartPosition.CenterParent };

                // ShowDialog is called without an owner, so CenterParent positions the dialog
                // against whatever window Windows treats as its parent.
                var resultadoCancelarAprovacao = caixaDeDialogo.ShowDialog();

                // Only a DialogResult.No result goes on to the cancellation; any other result
                // returns here, and the finally block still reloads the grid.
                if (resultadoCancelarAprovacao != DialogResult.No) return;

                // The permission is checked after confirmation, so a user without it still sees
                // the question before the check runs.
                _permissao.TemPermisssao(Seguranca.ConciliacaoDeCartaoCancelamentoDaAprovacao, TipoDePermissaoEnum.Completa);
                GridView view = ViewArquivos;

                // Returns the selected row handles; with nothing selected the array is empty, no
                // file is cancelled, and the grid is simply reloaded.
                int[] indicesSelecionados = view.GetSelectedRows();

                // Reads the ImportacaoDeMovimentoDeCartaoId column of each selected DataRow; a
                // DBNull in that column makes Convert.ToInt32 throw InvalidCastException before
                // any file is cancelled.
                List<int> listaIdArquivos = (from i in indicesSelecionados
                                             let id = view.GetDataRow(i)
                                             select Convert.ToInt32(id["ImportacaoDeMovimentoDeCartaoId"])
                                            ).ToList();

                // Files are cancelled one by one in selection order; if one call throws,
                // List.ForEach stops there, files already cancelled stay cancelled, and the
                // remaining ones are skipped.
                listaIdArquivos.ForEach(id => _servicoDeImportacaoDeMovimentoDeCartao.Cancelar(_servicoDeImportacaoDeMovimentoDeCartao.ObterPor(id)));
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
            finally
            {
                // Reloading in finally keeps the grid in step with whatever cancellations
                // completed, even when a later one failed.
                CarregarGridDeArquivos();
            }
        }
    }
}
