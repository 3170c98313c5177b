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
        /// The screen's controls (no designer code came with it): the contracts' grid above, the
        /// contract's tabs with their labelled fields below it, and the buttons at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Contratos de Pagamento";
            ClientSize = new System.Drawing.Size(1200, 720);

            gridDeContratos = new GridControl { MainView = viewContratos = new GridView() };
            viewContratos.GridControl = gridDeContratos;
            gridDeContratos.SetBounds(4, 4, 1192, 170);
            gridDeContratos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(gridDeContratos);
            tabContrato = new Nampula.UI.TabControl();
            tabContrato.SetBounds(4, 180, 1192, 500);
            tabContrato.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(tabContrato);

            Aba(tabPageGeral = new DevExpress.XtraTab.XtraTabPage(), "Geral");
            Campo("Código", codigoEdit = new EditText { ReadOnly = true });
            Campo("Data de Criação", dataCriacaoEdit = new EditText { ReadOnly = true }, lblData = new StaticText());
            Campo("Descrição", descricaoEdit = new EditText(), descricaoStatic = new StaticText());
            Campo("Filial", filialCombo = new ComboBoxSimple(), filialStatic = new StaticText());
            Campo("Banco", bancoCombo = new ComboBoxSimple(), bancoStatic = new StaticText());
            Campo("País do Banco", paisBancoEdit = new EditText());
            Campo("Agência", agenciaEdit = new EditTextButton(), agenciaSatatic = new StaticText());
            Campo("Dígito da Agência", agenciaDigitoEdit = new EditText());
            Campo("Conta Corrente", contaCorrenteEdit = new EditTextButton(), contaCorrenteStatic = new StaticText());
            Campo("Dígito da Conta", contaDigitoEdit = new EditText());
            Campo("Convênio", convenioEdit = new EditText(), convenioStatic = new StaticText());
            Campo("Conta de Operação", contaOperacaoEdit = new EditText());
            Campo("Código do Compromisso", codigoDoCompromissoEdit = new EditText());
            Campo("Tipo do Compromisso", tipoCompromissoEdit = new EditText());
            Campo("Código CEI", codigoCeiEdit = new EditText());
            Campo("Prefixo do Nº do Documento", prefixoNrDocumentoEdit = new EditText());
            Campo("Código de Movimento", CodigoMovimentoRemessaCombo = new ComboBoxSimple(), staticCodigoMovimetoRemessa = new StaticText());
            Campo("Tipo de Endereço", TipoDeEnderecoCombo = new ComboBoxSimple());
            Campo("Item de Formulário", itemDeFormularioCombo = new ComboBoxSimple());
            Campo("Item de Aprovação", itemDeAprovacaoPagamentoCombo = new ComboBoxSimple());
            Campo("Validar Titular no Banco", cbTipoValidacaoInscricaoTitularNoBanco = new ComboBoxSimple());
            Opcao("Inativo", chkInativa = new Nampula.UI.CheckBox());
            Opcao("Contrato padrão", chkContratoPadrao = new Nampula.UI.CheckBox());
            Opcao("Contrato padrão da filial", chkContratoPadraoDaFilial = new Nampula.UI.CheckBox());
            Opcao("Restringir filiais", chkRestringirfilial = new Nampula.UI.CheckBox());
            Botao("Definir Filiais", cmdDefinirFiliais = new Nampula.UI.Button(), cmdDefinirFiliais_Click);
            Opcao("Restringir projeto", chkRestringirProjeto = new Nampula.UI.CheckBox(), chkRestringirProjeto_CheckedChanged);
            Campo("Projeto", projetoEdit = new EditText());
            Campo("Nome do Projeto", projetoNomeEdit = new EditTextButton());
            Opcao("Atribuir o projeto ao documento", chkAtribuirProjetoDocumentoPagamento = new Nampula.UI.CheckBox());
            Opcao("Sugerir risco sacado na previsão", chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento = new Nampula.UI.CheckBox(), chkSugerirRiscoSacadoPadraoGeracaoPrevisaoPagamento_CheckedChanged);
            Campo("Dias p/ Vencimento da Previsão", diasVencimentoPrevisoesPagamentoEdit = new EditText(), txtDiasParaVencimentoPrevisao = new StaticText());
            Campo("Conta do Risco Sacado", contaRiscoSacadoCodigoEdit = new EditText());
            Campo("Nome da Conta", contaRiscoSacadoDescricaoEdit = new EditTextButton());
            Campo("Parceiro do Risco Sacado", parceiroRiscoSacadoDescricaoEdit = new EditTextButton());
            Campo("Nome do Parceiro", parceiroDescricaoRiscoSacado = new EditTextButton());

            Aba(tabPageFormaDePagamento = new DevExpress.XtraTab.XtraTabPage(), "Formas de Pagamento");
            Botao("Remover", RemoverFormabutton = new Nampula.UI.Button(), RemoverFormabutton_Click);
            NovaLinha();
            grdFormaDePagamento = new Nampula.UI.DataGrid { MainView = viewFormaDePagamento = new GridView() };
            viewFormaDePagamento.GridControl = grdFormaDePagamento;
            Celula(grdFormaDePagamento, 0, 0, 3 * LarguraDaColuna - 12, 400);

            Aba(tabMaisConfiguracoes = new DevExpress.XtraTab.XtraTabPage(), "Arquivos e Configurações");
            Campo("Layout da Remessa", layoutDaRemessaCombo = new ComboBoxSimple(), layoutDaRemessaStatic = new StaticText());
            Campo("Diretório da Remessa", diretorioRemessaEdit = new EditText(), directorioRemessaStatic = new StaticText(), selecionarDiretorioEdit = new ChooseButton());
            Campo("Sequência da Remessa", sequencialDaRemessaEdit = new EditText());
            Campo("Nome do Arquivo", nomeDoArquivoEdit = new EditText(), nomeDoArquivoStatic = new StaticText());
            nomeDoArquivoEdit.Validated += nomeDoArquivoEdit_Validated;
            Campo("Próximo Arquivo", nomeDoProximoArquivoEdit = new EditText { ReadOnly = true }, nomeDoProximoArquivoStatic = new StaticText());
            Campo("Parâmetro de Transmissão", parametroTransmissaoEdit = new EditText());
            Campo("Layout do Retorno", layoutRetornoCombo = new ComboBoxSimple(), layoutRetornoStatic = new StaticText());
            Campo("Diretório do Retorno", diretorioRetornoEdit = new EditText(), diretorioRetornoStatic = new StaticText(), selecionarDiretorioRetornoButton = new ChooseButton());
            Campo("Filtro do Retorno", filtroParaArquivoDeRetornoEdit = new EditText());
            Opcao("Agrupar a baixa", agrupaBaixaChk = new Nampula.UI.CheckBox());
            Opcao("Sequência diária por convênio", sequenciaDiariaArquivoPorConverioChk = new Nampula.UI.CheckBox());
            Opcao("Processar o retorno pelo serviço", chkProcessaRetornoPeloServico = new Nampula.UI.CheckBox());
            Opcao("Processar a remessa automaticamente", chkProcessamentoRemessaAutomatico = new Nampula.UI.CheckBox());
            Opcao("Baixa individual no retorno", chkProcessarBaixaIndividualRetorno = new Nampula.UI.CheckBox());
            Opcao("Enviar comprovante no retorno", chkEnviarComprovanteProcessamentoRetorno = new Nampula.UI.CheckBox());
            Opcao("Anexar comprovante aos documentos", chkAnexarComprovanteDocumentos = new Nampula.UI.CheckBox());
            Opcao("Anexar comprovante à conta a pagar", chkAnexarComprovanteContaAPagar = new Nampula.UI.CheckBox());
            Opcao("Não exibir o PDF do comprovante", chkNaoExibirPdfComprovanteAoEmitir = new Nampula.UI.CheckBox());
            Opcao("Importar arquivos de mesmo nome", chkPermitirImportarArquivosComMesmoNome = new Nampula.UI.CheckBox());
            Opcao("Somente um lote na remessa", chkPermitirSomenteUmLoteNaRemessa = new Nampula.UI.CheckBox());
            Opcao("Permitir pagamento retroativo", chkPermitirPagamentoRetroativo = new Nampula.UI.CheckBox());
            Opcao("Crédito em conta em tempo real", chkCreditoEmContaRealtime = new Nampula.UI.CheckBox());
            Opcao("Não gerar o segmento B", chkNaoGerarSegmentoB = new Nampula.UI.CheckBox());
            Opcao("Não gerar o segmento J-52", chkNaoGerarSegmentoJ52 = new Nampula.UI.CheckBox());
            Opcao("Gerar o segmento F", chkGerarSegmentoF = new Nampula.UI.CheckBox());
            Opcao("Aceitar boleto vencido", chkNaoBloquearBoletoVencido = new Nampula.UI.CheckBox());
            Opcao("Aceitar código de barras sem valor", chkNaoBloquearCodigoBarrasSemValor = new Nampula.UI.CheckBox());
            Opcao("Aceitar barras do segmento governo", chkNaoBloquearCodigoBarrasSegmentoGoverno = new Nampula.UI.CheckBox());

            Aba(tabPageDda = new DevExpress.XtraTab.XtraTabPage(), "DDA");
            Campo("Layout do DDA", layoutDdaCombo = new ComboBoxSimple());
            Campo("Diretório do DDA", diretorioDdaEdit = new EditText(), staticDiretorioDda = new StaticText(), selecionarDiretorioDeDdaButton = new ChooseButton());
            Campo("Filtro do DDA", filtroParaArquivoDeDdaEdit = new EditText(), staticFiltroArquivoDda = new StaticText());
            Opcao("Usar o CNPJ raiz no DDA", chkUsarCnpjRaizNoDda = new Nampula.UI.CheckBox());
            Opcao("Automatizar o DDA pelo serviço", chkUtilizarServicoAutomatizacaoDda = new Nampula.UI.CheckBox());
            Opcao("Vínculo automático pelo serviço", chkVinculoAutomaticoServicoDda = new Nampula.UI.CheckBox());
            Campo("Dias para o Vínculo", numeroDiasParaVinculoEdit = new EditText(), staticoNumeroDiasParaVinculo = new StaticText());
            Opcao("Vínculo automático para terceiro", chkVinculoAutomaticoParaTerceiro = new Nampula.UI.CheckBox());
            Opcao("Validar o CNPJ da empresa no vínculo", chkValidarCnpjDaEmpresaVinculoAutomaticoDda = new Nampula.UI.CheckBox());
            Opcao("Parceiro pelo CNPJ raiz no vínculo", chkIdentificarParceiroPorCnpjRaizVinculoAutomaticoDda = new Nampula.UI.CheckBox());
            Opcao("Não vincular com mais de uma parcela", chkNaoVincularDdaQuandoEncontrarMaisDeUmaParcela = new Nampula.UI.CheckBox());
            Opcao("Não importar lotes de outras filiais", chkNaoImportarLotesDdaDeFiliaisNaoCadastradas = new Nampula.UI.CheckBox());
            Opcao("Juros, multa e desconto no vínculo manual", chkCarregarJurosMultaDescontoDoDdaVinculoManual = new Nampula.UI.CheckBox());
            Opcao("DDA online por API", chkDdaOnlineApi = new Nampula.UI.CheckBox());
            Campo("Dias para a Busca via API", numeroDiasParaBuscaAutomaticaViaApiEdit = new EditText(), staticoDiasParaBuscaDDAViaApi = new StaticText());
            Grupo(gbDdaParamApi = new Nampula.UI.GroupBox(), "DDA por API", 5, () =>
            {
                Campo("Versão da API", cbDdaVersaoApi = new Nampula.UI.ComboBox(), lbDdaVersaoApi = new StaticText());
                Campo("Ambiente", cbDdaTipoAmbienteApi = new Nampula.UI.ComboBox(), lbDdaTipoAmbienteApi = new StaticText());
                Campo("Certificado", cbDdaCertificadoApi = new Nampula.UI.ComboBox(), lbDdaCertificadoApi = new StaticText());
                Campo("URL do Processo", edDdaUrlProcessoApi = new EditText(), lbDdaUrlProcessoApi = new StaticText());
                Campo("URL do Token", edDdaUrlTokenApi = new EditText(), lbDdaUrlTokenApi = new StaticText());
                Campo("Chave de Autenticação 1", edDdaChaveAutenticacao1Api = new EditText(), lbDdaChaveAutenticacao1Api = new StaticText());
                Campo("Chave de Autenticação 2", edDdaChaveAutenticacao2Api = new EditText(), lbDdaChaveAutenticacao2Api = new StaticText());
                Campo("Chave de Autenticação 3", edDdaChaveAutenticacao3Api = new EditText(), lbDdaChaveAutenticacao3Api = new StaticText());
                Campo("Validade do Token", edDdaValidadeTokenApi = new EditText(), lbDdaValidadeTokenApi = new StaticText());
                Campo("Token", edDdaTokenApi = new EditMemo(), lbDdaTokenApi = new StaticText());
                Campo("Nº do Último Registro", edDdaNrUltimoRegistroApi = new EditText(), lbDdaNrUltimoRegistroApi = new StaticText());
                Botao("Testar a Comunicação", cmdTesteComunicacaoDdaAPI = new Nampula.UI.Button());
                Botao("Credenciamento", cmdCredenciamentoDdaApi = new Nampula.UI.Button());
                Botao("Parâmetros da API", cmdParametroDdaApi = new Nampula.UI.Button(), cmdParametroDdaApi_Click);
            });
            Opcao("Buscar o retorno do DDA pelo nome", chkBuscarArquivoRetornoDdaPorNomeConfigurado = new Nampula.UI.CheckBox());
            Campo("Arquivos do DDA na VAN", lblNomeArquivosVanDda = new EditText(), txtNomeArquivosVanDda = new StaticText());
            Campo("Retorno do DDA na VAN", lblTemplateNomeArquivoRetornoDdaVan = new EditText(), txtTemplateNomeArquivoRetornoDdaVan = new StaticText());

            Aba(tabPageApi = new DevExpress.XtraTab.XtraTabPage(), "API e VAN");
            Opcao("Pagamento online por API", chkPagamentoOnlineApi = new Nampula.UI.CheckBox());
            chkPagamentoOnlineApi.CheckStateChanged += chkPagamentoOnlineApi_CheckStateChanged;
            Campo("Sequencial do Pagamento Online", txtSequencialPagamentoOnline = new EditText(), lbSequencialPagamentoOnline = new StaticText());
            Grupo(gbParamApi = new Nampula.UI.GroupBox(), "Pagamento por API", 5, () =>
            {
                Campo("Versão da API", cbVersaoApi = new Nampula.UI.ComboBox(), lbVersaoApi = new StaticText());
                Campo("Ambiente", cbTipoAmbienteApi = new Nampula.UI.ComboBox(), lbTipoAmbienteApi = new StaticText());
                Campo("Certificado", cbCertificadoApi = new Nampula.UI.ComboBox(), lbCertificado = new StaticText());
                Campo("URL do Processo", edUrlProcessoApi = new EditText(), lbUrlProcessoApi = new StaticText());
                Campo("URL do Token", edUrlTokenApi = new EditText(), lbUrlToken = new StaticText());
                Campo("Chave de Autenticação 1", edChaveAutenticacao1Api = new EditText(), lbChaveAutenticacao1Api = new StaticText());
                Campo("Chave de Autenticação 2", edChaveAutenticacao2Api = new EditText(), lbChaveAutenticacao2Api = new StaticText());
                Campo("Chave de Autenticação 3", edChaveAutenticacao3Api = new EditText(), lbChaveAutenticacao3Api = new StaticText());
                Campo("Validade do Token", edValidadeTokenApi = new EditText(), lbValidadeToken = new StaticText());
                Campo("Token", edTokenApi = new EditMemo(), lbToken = new StaticText());
                Botao("Testar a Comunicação", cmdTesteComunicacaoAPI = new Nampula.UI.Button());
                Botao("Credenciamento", cmdCredenciamentoApi = new Nampula.UI.Button());
                Botao("Parâmetros da API", cmdParametroApi = new Nampula.UI.Button(), cmdParametroApi_Click);
                Botao("Log", cmdLog = new Nampula.UI.Button());
            });
            Opcao("Habilitar o WebHook", chkHabilitarWebHook = new Nampula.UI.CheckBox(), chkHabilitarWebHook_CheckedChanged);
            Campo("Versão do WebHook", cbVersaoWebHook = new Nampula.UI.ComboBox(), lbVersaoWebHook = new StaticText());
            NovaLinha();
            Opcao("Integração com VAN por API", chkIntegracaoVanApi = new Nampula.UI.CheckBox());
            Campo("VAN", cbVanApiCodigo = new Nampula.UI.ComboBox(), vanApiCodigoLb = new StaticText());
            Opcao("Não salvar a remessa no diretório", chkVanApiNaoSalvarArquivoRemessaDiretorio = new Nampula.UI.CheckBox());
            Opcao("Buscar o retorno pelo nome", chkBuscarArquivoRetornoPagamentoPorNomeConfigurado = new Nampula.UI.CheckBox());
            Campo("Sugestão do Nome da Remessa", lblSugestaoNomeRemessa = new EditText(), txtSugestaoNomeRemessa = new StaticText());
            Campo("Remessa na VAN", lblNomeArquivoRemessaVan = new EditText(), txtNomeArquivoRemessaVan = new StaticText());
            Campo("Retorno na VAN", lblNomeArquivoRetornoVan = new EditText(), txtNomeArquivoRetornoVan = new StaticText());

            var esquerda = 4;
            foreach (var (botao, titulo) in new (System.Windows.Forms.Control, string)[] { (novoButton = new Nampula.UI.Button(), "Novo"),
                (duplicarButton = new Nampula.UI.Button(), "Duplicar"), (removeButton = new Nampula.UI.Button(), "Remover"),
                (editarButton = new Nampula.UI.Button(), "Editar"), (salvarButton = new Nampula.UI.Button(), "Salvar"),
                (cancelButton = new Nampula.UI.Button(), "Cancelar"), (journalEntryHistButton = new Nampula.UI.Button(), "Histórico do LC") })
            {
                botao.Text = titulo;
                botao.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                botao.SetBounds(esquerda, 688, 110, 24);
                if (botao != editarButton) esquerda += 116;
                Controls.Add(botao);
            }
            novoButton.Click += novoContratoButton_Click;
            selecionarDiretorioEdit.Click += selecionarDiretorioEdit_Click;
            selecionarDiretorioRetornoButton.Click += selecionarDiretorioRetornoButton_Click;
            editarButton.Click += editarButton_Click;
            viewContratos.FocusedRowChanged += viewContratos_FocusedRowChanged;
            cancelButton.Click += cancelButton_Click;
            removeButton.Click += removeButton_Click;
            duplicarButton.Click += duplicarButton_Click;
            FormClosing += ContratosBancariosForm_FormClosing;
            journalEntryHistButton.Click += journalEntryHistButton_Click;
        }

        private const int LarguraDaColuna = 390;
        private const int AlturaDaLinha = 26;
        private System.Windows.Forms.Control _painel;
        private int _coluna;
        private int _topo;

        private void Aba(DevExpress.XtraTab.XtraTabPage pagina, string titulo)
        {
            pagina.Text = titulo;
            pagina.AutoScroll = true;
            tabContrato.TabPages.Add(pagina);
            _painel = pagina;
            _coluna = 0;
            _topo = 8;
        }

        private void Celula(System.Windows.Forms.Control controle, int esquerda, int topo, int largura, int altura = 20)
        {
            controle.SetBounds(8 + _coluna * LarguraDaColuna + esquerda, _topo + topo, largura, altura);
            _painel.Controls.Add(controle);
        }

        private void Proxima()
        {
            if (++_coluna < 3) return;
            _coluna = 0;
            _topo += AlturaDaLinha;
        }

        private void NovaLinha()
        {
            while (_coluna > 0) Proxima();
        }

        /// <summary>
        /// A label and its field in one of the page's three columns, with the button that picks
        /// the field's value at its right when there is one.
        /// </summary>
        private void Campo(string titulo, System.Windows.Forms.Control campo, StaticText rotulo = null,
            System.Windows.Forms.Control escolha = null)
        {
            rotulo = rotulo ?? new StaticText();
            rotulo.Text = titulo;
            rotulo.LinkedTo = campo;
            rotulo.AutoSize = false;
            // A title longer than the label's 160 px takes room from its field.
            var largura = System.Math.Max(160, TextRenderer.MeasureText(titulo, rotulo.Font).Width);
            Celula(rotulo, 0, 3, largura, 18);
            Celula(campo, largura + 4, 0, (escolha == null ? 214 : 190) - (largura - 160));
            if (escolha != null) Celula(escolha, 356, 0, 22);
            Proxima();
        }

        private void Opcao(string titulo, System.Windows.Forms.Control opcao, System.EventHandler aoMudar = null)
        {
            opcao.Text = titulo;
            Celula(opcao, 0, 0, 378);
            if (aoMudar != null) ((System.Windows.Forms.CheckBox)opcao).CheckedChanged += aoMudar;
            Proxima();
        }

        private void Botao(string titulo, System.Windows.Forms.Control botao, System.EventHandler aoClicar = null)
        {
            botao.Text = titulo;
            Celula(botao, 0, 0, 200, 24);
            if (aoClicar != null) botao.Click += aoClicar;
            Proxima();
        }

        /// <summary>
        /// A group across the page whose fields flow inside it as on a page.
        /// </summary>
        private void Grupo(System.Windows.Forms.GroupBox grupo, string titulo, int linhas, System.Action campos)
        {
            NovaLinha();
            grupo.Text = titulo;
            Celula(grupo, 0, 0, 3 * LarguraDaColuna - 12, linhas * AlturaDaLinha + 30);
            var (painel, topo) = (_painel, _topo);
            _painel = grupo;
            _topo = 20;
            campos();
            _painel = painel;
            _coluna = 0;
            _topo = topo + grupo.Height + 6;
        }
    }
}
