/*
 * Builds the bank payment contract screen, one part of a partial form class. Its fields hold the
 * injected repositories and services, the designer controls and a few fixed defaults, and the
 * constructor wires them up in a set order. The constructor checks payment-contract permission,
 * fills and formats the lists, and loads a contract into _contratoBancarioDePagamento. It then
 * sets the visibility of each section from that contract. Handlers that should not fire while the
 * stored contract is applied are attached after the load, but the VAN check box handler is
 * attached before it. The other part of the class reads these fields from its event handlers and
 * dialogs.
 */
using Nampula.UI;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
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
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    public partial class ContratosBancariosForm : Nampula.UI.Form
    {
        /// <summary>
        /// Dependencies are readonly and assigned only in the constructor, so every handler in
        /// either part of the class works with the same instances for the life of the form.
        /// </summary>
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
        private readonly ITodosOsCodigosDeMovimentoDeRemessa _todosOsCodigosDeMovimentoDeRemessa;
        private readonly ITodosOsTipoDeEndereco _todosOsTipoDeEndereco;
        /// <summary>
        /// Its CompanyDb names the database that each business-partner lookup searches.
        /// </summary>
        private readonly IEmpresaLogada _empresaLogada;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        /// <summary>
        /// Fills the API version combo through ObterTodosPor with the contract's bank code. It is
        /// also handed to the payment API parameter dialog.
        /// </summary>
        private readonly IServicoApiDePagamentoOnline _servicoApiDePagamentoOnline;
        private readonly IServicoPagamentoOnline _servicoPagamentoOnline;
        /// <summary>
        /// Queried by the branch button, with the contract's Codigo, only when the working contract
        /// holds no branches.
        /// </summary>
        private readonly ITodasAsFilialDoContratoDePagamento _todasAsFilialDoContratoDePagamento;
        /// <summary>
        /// This service and the two transfer services below turn the sample records built for the
        /// journal template dialog into field-and-value lists.
        /// </summary>
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        /// <summary>
        /// Looked up with the contract's DdaVersaoApi to get the parameter list that the DDA
        /// parameter dialog shows.
        /// </summary>
        private readonly IServicoApiDeDdaOnline _servicoApiDeDdaOnline;
        private readonly IServicoDoContrato _servicoDoContrato;
        /// <summary>
        /// The working contract, which is not readonly. Once PreencheContratoBancario has run in
        /// the constructor it holds the loaded contract. PreencherClasse copies screen values into
        /// it, and the branch, parameter and journal-template dialogs receive it or have their
        /// results written into it.
        /// </summary>
        private ContratoBancarioDePagamento _contratoBancarioDePagamento;
        /// <summary>
        /// This is the remittance file name pattern. It contains the date as ddMMyy, the file
        /// sequence and the remittance sequence, both formatted with N0, and ends in the .REM
        /// extension.
        /// </summary>
        private const string TemplateNomeArquivoRemessa = "PG{Date:ddMMyy}{SeqFile:N0}{SeqRem:N0}.REM";
        /// <summary>
        /// PreencherClasse uses this to copy the screen's values into the working contract before
        /// the API, VAN and DDA properties are filled.
        /// </summary>
        private IFormulario<ContratoBancarioDePagamento> _formularioContrato;
        /// <summary>
        /// Source for both business-partner lookups. The same instance serves the code edit and the
        /// name edit.
        /// </summary>
        private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;
        /// <summary>
        /// One shared instance. AntesDeSelecionarParceiro sets its row limit to 2000 and adds it as
        /// a filter condition before each partner search.
        /// </summary>
        private readonly IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
        private readonly IServicoDeDda _servicoDeDda;
        /// <summary>
        /// Provides the API environment types listed in cbTipoAmbienteApi, keyed by their IDs
        /// converted to int.
        /// </summary>
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        /// <summary>
        /// Handed, together with the ledger-account lookup below and _parametroSelecionado, to the
        /// branch dialog opened from cmdDefinirFiliais.
        /// </summary>
        private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
        private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
        /// <summary>
        /// Passed to both the payment API parameter dialog and the DDA API parameter dialog.
        /// </summary>
        private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
        private readonly IServicoWebHook _servicoWebHook;
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _todasContasBancariasEmpresa;
        private readonly Parametro _parametroSelecionado;
        /// <summary>
        /// Used in the constructor to check full permission on payment contracts before any list or
        /// contract is loaded.
        /// </summary>
        private readonly IPermissao _permissao;
        /// <summary>
        /// The index of the general tab in tabContrato.
        /// </summary>
        private const int TabContratoGuiaGeral = 0;
        /// <summary>
        /// The default filter for return files, matching any name with the .RET extension.
        /// </summary>
        private readonly string _filtroPadraoParaArquivoDeRetorno = "*.RET";
        /// <summary>
        /// Remittance sequences start at 1.
        /// </summary>
        private readonly int _numeroInicialSequencialRemessa = decimal.One.To<int>();
        private const string StringZero = "0";
        private string _contaBancariaSelecionada;

        /// <summary>
        /// Designer container. Dispose frees it only when disposing is true and it is not null, and
        /// then calls the base dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// This edit and contaRiscoSacadoDescricaoEdit are shown and hidden as a pair. At opening
        /// they follow the loaded contract's SugerirRiscoSacadoPadraoNaPrevisaoPagamento, and
        /// afterwards the suggest-default check box.
        /// </summary>
        private Nampula.UI.EditText contaRiscoSacadoCodigoEdit;
        private Nampula.UI.EditTextButton contaRiscoSacadoDescricaoEdit;
        private Nampula.UI.Button novoButton;
        private Nampula.UI.SpliContainer divisaoDeContrato;
        private Nampula.UI.CheckBox ckbExibirVinculadosParcelas;
        private DevExpress.XtraGrid.GridControl gridDeContratos;
        private DevExpress.XtraGrid.Views.Grid.GridView viewContratos;
        private Nampula.UI.Button duplicarButton;
        private Nampula.UI.Button removeButton;
        /// <summary>
        /// Set to index 0, the general tab, each time the form is constructed.
        /// </summary>
        private Nampula.UI.TabControl tabContrato;
        private DevExpress.XtraTab.XtraTabPage tabPageGeral;
        private Nampula.UI.CheckBox agrupaBaixaChk;
        private Nampula.UI.StaticText staticText8;
        private Nampula.UI.EditText nomeDoArquivoEdit;
        private Nampula.UI.StaticText staticText10;
        private Nampula.UI.StaticText staticText7;
        private Nampula.UI.ComboBoxSimple layoutRetornoCombo;
        private Nampula.UI.EditText contaDigitoEdit;
        private Nampula.UI.StaticText staticText6;
        private Nampula.UI.EditText agenciaDigitoEdit;
        private Nampula.UI.StaticText staticText5;
        private Nampula.UI.EditTextButton contaCorrenteEdit;
        private Nampula.UI.ComboBoxSimple bancoCombo;
        private Nampula.UI.StaticText staticText3;
        private Nampula.UI.ChooseButton selecionarDiretorioRetornoButton;
        private Nampula.UI.ChooseButton selecionarDiretorioEdit;
        private Nampula.UI.EditText sequencialDaRemessaEdit;
        private Nampula.UI.StaticText staticText4;
        private Nampula.UI.EditText nomeDoProximoArquivoEdit;
        private Nampula.UI.StaticText nomeDoProximoArquivoStatic;
        private Nampula.UI.EditText prefixoNrDocumentoEdit;
        private Nampula.UI.StaticText nomeDoArquivoStatic;
        private Nampula.UI.StaticText layoutRetornoStatic;
        private Nampula.UI.EditText diretorioRetornoEdit;
        private Nampula.UI.StaticText diretorioRetornoStatic;
        private Nampula.UI.EditText diretorioRemessaEdit;
        private Nampula.UI.StaticText directorioRemessaStatic;
        private Nampula.UI.ComboBoxSimple layoutDaRemessaCombo;
        private Nampula.UI.StaticText layoutDaRemessaStatic;
        private Nampula.UI.ComboBoxSimple filialCombo;
        private Nampula.UI.StaticText filialStatic;
        private Nampula.UI.StaticText dadosDaContaStatic;
        private Nampula.UI.EditText convenioEdit;
        private Nampula.UI.StaticText convenioStatic;
        private Nampula.UI.StaticText contaCorrenteStatic;
        private Nampula.UI.EditTextButton agenciaEdit;
        private Nampula.UI.StaticText agenciaSatatic;
        private Nampula.UI.StaticText bancoStatic;
        private Nampula.UI.EditText dataCriacaoEdit;
        private Nampula.UI.StaticText lblData;
        private Nampula.UI.EditText codigoEdit;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.StaticText descricaoStatic;
        private Nampula.UI.EditText descricaoEdit;
        private DevExpress.XtraTab.XtraTabPage tabPageFormaDePagamento;
        private Nampula.UI.DataGrid grdFormaDePagamento;
        private DevExpress.XtraGrid.Views.Grid.GridView viewFormaDePagamento;
        private Nampula.UI.Button RemoverFormabutton;
        private Nampula.UI.CheckBox sequenciaDiariaArquivoPorConverioChk;
        private Nampula.UI.StaticText staticCodigoMovimetoRemessa;
        private Nampula.UI.ComboBoxSimple CodigoMovimentoRemessaCombo;
        private Nampula.UI.StaticText staticText11;
        private Nampula.UI.ComboBoxSimple TipoDeEnderecoCombo;
        private Nampula.UI.CheckBox chkContratoPadrao;
        private Nampula.UI.CheckBox chkRestringirProjeto;
        private Nampula.UI.EditText projetoEdit;
        private Nampula.UI.EditTextButton projetoNomeEdit;
        private Nampula.UI.StaticText staticText2;
        private Nampula.UI.EditText paisBancoEdit;
        private Nampula.UI.StaticText staticText12;
        private Nampula.UI.EditText filtroParaArquivoDeRetornoEdit;
        private Nampula.UI.CheckBox chkProcessaRetornoPeloServico;
        private Nampula.UI.StaticText staticText13;
        private Nampula.UI.EditText parametroTransmissaoEdit;
        private DevExpress.XtraTab.XtraTabPage tabMaisConfiguracoes;
        private Nampula.UI.CheckBox chkNaoBloquearCodigoBarrasSegmentoGoverno;
        private Nampula.UI.CheckBox chkRestringirfilial;
        private Nampula.UI.CheckBox chkNaoBloquearCodigoBarrasSemValor;
        private Nampula.UI.CheckBox chkCreditoEmContaRealtime;
        private Nampula.UI.CheckBox chkNaoBloquearBoletoVencido;
        private Nampula.UI.StaticText staticText14;
        private Nampula.UI.EditText codigoDoCompromissoEdit;
        private Nampula.UI.CheckBox chkProcessarBaixaIndividualRetorno;
        private Nampula.UI.ComboBoxSimple itemDeFormularioCombo;
        private Nampula.UI.StaticText staticText15;
        private Nampula.UI.Button cancelButton;
        /// <summary>
        /// The constructor moves this button onto salvarButton's location, so the two overlap.
        /// </summary>
        private Nampula.UI.Button editarButton;
        /// <summary>
        /// Its Click handler is attached only after the contract has been loaded.
        /// </summary>
        private Nampula.UI.Button salvarButton;
        private Nampula.UI.CheckBox chkPermitirSomenteUmLoteNaRemessa;
        private Nampula.UI.ComboBoxSimple itemDeAprovacaoPagamentoCombo;
        private Nampula.UI.StaticText staticText16;
        private Nampula.UI.EditText contaOperacaoEdit;
        private Nampula.UI.StaticText staticText17;
        private Nampula.UI.CheckBox chkAtribuirProjetoDocumentoPagamento;
        private Nampula.UI.CheckBox chkNaoGerarSegmentoB;
        private Nampula.UI.CheckBox chkPermitirPagamentoRetroativo;
        private Nampula.UI.CheckBox chkEnviarComprovanteProcessamentoRetorno;
        private DevExpress.XtraTab.XtraTabPage tabPageDda;
        private Nampula.UI.CheckBox chkValidarCnpjDaEmpresaVinculoAutomaticoDda;
        private Nampula.UI.CheckBox chkNaoImportarLotesDdaDeFiliaisNaoCadastradas;
        private Nampula.UI.CheckBox chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela;
        private Nampula.UI.ChooseButton selecionarDiretorioDeDdaButton;
        private Nampula.UI.StaticText staticFiltroArquivoDda;
        private Nampula.UI.EditText filtroParaArquivoDeDdaEdit;
        private Nampula.UI.CheckBox chkUsarCnpjRaizNoDda;
        private Nampula.UI.EditText diretorioDdaEdit;
        private Nampula.UI.StaticText staticDiretorioDda;
        private Nampula.UI.CheckBox chkUtilizarServicoAutomatizacaoDda;
        private Nampula.UI.StaticText staticText9;
        private Nampula.UI.ComboBoxSimple layoutDdaCombo;
        private Nampula.UI.StaticText staticoNumeroDiasParaVinculo;
        private Nampula.UI.EditText numeroDiasParaVinculoEdit;
        private Nampula.UI.CheckBox chkVinculoAutomaticoServicoDda;
        private Nampula.UI.StaticText staticText18;
        private Nampula.UI.EditText codigoCeiEdit;
        private Nampula.UI.EditText tipoCompromissoEdit;
        private Nampula.UI.StaticText staticText19;
        private Nampula.UI.CheckBox chkInativa;
        private DevExpress.XtraTab.XtraTabPage tabPageApi;
        private Nampula.UI.CheckBox chkPagamentoOnlineApi;
        /// <summary>
        /// The certificate combo cbCertificadoApi is not part of this group's visibility toggle.
        /// Only the group box, the environment and version combos, and their labels are.
        /// </summary>
        private Nampula.UI.GroupBox gbParamApi;
        /// <summary>
        /// Rebuilt on every call of PreencherComboVersaoApiSeNecessario. Its selection is set from
        /// the contract only when the contract has a bank code, so with no bank code the items are
        /// refreshed but the previous selection logic is skipped.
        /// </summary>
        private Nampula.UI.ComboBox cbTipoAmbienteApi;
        private Nampula.UI.ComboBox cbCertificadoApi;
        /// <summary>
        /// Keys are the CodigoApi of each online payment API returned for the contract's bank,
        /// listed after the "0" entry. The value selected here is the same one passed to
        /// CarregarApiSelecionada.
        /// </summary>
        private Nampula.UI.ComboBox cbVersaoApi;
        private Nampula.UI.EditText edUrlProcessoApi;
        private Nampula.UI.StaticText lbTipoAmbienteApi;
        private Nampula.UI.StaticText lbCertificado;
        private Nampula.UI.StaticText lbVersaoApi;
        private Nampula.UI.EditText edUrlTokenApi;
        private Nampula.UI.EditText edChaveAutenticacao3Api;
        private Nampula.UI.EditText edValidadeTokenApi;
        private Nampula.UI.EditText edChaveAutenticacao2Api;
        private Nampula.UI.EditText edChaveAutenticacao1Api;
        private Nampula.UI.StaticText lbToken;
        private Nampula.UI.EditMemo edTokenApi;
        private Nampula.UI.StaticText lbUrlProcessoApi;
        private Nampula.UI.StaticText lbUrlToken;
        private Nampula.UI.StaticText lbChaveAutenticacao3Api;
        private Nampula.UI.StaticText lbValidadeToken;
        private Nampula.UI.StaticText lbChaveAutenticacao2Api;
        private Nampula.UI.StaticText lbChaveAutenticacao1Api;
        private Nampula.UI.Button cmdLog;
        private Nampula.UI.Button cmdTesteComunicacaoAPI;
        private Nampula.UI.CheckBox chkAnexarComprovanteDocumentos;
        private Nampula.UI.CheckBox chkNaoGerarSegmentoJ52;
        /// <summary>
        /// Its CheckStateChanged handler is attached in the constructor before the contract is
        /// loaded, so it also runs when loading sets this box.
        /// </summary>
        private Nampula.UI.CheckBox chkIntegracaoVanApi;
        private Nampula.UI.CheckBox chkBuscarArquivoRetornoPagamentoPorNomeConfigurado;
        private Nampula.UI.CheckBox chkVanApiNaoSalvarArquivoRemessaDiretorio;
        private Nampula.UI.StaticText vanApiCodigoLb;
        /// <summary>
        /// Its SelectedValueChanged handler, CbVanApiCodigo_EditValueChanged, is attached as the
        /// constructor's last step. It rebuilds the VAN file names using the current state of the
        /// VAN check box.
        /// </summary>
        private Nampula.UI.ComboBox cbVanApiCodigo;
        private Nampula.UI.CheckBox chkPermitirImportarArquivosComMesmoNome;
        /// <summary>
        /// Its click copies the screen into the contract, loads the stored branches if the contract
        /// has none, and opens the branch dialog.
        /// </summary>
        private Nampula.UI.Button cmdDefinirFiliais;
        private Nampula.UI.StaticText staticText20;
        private Nampula.UI.ComboBoxSimple cbTipoValidacaoInscricaoTitularNoBanco;
        private Nampula.UI.CheckBox chkContratoPadraoDaFilial;
        /// <summary>
        /// Hidden by the constructor no matter what the loaded contract holds.
        /// </summary>
        private Nampula.UI.CheckBox chkAnexarComprovanteContaAPagar;
        /// <summary>
        /// Visible only when the loaded contract's ProcessarBaixaIndividualRetorno is true at
        /// opening. Its click opens the template dialog for the installment, account-transfer and
        /// customer-transfer journal notes.
        /// </summary>
        private Nampula.UI.Button journalEntryHistButton;
        private Nampula.UI.EditText txtSequencialPagamentoOnline;
        private Nampula.UI.StaticText lbSequencialPagamentoOnline;
        /// <summary>
        /// Its click refreshes the contract from the screen, then opens the parameter dialog with
        /// the payment API service and the parameter repository.
        /// </summary>
        private Nampula.UI.Button cmdParametroApi;
        /// <summary>
        /// Its handler shows or hides the two "risco sacado" pairs, the ledger-account edits and
        /// the partner edits, with the same Checked value.
        /// </summary>
        private Nampula.UI.CheckBox chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento;
        private Nampula.UI.CheckBox chkNaoExibirPdfComprovanteAoEmitir;
        private Nampula.UI.CheckBox chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda;
        private Nampula.UI.CheckBox chkGerarSegmentoF;
        /// <summary>
        /// This label and cbVersaoWebHook always share one Visible value, set by
        /// ExibirEsconderComboVersaoWebHook from the webhook and online payment check boxes.
        /// </summary>
        private Nampula.UI.StaticText lbVersaoWebHook;
        private Nampula.UI.ComboBox cbVersaoWebHook;
        /// <summary>
        /// Its handler sets the webhook version pair's visibility and then refills the version
        /// choices. The online payment handler also reads this box's Checked and Visible.
        /// </summary>
        private Nampula.UI.CheckBox chkHabilitarWebHook;
        private Nampula.UI.CheckBox chkDdaOnlineApi;
        private Nampula.UI.GroupBox gbDdaParamApi;
        private Nampula.UI.EditText edDdaNrUltimoRegistroApi;
        private Nampula.UI.StaticText lbDdaNrUltimoRegistroApi;
        private Nampula.UI.Button cmdTesteComunicacaoDdaAPI;
        private Nampula.UI.ComboBox cbDdaTipoAmbienteApi;
        private Nampula.UI.ComboBox cbDdaCertificadoApi;
        private Nampula.UI.ComboBox cbDdaVersaoApi;
        private Nampula.UI.EditText edDdaUrlProcessoApi;
        private Nampula.UI.StaticText lbDdaTipoAmbienteApi;
        private Nampula.UI.StaticText lbDdaCertificadoApi;
        private Nampula.UI.StaticText lbDdaVersaoApi;
        private Nampula.UI.EditText edDdaUrlTokenApi;
        private Nampula.UI.EditText edDdaChaveAutenticacao3Api;
        private Nampula.UI.EditText edDdaValidadeTokenApi;
        private Nampula.UI.EditText edDdaChaveAutenticacao2Api;
        private Nampula.UI.EditText edDdaChaveAutenticacao1Api;
        private Nampula.UI.StaticText lbDdaTokenApi;
        private Nampula.UI.EditMemo edDdaTokenApi;
        private Nampula.UI.StaticText lbDdaUrlProcessoApi;
        private Nampula.UI.StaticText lbDdaUrlTokenApi;
        private Nampula.UI.StaticText lbDdaChaveAutenticacao3Api;
        private Nampula.UI.StaticText lbDdaValidadeTokenApi;
        private Nampula.UI.StaticText lbDdaChaveAutenticacao2Api;
        private Nampula.UI.StaticText lbDdaChaveAutenticacao1Api;
        private Nampula.UI.CheckBox chkVinculoAutomaticoParaTerceiro;
        private Nampula.UI.CheckBox chkCarregarJurosMultaDescontoDoDdaVinculoManual;
        private Nampula.UI.Button cmdCredenciamentoDdaApi;
        private Nampula.UI.Button cmdCredenciamentoApi;
        private Nampula.UI.StaticText txtDiasParaVencimentoPrevisao;
        private Nampula.UI.EditText diasVencimentoPrevisoesPagamentoEdit;
        private Nampula.UI.CheckBox chkProcessamentoRemessaAutomatico;
        private Nampula.UI.EditText lblNomeArquivoRemessaVan;
        private Nampula.UI.StaticText txtNomeArquivoRemessaVan;
        private Nampula.UI.StaticText txtNomeArquivosVanDda;
        private Nampula.UI.EditText lblNomeArquivosVanDda;
        private Nampula.UI.CheckBox chkBuscarArquivoRetornoDdaPorNomeConfigurado;
        private Nampula.UI.StaticText txtTemplateNomeArquivoRetornoDdaVan;
        private Nampula.UI.EditText lblTemplateNomeArquivoRetornoDdaVan;
        private Nampula.UI.EditText lblSugestaoNomeRemessa;
        private Nampula.UI.EditText lblNomeArquivoRetornoVan;
        private Nampula.UI.StaticText txtNomeArquivoRetornoVan;
        private Nampula.UI.StaticText txtSugestaoNomeRemessa;
        private Nampula.UI.StaticText staticoDiasParaBuscaDDAViaApi;
        private Nampula.UI.EditText numeroDiasParaBuscaAutomaticaViaApiEdit;
        private Nampula.UI.StaticText staticText21;
        /// <summary>
        /// Its click refreshes the contract from the screen and looks up the DDA API by
        /// DdaVersaoApi before opening the parameter dialog with that API's parameters.
        /// </summary>
        private Nampula.UI.Button cmdParametroDdaApi;
        /// <summary>
        /// Holds the partner's RazaoSocial. Its lookup searches that column and shares both
        /// handlers with parceiroDescricaoRiscoSacado.
        /// </summary>
        private Nampula.UI.EditTextButton parceiroRiscoSacadoDescricaoEdit;
        /// <summary>
        /// Holds the partner's Codigo. Its lookup searches the Codigo column, and a pick writes the
        /// code here and the name into parceiroRiscoSacadoDescricaoEdit.
        /// </summary>
        private Nampula.UI.EditTextButton parceiroDescricaoRiscoSacado;

        public ContratosBancariosForm(IPermissao permissao, IServicoDoContrato servicoDoContrato, ITodosOsBancos todosOsBancos, ITodasAsFiliais todasAsFiliais,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento, ITodosOsCodigosDeMovimentoDeRemessa todosOsCodigosDeMovimentoDeRemessa
        , ITodosOsTipoDeEndereco todosOsTipoDeEndereco, IEmpresaLogada empresaLogada, ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario, IServicoApiDePagamentoOnline servicoApiDePagamentoOnline
        , IServicoPagamentoOnline servicoPagamentoOnline, ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento, IServicoDePagamento servicoDePagamento
        , IServicoCertificado servicoCertificado, IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente, IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
        IServicoApiDeDdaOnline servicoApiDeDdaOnline, IServicoDeDda servicoDeDda, ITodosOsParametros todosOsParametros
        , ITodosOsEnumeradores todosOsEnumeradores, IServicoLogCadastro servicoLogCadastro
        , ITodasListaDeSelecao<Filial> listaDeSelecaoFilial
        , ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil
        , ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi
        , IServicoWebHook servicoWebHook
        , IServicoVanOnlineApi servicoVanOnlineApi
        , ITodasListaDeSelecao<ContaBancariaDaEmpresa> todasContasBancariasEmpresa
        , ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro
        , IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
        {
            // Must run first, because every later step touches designer controls such as
            // editarButton, tabContrato and the check boxes.
            InitializeComponent();
            // Resolved from the UI container with this form as the argument, not received through
            // the constructor like the other dependencies.
            _todasAsTemplateDeString = InjecaoDependenciaInfraUi.Resolve<ITodasAsTemplateDeString>(this);
            _permissao = permissao;
            // The permission check runs before any lookup list is filled or any contract is
            // loaded, so it is applied before the screen shows data. The third argument is passed
            // as true.
            _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa, true);
            // The remaining dependencies are stored before the fill and load calls further down in
            // this constructor.
            _servicoDoContrato = servicoDoContrato;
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
            _servicoDePagamento = servicoDePagamento;
            _servicoCertificado = servicoCertificado;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoApiDeDdaOnline = servicoApiDeDdaOnline;
            _servicoDeDda = servicoDeDda;
            _todosOsEnumeradores = todosOsEnumeradores;
            _servicoLogCadastro = servicoLogCadastro;
            _listaDeSelecaoFilial = listaDeSelecaoFilial;
            _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
            _todosOsContratoBancarioDePagamentoParametroApi = todosOsContratoBancarioDePagamentoParametroApi;
            _servicoWebHook = servicoWebHook;
            _servicoVanOnlineApi = servicoVanOnlineApi;
            _todasContasBancariasEmpresa = todasContasBancariasEmpresa;
            _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
            _filtroParceiroPorLimitarLinha = filtroParceiroPorLimitarLinha;
            // The general parameters are read once, when the form is built. Any change made to
            // them while the form is open is not seen here.
            _parametroSelecionado = todosOsParametros.Obter();
            // The edit and save buttons occupy the same spot on screen.
            editarButton.Location = salvarButton.Location;
            // The form always opens on the general tab.
            tabContrato.SelectedTabPageIndex = TabContratoGuiaGeral;

            // This handler is attached before the contract is loaded, so setting the VAN checkbox
            // from the loaded contract also fires it.
            chkIntegracaoVanApi.CheckStateChanged += ChkIntegracaoVanApi_CheckStateChanged;
            // This checkbox is hidden whatever the loaded contract holds.
            chkAnexarComprovanteContaAPagar.Visible = false;

            // The order matters. Combos and grids are filled and formatted before
            // PreencheContratoBancario, so the stored values find their items and columns when
            // they are applied.
            AssinarEventosControles();
            PreencherItensDeFormulario();
            PreencherTipoValidacaoInscricaoTitularNoBanco();
            PrencherItensDeProcesoDeAprovacao();
            FormatarContrato();
            FormatarFormaDePagamento();
            // From here on, _contratoBancarioDePagamento holds the loaded contract, and the
            // visibility calls below read from it.
            PreencheContratoBancario();
            // Runs after the contract is loaded. Each partner search then goes through
            // AntesDeSelecionarParceiro, which sets the company database, a partner-type condition
            // and the row-limit filter. It then goes through AposSelecionarParceiro, which writes
            // the pick back to both edits.
            CriarListaDeSelecaoParaParceiroDeNegocio();
            // With no contract loaded, the VAN section stays hidden.
            MostrarEsconderIntegracaoVanApi(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.IntegracaoVanApi);
            MostrarEsconderDiasParaVencimentoEBuscaDeDDA(_contratoBancarioDePagamento.VinculoAutomaticoServicoDda, _contratoBancarioDePagamento.DdaOnlineApi);
            // The account and business-partner fields for the default "risco sacado" share one
            // flag, so they are always shown or hidden together.
            MostrarEsconderContaContabilRiscoSacado(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
            MostrarEsconderParceiroRiscoSacado(_contratoBancarioDePagamento != null && _contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
            // The button and checkbox handlers from here down are attached only after the contract
            // has been loaded. Filling the controls from the stored contract therefore never
            // triggers them.
            cmdLog.Click += cmdLog_Click;
            cmdTesteComunicacaoAPI.Click += CmdTesteComunicacaoApiOnClick;
            cmdCredenciamentoApi.Click += CmdCredenciamentoApi_Click;
            cmdTesteComunicacaoDdaAPI.Click += CmdTesteComunicacaoDdaApiOnClick;
            cmdCredenciamentoDdaApi.Click += CmdCredenciamentoDdaAPI_Click;
            chkRestringirfilial.CheckedChanged += ChkRestringirfilial_CheckedChanged;
            salvarButton.Click += salvarButton_Click;
            // The visibility of the journal entry history button is taken once, at opening, from
            // the loaded contract.
            journalEntryHistButton.Visible = _contratoBancarioDePagamento.ProcessarBaixaIndividualRetorno;
            // Attached last, so selecting the stored VAN code during loading does not regenerate
            // the VAN file names. Only a change the user makes afterwards does.
            cbVanApiCodigo.SelectedValueChanged += CbVanApiCodigo_EditValueChanged;
        }

        /// <summary>
        /// Fills the VAN file names again when the user picks another VAN code.
        /// </summary>
        private void CbVanApiCodigo_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Only a change raised by the Nampula combo is handled. Any other sender is
                // ignored.
                if (!(sender is Nampula.UI.ComboBox))
                    return;

                // The current state of the VAN integration checkbox is passed along.
                preencherNomeDosArquivosVanSeNecessario(chkIntegracaoVanApi.Checked);
            }
            catch (Exception exception)
            {
                // The error is shown to the user instead of being thrown out of the event handler.
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Each label is shown or hidden together with its own field. The link-days field follows
        /// the automatic DDA linking flag, and the API search-days field follows the online DDA
        /// flag.
        /// </summary>
        private void MostrarEsconderDiasParaVencimentoEBuscaDeDDA(bool vinculoAutomaticoServicoDda, bool ddaOnlineApi)
        {
            // For example, a contract with automatic DDA linking on and online DDA off shows the
            // link-days label and field and hides the API search-days pair. The constructor calls
            // this with the loaded contract's two flags.
            staticoNumeroDiasParaVinculo.Visible = numeroDiasParaVinculoEdit.Visible = vinculoAutomaticoServicoDda;
            // Both pairs are set by chained assignments, so a label is never visible while its
            // field is hidden, or the other way round.
            staticoDiasParaBuscaDDAViaApi.Visible = numeroDiasParaBuscaAutomaticaViaApiEdit.Visible = ddaOnlineApi;
        }
    }
}
