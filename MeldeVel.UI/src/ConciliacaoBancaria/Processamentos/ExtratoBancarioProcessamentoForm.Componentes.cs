/*
 * Lays out the bank statement processing form: filter fields above three tabs, each holding a
 * master grid with action buttons over a grid of its lines.
 */
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
    public partial class ExtratoBancarioProcessamentoForm : Nampula.UI.Form
    {
        #region Initialize Component

        /// <summary>
        /// Suspends layout and begins init on each editor before setting properties, then ends init
        /// and resumes; only the configuration link button gets a click handler here.
        /// </summary>
        private void InitializeComponent()
        {
            cmdOK = new Nampula.UI.Button();
            tabPage3 = new System.Windows.Forms.TabPage();
            codigoConfiguracaoEdit = new Nampula.UI.EditTextButton();
            nomeDoContratoEdit = new Nampula.UI.EditTextButton();
            buttonLimparFiltro = new Nampula.UI.Button();
            buttonListar = new Nampula.UI.Button();
            dataDoExtratoAteEdit = new Nampula.UI.EditDateTime();
            dataDoExtratoDeEdit = new Nampula.UI.EditDateTime();
            extratoConfiguracaoLinkedButton = new Nampula.UI.LinkedButton();
            statusDoRetornoCbo = new Nampula.UI.ComboBoxSimple();
            staticText2 = new Nampula.UI.StaticText();
            staticText3 = new Nampula.UI.StaticText();
            staticText1 = new Nampula.UI.StaticText();
            lblContract = new Nampula.UI.StaticText();
            staticText4 = new Nampula.UI.StaticText();
            dataDoProcessamentoDeEdit = new Nampula.UI.EditDateTime();
            staticText5 = new Nampula.UI.StaticText();
            dataDoProcessamentoAteEdit = new Nampula.UI.EditDateTime();
            cmdAtualizar = new Nampula.UI.Button();
            staticText6 = new Nampula.UI.StaticText();
            usuarioEdit = new Nampula.UI.EditTextButton();
            tbcRetornoBancario = new Nampula.UI.TabControl();
            tblAbertos = new DevExpress.XtraTab.XtraTabPage();
            spliContainer2 = new Nampula.UI.SpliContainer();
            grdAbertos = new Nampula.UI.DataGrid();
            ViewAbertas = new DevExpress.XtraGrid.Views.Grid.GridView();
            panel1 = new System.Windows.Forms.Panel();
            cmdDesbloquear = new Nampula.UI.Button();
            cmdProcessar = new Nampula.UI.Button();
            cmdRemover = new Nampula.UI.Button();
            cmdAdicionar = new Nampula.UI.Button();
            grdLinhasAbertas = new Nampula.UI.DataGrid();
            ViewLinhasAbertas = new DevExpress.XtraGrid.Views.Grid.GridView();
            tblProcessados = new DevExpress.XtraTab.XtraTabPage();
            spliContainer1 = new Nampula.UI.SpliContainer();
            grdProcessados = new Nampula.UI.DataGrid();
            ViewProcessadas = new DevExpress.XtraGrid.Views.Grid.GridView();
            panel2 = new System.Windows.Forms.Panel();
            cmdCancelar = new Nampula.UI.Button();
            cmdReconciliar = new Nampula.UI.Button();
            grdLinhasProcessadas = new Nampula.UI.DataGrid();
            ViewLinhasProcessadas = new DevExpress.XtraGrid.Views.Grid.GridView();
            tblConciliados = new DevExpress.XtraTab.XtraTabPage();
            spliContainer3 = new Nampula.UI.SpliContainer();
            grdConciliados = new Nampula.UI.DataGrid();
            ViewConciliadas = new DevExpress.XtraGrid.Views.Grid.GridView();
            panel3 = new System.Windows.Forms.Panel();
            cmdDesfazerReconciliacao = new Nampula.UI.Button();
            grdLinhasConciliadas = new Nampula.UI.DataGrid();
            ViewLinhasConciliadas = new DevExpress.XtraGrid.Views.Grid.GridView();
            staticText7 = new Nampula.UI.StaticText();
            ContaBancariaEdit = new Nampula.UI.EditTextButton();
            cmdAtualizarReconciliacao = new Nampula.UI.Button();
            layoutEdit = new Nampula.UI.EditTextButton();
            ((System.ComponentModel.ISupportInitialize)(codigoConfiguracaoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nomeDoContratoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoAteEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoAteEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoDeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoDeEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(statusDoRetornoCbo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoDeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoDeEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoAteEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoAteEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(usuarioEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tbcRetornoBancario)).BeginInit();
            tbcRetornoBancario.SuspendLayout();
            tblAbertos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spliContainer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spliContainer2.Panel1)).BeginInit();
            spliContainer2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spliContainer2.Panel2)).BeginInit();
            spliContainer2.Panel2.SuspendLayout();
            spliContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdAbertos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewAbertas)).BeginInit();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdLinhasAbertas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewLinhasAbertas)).BeginInit();
            tblProcessados.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spliContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spliContainer1.Panel1)).BeginInit();
            spliContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spliContainer1.Panel2)).BeginInit();
            spliContainer1.Panel2.SuspendLayout();
            spliContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdProcessados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewProcessadas)).BeginInit();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdLinhasProcessadas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewLinhasProcessadas)).BeginInit();
            tblConciliados.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spliContainer3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spliContainer3.Panel1)).BeginInit();
            spliContainer3.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spliContainer3.Panel2)).BeginInit();
            spliContainer3.Panel2.SuspendLayout();
            spliContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdConciliados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewConciliadas)).BeginInit();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdLinhasConciliadas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ViewLinhasConciliadas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ContaBancariaEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // cmdOK
            // 
            cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
            cmdOK.Location = new System.Drawing.Point(10, 541);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(75, 23);
            cmdOK.TabIndex = 2;
            cmdOK.Text = "OK";
            // 
            // tabPage3
            // 
            tabPage3.Location = new System.Drawing.Point(4, 21);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new System.Windows.Forms.Padding(3);
            tabPage3.Size = new System.Drawing.Size(762, 175);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Processados";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // codigoConfiguracaoEdit
            // 
            codigoConfiguracaoEdit.DataSourceInformation = null;
            codigoConfiguracaoEdit.EditValue = "";
            codigoConfiguracaoEdit.Location = new System.Drawing.Point(161, 9);
            codigoConfiguracaoEdit.Name = "codigoConfiguracaoEdit";
            codigoConfiguracaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            codigoConfiguracaoEdit.Properties.Appearance.Options.UseFont = true;
            codigoConfiguracaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            codigoConfiguracaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoConfiguracaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoConfiguracaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            codigoConfiguracaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            codigoConfiguracaoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            codigoConfiguracaoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoConfiguracaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            codigoConfiguracaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            codigoConfiguracaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            codigoConfiguracaoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            codigoConfiguracaoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoConfiguracaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            codigoConfiguracaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            codigoConfiguracaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            codigoConfiguracaoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            codigoConfiguracaoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            codigoConfiguracaoEdit.Properties.AutoHeight = false;
            codigoConfiguracaoEdit.Properties.DisplayFormat.FormatString = "f0";
            codigoConfiguracaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoConfiguracaoEdit.Properties.EditFormat.FormatString = "f0";
            codigoConfiguracaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoConfiguracaoEdit.Properties.ValidateOnEnterKey = true;
            codigoConfiguracaoEdit.Size = new System.Drawing.Size(108, 17);
            codigoConfiguracaoEdit.TabIndex = 14;
            // 
            // nomeDoContratoEdit
            // 
            nomeDoContratoEdit.DataSourceInformation = null;
            nomeDoContratoEdit.EditValue = "";
            nomeDoContratoEdit.Location = new System.Drawing.Point(270, 9);
            nomeDoContratoEdit.Name = "nomeDoContratoEdit";
            nomeDoContratoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            nomeDoContratoEdit.Properties.Appearance.Options.UseFont = true;
            nomeDoContratoEdit.Properties.Appearance.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            nomeDoContratoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            nomeDoContratoEdit.Properties.AutoHeight = false;
            nomeDoContratoEdit.Properties.DisplayFormat.FormatString = "f0";
            nomeDoContratoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            nomeDoContratoEdit.Properties.EditFormat.FormatString = "f0";
            nomeDoContratoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            nomeDoContratoEdit.Size = new System.Drawing.Size(211, 17);
            nomeDoContratoEdit.TabIndex = 15;
            // 
            // buttonLimparFiltro
            // 
            buttonLimparFiltro.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLimparFiltro.Location = new System.Drawing.Point(779, 32);
            buttonLimparFiltro.Name = "buttonLimparFiltro";
            buttonLimparFiltro.Size = new System.Drawing.Size(78, 23);
            buttonLimparFiltro.TabIndex = 23;
            buttonLimparFiltro.Text = "Limpar Filtro";
            // 
            // buttonListar
            // 
            buttonListar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonListar.Location = new System.Drawing.Point(779, 6);
            buttonListar.Name = "buttonListar";
            buttonListar.Size = new System.Drawing.Size(78, 23);
            buttonListar.TabIndex = 22;
            buttonListar.Text = "Listar";
            // 
            // dataDoExtratoAteEdit
            // 
            dataDoExtratoAteEdit.DataSourceInformation = null;
            dataDoExtratoAteEdit.EditValue = null;
            dataDoExtratoAteEdit.Location = new System.Drawing.Point(307, 26);
            dataDoExtratoAteEdit.Name = "dataDoExtratoAteEdit";
            dataDoExtratoAteEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataDoExtratoAteEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoAteEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataDoExtratoAteEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoAteEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataDoExtratoAteEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoAteEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataDoExtratoAteEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoAteEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoExtratoAteEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoExtratoAteEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            dataDoExtratoAteEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            dataDoExtratoAteEdit.Properties.Mask.ShowPlaceHolders = false;
            dataDoExtratoAteEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataDoExtratoAteEdit.Size = new System.Drawing.Size(108, 20);
            dataDoExtratoAteEdit.TabIndex = 19;
            // 
            // dataDoExtratoDeEdit
            // 
            dataDoExtratoDeEdit.DataSourceInformation = null;
            dataDoExtratoDeEdit.EditValue = null;
            dataDoExtratoDeEdit.Location = new System.Drawing.Point(161, 26);
            dataDoExtratoDeEdit.Name = "dataDoExtratoDeEdit";
            dataDoExtratoDeEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataDoExtratoDeEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoDeEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataDoExtratoDeEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoDeEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataDoExtratoDeEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoDeEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataDoExtratoDeEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoExtratoDeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoExtratoDeEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoExtratoDeEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            dataDoExtratoDeEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            dataDoExtratoDeEdit.Properties.Mask.ShowPlaceHolders = false;
            dataDoExtratoDeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataDoExtratoDeEdit.Size = new System.Drawing.Size(108, 20);
            dataDoExtratoDeEdit.TabIndex = 17;
            // 
            // extratoConfiguracaoLinkedButton
            // 
            extratoConfiguracaoLinkedButton.LinkedTo = null;
            extratoConfiguracaoLinkedButton.Location = new System.Drawing.Point(143, 9);
            extratoConfiguracaoLinkedButton.Name = "extratoConfiguracaoLinkedButton";
            extratoConfiguracaoLinkedButton.Size = new System.Drawing.Size(20, 14);
            extratoConfiguracaoLinkedButton.TabIndex = 13;
            extratoConfiguracaoLinkedButton.Text = "linkedButton1";
            extratoConfiguracaoLinkedButton.Click += ExtratoConfiguracaoLinkedButton_Click;
            // 
            // statusDoRetornoCbo
            // 
            statusDoRetornoCbo.DataSourceInformation = null;
            statusDoRetornoCbo.Location = new System.Drawing.Point(161, 67);
            statusDoRetornoCbo.Name = "statusDoRetornoCbo";
            statusDoRetornoCbo.Properties.Appearance.Options.UseFont = true;
            statusDoRetornoCbo.Properties.AutoHeight = false;
            statusDoRetornoCbo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            statusDoRetornoCbo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            statusDoRetornoCbo.Size = new System.Drawing.Size(254, 17);
            statusDoRetornoCbo.TabIndex = 21;
            // 
            // staticText2
            // 
            staticText2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText2.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText2.LinkedTo = statusDoRetornoCbo;
            staticText2.Location = new System.Drawing.Point(12, 67);
            staticText2.Name = "staticText2";
            staticText2.Size = new System.Drawing.Size(149, 17);
            staticText2.TabIndex = 20;
            staticText2.Text = "Status";
            // 
            // staticText3
            // 
            staticText3.Font = new System.Drawing.Font("Tahoma", 5.28F);
            staticText3.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText3.LinkedTo = dataDoExtratoAteEdit;
            staticText3.Location = new System.Drawing.Point(275, 26);
            staticText3.Name = "staticText3";
            staticText3.Size = new System.Drawing.Size(32, 20);
            staticText3.TabIndex = 18;
            staticText3.Text = "Até";
            // 
            // staticText1
            // 
            staticText1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText1.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText1.LinkedTo = dataDoExtratoDeEdit;
            staticText1.Location = new System.Drawing.Point(12, 26);
            staticText1.Name = "staticText1";
            staticText1.Size = new System.Drawing.Size(149, 20);
            staticText1.TabIndex = 16;
            staticText1.Text = "Data do Extrato";
            // 
            // lblContract
            // 
            lblContract.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblContract.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lblContract.LinkedTo = codigoConfiguracaoEdit;
            lblContract.Location = new System.Drawing.Point(12, 9);
            lblContract.Name = "lblContract";
            lblContract.Size = new System.Drawing.Size(149, 17);
            lblContract.TabIndex = 12;
            lblContract.Text = "Configuração";
            // 
            // staticText4
            // 
            staticText4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText4.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText4.LinkedTo = dataDoProcessamentoDeEdit;
            staticText4.Location = new System.Drawing.Point(12, 46);
            staticText4.Name = "staticText4";
            staticText4.Size = new System.Drawing.Size(149, 20);
            staticText4.TabIndex = 16;
            staticText4.Text = "Data do Processamento";
            // 
            // dataDoProcessamentoDeEdit
            // 
            dataDoProcessamentoDeEdit.DataSourceInformation = null;
            dataDoProcessamentoDeEdit.EditValue = null;
            dataDoProcessamentoDeEdit.Location = new System.Drawing.Point(161, 46);
            dataDoProcessamentoDeEdit.Name = "dataDoProcessamentoDeEdit";
            dataDoProcessamentoDeEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataDoProcessamentoDeEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoDeEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataDoProcessamentoDeEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoDeEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataDoProcessamentoDeEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoDeEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataDoProcessamentoDeEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoDeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoProcessamentoDeEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoProcessamentoDeEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            dataDoProcessamentoDeEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            dataDoProcessamentoDeEdit.Properties.Mask.ShowPlaceHolders = false;
            dataDoProcessamentoDeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataDoProcessamentoDeEdit.Size = new System.Drawing.Size(108, 20);
            dataDoProcessamentoDeEdit.TabIndex = 17;
            // 
            // staticText5
            // 
            staticText5.Font = new System.Drawing.Font("Tahoma", 5.28F);
            staticText5.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText5.LinkedTo = dataDoProcessamentoAteEdit;
            staticText5.Location = new System.Drawing.Point(275, 46);
            staticText5.Name = "staticText5";
            staticText5.Size = new System.Drawing.Size(32, 20);
            staticText5.TabIndex = 18;
            staticText5.Text = "Até";
            // 
            // dataDoProcessamentoAteEdit
            // 
            dataDoProcessamentoAteEdit.DataSourceInformation = null;
            dataDoProcessamentoAteEdit.EditValue = null;
            dataDoProcessamentoAteEdit.Location = new System.Drawing.Point(307, 46);
            dataDoProcessamentoAteEdit.Name = "dataDoProcessamentoAteEdit";
            dataDoProcessamentoAteEdit.Properties.Appearance.Options.UseTextOptions = true;
            dataDoProcessamentoAteEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoAteEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            dataDoProcessamentoAteEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoAteEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            dataDoProcessamentoAteEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoAteEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            dataDoProcessamentoAteEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            dataDoProcessamentoAteEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoProcessamentoAteEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dataDoProcessamentoAteEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            dataDoProcessamentoAteEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            dataDoProcessamentoAteEdit.Properties.Mask.ShowPlaceHolders = false;
            dataDoProcessamentoAteEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            dataDoProcessamentoAteEdit.Size = new System.Drawing.Size(108, 20);
            dataDoProcessamentoAteEdit.TabIndex = 19;
            // 
            // cmdAtualizar
            // 
            cmdAtualizar.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            cmdAtualizar.Location = new System.Drawing.Point(785, 541);
            cmdAtualizar.Name = "cmdAtualizar";
            cmdAtualizar.Size = new System.Drawing.Size(75, 23);
            cmdAtualizar.TabIndex = 2;
            cmdAtualizar.Text = "Atualizar";
            // 
            // staticText6
            // 
            staticText6.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText6.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText6.LinkedTo = usuarioEdit;
            staticText6.Location = new System.Drawing.Point(12, 87);
            staticText6.Name = "staticText6";
            staticText6.Size = new System.Drawing.Size(149, 17);
            staticText6.TabIndex = 12;
            staticText6.Text = "Usuário Responsável";
            // 
            // usuarioEdit
            // 
            usuarioEdit.DataSourceInformation = null;
            usuarioEdit.EditValue = "";
            usuarioEdit.Location = new System.Drawing.Point(161, 87);
            usuarioEdit.Name = "usuarioEdit";
            usuarioEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            usuarioEdit.Properties.Appearance.Options.UseFont = true;
            usuarioEdit.Properties.Appearance.Options.UseTextOptions = true;
            usuarioEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            usuarioEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            usuarioEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            usuarioEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            usuarioEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            usuarioEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            usuarioEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            usuarioEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            usuarioEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            usuarioEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            usuarioEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            usuarioEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            usuarioEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            usuarioEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            usuarioEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            usuarioEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            usuarioEdit.Properties.AutoHeight = false;
            usuarioEdit.Properties.DisplayFormat.FormatString = "f0";
            usuarioEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            usuarioEdit.Properties.EditFormat.FormatString = "f0";
            usuarioEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            usuarioEdit.Properties.ValidateOnEnterKey = true;
            usuarioEdit.Size = new System.Drawing.Size(254, 17);
            usuarioEdit.TabIndex = 14;
            // 
            // tbcRetornoBancario
            // 
            tbcRetornoBancario.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbcRetornoBancario.AppearancePage.Header.Options.UseTextOptions = true;
            tbcRetornoBancario.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            tbcRetornoBancario.Location = new System.Drawing.Point(14, 128);
            tbcRetornoBancario.Name = "tbcRetornoBancario";
            tbcRetornoBancario.SelectedTabPage = tblAbertos;
            tbcRetornoBancario.Size = new System.Drawing.Size(847, 407);
            tbcRetornoBancario.TabIndex = 28;
            tbcRetornoBancario.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { tblAbertos, tblProcessados, tblConciliados });
            tbcRetornoBancario.TabPageWidth = 100;
            // 
            // tblAbertos
            // 
            tblAbertos.Controls.Add(spliContainer2);
            tblAbertos.Name = "tblAbertos";
            tblAbertos.Padding = new System.Windows.Forms.Padding(3);
            tblAbertos.Size = new System.Drawing.Size(845, 382);
            tblAbertos.Text = "Em Aberto";
            // 
            // spliContainer2
            // 
            spliContainer2.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            spliContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            spliContainer2.Horizontal = false;
            spliContainer2.Location = new System.Drawing.Point(3, 3);
            spliContainer2.Name = "spliContainer2";
            // 
            // spliContainer2.Panel1
            // 
            spliContainer2.Panel1.Controls.Add(grdAbertos);
            spliContainer2.Panel1.Controls.Add(panel1);
            spliContainer2.Panel1.Text = "Panel1";
            // 
            // spliContainer2.Panel2
            // 
            spliContainer2.Panel2.Controls.Add(grdLinhasAbertas);
            spliContainer2.Panel2.Text = "Panel2";
            spliContainer2.Size = new System.Drawing.Size(839, 376);
            spliContainer2.SplitterPosition = 161;
            spliContainer2.TabIndex = 13;
            spliContainer2.Text = "spliContainer2";
            // 
            // grdAbertos
            // 
            grdAbertos.Dock = System.Windows.Forms.DockStyle.Fill;
            grdAbertos.DontSavePosition = false;
            grdAbertos.Font = new System.Drawing.Font("Tahoma", 8.25F);
            grdAbertos.Location = new System.Drawing.Point(0, 0);
            grdAbertos.MainView = ViewAbertas;
            grdAbertos.Name = "grdAbertos";
            grdAbertos.Size = new System.Drawing.Size(839, 130);
            grdAbertos.TabIndex = 1;
            grdAbertos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewAbertas });
            // 
            // ViewAbertas
            // 
            ViewAbertas.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewAbertas.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            ViewAbertas.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewAbertas.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            ViewAbertas.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewAbertas.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            ViewAbertas.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewAbertas.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            ViewAbertas.GridControl = grdAbertos;
            ViewAbertas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            ViewAbertas.Name = "ViewAbertas";
            ViewAbertas.OptionsView.ColumnAutoWidth = false;
            ViewAbertas.OptionsView.ShowGroupPanel = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(cmdDesbloquear);
            panel1.Controls.Add(cmdProcessar);
            panel1.Controls.Add(cmdRemover);
            panel1.Controls.Add(cmdAdicionar);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 130);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(839, 31);
            panel1.TabIndex = 0;
            // 
            // cmdDesbloquear
            // 
            cmdDesbloquear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdDesbloquear.Location = new System.Drawing.Point(515, 3);
            cmdDesbloquear.Name = "cmdDesbloquear";
            cmdDesbloquear.Size = new System.Drawing.Size(75, 23);
            cmdDesbloquear.TabIndex = 7;
            cmdDesbloquear.Text = "Desbloquear";
            cmdDesbloquear.ToolTip = "Desbloquear Arquivo em Processamento";
            // 
            // cmdProcessar
            // 
            cmdProcessar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdProcessar.Location = new System.Drawing.Point(755, 3);
            cmdProcessar.Name = "cmdProcessar";
            cmdProcessar.Size = new System.Drawing.Size(75, 23);
            cmdProcessar.TabIndex = 7;
            cmdProcessar.Text = "Processar";
            // 
            // cmdRemover
            // 
            cmdRemover.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdRemover.Location = new System.Drawing.Point(674, 3);
            cmdRemover.Name = "cmdRemover";
            cmdRemover.Size = new System.Drawing.Size(75, 23);
            cmdRemover.TabIndex = 5;
            cmdRemover.Text = "Remover";
            // 
            // cmdAdicionar
            // 
            cmdAdicionar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdAdicionar.Location = new System.Drawing.Point(593, 3);
            cmdAdicionar.Name = "cmdAdicionar";
            cmdAdicionar.Size = new System.Drawing.Size(75, 23);
            cmdAdicionar.TabIndex = 3;
            cmdAdicionar.Text = "Novo";
            // 
            // grdLinhasAbertas
            // 
            grdLinhasAbertas.Dock = System.Windows.Forms.DockStyle.Fill;
            grdLinhasAbertas.DontSavePosition = false;
            grdLinhasAbertas.Font = new System.Drawing.Font("Tahoma", 8.25F);
            grdLinhasAbertas.Location = new System.Drawing.Point(0, 0);
            grdLinhasAbertas.MainView = ViewLinhasAbertas;
            grdLinhasAbertas.Name = "grdLinhasAbertas";
            grdLinhasAbertas.Size = new System.Drawing.Size(839, 205);
            grdLinhasAbertas.TabIndex = 12;
            grdLinhasAbertas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewLinhasAbertas });
            // 
            // ViewLinhasAbertas
            // 
            ViewLinhasAbertas.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasAbertas.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            ViewLinhasAbertas.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasAbertas.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasAbertas.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasAbertas.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasAbertas.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasAbertas.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasAbertas.GridControl = grdLinhasAbertas;
            ViewLinhasAbertas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            ViewLinhasAbertas.Name = "ViewLinhasAbertas";
            ViewLinhasAbertas.OptionsDetail.AllowZoomDetail = false;
            ViewLinhasAbertas.OptionsDetail.EnableMasterViewMode = false;
            ViewLinhasAbertas.OptionsDetail.ShowDetailTabs = false;
            ViewLinhasAbertas.OptionsDetail.SmartDetailExpand = false;
            ViewLinhasAbertas.OptionsView.ColumnAutoWidth = false;
            ViewLinhasAbertas.OptionsView.ShowDetailButtons = false;
            ViewLinhasAbertas.OptionsView.ShowGroupPanel = false;
            // 
            // tblProcessados
            // 
            tblProcessados.Controls.Add(spliContainer1);
            tblProcessados.Name = "tblProcessados";
            tblProcessados.Size = new System.Drawing.Size(845, 382);
            tblProcessados.Text = "Processados";
            // 
            // spliContainer1
            // 
            spliContainer1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            spliContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            spliContainer1.Horizontal = false;
            spliContainer1.Location = new System.Drawing.Point(0, 0);
            spliContainer1.Name = "spliContainer1";
            // 
            // spliContainer1.Panel1
            // 
            spliContainer1.Panel1.Controls.Add(grdProcessados);
            spliContainer1.Panel1.Controls.Add(panel2);
            spliContainer1.Panel1.Text = "Panel1";
            // 
            // spliContainer1.Panel2
            // 
            spliContainer1.Panel2.Controls.Add(grdLinhasProcessadas);
            spliContainer1.Panel2.Text = "Panel2";
            spliContainer1.Size = new System.Drawing.Size(845, 382);
            spliContainer1.SplitterPosition = 161;
            spliContainer1.TabIndex = 14;
            spliContainer1.Text = "spliContainer1";
            // 
            // grdProcessados
            // 
            grdProcessados.Dock = System.Windows.Forms.DockStyle.Fill;
            grdProcessados.DontSavePosition = false;
            grdProcessados.Font = new System.Drawing.Font("Tahoma", 8.25F);
            grdProcessados.Location = new System.Drawing.Point(0, 0);
            grdProcessados.MainView = ViewProcessadas;
            grdProcessados.Name = "grdProcessados";
            grdProcessados.Size = new System.Drawing.Size(845, 130);
            grdProcessados.TabIndex = 1;
            grdProcessados.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewProcessadas });
            // 
            // ViewProcessadas
            // 
            ViewProcessadas.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewProcessadas.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            ViewProcessadas.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewProcessadas.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            ViewProcessadas.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewProcessadas.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            ViewProcessadas.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewProcessadas.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            ViewProcessadas.GridControl = grdProcessados;
            ViewProcessadas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            ViewProcessadas.Name = "ViewProcessadas";
            ViewProcessadas.OptionsView.ColumnAutoWidth = false;
            ViewProcessadas.OptionsView.ShowGroupPanel = false;
            // 
            // panel2
            // 
            panel2.Controls.Add(cmdCancelar);
            panel2.Controls.Add(cmdReconciliar);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(0, 130);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(845, 31);
            panel2.TabIndex = 0;
            // 
            // cmdCancelar
            // 
            cmdCancelar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdCancelar.Location = new System.Drawing.Point(685, 4);
            cmdCancelar.Name = "cmdCancelar";
            cmdCancelar.Size = new System.Drawing.Size(75, 23);
            cmdCancelar.TabIndex = 7;
            cmdCancelar.Text = "Cancelar";
            // 
            // cmdReconciliar
            // 
            cmdReconciliar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdReconciliar.Location = new System.Drawing.Point(766, 4);
            cmdReconciliar.Name = "cmdReconciliar";
            cmdReconciliar.Size = new System.Drawing.Size(75, 23);
            cmdReconciliar.TabIndex = 7;
            cmdReconciliar.Text = "Reconciliar";
            // 
            // grdLinhasProcessadas
            // 
            grdLinhasProcessadas.Dock = System.Windows.Forms.DockStyle.Fill;
            grdLinhasProcessadas.DontSavePosition = false;
            grdLinhasProcessadas.Font = new System.Drawing.Font("Tahoma", 8.25F);
            grdLinhasProcessadas.Location = new System.Drawing.Point(0, 0);
            grdLinhasProcessadas.MainView = ViewLinhasProcessadas;
            grdLinhasProcessadas.Name = "grdLinhasProcessadas";
            grdLinhasProcessadas.Size = new System.Drawing.Size(845, 211);
            grdLinhasProcessadas.TabIndex = 12;
            grdLinhasProcessadas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewLinhasProcessadas });
            // 
            // ViewLinhasProcessadas
            // 
            ViewLinhasProcessadas.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasProcessadas.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            ViewLinhasProcessadas.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasProcessadas.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasProcessadas.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasProcessadas.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasProcessadas.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasProcessadas.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasProcessadas.GridControl = grdLinhasProcessadas;
            ViewLinhasProcessadas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            ViewLinhasProcessadas.Name = "ViewLinhasProcessadas";
            ViewLinhasProcessadas.OptionsDetail.AllowZoomDetail = false;
            ViewLinhasProcessadas.OptionsDetail.EnableMasterViewMode = false;
            ViewLinhasProcessadas.OptionsDetail.ShowDetailTabs = false;
            ViewLinhasProcessadas.OptionsDetail.SmartDetailExpand = false;
            ViewLinhasProcessadas.OptionsView.ColumnAutoWidth = false;
            ViewLinhasProcessadas.OptionsView.ShowDetailButtons = false;
            ViewLinhasProcessadas.OptionsView.ShowGroupPanel = false;
            // 
            // tblConciliados
            // 
            tblConciliados.Controls.Add(spliContainer3);
            tblConciliados.Name = "tblConciliados";
            tblConciliados.Size = new System.Drawing.Size(845, 382);
            tblConciliados.Text = "Reconciliados";
            // 
            // spliContainer3
            // 
            spliContainer3.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            spliContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            spliContainer3.Horizontal = false;
            spliContainer3.Location = new System.Drawing.Point(0, 0);
            spliContainer3.Name = "spliContainer3";
            // 
            // spliContainer3.Panel1
            // 
            spliContainer3.Panel1.Controls.Add(grdConciliados);
            spliContainer3.Panel1.Controls.Add(panel3);
            spliContainer3.Panel1.Text = "Panel1";
            // 
            // spliContainer3.Panel2
            // 
            spliContainer3.Panel2.Controls.Add(grdLinhasConciliadas);
            spliContainer3.Panel2.Text = "Panel2";
            spliContainer3.Size = new System.Drawing.Size(845, 382);
            spliContainer3.SplitterPosition = 161;
            spliContainer3.TabIndex = 15;
            spliContainer3.Text = "spliContainer3";
            // 
            // grdConciliados
            // 
            grdConciliados.Dock = System.Windows.Forms.DockStyle.Fill;
            grdConciliados.DontSavePosition = false;
            grdConciliados.Font = new System.Drawing.Font("Tahoma", 8.25F);
            grdConciliados.Location = new System.Drawing.Point(0, 0);
            grdConciliados.MainView = ViewConciliadas;
            grdConciliados.Name = "grdConciliados";
            grdConciliados.Size = new System.Drawing.Size(845, 130);
            grdConciliados.TabIndex = 1;
            grdConciliados.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewConciliadas });
            // 
            // ViewConciliadas
            // 
            ViewConciliadas.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewConciliadas.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            ViewConciliadas.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewConciliadas.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            ViewConciliadas.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewConciliadas.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            ViewConciliadas.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewConciliadas.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            ViewConciliadas.GridControl = grdConciliados;
            ViewConciliadas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            ViewConciliadas.Name = "ViewConciliadas";
            ViewConciliadas.OptionsView.ColumnAutoWidth = false;
            ViewConciliadas.OptionsView.ShowGroupPanel = false;
            // 
            // panel3
            // 
            panel3.Controls.Add(cmdDesfazerReconciliacao);
            panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel3.Location = new System.Drawing.Point(0, 130);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(845, 31);
            panel3.TabIndex = 0;
            // 
            // cmdDesfazerReconciliacao
            // 
            cmdDesfazerReconciliacao.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdDesfazerReconciliacao.Location = new System.Drawing.Point(717, 3);
            cmdDesfazerReconciliacao.Name = "cmdDesfazerReconciliacao";
            cmdDesfazerReconciliacao.Size = new System.Drawing.Size(125, 23);
            cmdDesfazerReconciliacao.TabIndex = 8;
            cmdDesfazerReconciliacao.Text = "Desfazer Reconciliação";
            // 
            // grdLinhasConciliadas
            // 
            grdLinhasConciliadas.Dock = System.Windows.Forms.DockStyle.Fill;
            grdLinhasConciliadas.DontSavePosition = false;
            grdLinhasConciliadas.Font = new System.Drawing.Font("Tahoma", 8.25F);
            grdLinhasConciliadas.Location = new System.Drawing.Point(0, 0);
            grdLinhasConciliadas.MainView = ViewLinhasConciliadas;
            grdLinhasConciliadas.Name = "grdLinhasConciliadas";
            grdLinhasConciliadas.Size = new System.Drawing.Size(845, 211);
            grdLinhasConciliadas.TabIndex = 12;
            grdLinhasConciliadas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewLinhasConciliadas });
            // 
            // ViewLinhasConciliadas
            // 
            ViewLinhasConciliadas.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasConciliadas.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            ViewLinhasConciliadas.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasConciliadas.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasConciliadas.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasConciliadas.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasConciliadas.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            ViewLinhasConciliadas.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            ViewLinhasConciliadas.GridControl = grdLinhasConciliadas;
            ViewLinhasConciliadas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            ViewLinhasConciliadas.Name = "ViewLinhasConciliadas";
            ViewLinhasConciliadas.OptionsDetail.AllowZoomDetail = false;
            ViewLinhasConciliadas.OptionsDetail.EnableMasterViewMode = false;
            ViewLinhasConciliadas.OptionsDetail.ShowDetailTabs = false;
            ViewLinhasConciliadas.OptionsDetail.SmartDetailExpand = false;
            ViewLinhasConciliadas.OptionsView.ColumnAutoWidth = false;
            ViewLinhasConciliadas.OptionsView.ShowDetailButtons = false;
            ViewLinhasConciliadas.OptionsView.ShowGroupPanel = false;
            // 
            // staticText7
            // 
            staticText7.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText7.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText7.LinkedTo = ContaBancariaEdit;
            staticText7.Location = new System.Drawing.Point(12, 107);
            staticText7.Name = "staticText7";
            staticText7.Size = new System.Drawing.Size(149, 17);
            staticText7.TabIndex = 26;
            staticText7.Text = "Conta Bancária";
            // 
            // ContaBancariaEdit
            // 
            ContaBancariaEdit.DataSourceInformation = null;
            ContaBancariaEdit.EditValue = "";
            ContaBancariaEdit.Location = new System.Drawing.Point(161, 107);
            ContaBancariaEdit.Name = "ContaBancariaEdit";
            ContaBancariaEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            ContaBancariaEdit.Properties.Appearance.Options.UseFont = true;
            ContaBancariaEdit.Properties.Appearance.Options.UseTextOptions = true;
            ContaBancariaEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ContaBancariaEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            ContaBancariaEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            ContaBancariaEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            ContaBancariaEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            ContaBancariaEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ContaBancariaEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            ContaBancariaEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            ContaBancariaEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            ContaBancariaEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            ContaBancariaEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ContaBancariaEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            ContaBancariaEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            ContaBancariaEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            ContaBancariaEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            ContaBancariaEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ContaBancariaEdit.Properties.AutoHeight = false;
            ContaBancariaEdit.Properties.DisplayFormat.FormatString = "f0";
            ContaBancariaEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ContaBancariaEdit.Properties.EditFormat.FormatString = "f0";
            ContaBancariaEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ContaBancariaEdit.Properties.ValidateOnEnterKey = true;
            ContaBancariaEdit.Size = new System.Drawing.Size(254, 17);
            ContaBancariaEdit.TabIndex = 27;
            // 
            // cmdAtualizarReconciliacao
            // 
            cmdAtualizarReconciliacao.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            cmdAtualizarReconciliacao.Location = new System.Drawing.Point(642, 541);
            cmdAtualizarReconciliacao.Name = "cmdAtualizarReconciliacao";
            cmdAtualizarReconciliacao.Size = new System.Drawing.Size(125, 23);
            cmdAtualizarReconciliacao.TabIndex = 29;
            cmdAtualizarReconciliacao.Text = "Atualizar Reconciliação";
            cmdAtualizarReconciliacao.Visible = false;
            // 
            // layoutEdit
            // 
            layoutEdit.DataSourceInformation = null;
            layoutEdit.EditValue = "";
            layoutEdit.Location = new System.Drawing.Point(487, 9);
            layoutEdit.Name = "layoutEdit";
            layoutEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            layoutEdit.Properties.Appearance.Options.UseFont = true;
            layoutEdit.Properties.Appearance.Options.UseTextOptions = true;
            layoutEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            layoutEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            layoutEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            layoutEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            layoutEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            layoutEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            layoutEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            layoutEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            layoutEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            layoutEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            layoutEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            layoutEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            layoutEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            layoutEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            layoutEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            layoutEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            layoutEdit.Properties.AutoHeight = false;
            layoutEdit.Properties.DisplayFormat.FormatString = "f0";
            layoutEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            layoutEdit.Properties.EditFormat.FormatString = "f0";
            layoutEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            layoutEdit.Size = new System.Drawing.Size(101, 17);
            layoutEdit.TabIndex = 30;
            layoutEdit.ReadOnly = true;
            // 
            // ExtratoBancarioProcessamentoForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(874, 576);
            Controls.Add(layoutEdit);
            Controls.Add(cmdAtualizarReconciliacao);
            Controls.Add(tbcRetornoBancario);
            Controls.Add(ContaBancariaEdit);
            Controls.Add(staticText7);
            Controls.Add(usuarioEdit);
            Controls.Add(codigoConfiguracaoEdit);
            Controls.Add(nomeDoContratoEdit);
            Controls.Add(buttonLimparFiltro);
            Controls.Add(buttonListar);
            Controls.Add(dataDoProcessamentoAteEdit);
            Controls.Add(dataDoExtratoAteEdit);
            Controls.Add(dataDoProcessamentoDeEdit);
            Controls.Add(dataDoExtratoDeEdit);
            Controls.Add(extratoConfiguracaoLinkedButton);
            Controls.Add(statusDoRetornoCbo);
            Controls.Add(staticText2);
            Controls.Add(staticText5);
            Controls.Add(staticText3);
            Controls.Add(staticText4);
            Controls.Add(staticText1);
            Controls.Add(staticText6);
            Controls.Add(lblContract);
            Controls.Add(cmdAtualizar);
            Controls.Add(cmdOK);
            IconOptions.ShowIcon = false;
            Margin = new System.Windows.Forms.Padding(4);
            Name = "ExtratoBancarioProcessamentoForm";
            Text = "Processamento de Extrato Bancário";
            ((System.ComponentModel.ISupportInitialize)(codigoConfiguracaoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nomeDoContratoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoAteEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoAteEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoDeEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoExtratoDeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(statusDoRetornoCbo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoDeEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoDeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoAteEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataDoProcessamentoAteEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(usuarioEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(tbcRetornoBancario)).EndInit();
            tbcRetornoBancario.ResumeLayout(false);
            tblAbertos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer2.Panel1)).EndInit();
            spliContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer2.Panel2)).EndInit();
            spliContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer2)).EndInit();
            spliContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdAbertos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ViewAbertas)).EndInit();
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdLinhasAbertas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ViewLinhasAbertas)).EndInit();
            tblProcessados.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer1.Panel1)).EndInit();
            spliContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer1.Panel2)).EndInit();
            spliContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer1)).EndInit();
            spliContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdProcessados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ViewProcessadas)).EndInit();
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdLinhasProcessadas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ViewLinhasProcessadas)).EndInit();
            tblConciliados.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer3.Panel1)).EndInit();
            spliContainer3.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer3.Panel2)).EndInit();
            spliContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spliContainer3)).EndInit();
            spliContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdConciliados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ViewConciliadas)).EndInit();
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdLinhasConciliadas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ViewLinhasConciliadas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ContaBancariaEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutEdit.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
