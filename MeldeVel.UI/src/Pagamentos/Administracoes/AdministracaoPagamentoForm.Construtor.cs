/*
 * Builds the payment administration form. The constructor takes the repositories, services,
 * filters and validators, stores each in a field, checks read-only permission and works out
 * whether only the user's branch titles are shown. It then loads auxiliary data, builds the DDA
 * import menu, prepares the screen and shows or hides the online API button. The import menu has a
 * local file entry plus one entry per import origin produced by a factory, and each entry carries
 * its origin in Tag. Choosing an origin checks full permission, asks for parameters, runs the
 * import on a BackgroundWorker behind a modal progress form, refreshes the DDA search and reports
 * the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RelatoriosPagamento;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento;
using MeldeVel.UI.Pagamentos.DDAs;
using MeldeVel.UI.Properties;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Created with the form and readonly, so the same factory instance serves the form for its
        /// whole lifetime.
        /// </summary>
        private readonly FabricaDeControlesDeMeiosDePagto _fabricaDeControlesDeMeiosDePagto = new FabricaDeControlesDeMeiosDePagto();
        /// <summary>
        /// Readonly and fixed at -1 in every instance, so it behaves as a per-form constant branch
        /// code.
        /// </summary>
        private readonly int _codigoParaTodasAsFiliais = -1;
        /// <summary>
        /// Starts as an empty list rather than null, so code reading it can enumerate it before
        /// anything is added.
        /// </summary>
        private List<NumeroDocumento> _numerosNotas = new List<NumeroDocumento>();
        /// <summary>
        /// Created eagerly and readonly, so the control reference is never replaced after
        /// construction.
        /// </summary>
        private readonly ButtonEdit _numerosNotasEditTextButton = new ButtonEdit();
        /// <summary>
        /// Starts empty for the same reason as the notes list; it is separate from it and filled
        /// independently.
        /// </summary>
        private List<NumeroDocumento> _numerosDocumentos = new List<NumeroDocumento>();
        private readonly ButtonEdit _numeroDoDocumentoEditTextButton = new ButtonEdit();
        private IContainer components = null;

        /// <summary>
        /// All setup runs inside one try block. If any step throws, ShowMessageError reports it and
        /// construction still completes. Later steps are then skipped, and fields assigned after
        /// the failing line keep their default values.
        /// </summary>
        public AdministracaoPagamentoForm(
            ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioPgto,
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
            ITodasListaDeSelecao<ContaBancariaDaEmpresa> todasListaSelecaoListaSelecaoContasBancariasEmpresa,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            ITodosTipoDeTransferencia todosTipoDeTransferencia,
            ITodosTipoSegmentoDeBoleto todosTipoSegmentoDeBoleto,
            ITodosOsUsuariosSbo todosOsUsuariosSbo,
            ITodosOsEnumeradores todosOsEnumeradores,
            IServicoComprovanteDePagamento servicoComprovanteDePagamento,
            ITodosDda todosDdas,
            ITodasOcorrenciasDoPagamento todasOcorrenciasDoPagamento,
            ITodasAsParcelas todasAsParcelas,
            IDataDoServidor dataDoServidor,
            ITodasAsTaxaDeCambio todasAsTaxaDeCambio,
            IServicoDeParcela servicoDeParcela,
            IServicoDeParametro servicoDeParametro,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            IEmpresaDoSapConectada empresaDoSapConectada,
            ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil,
            IFiltraContratoBancarioDePagamentoPorStatus filtraContratoBancarioDePagamentoPorStatus,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            ITodosOsParceiroContato todosOsParceiroContato,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
            IValidator<ContaBancariaDoParceiro> validadorDeContrato,
            IFabricaDeOrigemDeImportacaoDeDdaApi fabricaDeOrigemDeImportacaoDeDdaApi,
            ITodosStatusDda todosStatusDda,
            ITodosOsGrupoParceiro todosOsGrupoParceiro,
            ITodosOsContratos todosOsContratos,
            ITodosOsTiposDeBoleto todosOsTiposDeBoleto,
            ITodasAsFinalidadesDeTedOuDoc todasAsFinalidadesDeTedOuDoc,
            ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia,
            IServicoDeFilial servicoDeFilial,
            ITodosOsParceiros todosOsParceiros,
            ITodasListaDeSelecao<Parceiro> listaDeSelecaoParaParceiro,
            IValidator<ParceiroContato> validadorDeContatoParceiro,
            ITodasListaDeSelecao<MeldeVel.Dominio.Sbo.Projetos.SboProjeto> listaDeSelecaSboProjeto,
            IFiltroParcelasClientePorDataLancamento filtroParcelasClientePorDataLancamento,
            IFiltroParcelasClientePorDataVencimento filtroParcelasClientePorDataVencimento,
            IFiltroParcelasClientePorNumeroDoDocumento filtroParcelasClientePorNumeroDoDocumento,
            IFiltroParcelasClientePorCodigoCliente filtroParcelasClientePorCodigoCliente,
            IFiltroParcelasClientePorFilial filtroParcelasClientePorFilial,
            IFiltroParcelasClientePorSaldoPositivo filtroParcelasClientePorSaldoPositivo,
            IFiltroParcelasClientePorBloqueioDePagamento filtroParcelasClientePorBloqueioDePagamento,
            IServicoDeParcelasCliente servicoDeParcelasCliente,
            ITodasAsOcorrenciasDDA todasAsOcorrenciasDda,
            IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
            IFiltroDdaPorVencimento filtroDdaPorVencimento,
            IFiltroDdaPorFilial filtroDdaPorFilial,
            IFiltroDdaPorFornecedor filtroDdaPorFornecedor,
            IFiltroDdaPorContrato filtroDdaPorContrato,
            IFiltroDdaPorStatus filtroDdaPorStatus,
            IServicoRelatorioPagamento servicoRelatorioPagamento,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha,
            IServicoDeAlteracaoDeSituacaoDeTransferencia servicoDeAlteracaoDeSituacaoDeTransferencia
            )
        {
            try
            {
                // Runs first so that controls such as buttonImportarDDA and cmdApiOnline exist
                // before the menu and visibility steps below touch them.
                InitializeComponent();
                _permissao = permissao;
                // Runs before any data is loaded and before the other fields are set. No result of
                // the call is inspected here, so if it throws, the catch below shows the error and
                // the remaining assignments and loading are skipped.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.SomenteLeitura);
                _detalhesDaEmpresa = detalhesDaEmpresa;
                _servicoComprovanteDePagamento = servicoComprovanteDePagamento;
                _todosDdas = todosDdas;
                _todasOcorrenciasDoPagamento = todasOcorrenciasDoPagamento;
                _todasAsParcelas = todasAsParcelas;
                _dataDoServidor = dataDoServidor;
                _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
                _servicoDeParcela = servicoDeParcela;
                _servicoDeParametro = servicoDeParametro;
                _todosOsTiposDeMeioPgto = todosOsTiposDeMeioPgto;
                _servicoDoContrato = servicoDoContrato;
                _todosOsBoletoStatus = todosOsBoletoStatus;
                _todasAsSituacoesDoBoleto = todasAsSituacoesDoBoleto;
                _servicoDePagamento = servicoDePagamento;
                _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
                _filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
                _todosOsParametros = todosOsParametros;
                _todosOsParametrosGerais = todosOsParametrosGerais;
                _usuarioConectado = usuarioConectado;
                _todasFilialUsuario = todasFilialUsuario;
                _servicoDeParametrosGerais = servicoDeParametrosGerais;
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
                _servicoLogCadastro = servicoLogCadastro;
                _listaDeSelecaoFilial = listaDeSelecaoFilial;
                _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
                _todosOsContratoBancarioDePagamentoParametroApi = todosOsContratoBancarioDePagamentoParametroApi;
                _servicoWebHook = servicoWebHook;
                _servicoVanOnlineApi = servicoVanOnlineApi;
                _todasListaSelecaoContasBancariasEmpresa = todasListaSelecaoListaSelecaoContasBancariasEmpresa;
                _listaDeSelecaoParaContratoDePagamento = listaDeSelecaoParaContratoDePagamento;
                _todosTipoDeTransferencia = todosTipoDeTransferencia;
                _todosTipoSegmentoDeBoleto = todosTipoSegmentoDeBoleto;
                _todosOsUsuariosSbo = todosOsUsuariosSbo;
                _todosOsEnumeradores = todosOsEnumeradores;
                _servicoDeDda = servicoDeDda;
                _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
                _empresaDoSapConectada = empresaDoSapConectada;
                _todasListaDeSelecaoSboContaContabil = todasListaDeSelecaoSboContaContabil;
                _filtraContratoBancarioDePagamentoPorStatus = filtraContratoBancarioDePagamentoPorStatus;
                _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento =
                    todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
                _todosOsParceiroContato = todosOsParceiroContato;
                _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento =
                    filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento;
                _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto =
                    filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto;
                _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
                _validadorDeContrato = validadorDeContrato;
                _fabricaDeOrigemDeImportacaoDeDdaApi = fabricaDeOrigemDeImportacaoDeDdaApi;
                _todosStatusDda = todosStatusDda;
                _todosOsGrupoParceiro = todosOsGrupoParceiro;
                _todosOsContratos = todosOsContratos;
                _todosOsTiposDeBoleto = todosOsTiposDeBoleto;
                _todasAsFinalidadesDeTedOuDoc = todasAsFinalidadesDeTedOuDoc;
                _todasAsConfiguracaoesDeBancos = todasAsConfiguracaoesDeBancos;
                _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia =
                    filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia;
                _servicoDeFilial = servicoDeFilial;
                _todosOsParceiros = todosOsParceiros;
                _listaDeSelecaoParaParceiro = listaDeSelecaoParaParceiro;
                _validadorDeContatoParceiro = validadorDeContatoParceiro;
                _listaDeSelecaSboProjeto = listaDeSelecaSboProjeto;
                _filtroParcelasClientePorDataLancamento = filtroParcelasClientePorDataLancamento;
                _filtroParcelasClientePorDataVencimento = filtroParcelasClientePorDataVencimento;
                _filtroParcelasClientePorNumeroDoDocumento = filtroParcelasClientePorNumeroDoDocumento;
                _filtroParcelasClientePorCodigoCliente = filtroParcelasClientePorCodigoCliente;
                _filtroParcelasClientePorFilial = filtroParcelasClientePorFilial;
                _filtroParcelasClientePorSaldoPositivo = filtroParcelasClientePorSaldoPositivo;
                _filtroParcelasClientePorBloqueioDePagamento = filtroParcelasClientePorBloqueioDePagamento;
                _servicoDeParcelasCliente = servicoDeParcelasCliente;
                _todasAsOcorrenciasDda = todasAsOcorrenciasDda;
                _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
                _filtroDdaPorVencimento = filtroDdaPorVencimento;
                _filtroDdaPorFilial = filtroDdaPorFilial;
                _filtroDdaPorFornecedor = filtroDdaPorFornecedor;
                _filtroDdaPorContrato = filtroDdaPorContrato;
                _filtroDdaPorStatus = filtroDdaPorStatus;
                _servicoRelatorioPagamento = servicoRelatorioPagamento;
                _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
                _filtroParceiroPorLimitarLinha = filtroParceiroPorLimitarLinha;
                _servicoDeAlteracaoDeSituacaoDeTransferencia = servicoDeAlteracaoDeSituacaoDeTransferencia;
                // The general parameters are read once into a local. Only the flag computed next
                // uses them; neither this object nor the company details read on the next line are
                // re-read later in the constructor.
                var todosParametrosGerais = todosOsParametrosGerais.Obter();
                _detalheDaEmpresa = detalhesDaEmpresa.Obter();
                // Treats missing parameters as "off" instead of failing, so a null result from
                // Obter gives false here.
                _exibirSomenteTituloFilialUsuario = todosParametrosGerais != null && todosParametrosGerais.ExibirSomenteTituloFilialUsuario;
                // The flag survives only when the company details exist and have multiple branches
                // enabled. For example, a parameter set to true with MultiplasFiliaisAtivada false
                // yields false, and null details also yield false.
                _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario &&
                                                    _detalheDaEmpresa != null &&
                                                    _detalheDaEmpresa.MultiplasFiliaisAtivada;

                // Called only after every dependency field has been assigned, so it can use any of
                // them.
                CarregarDadosAuxiliares();

                // Called with no contract, so the factory builds its origin list from a null
                // contract. The menu is attached to the button before the screen is prepared.
                CriarMenuParaNovosDda();
                PrepararTela();
                // Runs last, after the screen is prepared, so the visibility it sets on
                // cmdApiOnline is not undone by PrepararTela.
                ExibirEsconderApiOnline();
            }
            catch (Exception ex)
            {
                // Failures during construction are shown to the user instead of being thrown out
                // to the code that creates the form.
                ShowMessageError(ex, true);
            }
        }

        /// <summary>
        /// Builds a fresh ContextMenuStrip for the DDA import button. The first entry selects a
        /// file and goes to ButtonImportarDDA_Click. Each further entry is one API import origin
        /// from the factory, listed in the order the factory's collection enumerates. The optional
        /// contract is passed straight to the factory to decide which origins appear.
        /// </summary>
        private void CriarMenuParaNovosDda(ContratoBancarioDePagamento contrato = null)
        {
            var menu = new ContextMenuStrip();
            buttonImportarDDA.ContextMenuStrip = menu;
            // Refers to the same menu object just assigned, so items added through it appear on
            // the button's menu.
            var menuDeArquivo = buttonImportarDDA.ContextMenuStrip;

            // Uses the same Text icon that Txt origins receive, so the file option and text-based
            // origins share an image.
            var menuArquivo = menuDeArquivo.Items.Add("Selecionar Arquivo", Resources.Text);
            menuArquivo.Click += ButtonImportarDDA_Click;

            // Must run before the loop below, because OrigemDeImportacaoDeDdaApi is read from the
            // factory only after MontaLista has filled it for this contract.
            _fabricaDeOrigemDeImportacaoDeDdaApi.MontaLista(contrato);

            // The collection yields key/value pairs, and only each Value, the origin object,
            // becomes a menu item.
            foreach (var mocOrigemDeImportacao in _fabricaDeOrigemDeImportacaoDeDdaApi.OrigemDeImportacaoDeDdaApi)
            {
                IncluirOrigemDeImportacaoDeExtratoApi(menuDeArquivo, mocOrigemDeImportacao.Value);
            }

            buttonImportarDDA.ContextMenuStrip = menuDeArquivo;
            // Opens the menu on a normal click at the pointer position, dropping below and to the
            // left. Without this the strip would appear only on a right-click.
            buttonImportarDDA.Click += (sender, args) =>
            {
                buttonImportarDDA.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.BelowLeft);
            };
        }

        /// <summary>
        /// Adds one menu item for an origin, with its description as text, an icon chosen by
        /// communication type and the shared click handler. The origin is stored in Tag because
        /// that handler has no other way to tell which origin was clicked.
        /// </summary>
        private void IncluirOrigemDeImportacaoDeExtratoApi(ContextMenuStrip menuOrigemDeImportacao,
            OrigemDeImportacaoDeDdaApi origemDeImportacaoDeDdaApi)
        {
            var menuItem = menuOrigemDeImportacao.Items.Add(
                origemDeImportacaoDeDdaApi.DescricaoApi,
                ObterImagemParaOMenu(origemDeImportacaoDeDdaApi),
                origemDaImportacaoDeDdaApiMenu_Click);
            menuItem.Tag = origemDeImportacaoDeDdaApi;
        }

        /// <summary>
        /// Maps the origin's communication type to an icon: Txt to Text, Xml to Xml, Json to Json.
        /// Any other type returns null, and the item is then shown without an image.
        /// </summary>
        private static Image? ObterImagemParaOMenu(OrigemDeImportacaoDeDdaApi origemDeImportacaoDeDdaApi)
        {
            return origemDeImportacaoDeDdaApi.TipoDeComunicacao switch
            {
                MeldeVel.Infra.Tipos.TiposDeComunicacao.TipoDeComunicacaoEnum.Txt => Resources.Text,
                MeldeVel.Infra.Tipos.TiposDeComunicacao.TipoDeComunicacaoEnum.Xml => Resources.Xml,
                MeldeVel.Infra.Tipos.TiposDeComunicacao.TipoDeComunicacaoEnum.Json => Resources.Json,
                _ => null
            };
        }

        /// <summary>
        /// Handles a click on any API origin entry. It validates the sender, checks full DDA-add
        /// permission, asks for import parameters, runs the import in the background while a modal
        /// progress bar is shown, then refreshes the DDA search. It reports either the error
        /// captured from the worker or a success message. Every failure, including cancellation,
        /// ends in ShowMessageError, and the cursor is reset in finally.
        /// </summary>
        private void origemDaImportacaoDeDdaApiMenu_Click(object? sender, EventArgs e)
        {
            try
            {
                var menu = sender as ToolStripMenuItem;
                // The as cast gives null when the sender is not a ToolStripMenuItem, and that case
                // is turned into an error message instead of a NullReferenceException.
                if (menu == null) throw new Exception("O menu que foi clicado não uma origem de importação válida");

                // Requires full permission, stricter than the read-only check done in the
                // constructor. It runs before any dialog opens, so a refusal stops the import
                // before the user is asked anything.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaAdd, TipoDePermissaoEnum.Completa);
                // The import service takes a list, so the single origin taken from the clicked
                // item's Tag is wrapped in a one-element list.
                List<OrigemDeImportacaoDeDdaApi> origemDaImportacao = new() { ((OrigemDeImportacaoDeDdaApi)menu.Tag) };

                BackgroundWorker worker = new BackgroundWorker();
                // The progress form is tied to the worker before the worker is configured or
                // started. Its second argument is decimal.One converted to int, that is 1.
                FormBarraDeProgresso formBarraDeProgressoDoDDA =
                    new FormBarraDeProgresso(worker, ConvertExtentions.To<int>(decimal.One));
                // Exceptions thrown inside DoWork run on a worker thread, so they are stored here
                // and rethrown on the UI thread once the progress dialog closes.
                Exception? excessao = null;

                var parametroDeImportacao = new ParamImportacaoDdaWebServiceForm(origemDaImportacao);
                // Cancelling the parameter dialog throws. The user therefore sees "Operação de
                // importação cancelada!" through the error path, and the worker is never started.
                if (parametroDeImportacao.ShowDialog(this) != DialogResult.OK)
                {
                    throw new Exception("Operação de importação cancelada!");
                }

                // Set only after the parameter dialog is confirmed; the finally block restores the
                // default cursor on success, cancellation or failure.
                Cursor.Current = Cursors.WaitCursor;
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                // Runs on the worker thread. It calls only the import service and reports progress
                // through the worker; any exception is kept in the captured variable instead of
                // escaping the handler.
                worker.DoWork += delegate(object? workSender, DoWorkEventArgs workEvent)
                {
                    try
                    {
                        // Imports with no contract and an empty string for the second argument,
                        // limited to the chosen origin. The callback forwards each progress, total
                        // and message triple to worker.StepProgress for the progress form.
                        _servicoDeDda.ImportarDda(contrato: null, "", origemDaImportacao,
                            (progresso, total, mensagem) =>
                            {
                                worker.StepProgress(progresso, total, mensagem);
                            });
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };

                // Starts the import before the modal dialog opens. ShowDialog then blocks this
                // method until the progress form closes, so the lines after it run once the dialog
                // has been dismissed.
                worker.RunWorkerAsync();
                formBarraDeProgressoDoDDA.ShowDialog(this);
                // Refreshes the DDA search before the stored error is checked, so the list is
                // reloaded even when the import failed partway.
                AplicarFiltroParaBuscaDeDda();
                // Rethrowing here moves the worker's exception into the catch below, so an import
                // failure is shown the same way as a cancellation or a permission refusal.
                if (excessao != null) throw excessao;
                // Reached only when the worker stored no exception.
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                // Restores the default pointer even when the method leaves early through an
                // exception.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows cmdApiOnline only when the payment service says online payment should be
        /// displayed, and hides it otherwise. Because it sets Visible in both cases, it can be
        /// called again to re-apply the current answer.
        /// </summary>
        private void ExibirEsconderApiOnline()
        {
            cmdApiOnline.Visible = _servicoDePagamento.EhParaExibirPagamentoOnline();
        }
    }
}
