using MeldeVel.UI.ConciliacaoDeCartao.Contratos;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos {

    partial class ContratoDeCartaoForm : Nampula.UI.Form {
        private void InitializeComponent() {            
            codigoStatic = new Nampula.UI.StaticText();
            codigoEdit = new Nampula.UI.EditText();
            descricaoEdit = new Nampula.UI.EditText();
            dataStatic = new Nampula.UI.StaticText();
            dataEdit = new Nampula.UI.EditDateTime();
            tblContract = new Nampula.UI.TabControl();
            tabGeral = new DevExpress.XtraTab.XtraTabPage();
            staticText12 = new Nampula.UI.StaticText();
            cbOrigemNumeroDoComprovante = new Nampula.UI.ComboBoxSimple();
            cmdFiliais = new Nampula.UI.Button();
            chkRemoverZeroEsquerdaComprovante = new Nampula.UI.CheckBox();
            chkConciliacaoConsolidada = new Nampula.UI.CheckBox();
            chkDepositoNaContaInformadaNoArquivo = new Nampula.UI.CheckBox();
            IdentificarComprovantePorCombo = new Nampula.UI.ComboBoxSimple();
            statusCombo = new Nampula.UI.ComboBoxSimple();
            origemContaCombo = new Nampula.UI.ComboBoxSimple();
            staticText7 = new Nampula.UI.StaticText();
            staticText2 = new Nampula.UI.StaticText();
            staticText1 = new Nampula.UI.StaticText();
            matrizCombo = new Nampula.UI.ComboBoxSimple();
            filialCombo = new Nampula.UI.ComboBoxSimple();
            staticText11 = new Nampula.UI.StaticText();
            filialStatic = new Nampula.UI.StaticText();
            descriptionStatic = new Nampula.UI.StaticText();
            operadoraCombo = new Nampula.UI.ComboBoxSimple();
            lblOperadora = new Nampula.UI.StaticText();
            codigoLojaEdit = new Nampula.UI.EditText();
            variacaoParaConciliacaoManualEdit = new Nampula.UI.EditText();
            numeroDoContratoEdit = new Nampula.UI.EditText();
            lblLoja = new Nampula.UI.StaticText();
            staticText9 = new Nampula.UI.StaticText();
            lblAccount = new Nampula.UI.StaticText();
            gbContabilizacao = new Nampula.UI.GroupBox();
            linkedButton9 = new Nampula.UI.LinkedButton();
            linkedButton8 = new Nampula.UI.LinkedButton();
            linkedButton7 = new Nampula.UI.LinkedButton();
            linkedButton6 = new Nampula.UI.LinkedButton();
            linkedButton5 = new Nampula.UI.LinkedButton();
            linkedButton4 = new Nampula.UI.LinkedButton();
            linkedButton3 = new Nampula.UI.LinkedButton();
            linkedButton2 = new Nampula.UI.LinkedButton();
            linkedButton1 = new Nampula.UI.LinkedButton();
            staticText6 = new Nampula.UI.StaticText();
            contaComissaoNomeEdit = new Nampula.UI.EditTextButton();
            lblAcctCodeBank = new Nampula.UI.StaticText();
            staticText28 = new Nampula.UI.StaticText();
            contaCompensacaoNomeEdit = new Nampula.UI.EditTextButton();
            contaAluguelNomeEdit = new Nampula.UI.EditTextButton();
            contaAjusteCreditoNomeEdit = new Nampula.UI.EditTextButton();
            staticText8 = new Nampula.UI.StaticText();
            staticText5 = new Nampula.UI.StaticText();
            staticText29 = new Nampula.UI.StaticText();
            lblAccountIOF = new Nampula.UI.StaticText();
            contaAjusteDebitoNomeEdit = new Nampula.UI.EditTextButton();
            contaProvisaoNomeEdit = new Nampula.UI.EditTextButton();
            contaBancoNomeEdit = new Nampula.UI.EditTextButton();
            lblAccountTax = new Nampula.UI.StaticText();
            contaCancelamentoNomeEdit = new Nampula.UI.EditTextButton();
            contaAntecipacaoNomeEdit = new Nampula.UI.EditTextButton();
            lblAccountDiscount = new Nampula.UI.StaticText();
            chkHabilitarCentrosDeCustos = new Nampula.UI.CheckBox();
            chk_HabilitaCentroDeCustoAjuste = new Nampula.UI.CheckBox();
            lblCentroDeCustoAjuste5 = new Nampula.UI.StaticText();
            cbCentroDeCustosAjuste5 = new Nampula.UI.ComboBox();
            lblCentroDeCustoAjuste4 = new Nampula.UI.StaticText();
            cbCentroDeCustosAjuste4 = new Nampula.UI.ComboBox();
            lblCentroDeCustoAjuste3 = new Nampula.UI.StaticText();
            cbCentroDeCustosAjuste3 = new Nampula.UI.ComboBox();
            lblCentroDeCustoAjuste2 = new Nampula.UI.StaticText();
            cbCentroDeCustosAjuste2 = new Nampula.UI.ComboBox();
            lblCentroDeCustoAjuste1 = new Nampula.UI.StaticText();
            cbCentroDeCustosAjuste = new Nampula.UI.ComboBox();
            cbCentroDeCustos5 = new Nampula.UI.ComboBox();
            lblCentroCustos5 = new Nampula.UI.StaticText();
            cbCentroDeCustos4 = new Nampula.UI.ComboBox();
            lblCentroCustos4 = new Nampula.UI.StaticText();
            cbCentroDeCustos3 = new Nampula.UI.ComboBox();
            lblCentroCustos3 = new Nampula.UI.StaticText();
            cbCentroDeCustos2 = new Nampula.UI.ComboBox();
            lblCentroCustos2 = new Nampula.UI.StaticText();
            cbCentroDeCustos1 = new Nampula.UI.ComboBox();
            lblCentroCustos1 = new Nampula.UI.StaticText();
            chkGravarNrComprovanteLcmDeposito = new Nampula.UI.CheckBox();
            chkValidarValoresConciliacaoAutomatica = new Nampula.UI.CheckBox();
            chkUsarDataTransacaoCartao = new Nampula.UI.CheckBox();
            tabWebService = new DevExpress.XtraTab.XtraTabPage();
            gbWebService = new Nampula.UI.GroupBox();
            cboLayoutWebService = new Nampula.UI.ComboBoxSimple();
            wsSenhaStatic = new Nampula.UI.StaticText();
            wsSenhaEdit = new Nampula.UI.EditText();
            cmdAtualizarUrl = new Nampula.UI.Button();
            wsUsuarioStatic = new Nampula.UI.StaticText();
            wsUsuarioEdit = new Nampula.UI.EditText();
            staticText10 = new Nampula.UI.StaticText();
            wsUrlStatic = new Nampula.UI.StaticText();
            wsUrlEdit = new Nampula.UI.EditText();
            wsChaveAutorizacaoEncryptedDataStatic = new Nampula.UI.StaticText();
            wsChaveAutorizacaoEncryptedDataEdit = new Nampula.UI.EditText();
            wsChaveAutorizacaoRawDataStatic = new Nampula.UI.StaticText();
            wsChaveAutorizacaoRawDataEdit = new Nampula.UI.EditText();
            wsChaveDeAutorizacaoStatic = new Nampula.UI.StaticText();
            wsChaveDeAutorizacaoEdit = new Nampula.UI.EditText();
            cmdSolicitarAutorizacao = new Nampula.UI.Button();
            tabConfiguracao = new DevExpress.XtraTab.XtraTabPage();
            accountDeterminationTabControl = new Nampula.UI.TabControl();
            tabProdutos = new DevExpress.XtraTab.XtraTabPage();
            grdProdutos = new Nampula.UI.DataGrid();
            ViewProdutos = new DevExpress.XtraGrid.Views.Grid.GridView();
            cmdCarregaProduto = new Nampula.UI.Button();
            panel2 = new System.Windows.Forms.Panel();
            btAdicionarTaxaParcelamento = new Nampula.UI.Button();
            cmdRemoveProduto = new Nampula.UI.Button();
            companiesStatic = new Nampula.UI.StaticText();
            tabLayouts = new DevExpress.XtraTab.XtraTabPage();
            cmdCarregaTipoExtrato = new Nampula.UI.Button();
            panel1 = new System.Windows.Forms.Panel();
            staticText3 = new Nampula.UI.StaticText();
            grdTipoDeExtrato = new Nampula.UI.DataGrid();
            ViewTipoDeExtrato = new DevExpress.XtraGrid.Views.Grid.GridView();
            tabPontosDeVenda = new DevExpress.XtraTab.XtraTabPage();
            panel3 = new System.Windows.Forms.Panel();
            cmdRemoverPv = new Nampula.UI.Button();
            staticText4 = new Nampula.UI.StaticText();
            grdPontoDeVenda = new Nampula.UI.DataGrid();
            ViewPontoDeVenda = new DevExpress.XtraGrid.Views.Grid.GridView();
            tabMaisConfiguracoes = new DevExpress.XtraTab.XtraTabPage();
            cbFormaDePagamento = new Nampula.UI.ComboBoxSimple();
            lbFormaDePagamento = new Nampula.UI.StaticText();
            cbCartao = new Nampula.UI.ComboBoxSimple();
            lbCartaoDeCredito = new Nampula.UI.StaticText();
            chkUsarProjetoDoEquipamento = new Nampula.UI.CheckBox();
            chkGerarLcmAgrupadoComprovanteCartao = new Nampula.UI.CheckBox();
            chkContasReceberAgrupado = new Nampula.UI.CheckBox();
            cmdCriarTabMovVenda = new Nampula.UI.Button();
            chkGerarComprovanteCartao = new Nampula.UI.CheckBox();
            gbContabilizacaoAlternativa = new Nampula.UI.GroupBox();
            cmdOK = new Nampula.UI.Button();
            cmdCancel = new Nampula.UI.Button();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            cmdReplicar = new Nampula.UI.Button();
            cmdLog = new Nampula.UI.Button();
            contaProvisaoEdit = new Nampula.UI.EditTextButton();
            contaBancoEdit = new Nampula.UI.EditTextButton();
            contaComissaoEdit = new Nampula.UI.EditTextButton();
            contaCancelamentoEdit = new Nampula.UI.EditTextButton();
            contaAntecipacaoEdit = new Nampula.UI.EditTextButton();
            contaAjusteDebitoEdit = new Nampula.UI.EditTextButton();
            contaAjusteCreditoEdit = new Nampula.UI.EditTextButton();
            contaAluguelEdit = new Nampula.UI.EditTextButton();
            contaCompensacaoEdit = new Nampula.UI.EditTextButton();
            ((System.ComponentModel.ISupportInitialize)(codigoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(descricaoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tblContract)).BeginInit();
            tblContract.SuspendLayout();
            tabGeral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cbOrigemNumeroDoComprovante.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(IdentificarComprovantePorCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(statusCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(origemContaCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(matrizCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(filialCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(operadoraCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(codigoLojaEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(variacaoParaConciliacaoManualEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numeroDoContratoEdit.Properties)).BeginInit();
            gbContabilizacao.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(contaComissaoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaCompensacaoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAluguelNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAjusteCreditoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAjusteDebitoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaProvisaoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaBancoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaCancelamentoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAntecipacaoNomeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustosAjuste5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustosAjuste4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustosAjuste3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustosAjuste2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustosAjuste.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustos5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustos4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustos3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustos2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCentroDeCustos1.Properties)).BeginInit();
            tabWebService.SuspendLayout();
            gbWebService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cboLayoutWebService.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(wsSenhaEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(wsUsuarioEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(wsUrlEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(wsChaveAutorizacaoEncryptedDataEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(wsChaveAutorizacaoRawDataEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(wsChaveDeAutorizacaoEdit.Properties)).BeginInit();
            tabConfiguracao.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(accountDeterminationTabControl)).BeginInit();
            accountDeterminationTabControl.SuspendLayout();
            tabProdutos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdProdutos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewProdutos)).BeginInit();
            panel2.SuspendLayout();
            tabLayouts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdTipoDeExtrato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewTipoDeExtrato)).BeginInit();
            tabPontosDeVenda.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdPontoDeVenda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewPontoDeVenda)).BeginInit();
            tabMaisConfiguracoes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cbFormaDePagamento.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCartao.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaProvisaoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaBancoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaComissaoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaCancelamentoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAntecipacaoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAjusteDebitoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAjusteCreditoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaAluguelEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(contaCompensacaoEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // codigoStatic
            // 
            codigoStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            codigoStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            codigoStatic.LinkedTo = codigoEdit;
            codigoStatic.Location = new System.Drawing.Point(9, 6);
            codigoStatic.Name = "codigoStatic";
            codigoStatic.Size = new System.Drawing.Size(172, 17);
            codigoStatic.TabIndex = 0;
            codigoStatic.Text = "Código";
            // 
            // codigoEdit
            // 
            codigoEdit.DataSourceInformation = null;
            codigoEdit.DataType = Nampula.UI.BoDataType.Texto;
            codigoEdit.Enabled = false;
            codigoEdit.Location = new System.Drawing.Point(181, 6);
            codigoEdit.Name = "codigoEdit";
            codigoEdit.Properties.AllowMouseWheel = false;
            codigoEdit.Properties.Appearance.BackColor = System.Drawing.Color.White;
            codigoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            codigoEdit.Properties.Appearance.Options.UseBackColor = true;
            codigoEdit.Properties.Appearance.Options.UseFont = true;
            codigoEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            codigoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            codigoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoEdit.Properties.AutoHeight = false;
            codigoEdit.Properties.DisplayFormat.FormatString = "n0";
            codigoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoEdit.Properties.EditFormat.FormatString = "n0";
            codigoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoEdit.Properties.Mask.EditMask = "n0";
            codigoEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            codigoEdit.Properties.ReadOnly = true;
            codigoEdit.Size = new System.Drawing.Size(69, 17);
            codigoEdit.TabIndex = 1;
            // 
            // descricaoEdit
            // 
            descricaoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            descricaoEdit.DataSourceInformation = null;
            descricaoEdit.Location = new System.Drawing.Point(180, 43);
            descricaoEdit.Name = "descricaoEdit";
            descricaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            descricaoEdit.Properties.Appearance.Options.UseFont = true;
            descricaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            descricaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            descricaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            descricaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            descricaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            descricaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            descricaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            descricaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            descricaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            descricaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            descricaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            descricaoEdit.Properties.AutoHeight = false;
            descricaoEdit.Properties.DisplayFormat.FormatString = "n0";
            descricaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            descricaoEdit.Properties.EditFormat.FormatString = "n0";
            descricaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            descricaoEdit.Size = new System.Drawing.Size(510, 17);
            descricaoEdit.TabIndex = 7;
            // 
            // dataStatic
            // 
            dataStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            dataStatic.LinkedTo = dataEdit;
            dataStatic.Location = new System.Drawing.Point(9, 60);
            dataStatic.Name = "dataStatic";
            dataStatic.Size = new System.Drawing.Size(171, 20);
            dataStatic.TabIndex = 8;
            dataStatic.Text = "Data";
            // 
            // dataEdit
            // 
            dataEdit.DataSourceInformation = null;
            dataEdit.EditValue = null;
            dataEdit.Location = new System.Drawing.Point(180, 60);
            dataEdit.Name = "dataEdit";
            dataEdit.Properties.Appearance.Options.UseFont = true;
            dataEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            dataEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            dataEdit.Properties.Mask.ShowPlaceHolders = false;
            dataEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataEdit.Size = new System.Drawing.Size(124, 20);
            dataEdit.TabIndex = 9;
            // 
            // tblContract
            // 
            tblContract.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tblContract.AppearancePage.Header.Options.UseTextOptions = true;
            tblContract.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            tblContract.Location = new System.Drawing.Point(1, 2);
            tblContract.Name = "tblContract";
            tblContract.SelectedTabPage = tabGeral;
            tblContract.Size = new System.Drawing.Size(993, 593);
            tblContract.TabIndex = 4;
            tblContract.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { tabGeral, tabWebService, tabConfiguracao, tabMaisConfiguracoes });
            tblContract.TabPageWidth = 100;
            // 
            // tabGeral
            // 
            tabGeral.Appearance.PageClient.BackColor = System.Drawing.SystemColors.ControlLight;
            tabGeral.Appearance.PageClient.Options.UseBackColor = true;
            tabGeral.Controls.Add(staticText12);
            tabGeral.Controls.Add(cbOrigemNumeroDoComprovante);
            tabGeral.Controls.Add(cmdFiliais);
            tabGeral.Controls.Add(chkRemoverZeroEsquerdaComprovante);
            tabGeral.Controls.Add(chkConciliacaoConsolidada);
            tabGeral.Controls.Add(chkDepositoNaContaInformadaNoArquivo);
            tabGeral.Controls.Add(dataEdit);
            tabGeral.Controls.Add(IdentificarComprovantePorCombo);
            tabGeral.Controls.Add(statusCombo);
            tabGeral.Controls.Add(origemContaCombo);
            tabGeral.Controls.Add(staticText7);
            tabGeral.Controls.Add(staticText2);
            tabGeral.Controls.Add(staticText1);
            tabGeral.Controls.Add(matrizCombo);
            tabGeral.Controls.Add(filialCombo);
            tabGeral.Controls.Add(staticText11);
            tabGeral.Controls.Add(filialStatic);
            tabGeral.Controls.Add(descriptionStatic);
            tabGeral.Controls.Add(descricaoEdit);
            tabGeral.Controls.Add(dataStatic);
            tabGeral.Controls.Add(codigoEdit);
            tabGeral.Controls.Add(operadoraCombo);
            tabGeral.Controls.Add(codigoStatic);
            tabGeral.Controls.Add(lblOperadora);
            tabGeral.Controls.Add(codigoLojaEdit);
            tabGeral.Controls.Add(variacaoParaConciliacaoManualEdit);
            tabGeral.Controls.Add(numeroDoContratoEdit);
            tabGeral.Controls.Add(lblLoja);
            tabGeral.Controls.Add(staticText9);
            tabGeral.Controls.Add(lblAccount);
            tabGeral.Controls.Add(gbContabilizacao);
            tabGeral.Controls.Add(chkGravarNrComprovanteLcmDeposito);
            tabGeral.Controls.Add(chkValidarValoresConciliacaoAutomatica);
            tabGeral.Controls.Add(chkUsarDataTransacaoCartao);
            tabGeral.Name = "tabGeral";
            tabGeral.Padding = new System.Windows.Forms.Padding(3);
            tabGeral.Size = new System.Drawing.Size(991, 568);
            tabGeral.TabPageWidth = 70;
            tabGeral.Text = "Geral";
            // 
            // staticText12
            // 
            staticText12.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText12.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText12.LinkedTo = cbOrigemNumeroDoComprovante;
            staticText12.Location = new System.Drawing.Point(11, 194);
            staticText12.Name = "staticText12";
            staticText12.Size = new System.Drawing.Size(169, 17);
            staticText12.TabIndex = 22;
            staticText12.Text = "Usar Número do Comprovante";
            // 
            // cbOrigemNumeroDoComprovante
            // 
            cbOrigemNumeroDoComprovante.DataSourceInformation = null;
            cbOrigemNumeroDoComprovante.Location = new System.Drawing.Point(180, 194);
            cbOrigemNumeroDoComprovante.Name = "cbOrigemNumeroDoComprovante";
            cbOrigemNumeroDoComprovante.Properties.Appearance.Options.UseFont = true;
            cbOrigemNumeroDoComprovante.Properties.AutoHeight = false;
            cbOrigemNumeroDoComprovante.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbOrigemNumeroDoComprovante.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cbOrigemNumeroDoComprovante.Size = new System.Drawing.Size(141, 17);
            cbOrigemNumeroDoComprovante.TabIndex = 36;
            // 
            // cmdFiliais
            // 
            cmdFiliais.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdFiliais.Location = new System.Drawing.Point(890, 130);
            cmdFiliais.Name = "cmdFiliais";
            cmdFiliais.Size = new System.Drawing.Size(80, 23);
            cmdFiliais.TabIndex = 21;
            cmdFiliais.Text = "Filiais";
            cmdFiliais.ToolTip = "Filiais vinculadas ao contrato";
            // 
            // chkRemoverZeroEsquerdaComprovante
            // 
            chkRemoverZeroEsquerdaComprovante.AutoSize = true;
            chkRemoverZeroEsquerdaComprovante.DataSourceInformation = null;
            chkRemoverZeroEsquerdaComprovante.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkRemoverZeroEsquerdaComprovante.Location = new System.Drawing.Point(327, 175);
            chkRemoverZeroEsquerdaComprovante.Name = "chkRemoverZeroEsquerdaComprovante";
            chkRemoverZeroEsquerdaComprovante.Size = new System.Drawing.Size(244, 17);
            chkRemoverZeroEsquerdaComprovante.TabIndex = 24;
            chkRemoverZeroEsquerdaComprovante.Text = "Remover zeros esquerda do Nº Comprovante";
            chkRemoverZeroEsquerdaComprovante.UseVisualStyleBackColor = true;
            // 
            // chkConciliacaoConsolidada
            // 
            chkConciliacaoConsolidada.AutoSize = true;
            chkConciliacaoConsolidada.DataSourceInformation = null;
            chkConciliacaoConsolidada.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConciliacaoConsolidada.Location = new System.Drawing.Point(327, 158);
            chkConciliacaoConsolidada.Name = "chkConciliacaoConsolidada";
            chkConciliacaoConsolidada.Size = new System.Drawing.Size(140, 17);
            chkConciliacaoConsolidada.TabIndex = 20;
            chkConciliacaoConsolidada.Text = "Conciliação Consolidada";
            chkConciliacaoConsolidada.UseVisualStyleBackColor = true;
            // 
            // chkDepositoNaContaInformadaNoArquivo
            // 
            chkDepositoNaContaInformadaNoArquivo.AutoSize = true;
            chkDepositoNaContaInformadaNoArquivo.DataSourceInformation = null;
            chkDepositoNaContaInformadaNoArquivo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkDepositoNaContaInformadaNoArquivo.Location = new System.Drawing.Point(327, 139);
            chkDepositoNaContaInformadaNoArquivo.Name = "chkDepositoNaContaInformadaNoArquivo";
            chkDepositoNaContaInformadaNoArquivo.Size = new System.Drawing.Size(218, 17);
            chkDepositoNaContaInformadaNoArquivo.TabIndex = 27;
            chkDepositoNaContaInformadaNoArquivo.Text = "Depósito na conta informada no arquivo";
            chkDepositoNaContaInformadaNoArquivo.UseVisualStyleBackColor = true;
            // 
            // IdentificarComprovantePorCombo
            // 
            IdentificarComprovantePorCombo.DataSourceInformation = null;
            IdentificarComprovantePorCombo.Location = new System.Drawing.Point(181, 174);
            IdentificarComprovantePorCombo.Name = "IdentificarComprovantePorCombo";
            IdentificarComprovantePorCombo.Properties.Appearance.Options.UseFont = true;
            IdentificarComprovantePorCombo.Properties.AutoHeight = false;
            IdentificarComprovantePorCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            IdentificarComprovantePorCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            IdentificarComprovantePorCombo.Size = new System.Drawing.Size(140, 17);
            IdentificarComprovantePorCombo.TabIndex = 23;
            // 
            // statusCombo
            // 
            statusCombo.DataSourceInformation = null;
            statusCombo.Location = new System.Drawing.Point(181, 156);
            statusCombo.Name = "statusCombo";
            statusCombo.Properties.Appearance.Options.UseFont = true;
            statusCombo.Properties.AutoHeight = false;
            statusCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            statusCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            statusCombo.Size = new System.Drawing.Size(140, 17);
            statusCombo.TabIndex = 19;
            // 
            // origemContaCombo
            // 
            origemContaCombo.DataSourceInformation = null;
            origemContaCombo.Location = new System.Drawing.Point(181, 138);
            origemContaCombo.Name = "origemContaCombo";
            origemContaCombo.Properties.Appearance.Options.UseFont = true;
            origemContaCombo.Properties.AutoHeight = false;
            origemContaCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            origemContaCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            origemContaCombo.Size = new System.Drawing.Size(140, 17);
            origemContaCombo.TabIndex = 15;
            // 
            // staticText7
            // 
            staticText7.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText7.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText7.LinkedTo = IdentificarComprovantePorCombo;
            staticText7.Location = new System.Drawing.Point(11, 174);
            staticText7.Name = "staticText7";
            staticText7.Size = new System.Drawing.Size(170, 17);
            staticText7.TabIndex = 22;
            staticText7.Text = "Identificar Comprovante por";
            // 
            // staticText2
            // 
            staticText2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText2.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText2.LinkedTo = statusCombo;
            staticText2.Location = new System.Drawing.Point(11, 156);
            staticText2.Name = "staticText2";
            staticText2.Size = new System.Drawing.Size(170, 17);
            staticText2.TabIndex = 18;
            staticText2.Text = "Status do Contrato";
            // 
            // staticText1
            // 
            staticText1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText1.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText1.LinkedTo = origemContaCombo;
            staticText1.Location = new System.Drawing.Point(11, 138);
            staticText1.Name = "staticText1";
            staticText1.Size = new System.Drawing.Size(170, 17);
            staticText1.TabIndex = 14;
            staticText1.Text = "Origem das Contas Contábeis";
            // 
            // matrizCombo
            // 
            matrizCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            matrizCombo.DataSourceInformation = null;
            matrizCombo.Location = new System.Drawing.Point(180, 118);
            matrizCombo.Name = "matrizCombo";
            matrizCombo.Properties.Appearance.Options.UseFont = true;
            matrizCombo.Properties.AutoHeight = false;
            matrizCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            matrizCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            matrizCombo.Size = new System.Drawing.Size(510, 17);
            matrizCombo.TabIndex = 13;
            // 
            // filialCombo
            // 
            filialCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            filialCombo.DataSourceInformation = null;
            filialCombo.Location = new System.Drawing.Point(180, 98);
            filialCombo.Name = "filialCombo";
            filialCombo.Properties.Appearance.Options.UseFont = true;
            filialCombo.Properties.AutoHeight = false;
            filialCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            filialCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            filialCombo.Size = new System.Drawing.Size(510, 17);
            filialCombo.TabIndex = 13;
            // 
            // staticText11
            // 
            staticText11.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText11.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText11.LinkedTo = matrizCombo;
            staticText11.Location = new System.Drawing.Point(9, 118);
            staticText11.Name = "staticText11";
            staticText11.Size = new System.Drawing.Size(171, 17);
            staticText11.TabIndex = 12;
            staticText11.Text = "Empresa Matriz";
            // 
            // filialStatic
            // 
            filialStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            filialStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            filialStatic.LinkedTo = filialCombo;
            filialStatic.Location = new System.Drawing.Point(9, 98);
            filialStatic.Name = "filialStatic";
            filialStatic.Size = new System.Drawing.Size(171, 17);
            filialStatic.TabIndex = 12;
            filialStatic.Text = "Filial";
            // 
            // descriptionStatic
            // 
            descriptionStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            descriptionStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            descriptionStatic.LinkedTo = descricaoEdit;
            descriptionStatic.Location = new System.Drawing.Point(9, 43);
            descriptionStatic.Name = "descriptionStatic";
            descriptionStatic.Size = new System.Drawing.Size(171, 17);
            descriptionStatic.TabIndex = 6;
            descriptionStatic.Text = "Descrição";
            // 
            // operadoraCombo
            // 
            operadoraCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            operadoraCombo.DataSourceInformation = null;
            operadoraCombo.Location = new System.Drawing.Point(180, 80);
            operadoraCombo.Name = "operadoraCombo";
            operadoraCombo.Properties.Appearance.Options.UseFont = true;
            operadoraCombo.Properties.AutoHeight = false;
            operadoraCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            operadoraCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            operadoraCombo.Size = new System.Drawing.Size(510, 17);
            operadoraCombo.TabIndex = 11;
            // 
            // lblOperadora
            // 
            lblOperadora.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblOperadora.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lblOperadora.LinkedTo = operadoraCombo;
            lblOperadora.Location = new System.Drawing.Point(6, 80);
            lblOperadora.Name = "lblOperadora";
            lblOperadora.Size = new System.Drawing.Size(174, 17);
            lblOperadora.TabIndex = 10;
            lblOperadora.Text = "Operadora";
            // 
            // codigoLojaEdit
            // 
            codigoLojaEdit.DataSourceInformation = null;
            codigoLojaEdit.Location = new System.Drawing.Point(416, 25);
            codigoLojaEdit.Name = "codigoLojaEdit";
            codigoLojaEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            codigoLojaEdit.Properties.Appearance.Options.UseFont = true;
            codigoLojaEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoLojaEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoLojaEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoLojaEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoLojaEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoLojaEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            codigoLojaEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
            InitializeComponentPart6();
        }
    }
}
