using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using MeldeVel.UI.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.UI.Pagamentos
{
    partial class ContratosBancariosForm
    {
        private void FormatarContrato()
        {
            FormatChooseProjeto();
            PreencherComboVanIntegracaoApi();
            bancoCombo.EditValueChanged += BancoCombo_EditValueChanged;

            var bancos = _todosOsBancos.ObterTodos();
            var codigosDeMovimentoDeRemessa = _todosOsCodigosDeMovimentoDeRemessa.ObterTodos();
            var todosOsTipoDeEndereco = _todosOsTipoDeEndereco.ObterTodos();

            this.viewContratos.DefinirColunasCom<ContratoBancarioDePagamento>()
                .IncluirCampo(c => c.Codigo, "Código", false)
                .ComoNumerico().IncluirCampo(c => c.CodigoDoBanco, "N°", false)
  .ComoNumerico().IncluirCampo(c => c.Descricao, "Descrição", false)
  .IncluirCampo(c => c.CodigoDoBanco, "Banco", false)
  .ComoCombo(bancos, editor => editor.Codigo, editor => editor.Nome)
  .IncluirCampo(c => c.Inativo, "Inativo", false)
   .ComoBooleano().IncluirCampo(c => c.DataInativacao, "Data Inativação", false)
   .ComoDataHora();

            viewContratos.CustomDrawCell += ViewContratos_CustomDrawCell;

            var formatConditionInativo = new StyleFormatCondition(FormatConditionEnum.NotEqual, viewContratos.Columns["Inativo"], false, false, null, true);

            formatConditionInativo.Appearance.BackColor = Color.Red;

            viewContratos.FormatConditions.Add(formatConditionInativo);

            var bancosDaPlataforma = _servicoDoContrato.ObterBancosComLayouties().ToList();
            filialCombo.PreencherComboDeFilial(_todasAsFiliais);
            this.bancoCombo.PreencherComboDeBancos(bancosDaPlataforma);
            PreecherCodigosMovimentoRemessaCombo(codigosDeMovimentoDeRemessa);
            PreecherTipoDeEnderecoCombo(todosOsTipoDeEndereco);



            _formularioContrato = this.DefinirControlesPara<ContratoBancarioDePagamento>()
            .Para(c => c.Codigo, codigoEdit)
            .Para(c => c.DataCadastro, dataCriacaoEdit)
            .Para(c => c.Descricao, descricaoEdit)
            .Para(c => c.CodigoDoBanco, bancoCombo)
            .Para(c => c.Agencia, agenciaEdit)
            .Para(c => c.AgenciaDigito, agenciaDigitoEdit)
            .Para(c => c.ContaOperacao, contaOperacaoEdit)
            .Para(c => c.ContaCorrente, contaCorrenteEdit)
            .Para(c => c.ContaDigito, contaDigitoEdit)
            .Para(c => c.PaisDoBanco, paisBancoEdit)
            .Para(c => c.NumeroDoConvenio, convenioEdit)
            .Para(c => c.CodigoDaFilial, filialCombo)
            .Para(c => c.CodigoDoLayoutDaRemessa, layoutDaRemessaCombo)
            .Para(c => c.DiretorioPadraoDeRemessa, diretorioRemessaEdit)
            .Para(c => c.TemplateDoNomeDoArquivoDeRemessa, nomeDoArquivoEdit)
            .Para(c => c.DiretorioPadraoDoDeRetorno, diretorioRetornoEdit)
            .Para(c => c.CodigoDoLayoutDeRetorno, layoutRetornoCombo)
            .Para(c => c.SequencialDaProximaRemessa, sequencialDaRemessaEdit)
            .Para(c => c.PrefixoNrDocumento, prefixoNrDocumentoEdit)
            .Para(c => c.AgrupaBaixaTipoPag, agrupaBaixaChk)
            .Para(c => c.CodigoDoLayoutDeDda, layoutDdaCombo)
            .Para(c => c.SequenciaDiariaDoArquivoPorConvenio, sequenciaDiariaArquivoPorConverioChk)
            .Para(c => c.CodigoMovimentoRemessa, CodigoMovimentoRemessaCombo)
            .Para(c => c.CodigoDoTipoDeEndereco, TipoDeEnderecoCombo)
            .Para(c => c.UsarCnpjRaizNoDda, chkUsarCnpjRaizNoDda)
            .Para(c => c.RestringirProjeto, chkRestringirProjeto)
            .Para(c => c.Projeto, projetoEdit)
            .Para(c => c.FiltroParaArquivoDeRetorno, filtroParaArquivoDeRetornoEdit)
            .Para(c => c.ProcessaRetornoPeloServico, chkProcessaRetornoPeloServico)
            .Para(c => c.ParametroTransmissao, parametroTransmissaoEdit)
            .Para(c => c.NaoBloquearCodigoBarrasSegmentoGoverno, chkNaoBloquearCodigoBarrasSegmentoGoverno)
            .Para(c => c.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela, chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela)
            .Para(c => c.RestringirFilial, chkRestringirfilial)
            .Para(c => c.NaoBloquearCodigoBarrasSemValor, chkNaoBloquearCodigoBarrasSemValor)
            .Para(c => c.CreditoEmContaRealtime, chkCreditoEmContaRealtime)
            .Para(c => c.NaoBloquearBoletoVencido, chkNaoBloquearBoletoVencido)
            .Para(c => c.CodigoDoCompromisso, codigoDoCompromissoEdit)
            .Para(c => c.ProcessarBaixaIndividualRetorno, chkProcessarBaixaIndividualRetorno)
            .Para(c => c.ItemDeFormularioPadrao, itemDeFormularioCombo)
            .Para(c => c.AtribuirProjetoDocumentoPagamento, chkAtribuirProjetoDocumentoPagamento)
            .Para(c => c.PermitirSomenteUmLoteNaRemessa, chkPermitirSomenteUmLoteNaRemessa)
            .Para(c => c.TipoProcessoAprovacaoPagamento, itemDeAprovacaoPagamentoCombo)
            .Para(c => c.NaoGerarSegmentoB, chkNaoGerarSegmentoB)
            .Para(c => c.PermitirPagamentoRetroativo, chkPermitirPagamentoRetroativo)
            .Para(c => c.ValidarCnpjDaEmpresaVinculoAutomaticoDda, chkValidarCnpjDaEmpresaVinculoAutomaticoDda)
            .Para(c => c.NaoGerarSegmentoJ52, chkNaoGerarSegmentoJ52)
            .Para(c => c.NaoImportarLotesDdaDeFiliaisNaoCadastradas, chkNaoImportarLotesDdaDeFiliaisNaoCadastradas)
            .Para(c => c.DiretorioPadraoDeDda, diretorioDdaEdit)
            .Para(c => c.FiltroParaArquivoDeDda, filtroParaArquivoDeDdaEdit)
            .Para(c => c.UtilizarServicoAutomatizacaoDda, chkUtilizarServicoAutomatizacaoDda)
            .Para(c => c.NumeroDiasParaVinculoDda, numeroDiasParaVinculoEdit)
            .Para(c => c.DiasParaBuscaAutomaticaDeDda, numeroDiasParaBuscaAutomaticaViaApiEdit)
            .Para(c => c.VinculoAutomaticoServicoDda, chkVinculoAutomaticoServicoDda)
            .Para(c => c.CodigoCei, codigoCeiEdit)
            .Para(c => c.TipoCompromisso, tipoCompromissoEdit)
            .Para(c => c.Inativo, chkInativa)
            .Para(p => p.PagamentoOnlineApi, chkPagamentoOnlineApi)
            .Para(p => p.ChaveAutenticacao1Api, edChaveAutenticacao1Api)
            .Para(p => p.ChaveAutenticacao2Api, edChaveAutenticacao2Api)
            .Para(p => p.ChaveAutenticacao3Api, edChaveAutenticacao3Api)
            .Para(p => p.UrlTokenApi, edUrlTokenApi)
            .Para(p => p.UrlProcessoApi, edUrlProcessoApi)
            .Para(p => p.TokenApi, edTokenApi)
            .Para(p => p.ValidadeTokenApi, edValidadeTokenApi)
            .Para(p => p.EnviarComprovanteProcessamentoRetorno, chkEnviarComprovanteProcessamentoRetorno)
            .Para(p => p.AnexarComprovanteContaAPagar, chkAnexarComprovanteContaAPagar)
            .Para(p => p.AnexarComprovanteDocumentos, chkAnexarComprovanteDocumentos)
            .Para(p => p.IntegracaoVanApi, chkIntegracaoVanApi)
            .Para(p => p.BuscarArquivoRetornoPagamentoPorNomeConfigurado, chkBuscarArquivoRetornoPagamentoPorNomeConfigurado)
            .Para(p => p.TemplateNomeArquivoRetornoPagamentoVan, lblSugestaoNomeRemessa)
            .Para(p => p.BuscarArquivoRetornoDdaPorNomeConfigurado, chkBuscarArquivoRetornoDdaPorNomeConfigurado)
            .Para(p => p.TemplateNomeArquivoRetornoDdaVan, lblTemplateNomeArquivoRetornoDdaVan)
            .Para(p => p.VanApiNaoSalvarArquivoRemessaDiretorio, chkVanApiNaoSalvarArquivoRemessaDiretorio)
            .Para(p => p.PermitirImportarArquivosComMesmoNome, chkPermitirImportarArquivosComMesmoNome)
            .Para(p => p.TipoValidacaoInscricaoTitularNoBanco, cbTipoValidacaoInscricaoTitularNoBanco)
            .Para(p => p.ContratoPadraoDaFilial, chkContratoPadraoDaFilial)
            .Para(c => c.ContratoPadrao, chkContratoPadrao)
            .Para(c => c.SugerirRiscoSacadoPadraoNaPrevisaoPagamento, chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento)
            .Para(c => c.ContratoPadrao, chkContratoPadrao)
            .Para(c => c.SequencialPagamentoOnline, txtSequencialPagamentoOnline)
            .Para(c => c.NaoExibirPdfComprovanteAoEmitir, chkNaoExibirPdfComprovanteAoEmitir)
            .Para(c => c.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda, chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda)
            .Para(c => c.GerarSegmentoF, chkGerarSegmentoF)
            .Para(c => c.HabilitarWebHook, chkHabilitarWebHook)
            .Para(c => c.ContaRiscoSacadoCodigo, contaRiscoSacadoCodigoEdit)
            .Para(c => c.ContaRiscoSacadoDescricao, contaRiscoSacadoDescricaoEdit)
            .Para(c => c.ParceiroRiscoSacadoCodigo, parceiroDescricaoRiscoSacado)
            .Para(c => c.ParceiroRiscoSacadoDescricao, parceiroRiscoSacadoDescricaoEdit)
            .Para(p => p.DdaOnlineApi, chkDdaOnlineApi)
            .Para(p => p.DdaChaveAutenticacao1Api, edDdaChaveAutenticacao1Api)
            .Para(p => p.DdaChaveAutenticacao2Api, edDdaChaveAutenticacao2Api)
            .Para(p => p.DdaChaveAutenticacao3Api, edDdaChaveAutenticacao3Api)
            .Para(p => p.DdaUrlTokenApi, edDdaUrlTokenApi)
            .Para(p => p.DdaUrlProcessoApi, edDdaUrlProcessoApi)
            .Para(p => p.DdaTokenApi, edDdaTokenApi)
            .Para(p => p.DdaValidadeTokenApi, edDdaValidadeTokenApi)
            .Para(p => p.DdaNrUltimoRegistroApi, edDdaNrUltimoRegistroApi)
            .Para(c => c.VinculoAutomaticoParaTerceiro, chkVinculoAutomaticoParaTerceiro)
            .Para(c => c.CarregarJurosMultaDescontoDoDdaVinculoManual, chkCarregarJurosMultaDescontoDoDdaVinculoManual)
            .Para(c => c.ProcessamentoRemessaAutomatico, chkProcessamentoRemessaAutomatico)
            .Para(c => c.DiasVencimentoPrevisoesPagamento, diasVencimentoPrevisoesPagamentoEdit)
            ;


            DefinirListaDeEscolhaParaContas();
            CriarListaDeSelecaoParaHistoricoContaContabil();
        }

        /// <summary>
        /// The screen's controls (no designer code came with it): the ones its code uses, in a
        /// plain layout of rows, its grids below them and its buttons at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "Contratos de Pagamento";
            contaRiscoSacadoCodigoEdit = new Nampula.UI.EditText();
            contaRiscoSacadoDescricaoEdit = new Nampula.UI.EditTextButton();
            novoButton = new Nampula.UI.Button();
            divisaoDeContrato = new Nampula.UI.SpliContainer();
            ckbExibirVinculadosParcelas = new Nampula.UI.CheckBox();
            gridDeContratos = new DevExpress.XtraGrid.GridControl();
            viewContratos = new DevExpress.XtraGrid.Views.Grid.GridView();
            duplicarButton = new Nampula.UI.Button();
            removeButton = new Nampula.UI.Button();
            tabContrato = new Nampula.UI.TabControl();
            tabPageGeral = new DevExpress.XtraTab.XtraTabPage();
            agrupaBaixaChk = new Nampula.UI.CheckBox();
            staticText8 = new Nampula.UI.StaticText();
            nomeDoArquivoEdit = new Nampula.UI.EditText();
            staticText10 = new Nampula.UI.StaticText();
            staticText7 = new Nampula.UI.StaticText();
            layoutRetornoCombo = new Nampula.UI.ComboBoxSimple();
            contaDigitoEdit = new Nampula.UI.EditText();
            staticText6 = new Nampula.UI.StaticText();
            agenciaDigitoEdit = new Nampula.UI.EditText();
            staticText5 = new Nampula.UI.StaticText();
            contaCorrenteEdit = new Nampula.UI.EditTextButton();
            bancoCombo = new Nampula.UI.ComboBoxSimple();
            staticText3 = new Nampula.UI.StaticText();
            selecionarDiretorioRetornoButton = new Nampula.UI.ChooseButton();
            selecionarDiretorioEdit = new Nampula.UI.ChooseButton();
            sequencialDaRemessaEdit = new Nampula.UI.EditText();
            staticText4 = new Nampula.UI.StaticText();
            nomeDoProximoArquivoEdit = new Nampula.UI.EditText();
            nomeDoProximoArquivoStatic = new Nampula.UI.StaticText();
            prefixoNrDocumentoEdit = new Nampula.UI.EditText();
            nomeDoArquivoStatic = new Nampula.UI.StaticText();
            layoutRetornoStatic = new Nampula.UI.StaticText();
            diretorioRetornoEdit = new Nampula.UI.EditText();
            diretorioRetornoStatic = new Nampula.UI.StaticText();
            diretorioRemessaEdit = new Nampula.UI.EditText();
            directorioRemessaStatic = new Nampula.UI.StaticText();
            layoutDaRemessaCombo = new Nampula.UI.ComboBoxSimple();
            layoutDaRemessaStatic = new Nampula.UI.StaticText();
            filialCombo = new Nampula.UI.ComboBoxSimple();
            filialStatic = new Nampula.UI.StaticText();
            dadosDaContaStatic = new Nampula.UI.StaticText();
            convenioEdit = new Nampula.UI.EditText();
            convenioStatic = new Nampula.UI.StaticText();
            contaCorrenteStatic = new Nampula.UI.StaticText();
            agenciaEdit = new Nampula.UI.EditTextButton();
            agenciaSatatic = new Nampula.UI.StaticText();
            bancoStatic = new Nampula.UI.StaticText();
            dataCriacaoEdit = new Nampula.UI.EditText();
            lblData = new Nampula.UI.StaticText();
            codigoEdit = new Nampula.UI.EditText();
            staticText1 = new Nampula.UI.StaticText();
            descricaoStatic = new Nampula.UI.StaticText();
            descricaoEdit = new Nampula.UI.EditText();
            tabPageFormaDePagamento = new DevExpress.XtraTab.XtraTabPage();
            grdFormaDePagamento = new Nampula.UI.DataGrid();
            viewFormaDePagamento = new DevExpress.XtraGrid.Views.Grid.GridView();
            RemoverFormabutton = new Nampula.UI.Button();
            sequenciaDiariaArquivoPorConverioChk = new Nampula.UI.CheckBox();
            staticCodigoMovimetoRemessa = new Nampula.UI.StaticText();
            CodigoMovimentoRemessaCombo = new Nampula.UI.ComboBoxSimple();
            staticText11 = new Nampula.UI.StaticText();
            TipoDeEnderecoCombo = new Nampula.UI.ComboBoxSimple();
            chkContratoPadrao = new Nampula.UI.CheckBox();
            chkRestringirProjeto = new Nampula.UI.CheckBox();
            projetoEdit = new Nampula.UI.EditText();
            projetoNomeEdit = new Nampula.UI.EditTextButton();
            staticText2 = new Nampula.UI.StaticText();
            paisBancoEdit = new Nampula.UI.EditText();
            staticText12 = new Nampula.UI.StaticText();
            filtroParaArquivoDeRetornoEdit = new Nampula.UI.EditText();
            chkProcessaRetornoPeloServico = new Nampula.UI.CheckBox();
            staticText13 = new Nampula.UI.StaticText();
            parametroTransmissaoEdit = new Nampula.UI.EditText();
            tabMaisConfiguracoes = new DevExpress.XtraTab.XtraTabPage();
            chkNaoBloquearCodigoBarrasSegmentoGoverno = new Nampula.UI.CheckBox();
            chkRestringirfilial = new Nampula.UI.CheckBox();
            chkNaoBloquearCodigoBarrasSemValor = new Nampula.UI.CheckBox();
            chkCreditoEmContaRealtime = new Nampula.UI.CheckBox();
            chkNaoBloquearBoletoVencido = new Nampula.UI.CheckBox();
            staticText14 = new Nampula.UI.StaticText();
            codigoDoCompromissoEdit = new Nampula.UI.EditText();
            chkProcessarBaixaIndividualRetorno = new Nampula.UI.CheckBox();
            itemDeFormularioCombo = new Nampula.UI.ComboBoxSimple();
            staticText15 = new Nampula.UI.StaticText();
            cancelButton = new Nampula.UI.Button();
            editarButton = new Nampula.UI.Button();
            salvarButton = new Nampula.UI.Button();
            chkPermitirSomenteUmLoteNaRemessa = new Nampula.UI.CheckBox();
            itemDeAprovacaoPagamentoCombo = new Nampula.UI.ComboBoxSimple();
            staticText16 = new Nampula.UI.StaticText();
            contaOperacaoEdit = new Nampula.UI.EditText();
            staticText17 = new Nampula.UI.StaticText();
            chkAtribuirProjetoDocumentoPagamento = new Nampula.UI.CheckBox();
            chkNaoGerarSegmentoB = new Nampula.UI.CheckBox();
            chkPermitirPagamentoRetroativo = new Nampula.UI.CheckBox();
            chkEnviarComprovanteProcessamentoRetorno = new Nampula.UI.CheckBox();
            tabPageDda = new DevExpress.XtraTab.XtraTabPage();
            chkValidarCnpjDaEmpresaVinculoAutomaticoDda = new Nampula.UI.CheckBox();
            chkNaoImportarLotesDdaDeFiliaisNaoCadastradas = new Nampula.UI.CheckBox();
            chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela = new Nampula.UI.CheckBox();
            selecionarDiretorioDeDdaButton = new Nampula.UI.ChooseButton();
            staticFiltroArquivoDda = new Nampula.UI.StaticText();
            filtroParaArquivoDeDdaEdit = new Nampula.UI.EditText();
            chkUsarCnpjRaizNoDda = new Nampula.UI.CheckBox();
            diretorioDdaEdit = new Nampula.UI.EditText();
            staticDiretorioDda = new Nampula.UI.StaticText();
            chkUtilizarServicoAutomatizacaoDda = new Nampula.UI.CheckBox();
            staticText9 = new Nampula.UI.StaticText();
            layoutDdaCombo = new Nampula.UI.ComboBoxSimple();
            staticoNumeroDiasParaVinculo = new Nampula.UI.StaticText();
            numeroDiasParaVinculoEdit = new Nampula.UI.EditText();
            chkVinculoAutomaticoServicoDda = new Nampula.UI.CheckBox();
            staticText18 = new Nampula.UI.StaticText();
            codigoCeiEdit = new Nampula.UI.EditText();
            tipoCompromissoEdit = new Nampula.UI.EditText();
            staticText19 = new Nampula.UI.StaticText();
            chkInativa = new Nampula.UI.CheckBox();
            tabPageApi = new DevExpress.XtraTab.XtraTabPage();
            chkPagamentoOnlineApi = new Nampula.UI.CheckBox();
            gbParamApi = new Nampula.UI.GroupBox();
            cbTipoAmbienteApi = new Nampula.UI.ComboBox();
            cbCertificadoApi = new Nampula.UI.ComboBox();
            cbVersaoApi = new Nampula.UI.ComboBox();
            edUrlProcessoApi = new Nampula.UI.EditText();
            lbTipoAmbienteApi = new Nampula.UI.StaticText();
            lbCertificado = new Nampula.UI.StaticText();
            lbVersaoApi = new Nampula.UI.StaticText();
            edUrlTokenApi = new Nampula.UI.EditText();
            edChaveAutenticacao3Api = new Nampula.UI.EditText();
            edValidadeTokenApi = new Nampula.UI.EditText();
            edChaveAutenticacao2Api = new Nampula.UI.EditText();
            edChaveAutenticacao1Api = new Nampula.UI.EditText();
            lbToken = new Nampula.UI.StaticText();
            edTokenApi = new Nampula.UI.EditMemo();
            lbUrlProcessoApi = new Nampula.UI.StaticText();
            lbUrlToken = new Nampula.UI.StaticText();
            lbChaveAutenticacao3Api = new Nampula.UI.StaticText();
            lbValidadeToken = new Nampula.UI.StaticText();
            lbChaveAutenticacao2Api = new Nampula.UI.StaticText();
            lbChaveAutenticacao1Api = new Nampula.UI.StaticText();
            cmdLog = new Nampula.UI.Button();
            cmdTesteComunicacaoAPI = new Nampula.UI.Button();
            chkAnexarComprovanteDocumentos = new Nampula.UI.CheckBox();
            chkNaoGerarSegmentoJ52 = new Nampula.UI.CheckBox();
            chkIntegracaoVanApi = new Nampula.UI.CheckBox();
            chkBuscarArquivoRetornoPagamentoPorNomeConfigurado = new Nampula.UI.CheckBox();
            chkVanApiNaoSalvarArquivoRemessaDiretorio = new Nampula.UI.CheckBox();
            vanApiCodigoLb = new Nampula.UI.StaticText();
            cbVanApiCodigo = new Nampula.UI.ComboBox();
            chkPermitirImportarArquivosComMesmoNome = new Nampula.UI.CheckBox();
            cmdDefinirFiliais = new Nampula.UI.Button();
            staticText20 = new Nampula.UI.StaticText();
            cbTipoValidacaoInscricaoTitularNoBanco = new Nampula.UI.ComboBoxSimple();
            chkContratoPadraoDaFilial = new Nampula.UI.CheckBox();
            chkAnexarComprovanteContaAPagar = new Nampula.UI.CheckBox();
            journalEntryHistButton = new Nampula.UI.Button();
            txtSequencialPagamentoOnline = new Nampula.UI.EditText();
            lbSequencialPagamentoOnline = new Nampula.UI.StaticText();
            cmdParametroApi = new Nampula.UI.Button();
            chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento = new Nampula.UI.CheckBox();
            chkNaoExibirPdfComprovanteAoEmitir = new Nampula.UI.CheckBox();
            chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda = new Nampula.UI.CheckBox();
            chkGerarSegmentoF = new Nampula.UI.CheckBox();
            lbVersaoWebHook = new Nampula.UI.StaticText();
            cbVersaoWebHook = new Nampula.UI.ComboBox();
            chkHabilitarWebHook = new Nampula.UI.CheckBox();
            chkDdaOnlineApi = new Nampula.UI.CheckBox();
            gbDdaParamApi = new Nampula.UI.GroupBox();
            edDdaNrUltimoRegistroApi = new Nampula.UI.EditText();
            lbDdaNrUltimoRegistroApi = new Nampula.UI.StaticText();
            cmdTesteComunicacaoDdaAPI = new Nampula.UI.Button();
            cbDdaTipoAmbienteApi = new Nampula.UI.ComboBox();
            cbDdaCertificadoApi = new Nampula.UI.ComboBox();
            cbDdaVersaoApi = new Nampula.UI.ComboBox();
            edDdaUrlProcessoApi = new Nampula.UI.EditText();
            lbDdaTipoAmbienteApi = new Nampula.UI.StaticText();
            lbDdaCertificadoApi = new Nampula.UI.StaticText();
            lbDdaVersaoApi = new Nampula.UI.StaticText();
            edDdaUrlTokenApi = new Nampula.UI.EditText();
            edDdaChaveAutenticacao3Api = new Nampula.UI.EditText();
            edDdaValidadeTokenApi = new Nampula.UI.EditText();
            edDdaChaveAutenticacao2Api = new Nampula.UI.EditText();
            edDdaChaveAutenticacao1Api = new Nampula.UI.EditText();
            lbDdaTokenApi = new Nampula.UI.StaticText();
            edDdaTokenApi = new Nampula.UI.EditMemo();
            lbDdaUrlProcessoApi = new Nampula.UI.StaticText();
            lbDdaUrlTokenApi = new Nampula.UI.StaticText();
            lbDdaChaveAutenticacao3Api = new Nampula.UI.StaticText();
            lbDdaValidadeTokenApi = new Nampula.UI.StaticText();
            lbDdaChaveAutenticacao2Api = new Nampula.UI.StaticText();
            lbDdaChaveAutenticacao1Api = new Nampula.UI.StaticText();
            chkVinculoAutomaticoParaTerceiro = new Nampula.UI.CheckBox();
            chkCarregarJurosMultaDescontoDoDdaVinculoManual = new Nampula.UI.CheckBox();
            cmdCredenciamentoDdaApi = new Nampula.UI.Button();
            cmdCredenciamentoApi = new Nampula.UI.Button();
            txtDiasParaVencimentoPrevisao = new Nampula.UI.StaticText();
            diasVencimentoPrevisoesPagamentoEdit = new Nampula.UI.EditText();
            chkProcessamentoRemessaAutomatico = new Nampula.UI.CheckBox();
            lblNomeArquivoRemessaVan = new Nampula.UI.EditText();
            txtNomeArquivoRemessaVan = new Nampula.UI.StaticText();
            txtNomeArquivosVanDda = new Nampula.UI.StaticText();
            lblNomeArquivosVanDda = new Nampula.UI.EditText();
            chkBuscarArquivoRetornoDdaPorNomeConfigurado = new Nampula.UI.CheckBox();
            txtTemplateNomeArquivoRetornoDdaVan = new Nampula.UI.StaticText();
            lblTemplateNomeArquivoRetornoDdaVan = new Nampula.UI.EditText();
            lblSugestaoNomeRemessa = new Nampula.UI.EditText();
            lblNomeArquivoRetornoVan = new Nampula.UI.EditText();
            txtNomeArquivoRetornoVan = new Nampula.UI.StaticText();
            txtSugestaoNomeRemessa = new Nampula.UI.StaticText();
            staticoDiasParaBuscaDDAViaApi = new Nampula.UI.StaticText();
            numeroDiasParaBuscaAutomaticaViaApiEdit = new Nampula.UI.EditText();
            staticText21 = new Nampula.UI.StaticText();
            cmdParametroDdaApi = new Nampula.UI.Button();
            parceiroRiscoSacadoDescricaoEdit = new Nampula.UI.EditTextButton();
            parceiroDescricaoRiscoSacado = new Nampula.UI.EditTextButton();
            gridDeContratos.MainView = viewContratos;
            viewContratos.GridControl = gridDeContratos;
            grdFormaDePagamento.MainView = viewFormaDePagamento;
            viewFormaDePagamento.GridControl = grdFormaDePagamento;
            tabContrato.TabPages.Add(tabPageGeral);
            tabContrato.TabPages.Add(tabPageFormaDePagamento);
            tabContrato.TabPages.Add(tabMaisConfiguracoes);
            tabContrato.TabPages.Add(tabPageDda);
            tabContrato.TabPages.Add(tabPageApi);
            tabPageGeral.Text = "Geral";
            tabPageFormaDePagamento.Text = "Forma de pagamento";
            tabMaisConfiguracoes.Text = "Mais configuracoes";
            tabPageDda.Text = "Dda";
            tabPageApi.Text = "Api";
            contaRiscoSacadoCodigoEdit.SetBounds(12, 12, 300, 20);
            Controls.Add(contaRiscoSacadoCodigoEdit);
            contaRiscoSacadoDescricaoEdit.SetBounds(332, 12, 300, 20);
            Controls.Add(contaRiscoSacadoDescricaoEdit);
            ckbExibirVinculadosParcelas.Text = "Exibir vinculados parcelas";
            ckbExibirVinculadosParcelas.SetBounds(652, 12, 300, 20);
            Controls.Add(ckbExibirVinculadosParcelas);
            agrupaBaixaChk.Text = "Agrupa baixa";
            agrupaBaixaChk.SetBounds(12, 38, 300, 20);
            Controls.Add(agrupaBaixaChk);
            staticText8.Text = "";
            staticText8.SetBounds(332, 38, 300, 20);
            Controls.Add(staticText8);
            nomeDoArquivoEdit.SetBounds(652, 38, 300, 20);
            Controls.Add(nomeDoArquivoEdit);
            staticText10.Text = "";
            staticText10.SetBounds(12, 64, 300, 20);
            Controls.Add(staticText10);
            staticText7.Text = "";
            staticText7.SetBounds(332, 64, 300, 20);
            Controls.Add(staticText7);
            layoutRetornoCombo.SetBounds(652, 64, 300, 20);
            Controls.Add(layoutRetornoCombo);
            contaDigitoEdit.SetBounds(12, 90, 300, 20);
            Controls.Add(contaDigitoEdit);
            staticText6.Text = "";
            staticText6.SetBounds(332, 90, 300, 20);
            Controls.Add(staticText6);
            agenciaDigitoEdit.SetBounds(652, 90, 300, 20);
            Controls.Add(agenciaDigitoEdit);
            staticText5.Text = "";
            staticText5.SetBounds(12, 116, 300, 20);
            Controls.Add(staticText5);
            contaCorrenteEdit.SetBounds(332, 116, 300, 20);
            Controls.Add(contaCorrenteEdit);
            bancoCombo.SetBounds(652, 116, 300, 20);
            Controls.Add(bancoCombo);
            staticText3.Text = "";
            staticText3.SetBounds(12, 142, 300, 20);
            Controls.Add(staticText3);
            sequencialDaRemessaEdit.SetBounds(332, 142, 300, 20);
            Controls.Add(sequencialDaRemessaEdit);
            staticText4.Text = "";
            staticText4.SetBounds(652, 142, 300, 20);
            Controls.Add(staticText4);
            nomeDoProximoArquivoEdit.SetBounds(12, 168, 300, 20);
            Controls.Add(nomeDoProximoArquivoEdit);
            nomeDoProximoArquivoStatic.Text = "Nome do proximo arquivo";
            nomeDoProximoArquivoStatic.SetBounds(332, 168, 300, 20);
            Controls.Add(nomeDoProximoArquivoStatic);
            prefixoNrDocumentoEdit.SetBounds(652, 168, 300, 20);
            Controls.Add(prefixoNrDocumentoEdit);
            nomeDoArquivoStatic.Text = "Nome do arquivo";
            nomeDoArquivoStatic.SetBounds(12, 194, 300, 20);
            Controls.Add(nomeDoArquivoStatic);
            layoutRetornoStatic.Text = "Layout retorno";
            layoutRetornoStatic.SetBounds(332, 194, 300, 20);
            Controls.Add(layoutRetornoStatic);
            diretorioRetornoEdit.SetBounds(652, 194, 300, 20);
            Controls.Add(diretorioRetornoEdit);
            diretorioRetornoStatic.Text = "Diretorio retorno";
            diretorioRetornoStatic.SetBounds(12, 220, 300, 20);
            Controls.Add(diretorioRetornoStatic);
            diretorioRemessaEdit.SetBounds(332, 220, 300, 20);
            Controls.Add(diretorioRemessaEdit);
            directorioRemessaStatic.Text = "Directorio remessa";
            directorioRemessaStatic.SetBounds(652, 220, 300, 20);
            Controls.Add(directorioRemessaStatic);
            layoutDaRemessaCombo.SetBounds(12, 246, 300, 20);
            Controls.Add(layoutDaRemessaCombo);
            layoutDaRemessaStatic.Text = "Layout da remessa";
            layoutDaRemessaStatic.SetBounds(332, 246, 300, 20);
            Controls.Add(layoutDaRemessaStatic);
            filialCombo.SetBounds(652, 246, 300, 20);
            Controls.Add(filialCombo);
            filialStatic.Text = "Filial";
            filialStatic.SetBounds(12, 272, 300, 20);
            Controls.Add(filialStatic);
            dadosDaContaStatic.Text = "Dados da conta";
            dadosDaContaStatic.SetBounds(332, 272, 300, 20);
            Controls.Add(dadosDaContaStatic);
            convenioEdit.SetBounds(652, 272, 300, 20);
            Controls.Add(convenioEdit);
            convenioStatic.Text = "Convenio";
            convenioStatic.SetBounds(12, 298, 300, 20);
            Controls.Add(convenioStatic);
            contaCorrenteStatic.Text = "Conta corrente";
            contaCorrenteStatic.SetBounds(332, 298, 300, 20);
            Controls.Add(contaCorrenteStatic);
            agenciaEdit.SetBounds(652, 298, 300, 20);
            Controls.Add(agenciaEdit);
            agenciaSatatic.Text = "Agencia satatic";
            agenciaSatatic.SetBounds(12, 324, 300, 20);
            Controls.Add(agenciaSatatic);
            bancoStatic.Text = "Banco";
            bancoStatic.SetBounds(332, 324, 300, 20);
            Controls.Add(bancoStatic);
            dataCriacaoEdit.SetBounds(652, 324, 300, 20);
            Controls.Add(dataCriacaoEdit);
            lblData.Text = "Data";
            lblData.SetBounds(12, 350, 300, 20);
            Controls.Add(lblData);
            codigoEdit.SetBounds(332, 350, 300, 20);
            Controls.Add(codigoEdit);
            staticText1.Text = "";
            staticText1.SetBounds(652, 350, 300, 20);
            Controls.Add(staticText1);
            descricaoStatic.Text = "Descricao";
            descricaoStatic.SetBounds(12, 376, 300, 20);
            Controls.Add(descricaoStatic);
            descricaoEdit.SetBounds(332, 376, 300, 20);
            Controls.Add(descricaoEdit);
            sequenciaDiariaArquivoPorConverioChk.Text = "Sequencia diaria arquivo por converio";
            sequenciaDiariaArquivoPorConverioChk.SetBounds(652, 376, 300, 20);
            Controls.Add(sequenciaDiariaArquivoPorConverioChk);
            staticCodigoMovimetoRemessa.Text = "Codigo movimeto remessa";
            staticCodigoMovimetoRemessa.SetBounds(12, 402, 300, 20);
            Controls.Add(staticCodigoMovimetoRemessa);
            CodigoMovimentoRemessaCombo.SetBounds(332, 402, 300, 20);
            Controls.Add(CodigoMovimentoRemessaCombo);
            staticText11.Text = "";
            staticText11.SetBounds(652, 402, 300, 20);
            Controls.Add(staticText11);
            TipoDeEnderecoCombo.SetBounds(12, 428, 300, 20);
            Controls.Add(TipoDeEnderecoCombo);
            chkContratoPadrao.Text = "Contrato padrao";
            chkContratoPadrao.SetBounds(332, 428, 300, 20);
            Controls.Add(chkContratoPadrao);
            chkRestringirProjeto.Text = "Restringir projeto";
            chkRestringirProjeto.SetBounds(652, 428, 300, 20);
            Controls.Add(chkRestringirProjeto);
            projetoEdit.SetBounds(12, 454, 300, 20);
            Controls.Add(projetoEdit);
            projetoNomeEdit.SetBounds(332, 454, 300, 20);
            Controls.Add(projetoNomeEdit);
            staticText2.Text = "";
            staticText2.SetBounds(652, 454, 300, 20);
            Controls.Add(staticText2);
            paisBancoEdit.SetBounds(12, 480, 300, 20);
            Controls.Add(paisBancoEdit);
            staticText12.Text = "";
            staticText12.SetBounds(332, 480, 300, 20);
            Controls.Add(staticText12);
            filtroParaArquivoDeRetornoEdit.SetBounds(652, 480, 300, 20);
            Controls.Add(filtroParaArquivoDeRetornoEdit);
            chkProcessaRetornoPeloServico.Text = "Processa retorno pelo servico";
            chkProcessaRetornoPeloServico.SetBounds(12, 506, 300, 20);
            Controls.Add(chkProcessaRetornoPeloServico);
            staticText13.Text = "";
            staticText13.SetBounds(332, 506, 300, 20);
            Controls.Add(staticText13);
            parametroTransmissaoEdit.SetBounds(652, 506, 300, 20);
            Controls.Add(parametroTransmissaoEdit);
            chkNaoBloquearCodigoBarrasSegmentoGoverno.Text = "Nao bloquear codigo barras segmento governo";
            chkNaoBloquearCodigoBarrasSegmentoGoverno.SetBounds(12, 532, 300, 20);
            Controls.Add(chkNaoBloquearCodigoBarrasSegmentoGoverno);
            chkRestringirfilial.Text = "Restringirfilial";
            chkRestringirfilial.SetBounds(332, 532, 300, 20);
            Controls.Add(chkRestringirfilial);
            chkNaoBloquearCodigoBarrasSemValor.Text = "Nao bloquear codigo barras sem valor";
            chkNaoBloquearCodigoBarrasSemValor.SetBounds(652, 532, 300, 20);
            Controls.Add(chkNaoBloquearCodigoBarrasSemValor);
            chkCreditoEmContaRealtime.Text = "Credito em conta realtime";
            chkCreditoEmContaRealtime.SetBounds(12, 558, 300, 20);
            Controls.Add(chkCreditoEmContaRealtime);
            chkNaoBloquearBoletoVencido.Text = "Nao bloquear boleto vencido";
            chkNaoBloquearBoletoVencido.SetBounds(332, 558, 300, 20);
            Controls.Add(chkNaoBloquearBoletoVencido);
            staticText14.Text = "";
            staticText14.SetBounds(652, 558, 300, 20);
            Controls.Add(staticText14);
            codigoDoCompromissoEdit.SetBounds(12, 584, 300, 20);
            Controls.Add(codigoDoCompromissoEdit);
            chkProcessarBaixaIndividualRetorno.Text = "Processar baixa individual retorno";
            chkProcessarBaixaIndividualRetorno.SetBounds(332, 584, 300, 20);
            Controls.Add(chkProcessarBaixaIndividualRetorno);
            itemDeFormularioCombo.SetBounds(652, 584, 300, 20);
            Controls.Add(itemDeFormularioCombo);
            staticText15.Text = "";
            staticText15.SetBounds(12, 610, 300, 20);
            Controls.Add(staticText15);
            chkPermitirSomenteUmLoteNaRemessa.Text = "Permitir somente um lote na remessa";
            chkPermitirSomenteUmLoteNaRemessa.SetBounds(332, 610, 300, 20);
            Controls.Add(chkPermitirSomenteUmLoteNaRemessa);
            itemDeAprovacaoPagamentoCombo.SetBounds(652, 610, 300, 20);
            Controls.Add(itemDeAprovacaoPagamentoCombo);
            staticText16.Text = "";
            staticText16.SetBounds(12, 636, 300, 20);
            Controls.Add(staticText16);
            contaOperacaoEdit.SetBounds(332, 636, 300, 20);
            Controls.Add(contaOperacaoEdit);
            staticText17.Text = "";
            staticText17.SetBounds(652, 636, 300, 20);
            Controls.Add(staticText17);
            chkAtribuirProjetoDocumentoPagamento.Text = "Atribuir projeto documento pagamento";
            chkAtribuirProjetoDocumentoPagamento.SetBounds(12, 662, 300, 20);
            Controls.Add(chkAtribuirProjetoDocumentoPagamento);
            chkNaoGerarSegmentoB.Text = "Nao gerar segmento b";
            chkNaoGerarSegmentoB.SetBounds(332, 662, 300, 20);
            Controls.Add(chkNaoGerarSegmentoB);
            chkPermitirPagamentoRetroativo.Text = "Permitir pagamento retroativo";
            chkPermitirPagamentoRetroativo.SetBounds(652, 662, 300, 20);
            Controls.Add(chkPermitirPagamentoRetroativo);
            chkEnviarComprovanteProcessamentoRetorno.Text = "Enviar comprovante processamento retorno";
            chkEnviarComprovanteProcessamentoRetorno.SetBounds(12, 688, 300, 20);
            Controls.Add(chkEnviarComprovanteProcessamentoRetorno);
            chkValidarCnpjDaEmpresaVinculoAutomaticoDda.Text = "Validar cnpj da empresa vinculo automatico dda";
            chkValidarCnpjDaEmpresaVinculoAutomaticoDda.SetBounds(332, 688, 300, 20);
            Controls.Add(chkValidarCnpjDaEmpresaVinculoAutomaticoDda);
            chkNaoImportarLotesDdaDeFiliaisNaoCadastradas.Text = "Nao importar lotes dda de filiais nao cadastradas";
            chkNaoImportarLotesDdaDeFiliaisNaoCadastradas.SetBounds(652, 688, 300, 20);
            Controls.Add(chkNaoImportarLotesDdaDeFiliaisNaoCadastradas);
            chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela.Text = "Nao vincular dda quando encontrar mais de uma parcela";
            chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela.SetBounds(12, 714, 300, 20);
            Controls.Add(chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela);
            staticFiltroArquivoDda.Text = "Filtro arquivo dda";
            staticFiltroArquivoDda.SetBounds(332, 714, 300, 20);
            Controls.Add(staticFiltroArquivoDda);
            filtroParaArquivoDeDdaEdit.SetBounds(652, 714, 300, 20);
            Controls.Add(filtroParaArquivoDeDdaEdit);
            chkUsarCnpjRaizNoDda.Text = "Usar cnpj raiz no dda";
            chkUsarCnpjRaizNoDda.SetBounds(12, 740, 300, 20);
            Controls.Add(chkUsarCnpjRaizNoDda);
            diretorioDdaEdit.SetBounds(332, 740, 300, 20);
            Controls.Add(diretorioDdaEdit);
            staticDiretorioDda.Text = "Diretorio dda";
            staticDiretorioDda.SetBounds(652, 740, 300, 20);
            Controls.Add(staticDiretorioDda);
            chkUtilizarServicoAutomatizacaoDda.Text = "Utilizar servico automatizacao dda";
            chkUtilizarServicoAutomatizacaoDda.SetBounds(12, 766, 300, 20);
            Controls.Add(chkUtilizarServicoAutomatizacaoDda);
            staticText9.Text = "";
            staticText9.SetBounds(332, 766, 300, 20);
            Controls.Add(staticText9);
            layoutDdaCombo.SetBounds(652, 766, 300, 20);
            Controls.Add(layoutDdaCombo);
            staticoNumeroDiasParaVinculo.Text = "Statico numero dias para vinculo";
            staticoNumeroDiasParaVinculo.SetBounds(12, 792, 300, 20);
            Controls.Add(staticoNumeroDiasParaVinculo);
            numeroDiasParaVinculoEdit.SetBounds(332, 792, 300, 20);
            Controls.Add(numeroDiasParaVinculoEdit);
            chkVinculoAutomaticoServicoDda.Text = "Vinculo automatico servico dda";
            chkVinculoAutomaticoServicoDda.SetBounds(652, 792, 300, 20);
            Controls.Add(chkVinculoAutomaticoServicoDda);
            staticText18.Text = "";
            staticText18.SetBounds(12, 818, 300, 20);
            Controls.Add(staticText18);
            codigoCeiEdit.SetBounds(332, 818, 300, 20);
            Controls.Add(codigoCeiEdit);
            tipoCompromissoEdit.SetBounds(652, 818, 300, 20);
            Controls.Add(tipoCompromissoEdit);
            staticText19.Text = "";
            staticText19.SetBounds(12, 844, 300, 20);
            Controls.Add(staticText19);
            chkInativa.Text = "Inativa";
            chkInativa.SetBounds(332, 844, 300, 20);
            Controls.Add(chkInativa);
            chkPagamentoOnlineApi.Text = "Pagamento online api";
            chkPagamentoOnlineApi.SetBounds(652, 844, 300, 20);
            Controls.Add(chkPagamentoOnlineApi);
            cbTipoAmbienteApi.SetBounds(12, 870, 300, 20);
            Controls.Add(cbTipoAmbienteApi);
            cbCertificadoApi.SetBounds(332, 870, 300, 20);
            Controls.Add(cbCertificadoApi);
            cbVersaoApi.SetBounds(652, 870, 300, 20);
            Controls.Add(cbVersaoApi);
            edUrlProcessoApi.SetBounds(12, 896, 300, 20);
            Controls.Add(edUrlProcessoApi);
            lbTipoAmbienteApi.Text = "Tipo ambiente api";
            lbTipoAmbienteApi.SetBounds(332, 896, 300, 20);
            Controls.Add(lbTipoAmbienteApi);
            lbCertificado.Text = "Certificado";
            lbCertificado.SetBounds(652, 896, 300, 20);
            Controls.Add(lbCertificado);
            lbVersaoApi.Text = "Versao api";
            lbVersaoApi.SetBounds(12, 922, 300, 20);
            Controls.Add(lbVersaoApi);
            edUrlTokenApi.SetBounds(332, 922, 300, 20);
            Controls.Add(edUrlTokenApi);
            edChaveAutenticacao3Api.SetBounds(652, 922, 300, 20);
            Controls.Add(edChaveAutenticacao3Api);
            edValidadeTokenApi.SetBounds(12, 948, 300, 20);
            Controls.Add(edValidadeTokenApi);
            edChaveAutenticacao2Api.SetBounds(332, 948, 300, 20);
            Controls.Add(edChaveAutenticacao2Api);
            edChaveAutenticacao1Api.SetBounds(652, 948, 300, 20);
            Controls.Add(edChaveAutenticacao1Api);
            lbToken.Text = "Token";
            lbToken.SetBounds(12, 974, 300, 20);
            Controls.Add(lbToken);
            edTokenApi.SetBounds(332, 974, 300, 20);
            Controls.Add(edTokenApi);
            lbUrlProcessoApi.Text = "Url processo api";
            lbUrlProcessoApi.SetBounds(652, 974, 300, 20);
            Controls.Add(lbUrlProcessoApi);
            lbUrlToken.Text = "Url token";
            lbUrlToken.SetBounds(12, 1000, 300, 20);
            Controls.Add(lbUrlToken);
            lbChaveAutenticacao3Api.Text = "Chave autenticacao3 api";
            lbChaveAutenticacao3Api.SetBounds(332, 1000, 300, 20);
            Controls.Add(lbChaveAutenticacao3Api);
            lbValidadeToken.Text = "Validade token";
            lbValidadeToken.SetBounds(652, 1000, 300, 20);
            Controls.Add(lbValidadeToken);
            lbChaveAutenticacao2Api.Text = "Chave autenticacao2 api";
            lbChaveAutenticacao2Api.SetBounds(12, 1026, 300, 20);
            Controls.Add(lbChaveAutenticacao2Api);
            lbChaveAutenticacao1Api.Text = "Chave autenticacao1 api";
            lbChaveAutenticacao1Api.SetBounds(332, 1026, 300, 20);
            Controls.Add(lbChaveAutenticacao1Api);
            chkAnexarComprovanteDocumentos.Text = "Anexar comprovante documentos";
            chkAnexarComprovanteDocumentos.SetBounds(652, 1026, 300, 20);
            Controls.Add(chkAnexarComprovanteDocumentos);
            chkNaoGerarSegmentoJ52.Text = "Nao gerar segmento j52";
            chkNaoGerarSegmentoJ52.SetBounds(12, 1052, 300, 20);
            Controls.Add(chkNaoGerarSegmentoJ52);
            chkIntegracaoVanApi.Text = "Integracao van api";
            chkIntegracaoVanApi.SetBounds(332, 1052, 300, 20);
            Controls.Add(chkIntegracaoVanApi);
            chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Text = "Buscar arquivo retorno pagamento por nome configurado";
            chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.SetBounds(652, 1052, 300, 20);
            Controls.Add(chkBuscarArquivoRetornoPagamentoPorNomeConfigurado);
            chkVanApiNaoSalvarArquivoRemessaDiretorio.Text = "Van api nao salvar arquivo remessa diretorio";
            chkVanApiNaoSalvarArquivoRemessaDiretorio.SetBounds(12, 1078, 300, 20);
            Controls.Add(chkVanApiNaoSalvarArquivoRemessaDiretorio);
            vanApiCodigoLb.Text = "Van api codigo lb";
            vanApiCodigoLb.SetBounds(332, 1078, 300, 20);
            Controls.Add(vanApiCodigoLb);
            cbVanApiCodigo.SetBounds(652, 1078, 300, 20);
            Controls.Add(cbVanApiCodigo);
            chkPermitirImportarArquivosComMesmoNome.Text = "Permitir importar arquivos com mesmo nome";
            chkPermitirImportarArquivosComMesmoNome.SetBounds(12, 1104, 300, 20);
            Controls.Add(chkPermitirImportarArquivosComMesmoNome);
            staticText20.Text = "";
            staticText20.SetBounds(332, 1104, 300, 20);
            Controls.Add(staticText20);
            cbTipoValidacaoInscricaoTitularNoBanco.SetBounds(652, 1104, 300, 20);
            Controls.Add(cbTipoValidacaoInscricaoTitularNoBanco);
            chkContratoPadraoDaFilial.Text = "Contrato padrao da filial";
            chkContratoPadraoDaFilial.SetBounds(12, 1130, 300, 20);
            Controls.Add(chkContratoPadraoDaFilial);
            chkAnexarComprovanteContaAPagar.Text = "Anexar comprovante conta apagar";
            chkAnexarComprovanteContaAPagar.SetBounds(332, 1130, 300, 20);
            Controls.Add(chkAnexarComprovanteContaAPagar);
            txtSequencialPagamentoOnline.SetBounds(652, 1130, 300, 20);
            Controls.Add(txtSequencialPagamentoOnline);
            lbSequencialPagamentoOnline.Text = "Sequencial pagamento online";
            lbSequencialPagamentoOnline.SetBounds(12, 1156, 300, 20);
            Controls.Add(lbSequencialPagamentoOnline);
            chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento.Text = "Sugerir risco sacado padrao geracao previsao pagamento";
            chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento.SetBounds(332, 1156, 300, 20);
            Controls.Add(chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento);
            chkNaoExibirPdfComprovanteAoEmitir.Text = "Nao exibir pdf comprovante ao emitir";
            chkNaoExibirPdfComprovanteAoEmitir.SetBounds(652, 1156, 300, 20);
            Controls.Add(chkNaoExibirPdfComprovanteAoEmitir);
            chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda.Text = "Identificar parceiro por cnpj raiz vinculo automatico dda";
            chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda.SetBounds(12, 1182, 300, 20);
            Controls.Add(chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda);
            chkGerarSegmentoF.Text = "Gerar segmento f";
            chkGerarSegmentoF.SetBounds(332, 1182, 300, 20);
            Controls.Add(chkGerarSegmentoF);
            lbVersaoWebHook.Text = "Versao web hook";
            lbVersaoWebHook.SetBounds(652, 1182, 300, 20);
            Controls.Add(lbVersaoWebHook);
            cbVersaoWebHook.SetBounds(12, 1208, 300, 20);
            Controls.Add(cbVersaoWebHook);
            chkHabilitarWebHook.Text = "Habilitar web hook";
            chkHabilitarWebHook.SetBounds(332, 1208, 300, 20);
            Controls.Add(chkHabilitarWebHook);
            chkDdaOnlineApi.Text = "Dda online api";
            chkDdaOnlineApi.SetBounds(652, 1208, 300, 20);
            Controls.Add(chkDdaOnlineApi);
            edDdaNrUltimoRegistroApi.SetBounds(12, 1234, 300, 20);
            Controls.Add(edDdaNrUltimoRegistroApi);
            lbDdaNrUltimoRegistroApi.Text = "Dda nr ultimo registro api";
            lbDdaNrUltimoRegistroApi.SetBounds(332, 1234, 300, 20);
            Controls.Add(lbDdaNrUltimoRegistroApi);
            cbDdaTipoAmbienteApi.SetBounds(652, 1234, 300, 20);
            Controls.Add(cbDdaTipoAmbienteApi);
            cbDdaCertificadoApi.SetBounds(12, 1260, 300, 20);
            Controls.Add(cbDdaCertificadoApi);
            cbDdaVersaoApi.SetBounds(332, 1260, 300, 20);
            Controls.Add(cbDdaVersaoApi);
            edDdaUrlProcessoApi.SetBounds(652, 1260, 300, 20);
            Controls.Add(edDdaUrlProcessoApi);
            lbDdaTipoAmbienteApi.Text = "Dda tipo ambiente api";
            lbDdaTipoAmbienteApi.SetBounds(12, 1286, 300, 20);
            Controls.Add(lbDdaTipoAmbienteApi);
            lbDdaCertificadoApi.Text = "Dda certificado api";
            lbDdaCertificadoApi.SetBounds(332, 1286, 300, 20);
            Controls.Add(lbDdaCertificadoApi);
            lbDdaVersaoApi.Text = "Dda versao api";
            lbDdaVersaoApi.SetBounds(652, 1286, 300, 20);
            Controls.Add(lbDdaVersaoApi);
            edDdaUrlTokenApi.SetBounds(12, 1312, 300, 20);
            Controls.Add(edDdaUrlTokenApi);
            edDdaChaveAutenticacao3Api.SetBounds(332, 1312, 300, 20);
            Controls.Add(edDdaChaveAutenticacao3Api);
            edDdaValidadeTokenApi.SetBounds(652, 1312, 300, 20);
            Controls.Add(edDdaValidadeTokenApi);
            edDdaChaveAutenticacao2Api.SetBounds(12, 1338, 300, 20);
            Controls.Add(edDdaChaveAutenticacao2Api);
            edDdaChaveAutenticacao1Api.SetBounds(332, 1338, 300, 20);
            Controls.Add(edDdaChaveAutenticacao1Api);
            lbDdaTokenApi.Text = "Dda token api";
            lbDdaTokenApi.SetBounds(652, 1338, 300, 20);
            Controls.Add(lbDdaTokenApi);
            edDdaTokenApi.SetBounds(12, 1364, 300, 20);
            Controls.Add(edDdaTokenApi);
            lbDdaUrlProcessoApi.Text = "Dda url processo api";
            lbDdaUrlProcessoApi.SetBounds(332, 1364, 300, 20);
            Controls.Add(lbDdaUrlProcessoApi);
            lbDdaUrlTokenApi.Text = "Dda url token api";
            lbDdaUrlTokenApi.SetBounds(652, 1364, 300, 20);
            Controls.Add(lbDdaUrlTokenApi);
            lbDdaChaveAutenticacao3Api.Text = "Dda chave autenticacao3 api";
            lbDdaChaveAutenticacao3Api.SetBounds(12, 1390, 300, 20);
            Controls.Add(lbDdaChaveAutenticacao3Api);
            lbDdaValidadeTokenApi.Text = "Dda validade token api";
            lbDdaValidadeTokenApi.SetBounds(332, 1390, 300, 20);
            Controls.Add(lbDdaValidadeTokenApi);
            lbDdaChaveAutenticacao2Api.Text = "Dda chave autenticacao2 api";
            lbDdaChaveAutenticacao2Api.SetBounds(652, 1390, 300, 20);
            Controls.Add(lbDdaChaveAutenticacao2Api);
            lbDdaChaveAutenticacao1Api.Text = "Dda chave autenticacao1 api";
            lbDdaChaveAutenticacao1Api.SetBounds(12, 1416, 300, 20);
            Controls.Add(lbDdaChaveAutenticacao1Api);
            chkVinculoAutomaticoParaTerceiro.Text = "Vinculo automatico para terceiro";
            chkVinculoAutomaticoParaTerceiro.SetBounds(332, 1416, 300, 20);
            Controls.Add(chkVinculoAutomaticoParaTerceiro);
            chkCarregarJurosMultaDescontoDoDdaVinculoManual.Text = "Carregar juros multa desconto do dda vinculo manual";
            chkCarregarJurosMultaDescontoDoDdaVinculoManual.SetBounds(652, 1416, 300, 20);
            Controls.Add(chkCarregarJurosMultaDescontoDoDdaVinculoManual);
            txtDiasParaVencimentoPrevisao.Text = "Dias para vencimento previsao";
            txtDiasParaVencimentoPrevisao.SetBounds(12, 1442, 300, 20);
            Controls.Add(txtDiasParaVencimentoPrevisao);
            diasVencimentoPrevisoesPagamentoEdit.SetBounds(332, 1442, 300, 20);
            Controls.Add(diasVencimentoPrevisoesPagamentoEdit);
            chkProcessamentoRemessaAutomatico.Text = "Processamento remessa automatico";
            chkProcessamentoRemessaAutomatico.SetBounds(652, 1442, 300, 20);
            Controls.Add(chkProcessamentoRemessaAutomatico);
            lblNomeArquivoRemessaVan.SetBounds(12, 1468, 300, 20);
            Controls.Add(lblNomeArquivoRemessaVan);
            txtNomeArquivoRemessaVan.Text = "Nome arquivo remessa van";
            txtNomeArquivoRemessaVan.SetBounds(332, 1468, 300, 20);
            Controls.Add(txtNomeArquivoRemessaVan);
            txtNomeArquivosVanDda.Text = "Nome arquivos van dda";
            txtNomeArquivosVanDda.SetBounds(652, 1468, 300, 20);
            Controls.Add(txtNomeArquivosVanDda);
            lblNomeArquivosVanDda.SetBounds(12, 1494, 300, 20);
            Controls.Add(lblNomeArquivosVanDda);
            chkBuscarArquivoRetornoDdaPorNomeConfigurado.Text = "Buscar arquivo retorno dda por nome configurado";
            chkBuscarArquivoRetornoDdaPorNomeConfigurado.SetBounds(332, 1494, 300, 20);
            Controls.Add(chkBuscarArquivoRetornoDdaPorNomeConfigurado);
            txtTemplateNomeArquivoRetornoDdaVan.Text = "Template nome arquivo retorno dda van";
            txtTemplateNomeArquivoRetornoDdaVan.SetBounds(652, 1494, 300, 20);
            Controls.Add(txtTemplateNomeArquivoRetornoDdaVan);
            lblTemplateNomeArquivoRetornoDdaVan.SetBounds(12, 1520, 300, 20);
            Controls.Add(lblTemplateNomeArquivoRetornoDdaVan);
            lblSugestaoNomeRemessa.SetBounds(332, 1520, 300, 20);
            Controls.Add(lblSugestaoNomeRemessa);
            lblNomeArquivoRetornoVan.SetBounds(652, 1520, 300, 20);
            Controls.Add(lblNomeArquivoRetornoVan);
            txtNomeArquivoRetornoVan.Text = "Nome arquivo retorno van";
            txtNomeArquivoRetornoVan.SetBounds(12, 1546, 300, 20);
            Controls.Add(txtNomeArquivoRetornoVan);
            txtSugestaoNomeRemessa.Text = "Sugestao nome remessa";
            txtSugestaoNomeRemessa.SetBounds(332, 1546, 300, 20);
            Controls.Add(txtSugestaoNomeRemessa);
            staticoDiasParaBuscaDDAViaApi.Text = "Statico dias para busca ddavia api";
            staticoDiasParaBuscaDDAViaApi.SetBounds(652, 1546, 300, 20);
            Controls.Add(staticoDiasParaBuscaDDAViaApi);
            numeroDiasParaBuscaAutomaticaViaApiEdit.SetBounds(12, 1572, 300, 20);
            Controls.Add(numeroDiasParaBuscaAutomaticaViaApiEdit);
            staticText21.Text = "";
            staticText21.SetBounds(332, 1572, 300, 20);
            Controls.Add(staticText21);
            parceiroRiscoSacadoDescricaoEdit.SetBounds(652, 1572, 300, 20);
            Controls.Add(parceiroRiscoSacadoDescricaoEdit);
            parceiroDescricaoRiscoSacado.SetBounds(12, 1598, 300, 20);
            Controls.Add(parceiroDescricaoRiscoSacado);
            gridDeContratos.SetBounds(12, 1630, 950, 180);
            Controls.Add(gridDeContratos);
            grdFormaDePagamento.SetBounds(12, 1816, 950, 180);
            Controls.Add(grdFormaDePagamento);
            novoButton.Text = "Novo";
            novoButton.SetBounds(12, 2002, 110, 24);
            Controls.Add(novoButton);
            duplicarButton.Text = "Duplicar";
            duplicarButton.SetBounds(128, 2002, 110, 24);
            Controls.Add(duplicarButton);
            removeButton.Text = "Remove";
            removeButton.SetBounds(244, 2002, 110, 24);
            Controls.Add(removeButton);
            selecionarDiretorioRetornoButton.Text = "Selecionar diretorio retorno";
            selecionarDiretorioRetornoButton.SetBounds(360, 2002, 110, 24);
            Controls.Add(selecionarDiretorioRetornoButton);
            selecionarDiretorioEdit.Text = "Selecionar diretorio";
            selecionarDiretorioEdit.SetBounds(476, 2002, 110, 24);
            Controls.Add(selecionarDiretorioEdit);
            RemoverFormabutton.Text = "Remover formabutton";
            RemoverFormabutton.SetBounds(592, 2002, 110, 24);
            Controls.Add(RemoverFormabutton);
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(708, 2002, 110, 24);
            Controls.Add(cancelButton);
            editarButton.Text = "Editar";
            editarButton.SetBounds(824, 2002, 110, 24);
            Controls.Add(editarButton);
            salvarButton.Text = "Salvar";
            salvarButton.SetBounds(12, 2032, 110, 24);
            Controls.Add(salvarButton);
            selecionarDiretorioDeDdaButton.Text = "Selecionar diretorio de dda";
            selecionarDiretorioDeDdaButton.SetBounds(128, 2032, 110, 24);
            Controls.Add(selecionarDiretorioDeDdaButton);
            cmdLog.Text = "Log";
            cmdLog.SetBounds(244, 2032, 110, 24);
            Controls.Add(cmdLog);
            cmdTesteComunicacaoAPI.Text = "Teste comunicacao api";
            cmdTesteComunicacaoAPI.SetBounds(360, 2032, 110, 24);
            Controls.Add(cmdTesteComunicacaoAPI);
            cmdDefinirFiliais.Text = "Definir filiais";
            cmdDefinirFiliais.SetBounds(476, 2032, 110, 24);
            Controls.Add(cmdDefinirFiliais);
            journalEntryHistButton.Text = "Journal entry hist";
            journalEntryHistButton.SetBounds(592, 2032, 110, 24);
            Controls.Add(journalEntryHistButton);
            cmdParametroApi.Text = "Parametro api";
            cmdParametroApi.SetBounds(708, 2032, 110, 24);
            Controls.Add(cmdParametroApi);
            cmdTesteComunicacaoDdaAPI.Text = "Teste comunicacao dda api";
            cmdTesteComunicacaoDdaAPI.SetBounds(824, 2032, 110, 24);
            Controls.Add(cmdTesteComunicacaoDdaAPI);
            cmdCredenciamentoDdaApi.Text = "Credenciamento dda api";
            cmdCredenciamentoDdaApi.SetBounds(12, 2062, 110, 24);
            Controls.Add(cmdCredenciamentoDdaApi);
            cmdCredenciamentoApi.Text = "Credenciamento api";
            cmdCredenciamentoApi.SetBounds(128, 2062, 110, 24);
            Controls.Add(cmdCredenciamentoApi);
            cmdParametroDdaApi.Text = "Parametro dda api";
            cmdParametroDdaApi.SetBounds(244, 2062, 110, 24);
            Controls.Add(cmdParametroDdaApi);
            ClientSize = new System.Drawing.Size(980, 2098);
            selecionarDiretorioEdit.Click += selecionarDiretorioEdit_Click;
            selecionarDiretorioRetornoButton.Click += selecionarDiretorioRetornoButton_Click;
            editarButton.Click += editarButton_Click;
            viewContratos.FocusedRowChanged += viewContratos_FocusedRowChanged;
            cancelButton.Click += cancelButton_Click;
            removeButton.Click += removeButton_Click;
            duplicarButton.Click += duplicarButton_Click;
            nomeDoArquivoEdit.Validated += nomeDoArquivoEdit_Validated;
            FormClosing += ContratosBancariosForm_FormClosing;
            RemoverFormabutton.Click += RemoverFormabutton_Click;
            chkRestringirProjeto.CheckedChanged += chkRestringirProjeto_CheckedChanged;
            chkPagamentoOnlineApi.CheckStateChanged += chkPagamentoOnlineApi_CheckStateChanged;
            cmdDefinirFiliais.Click += cmdDefinirFiliais_Click;
            journalEntryHistButton.Click += journalEntryHistButton_Click;
            cmdParametroApi.Click += cmdParametroApi_Click;
            chkHabilitarWebHook.CheckedChanged += chkHabilitarWebHook_CheckedChanged;
            chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento.CheckedChanged += chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento_CheckedChanged;
        }
    }
}
