using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    partial class FormContratoBancario
    {
        private StaticText staticText36;
        private TabControl tblContract;
        private DevExpress.XtraTab.XtraTabPage tblGeneral;
        private DevExpress.XtraTab.XtraTabPage tblJournalEntry;
        private DevExpress.XtraTab.XtraTabPage tblBillOfExchange;
        private DevExpress.XtraTab.XtraTabPage tbRemittanceAction;
        private StaticText staticText4;
        private StaticText staticText3;
        private StaticText staticText1;
        private StaticText lblTransferorCode;
        private EditText txtTransferorCode;
        private Button cmdCancel;
        private Button cmdOK;
        private DataGrid grdContractCompany;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewContractCompany;
        private EditText txtDemonstrative;
        private StaticText staticText18;
        private StaticText staticText17;
        private ComboBox cboType;
        private EditText txtDescription;
        private EditText txtID;
        private Button cmdRemoveConfiguration;
        private Button cmdUpdateConfiguration;
        private Button cmdAddConfiguration;
        private EditText txtDate;
        private EditTextButton txtPaymentMethod;
        private EditTextButton txtAccountingAccount;
        private StaticText lblAcctCodeBank;
        private EditTextButton txtAccountExpenses;
        private StaticText staticText28;
        private EditTextButton txtAccountDown;
        private StaticText staticText29;
        private EditMemo txtInstructionForBillOfExchangeMemo;
        private EditText txtOtherInfo2;
        private EditText txtOtherInfo1;
        private StaticText lblOtherInfo2;
        private StaticText lblOtherInfo1;
        private DevExpress.XtraTab.XtraTabPage tblFile;
        private EditText txtBankName;
        private EditText txtBank;
        private StaticText lblBank;
        private EditTextButton txtCompany;
        private StaticText lblCompany;
        private StaticText lblPaymentMethod;
        private CheckBox chkBankGenerateOurNumber;
        private EditText txtNextOurNumber;
        private EditText txtEndOurNumber;
        private EditText txtBeginOurNumber;
        private EditText txtAccount;
        private EditText txtBranch;
        private StaticText staticText23;
        private StaticText staticText24;
        private StaticText staticText25;
        private StaticText lblAccount;
        private StaticText lblBranch;
        private EditText txtAssignor;
        private StaticText staticText10;
        private ComboBox cboLayoutBillOfExchange;
        private StaticText lblLayoutBillOfExchange;
        private EditText txtMinimumPay;
        private StaticText staticText5;
        private Button cmdView;
        private StaticText staticText12;
        private EditText txtAccepted;
        private StaticText lblAccepted;
        private EditText txtCurrencySimbol;
        private StaticText lblCurrencySimbol;
        private ComboBox cboDucumentType;
        private StaticText lblDocumentType;
        private ComboBox cboIdentifyBy;
        private StaticText lblIdentifyBy;
        private CheckBox chkValueInPercent;
        private EditText txtInterest;
        private StaticText lblInterest;
        private EditText txtFine;
        private StaticText lblFine;
        private EditText txtProtest;
        private StaticText lblProtest;
        private CheckBox chkMessageFine;
        private StaticText lblDontShowMessageTo;
        private CheckBox chkMessageProtest;
        private CheckBox chkMessageInterest;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DataGrid grdActions;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewActions;
        private DataGrid grdStatus;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewStatus;
        private DevExpress.XtraTab.XtraTabPage tblLicense;
        private DataGrid grdLicense;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewLicense;
        private ComboBox cboMode;
        private StaticText lblMode;
        private System.Windows.Forms.Panel panel1;
        private Button cmdAddLicense;
        private Button cmdRemoveLicense;
        private EditTextButton txtPayMethodName;
        private EditTextButton txtCompanyName;
        private EditTextButton txtAccountDownName;
        private EditTextButton txtAccountExpensesName;
        private EditTextButton txtAccountingAccountName;
        private EditTextButton txtAccountIOFName;
        private EditTextButton txtAccountIOF;
        private StaticText lblAccountIOF;
        private EditTextButton txtAccountTaxName;
        private EditTextButton txtAccountTax;
        private StaticText lblAccountTax;
        private EditTextButton txtAccountDiscountName;
        private EditTextButton txtAccountDiscount;
        private StaticText lblAccountDiscount;
        private EditTextButton txtPrjName;
        private EditTextButton txtPrjCode;
        private StaticText lblProject;
        private ComboBox cboLowReturnCode;
        private StaticText lblLowReturnCode;
        private TabControl accountDeterminationTabControl;
        private DevExpress.XtraTab.XtraTabPage accountGeneralPage;
        private DevExpress.XtraTab.XtraTabPage companiesPage;
        private System.Windows.Forms.Panel panel2;
        private StaticText companiesStatic;
        private TabControl boeTabControl;
        private DevExpress.XtraTab.XtraTabPage boeGeneralPage;
        private CheckBox checkIfPartnerHasCreditCheckBox;
        private DevExpress.XtraTab.XtraTabPage boeDiscountFinePage;
        private EditText interestFineBoeFieldEditText;
        private ComboBox interestBoeModeCombBox;
        private StaticText interestFineBoeFieldStatic;
        private StaticText interestBoeModeStatic;
        private CheckBox interestBoeEnableCheck;
        private StaticText discountBoePercStatic;
        private EditText discountBoePercEditText;
        private EditText discountBoeFieldEditText;
        private ComboBox discountBoeModeCombBox;
        private StaticText discountBoeFieldStatic;
        private StaticText discountBoeModeStatic;
        private CheckBox discountBoeEnableCheck;
        private EditText defaultInterestBoeFieldEditText;
        private StaticText defaultInterestBoeFieldStatic;
        private EditText installmentBoeFieldEditText;
        private StaticText installmentBoeFieldStatic;
        private EditText cipCodeEdit;
        private EditText useBankCodeEdit;
        private StaticText cipCodeStatic;
        private StaticText useBankStatic;
        private EditText drawerGuarantorEdit;
        private StaticText descriptionStatic;
        private EditText placePaymentEdit;
        private StaticText placePaymentStatic;
        private StaticText staticText2;
        private CheckBox checkIfNoteNumberCheckBox;
        private EditText advDiscountPrcnt1txt;
        private StaticText lblPercentage1;
        private StaticText lblBeforePercentage1;
        private EditText advFromDay1txt;
        private StaticText lblFromDay1;
        private CheckBox advancementDiscountCheck;
        private EditText advDiscountPrcnt3txt;
        private StaticText lblPercentage3;
        private StaticText lblBeforePercentage3;
        private EditText advFromDay3txt;
        private StaticText lblFromDay3;
        private EditText advDiscountPrcnt2txt;
        private StaticText lblPercentage2;
        private StaticText lblBeforePercentage2;
        private EditText advFromDay2txt;
        private StaticText lblFromDay2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private CheckBox EnableCenterCostCheck;
        private StaticText lblOcrCode5;
        private StaticText lblOcrCode4;
        private StaticText lblOcrCode3;
        private StaticText lblOcrCode2;
        private StaticText lblOcrCode;
        private ComboBox cboOcrCode;
        private ComboBox cboOcrCode5;
        private ComboBox cboOcrCode4;
        private ComboBox cboOcrCode3;
        private ComboBox cboOcrCode2;
        private CheckBox AllowChangeOnDocumentCheck;
        private CheckBox chkJournalEntryExpenses;
        private CheckBox chkJournalEntryRevenues;
        private CheckBox chkCenterCostForJournalEntries;
        private CheckBox BoeInvoiceCommentsEditText;
        private CheckBox useDueDateIfUserIsNullCheck;
        private CheckBox generateForeignCurrencyBoe;
        private StaticText staticText6;
        private EditTextButton txtLowOnRegistryAccount;
        private EditTextButton txtLowOnRegistryAccountName;
        private ComboBox advancementDiscountCombo3;
        private ComboBox advancementDiscountCombo2;
        private ComboBox advancementDiscountCombo1;
        private StaticText lblAdvInstamentUser3;
        private StaticText lblAdvInstamentUser2;
        private StaticText lblAdvInstamentUser1;
        private StaticText staticText7;
        private EditText advInstamentUser3Text;
        private EditText advInstamentUser2Text;
        private ComboBox dueDateInterestBoeModeCombBox;
        private StaticText staticText13;
        private EditText advInstamentUser1Text;
        private StaticText drawerGuarantorStatic;
        private EditText drawerGuarantorCnpjCpfEdit;
        private StaticText drawerGuarantorCnpjCpfStatic;
        private System.Windows.Forms.RadioButton rdbdrawerGuarantorCpf;
        private System.Windows.Forms.RadioButton rdbdrawerGuarantorCnpj;
        private DevExpress.XtraTab.XtraTabPage boeLayoutPage;
        private EditText codigoDeInstrucao1Edit;
        private CheckBox informarCodigoDeInstrucao1CheckBox;
        private EditText codigoDeInstrucao2Edit;
        private CheckBox informarCodigoDeInstrucao2CheckBox;
        private CheckBox chkCodigoJuroTaxaMensal;
        private CheckBox chkCodigoMultaPercentual;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DataGrid dataGridBankData;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewBankData;
        private Button cmdEditarLayout;
        private ComboBox cboCorrespondingBank;
        private StaticText CorrespondingBankStatic;
        private EditTextButton pathForImageLogoText;
        private StaticText imageLogoStatic;
        private CheckBox chkAllowPrintBoeOnlyAfterConfirmed;
        private CheckBox chkGroupedBoeOnAutomaticGeneration;
        private System.Windows.Forms.GroupBox gbBeneficiaryBoe;
        private CheckBox chkChangeBoeBeneficiary;
        private StaticText IdentificationBoeBeneficiaryStatic;
        private EditText IdentificationBoeBeneficiaryText;
        private CheckBox chkShowPercentageInBillOfExchange;
        private EditText diasParaBaixaOuDevolucaoEd;
        private StaticText diasParaBaixaOuDevolucaoStatic;
        private CheckBox chkCreditarCustaComCartorio;
        private EditText txtAplicarMultaAposDiaDoVencimento;
        private StaticText staticText26;
        private EditText txtAplicarJurosAposDiasVencimento;
        private StaticText staticText27;
        private CheckBox chkDescontoPorDiaDeAntecipacao;
        private ComboBox cbTipoDataDaBaixaRetorno;
        private StaticText staticText30;
        private EditText diaLimitePagamentoEdit;
        private StaticText diaLimitePagamentoStatic;
        private CheckBox chkImprimirModeloFaturaComBoleto;
        private Button cmdModeloFatura;
        private ComboBox cbItemDeFormularioPadrao;
        private StaticText staticText38;
        private StaticText staticText31;
        private TabControl tabControl1;
        private DevExpress.XtraTab.XtraTabPage tabArquivo;
        private EditTextButton txtAdvanceItemCode;
        private EditTextButton edittxtAdvanceItemDesc;
        private GroupBox gbDebitoAutomatico;
        private ComboBox tipoIdentificadorDebitoCcCombo;
        private StaticText staticText22;
        private StaticText label1;
        private ChooseButton cmdDiretoricoRetornoDebitoCc;
        private EditText DiretorioParaRetornoDeDebitoCcEdit;
        private StaticText staticText21;
        private CheckBox chkValidarCadastroNaRemessaDebitoCc;
        private EditText FiltroParaArquivoDeDebitoCcEdit;
        private System.Windows.Forms.GroupBox grbCustom;
        private CheckBox chkGerarMensagem7FrenteBoleto;
        private CheckBox chkGenerateRemitanceWithMessagesByItauBoeNfse;
        private CheckBox remittanceAccountCheckBox;
        private EditText remittanceAccountEdit;
        private EditText remittanceBranchEdit;
        private StaticText remittanceAccountLabel;
        private Button cmdCustomerIdBank;
        private StaticText remittanceBranchLabel;
        private CheckBox chkGerarArquivoCsvEmailClienteRemessa;
        private CheckBox CheckValueOfBoeDiffOfReturnCheckBox;
        private CheckBox chkUseProcessAutomaticReturn;
        private CheckBox chkUseGenerateAutomaticRemittance;
        private EditText txtNextFileName;
        private StaticText lblNextFileName;
        private EditText txtRemittanceFileName;
        private StaticText lblFileName;
        private ChooseButton cmdGerarArquivoCsvEmailClienteRemessa;
        private ChooseButton cmdDirectoryReturn;
        private ChooseButton cmdDirectoryRemittence;
        private ComboBox cboInstallmentClosedBeahavior;
        private StaticText installmentClosedBeahaviorStatic;
        private ComboBox cboLayoutReturn;
        private StaticText diretorioParaArquivoCsvEmailClienteRemessaStatic;
        private EditText diretorioParaArquivoCsvEmailClienteRemessaEdit;
        private StaticText staticText11;
        private EditText filterToIdentifyReturnFilesEdit;
        private EditText txtDirectoryReturn;
        private StaticText staticText9;
        private EditText txtDirectoryRemittance;
        private StaticText staticText8;
        private ComboBox cboLayoutRemittance;
        private EditText txtSequencialRemittance;
        private StaticText staticText16;
        private StaticText staticText14;
        private DevExpress.XtraTab.XtraTabPage tabApi;
		private CheckBox chkRegistrarBoletoOnlineApi;
		private ComboBox cbVersaoApi;
		private StaticText lbVersaoApi;
		private GroupBox gbParamApi;
		private EditText edUrlRegistroBoletoApi;
		private EditText edUrlTokenApi;
		private EditText edChaveAutenticacao3Api;
		private EditText edValidadeTokenApi;
		private EditText edChaveAutenticacao2Api;
		private EditText edChaveAutenticacao1Api;
		private StaticText lbToken;
		private StaticText lbUrlRegistroBoleto;
		private StaticText lbUrlToken;
		private StaticText lbChaveAutenticacao3Api;
		private StaticText lbValidadeToken;
		private StaticText lbChaveAutenticacao2Api;
		private StaticText lbChaveAutenticacao1Api;
		private ComboBox cbTipoAmbienteApi;
		private StaticText lbTipoAmbienteApi;
		private Button cmdTesteBoletoApi;
		private CheckBox chkGerarRegistroNotaFiscalNaRemessa;
		private CheckBox chkNaoGerarBoletoParceiroTemCreditoFilial;
		private ComboBox cbCertificadoApi;
		private StaticText lbCertificado;
		private ChooseButton chbtInstrucao;
		private ChooseButton chbtDemon;
		private EditMemo edTokenApi;

		private CheckBox chkInativo;
		private StaticText staticText32;
		private EditText dataInativacaoEd;
		private CheckBox chkAtualizarLinhaDigitavelNoRetorno;
		private ComboBox cbConfigTelefoneNoParceiro;
		private StaticText staticText33;
		private CheckBox chkGravarQueryNfseNoBoleto;
		private CheckBox chkExecutarValidacaoRemessa;
		private CheckBox chkUsarDadoFiscalFilialNotaNoBoleto;
		private CheckBox chkAtualizarBoletoVencidoJuroMulta;
		private CheckBox chkBuscarIdentificacaoClienteNoBancoNoDocumento;
		private CheckBox chkGerarQrCodePix;
        private StaticText staticText34;
        private ComboBox cbOrigemNrDocumento;
        private StaticText staticText35;
        private ComboBox cbTipoProtestoNegativacao;
        private EditText txtChavePix;
        private StaticText lbChavePix;
        private CheckBox chkConsiderarMultaJurosDoDocumento;
		private CheckBox chkNaoValidarArquivoImportadoOutroContrato;
		private StaticText vanApiCodigoLb;
		private ComboBox cbVanApiCodigo;
		private CheckBox chkIntegracaoVanApi;
		private CheckBox chkVanApiNaoSalvarArquivoRemessaDiretorio;
		private EditText txtOutrasInformacoes3;
		private StaticText lblOutrasInformacoes3;
        private StaticText lbTipoChavePix;
        private ComboBox cboTipoChavePix;
        private Button cmdParametrosApi;
        private CheckBox chkHabilitarWebHook;
        private ComboBox cbVersaoWebHook;
        private StaticText lbVersaoWebHook;
        private Button cmdConfiguracaoCheque;
		private Button cmdConfiguracaoBandeiraCartao;
		private DevExpress.XtraTab.XtraTabPage parametersPage;
		private CheckBox chkNaoConsiderarConfiguracaoMoedas;
        private CheckBox chkNaoContabilizarAbatimentoNoRetorno;
        private CheckBox chkNaoContabilizarDescontoNoRetorno;
        private CheckBox chkBaixarCrNaContaDoRetorno;
        private CheckBox chkPermitirDefinirDataCreditoNoRetorno;
        private CheckBox chkAddBankRateToTheAmountOfCredit;
        private CheckBox chkProcessDiscountOcurrenceWithNoValue;
        private Button journalEntryHistButton;
        private CheckBox chkNotAccountExpense;
        private CheckBox notProcessOcurrenceWithoutPaymentCheckBox;
        private CheckBox chkDownPaymentWithCheckIsAlwaysPaid;
        private CheckBox allowInputDebitBankCheckBox;
        private CheckBox chkPostReturnAccount;
        private CheckBox chkReturnNotAccounting;
        private EditTextButton txtAccountStandardDiscountName;
        private EditTextButton txtAccountStandardDiscount;
        private StaticText lblAccountStandardDiscount;
        private EditTextButton txtAccountFineInterestName;
        private EditTextButton txtAccountFineInterest;
        private StaticText lblAccountFineInterest;
        private CheckBox chkUtilizarRateioCreditoEntreFilial;
        private ComboBox cboTipoEmissaoDistribuicaoTitulo;
        private StaticText staticText37;
        private ComboBox cboTipoContabilizacaoDespesaCartorio;
        private StaticText staticText40;
        private Button cmdCredenciar;
        private StaticText txtNomeArquivoRemessaVan;
        private EditText lblNomeArquivoRemessaVan;
        private StaticText txtSugestaoNomeRemessa;
        private EditText lblSugestaoNomeRemessa;
        private EditText lblNomeArquivoRetornoVan;
        private StaticText txtNomeArquivoRetornoVan;
        private CheckBox checkBoxBuscarPeloNomeExato;

        /// <summary>
        /// The plainest layout of the screen: the contract's tabs, each with its fields in three
        /// columns of label and field (groups and grids across the page), OK and Cancel at the foot.
        /// The handlers that the screen's code does not attach itself are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Contrato Bancário";
            ClientSize = new System.Drawing.Size(1200, 680);

            tblContract = new TabControl();
            tblContract.SetBounds(4, 4, 1192, 636);
            tblContract.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            Controls.Add(tblContract);

            Aba(tblContract, tblGeneral = new DevExpress.XtraTab.XtraTabPage(), "Geral");
            Campo("Código", txtID = new EditText { ReadOnly = true });
            Campo("Descrição", txtDescription = new EditText());
            Campo("Data", txtDate = new EditText());
            Campo("Tipo", cboType = new ComboBox());
            Opcao("Inativo", chkInativo = new CheckBox());
            Campo("Data de Inativação", dataInativacaoEd = new EditText());
            Campo("Empresa", txtCompany = new EditTextButton());
            Campo("Nome da Empresa", txtCompanyName = new EditTextButton());
            Campo("Modalidade", cboMode = new ComboBox(), lblMode = new StaticText());
            Campo("Banco", txtBank = new EditText { ReadOnly = true }, lblBank = new StaticText());
            Campo("Nome do Banco", txtBankName = new EditText { ReadOnly = true });
            Campo("Cedente", txtAssignor = new EditText { ReadOnly = true });
            Campo("Agência", txtBranch = new EditText(), lblBranch = new StaticText());
            Campo("Conta", txtAccount = new EditText(), lblAccount = new StaticText());
            Campo("Convênio", txtTransferorCode = new EditText(), lblTransferorCode = new StaticText());
            Campo("Outras Informações 1", txtOtherInfo1 = new EditText(), lblOtherInfo1 = new StaticText());
            Campo("Outras Informações 2", txtOtherInfo2 = new EditText(), lblOtherInfo2 = new StaticText());
            Campo("Outras Informações 3", txtOutrasInformacoes3 = new EditText(), lblOutrasInformacoes3 = new StaticText());
            Opcao("Banco gera o Nosso Número", chkBankGenerateOurNumber = new CheckBox());
            Campo("Nosso Número Inicial", txtBeginOurNumber = new EditText());
            Campo("Próximo Nosso Número", txtNextOurNumber = new EditText());
            Campo("Nosso Número Final", txtEndOurNumber = new EditText());
            Campo("Forma de Pagamento", txtPaymentMethod = new EditTextButton(), lblPaymentMethod = new StaticText());
            Campo("Nome da Forma de Pagamento", txtPayMethodName = new EditTextButton());
            Campo("Projeto", txtPrjCode = new EditTextButton(), lblProject = new StaticText());
            Campo("Nome do Projeto", txtPrjName = new EditTextButton());
            Campo("Banco Correspondente", cboCorrespondingBank = new ComboBox(), CorrespondingBankStatic = new StaticText());
            Campo("Emissão e Distribuição", cboTipoEmissaoDistribuicaoTitulo = new ComboBox(), staticText37 = new StaticText());
            Campo("Uso do Banco", useBankCodeEdit = new EditText(), useBankStatic = new StaticText());
            Campo("Código CIP", cipCodeEdit = new EditText(), cipCodeStatic = new StaticText());
            Opcao("Ratear o crédito entre as filiais", chkUtilizarRateioCreditoEntreFilial = new CheckBox());
            Opcao("Cedente do arquivo diferente do boleto", remittanceAccountCheckBox = new CheckBox());
            Campo("Agência do Cedente", remittanceBranchEdit = new EditText(), remittanceBranchLabel = new StaticText());
            Campo("Conta do Cedente", remittanceAccountEdit = new EditText(), remittanceAccountLabel = new StaticText());
            Botao("Configuração de Cheque", cmdConfiguracaoCheque = new Button());

            Aba(tblContract, tblLicense = new DevExpress.XtraTab.XtraTabPage(), "Licenças");
            Botao("Adicionar", cmdAddLicense = new Button(), cmdAddLicense_Click);
            Botao("Remover", cmdRemoveLicense = new Button(), cmdRemoveLicense_Click);
            Grade(grdLicense = new DataGrid(), ViewLicense = new DevExpress.XtraGrid.Views.Grid.GridView(), 520);

            Aba(tblContract, tblBillOfExchange = new DevExpress.XtraTab.XtraTabPage(), "Boleto");
            boeTabControl = Abas();
            Aba(boeTabControl, boeGeneralPage = new DevExpress.XtraTab.XtraTabPage(), "Geral");
            Campo("Dias Mínimos p/ Vencimento", txtMinimumPay = new EditText());
            Campo("Layout do Boleto", cboLayoutBillOfExchange = new ComboBox(), lblLayoutBillOfExchange = new StaticText());
            Botao("Editar Layout", cmdEditarLayout = new Button { Visible = false });
            Botao("Visualizar", cmdView = new Button(), cmdView_Click);
            Campo("Aceite", txtAccepted = new EditText(), lblAccepted = new StaticText());
            Campo("Moeda", txtCurrencySimbol = new EditText(), lblCurrencySimbol = new StaticText());
            Campo("Espécie de Documento", cboDucumentType = new ComboBox(), lblDocumentType = new StaticText());
            Campo("Identificado por", cboIdentifyBy = new ComboBox(), lblIdentifyBy = new StaticText());
            Campo("Local de Pagamento", placePaymentEdit = new EditText(), placePaymentStatic = new StaticText());
            Campo("Item de Formulário", cbItemDeFormularioPadrao = new ComboBox(), staticText38 = new StaticText());
            Campo("Telefone do Parceiro", cbConfigTelefoneNoParceiro = new ComboBox(), staticText33 = new StaticText());
            Campo("Origem do Nº do Documento", cbOrigemNrDocumento = new ComboBox(), staticText34 = new StaticText());
            Campo("Sacador Avalista", drawerGuarantorEdit = new EditText(), drawerGuarantorStatic = new StaticText());
            Campo("CNPJ/CPF do Sacador", drawerGuarantorCnpjCpfEdit = new EditText(), drawerGuarantorCnpjCpfStatic = new StaticText());
            Opcao("CNPJ", rdbdrawerGuarantorCnpj = new System.Windows.Forms.RadioButton());
            Opcao("CPF", rdbdrawerGuarantorCpf = new System.Windows.Forms.RadioButton());
            Campo("Chave PIX", txtChavePix = new EditText(), lbChavePix = new StaticText());
            Campo("Tipo da Chave PIX", cboTipoChavePix = new ComboBox(), lbTipoChavePix = new StaticText());
            Campo("Logomarca", pathForImageLogoText = new EditTextButton(), imageLogoStatic = new StaticText());
            Opcao("Verificar se o parceiro tem crédito", checkIfPartnerHasCreditCheckBox = new CheckBox());
            Opcao("Imprimir o número da nota no boleto", checkIfNoteNumberCheckBox = new CheckBox());
            Opcao("Boleto em moeda estrangeira", generateForeignCurrencyBoe = new CheckBox());
            Opcao("Copiar a observação da nota", BoeInvoiceCommentsEditText = new CheckBox());
            Opcao("Imprimir só após confirmado", chkAllowPrintBoeOnlyAfterConfirmed = new CheckBox());
            Opcao("Agrupar na geração automática", chkGroupedBoeOnAutomaticGeneration = new CheckBox());
            Opcao("Não gerar se o parceiro tem crédito na filial", chkNaoGerarBoletoParceiroTemCreditoFilial = new CheckBox());
            Opcao("Gerar QR Code PIX", chkGerarQrCodePix = new CheckBox());
            Opcao("Dados fiscais da filial da nota", chkUsarDadoFiscalFilialNotaNoBoleto = new CheckBox());
            Opcao("Gravar a query da NFS-e no boleto", chkGravarQueryNfseNoBoleto = new CheckBox());
            Opcao("Imprimir modelo de fatura", chkImprimirModeloFaturaComBoleto = new CheckBox());
            Botao("Modelo de Fatura", cmdModeloFatura = new Button());
            Grupo(gbBeneficiaryBoe = new System.Windows.Forms.GroupBox(), "Beneficiário", 1, () =>
            {
                Opcao("Alterar o beneficiário", chkChangeBoeBeneficiary = new CheckBox());
                Campo("Identificação", IdentificationBoeBeneficiaryText = new EditText(), IdentificationBoeBeneficiaryStatic = new StaticText());
            });
            Grupo(grbCustom = new System.Windows.Forms.GroupBox(), "Mensagens do boleto emitido pelo banco", 1, () =>
            {
                Opcao("Mensagem 7 na frente do boleto", chkGerarMensagem7FrenteBoleto = new CheckBox());
                Opcao("Mensagens da NFS-e (Itaú)", chkGenerateRemitanceWithMessagesByItauBoeNfse = new CheckBox());
            });
            Texto("Instruções", txtInstructionForBillOfExchangeMemo = new EditMemo(), chbtInstrucao = new ChooseButton());
            Texto("Demonstrativo", txtDemonstrative = new EditText(), chbtDemon = new ChooseButton());

            Aba(boeTabControl, boeDiscountFinePage = new DevExpress.XtraTab.XtraTabPage(), "Juros, Multa e Desconto");
            Opcao("Multa em percentual", chkValueInPercent = new CheckBox());
            Opcao("Exibir o percentual no boleto", chkShowPercentageInBillOfExchange = new CheckBox());
            Opcao("Atualizar juros e multa do vencido", chkAtualizarBoletoVencidoJuroMulta = new CheckBox());
            Campo("Multa", txtFine = new EditText(), lblFine = new StaticText());
            Campo("Juros", txtInterest = new EditText(), lblInterest = new StaticText());
            Campo("Protestar em Dias", txtProtest = new EditText(), lblProtest = new StaticText());
            Campo("Multa após Dias do Vencimento", txtAplicarMultaAposDiaDoVencimento = new EditText(), staticText26 = new StaticText());
            Campo("Juros após Dias do Vencimento", txtAplicarJurosAposDiasVencimento = new EditText(), staticText27 = new StaticText());
            Campo("Protesto / Negativação", cbTipoProtestoNegativacao = new ComboBox(), staticText35 = new StaticText());
            Opcao("Mensagem de multa", chkMessageFine = new CheckBox());
            Opcao("Mensagem de juros", chkMessageInterest = new CheckBox());
            Opcao("Mensagem de protesto", chkMessageProtest = new CheckBox());
            Opcao("Juros em taxa mensal", chkCodigoJuroTaxaMensal = new CheckBox());
            Opcao("Multa em percentual (código)", chkCodigoMultaPercentual = new CheckBox());
            Opcao("Juros e multa do documento", chkConsiderarMultaJurosDoDocumento = new CheckBox());
            Opcao("Desconto no boleto", discountBoeEnableCheck = new CheckBox(), discountBoeEnableCheck_CheckedChanged);
            Campo("Modo do Desconto", discountBoeModeCombBox = new ComboBox(), discountBoeModeStatic = new StaticText());
            discountBoeModeCombBox.SelectedValueChanged += discountBoeModeCombBox_SelectedValueChanged;
            Campo("Percentual do Desconto", discountBoePercEditText = new EditText(), discountBoePercStatic = new StaticText());
            Campo("Campo do Desconto", discountBoeFieldEditText = new EditText(), discountBoeFieldStatic = new StaticText());
            Opcao("Juros no boleto", interestBoeEnableCheck = new CheckBox(), interestBoeEnableCheck_CheckedChanged);
            Campo("Origem de Juros e Multa", interestBoeModeCombBox = new ComboBox(), interestBoeModeStatic = new StaticText());
            interestBoeModeCombBox.SelectedValueChanged += interestBoeModeCombBox_SelectedValueChanged;
            Campo("Campo da Multa", interestFineBoeFieldEditText = new EditText(), interestFineBoeFieldStatic = new StaticText());
            Campo("Campo dos Juros de Mora", defaultInterestBoeFieldEditText = new EditText(), defaultInterestBoeFieldStatic = new StaticText());
            Campo("Origem do Vencimento", dueDateInterestBoeModeCombBox = new ComboBox());
            dueDateInterestBoeModeCombBox.SelectedValueChanged += dueDateInterestBoeModeCombBox_SelectedValueChanged;
            Campo("Campo da Parcela", installmentBoeFieldEditText = new EditText(), installmentBoeFieldStatic = new StaticText());
            Opcao("Vencimento da parcela se o campo for nulo", useDueDateIfUserIsNullCheck = new CheckBox());
            NovaLinha();
            Opcao("Desconto avançado", advancementDiscountCheck = new CheckBox(), advancementDiscountCheck_CheckedChanged);
            Opcao("Desconto por dia de antecipação", chkDescontoPorDiaDeAntecipacao = new CheckBox());
            NovaLinha();
            Campo("A partir do dia (1)", advFromDay1txt = new EditText(), lblFromDay1 = new StaticText());
            Campo("Tipo do Desconto (1)", advancementDiscountCombo1 = new ComboBox(), lblBeforePercentage1 = new StaticText());
            advancementDiscountCombo1.SelectedValueChanged += advancementDiscountCombo1_SelectedValueChanged;
            Campo("Percentual (1)", advDiscountPrcnt1txt = new EditText(), lblPercentage1 = new StaticText());
            Campo("Campo de Usuário (1)", advInstamentUser1Text = new EditText(), lblAdvInstamentUser1 = new StaticText());
            NovaLinha();
            Campo("A partir do dia (2)", advFromDay2txt = new EditText(), lblFromDay2 = new StaticText());
            Campo("Tipo do Desconto (2)", advancementDiscountCombo2 = new ComboBox(), lblBeforePercentage2 = new StaticText());
            advancementDiscountCombo2.SelectedValueChanged += advancementDiscountCombo2_SelectedValueChanged;
            Campo("Percentual (2)", advDiscountPrcnt2txt = new EditText(), lblPercentage2 = new StaticText());
            Campo("Campo de Usuário (2)", advInstamentUser2Text = new EditText(), lblAdvInstamentUser2 = new StaticText());
            NovaLinha();
            Campo("A partir do dia (3)", advFromDay3txt = new EditText(), lblFromDay3 = new StaticText());
            Campo("Tipo do Desconto (3)", advancementDiscountCombo3 = new ComboBox(), lblBeforePercentage3 = new StaticText());
            advancementDiscountCombo3.SelectedValueChanged += advancementDiscountCombo3_SelectedValueChanged;
            Campo("Percentual (3)", advDiscountPrcnt3txt = new EditText(), lblPercentage3 = new StaticText());
            Campo("Campo de Usuário (3)", advInstamentUser3Text = new EditText(), lblAdvInstamentUser3 = new StaticText());

            Aba(boeTabControl, boeLayoutPage = new DevExpress.XtraTab.XtraTabPage(), "Instruções e Baixa");
            Opcao("Informar o código de instrução 1", informarCodigoDeInstrucao1CheckBox = new CheckBox());
            Campo("Código de Instrução 1", codigoDeInstrucao1Edit = new EditText());
            NovaLinha();
            Opcao("Informar o código de instrução 2", informarCodigoDeInstrucao2CheckBox = new CheckBox());
            Campo("Código de Instrução 2", codigoDeInstrucao2Edit = new EditText());
            NovaLinha();
            Campo("Código de Baixa / Devolução", cboLowReturnCode = new ComboBox(), lblLowReturnCode = new StaticText());
            Campo("Dias para Baixa / Devolução", diasParaBaixaOuDevolucaoEd = new EditText(), diasParaBaixaOuDevolucaoStatic = new StaticText());
            Campo("Dia Limite de Pagamento", diaLimitePagamentoEdit = new EditText(), diaLimitePagamentoStatic = new StaticText());
            Opcao("Creditar as custas com o cartório", chkCreditarCustaComCartorio = new CheckBox());
            Campo("Despesas de Cartório", cboTipoContabilizacaoDespesaCartorio = new ComboBox(), staticText40 = new StaticText());

            Aba(boeTabControl, xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage(), "Dados do Banco");
            Grade(dataGridBankData = new DataGrid(), gridViewBankData = new DevExpress.XtraGrid.Views.Grid.GridView(), 500);

            Aba(tblContract, tblJournalEntry = new DevExpress.XtraTab.XtraTabPage(), "Contabilização");
            accountDeterminationTabControl = Abas();
            Aba(accountDeterminationTabControl, accountGeneralPage = new DevExpress.XtraTab.XtraTabPage(), "Contas");
            Conta("Conta Contábil", txtAccountingAccount = new EditTextButton(), txtAccountingAccountName = new EditTextButton());
            Conta("Conta de Despesas", txtAccountExpenses = new EditTextButton(), txtAccountExpensesName = new EditTextButton());
            Conta("Conta de Baixa em Cartório", txtLowOnRegistryAccount = new EditTextButton(), txtLowOnRegistryAccountName = new EditTextButton());
            Conta("Conta de Baixa", txtAccountDown = new EditTextButton(), txtAccountDownName = new EditTextButton());
            Conta("Conta de Desconto", txtAccountDiscount = new EditTextButton(), txtAccountDiscountName = new EditTextButton(), lblAccountDiscount = new StaticText());
            Conta("Conta de Juros", txtAccountTax = new EditTextButton(), txtAccountTaxName = new EditTextButton(), lblAccountTax = new StaticText());
            Conta("Conta de IOF", txtAccountIOF = new EditTextButton(), txtAccountIOFName = new EditTextButton(), lblAccountIOF = new StaticText());
            Opcao("Permitir informar o débito da conta do banco", allowInputDebitBankCheckBox = new CheckBox());
            Botao("Observação do Diário", journalEntryHistButton = new Button());

            Aba(accountDeterminationTabControl, companiesPage = new DevExpress.XtraTab.XtraTabPage(), "Empresas");
            Botao("Adicionar", cmdAddConfiguration = new Button(), cmdAddConfiguration_Click);
            Botao("Alterar", cmdUpdateConfiguration = new Button(), cmdUpdateConfiguration_Click);
            Botao("Remover", cmdRemoveConfiguration = new Button(), cmdRemoveConfiguration_Click);
            Grade(grdContractCompany = new DataGrid(), ViewContractCompany = new DevExpress.XtraGrid.Views.Grid.GridView(), 480);

            Aba(accountDeterminationTabControl, xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage(), "Centro de Custo");
            Opcao("Habilitar centro de custo", EnableCenterCostCheck = new CheckBox(), EnableCenterCostCheck_CheckedChanged);
            Opcao("Lançamentos de despesa", chkJournalEntryExpenses = new CheckBox { Visible = false });
            Opcao("Lançamentos de receita", chkJournalEntryRevenues = new CheckBox { Visible = false });
            Opcao("Centro de custo no lançamento contábil", chkCenterCostForJournalEntries = new CheckBox { Visible = false });
            Opcao("Alterar no documento do retorno", AllowChangeOnDocumentCheck = new CheckBox { Visible = false });
            NovaLinha();
            Campo("Dimensão 1", cboOcrCode = new ComboBox { Visible = false }, lblOcrCode = new StaticText { Visible = false });
            Campo("Dimensão 2", cboOcrCode2 = new ComboBox { Visible = false }, lblOcrCode2 = new StaticText { Visible = false });
            Campo("Dimensão 3", cboOcrCode3 = new ComboBox { Visible = false }, lblOcrCode3 = new StaticText { Visible = false });
            Campo("Dimensão 4", cboOcrCode4 = new ComboBox { Visible = false }, lblOcrCode4 = new StaticText { Visible = false });
            Campo("Dimensão 5", cboOcrCode5 = new ComboBox { Visible = false }, lblOcrCode5 = new StaticText { Visible = false });

            Aba(tblContract, tblFile = new DevExpress.XtraTab.XtraTabPage(), "Arquivos");
            tabControl1 = Abas();
            Aba(tabControl1, tabArquivo = new DevExpress.XtraTab.XtraTabPage(), "Remessa e Retorno");
            Campo("Diretório da Remessa", txtDirectoryRemittance = new EditText(), escolha: cmdDirectoryRemittence = new ChooseButton());
            cmdDirectoryRemittence.Click += cmdDirectoryRemittance_Click;
            Campo("Diretório do Retorno", txtDirectoryReturn = new EditText(), escolha: cmdDirectoryReturn = new ChooseButton());
            cmdDirectoryReturn.Click += cmdDirectoryReturn_Click;
            Campo("Filtro dos Arquivos de Retorno", filterToIdentifyReturnFilesEdit = new EditText());
            Campo("Layout de Remessa", cboLayoutRemittance = new ComboBox());
            Campo("Layout de Retorno", cboLayoutReturn = new ComboBox());
            Campo("Sequência da Remessa", txtSequencialRemittance = new EditText());
            Campo("Nome do Arquivo", txtRemittanceFileName = new EditText(), lblFileName = new StaticText());
            txtRemittanceFileName.Validated += txtFileName_Validated;
            Campo("Próximo Arquivo", txtNextFileName = new EditText { ReadOnly = true }, lblNextFileName = new StaticText());
            Campo("Parcela Fechada", cboInstallmentClosedBeahavior = new ComboBox(), installmentClosedBeahaviorStatic = new StaticText());
            Conta("Item de Adiantamento", txtAdvanceItemCode = new EditTextButton(), edittxtAdvanceItemDesc = new EditTextButton(), staticText31 = new StaticText());
            Campo("Data da Baixa no Retorno", cbTipoDataDaBaixaRetorno = new ComboBox(), staticText30 = new StaticText());
            Opcao("Gerar a remessa automaticamente", chkUseGenerateAutomaticRemittance = new CheckBox());
            Opcao("Processar o retorno automaticamente", chkUseProcessAutomaticReturn = new CheckBox());
            Opcao("Validar a diferença de valor no retorno", CheckValueOfBoeDiffOfReturnCheckBox = new CheckBox());
            Opcao("Registro da nota fiscal na remessa", chkGerarRegistroNotaFiscalNaRemessa = new CheckBox());
            Opcao("Validar a remessa", chkExecutarValidacaoRemessa = new CheckBox());
            Opcao("Não validar arquivo de outro contrato", chkNaoValidarArquivoImportadoOutroContrato = new CheckBox());
            Opcao("Atualizar a linha digitável no retorno", chkAtualizarLinhaDigitavelNoRetorno = new CheckBox());
            Opcao("Gerar CSV de e-mails dos clientes", chkGerarArquivoCsvEmailClienteRemessa = new CheckBox());
            Campo("Diretório do CSV", diretorioParaArquivoCsvEmailClienteRemessaEdit = new EditText(),
                diretorioParaArquivoCsvEmailClienteRemessaStatic = new StaticText(), cmdGerarArquivoCsvEmailClienteRemessa = new ChooseButton());
            Opcao("Identificação do cliente no banco pelo documento", chkBuscarIdentificacaoClienteNoBancoNoDocumento = new CheckBox());
            Botao("Identificação do Cliente no Banco", cmdCustomerIdBank = new Button { Visible = false });
            Grupo(gbDebitoAutomatico = new GroupBox { Visible = false }, "Débito Automático", 2, () =>
            {
                Campo("Identificador do Débito", tipoIdentificadorDebitoCcCombo = new ComboBox(), staticText22 = new StaticText());
                Campo("Diretório do Retorno", DiretorioParaRetornoDeDebitoCcEdit = new EditText(), escolha: cmdDiretoricoRetornoDebitoCc = new ChooseButton());
                Campo("Filtro dos Arquivos", FiltroParaArquivoDeDebitoCcEdit = new EditText(), staticText21 = new StaticText());
                Opcao("Validar o cadastro na remessa", chkValidarCadastroNaRemessaDebitoCc = new CheckBox());
            });
            Opcao("Integração com VAN por API", chkIntegracaoVanApi = new CheckBox());
            Campo("VAN", cbVanApiCodigo = new ComboBox(), vanApiCodigoLb = new StaticText());
            Opcao("Não salvar a remessa no diretório", chkVanApiNaoSalvarArquivoRemessaDiretorio = new CheckBox());
            Opcao("Buscar o retorno pelo nome exato", checkBoxBuscarPeloNomeExato = new CheckBox());
            Campo("Sugestão do Nome da Remessa", lblSugestaoNomeRemessa = new EditText(), txtSugestaoNomeRemessa = new StaticText());
            Campo("Nome do Arquivo de Remessa", lblNomeArquivoRemessaVan = new EditText(), txtNomeArquivoRemessaVan = new StaticText());
            Campo("Nome do Arquivo de Retorno", lblNomeArquivoRetornoVan = new EditText(), txtNomeArquivoRetornoVan = new StaticText());

            Aba(tabControl1, tabApi = new DevExpress.XtraTab.XtraTabPage(), "API");
            Opcao("Registrar o boleto online (API)", chkRegistrarBoletoOnlineApi = new CheckBox());
            chkRegistrarBoletoOnlineApi.CheckedChanged += (sender, e) => ExibirEsconderGrupoDeParametroApi(chkRegistrarBoletoOnlineApi.Checked);
            Campo("Versão da API", cbVersaoApi = new ComboBox(), lbVersaoApi = new StaticText());
            Campo("Ambiente", cbTipoAmbienteApi = new ComboBox(), lbTipoAmbienteApi = new StaticText());
            Grupo(gbParamApi = new GroupBox(), "Parâmetros da API", 6, () =>
            {
                Campo("Chave de Autenticação 1", edChaveAutenticacao1Api = new EditText(), lbChaveAutenticacao1Api = new StaticText());
                Campo("Chave de Autenticação 2", edChaveAutenticacao2Api = new EditText(), lbChaveAutenticacao2Api = new StaticText());
                Campo("Chave de Autenticação 3", edChaveAutenticacao3Api = new EditText(), lbChaveAutenticacao3Api = new StaticText());
                Campo("URL do Token", edUrlTokenApi = new EditText(), lbUrlToken = new StaticText());
                Campo("URL de Registro", edUrlRegistroBoletoApi = new EditText(), lbUrlRegistroBoleto = new StaticText());
                Campo("Validade do Token", edValidadeTokenApi = new EditText(), lbValidadeToken = new StaticText());
                Campo("Token", edTokenApi = new EditMemo(), lbToken = new StaticText());
                Campo("Certificado", cbCertificadoApi = new ComboBox(), lbCertificado = new StaticText());
                Opcao("Habilitar web hook", chkHabilitarWebHook = new CheckBox());
                Campo("Versão do Web Hook", cbVersaoWebHook = new ComboBox(), lbVersaoWebHook = new StaticText());
                NovaLinha();
                Botao("Parâmetros", cmdParametrosApi = new Button());
                Botao("Bandeiras de Cartão", cmdConfiguracaoBandeiraCartao = new Button());
                Botao("Testar o Registro", cmdTesteBoletoApi = new Button());
                Botao("Credenciar", cmdCredenciar = new Button());
            });

            Aba(tblContract, tbRemittanceAction = new DevExpress.XtraTab.XtraTabPage(), "Ações da Remessa");
            splitContainer1 = new System.Windows.Forms.SplitContainer { Dock = System.Windows.Forms.DockStyle.Fill };
            tbRemittanceAction.Controls.Add(splitContainer1);
            splitContainer1.Panel1.Controls.Add(grdActions = new DataGrid { Dock = System.Windows.Forms.DockStyle.Fill });
            splitContainer1.Panel2.Controls.Add(grdStatus = new DataGrid { Dock = System.Windows.Forms.DockStyle.Fill });
            grdActions.MainView = ViewActions = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grdActions };
            grdStatus.MainView = ViewStatus = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grdStatus };
            ViewActions.FocusedRowChanged += ViewActions_FocusedRowChanged;

            Aba(tblContract, parametersPage = new DevExpress.XtraTab.XtraTabPage(), "Parâmetros do Retorno");
            Opcao("Não contabilizar o retorno", chkReturnNotAccounting = new CheckBox());
            Opcao("Contabilizar pela conta bancária do retorno", chkPostReturnAccount = new CheckBox());
            Opcao("Baixar o CR na conta do retorno", chkBaixarCrNaContaDoRetorno = new CheckBox());
            Opcao("Não considerar a configuração de moedas", chkNaoConsiderarConfiguracaoMoedas = new CheckBox());
            Opcao("Não contabilizar o abatimento", chkNaoContabilizarAbatimentoNoRetorno = new CheckBox());
            Opcao("Não contabilizar o desconto", chkNaoContabilizarDescontoNoRetorno = new CheckBox());
            Opcao("Definir a data de crédito no retorno", chkPermitirDefinirDataCreditoNoRetorno = new CheckBox());
            Opcao("Somar a tarifa ao valor do crédito", chkAddBankRateToTheAmountOfCredit = new CheckBox());
            Opcao("Não lançar ocorrência de desconto sem valor", chkProcessDiscountOcurrenceWithNoValue = new CheckBox());
            Opcao("Não contabilizar a tarifa bancária", chkNotAccountExpense = new CheckBox());
            Opcao("Não processar baixa sem pagamento", notProcessOcurrenceWithoutPaymentCheckBox = new CheckBox());
            Opcao("Baixa paga com cheque é sempre paga", chkDownPaymentWithCheckIsAlwaysPaid = new CheckBox());
            NovaLinha();
            Conta("Conta de Multa e Juros", txtAccountFineInterest = new EditTextButton(), txtAccountFineInterestName = new EditTextButton(), lblAccountFineInterest = new StaticText());
            Conta("Conta de Desconto Padrão", txtAccountStandardDiscount = new EditTextButton(), txtAccountStandardDiscountName = new EditTextButton(), lblAccountStandardDiscount = new StaticText());

            cmdOK = new Button { Text = "OK", Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left };
            cmdOK.SetBounds(8, 648, 86, 24);
            cmdOK.Click += cmdOK_Click;
            Controls.Add(cmdOK);
            cmdCancel = new Button { Text = "Cancelar", Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left };
            cmdCancel.SetBounds(100, 648, 86, 24);
            cmdCancel.Click += cmdCancel_Click;
            Controls.Add(cmdCancel);
            chkChangeBoeBeneficiary.CheckedChanged += (sender, e) => SetVisibleIdentificationBoeBeneficiary(chkChangeBoeBeneficiary.Checked);
            remittanceAccountCheckBox.CheckedChanged += remittanceAccountCheckBox_CheckedChanged;
        }

        private const int LarguraDaColuna = 390;
        private const int AlturaDaLinha = 26;
        private System.Windows.Forms.Control _painel;
        private int _coluna;
        private int _topo;

        private void Aba(DevExpress.XtraTab.XtraTabControl abas, DevExpress.XtraTab.XtraTabPage pagina, string titulo)
        {
            pagina.Text = titulo;
            pagina.AutoScroll = true;
            abas.TabPages.Add(pagina);
            _painel = pagina;
            _coluna = 0;
            _topo = 8;
        }

        private TabControl Abas()
        {
            var abas = new TabControl { Dock = System.Windows.Forms.DockStyle.Fill };
            _painel.Controls.Add(abas);
            return abas;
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
        /// A label and its field in the next cell; a chooser (...) sits at the field's right.
        /// </summary>
        private void Campo(string titulo, System.Windows.Forms.Control campo, StaticText rotulo = null,
            System.Windows.Forms.Control escolha = null)
        {
            rotulo = rotulo ?? new StaticText();
            rotulo.Text = titulo;
            rotulo.LinkedTo = campo;
            rotulo.AutoSize = false;
            Celula(rotulo, 0, 3, 160, 18);
            Celula(campo, 164, 0, escolha == null ? 214 : 190);
            if (escolha != null) Celula(escolha, 356, 0, 22);
            Proxima();
        }

        /// <summary>
        /// An account's code and name side by side, both searching the ledger accounts.
        /// </summary>
        private void Conta(string titulo, EditTextButton codigo, EditTextButton nome, StaticText rotulo = null)
        {
            NovaLinha();
            rotulo = rotulo ?? new StaticText();
            rotulo.Text = titulo;
            rotulo.LinkedTo = codigo;
            rotulo.AutoSize = false;
            Celula(rotulo, 0, 3, 160, 18);
            Celula(codigo, 164, 0, 214);
            Proxima();
            Celula(nome, 0, 0, 378);
            Proxima();
            NovaLinha();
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
        /// A text of several lines across the page, with the button that edits it at its right.
        /// </summary>
        private void Texto(string titulo, System.Windows.Forms.Control texto, ChooseButton escolha)
        {
            NovaLinha();
            var rotulo = new StaticText { Text = titulo, LinkedTo = texto, AutoSize = false };
            Celula(rotulo, 0, 3, 160, 18);
            Celula(texto, 164, 0, 2 * LarguraDaColuna + 190, texto is EditMemo ? 3 * AlturaDaLinha - 6 : 20);
            Celula(escolha, 2 * LarguraDaColuna + 358, 0, 22);
            _topo += texto is EditMemo ? 3 * AlturaDaLinha : AlturaDaLinha;
        }

        private void Grade(DataGrid grade, DevExpress.XtraGrid.Views.Grid.GridView visao, int altura)
        {
            NovaLinha();
            grade.MainView = visao;
            visao.GridControl = grade;
            Celula(grade, 0, 0, 3 * LarguraDaColuna - 12, altura);
            _topo += altura + 6;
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
