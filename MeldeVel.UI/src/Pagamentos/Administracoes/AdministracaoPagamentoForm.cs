/*
 * Holds the state of a payment administration form derived from Form, spread over three kinds of
 * fields. Readonly service, filter, validator and selection-list interfaces can only be assigned
 * during construction. Mutable caches of lookup lists, parameters and selected contracts can be
 * replaced at any time. Constants and the control fields of the tab pages, grids, date ranges and
 * buttons make up the rest. Every reference field here has no initializer, so it is null until
 * something assigns it, and code touching a cache or control must run after that assignment.
 */
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;

namespace MeldeVel.UI.Pagamentos.Administracoes;
using FluentValidation;

using MeldeVel.Dominio;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.RelatoriosPagamento;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using Nampula.UI;
using StaticText = Nampula.UI.StaticText;
using MeldeVel.Infra.Arquivos.Bancos;

public partial class AdministracaoPagamentoForm : Form
{
    /// <summary>
    /// Each readonly field in this block can be set only by a field initializer or a constructor of
    /// this class. None has an initializer here, so every dependency must be passed in while the
    /// form is built, and one the constructor skips stays null for the form's whole lifetime.
    /// </summary>
    private readonly IServicoRelatorioPagamento _servicoRelatorioPagamento;
    private readonly ITodasAsOcorrenciasDDA _todasAsOcorrenciasDda;
    private readonly IServicoDeParcelasCliente _servicoDeParcelasCliente;
    /// <summary>
    /// There are seven separate client-installment filter objects, one per criterion: launch date,
    /// due date, document number, client code, branch, positive balance and payment block. Since
    /// they are readonly, adding another criterion means a new field here and a new constructor
    /// assignment.
    /// </summary>
    private readonly IFiltroParcelasClientePorDataLancamento _filtroParcelasClientePorDataLancamento;
    private readonly IFiltroParcelasClientePorDataVencimento _filtroParcelasClientePorDataVencimento;
    private readonly IFiltroParcelasClientePorNumeroDoDocumento _filtroParcelasClientePorNumeroDoDocumento;
    private readonly IFiltroParcelasClientePorCodigoCliente _filtroParcelasClientePorCodigoCliente;
    private readonly IFiltroParcelasClientePorFilial _filtroParcelasClientePorFilial;
    private readonly IFiltroParcelasClientePorSaldoPositivo _filtroParcelasClientePorSaldoPositivo;
    private readonly IFiltroParcelasClientePorBloqueioDePagamento _filtroParcelasClientePorBloqueioDePagamento;
    /// <summary>
    /// The generic ITodasListaDeSelecao&lt;T&gt; appears for several element types: SboProjeto,
    /// Parceiro, Filial, ContaContabilDoSap, ContaBancariaDaEmpresa and
    /// ContratoBancarioDePagamento. The type argument alone tells which records a field serves.
    /// </summary>
    private readonly ITodasListaDeSelecao<SboProjeto> _listaDeSelecaSboProjeto;
    private readonly IServicoDeFilial _servicoDeFilial;
    private readonly ITodosOsParceiros _todosOsParceiros;
    /// <summary>
    /// This field has the same type, ITodasListaDeSelecao&lt;Parceiro&gt;, as
    /// _todasListaDeSelecaoParceiro further down. They are independent fields that may hold
    /// different instances, so check which one a given path reads before changing either.
    /// </summary>
    private readonly ITodasListaDeSelecao<Parceiro> _listaDeSelecaoParaParceiro;
    /// <summary>
    /// This is a FluentValidation validator typed for ParceiroContato, so it accepts only partner
    /// contact objects.
    /// </summary>
    private readonly IValidator<ParceiroContato> _validadorDeContatoParceiro;
    /// <summary>
    /// There are five DDA filter dependencies, by due date, branch, supplier, contract and status.
    /// Each is a separate readonly field set at construction.
    /// </summary>
    private readonly IFiltroDdaPorVencimento _filtroDdaPorVencimento;
    private readonly IFiltroDdaPorFilial _filtroDdaPorFilial;
    private readonly IFiltroDdaPorFornecedor _filtroDdaPorFornecedor;
    private readonly IFiltroDdaPorContrato _filtroDdaPorContrato;
    private readonly IFiltroDdaPorStatus _filtroDdaPorStatus;
    private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia;
    private readonly ITodasAsFinalidadesDeTedOuDoc _todasAsFinalidadesDeTedOuDoc;
    private readonly ITodasAsConfiguracaoesDeBancos _todasAsConfiguracaoesDeBancos;
    private readonly ITodosOsTiposDeBoleto _todosOsTiposDeBoleto;
    private readonly ITodosOsContratos _todosOsContratos;
    private readonly ITodosOsGrupoParceiro _todosOsGrupoParceiro;
    private readonly ITodosStatusDda _todosStatusDda;
    private readonly IFabricaDeOrigemDeImportacaoDeDdaApi _fabricaDeOrigemDeImportacaoDeDdaApi;
    private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
    /// <summary>
    /// This validator is typed IValidator&lt;ContaBancariaDoParceiro&gt;, so it validates partner
    /// bank account objects. Passing a ContratoBancarioDePagamento to it would not compile.
    /// </summary>
    private readonly IValidator<ContaBancariaDoParceiro> _validadorDeContrato;
    private readonly ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
    private readonly ITodosOsParceiroContato _todosOsParceiroContato;
    private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento;
    private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto;
    private readonly IFiltraContratoBancarioDePagamentoPorStatus _filtraContratoBancarioDePagamentoPorStatus;
    private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    /// <summary>
    /// This has the same type as _listaDeSelecaoSboContaContabil below. The two are distinct fields
    /// and may refer to different instances.
    /// </summary>
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _todasListaDeSelecaoSboContaContabil;
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
    private readonly ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioPgto;
    private readonly ITodasAsParcelas _todasAsParcelas;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
    private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
    private readonly ITodosOsCodigosDeMovimentoDeRemessa _todosOsCodigosDeMovimentoDeRemessa;
    private readonly ITodosOsTipoDeEndereco _todosOsTipoDeEndereco;
    private readonly ITodosDda _todosDdas;
    private readonly IServicoDeDda _servicoDeDda;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ITodasFilialUsuario _todasFilialUsuario;
    private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
    private readonly ITodasOcorrenciasDoPagamento _todasOcorrenciasDoPagamento;
    private readonly IServicoDoContrato _servicoDoContrato;
    private readonly ITodosOsBoletoStatus _todosOsBoletoStatus;
    private readonly ITodasAsSituacoesDoBoleto _todasAsSituacoesDoBoleto;
    private readonly ITodosTipoDeTransferencia _todosTipoDeTransferencia;
    private readonly ITodosTipoSegmentoDeBoleto _todosTipoSegmentoDeBoleto;
    private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
    private readonly IServicoApiDePagamentoOnline _servicoApiDePagamentoOnline;
    private readonly IServicoDePagamento _servicoDePagamento;
    private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
    private readonly IDataDoServidor _dataDoServidor;
    private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
    private readonly IServicoDeAlteracaoDeSituacaoDeTransferencia _servicoDeAlteracaoDeSituacaoDeTransferencia;
    private readonly IServicoApiDeDdaOnline _servicoApiDeDdaOnline;
    private readonly IServicoLogCadastro _servicoLogCadastro;
    private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
    private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
    private readonly IServicoWebHook _servicoWebHook;
    private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
    private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _todasListaSelecaoContasBancariasEmpresa;
    private readonly ITodasListaDeSelecao<ContratoBancarioDePagamento> _listaDeSelecaoParaContratoDePagamento;
    private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;
    private readonly ITodosOsParametros _todosOsParametros;
    private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;
    private readonly IServicoDeParcela _servicoDeParcela;
    private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;
    private readonly IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
    private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
    private readonly IServicoPagamentoOnline _servicoPagamentoOnline;
    private readonly ITodasAsFilialDoContratoDePagamento _todasAsFilialDoContratoDePagamento;
    private readonly IServicoCertificado _servicoCertificado;
    private readonly IServicoDeParametro _servicoDeParametro;
    /// <summary>
    /// Four mutable ContratoBancarioDePagamento fields keep one contract each: this one,
    /// _contratoSelecionadoPrevisao, _contratoSelecionadoTransferencia and
    /// _contratoSelecionadoTransferenciaCliente. They are independent, so assigning one leaves the
    /// other three unchanged, and each reads as null until something assigns it.
    /// </summary>
    private ContratoBancarioDePagamento _contratoSelecionadoDda;

    private ContratoBancarioDePagamento _contratoSelecionadoPrevisao;

    /// <summary>
    /// This is a List, not a dictionary, so finding a contract by a key is a linear scan over every
    /// element. The list can also hold the same contract more than once.
    /// </summary>
    private List<ContratoBancarioDePagamento> _dicionarioDeTodosOsContratos;
    private ContratoBancarioDePagamento _contratoSelecionadoTransferencia;
    /// <summary>
    /// Unlike the readonly dependencies, these caches can be replaced at any time. Code that kept a
    /// reference to an earlier list keeps seeing that old list after a replacement.
    /// </summary>
    private List<TaxaDeCambio> _taxasDeCambio;
    private List<Filial> _filiais;

    /// <summary>
    /// This is the one code/text list here keyed by string. The lists below use int or short keys,
    /// so a status code must be compared as text here and as a number there.
    /// </summary>
    private List<KeyValuePair<string, string>> _todoOsStatusDosBoletosString;
    private List<KeyValuePair<int, string>> _tiposDePagamento;
    private List<KeyValuePair<int, string>> _todasSituacaoBoleto;
    private List<KeyValuePair<int, string>> _todosTiposDeTransferencia;
    private List<KeyValuePair<int, string>> _todosSegmentosDeBoleto;
    private List<KeyValuePair<int, string>> _todasFormaDePagamentoBanco;
    /// <summary>
    /// It is held as an IEnumerable rather than a List. It may be a deferred sequence, so
    /// enumerating it more than once can repeat the work that produces it.
    /// </summary>
    private IEnumerable<VinculoDeFormaDePagamentoBancoComMeioDePagamento> _viculoFormaDePagamento;
    private List<KeyValuePair<int, string>> _todoOsStatusDasTransferencias;
    /// <summary>
    /// Unlike the code/text pair lists, this list holds StatusDaDda objects.
    /// </summary>
    private List<StatusDaDda> _status;
    /// <summary>
    /// These four lists use short keys, not int. A key read from them is a short, and storing it in
    /// an int field or comparing it with an int widens it.
    /// </summary>
    private List<KeyValuePair<short, string>> _tipoDeDesconto;
    private List<KeyValuePair<short, string>> _tipoDeMulta;
    private List<KeyValuePair<short, string>> _tipoJuroMota;
    private List<KeyValuePair<short, string>> _tipoDeProtesto;

    /// <summary>
    /// These three caches hold domain objects: FormaDePagamento, TipoDeMeioDePagamento and
    /// UsuarioSbo, the latter in _usuariosSbo. The origins list between them holds int/text pairs
    /// instead.
    /// </summary>
    private List<FormaDePagamento> _formasDePagamentoTipoPagamento;
    private List<TipoDeMeioDePagamento> _meiosPgto;
    private List<KeyValuePair<int, string>> _todasOrigensDeOcorrencias;
    private List<UsuarioSbo> _usuariosSbo;
    /// <summary>
    /// This is the only public non-control field, so any code holding the form can read or
    /// overwrite it. As a DateTime field it holds DateTime.MinValue until assigned, and a consumer
    /// should not treat that default as a real suggested date.
    /// </summary>
    public DateTime DataDePagamentoSugestao;
    /// <summary>
    /// This readonly dependency is declared apart from the main block, but it follows the same
    /// rule: it must be assigned in the constructor.
    /// </summary>
    private readonly IServicoComprovanteDePagamento _servicoComprovanteDePagamento;
    private ContratoBancarioDePagamento _contratoSelecionadoTransferenciaCliente;
    /// <summary>
    /// Items here are BaseParaEnumerador objects parameterized by an enum type,
    /// TipoContaBancariaEnum here and TipoChavePixEnum in the next field. They are not KeyValuePair
    /// entries, so they cannot be handled by code written for the pair lists.
    /// </summary>
    private List<BaseParaEnumerador<TipoContaBancariaEnum>> _tipoContaBancaria;
    private List<BaseParaEnumerador<TipoChavePixEnum>> _tipoChavePix;
    /// <summary>
    /// This service field is not readonly, unlike the other services. It can be reassigned after
    /// construction, and it is null until assigned.
    /// </summary>
    private IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
    /// <summary>
    /// This cached Parametro is mutable and null until loaded. It is a distinct field from the
    /// readonly parameter services above.
    /// </summary>
    private Parametro _parametroPagamento;
    private List<FilialUsuario> _filiaisUsuario;
    /// <summary>
    /// This is a readonly flag, so its value is fixed once construction ends. If the constructor
    /// never sets it, it stays false.
    /// </summary>
    private readonly bool _exibirSomenteTituloFilialUsuario;
    private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
    /// <summary>
    /// The reference is fixed at construction, next to the _detalhesDaEmpresa dependency. Only the
    /// reference is readonly, and whether the object's contents can change depends on
    /// DetalheDaEmpresa itself.
    /// </summary>
    private readonly DetalheDaEmpresa _detalheDaEmpresa;
    
    private List<GrupoParceiro> _gruposParceiro;
    
    /// <summary>
    /// This list holds BaseParaEnumerador items for ParcelaTipoDeJurosEnum and is null until
    /// assigned, like the other enumerator lists.
    /// </summary>
    private List<BaseParaEnumerador<ParcelaTipoDeJurosEnum>> _tiposDeJuros;


    /// <summary>
    /// The five constants are consecutive values from 0 to 4. Code that compares an index with them
    /// relies on that exact numbering, so inserting or reordering a value shifts every comparison
    /// that follows it.
    /// </summary>
    private const int PagDocumento = 0;
    private const int PagTansferenciaConta = 1;
    private const int PagTansferenciaCliente = 2;
    private const int PagDda = 3;
    private const int PagPrevisoes = 4;
    /// <summary>
    /// These literal process names are upper-case text. A string comparison with == in C# is
    /// ordinal and case-sensitive, so a name in lower case would not match.
    /// </summary>
    private const string ProcessoEnvioSolicitante = "ENVIOSOLICITANTE";
    private const string ProcessoEnvioPorEmail = "ENVIOPOREMAIL";
    /// <summary>
    /// This readonly dependency sits among the constants, but it is still an instance field that
    /// must be assigned in the constructor.
    /// </summary>
    private readonly IPermissao _permissao;
    private readonly ITodosOsBancos _todosOsBancos;
    /// <summary>
    /// There are five process names for online payment operations. Their text differs, so a
    /// comparison for any one of them matches only that exact value.
    /// </summary>
    private const string ProcessoEnvioPagamentoOnline = "ENVIAR";
    private const string ProcessoConsultaPagamentoOnline = "CONSULTAR";
    private const string ProcessoCancelarPagamentoOnline = "CANCELAR";
    private const string ProcessoLiberarPagamentoOnline = "LIBERAR";
    /// <summary>
    /// This name contains spaces, which any matching text must keep exactly.
    /// </summary>
    private const string ProcessoConsultaSimuladaPagamentoOnline = "CONSULTAR COM RETORNO SIMULADO";

    /// <summary>
    /// This is a second list of the same type as _todosTiposDeTransferencia. The two are
    /// independent, so filling or changing one leaves the other as it was.
    /// </summary>
    private List<KeyValuePair<int, string>> _todosTiposDeTransferenciaPadrao;
    /// <summary>
    /// This list holds BaseParaEnumerador items for EnumTipoDeInscricaoGenerico and starts as null.
    /// </summary>
    private List<BaseParaEnumerador<EnumTipoDeInscricaoGenerico>> _tipoInscricaoTerceiro;

    /// <summary>
    /// From here on the fields are controls from Nampula.UI, DevExpress and System.Windows.Forms.
    /// They are not readonly and start as null, so they are usable only after they are created and
    /// assigned.
    /// </summary>
    private Nampula.UI.Button closeButton;
    private Nampula.UI.Button previsaoDePagamentoButton;
    private Nampula.UI.TabControl paginasDaAdministracao;
    private DevExpress.XtraTab.XtraTabPage paginaDocumentos;
    private StaticText dataLancamentoStatic;
    /// <summary>
    /// The date edits come in start/end pairs: launch date from dataLancamentoInicialEdit to
    /// dataLancamentoAteEdit, and due date from dataVencimentoInicialEdit to dataVencimentoAteEdit.
    /// Each pair bounds one range, so changing one edit of a pair affects the same filter.
    /// </summary>
    private EditDateTime dataLancamentoInicialEdit;
    private StaticText filialStatic;
    private ComboBoxSimple filialCombo;
    private StaticText dataVencimentoStatic;
    private EditDateTime dataVencimentoInicialEdit;
    private StaticText dataDeVencimentoAteStatic;
    private EditDateTime dataVencimentoAteEdit;
    private StaticText fornecedorStatic;
    private StaticText dataLancamentoFinalStatic;
    private EditDateTime dataLancamentoAteEdit;
    /// <summary>
    /// A LinkedButton sits with a code edit and a name edit for a partner. The same trio pattern
    /// repeats for projects, contracts and partners on the other tabs.
    /// </summary>
    private LinkedButton parceiroDeNegocioLinked;
    private EditTextButton nomeDoParceiroDeNegocioEdit;
    private Nampula.UI.Button buttonListar;
    private Nampula.UI.Button limparButton;
    private StaticText numeroNotaStatic;
    private DevExpress.XtraTab.XtraTabPage paginaPrevisaoOuPagamentos;
    private Nampula.UI.Button fecharDePrevisoesButton;
    private StaticText situacaoBoleto;
    private StaticText dataDaPrevisaoDeStatic;
    private EditDateTime dataDaPrevisaDeEdit;
    private StaticText dataPrevisaoAteStatic;
    private EditDateTime dataPrevisaoAteEdit;
    private StaticText contratoStatic;
    private SpliContainer spliContainer1;
    /// <summary>
    /// Several controls have generic names, such as label2, button1, checkBox2 and gridView4. Their
    /// names give no hint of their role, so check their text or event wiring before changing them.
    /// </summary>
    private System.Windows.Forms.Label label2;
    private Nampula.UI.Button button1;
    /// <summary>
    /// Each Nampula.UI.DataGrid here is declared alongside DevExpress GridView fields. Nothing in
    /// these declarations ties a particular view to a particular grid.
    /// </summary>
    private Nampula.UI.DataGrid gridControl2;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
    private Nampula.UI.CheckBox checkBox2;
    private Nampula.UI.Button listarPrevisaoButton;
    private Nampula.UI.Button limparPrevisaoButton;
    private StaticText tipoDePagamentoStatic;
    private ComboBoxSimple tipoDePagamentoCombo;
    private LinkedButton contratoLinkedButton;
    private DevExpress.XtraTab.XtraTabPage paginaDDA;
    private Nampula.UI.Button buttonListDDAs;
    private Nampula.UI.Button buttonLimparFiltroDDAs;
    private StaticText staticText4;
    private ComboBoxSimple comboBoxSimpleStatusDDA;
    private LinkedButton linkedButton1;
    private StaticText staticText1;
    /// <summary>
    /// This pair bounds the DDA due-date range, separate from the document due-date pair on the
    /// first tab.
    /// </summary>
    private EditDateTime dataVencimentoDdaInicialEdit;
    private StaticText staticText2;
    private EditDateTime dataVencimentoDdaFinalEdit;
    private EditTextButton nomeParceiroDeNegocioDdaEdit;
    private SpliContainer spliContainerDda;
    private Nampula.UI.CheckBox checkBox3;
    private Nampula.UI.TabControl tabParcelaDda;
    private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
    private Nampula.UI.DataGrid gridControlParcelasDDA;
    private DevExpress.XtraGrid.Views.Grid.GridView viewParcelaDDA;
    private Nampula.UI.Button fecharDeDdaButton;
    private Nampula.UI.GroupBox groupBoxListaDda;
    private Nampula.UI.DataGrid gridControlDDA;
    private DevExpress.XtraGrid.Views.Grid.GridView viewDDA;
    private Nampula.UI.Button buttonVinculoAutomaticoDDA;
    private Nampula.UI.Button buttonVinculoManualDDA;
    /// <summary>
    /// A DevExpress CheckedComboBoxEdit lets the user check several items at once. A filter read
    /// from it can therefore yield several values or none.
    /// </summary>
    private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditSituacaoBoleto;
    private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditBoletoStatus;
    private StaticText staticText5;
    private Nampula.UI.Button buttonImportarDDA;
    private StaticText lblContrato;
    private LinkedButton linkedButton2;
    private Nampula.UI.Button buttonCancelarDda;
    private Nampula.UI.Button buttonCancelarPagamento;
    private Nampula.UI.Button cmdAlterar;
    private EditText codigoDeBarrasEdit;
    private StaticText staticTextCodigoDeBarras;
    private EditText numeroDoDocumentoEdit;
    private StaticText staticText6;
    private LinkedButton projetoLinked;
    private EditText projetoEdit;
    private StaticText staticText7;
    private EditTextButton projetoNomeEdit;
    /// <summary>
    /// Contracts are shown as a code edit plus a name edit, with one pair each for DDA, forecasts,
    /// transfers and client transfers. Every pair is a separate set of controls.
    /// </summary>
    private EditTextButton codigoDoContratoDdaEdit;
    private EditTextButton nomeDoContratoDdaEdit;
    private EditTextButton codigoDoContratoPrevisaoEdit;
    private EditTextButton nomeDoContratoPrevisaoEdit;
    private DevExpress.XtraTab.XtraTabPage paginaTransferencias;
    private EditTextButton codigoDoContratoTransfEdit;
    private EditTextButton nomeDoContratoTransfEdit;
    /// <summary>
    /// The status and situation multi-select boxes come in their own pairs for account transfers
    /// and for client transfers.
    /// </summary>
    private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditStatusTransf;
    private StaticText staticText8;
    private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditSituacaoTransf;
    private LinkedButton linkedButton3;
    private Nampula.UI.Button listarTrasfButton;
    private Nampula.UI.Button limparTransferenciaButton;
    private StaticText staticText9;
    private StaticText staticText10;
    private StaticText staticText11;
    /// <summary>
    /// Account transfers have two date ranges, launch date and due date, each split into a start
    /// edit and an end edit.
    /// </summary>
    private EditDateTime dataLancamentoTransfDeEdit;
    private StaticText staticText12;
    private EditDateTime dataLancamentoTransfAteEdit;
    private Nampula.UI.Button cmdRemoverTransf;
    private Nampula.UI.Button cmdNovoTransf;
    private Nampula.UI.Button cmdBaixarTransf;
    private Nampula.UI.Button button7;
    private StaticText staticText13;
    private EditDateTime dataVencimentoTrasnfDeEdit;
    private StaticText staticText14;
    private EditDateTime dataVencimentoTrasnfAteEdit;
    /// <summary>
    /// This split container hosts the transfer grid, and the panel, label and checkbox declared
    /// with it.
    /// </summary>
    private SpliContainer spliContainer3;
    private Nampula.UI.DataGrid gridTransferencia;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewTransferencia;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Label label1;
    private Nampula.UI.CheckBox checkBox1;
    private Nampula.UI.TabControl tabControl1;
    private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
    private Nampula.UI.DataGrid gridTransfOcorrencia;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewTransfOcorrencia;
    private Nampula.UI.Button cmdCancelarTransf;
    private ComboBoxSimple cbFormPagamento;
    private StaticText staticText15;
    private Nampula.UI.Button buttonDesfazerVinculoDda;
    private Nampula.UI.Button cmdComprovante;
    private StaticText totalSelecionadoTxt;
    /// <summary>
    /// This date edit and the public DataDePagamentoSugestao field are separate members. Nothing in
    /// these declarations links them, so changing one does not change the other.
    /// </summary>
    private EditDateTime dataPagamentoSugestaoEdit;
    private StaticText staticText16;
    private LinkedButton previsoesPagProjetoLinked;
    private StaticText staticText17;
    private EditText previsoesPagProjetoCodigoEdit;
    private EditTextButton previsoesPagProjetoNomeEdit;
    private DevExpress.XtraTab.XtraTabPage paginaTransferenciaCliente;
    private SpliContainer spliContainer4;
    private Nampula.UI.DataGrid gridTransferenciaCliente;
    private DevExpress.XtraGrid.Views.Grid.GridView viewTransferenciaCliente;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Label label3;
    private Nampula.UI.CheckBox checkBox4;
    private Nampula.UI.TabControl tabControl2;
    /// <summary>
    /// This tab page and paganaParcelas below are DevExpress pages inside the client-transfer area.
    /// Each carries its own grid and view.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage paginaHistorio;
    private Nampula.UI.DataGrid gridTransfClienteOcorrencia;
    private DevExpress.XtraGrid.Views.Grid.GridView viewTransfClienteOcorrencia;
    private Nampula.UI.Button btCancelar;
    private Nampula.UI.Button btAlterarSituacaoTransfCliente;
    private Nampula.UI.Button cmdAlterarSituacaoTransf;
    private Nampula.UI.Button btNovaTransferencia;
    private Nampula.UI.Button btTransferenciaClienteFechar;
    private StaticText staticText18;
    /// <summary>
    /// Client transfers again split due date and launch date into start/end edits, separate from
    /// the account-transfer edits.
    /// </summary>
    private EditDateTime dataVencimentoTrasnfClienteDeEdit;
    private StaticText staticText19;
    private EditDateTime dataVencimentoTrasnfClienteAteEdit;
    private EditTextButton codigoDoContratoTransfClienteEdit;
    private EditTextButton nomeDoContratoTransfClienteEdit;
    private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditStatusTransfCliente;
    private StaticText staticText20;
    private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditSituacaoTransfCliente;
    private Nampula.UI.Button btListarTranfCliente;
    private Nampula.UI.Button btLimparTransfCliente;
    private StaticText staticText21;
    private StaticText staticText22;
    private StaticText staticText23;
    private EditDateTime dataLancamentoTransfClienteDeEdit;
    private StaticText staticText24;
    private EditDateTime dataLancamentoTransfClienteAteEdit;
    private LinkedButton linkedButtonContrato;
    private DevExpress.XtraTab.XtraTabPage paganaParcelas;
    /// <summary>
    /// This grid is paired with viewTransferenciaClienteParcelas.
    /// </summary>
    private Nampula.UI.DataGrid gridTransferenciaClienteParcelas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewTransferenciaClienteParcelas;
    private EditTextButton codigoParceiroDeNegocioTransfClienteEdit;
    private EditTextButton nomeDoParceiroDeNegocioTransfClienteEdit;
    private EditTextButton codigoParceiroDeNegocioEdit;
    private EditTextButton codigoParceiroDeNegocioDdaEdit;
    private LinkedButton linkedButton4;
    private StaticText staticText25;
    private Nampula.UI.Button cmdEstornarBaixaTranf;
    private Nampula.UI.Button cmdComprovanteTransCliente;
    private EditTextButton codigoParceiroDeNegocioPrevisaoEdit;
    private LinkedButton parceiroDeNegocioPrevisaoLinked;
    private StaticText fornecedorPrevisaoStatic;
    private EditTextButton nomeParceiroDeNegocioPrevisaoEdit;
    private StaticText formaDePagStatic;
    /// <summary>
    /// The payment-form combo and the DDA branch combo below are ComboBoxSimple controls, like
    /// filialCombo and tipoDePagamentoCombo.
    /// </summary>
    private ComboBoxSimple cboFormaDePag;
    private StaticText staticText27;
    private ComboBoxSimple cboFilialDda;
    private Nampula.UI.Button cmdApiOnline;
    private SpliContainer spliContainer2;
    /// <summary>
    /// This grid is declared with two views, gridViewDeBoletos and gridView6.
    /// </summary>
    private Nampula.UI.DataGrid gridDeBoletos;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewDeBoletos;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView6;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label llistaDePrevisoesOuPagamentoStatic;
    private Nampula.UI.CheckBox exibirVinculadasCheckBox;
    /// <summary>
    /// This nested tab control groups three pages: details, installments and history. Each page has
    /// its own grid and views.
    /// </summary>
    private Nampula.UI.TabControl paginasDetalhesDaPrevisao;
    private DevExpress.XtraTab.XtraTabPage paginaDealhesDoPagamento;
    private DevExpress.XtraTab.XtraTabPage paginaDeParcelasDoPagamento;
    private Nampula.UI.DataGrid gridDeParcelasDoPagamento;
    private DevExpress.XtraGrid.Views.Grid.GridView viewDeParcelasDoPagamento;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView5;
    private DevExpress.XtraTab.XtraTabPage paginaDeHistoricoDaPrevisao;
    private Nampula.UI.DataGrid gridControlHistoricoPagamento;
    private DevExpress.XtraGrid.Views.Grid.GridView viewHistoricoPagamento;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
    /// <summary>
    /// This is a DevExpress ButtonEdit, unlike the Nampula.UI EditText controls used for the other
    /// filters. Code that reads or clears it must use the DevExpress editor members.
    /// </summary>
    private DevExpress.XtraEditors.ButtonEdit numeroNotaEdit;
    private Nampula.UI.Button cmdRelatorio;
    private Nampula.UI.Button cmdComprovanteTransContas;
    private StaticText staticText3;
    private StaticText staticText29;
    /// <summary>
    /// There are two partner-group combos, one for forecasts and one for documents. They are
    /// separate controls and can hold different selections.
    /// </summary>
    private ComboBoxSimple cboGrupoParceiroPrevisao;
    private ComboBoxSimple cboGrupoParceiro;
    /// <summary>
    /// This plain EditText is declared among the static labels, separate from the document number
    /// edit.
    /// </summary>
    private EditText txtNumRefFornecedor;
    private StaticText staticText26;
    private StaticText staticText28;
    private System.Windows.Forms.Label listaDeParcelasStatic;
    /// <summary>
    /// This grid is declared with gridViewDeParcelas and gridView7, next to the
    /// listaDeParcelasStatic label.
    /// </summary>
    private Nampula.UI.DataGrid gridDeParcelas;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewDeParcelas;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView7;
    /// <summary>
    /// This button is the last control field and, like the others, is null until created.
    /// </summary>
    private Nampula.UI.Button btn_HistoricoArquivoDDA;
}
