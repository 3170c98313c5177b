/*
 * A Windows Forms screen for payment orders: the user filters by contract, date range and status,
 * and the matching orders are split between an open tab and a processed tab. Each tab shows the
 * focused order's payments in a second grid. Buttons and a context menu create orders from a
 * contract's payments, add or remove payments, process, save files, cancel, remove and approve
 * orders. Each action checks a permission, calls a domain service and then lists again. The
 * contract chosen in the picker and the last chosen folder are the state the handlers share, and
 * the constructor must store the services and read the parameters before the grids, menu and
 * events are prepared.
 */
using Nampula.UI.Helpers.Extentions;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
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
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.OrdensDePagamento
{
    public partial class OrdemDePagamentoForm : Nampula.UI.Form
    {
        private readonly ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioPgto;
        private readonly IServicoDeOrdemDePagamento _servicoDeOrdemDePagamento;
        private static ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioDePgto;
        private readonly ITodosTipoDeTransferencia _todosTipoDeTransferencia;
        private static ITodosTipoSegmentoDeBoleto _todosTipoSegmentoDeBoleto;
        private static ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
        private readonly IFiltraOrdemDePagamentoPorContrato _filtraOrdemDePagamentoPorContrato;
        private readonly IFiltraOrdemDePagamentoPorData _filtraOrdemDePagamentoPorData;
        private readonly IFiltraOrdemDePagamentoPorStatus _filtraOrdemDePagamentoPorStatus;
        private static IServicoDoContrato _servicoDoContrato;
        private readonly ITodosOsBoletoStatus _todosOsBoletoStatus;
        private readonly ITodasAsSituacoesDoBoleto _todasAsSituacoesDoBoleto;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IServicoDeFilial _servicoDeFilial;
        /// <summary>
        /// Set only by the contract picker callback and cleared by CarregarFiltrosIniciais. The
        /// listing filter, payment inclusion and the contract link all read it, so a null value
        /// here means no contract filter and blocks inclusion.
        /// </summary>
        private ContratoBancarioDePagamento _contratoSelecionado;
        private List<KeyValuePair<int, string?>>? _dicionarioDeTodosOsContratos = null;
        private List<KeyValuePair<int, string?>> _meiosDePagamentos = null;
        /// <summary>
        /// The getter builds a new dictionary on every read, so callers may change the result
        /// without affecting later reads.
        /// </summary>
        private static Dictionary<int, string> ListaDeTipoDeInscricao => new()
        {
            [0] = "CPF",
            [1] = "CNPJ",
            [2] = "Outros"
        };
        private const int TabPageDeTransacoesAbertas = 0;
        private const int TabPageDeTransacoesProcessados = 1;
        private List<TipoDeTransferencia> _tiposDeTransferencias;
        private List<KeyValuePair<int, string>> _todosSegmentosDoBoleto;
        private List<KeyValuePair<int, string>> _todasFormasDePagamentoBanco;
        private List<KeyValuePair<int, string?>> _todosOsContratos;
        private readonly IServicoAdministracaoAprovacao _servicoAdministracaoAprovacao;
        /// <summary>
        /// The PIX key types, read once in the constructor from the enumerator service.
        /// </summary>
        private readonly List<BaseParaEnumerador<TipoChavePixEnum>> _tipoChavePix;
        /// <summary>
        /// True only when the general parameter asks for it and the company has multiple branches
        /// active. A missing parameter or missing company details yields false, because of the
        /// comparisons with true.
        /// </summary>
        private readonly bool _exibirSomenteTituloFilialUsuario;
        private readonly List<BaseParaEnumerador<TipoDaOrdemDePagamentoEnum>> _tiposDaOrdemPagamento;
        private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly IServicoAprovacaoPagamento _servicoAprovacaoPagamento;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodasFilialUsuario _todasFilialUsuario;
        private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
        /// <summary>
        /// Never null once the constructor has run: PreencherFilialDoUsuario starts it as an empty
        /// list and fills it only when the per-branch flag is on.
        /// </summary>
        private List<FilialUsuario> _filiaisUsuario;
        private readonly IPermissao _permissao;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
        private readonly ITodosOsCodigosDeMovimentoDeRemessa _todosOsCodigosDeMovimentoDeRemessa;
        private readonly ITodosOsTipoDeEndereco _todosOsTipoDeEndereco;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private readonly IServicoApiDePagamentoOnline _servicoApiDePagamentoOnline;
        private readonly IServicoPagamentoOnline _servicoPagamentoOnline;
        private readonly ITodasAsFilialDoContratoDePagamento _todasAsFilialDoContratoDePagamento;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IServicoApiDeDdaOnline _servicoApiDeDdaOnline;
        private readonly IServicoDeDda _servicoDeDda;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
        private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
        private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
        private readonly IServicoWebHook _servicoWebHook;
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _todasContasBancariasEmpresa;
        private readonly ITodasListaDeSelecao<ContratoBancarioDePagamento> _listaDeSelecaoParaContratoDePagamento;
        private AjudaExplorerWindwos _ajudaExplorerWindwos;
        /// <summary>
        /// Read once at construction and never null, since a missing parameter is replaced by a
        /// default instance. Its PermitirAlterarDiretorioRemessa value therefore stays fixed for
        /// the life of the form.
        /// </summary>
        private readonly Parametro _parametroDoPagamento;
        private readonly DetalheDaEmpresa _detalheDaEmpresa;
        private readonly ITodasListaDeSelecao<MeldeVel.Dominio.Parceiros.Parceiro> _todasListaDeSelecaoParceiro;
        private readonly IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
        /// <summary>
        /// The folder last picked in the save dialog. It is reused as the dialog's starting path
        /// and passed to Processar. It changes only when the payment parameters allow choosing a
        /// folder, so otherwise every call receives the empty string.
        /// </summary>
        private string _pastaAnterior = string.Empty;

        private IContainer components = null;
        /// <summary>
        /// The controls are referenced by PrepararTela and the handlers, so they must exist before
        /// the constructor's later steps, which is why InitializeComponent is called first.
        /// </summary>
        private Nampula.UI.StaticText totalSelecionadoTxt;
        private Nampula.UI.LinkedButton contractLinkedButton;
        private Nampula.UI.StaticText lblContract;
        private Nampula.UI.Button cmdOK;
        private Nampula.UI.TabControl tabRemessa;
        private XtraTabPage paginaEmAberto;
        private System.Windows.Forms.SplitContainer splitOpen;
        private Nampula.UI.DataGrid gridOrdemPagamentoAbertas;
        private GridView viewOrdemDePagamentoAbertas;
        private System.Windows.Forms.Panel panel1;
        private Nampula.UI.Button cmdProcess;
        private Nampula.UI.Button cmdAdd;
        private Nampula.UI.Button cmdRemove;
        private Nampula.UI.DataGrid gridTransacoesAbertas;
        private GridView ViewTransacoesAberta;
        private System.Windows.Forms.Panel panel3;
        private Nampula.UI.Button incluirPrevisoesButton;
        private Nampula.UI.Button removerPrevisoesButton;
        private XtraTabPage paginaProcessada;
        private System.Windows.Forms.SplitContainer splitProcessed;
        private Nampula.UI.DataGrid gridOrdemDePagamentoProcesssadas;
        private GridView viewOrdemDePagamentoProcessadas;
        private System.Windows.Forms.Panel panel2;
        private Nampula.UI.Button botaoDeCancelar;
        private Nampula.UI.Button cmdSaveFile;
        private Nampula.UI.DataGrid grdTransacoesProcessadas;
        private GridView ViewTransacoesProcessada;
        private System.Windows.Forms.Label lblTransacoesDePagamento;
        private System.Windows.Forms.Label lblOrdemDePagamento;
        private System.Windows.Forms.Label label1;
        private GridView viewDeParcelasDeTransacoesAbertas;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label3;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.EditDateTime dataDaOrdemDeEdit;
        private Nampula.UI.EditDateTime dataDaOrdemAte;
        private Nampula.UI.StaticText staticText2;
        private Nampula.UI.ComboBoxSimple statusDaOrdemCbo;
        private Nampula.UI.Button buttonLimparFiltro;
        private Nampula.UI.Button buttonListar;
        private Nampula.UI.StaticText staticText3;
        private Nampula.UI.EditTextButton nomeDoContratoEdit;
        private Nampula.UI.EditTextButton codigoDoContratoEdit;
        private Nampula.UI.Button buttonAprovarOrdens;

        public OrdemDePagamentoForm
            (ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioPgto,
            IServicoDoContrato servicoDoContrato,
            ITodosOsBoletoStatus todosOsBoletoStatus,
            ITodasAsSituacoesDoBoleto todasAsSituacoesDoBoleto,
            IServicoDePagamento servicoDePagamento,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            ITodosOsParametros todosOsParametros,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IUsuarioConectado usuarioConectado,
            ITodasFilialUsuario todasFilialUsuario,
            IServicoDeParametrosGerais servicoDeParametrosGerais,
            IPermissao permissao,
            ITodosOsBancos todosOsBancos,
            ITodasAsFiliais todasAsFiliais,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento,
            ITodosOsCodigosDeMovimentoDeRemessa todosOsCodigosDeMovimentoDeRemessa,
            ITodosOsTipoDeEndereco todosOsTipoDeEndereco,
            IEmpresaLogada empresaLogada,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            IServicoApiDePagamentoOnline servicoApiDePagamentoOnline,
            IServicoPagamentoOnline servicoPagamentoOnline,
            ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento,
            IServicoCertificado servicoCertificado,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            IServicoApiDeDdaOnline servicoApiDeDdaOnline,
            IServicoDeDda servicoDeDda,
            IServicoLogCadastro servicoLogCadastro,
            ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
            ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi,
            IServicoWebHook servicoWebHook,
            IServicoVanOnlineApi servicoVanOnlineApi,
            ITodasListaDeSelecao<ContaBancariaDaEmpresa> todasContasBancariasEmpresa,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioDePgto,
            ITodosTipoDeTransferencia todosTipoDeTransferencia,
            ITodosTipoSegmentoDeBoleto todosTipoSegmentoDeBoleto,
            ITodosOsUsuariosSbo todosOsUsuariosSbo,
            IServicoAdministracaoAprovacao servicoAdministracaoAprovacao,
            IServicoDeOrdemDePagamento servicoDeOrdemDePagamento,
            IFiltraOrdemDePagamentoPorData filtraOrdemDePagamentoPorData,
            IFiltraOrdemDePagamentoPorStatus filtraOrdemDePagamentoPorStatus,
            IFiltraOrdemDePagamentoPorContrato filtraOrdemDePagamentoPorContrato,
            IServicoAprovacaoPagamento servicoAprovacaoPagamento,
            ITodosOsEnumeradores todosOsEnumeradores,
            IServicoDeFilial servicoDeFilial,
            ITodasListaDeSelecao<MeldeVel.Dominio.Parceiros.Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
        {
            // Must run before anything below touches the grids, combos or buttons.
            InitializeComponent();

            _permissao = permissao;
            // Runs before any data is loaded, so a check that throws stops construction before any
            // service is queried.
            _permissao.TemPermisssao(Seguranca.PagamentoOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura);

            _todosOsBancos = todosOsBancos;
            _todasAsFiliais = todasAsFiliais;
            _todasAsFormasDePagamento = todasAsFormasDePagamento;
            _todasAsFormasDePagamentoDoContratoDePagamento = todasAsFormasDePagamentoDoContratoDePagamento;
            _todosOsCodigosDeMovimentoDeRemessa = todosOsCodigosDeMovimentoDeRemessa;
            _todosOsTipoDeEndereco = todosOsTipoDeEndereco;
            _empresaLogada = empresaLogada;
            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            _servicoApiDePagamentoOnline = servicoApiDePagamentoOnline;
            _servicoPagamentoOnline = servicoPagamentoOnline;
            _todasAsFilialDoContratoDePagamento = todasAsFilialDoContratoDePagamento;
            _servicoCertificado = servicoCertificado;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoApiDeDdaOnline = servicoApiDeDdaOnline;
            _servicoDeDda = servicoDeDda;
            _servicoLogCadastro = servicoLogCadastro;
            _listaDeSelecaoFilial = listaDeSelecaoFilial;
            _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
            _todosOsContratoBancarioDePagamentoParametroApi = todosOsContratoBancarioDePagamentoParametroApi;
            _servicoWebHook = servicoWebHook;
            _servicoVanOnlineApi = servicoVanOnlineApi;
            _todasContasBancariasEmpresa = todasContasBancariasEmpresa;
            _listaDeSelecaoParaContratoDePagamento = listaDeSelecaoParaContratoDePagamento;
            _todosOsTiposDeMeioPgto = todosOsTiposDeMeioPgto;
            _todosOsTiposDeMeioDePgto = todosOsTiposDeMeioDePgto;
            _todosTipoDeTransferencia = todosTipoDeTransferencia;
            _todosTipoSegmentoDeBoleto = todosTipoSegmentoDeBoleto;
            _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
            _servicoAdministracaoAprovacao = servicoAdministracaoAprovacao;
            _servicoDeOrdemDePagamento = servicoDeOrdemDePagamento;
            _filtraOrdemDePagamentoPorContrato = filtraOrdemDePagamentoPorContrato;
            _filtraOrdemDePagamentoPorData = filtraOrdemDePagamentoPorData;
            _filtraOrdemDePagamentoPorStatus = filtraOrdemDePagamentoPorStatus;
            _servicoDoContrato = servicoDoContrato;
            _todosOsBoletoStatus = todosOsBoletoStatus;
            _todasAsSituacoesDoBoleto = todasAsSituacoesDoBoleto;
            _servicoDePagamento = servicoDePagamento;
            _servicoAprovacaoPagamento = servicoAprovacaoPagamento;
            _todosOsEnumeradores = todosOsEnumeradores;
            _usuarioConectado = usuarioConectado;
            _todasFilialUsuario = todasFilialUsuario;
            _servicoDeParametrosGerais = servicoDeParametrosGerais;
            _filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
            _todosOsParametros = todosOsParametros;
            _todosOsParametrosGerais = todosOsParametrosGerais;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _servicoDeFilial = servicoDeFilial;
            _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
            _filtroParceiroPorLimitarLinha = filtroParceiroPorLimitarLinha;

            _detalheDaEmpresa = detalhesDaEmpresa.Obter();
            // The == true comparisons turn a null parameter set or null company details into
            // false, so a single-branch or unconfigured company never limits titles to the user's
            // branches.
            _exibirSomenteTituloFilialUsuario = _todosOsParametrosGerais.Obter()?.ExibirSomenteTituloFilialUsuario == true && _detalheDaEmpresa?.MultiplasFiliaisAtivada == true;
            // Must be filled before PrepararTela, because PreparaMenuRemessa builds its menu items
            // from this list.
            _tiposDaOrdemPagamento = _todosOsEnumeradores.ObterTodos<TipoDaOrdemDePagamentoEnum>();

            // Placed after _exibirSomenteTituloFilialUsuario is set, because the method returns
            // early when that flag is false.
            PreencherFilialDoUsuario();
            _tipoChavePix = todosOsEnumeradores.ObterTodos<TipoChavePixEnum>();

            // The fallback keeps CmdSaveFile from dereferencing null when no payment parameters
            // exist.
            _parametroDoPagamento = _todosOsParametros.Obter() ?? new Parametro();
            // The lookup lists are loaded before PrepararTela formats grids and fills combos from
            // them.
            CarregarDadosUsadosEmCombos();
            PrepararTela();
        }

        private void PreencherFilialDoUsuario()
        {
            // Starts as an empty list so later readers never see null, even when the per-branch
            // flag is off.
            _filiaisUsuario = [];
            if (!_exibirSomenteTituloFilialUsuario)
                return;

            // Loaded only when titles are restricted to the user's branches, keyed by the
            // connected user's name.
            _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);
        }

        private void CarregarDadosUsadosEmCombos()
        {
            // Each call asks the services again, so reopening the form picks up new contracts and
            // payment types.
            _dicionarioDeTodosOsContratos = _servicoDoContrato.ObterDicionarioComTodosOsContratos();
            _meiosDePagamentos = _todosOsTiposDeMeioDePgto.ObterTodos();
            _tiposDeTransferencias = _todosTipoDeTransferencia.ObterTodos();
            _todosSegmentosDoBoleto = _todosTipoSegmentoDeBoleto.ObterTodos();
            _todasFormasDePagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();
            _todosOsContratos = _servicoDoContrato.ObterDicionarioComTodosOsContratos();
        }

        /// <summary>
        /// Formats both tabs' grids, wires the contract picker, the status combo, the initial
        /// filters, the new-order menu and every button. The grids start empty until the user lists
        /// orders.
        /// </summary>
        private void PrepararTela()
        {
            // Each orders view is linked to the payments view under it, so focusing an order in
            // one tab fills only that tab's payments grid.
            FormataGridOrdemDePagamento(viewOrdemDePagamentoAbertas, ViewTransacoesAberta);
            FormataGridOrdemDePagamento(viewOrdemDePagamentoProcessadas, ViewTransacoesProcessada);

            FormataGridTransferencia(ViewTransacoesAberta);
            FormataGridTransferencia(ViewTransacoesProcessada);
            PrepararListaDeSelecaoDeContrato();
            PreencherComboDeStatus();
            CarregarFiltrosIniciais();
            PreparaMenuRemessa();

            // KeyPreview lets the form see key presses before the focused control does, so Enter
            // anywhere in the form lists the orders.
            KeyPreview = true;
            KeyPress += OrdemDePagamentoForm_KeyPress;
            buttonLimparFiltro.Click += ButtonLimparFiltro_Click;
            buttonListar.Click += ButtonListar_Click;
            cmdProcess.Click += CmdProcess_Click;
            cmdSaveFile.Click += CmdSaveFile_Click;
            // OrdensSelecionadas runs inside the action, after ExecutarNasOrdens has checked the
            // permission. A "nothing selected" exception is therefore shown by that method's
            // catch, and no relisting follows.
            cmdRemove.Click += (sender, args) => ExecutarNasOrdens(Seguranca.PagamentoOrdemPagamentoRemove,
                () => _servicoDeOrdemDePagamento.Remover(OrdensSelecionadas(viewOrdemDePagamentoAbertas, "remover")), "Ordem(s) removida(s) com sucesso!");
            incluirPrevisoesButton.Click += IncluirPrevisoesButton_Click;
            removerPrevisoesButton.Click += (sender, args) => ExecutarNasOrdens(Seguranca.PagamentoOrdemPagamentoRemove,
                RemoverPrevisoes, "Pagamento(s) removido(s) com sucesso!");
            // Cancel works on the processed tab's checked orders and uses the processing
            // permission rather than a separate one.
            botaoDeCancelar.Click += (sender, args) => ExecutarNasOrdens(Seguranca.PagamentoOrdemPagamentoProcessar,
                () => _servicoDeOrdemDePagamento.Cancelar(OrdensSelecionadas(viewOrdemDePagamentoProcessadas, "cancelar")), "Ordem(s) cancelada(s) com sucesso!");
            // Only checked orders awaiting approval are passed to the service. For example, with
            // three checked orders of which one is Aberto, two are sent. If none is awaiting
            // approval, an empty list reaches the service.
            buttonAprovarOrdens.Click += (sender, args) => ExecutarNasOrdens(Seguranca.PagamentoOrdemPagamento,
                () => _servicoAprovacaoPagamento.AprovarOrdemPagamento(OrdensSelecionadas(viewOrdemDePagamentoAbertas, "aprovar")
                    .Where(o => o.Status == StatusDaOrdemDePagamentoEnum.AguardandoAprovacao).ToList(), _usuarioConectado.UserName), "Ordem(s) aprovada(s) com sucesso!");
            cmdOK.Click += (sender, args) => Close();
            contractLinkedButton.Click += ContractLinkedButton_Click;
            dataDaOrdemAte.KeyDown += LimparCampoData_KeyDown;
            dataDaOrdemDeEdit.KeyDown += LimparCampoData_KeyDown;

            // The approve button is shown only when the approval service reports the connected
            // user as an approver. The permission check inside the click still applies.
            buttonAprovarOrdens.Visible = _servicoAdministracaoAprovacao.VerificarSeUsuarioAprovador();
        }

        /// <summary>
        /// Builds the menu that cmdAdd opens. It has one item per order type except ID 0, and each
        /// item carries its type as an int in Tag for GeracaoRemessa_Click to read back.
        /// </summary>
        private void PreparaMenuRemessa()
        {
            var menu = new ContextMenuStrip();

            // The entry with ID 0 is left out of the menu, so it can never reach the switch in
            // GeracaoRemessa_Click.
            var itensParaCobranca = _tiposDaOrdemPagamento
                .Where(c => c.ID != 0)
                .ToList();

            foreach (var item in itensParaCobranca)
            {
                var menuItem = menu.Items.Add(item.Description);
                menuItem.Tag = item.ID.To<int>();
                menuItem.Click += GeracaoRemessa_Click;
            }
            cmdAdd.ContextMenuStrip = menu;
            cmdAdd.Click += (sender, args) =>
            {
                try
                {
                    // The menu opens at the mouse position instead of on a right-click, so a plain
                    // click on the button offers the order types.
                    cmdAdd.ContextMenuStrip.Show(Cursor.Position);
                }
                catch (Exception ex)
                {
                    ShowMessageError(ex);
                }
            };
        }

        private void GeracaoRemessa_Click(object? sender, EventArgs e)
        {
            try
            {
                // The add permission is checked before the sender is examined, so a user without
                // it gets the error even for a malformed click.
                _permissao.TemPermisssao(Seguranca.PagamentoOrdemPagamentoAdd, TipoDePermissaoEnum.Completa);
                Cursor.Current = Cursors.WaitCursor;

                // Only menu items carry the type in Tag, so any other sender is ignored silently.
                // The finally block still restores the cursor.
                if (sender is not ToolStripItem menu) return;

                var tipo = menu.Tag.To<int>();

                // The int from Tag is cast straight to the enum, so a menu item whose type has no
                // case below ends in the default branch's exception.
                var tipoOrdemPagamento = (TipoDaOrdemDePagamentoEnum)tipo;

                switch (tipoOrdemPagamento)
                {
                    case TipoDaOrdemDePagamentoEnum.InclusaoDePagamento:
                    case TipoDaOrdemDePagamentoEnum.ExclusaoDePagamento:
                        // false means a new order is created from the chosen payments rather than
                        // adding to the focused one. The included, excluded and online types all
                        // take this same path with their own type.
                        InclusaoDePagamentosNaOrdemDePagamento(false, tipoOrdemPagamento);
                        break;
                    case TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline:
                        InclusaoDePagamentosNaOrdemDePagamento(false, tipoOrdemPagamento);
                        break;
                    default:
                        // Any other type reaches the user as an error message through the catch
                        // below.
                        throw new Exception($"Menu {tipoOrdemPagamento} não Implementado!");
                }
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

        private void LimparCampoData_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete or Backspace empties the date. ListarOrdens then sends a null bound for that
            // end of the range.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                ((EditDateTime)sender).EditValue = null;
        }

        #region Filtros e grids

        /// <summary>
        /// The orders grid (one of the two tabs): checkbox selection, and the focused order's
        /// payments shown in the grid below it.
        /// </summary>
        private void FormataGridOrdemDePagamento(GridView viewOrdens, GridView viewPagamentos)
        {
            viewOrdens.DefinirColunasCom<OrdemDePagamento>()
                .IncluirCampo(o => o.Codigo, "Nº")
                .IncluirCampo(o => o.ContratoDescricao, "Contrato")
                .IncluirCampo(o => o.TipoDePagamentoDescricao, "Tipo")
                .IncluirCampo(o => o.DataDeCriacao, "Data de Criação").ComoData()
                .IncluirCampo(o => o.StatusDescricao, "Status")
                .IncluirCampo(o => o.QuantidadeDeTitulos, "Títulos")
                .IncluirCampo(o => o.ValorTotal, "Valor Total").ComoDecimal(2).ExibirRodape().SomarNoRodape()
                .IncluirCampo(o => o.Aprovado, "Aprovado").ComoBooleano()
                .IncluirCampo(o => o.NomeDoArquivo, "Arquivo")
                .IncluirCampo(o => o.UsuarioDescricao, "Usuário");
            viewOrdens.OptionsView.ShowFooter = true;
            viewOrdens.MultiSelecaoComCheckoBox();
            viewOrdens.CreateMenuExport();
            // Focusing another order reloads its payments from the service. No focused row clears
            // the payments grid, and a service error is shown instead of escaping the event.
            viewOrdens.FocusedRowChanged += (s, e) =>
            {
                try
                {
                    var ordem = viewOrdens.GetFocusedRow() as OrdemDePagamento;
                    // The service takes a list of codes, so the single focused order is wrapped in
                    // a one-item list.
                    viewPagamentos.GridControl.DataSource = ordem == null
                        ? new List<PagamentoDaOrdemDePagamento>()
                        : _servicoDeOrdemDePagamento.ObterPagamentosPor(new List<int> { ordem.Codigo }, true);
                }
                catch (Exception ex)
                {
                    ShowMessageError(ex);
                }
            };
        }

        /// <summary>
        /// The payments of an order: whom, how and how much.
        /// </summary>
        private static void FormataGridTransferencia(GridView viewPagamentos)
        {
            viewPagamentos.DefinirColunasCom<PagamentoDaOrdemDePagamento>()
                .IncluirCampo(p => p.CodigoDoParceiro, "Parceiro")
                .IncluirCampo(p => p.NomeDoParceiro, "Nome")
                .IncluirCampo(p => p.NumeroDaNota, "Nota")
                .IncluirCampo(p => p.NumeroDoDocumento, "Documento")
                .IncluirCampo(p => p.TipoMeioPagamentoDescricao, "Meio de Pagamento")
                .IncluirCampo(p => p.FormaDePagamentoBancoDescricao, "Forma de Pagamento")
                .IncluirCampo(p => p.DataDeVencimento, "Vencimento").ComoData()
                .IncluirCampo(p => p.DataDePagamento, "Pagamento").ComoData()
                .IncluirCampo(p => p.FavorecidoNome, "Favorecido")
                .IncluirCampo(p => p.FavorecidoNomeBanco, "Banco")
                .IncluirCampo(p => p.FavorecidoAgencia, "Agência")
                .IncluirCampo(p => p.FavorecidoConta, "Conta")
                .IncluirCampo(p => p.CodigoDeBarras, "Código de Barras")
                .IncluirCampo(p => p.TotalDoPagamento, "Total").ComoDecimal(2).ExibirRodape().SomarNoRodape();
            viewPagamentos.OptionsView.ShowFooter = true;
            viewPagamentos.CreateMenuExport();
        }

        private void PrepararListaDeSelecaoDeContrato()
        {
            // Both edits open the same contract picker, searching by code or by description, and
            // both call AposSelecionarContrato so the two fields stay in step.
            codigoDoContratoEdit.CriarListaDeSelecaoPara(this, _listaDeSelecaoParaContratoDePagamento,
                new ListaDeSelecaoParametroContratoDePagamento("Codigo"), null, AposSelecionarContrato);
            nomeDoContratoEdit.CriarListaDeSelecaoPara(this, _listaDeSelecaoParaContratoDePagamento,
                new ListaDeSelecaoParametroContratoDePagamento("Descricao"), null, AposSelecionarContrato);
        }

        private void AposSelecionarContrato(object campo, ListaDeSelecaoEventArg<ContratoBancarioDePagamento> contratoArg)
        {
            // A null selection clears the contract and both fields, which removes the contract
            // from the next filter.
            _contratoSelecionado = contratoArg.ObjetoSelecionado;
            codigoDoContratoEdit.EditValue = _contratoSelecionado?.Codigo.ToString();
            nomeDoContratoEdit.EditValue = _contratoSelecionado?.Descricao;
        }

        private void PreencherComboDeStatus()
        {
            // The combo stores each status as its int ID, which ListarOrdens reads back with
            // ObterCodigo<int>.
            statusDaOrdemCbo.PreencherComboCom(_todosOsEnumeradores.ObterTodos<StatusDaOrdemDePagamentoEnum>(),
                e => e.ID.To<int>(), e => e.Description);
        }

        /// <summary>
        /// The screen opens on the open orders of the last thirty days.
        /// </summary>
        private void CarregarFiltrosIniciais()
        {
            _contratoSelecionado = null;
            codigoDoContratoEdit.EditValue = null;
            nomeDoContratoEdit.EditValue = null;
            // For example, if today is the 31st of a month with 31 days, the range starts on the
            // 1st and ends today.
            dataDaOrdemDeEdit.EditValue = DateTime.Today.AddDays(-30);
            dataDaOrdemAte.EditValue = DateTime.Today;
            // The default status is Aberto, so the first listing shows no orders awaiting approval
            // unless the user changes the status filter.
            statusDaOrdemCbo.AtribuirElementoPorCodigo((int)StatusDaOrdemDePagamentoEnum.Aberto);
        }

        private void OrdemDePagamentoForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Reuses the Listar handler, so Enter gets the same wait cursor and error message as
            // the button.
            if (e.KeyChar == (char)Keys.Enter) ButtonListar_Click(sender, e);
        }

        private void ButtonLimparFiltro_Click(object sender, EventArgs e)
        {
            try
            {
                // Resets the filter fields only. The grids keep their rows until the user lists
                // again.
                CarregarFiltrosIniciais();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ButtonListar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ListarOrdens();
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
        /// Lists the orders of the filter: open and awaiting approval ones in the first tab, the
        /// others in the second.
        /// </summary>
        private void ListarOrdens()
        {
            // A status code of 0 means no status is chosen. It becomes an empty StatusIds list,
            // while any other code becomes a one-item list.
            var status = statusDaOrdemCbo.ObterCodigo<int>();
            var filtro = new FiltroOrdemDePagamento
            {
                ContratoId = _contratoSelecionado?.Codigo ?? 0,
                dataDaOrdemIni = (dataDaOrdemDeEdit.EditValue as DateTime?)?.Date,
                dataDaOrdemFim = (dataDaOrdemAte.EditValue as DateTime?)?.LastHour(),
                StatusIds = status == 0 ? new List<int>() : new List<int> { status },
                PreencherCombo = true
            };
            // Sorted by code from highest to lowest, so codes 5, 12 and 9 appear as 12, 9, 5 in
            // each tab.
            var ordens = _servicoDeOrdemDePagamento.ObterPor(filtro).OrderByDescending(o => o.Codigo).ToList();
            var emAberto = new[] { StatusDaOrdemDePagamentoEnum.Aberto, StatusDaOrdemDePagamentoEnum.AguardandoAprovacao };

            // The split follows each order's status, not the filter. Aberto and
            // AguardandoAprovacao go to the first tab, and every other status goes to the second.
            gridOrdemPagamentoAbertas.DataSource = ordens.Where(o => emAberto.Contains(o.Status)).ToList();
            gridOrdemDePagamentoProcesssadas.DataSource = ordens.Where(o => !emAberto.Contains(o.Status)).ToList();
            // Both payments grids are emptied so they never show payments of an order from an
            // earlier listing.
            gridTransacoesAbertas.DataSource = new List<PagamentoDaOrdemDePagamento>();
            grdTransacoesProcessadas.DataSource = new List<PagamentoDaOrdemDePagamento>();
            viewOrdemDePagamentoAbertas.BestFitColumns();
            viewOrdemDePagamentoProcessadas.BestFitColumns();
        }

        /// <summary>
        /// Processes the checked open orders as TortaRia.Web.API's processarOrdemDePagamento does: the service
        /// writes each order's remittance file (the online ones go to the bank's API).
        /// </summary>
        private void CmdProcess_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoOrdemPagamentoProcessar, TipoDePermissaoEnum.Completa);
                Cursor.Current = Cursors.WaitCursor;
                // Throws when nothing is checked. The catch shows the message and nothing is
                // processed.
                var ordens = OrdensSelecionadas(viewOrdemDePagamentoAbertas, "processar");
                // Online orders are separated from the rest because they go through a different
                // service call.
                var online = ordens.Where(o => o.TipoDePagamentoEnum == TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline).ToList();
                // The file-based call runs only when at least one checked order is not online. For
                // example, with three checked orders of which one is online, two go to Processar
                // and one to ProcessarOnline. If Processar throws, the online orders are not sent.
                if (ordens.Count > online.Count) _servicoDeOrdemDePagamento.Processar(ordens.Except(online).ToList(), _pastaAnterior);
                if (online.Any()) _servicoDeOrdemDePagamento.ProcessarOnline(online);
                ShowSucessfullMessage("Ordem(s) processada(s) com sucesso!");
                // Listing again after success moves processed orders from the open tab to the
                // processed tab.
                ListarOrdens();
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
        /// Saves the last file of each checked processed order, as TortaRia.Web.API's salvarArquivo does: into
        /// the contract's remittance folder, or the folder chosen when the payment parameters allow
        /// another (the service's rule; processing then takes that folder too).
        /// </summary>
        private void CmdSaveFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving is checked at the read-only permission level, unlike the other actions,
                // which require the complete level.
                _permissao.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.SomenteLeitura);
                var ordens = OrdensSelecionadas(viewOrdemDePagamentoProcessadas, "salvar");
                // The folder dialog appears only when the payment parameters allow another folder.
                // Otherwise _pastaAnterior stays empty and goes to the service as it is.
                if (_parametroDoPagamento.PermitirAlterarDiretorioRemessa)
                {
                    using var pasta = new FolderBrowserDialog { SelectedPath = _pastaAnterior };
                    // Cancelling the dialog returns before anything is saved, and the remembered
                    // folder is left unchanged.
                    if (pasta.ShowDialog(this) != DialogResult.OK) return;
                    // Remembered for the next dialog and for later Processar calls on this form.
                    _pastaAnterior = pasta.SelectedPath;
                }
                var arquivos = _servicoDeOrdemDePagamento.SalveUltimoArquivoGeradoEm(ordens, _pastaAnterior);
                // The service's returned names are joined with commas into one message, so three
                // files appear as "a, b, c".
                ShowSucessfullMessage($"Arquivo(s) salvo(s): {string.Join(", ", arquivos)}");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// An order action as Processar runs: its permission, the service call on the checked
        /// orders (or the focused order's payments), the success message and the list again.
        /// Remover, Remover Previsões, Cancelar and Aprovar Ordens call the services as TortaRia.Web.API's
        /// removerOrdemDePagamento, removerPagamento, cancelarOrdemDePagamento and
        /// aprovarOrdemDePagamento do; the service refuses to take payments out of an order that
        /// holds approval signatures.
        /// </summary>
        private void ExecutarNasOrdens(string seguranca, Action acao, string mensagem)
        {
            try
            {
                _permissao.TemPermisssao(seguranca, TipoDePermissaoEnum.Completa);
                Cursor.Current = Cursors.WaitCursor;
                // Relisting happens only when the action succeeds, so after a failure the grids
                // keep the rows the user had checked.
                acao();
                ShowSucessfullMessage(mensagem);
                ListarOrdens();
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
        /// Remover Previsões: the payments selected in the focused open order's payments, out of that order.
        /// </summary>
        private void RemoverPrevisoes()
        {
            // Takes the payments selected in the open tab's payments grid. Rows that are not
            // payments are dropped by OfType.
            var pagamentos = ViewTransacoesAberta.GetSelectedRows().Select(ViewTransacoesAberta.GetRow).OfType<PagamentoDaOrdemDePagamento>().ToList();
            if (!pagamentos.Any())
                throw new Exception("Nenhum pagamento selecionado para remover");
            // The focused open order is passed as the order to remove from. It may be null when no
            // order is focused, and the service then receives null.
            _servicoDeOrdemDePagamento.RemoverPagamentos(pagamentos, viewOrdemDePagamentoAbertas.GetFocusedRow() as OrdemDePagamento);
        }

        /// <summary>
        /// Adds the chosen payments of the contract to the focused open order, of that order's kind.
        /// </summary>
        private void IncluirPrevisoesButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoOrdemPagamentoAdd, TipoDePermissaoEnum.Completa);
                Cursor.Current = Cursors.WaitCursor;
                var ordem = viewOrdemDePagamentoAbertas.GetFocusedRow() as OrdemDePagamento;
                // With no focused order the type falls back to InclusaoDePagamento.
                // InclusaoDePagamentosNaOrdemDePagamento then throws for the missing order, so the
                // fallback never reaches a service.
                InclusaoDePagamentosNaOrdemDePagamento(true, ordem?.TipoDePagamentoEnum ?? TipoDaOrdemDePagamentoEnum.InclusaoDePagamento);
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
        /// Opens the contracts screen on the selected contract, as the DDA history's link does.
        /// </summary>
        private void ContractLinkedButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The contracts screen gets this form's own services instead of new ones, so both
                // screens work against the same instances.
                var contratosBancariosForm = new ContratosBancariosForm(_permissao, _servicoDoContrato, _todosOsBancos, _todasAsFiliais,
                    _todasAsFormasDePagamento, _todasAsFormasDePagamentoDoContratoDePagamento, _todosOsCodigosDeMovimentoDeRemessa,
                    _todosOsTipoDeEndereco, _empresaLogada, _todosOsSboItensDeFormulario, _servicoApiDePagamentoOnline,
                    _servicoPagamentoOnline, _todasAsFilialDoContratoDePagamento, _servicoDePagamento, _servicoCertificado,
                    _servicoDeTransferenciaParaCliente, _servicoDeTransferenciaEntreConta, _servicoApiDeDdaOnline, _servicoDeDda,
                    _todosOsParametros, _todosOsEnumeradores, _servicoLogCadastro, _listaDeSelecaoFilial, _listaDeSelecaoSboContaContabil,
                    _todosOsContratoBancarioDePagamentoParametroApi, _servicoWebHook, _servicoVanOnlineApi, _todasContasBancariasEmpresa,
                    _todasListaDeSelecaoParceiro, _filtroParceiroPorLimitarLinha);
                // With no contract chosen, an empty contract is passed, so the contracts screen
                // opens with nothing specific to focus.
                contratosBancariosForm.FocarNoContrato(_contratoSelecionado ?? new ContratoBancarioDePagamento());
                // Shown modeless, so this form stays usable while the contracts screen is open.
                contratosBancariosForm.Show();
                contratosBancariosForm.BringToFront();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private static List<OrdemDePagamento> OrdensSelecionadas(GridView view, string acao)
        {
            // GetSelectedRows gives row handles, which GetRow turns into objects. OfType drops
            // anything that is not an order, such as a group row, which yields no object.
            var ordens = view.GetSelectedRows().Select(view.GetRow).OfType<OrdemDePagamento>().ToList();
            if (!ordens.Any())
                throw new Exception($"Nenhuma ordem de pagamento selecionada para {acao}");
            return ordens;
        }

        /// <summary>
        /// Offers the contract's payments that may go into an order of the kind chosen; the ones
        /// the user selects go into a new order, or into the focused open order when
        /// <paramref name="somenteItens"/> is set.
        /// </summary>
        private void InclusaoDePagamentosNaOrdemDePagamento(bool somenteItens, TipoDaOrdemDePagamentoEnum tipoDaOrdem)
        {
            // Checked first, so nothing is queried and no picker opens without a contract.
            if (_contratoSelecionado == null)
                throw new Exception("Selecione um contrato para incluir os pagamentos!");

            var ordemSelecionada = viewOrdemDePagamentoAbertas.GetFocusedRow() as OrdemDePagamento;
            // Adding to an existing order needs a focused open order. Creating a new order does
            // not.
            if (somenteItens && ordemSelecionada == null)
                throw new Exception("Nenhuma ordem de pagamento disponível para inclusão de pagamentos");

            // The candidates come from the selected contract and the order type, so each menu type
            // offers its own set of payments.
            var candidatos = _servicoDePagamento.ObterPagamentosParaOrdemDePagamentoPor(new FiltroPagamentoSelecao
            {
                ContratoCodigo = _contratoSelecionado.Codigo,
                TipoDaOrdemDePagamento = (int)tipoDaOrdem,
                PreencherCombo = true
            });
            var selecionados = SelecionarPagamentos(candidatos);
            // Closing the picker or checking nothing ends here quietly, with no order and no
            // message.
            if (!selecionados.Any()) return;

            // Payments are routed by their transfer number prefix, TEC or TPC, and by a positive
            // boleto key. A payment that matches none of these reaches no conversion and is left
            // out.
            var transferenciasEntreContas = _servicoDePagamento.ConvertPagamentoSelecaoEmTransferenciaEntreContas(
                selecionados.Where(p => p.NrTransferencia?.StartsWith("TEC") == true).ToList());
            var transferenciasParaClientes = _servicoDePagamento.ConvertPagamentoSelecaoEmTransferenciaParaClientes(
                selecionados.Where(p => p.NrTransferencia?.StartsWith("TPC") == true).ToList());
            var boletos = _servicoDePagamento.ConvertPagamentoSelecaoEmBoleto(selecionados.Where(p => p.ChaveDoBoleto > 0).ToList());

            // The boletos' partners' addresses are checked first. Any message from the check
            // aborts the whole inclusion, including the transfers, before an order is created.
            var boletosValidos = _servicoDeOrdemDePagamento.ValidaEnderecosDeParceirosParaGeracaoDeOrdemDePagamento(boletos, out _, out var mensagemParceiro);
            if (!string.IsNullOrEmpty(mensagemParceiro))
                throw new Exception(mensagemParceiro);

            var ordensGeradas = string.Empty;
            // The boleto list is never null here: a null result becomes an empty list. The focused
            // order is passed only when adding to it. Otherwise null lets the service create new
            // orders, and the text it returns is shown as the success message.
            ShowSucessfullMessage(_servicoDeOrdemDePagamento.GeraOrdemDePagamentosOuIncluiPagamentosNaOrdemSelecionada(somenteItens, boletosValidos ?? new List<Boleto>(),
                transferenciasEntreContas, transferenciasParaClientes, somenteItens ? ordemSelecionada : null, ref ordensGeradas, tipoDaOrdem));
            // Listing again shows a newly created order in the open tab or the updated total of
            // the order that was added to.
            ListarOrdens();
        }

        /// <summary>
        /// The candidates in a checkbox grid; OK returns the rows checked.
        /// </summary>
        private List<PagamentoSelecao> SelecionarPagamentos(List<PagamentoSelecao> candidatos)
        {
            // The grid shows partner, invoice, transfer number, payment method, due date and
            // total, which are the values needed to tell the candidates apart before checking
            // them.
            return this.SelecionarLinhas("Seleção de Pagamentos", candidatos, colunas => colunas
                .IncluirCampo(p => p.CardCode, "Parceiro")
                .IncluirCampo(p => p.CardName, "Nome")
                .IncluirCampo(p => p.NumeroDaNota, "Nota")
                .IncluirCampo(p => p.NrTransferencia, "Transferência")
                .IncluirCampo(p => p.TipoMeioPagamentoDescricao, "Meio de Pagamento")
                .IncluirCampo(p => p.DataVencimento, "Vencimento").ComoData()
                .IncluirCampo(p => p.TotalPagamento, "Total").ComoDecimal(2));
        }

        #endregion
    }
}
