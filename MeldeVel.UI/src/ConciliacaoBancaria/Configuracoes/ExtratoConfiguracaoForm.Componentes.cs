/*
 * Builds the form's layout: a configuration grid beside General, Categories and API tabs, with
 * button and editor handlers wired.
 */
using System;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public partial class ExtratoConfiguracaoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Every BeginInit and SuspendLayout runs before property setup and is matched by EndInit
        /// and ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            divisaoDeContrato = new SpliContainer();
            ckbExibirVinculadosParcelas = new CheckBox();
            gridDeConfiguracao = new DevExpress.XtraGrid.GridControl();
            viewDeConfiguracao = new DevExpress.XtraGrid.Views.Grid.GridView();
            paginasDeBanco = new TabControl();
            paginaEmAberto = new DevExpress.XtraTab.XtraTabPage();
            chkConsideraCodigoOperacao = new CheckBox();
            chk_ConsiderarFilialDaContaBancaria = new CheckBox();
            cmdContas = new Button();
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada = new CheckBox();
            chkPreencheRef1NumDocumento = new CheckBox();
            chkConcatenarCodigoLancamentoAoHistorico = new CheckBox();
            chkConcatenarCodigoHistoricoCategoriaLancamento = new CheckBox();
            cbVanApiCodigo = new ComboBox();
            chkPermitirImportarArquivosComMesmoNome = new CheckBox();
            chkIntegracaoVanApi = new CheckBox();
            chkBuscarArquivoRetornoPorNomeConfigurado = new CheckBox();
            txtTemplateNomeArquivoRetornoVan = new StaticText();
            lblTemplateNomeArquivoRetornoVan = new EditText();
            txtNomeArquivoRetornoEsperadoVan = new StaticText();
            lblNomeArquivoRetornoEsperadoVan = new EditText();
            staticText12 = new StaticText();
            filtroParaArquivoEdit = new EditText();
            selecionarDiretorioEdit = new ChooseButton();
            cbLayout = new ComboBox();
            diretorioRetornoEdit = new EditText();
            chkConcatenarHistoricoComNrDocumentoNoRetorno = new CheckBox();
            chkUsarAgenciaParaIdentificacaoDaContaBancaria = new CheckBox();
            chkConcatenarDescricaoHistoricoComplamentoExtrato = new CheckBox();
            chkAlterProjetoEDimensoesProcessamento = new CheckBox();
            chkPermitirAlterarOperacaoNoProcessamento = new CheckBox();
            chkPermitirAlteracaoNoProcessamento = new CheckBox();
            chkDefinirComoPadrao = new CheckBox();
            chkConciliacaoAutomatica = new CheckBox();
            chkProcessarPeloServico = new CheckBox();
            cbBancos = new ComboBoxSimple();
            staticText3 = new StaticText();
            staticText2 = new StaticText();
            staticText1 = new StaticText();
            paginaDeFinalidade = new DevExpress.XtraTab.XtraTabPage();
            gbContasDaCategoria = new GroupBox();
            gridDeContas = new DevExpress.XtraGrid.GridControl();
            viewDeContas = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridDeCategorias = new DevExpress.XtraGrid.GridControl();
            viewDeCategorias = new DevExpress.XtraGrid.Views.Grid.GridView();
            panel1 = new System.Windows.Forms.Panel();
            carregarFinalidadeDoBanocButton = new Button();
            tabPageApi = new DevExpress.XtraTab.XtraTabPage();
            cmdContasApi = new Button();
            chkHabilitarAutenticacaoApiPorContaBacaria = new CheckBox();
            gbParamApi = new GroupBox();
            staticText5 = new StaticText();
            cbCertificadoApi = new ComboBox();
            staticText4 = new StaticText();
            cmdParametroApi = new Button();
            edTokenApi = new EditMemo();
            cmdCredenciarApi = new Button();
            cmdTesteComunicacaoAPI = new Button();
            cbTipoAmbienteApi = new ComboBox();
            cbVersaoApi = new ComboBox();
            edUrlProcessoApi = new EditText();
            lbTipoAmbienteApi = new StaticText();
            lbCertificado = new StaticText();
            lbVersaoApi = new StaticText();
            edUrlTokenApi = new EditText();
            edChaveAutenticacao3Api = new EditText();
            edValidadeTokenApi = new EditText();
            edChaveAutenticacao2Api = new EditText();
            edChaveAutenticacao1Api = new EditText();
            lbToken = new StaticText();
            lbUrlProcessoApi = new StaticText();
            lbUrlToken = new StaticText();
            lbChaveAutenticacao3Api = new StaticText();
            lbValidadeToken = new StaticText();
            lbChaveAutenticacao2Api = new StaticText();
            lbChaveAutenticacao1Api = new StaticText();
            chkExtratoOnlineApi = new CheckBox();
            bancoStatic = new StaticText();
            cancelButton = new Button();
            salvarButton = new Button();
            cmdLog = new Button();
            duplicarButton = new Button();
            novoButton = new Button();
            removerButton = new Button();
            ((System.ComponentModel.ISupportInitialize)divisaoDeContrato).BeginInit();
            ((System.ComponentModel.ISupportInitialize)divisaoDeContrato.Panel1).BeginInit();
            divisaoDeContrato.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)divisaoDeContrato.Panel2).BeginInit();
            divisaoDeContrato.Panel2.SuspendLayout();
            divisaoDeContrato.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridDeConfiguracao).BeginInit();
            ((System.ComponentModel.ISupportInitialize)viewDeConfiguracao).BeginInit();
            ((System.ComponentModel.ISupportInitialize)paginasDeBanco).BeginInit();
            paginasDeBanco.SuspendLayout();
            paginaEmAberto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbVanApiCodigo.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblTemplateNomeArquivoRetornoVan.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblNomeArquivoRetornoEsperadoVan.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)filtroParaArquivoEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbLayout.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)diretorioRetornoEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbBancos.Properties).BeginInit();
            paginaDeFinalidade.SuspendLayout();
            gbContasDaCategoria.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridDeContas).BeginInit();
            ((System.ComponentModel.ISupportInitialize)viewDeContas).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridDeCategorias).BeginInit();
            ((System.ComponentModel.ISupportInitialize)viewDeCategorias).BeginInit();
            panel1.SuspendLayout();
            tabPageApi.SuspendLayout();
            gbParamApi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbCertificadoApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edTokenApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbTipoAmbienteApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbVersaoApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edUrlProcessoApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edUrlTokenApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edChaveAutenticacao3Api.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edValidadeTokenApi.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edChaveAutenticacao2Api.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edChaveAutenticacao1Api.Properties).BeginInit();
            SuspendLayout();
            // 
            // divisaoDeContrato
            // 
            divisaoDeContrato.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            divisaoDeContrato.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            divisaoDeContrato.Location = new System.Drawing.Point(8, 4);
            divisaoDeContrato.Name = "divisaoDeContrato";
            // 
            // divisaoDeContrato.Panel1
            // 
            divisaoDeContrato.Panel1.Controls.Add(ckbExibirVinculadosParcelas);
            divisaoDeContrato.Panel1.Controls.Add(gridDeConfiguracao);
            divisaoDeContrato.Panel1.Text = "Panel1";
            // 
            // divisaoDeContrato.Panel2
            // 
            divisaoDeContrato.Panel2.Controls.Add(paginasDeBanco);
            divisaoDeContrato.Panel2.Controls.Add(bancoStatic);
            divisaoDeContrato.Panel2.Text = "Panel2";
            divisaoDeContrato.Size = new System.Drawing.Size(1076, 543);
            divisaoDeContrato.SplitterPosition = 349;
            divisaoDeContrato.TabIndex = 2;
            // 
            // ckbExibirVinculadosParcelas
            // 
            ckbExibirVinculadosParcelas.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ckbExibirVinculadosParcelas.AutoSize = true;
            ckbExibirVinculadosParcelas.DataSourceInformation = null;
            ckbExibirVinculadosParcelas.Font = new System.Drawing.Font("Tahoma", 8.25F);
            ckbExibirVinculadosParcelas.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            ckbExibirVinculadosParcelas.Location = new System.Drawing.Point(1100, 4);
            ckbExibirVinculadosParcelas.Name = "ckbExibirVinculadosParcelas";
            ckbExibirVinculadosParcelas.Size = new System.Drawing.Size(105, 17);
            ckbExibirVinculadosParcelas.TabIndex = 54;
            ckbExibirVinculadosParcelas.Text = "Exibir Vinculados";
            ckbExibirVinculadosParcelas.UseVisualStyleBackColor = true;
            // 
            // gridDeConfiguracao
            // 
            gridDeConfiguracao.Dock = System.Windows.Forms.DockStyle.Fill;
            gridDeConfiguracao.Location = new System.Drawing.Point(0, 0);
            gridDeConfiguracao.MainView = viewDeConfiguracao;
            gridDeConfiguracao.Name = "gridDeConfiguracao";
            gridDeConfiguracao.Size = new System.Drawing.Size(349, 499);
            gridDeConfiguracao.TabIndex = 53;
            gridDeConfiguracao.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewDeConfiguracao });
            // 
            // viewDeConfiguracao
            // 
            viewDeConfiguracao.GridControl = gridDeConfiguracao;
            viewDeConfiguracao.Name = "viewDeConfiguracao";
            viewDeConfiguracao.OptionsBehavior.AutoPopulateColumns = false;
            viewDeConfiguracao.OptionsCustomization.AllowColumnMoving = false;
            viewDeConfiguracao.OptionsCustomization.AllowColumnResizing = false;
            viewDeConfiguracao.OptionsCustomization.AllowFilter = false;
            viewDeConfiguracao.OptionsCustomization.AllowGroup = false;
            viewDeConfiguracao.OptionsCustomization.AllowQuickHideColumns = false;
            viewDeConfiguracao.OptionsCustomization.AllowSort = false;
            viewDeConfiguracao.OptionsDetail.AllowZoomDetail = false;
            viewDeConfiguracao.OptionsDetail.EnableMasterViewMode = false;
            viewDeConfiguracao.OptionsDetail.ShowDetailTabs = false;
            viewDeConfiguracao.OptionsDetail.SmartDetailExpand = false;
            viewDeConfiguracao.OptionsSelection.EnableAppearanceFocusedCell = false;
            viewDeConfiguracao.OptionsView.ShowGroupPanel = false;
            // 
            // paginasDeBanco
            // 
            paginasDeBanco.AppearancePage.Header.Options.UseTextOptions = true;
            paginasDeBanco.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            paginasDeBanco.Dock = System.Windows.Forms.DockStyle.Fill;
            paginasDeBanco.Location = new System.Drawing.Point(0, 0);
            paginasDeBanco.Name = "paginasDeBanco";
            paginasDeBanco.SelectedTabPage = paginaEmAberto;
            paginasDeBanco.Size = new System.Drawing.Size(717, 543);
            paginasDeBanco.TabIndex = 0;
            paginasDeBanco.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { paginaEmAberto, paginaDeFinalidade, tabPageApi });
            paginasDeBanco.TabPageWidth = 100;
            // 
            // paginaEmAberto
            // 
            paginaEmAberto.Controls.Add(chkConsideraCodigoOperacao);
            paginaEmAberto.Controls.Add(chk_ConsiderarFilialDaContaBancaria);
            paginaEmAberto.Controls.Add(cmdContas);
            paginaEmAberto.Controls.Add(chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada);
            paginaEmAberto.Controls.Add(chkPreencheRef1NumDocumento);
            paginaEmAberto.Controls.Add(chkConcatenarCodigoLancamentoAoHistorico);
            paginaEmAberto.Controls.Add(chkConcatenarCodigoHistoricoCategoriaLancamento);
            paginaEmAberto.Controls.Add(cbVanApiCodigo);
            paginaEmAberto.Controls.Add(chkPermitirImportarArquivosComMesmoNome);
            paginaEmAberto.Controls.Add(chkIntegracaoVanApi);
            paginaEmAberto.Controls.Add(chkBuscarArquivoRetornoPorNomeConfigurado);
            paginaEmAberto.Controls.Add(txtTemplateNomeArquivoRetornoVan);
            paginaEmAberto.Controls.Add(lblTemplateNomeArquivoRetornoVan);
            paginaEmAberto.Controls.Add(txtNomeArquivoRetornoEsperadoVan);
            paginaEmAberto.Controls.Add(lblNomeArquivoRetornoEsperadoVan);
            paginaEmAberto.Controls.Add(staticText12);
            paginaEmAberto.Controls.Add(filtroParaArquivoEdit);
            paginaEmAberto.Controls.Add(selecionarDiretorioEdit);
            paginaEmAberto.Controls.Add(cbLayout);
            paginaEmAberto.Controls.Add(diretorioRetornoEdit);
            paginaEmAberto.Controls.Add(chkConcatenarHistoricoComNrDocumentoNoRetorno);
            paginaEmAberto.Controls.Add(chkUsarAgenciaParaIdentificacaoDaContaBancaria);
            paginaEmAberto.Controls.Add(chkConcatenarDescricaoHistoricoComplamentoExtrato);
            paginaEmAberto.Controls.Add(chkAlterProjetoEDimensoesProcessamento);
            paginaEmAberto.Controls.Add(chkPermitirAlterarOperacaoNoProcessamento);
            paginaEmAberto.Controls.Add(chkPermitirAlteracaoNoProcessamento);
            paginaEmAberto.Controls.Add(chkDefinirComoPadrao);
            paginaEmAberto.Controls.Add(chkConciliacaoAutomatica);
            paginaEmAberto.Controls.Add(chkProcessarPeloServico);
            paginaEmAberto.Controls.Add(cbBancos);
            paginaEmAberto.Controls.Add(staticText3);
            paginaEmAberto.Controls.Add(staticText2);
            paginaEmAberto.Controls.Add(staticText1);
            paginaEmAberto.Name = "paginaEmAberto";
            paginaEmAberto.Padding = new System.Windows.Forms.Padding(3);
            paginaEmAberto.Size = new System.Drawing.Size(715, 518);
            paginaEmAberto.TabPageWidth = 60;
            paginaEmAberto.Text = "Gerais";
            // 
            // chkConsideraCodigoOperacao
            // 
            chkConsideraCodigoOperacao.AutoSize = true;
            chkConsideraCodigoOperacao.DataSourceInformation = null;
            chkConsideraCodigoOperacao.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConsideraCodigoOperacao.Location = new System.Drawing.Point(13, 492);
            chkConsideraCodigoOperacao.Name = "chkConsideraCodigoOperacao";
            chkConsideraCodigoOperacao.Size = new System.Drawing.Size(396, 17);
            chkConsideraCodigoOperacao.TabIndex = 201;
            chkConsideraCodigoOperacao.Text = "Considera o código de operação para identificar o número da conta bancária.";
            chkConsideraCodigoOperacao.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chkConsideraCodigoOperacao.UseVisualStyleBackColor = true;
            chkConsideraCodigoOperacao.Visible = false;
            // 
            // chk_ConsiderarFilialDaContaBancaria
            // 
            chk_ConsiderarFilialDaContaBancaria.AutoSize = true;
            chk_ConsiderarFilialDaContaBancaria.DataSourceInformation = null;
            chk_ConsiderarFilialDaContaBancaria.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chk_ConsiderarFilialDaContaBancaria.Location = new System.Drawing.Point(13, 470);
            chk_ConsiderarFilialDaContaBancaria.Name = "chk_ConsiderarFilialDaContaBancaria";
            chk_ConsiderarFilialDaContaBancaria.Size = new System.Drawing.Size(188, 17);
            chk_ConsiderarFilialDaContaBancaria.TabIndex = 200;
            chk_ConsiderarFilialDaContaBancaria.Text = "Considerar filial da conta bancária";
            chk_ConsiderarFilialDaContaBancaria.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chk_ConsiderarFilialDaContaBancaria.UseVisualStyleBackColor = true;
            // 
            // cmdContas
            // 
            cmdContas.Location = new System.Drawing.Point(207, 466);
            cmdContas.Name = "cmdContas";
            cmdContas.Size = new System.Drawing.Size(75, 23);
            cmdContas.TabIndex = 199;
            cmdContas.Text = "Contas";
            // 
            // chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada
            // 
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.AutoSize = true;
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.DataSourceInformation = null;
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.Location = new System.Drawing.Point(13, 448);
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.Name = "chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada";
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.Size = new System.Drawing.Size(292, 17);
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.TabIndex = 198;
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.Text = "Não importar lotes de extrato de filiais não cadastradas";
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada.UseVisualStyleBackColor = true;
            // 
            // chkPreencheRef1NumDocumento
            // 
            chkPreencheRef1NumDocumento.AutoSize = true;
            chkPreencheRef1NumDocumento.DataSourceInformation = null;
            chkPreencheRef1NumDocumento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkPreencheRef1NumDocumento.Location = new System.Drawing.Point(13, 426);
            chkPreencheRef1NumDocumento.Name = "chkPreencheRef1NumDocumento";
            chkPreencheRef1NumDocumento.Size = new System.Drawing.Size(242, 17);
            chkPreencheRef1NumDocumento.TabIndex = 197;
            chkPreencheRef1NumDocumento.Text = "Preencher Ref1 com o número do documento";
            chkPreencheRef1NumDocumento.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chkPreencheRef1NumDocumento.UseVisualStyleBackColor = true;
            // 
            // chkConcatenarCodigoLancamentoAoHistorico
            // 
            chkConcatenarCodigoLancamentoAoHistorico.AutoSize = true;
            chkConcatenarCodigoLancamentoAoHistorico.DataSourceInformation = null;
            chkConcatenarCodigoLancamentoAoHistorico.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConcatenarCodigoLancamentoAoHistorico.Location = new System.Drawing.Point(13, 404);
            chkConcatenarCodigoLancamentoAoHistorico.Name = "chkConcatenarCodigoLancamentoAoHistorico";
            chkConcatenarCodigoLancamentoAoHistorico.Size = new System.Drawing.Size(253, 17);
            chkConcatenarCodigoLancamentoAoHistorico.TabIndex = 196;
            chkConcatenarCodigoLancamentoAoHistorico.Text = "Concatenar Código do Lançamento ao Histórico";
            chkConcatenarCodigoLancamentoAoHistorico.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chkConcatenarCodigoLancamentoAoHistorico.UseVisualStyleBackColor = true;
            // 
            // chkConcatenarCodigoHistoricoCategoriaLancamento
            // 
            chkConcatenarCodigoHistoricoCategoriaLancamento.AutoSize = true;
            chkConcatenarCodigoHistoricoCategoriaLancamento.DataSourceInformation = null;
            chkConcatenarCodigoHistoricoCategoriaLancamento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConcatenarCodigoHistoricoCategoriaLancamento.Location = new System.Drawing.Point(13, 294);
            chkConcatenarCodigoHistoricoCategoriaLancamento.Name = "chkConcatenarCodigoHistoricoCategoriaLancamento";
            chkConcatenarCodigoHistoricoCategoriaLancamento.Size = new System.Drawing.Size(328, 17);
            chkConcatenarCodigoHistoricoCategoriaLancamento.TabIndex = 195;
            chkConcatenarCodigoHistoricoCategoriaLancamento.Text = "Concatenar Categoria do Lançamento e Descrição do Histórico ";
            chkConcatenarCodigoHistoricoCategoriaLancamento.UseVisualStyleBackColor = true;
            // 
            // cbVanApiCodigo
            // 
            cbVanApiCodigo.DataSourceInformation = null;
            cbVanApiCodigo.Location = new System.Drawing.Point(221, 314);
            cbVanApiCodigo.Name = "cbVanApiCodigo";
            cbVanApiCodigo.Properties.Appearance.Options.UseFont = true;
            cbVanApiCodigo.Properties.AutoHeight = false;
            cbVanApiCodigo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbVanApiCodigo.ShowTextCombo = eShowTextCombo.Todos;
            cbVanApiCodigo.Size = new System.Drawing.Size(225, 20);
            cbVanApiCodigo.TabIndex = 194;
            cbVanApiCodigo.ValueAlign = eValueAlign.Left;
            // 
            // chkPermitirImportarArquivosComMesmoNome
            // 
            chkPermitirImportarArquivosComMesmoNome.AutoSize = true;
            chkPermitirImportarArquivosComMesmoNome.DataSourceInformation = null;
            chkPermitirImportarArquivosComMesmoNome.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkPermitirImportarArquivosComMesmoNome.Location = new System.Drawing.Point(13, 382);
            chkPermitirImportarArquivosComMesmoNome.Name = "chkPermitirImportarArquivosComMesmoNome";
            chkPermitirImportarArquivosComMesmoNome.Size = new System.Drawing.Size(236, 17);
            chkPermitirImportarArquivosComMesmoNome.TabIndex = 63;
            chkPermitirImportarArquivosComMesmoNome.Text = "Permitir importar arquivos com mesmo nome";
            chkPermitirImportarArquivosComMesmoNome.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chkPermitirImportarArquivosComMesmoNome.UseVisualStyleBackColor = true;
            // 
            // chkIntegracaoVanApi
            // 
            chkIntegracaoVanApi.AutoSize = true;
            chkIntegracaoVanApi.DataSourceInformation = null;
            chkIntegracaoVanApi.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkIntegracaoVanApi.Location = new System.Drawing.Point(13, 316);
            chkIntegracaoVanApi.Name = "chkIntegracaoVanApi";
            chkIntegracaoVanApi.Size = new System.Drawing.Size(202, 17);
            chkIntegracaoVanApi.TabIndex = 63;
            chkIntegracaoVanApi.Text = "Realizar Integração com VAN via API";
            chkIntegracaoVanApi.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            chkIntegracaoVanApi.UseVisualStyleBackColor = true;
            // 
            // chkBuscarArquivoRetornoPorNomeConfigurado
            // 
            chkBuscarArquivoRetornoPorNomeConfigurado.AutoSize = true;
            chkBuscarArquivoRetornoPorNomeConfigurado.DataSourceInformation = null;
            chkBuscarArquivoRetornoPorNomeConfigurado.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkBuscarArquivoRetornoPorNomeConfigurado.Location = new System.Drawing.Point(452, 316);
            chkBuscarArquivoRetornoPorNomeConfigurado.Name = "chkBuscarArquivoRetornoPorNomeConfigurado";
            chkBuscarArquivoRetornoPorNomeConfigurado.Size = new System.Drawing.Size(255, 17);
            chkBuscarArquivoRetornoPorNomeConfigurado.TabIndex = 202;
            chkBuscarArquivoRetornoPorNomeConfigurado.Text = "Buscar retorno pelo nome exato configurado";
            chkBuscarArquivoRetornoPorNomeConfigurado.UseVisualStyleBackColor = true;
            // 
            // txtTemplateNomeArquivoRetornoVan
            // 
            txtTemplateNomeArquivoRetornoVan.Font = new System.Drawing.Font("Tahoma", 8.25F);
            txtTemplateNomeArquivoRetornoVan.LinkedTo = lblTemplateNomeArquivoRetornoVan;
            txtTemplateNomeArquivoRetornoVan.Location = new System.Drawing.Point(13, 338);
            txtTemplateNomeArquivoRetornoVan.Name = "txtTemplateNomeArquivoRetornoVan";
            txtTemplateNomeArquivoRetornoVan.Size = new System.Drawing.Size(208, 17);
            txtTemplateNomeArquivoRetornoVan.TabIndex = 203;
            txtTemplateNomeArquivoRetornoVan.Text = "Template do arquivo de retorno";
            // 
            // lblTemplateNomeArquivoRetornoVan
            // 
            lblTemplateNomeArquivoRetornoVan.DataSourceInformation = null;
            lblTemplateNomeArquivoRetornoVan.Location = new System.Drawing.Point(221, 338);
            lblTemplateNomeArquivoRetornoVan.Name = "lblTemplateNomeArquivoRetornoVan";
            lblTemplateNomeArquivoRetornoVan.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            lblTemplateNomeArquivoRetornoVan.Properties.Appearance.Options.UseFont = true;
            lblTemplateNomeArquivoRetornoVan.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            lblTemplateNomeArquivoRetornoVan.Properties.AppearanceFocused.Options.UseBackColor = true;
            lblTemplateNomeArquivoRetornoVan.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            lblTemplateNomeArquivoRetornoVan.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            lblTemplateNomeArquivoRetornoVan.Properties.AutoHeight = false;
            lblTemplateNomeArquivoRetornoVan.Size = new System.Drawing.Size(486, 17);
            lblTemplateNomeArquivoRetornoVan.TabIndex = 204;
            // 
            // txtNomeArquivoRetornoEsperadoVan
            // 
            txtNomeArquivoRetornoEsperadoVan.Font = new System.Drawing.Font("Tahoma", 8.25F);
            txtNomeArquivoRetornoEsperadoVan.LinkedTo = lblNomeArquivoRetornoEsperadoVan;
            txtNomeArquivoRetornoEsperadoVan.Location = new System.Drawing.Point(13, 360);
            txtNomeArquivoRetornoEsperadoVan.Name = "txtNomeArquivoRetornoEsperadoVan";
            txtNomeArquivoRetornoEsperadoVan.Size = new System.Drawing.Size(208, 17);
            txtNomeArquivoRetornoEsperadoVan.TabIndex = 205;
            txtNomeArquivoRetornoEsperadoVan.Text = "Nome do arquivo de retorno esperado";
            // 
            // lblNomeArquivoRetornoEsperadoVan
            // 
            lblNomeArquivoRetornoEsperadoVan.DataSourceInformation = null;
            lblNomeArquivoRetornoEsperadoVan.Location = new System.Drawing.Point(221, 360);
            lblNomeArquivoRetornoEsperadoVan.Name = "lblNomeArquivoRetornoEsperadoVan";
            lblNomeArquivoRetornoEsperadoVan.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            lblNomeArquivoRetornoEsperadoVan.Properties.Appearance.Options.UseFont = true;
            lblNomeArquivoRetornoEsperadoVan.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            lblNomeArquivoRetornoEsperadoVan.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            lblNomeArquivoRetornoEsperadoVan.Properties.AutoHeight = false;
            lblNomeArquivoRetornoEsperadoVan.Size = new System.Drawing.Size(486, 17);
            lblNomeArquivoRetornoEsperadoVan.TabIndex = 206;
            // 
            // staticText12
            // 
            staticText12.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText12.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText12.LinkedTo = null;
            staticText12.Location = new System.Drawing.Point(10, 69);
            staticText12.Name = "staticText12";
            staticText12.Size = new System.Drawing.Size(109, 17);
            staticText12.TabIndex = 5;
            staticText12.Text = "Filtro para Arquivos";
            // 
            // filtroParaArquivoEdit
            // 
            filtroParaArquivoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            filtroParaArquivoEdit.DataSourceInformation = null;
            filtroParaArquivoEdit.EditValue = "";
            filtroParaArquivoEdit.Location = new System.Drawing.Point(119, 68);
            filtroParaArquivoEdit.Name = "filtroParaArquivoEdit";
            filtroParaArquivoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            filtroParaArquivoEdit.Properties.Appearance.Options.UseFont = true;
            filtroParaArquivoEdit.Properties.Appearance.Options.UseTextOptions = true;
            filtroParaArquivoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            filtroParaArquivoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            filtroParaArquivoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            filtroParaArquivoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            filtroParaArquivoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            filtroParaArquivoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            filtroParaArquivoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            filtroParaArquivoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            filtroParaArquivoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            filtroParaArquivoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            filtroParaArquivoEdit.Properties.AutoHeight = false;
            filtroParaArquivoEdit.Properties.DisplayFormat.FormatString = "n0";
            filtroParaArquivoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            filtroParaArquivoEdit.Properties.EditFormat.FormatString = "n0";
            filtroParaArquivoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            filtroParaArquivoEdit.Properties.ValidateOnEnterKey = true;
            filtroParaArquivoEdit.Size = new System.Drawing.Size(320, 17);
            filtroParaArquivoEdit.TabIndex = 6;
            filtroParaArquivoEdit.ToolTip = "Favor informar os filtros separados por ponto e virgula exemplo: *.RET;RET*.*";
            // 
            // selecionarDiretorioEdit
            // 
            selecionarDiretorioEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            selecionarDiretorioEdit.Location = new System.Drawing.Point(677, 48);
            selecionarDiretorioEdit.Name = "selecionarDiretorioEdit";
            selecionarDiretorioEdit.Size = new System.Drawing.Size(17, 16);
            selecionarDiretorioEdit.TabIndex = 4;
            selecionarDiretorioEdit.Text = "chooseButton2";
            selecionarDiretorioEdit.Click += selecionarDiretorioEdit_Click;
            // 
            // cbLayout
            // 
            cbLayout.DataSourceInformation = null;
            cbLayout.Location = new System.Drawing.Point(119, 89);
            cbLayout.Name = "cbLayout";
            cbLayout.Properties.Appearance.Options.UseFont = true;
            cbLayout.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            cbLayout.Properties.AppearanceDisabled.Options.UseBackColor = true;
            cbLayout.Properties.AppearanceDisabled.Options.UseForeColor = true;
            cbLayout.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            cbLayout.Properties.AppearanceFocused.Options.UseBackColor = true;
            cbLayout.Properties.AppearanceFocused.Options.UseForeColor = true;
            cbLayout.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            cbLayout.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            cbLayout.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            cbLayout.Properties.AutoHeight = false;
            cbLayout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbLayout.ShowTextCombo = eShowTextCombo.ShowValue;
            cbLayout.Size = new System.Drawing.Size(246, 17);
            cbLayout.TabIndex = 8;
            cbLayout.ValueAlign = eValueAlign.Left;
            cbLayout.EditValueChanged += cbLayouts_EditValueChanged;
            // 
            // diretorioRetornoEdit
            // 
            diretorioRetornoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            diretorioRetornoEdit.DataSourceInformation = null;
            diretorioRetornoEdit.Location = new System.Drawing.Point(119, 48);
            diretorioRetornoEdit.Name = "diretorioRetornoEdit";
            diretorioRetornoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            diretorioRetornoEdit.Properties.Appearance.Options.UseFont = true;
            diretorioRetornoEdit.Properties.Appearance.Options.UseTextOptions = true;
            diretorioRetornoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            diretorioRetornoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            diretorioRetornoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            diretorioRetornoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            diretorioRetornoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            diretorioRetornoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            diretorioRetornoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            diretorioRetornoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            diretorioRetornoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            diretorioRetornoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            diretorioRetornoEdit.Properties.AutoHeight = false;
            diretorioRetornoEdit.Properties.DisplayFormat.FormatString = "f0";
            diretorioRetornoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            diretorioRetornoEdit.Properties.EditFormat.FormatString = "f0";
            diretorioRetornoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            diretorioRetornoEdit.Size = new System.Drawing.Size(552, 17);
            diretorioRetornoEdit.TabIndex = 3;
            // 
            // chkConcatenarHistoricoComNrDocumentoNoRetorno
            // 
            chkConcatenarHistoricoComNrDocumentoNoRetorno.AutoSize = true;
            chkConcatenarHistoricoComNrDocumentoNoRetorno.DataSourceInformation = null;
            chkConcatenarHistoricoComNrDocumentoNoRetorno.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConcatenarHistoricoComNrDocumentoNoRetorno.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            chkConcatenarHistoricoComNrDocumentoNoRetorno.Location = new System.Drawing.Point(13, 140);
            chkConcatenarHistoricoComNrDocumentoNoRetorno.Name = "chkConcatenarHistoricoComNrDocumentoNoRetorno";
            chkConcatenarHistoricoComNrDocumentoNoRetorno.Size = new System.Drawing.Size(467, 17);
            chkConcatenarHistoricoComNrDocumentoNoRetorno.TabIndex = 10;
            chkConcatenarHistoricoComNrDocumentoNoRetorno.Text = "Concatenar Descrição do histórico do Lcto no banco e Nº do documento no extrato bancario";
            chkConcatenarHistoricoComNrDocumentoNoRetorno.UseVisualStyleBackColor = true;
            // 
            // chkUsarAgenciaParaIdentificacaoDaContaBancaria
            // 
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.AutoSize = true;
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.DataSourceInformation = null;
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.Location = new System.Drawing.Point(13, 272);
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.Name = "chkUsarAgenciaParaIdentificacaoDaContaBancaria";
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.Size = new System.Drawing.Size(323, 17);
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.TabIndex = 11;
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.Text = "Usar a agência na identificação da conta bancária da empresa";
            chkUsarAgenciaParaIdentificacaoDaContaBancaria.UseVisualStyleBackColor = true;
            // 
            // chkConcatenarDescricaoHistoricoComplamentoExtrato
            // 
            chkConcatenarDescricaoHistoricoComplamentoExtrato.AutoSize = true;
            chkConcatenarDescricaoHistoricoComplamentoExtrato.DataSourceInformation = null;
            chkConcatenarDescricaoHistoricoComplamentoExtrato.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConcatenarDescricaoHistoricoComplamentoExtrato.Location = new System.Drawing.Point(13, 250);
            chkConcatenarDescricaoHistoricoComplamentoExtrato.Name = "chkConcatenarDescricaoHistoricoComplamentoExtrato";
            chkConcatenarDescricaoHistoricoComplamentoExtrato.Size = new System.Drawing.Size(361, 17);
            chkConcatenarDescricaoHistoricoComplamentoExtrato.TabIndex = 11;
            chkConcatenarDescricaoHistoricoComplamentoExtrato.Text = "Concatenar descrição do histórico e complemento no extrato bancário\r\n";
            chkConcatenarDescricaoHistoricoComplamentoExtrato.UseVisualStyleBackColor = true;
            // 
            // chkAlterProjetoEDimensoesProcessamento
            // 
            chkAlterProjetoEDimensoesProcessamento.AutoSize = true;
            chkAlterProjetoEDimensoesProcessamento.DataSourceInformation = null;
            chkAlterProjetoEDimensoesProcessamento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkAlterProjetoEDimensoesProcessamento.Location = new System.Drawing.Point(13, 228);
            chkAlterProjetoEDimensoesProcessamento.Name = "chkAlterProjetoEDimensoesProcessamento";
            chkAlterProjetoEDimensoesProcessamento.Size = new System.Drawing.Size(288, 17);
            chkAlterProjetoEDimensoesProcessamento.TabIndex = 11;
            chkAlterProjetoEDimensoesProcessamento.Text = "Permitir alterar projeto e dimensões no processamento";
            chkAlterProjetoEDimensoesProcessamento.UseVisualStyleBackColor = true;
            // 
            // chkPermitirAlterarOperacaoNoProcessamento
            // 
            chkPermitirAlterarOperacaoNoProcessamento.AutoSize = true;
            chkPermitirAlterarOperacaoNoProcessamento.DataSourceInformation = null;
            chkPermitirAlterarOperacaoNoProcessamento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkPermitirAlterarOperacaoNoProcessamento.Location = new System.Drawing.Point(13, 206);
            chkPermitirAlterarOperacaoNoProcessamento.Name = "chkPermitirAlterarOperacaoNoProcessamento";
            chkPermitirAlterarOperacaoNoProcessamento.Size = new System.Drawing.Size(281, 17);
            chkPermitirAlterarOperacaoNoProcessamento.TabIndex = 11;
            chkPermitirAlterarOperacaoNoProcessamento.Text = "Permitir alterar o tipo de operação no processamento";
            chkPermitirAlterarOperacaoNoProcessamento.UseVisualStyleBackColor = true;
            // 
            // chkPermitirAlteracaoNoProcessamento
            // 
            chkPermitirAlteracaoNoProcessamento.AutoSize = true;
            chkPermitirAlteracaoNoProcessamento.DataSourceInformation = null;
            chkPermitirAlteracaoNoProcessamento.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkPermitirAlteracaoNoProcessamento.Location = new System.Drawing.Point(13, 184);
            chkPermitirAlteracaoNoProcessamento.Name = "chkPermitirAlteracaoNoProcessamento";
            chkPermitirAlteracaoNoProcessamento.Size = new System.Drawing.Size(331, 17);
            chkPermitirAlteracaoNoProcessamento.TabIndex = 11;
            chkPermitirAlteracaoNoProcessamento.Text = "Permitir alterar o tipo de lançamento contábil no processamento";
            chkPermitirAlteracaoNoProcessamento.UseVisualStyleBackColor = true;
            // 
            // chkDefinirComoPadrao
            // 
            chkDefinirComoPadrao.AutoSize = true;
            chkDefinirComoPadrao.DataSourceInformation = null;
            chkDefinirComoPadrao.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkDefinirComoPadrao.Location = new System.Drawing.Point(13, 162);
            chkDefinirComoPadrao.Name = "chkDefinirComoPadrao";
            chkDefinirComoPadrao.Size = new System.Drawing.Size(154, 17);
            chkDefinirComoPadrao.TabIndex = 11;
            chkDefinirComoPadrao.Text = "Definir como Banco Padrão";
            chkDefinirComoPadrao.UseVisualStyleBackColor = true;
            // 
            // chkConciliacaoAutomatica
            // 
            chkConciliacaoAutomatica.AutoSize = true;
            chkConciliacaoAutomatica.DataSourceInformation = null;
            chkConciliacaoAutomatica.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkConciliacaoAutomatica.Location = new System.Drawing.Point(152, 118);
            chkConciliacaoAutomatica.Name = "chkConciliacaoAutomatica";
            chkConciliacaoAutomatica.Size = new System.Drawing.Size(136, 17);
            chkConciliacaoAutomatica.TabIndex = 9;
            chkConciliacaoAutomatica.Text = "Conciliação Automática";
            chkConciliacaoAutomatica.UseVisualStyleBackColor = true;
            // 
            // chkProcessarPeloServico
            // 
            chkProcessarPeloServico.AutoSize = true;
            chkProcessarPeloServico.DataSourceInformation = null;
            chkProcessarPeloServico.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkProcessarPeloServico.Location = new System.Drawing.Point(13, 118);
            chkProcessarPeloServico.Name = "chkProcessarPeloServico";
            chkProcessarPeloServico.Size = new System.Drawing.Size(133, 17);
            chkProcessarPeloServico.TabIndex = 9;
            chkProcessarPeloServico.Text = "Processar pelo serviço";
            chkProcessarPeloServico.UseVisualStyleBackColor = true;
            // 
            // cbBancos
            // 
            cbBancos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBancos.DataSourceInformation = null;
            cbBancos.Location = new System.Drawing.Point(119, 16);
            cbBancos.Name = "cbBancos";
            cbBancos.Properties.Appearance.Options.UseFont = true;
            cbBancos.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            cbBancos.Properties.AppearanceDisabled.Options.UseBackColor = true;
            cbBancos.Properties.AppearanceDisabled.Options.UseForeColor = true;
            cbBancos.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            cbBancos.Properties.AppearanceFocused.Options.UseBackColor = true;
            cbBancos.Properties.AppearanceFocused.Options.UseForeColor = true;
            cbBancos.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            cbBancos.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            cbBancos.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            cbBancos.Properties.AutoHeight = false;
            cbBancos.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbBancos.Size = new System.Drawing.Size(575, 17);
            cbBancos.TabIndex = 1;
            cbBancos.EditValueChanged += cbBancos_EditValueChanged;
            // 
            // staticText3
            // 
            staticText3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText3.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText3.LinkedTo = null;
            staticText3.Location = new System.Drawing.Point(10, 89);
            staticText3.Name = "staticText3";
            staticText3.Size = new System.Drawing.Size(113, 17);
            staticText3.TabIndex = 7;
            staticText3.Text = "Layout";
            // 
            // staticText2
            // 
            staticText2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText2.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText2.LinkedTo = null;
            staticText2.Location = new System.Drawing.Point(10, 48);
            staticText2.Name = "staticText2";
            staticText2.Size = new System.Drawing.Size(113, 17);
            staticText2.TabIndex = 2;
            staticText2.Text = "Diretório do Retorno";
            // 
            // staticText1
            // 
            staticText1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText1.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText1.LinkedTo = cbBancos;
            staticText1.Location = new System.Drawing.Point(10, 16);
            staticText1.Name = "staticText1";
            staticText1.Size = new System.Drawing.Size(109, 17);
            staticText1.TabIndex = 0;
            staticText1.Text = "Banco";
            // 
            // paginaDeFinalidade
            // 
            paginaDeFinalidade.Controls.Add(gbContasDaCategoria);
            paginaDeFinalidade.Controls.Add(gridDeCategorias);
            paginaDeFinalidade.Controls.Add(panel1);
            paginaDeFinalidade.Name = "paginaDeFinalidade";
            paginaDeFinalidade.Padding = new System.Windows.Forms.Padding(3);
            paginaDeFinalidade.Size = new System.Drawing.Size(725, 518);
            paginaDeFinalidade.TabPageWidth = 130;
            paginaDeFinalidade.Text = "Categorias";
            // 
            // gbContasDaCategoria
            // 
            gbContasDaCategoria.Controls.Add(gridDeContas);
            gbContasDaCategoria.Dock = System.Windows.Forms.DockStyle.Bottom;
            gbContasDaCategoria.Location = new System.Drawing.Point(3, 250);
            gbContasDaCategoria.Name = "gbContasDaCategoria";
            gbContasDaCategoria.Size = new System.Drawing.Size(719, 221);
            gbContasDaCategoria.TabIndex = 56;
            gbContasDaCategoria.TabStop = false;
            gbContasDaCategoria.Text = "Contas da Categoria";
            // 
            // gridDeContas
            // 
            gridDeContas.Dock = System.Windows.Forms.DockStyle.Fill;
            gridDeContas.Location = new System.Drawing.Point(3, 17);
            gridDeContas.MainView = viewDeContas;
            gridDeContas.Name = "gridDeContas";
            gridDeContas.Size = new System.Drawing.Size(713, 201);
            gridDeContas.TabIndex = 57;
            gridDeContas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewDeContas });
            // 
            // viewDeContas
            // 
            viewDeContas.GridControl = gridDeContas;
            viewDeContas.Name = "viewDeContas";
            viewDeContas.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            viewDeContas.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            viewDeContas.OptionsBehavior.AutoPopulateColumns = false;
            viewDeContas.OptionsDetail.EnableMasterViewMode = false;
            viewDeContas.OptionsView.ColumnAutoWidth = false;
            viewDeContas.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            viewDeContas.OptionsView.ShowGroupPanel = false;
            // 
            // gridDeCategorias
            // 
            gridDeCategorias.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridDeCategorias.Location = new System.Drawing.Point(3, 34);
            gridDeCategorias.MainView = viewDeCategorias;
            gridDeCategorias.Name = "gridDeCategorias";
            gridDeCategorias.Size = new System.Drawing.Size(688, 223);
            gridDeCategorias.TabIndex = 54;
            gridDeCategorias.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewDeCategorias });
            // 
            // viewDeCategorias
            // 
            viewDeCategorias.GridControl = gridDeCategorias;
            viewDeCategorias.Name = "viewDeCategorias";
            viewDeCategorias.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            viewDeCategorias.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            viewDeCategorias.OptionsBehavior.AutoPopulateColumns = false;
            viewDeCategorias.OptionsDetail.EnableMasterViewMode = false;
            viewDeCategorias.OptionsView.ColumnAutoWidth = false;
            viewDeCategorias.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            viewDeCategorias.OptionsView.ShowGroupPanel = false;
            viewDeCategorias.InitNewRow += viewDeFinalidades_InitNewRow;
            viewDeCategorias.CellValueChanged += viewDeCategorias_CellValueChanged;
            // 
            // panel1
            // 
            panel1.Controls.Add(carregarFinalidadeDoBanocButton);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(719, 31);
            panel1.TabIndex = 55;
            // 
            // carregarFinalidadeDoBanocButton
            // 
            carregarFinalidadeDoBanocButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            carregarFinalidadeDoBanocButton.Location = new System.Drawing.Point(594, 3);
            carregarFinalidadeDoBanocButton.Name = "carregarFinalidadeDoBanocButton";
            carregarFinalidadeDoBanocButton.Size = new System.Drawing.Size(122, 23);
            carregarFinalidadeDoBanocButton.TabIndex = 18;
            carregarFinalidadeDoBanocButton.Text = "Carregar do Banco";
            carregarFinalidadeDoBanocButton.Click += carregarCategoriaDoLayoutButton_Click;
            // 
            // tabPageApi
            // 
            tabPageApi.Controls.Add(cmdContasApi);
            tabPageApi.Controls.Add(chkHabilitarAutenticacaoApiPorContaBacaria);
            tabPageApi.Controls.Add(gbParamApi);
            tabPageApi.Controls.Add(chkExtratoOnlineApi);
            tabPageApi.Name = "tabPageApi";
            tabPageApi.Size = new System.Drawing.Size(725, 518);
            tabPageApi.Text = "API";
            // 
            // cmdContasApi
            // 
            cmdContasApi.Location = new System.Drawing.Point(424, 14);
            cmdContasApi.Name = "cmdContasApi";
            cmdContasApi.Size = new System.Drawing.Size(75, 23);
            cmdContasApi.TabIndex = 200;
            cmdContasApi.Text = "Contas";
            cmdContasApi.Visible = false;
            // 
            // chkHabilitarAutenticacaoApiPorContaBacaria
            // 
            chkHabilitarAutenticacaoApiPorContaBacaria.AutoSize = true;
            chkHabilitarAutenticacaoApiPorContaBacaria.DataSourceInformation = null;
            chkHabilitarAutenticacaoApiPorContaBacaria.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkHabilitarAutenticacaoApiPorContaBacaria.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            chkHabilitarAutenticacaoApiPorContaBacaria.Location = new System.Drawing.Point(162, 18);
            chkHabilitarAutenticacaoApiPorContaBacaria.Name = "chkHabilitarAutenticacaoApiPorContaBacaria";
            chkHabilitarAutenticacaoApiPorContaBacaria.Size = new System.Drawing.Size(246, 17);
            chkHabilitarAutenticacaoApiPorContaBacaria.TabIndex = 5;
            chkHabilitarAutenticacaoApiPorContaBacaria.Text = "Habilitar Autenticação API por Conta Bancária";
            chkHabilitarAutenticacaoApiPorContaBacaria.UseVisualStyleBackColor = true;
            // 
            // gbParamApi
            // 
            gbParamApi.Controls.Add(staticText5);
            gbParamApi.Controls.Add(staticText4);
            gbParamApi.Controls.Add(cmdParametroApi);
            gbParamApi.Controls.Add(edTokenApi);
            gbParamApi.Controls.Add(cmdCredenciarApi);
            gbParamApi.Controls.Add(cmdTesteComunicacaoAPI);
            gbParamApi.Controls.Add(cbTipoAmbienteApi);
            gbParamApi.Controls.Add(cbCertificadoApi);
            gbParamApi.Controls.Add(cbVersaoApi);
            gbParamApi.Controls.Add(edUrlProcessoApi);
            gbParamApi.Controls.Add(lbTipoAmbienteApi);
            gbParamApi.Controls.Add(lbCertificado);
            gbParamApi.Controls.Add(lbVersaoApi);
            gbParamApi.Controls.Add(edUrlTokenApi);
            gbParamApi.Controls.Add(edChaveAutenticacao3Api);
            gbParamApi.Controls.Add(edValidadeTokenApi);
            gbParamApi.Controls.Add(edChaveAutenticacao2Api);
            gbParamApi.Controls.Add(edChaveAutenticacao1Api);
            gbParamApi.Controls.Add(lbToken);
            gbParamApi.Controls.Add(lbUrlProcessoApi);
            gbParamApi.Controls.Add(lbUrlToken);
            gbParamApi.Controls.Add(lbChaveAutenticacao3Api);
            gbParamApi.Controls.Add(lbValidadeToken);
            gbParamApi.Controls.Add(lbChaveAutenticacao2Api);
            gbParamApi.Controls.Add(lbChaveAutenticacao1Api);
            gbParamApi.Location = new System.Drawing.Point(10, 50);
            gbParamApi.Name = "gbParamApi";
            gbParamApi.Size = new System.Drawing.Size(669, 389);
            gbParamApi.TabIndex = 4;
            gbParamApi.TabStop = false;
            gbParamApi.Text = "Parâmetros para API de Extrato Online";
            gbParamApi.Visible = false;
            // 
            // staticText5
            // 
            staticText5.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText5.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText5.LinkedTo = cbCertificadoApi;
            staticText5.Location = new System.Drawing.Point(269, 287);
            staticText5.Name = "staticText5";
            staticText5.Size = new System.Drawing.Size(0, 20);
            staticText5.TabIndex = 22;
            staticText5.Text = "Certificado";
            // 
            // cbCertificadoApi
            // 
            cbCertificadoApi.DataSourceInformation = null;
            cbCertificadoApi.Location = new System.Drawing.Point(152, 287);
            cbCertificadoApi.Name = "cbCertificadoApi";
            cbCertificadoApi.Properties.Appearance.Options.UseFont = true;
            cbCertificadoApi.Properties.AutoHeight = false;
            cbCertificadoApi.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbCertificadoApi.ShowTextCombo = eShowTextCombo.ShowValue;
            cbCertificadoApi.Size = new System.Drawing.Size(496, 20);
            cbCertificadoApi.TabIndex = 1;
            cbCertificadoApi.ValueAlign = eValueAlign.Left;
            // 
            // staticText4
            // 
            staticText4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText4.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText4.LinkedTo = cbCertificadoApi;
            staticText4.Location = new System.Drawing.Point(261, 287);
            staticText4.Name = "staticText4";
            staticText4.Size = new System.Drawing.Size(0, 20);
            staticText4.TabIndex = 21;
            staticText4.Text = "Certificado";
            // 
            // cmdParametroApi
            // 
            cmdParametroApi.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            cmdParametroApi.Location = new System.Drawing.Point(519, 336);
            cmdParametroApi.Name = "cmdParametroApi";
            cmdParametroApi.Size = new System.Drawing.Size(129, 23);
            cmdParametroApi.TabIndex = 20;
            cmdParametroApi.Text = "Parâmetros API";
            cmdParametroApi.Click += cmdParametroApi_Click;
            // 
            // edTokenApi
            // 
            edTokenApi.DataSourceInformation = null;
            edTokenApi.Location = new System.Drawing.Point(152, 179);
            edTokenApi.Name = "edTokenApi";
            edTokenApi.Properties.AllowMouseWheel = false;
            edTokenApi.Properties.Appearance.Options.UseFont = true;
            edTokenApi.Properties.Appearance.Options.UseTextOptions = true;
            edTokenApi.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edTokenApi.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edTokenApi.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edTokenApi.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edTokenApi.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edTokenApi.Properties.AppearanceFocused.Options.UseBackColor = true;
            edTokenApi.Properties.AppearanceFocused.Options.UseForeColor = true;
            edTokenApi.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edTokenApi.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edTokenApi.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edTokenApi.Properties.ReadOnly = true;
            edTokenApi.Size = new System.Drawing.Size(496, 82);
            edTokenApi.TabIndex = 19;
            // 
            // cmdCredenciarApi
            // 
            cmdCredenciarApi.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            cmdCredenciarApi.Location = new System.Drawing.Point(287, 336);
            cmdCredenciarApi.Name = "cmdCredenciarApi";
            cmdCredenciarApi.Size = new System.Drawing.Size(129, 23);
            cmdCredenciarApi.TabIndex = 18;
            cmdCredenciarApi.Text = "Credenciar";
            cmdCredenciarApi.Click += cmdCredenciar_Click;
            // 
            // cmdTesteComunicacaoAPI
            // 
            cmdTesteComunicacaoAPI.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            cmdTesteComunicacaoAPI.Location = new System.Drawing.Point(152, 336);
            cmdTesteComunicacaoAPI.Name = "cmdTesteComunicacaoAPI";
            cmdTesteComunicacaoAPI.Size = new System.Drawing.Size(129, 23);
            cmdTesteComunicacaoAPI.TabIndex = 18;
            cmdTesteComunicacaoAPI.Text = "Testar Comunicação";
            cmdTesteComunicacaoAPI.Click += cmdTesteComunicacaoAPI_Click;
            // 
            // cbTipoAmbienteApi
            // 
            cbTipoAmbienteApi.DataSourceInformation = null;
            cbTipoAmbienteApi.Location = new System.Drawing.Point(152, 54);
            cbTipoAmbienteApi.Name = "cbTipoAmbienteApi";
            cbTipoAmbienteApi.Properties.Appearance.Options.UseFont = true;
            cbTipoAmbienteApi.Properties.AutoHeight = false;
            cbTipoAmbienteApi.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbTipoAmbienteApi.ShowTextCombo = eShowTextCombo.ShowValue;
            cbTipoAmbienteApi.Size = new System.Drawing.Size(275, 20);
            cbTipoAmbienteApi.TabIndex = 3;
            cbTipoAmbienteApi.ValueAlign = eValueAlign.Left;
            // 
            // cbVersaoApi
            // 
            cbVersaoApi.DataSourceInformation = null;
            cbVersaoApi.Location = new System.Drawing.Point(152, 31);
            cbVersaoApi.Name = "cbVersaoApi";
            cbVersaoApi.Properties.Appearance.Options.UseFont = true;
            cbVersaoApi.Properties.AutoHeight = false;
            cbVersaoApi.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbVersaoApi.ShowTextCombo = eShowTextCombo.ShowValue;
            cbVersaoApi.Size = new System.Drawing.Size(275, 20);
            cbVersaoApi.TabIndex = 1;
            cbVersaoApi.ValueAlign = eValueAlign.Left;
            // 
            // edUrlProcessoApi
            // 
            edUrlProcessoApi.DataSourceInformation = null;
            edUrlProcessoApi.DecimalPlaces = 0;
            edUrlProcessoApi.Location = new System.Drawing.Point(152, 156);
            edUrlProcessoApi.Name = "edUrlProcessoApi";
            edUrlProcessoApi.Properties.AllowMouseWheel = false;
            edUrlProcessoApi.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            edUrlProcessoApi.Properties.Appearance.Options.UseFont = true;
            edUrlProcessoApi.Properties.Appearance.Options.UseTextOptions = true;
            edUrlProcessoApi.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edUrlProcessoApi.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edUrlProcessoApi.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edUrlProcessoApi.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edUrlProcessoApi.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edUrlProcessoApi.Properties.AppearanceFocused.Options.UseBackColor = true;
            edUrlProcessoApi.Properties.AppearanceFocused.Options.UseForeColor = true;
            edUrlProcessoApi.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edUrlProcessoApi.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edUrlProcessoApi.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edUrlProcessoApi.Properties.AutoHeight = false;
            edUrlProcessoApi.Properties.ReadOnly = true;
            edUrlProcessoApi.Size = new System.Drawing.Size(496, 17);
            edUrlProcessoApi.TabIndex = 13;
            edUrlProcessoApi.Visible = false;
            // 
            // lbTipoAmbienteApi
            // 
            lbTipoAmbienteApi.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbTipoAmbienteApi.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbTipoAmbienteApi.LinkedTo = cbTipoAmbienteApi;
            lbTipoAmbienteApi.Location = new System.Drawing.Point(6, 54);
            lbTipoAmbienteApi.Name = "lbTipoAmbienteApi";
            lbTipoAmbienteApi.Size = new System.Drawing.Size(146, 20);
            lbTipoAmbienteApi.TabIndex = 2;
            lbTipoAmbienteApi.Text = "Tipo de Ambiente";
            // 
            // lbCertificado
            // 
            lbCertificado.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbCertificado.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbCertificado.LinkedTo = cbCertificadoApi;
            lbCertificado.Location = new System.Drawing.Point(6, 287);
            lbCertificado.Name = "lbCertificado";
            lbCertificado.Size = new System.Drawing.Size(146, 20);
            lbCertificado.TabIndex = 0;
            lbCertificado.Text = "Certificado";
            // 
            // lbVersaoApi
            // 
            lbVersaoApi.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbVersaoApi.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbVersaoApi.LinkedTo = cbVersaoApi;
            lbVersaoApi.Location = new System.Drawing.Point(6, 31);
            lbVersaoApi.Name = "lbVersaoApi";
            lbVersaoApi.Size = new System.Drawing.Size(146, 20);
            lbVersaoApi.TabIndex = 0;
            lbVersaoApi.Text = "Versão da API";
            // 
            // edUrlTokenApi
            // 
            edUrlTokenApi.DataSourceInformation = null;
            edUrlTokenApi.DecimalPlaces = 0;
            edUrlTokenApi.Location = new System.Drawing.Point(152, 137);
            edUrlTokenApi.Name = "edUrlTokenApi";
            edUrlTokenApi.Properties.AllowMouseWheel = false;
            edUrlTokenApi.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            edUrlTokenApi.Properties.Appearance.Options.UseFont = true;
            edUrlTokenApi.Properties.Appearance.Options.UseTextOptions = true;
            edUrlTokenApi.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edUrlTokenApi.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edUrlTokenApi.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edUrlTokenApi.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edUrlTokenApi.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edUrlTokenApi.Properties.AppearanceFocused.Options.UseBackColor = true;
            edUrlTokenApi.Properties.AppearanceFocused.Options.UseForeColor = true;
            edUrlTokenApi.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edUrlTokenApi.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edUrlTokenApi.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edUrlTokenApi.Properties.AutoHeight = false;
            edUrlTokenApi.Properties.ReadOnly = true;
            edUrlTokenApi.Size = new System.Drawing.Size(496, 17);
            edUrlTokenApi.TabIndex = 11;
            edUrlTokenApi.Visible = false;
            // 
            // edChaveAutenticacao3Api
            // 
            edChaveAutenticacao3Api.DataSourceInformation = null;
            edChaveAutenticacao3Api.DecimalPlaces = 0;
            edChaveAutenticacao3Api.Enabled = false;
            edChaveAutenticacao3Api.Location = new System.Drawing.Point(152, 117);
            edChaveAutenticacao3Api.Name = "edChaveAutenticacao3Api";
            edChaveAutenticacao3Api.Properties.AllowMouseWheel = false;
            edChaveAutenticacao3Api.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            edChaveAutenticacao3Api.Properties.Appearance.Options.UseFont = true;
            edChaveAutenticacao3Api.Properties.Appearance.Options.UseTextOptions = true;
            edChaveAutenticacao3Api.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edChaveAutenticacao3Api.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edChaveAutenticacao3Api.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edChaveAutenticacao3Api.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edChaveAutenticacao3Api.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edChaveAutenticacao3Api.Properties.AppearanceFocused.Options.UseBackColor = true;
            edChaveAutenticacao3Api.Properties.AppearanceFocused.Options.UseForeColor = true;
            edChaveAutenticacao3Api.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edChaveAutenticacao3Api.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edChaveAutenticacao3Api.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edChaveAutenticacao3Api.Properties.AutoHeight = false;
            edChaveAutenticacao3Api.Size = new System.Drawing.Size(496, 17);
            edChaveAutenticacao3Api.TabIndex = 9;
            edChaveAutenticacao3Api.Visible = false;
            // 
            // edValidadeTokenApi
            // 
            edValidadeTokenApi.DataSourceInformation = null;
            edValidadeTokenApi.DecimalPlaces = 0;
            edValidadeTokenApi.Location = new System.Drawing.Point(152, 264);
            edValidadeTokenApi.Name = "edValidadeTokenApi";
            edValidadeTokenApi.Properties.AllowMouseWheel = false;
            edValidadeTokenApi.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            edValidadeTokenApi.Properties.Appearance.Options.UseFont = true;
            edValidadeTokenApi.Properties.Appearance.Options.UseTextOptions = true;
            edValidadeTokenApi.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edValidadeTokenApi.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edValidadeTokenApi.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edValidadeTokenApi.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edValidadeTokenApi.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edValidadeTokenApi.Properties.AppearanceFocused.Options.UseBackColor = true;
            edValidadeTokenApi.Properties.AppearanceFocused.Options.UseForeColor = true;
            edValidadeTokenApi.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edValidadeTokenApi.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edValidadeTokenApi.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edValidadeTokenApi.Properties.AutoHeight = false;
            edValidadeTokenApi.Properties.DisplayFormat.FormatString = "dd/MM/yyyy HH:mm:ss";
            edValidadeTokenApi.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            edValidadeTokenApi.Properties.EditFormat.FormatString = "dd/MM/yyyy HH:mm:ss";
            edValidadeTokenApi.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            edValidadeTokenApi.Properties.Mask.ShowPlaceHolders = false;
            edValidadeTokenApi.Properties.Mask.UseMaskAsDisplayFormat = true;
            edValidadeTokenApi.Properties.ReadOnly = true;
            edValidadeTokenApi.Size = new System.Drawing.Size(152, 17);
            edValidadeTokenApi.TabIndex = 17;
            edValidadeTokenApi.Visible = false;
            // 
            // edChaveAutenticacao2Api
            // 
            edChaveAutenticacao2Api.DataSourceInformation = null;
            edChaveAutenticacao2Api.DecimalPlaces = 0;
            edChaveAutenticacao2Api.Enabled = false;
            edChaveAutenticacao2Api.Location = new System.Drawing.Point(152, 97);
            edChaveAutenticacao2Api.Name = "edChaveAutenticacao2Api";
            edChaveAutenticacao2Api.Properties.AllowMouseWheel = false;
            edChaveAutenticacao2Api.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            edChaveAutenticacao2Api.Properties.Appearance.Options.UseFont = true;
            edChaveAutenticacao2Api.Properties.Appearance.Options.UseTextOptions = true;
            edChaveAutenticacao2Api.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edChaveAutenticacao2Api.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edChaveAutenticacao2Api.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edChaveAutenticacao2Api.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edChaveAutenticacao2Api.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edChaveAutenticacao2Api.Properties.AppearanceFocused.Options.UseBackColor = true;
            edChaveAutenticacao2Api.Properties.AppearanceFocused.Options.UseForeColor = true;
            edChaveAutenticacao2Api.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edChaveAutenticacao2Api.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edChaveAutenticacao2Api.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edChaveAutenticacao2Api.Properties.AutoHeight = false;
            edChaveAutenticacao2Api.Size = new System.Drawing.Size(496, 17);
            edChaveAutenticacao2Api.TabIndex = 7;
            edChaveAutenticacao2Api.Visible = false;
            // 
            // edChaveAutenticacao1Api
            // 
            edChaveAutenticacao1Api.DataSourceInformation = null;
            edChaveAutenticacao1Api.DecimalPlaces = 0;
            edChaveAutenticacao1Api.Enabled = false;
            edChaveAutenticacao1Api.Location = new System.Drawing.Point(152, 77);
            edChaveAutenticacao1Api.Name = "edChaveAutenticacao1Api";
            edChaveAutenticacao1Api.Properties.AllowMouseWheel = false;
            edChaveAutenticacao1Api.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            edChaveAutenticacao1Api.Properties.Appearance.Options.UseFont = true;
            edChaveAutenticacao1Api.Properties.Appearance.Options.UseTextOptions = true;
            edChaveAutenticacao1Api.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            edChaveAutenticacao1Api.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edChaveAutenticacao1Api.Properties.AppearanceDisabled.Options.UseBackColor = true;
            edChaveAutenticacao1Api.Properties.AppearanceDisabled.Options.UseForeColor = true;
            edChaveAutenticacao1Api.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            edChaveAutenticacao1Api.Properties.AppearanceFocused.Options.UseBackColor = true;
            edChaveAutenticacao1Api.Properties.AppearanceFocused.Options.UseForeColor = true;
            edChaveAutenticacao1Api.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            edChaveAutenticacao1Api.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            edChaveAutenticacao1Api.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            edChaveAutenticacao1Api.Properties.AutoHeight = false;
            edChaveAutenticacao1Api.Size = new System.Drawing.Size(496, 17);
            edChaveAutenticacao1Api.TabIndex = 5;
            edChaveAutenticacao1Api.Visible = false;
            // 
            // lbToken
            // 
            lbToken.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbToken.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbToken.LinkedTo = edTokenApi;
            lbToken.Location = new System.Drawing.Point(6, 179);
            lbToken.Name = "lbToken";
            lbToken.Size = new System.Drawing.Size(146, 82);
            lbToken.TabIndex = 14;
            lbToken.Text = "Token";
            lbToken.Visible = false;
            // 
            // lbUrlProcessoApi
            // 
            lbUrlProcessoApi.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbUrlProcessoApi.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbUrlProcessoApi.LinkedTo = edUrlProcessoApi;
            lbUrlProcessoApi.Location = new System.Drawing.Point(6, 156);
            lbUrlProcessoApi.Name = "lbUrlProcessoApi";
            lbUrlProcessoApi.Size = new System.Drawing.Size(146, 17);
            lbUrlProcessoApi.TabIndex = 12;
            lbUrlProcessoApi.Text = "URL para Extrato";
            lbUrlProcessoApi.Visible = false;
            // 
            // lbUrlToken
            // 
            lbUrlToken.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbUrlToken.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbUrlToken.LinkedTo = edUrlTokenApi;
            lbUrlToken.Location = new System.Drawing.Point(6, 137);
            lbUrlToken.Name = "lbUrlToken";
            lbUrlToken.Size = new System.Drawing.Size(146, 17);
            lbUrlToken.TabIndex = 10;
            lbUrlToken.Text = "URL para Token";
            lbUrlToken.Visible = false;
            // 
            // lbChaveAutenticacao3Api
            // 
            lbChaveAutenticacao3Api.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbChaveAutenticacao3Api.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbChaveAutenticacao3Api.LinkedTo = edChaveAutenticacao3Api;
            lbChaveAutenticacao3Api.Location = new System.Drawing.Point(6, 117);
            lbChaveAutenticacao3Api.Name = "lbChaveAutenticacao3Api";
            lbChaveAutenticacao3Api.Size = new System.Drawing.Size(146, 17);
            lbChaveAutenticacao3Api.TabIndex = 8;
            lbChaveAutenticacao3Api.Text = "Chave de Autencicação 3";
            lbChaveAutenticacao3Api.Visible = false;
            // 
            // lbValidadeToken
            // 
            lbValidadeToken.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbValidadeToken.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbValidadeToken.LinkedTo = null;
            lbValidadeToken.Location = new System.Drawing.Point(6, 264);
            lbValidadeToken.Name = "lbValidadeToken";
            lbValidadeToken.Size = new System.Drawing.Size(140, 17);
            lbValidadeToken.TabIndex = 16;
            lbValidadeToken.Text = "Validade do Token";
            lbValidadeToken.Visible = false;
            // 
            // lbChaveAutenticacao2Api
            // 
            lbChaveAutenticacao2Api.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbChaveAutenticacao2Api.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbChaveAutenticacao2Api.LinkedTo = edChaveAutenticacao2Api;
            lbChaveAutenticacao2Api.Location = new System.Drawing.Point(6, 97);
            lbChaveAutenticacao2Api.Name = "lbChaveAutenticacao2Api";
            lbChaveAutenticacao2Api.Size = new System.Drawing.Size(146, 17);
            lbChaveAutenticacao2Api.TabIndex = 6;
            lbChaveAutenticacao2Api.Text = "Chave de Autencicação 2";
            lbChaveAutenticacao2Api.Visible = false;
            // 
            // lbChaveAutenticacao1Api
            // 
            lbChaveAutenticacao1Api.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lbChaveAutenticacao1Api.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbChaveAutenticacao1Api.LinkedTo = edChaveAutenticacao1Api;
            lbChaveAutenticacao1Api.Location = new System.Drawing.Point(6, 77);
            lbChaveAutenticacao1Api.Name = "lbChaveAutenticacao1Api";
            lbChaveAutenticacao1Api.Size = new System.Drawing.Size(146, 17);
            lbChaveAutenticacao1Api.TabIndex = 4;
            lbChaveAutenticacao1Api.Text = "Chave de Autencicação 1";
            lbChaveAutenticacao1Api.Visible = false;
            // 
            // chkExtratoOnlineApi
            // 
            chkExtratoOnlineApi.AutoSize = true;
            chkExtratoOnlineApi.DataSourceInformation = null;
            chkExtratoOnlineApi.Font = new System.Drawing.Font("Tahoma", 8.25F);
            chkExtratoOnlineApi.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            chkExtratoOnlineApi.Location = new System.Drawing.Point(10, 18);
            chkExtratoOnlineApi.Name = "chkExtratoOnlineApi";
            chkExtratoOnlineApi.Size = new System.Drawing.Size(130, 17);
            chkExtratoOnlineApi.TabIndex = 3;
            chkExtratoOnlineApi.Text = "Extrato online via API";
            chkExtratoOnlineApi.UseVisualStyleBackColor = true;
            // 
            // bancoStatic
            // 
            bancoStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            bancoStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            bancoStatic.LinkedTo = null;
            bancoStatic.Location = new System.Drawing.Point(12, 94);
            bancoStatic.Name = "bancoStatic";
            bancoStatic.Size = new System.Drawing.Size(0, 17);
            bancoStatic.TabIndex = 1;
            bancoStatic.Text = "Valor Máximo p/ DOC";
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            cancelButton.Location = new System.Drawing.Point(251, 559);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 17;
            cancelButton.Text = "Cancelar";
            cancelButton.Click += cancelButton_Click;
            // 
            // salvarButton
            // 
            salvarButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            salvarButton.Location = new System.Drawing.Point(413, 559);
            salvarButton.Name = "salvarButton";
            salvarButton.Size = new System.Drawing.Size(75, 23);
            salvarButton.TabIndex = 16;
            salvarButton.Text = "Fechar";
            salvarButton.Click += salvarButton_Click;
            // 
            // cmdLog
            // 
            cmdLog.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            cmdLog.Location = new System.Drawing.Point(332, 559);
            cmdLog.Name = "cmdLog";
            cmdLog.Size = new System.Drawing.Size(75, 23);
            cmdLog.TabIndex = 96;
            cmdLog.Text = "Log";
            // 
            // duplicarButton
            // 
            duplicarButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            duplicarButton.Location = new System.Drawing.Point(89, 559);
            duplicarButton.Name = "duplicarButton";
            duplicarButton.Size = new System.Drawing.Size(75, 23);
            duplicarButton.TabIndex = 97;
            duplicarButton.Text = "Duplicar";
            duplicarButton.Click += duplicarButton_Click;
            // 
            // novoButton
            // 
            novoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            novoButton.Location = new System.Drawing.Point(8, 559);
            novoButton.Name = "novoButton";
            novoButton.Size = new System.Drawing.Size(75, 23);
            novoButton.TabIndex = 98;
            novoButton.Text = "Novo";
            novoButton.Click += novoButton_Click;
            // 
            // removerButton
            // 
            removerButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            removerButton.Location = new System.Drawing.Point(170, 559);
            removerButton.Name = "removerButton";
            removerButton.Size = new System.Drawing.Size(75, 23);
            removerButton.TabIndex = 99;
            removerButton.Text = "Remover";
            removerButton.Click += removerButton_Click;
            // 
            // ExtratoConfiguracaoForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1091, 594);
            Controls.Add(removerButton);
            Controls.Add(novoButton);
            Controls.Add(duplicarButton);
            Controls.Add(cmdLog);
            Controls.Add(cancelButton);
            Controls.Add(salvarButton);
            Controls.Add(divisaoDeContrato);
            IconOptions.ShowIcon = false;
            Margin = new System.Windows.Forms.Padding(4);
            Name = "ExtratoConfiguracaoForm";
            Text = "Configurações do Extrato Bancário";
            ((System.ComponentModel.ISupportInitialize)divisaoDeContrato.Panel1).EndInit();
            divisaoDeContrato.Panel1.ResumeLayout(false);
            divisaoDeContrato.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)divisaoDeContrato.Panel2).EndInit();
            divisaoDeContrato.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)divisaoDeContrato).EndInit();
            divisaoDeContrato.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridDeConfiguracao).EndInit();
            ((System.ComponentModel.ISupportInitialize)viewDeConfiguracao).EndInit();
            ((System.ComponentModel.ISupportInitialize)paginasDeBanco).EndInit();
            paginasDeBanco.ResumeLayout(false);
            paginaEmAberto.ResumeLayout(false);
            paginaEmAberto.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cbVanApiCodigo.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblTemplateNomeArquivoRetornoVan.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblNomeArquivoRetornoEsperadoVan.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)filtroParaArquivoEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbLayout.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)diretorioRetornoEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbBancos.Properties).EndInit();
            paginaDeFinalidade.ResumeLayout(false);
            gbContasDaCategoria.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridDeContas).EndInit();
            ((System.ComponentModel.ISupportInitialize)viewDeContas).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridDeCategorias).EndInit();
            ((System.ComponentModel.ISupportInitialize)viewDeCategorias).EndInit();
            panel1.ResumeLayout(false);
            tabPageApi.ResumeLayout(false);
            tabPageApi.PerformLayout();
            gbParamApi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbCertificadoApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edTokenApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbTipoAmbienteApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbVersaoApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edUrlProcessoApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edUrlTokenApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edChaveAutenticacao3Api.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edValidadeTokenApi.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edChaveAutenticacao2Api.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edChaveAutenticacao1Api.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
