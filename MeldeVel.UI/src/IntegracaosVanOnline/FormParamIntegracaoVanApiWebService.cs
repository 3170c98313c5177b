/*
 * A modal dialog that collects the parameters for downloading files from a VAN through its web
 * service API. It receives a list of sources that it shares with the caller. It shows the first
 * source's version, description, URL and stored period, and lets the user tick any of four
 * processing modules. On OK, ValidarDados checks the period and the module choice.
 * FiltrarOrigensAtivas then narrows the caller's list in place to the ticked modules, first asking
 * the service to fill DDA contracts, and every remaining source is given the chosen period.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using Nampula.UI;

namespace MeldeVel.UI.IntegracaosVanOnline
{
    public class FormParamIntegracaoVanApiWebService : Form
    {
        /// <summary>
        /// The caller's own list instance, not a copy; it is read while the form is built and
        /// shrunk in place on a successful OK.
        /// </summary>
        private readonly List<OrigemDeIntegracaoVanApi> _origensDeIntegracaoVanApi;
        /// <summary>
        /// Used only when the DDA module is ticked, to fill contracts on the sources.
        /// </summary>
        private readonly IServicoIntegracaoVanApi _servicoApiDeIntegracaoVanApi;

        private Button cmdOk;

        private Button cmdCancelar;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.GroupBox gbParam;

        private StaticText dataLancamentoStatic;

        /// <summary>
        /// Holds the start of the period; it starts from the first source's stored start date and
        /// is checked against the end date and today.
        /// </summary>
        private EditDateTime dataOperacaoInicialEdit;

        private StaticText dataLancamentoFinalStatic;

        private EditDateTime dataOperacaoFinalEdit;

        private StaticText staticText1;

        /// <summary>
        /// Read-only; displays the first source's process URL.
        /// </summary>
        private EditText urlWebServiceEdit;

        private StaticText fornecedorStatic;

        private StaticText staticText2;

        private EditText webServiceApi;

        /// <summary>
        /// Read-only; displays the first source's version and description joined by " - ", so
        /// version "2" and description "X" show as "2 - X".
        /// </summary>
        private EditText vanOnlineEd;
        /// <summary>
        /// The four module boxes start checked, so by default every source whose process is one of
        /// the four module types is kept.
        /// </summary>
        private System.Windows.Forms.CheckBox chkExtrato;
        private System.Windows.Forms.CheckBox chkDda;
        private System.Windows.Forms.CheckBox chkPagamento;
        private System.Windows.Forms.CheckBox chkCobranca;

        public FormParamIntegracaoVanApiWebService(List<OrigemDeIntegracaoVanApi> origensDeIntegracaoVanApi,
            IServicoIntegracaoVanApi servicoApiDeIntegracaoVanApi)
        {
            // Fields are set before FormataControles, which reads the list.
            _origensDeIntegracaoVanApi = origensDeIntegracaoVanApi;
            _servicoApiDeIntegracaoVanApi = servicoApiDeIntegracaoVanApi;
            // Must run before FormataControles, which writes into controls that are created here.
            InitializeComponent();
            FormataControles();

            // Attached after InitializeComponent because cmdOk does not exist before it; Cancel is
            // wired inside the designer code instead.
            cmdOk.Click += ButtonOK_Click;
        }

        /// <summary>
        /// Sets OK first so a successful validation closes the dialog with OK; any failure resets
        /// it to None, which keeps the modal dialog open for correction.
        /// </summary>
        private void ButtonOK_Click(Object sender, EventArgs e)
        {
            try
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;

                // Throws on the first invalid input, which skips Close and goes to the catch.
                ValidarDados();

                Close();
            }
            catch (Exception exception)
            {
                DialogResult = System.Windows.Forms.DialogResult.None;
                ShowMessageError(exception, false);
            }
        }

        private void AtualizarListaDeOrigemDeDados(DateTime dataOperacaoInicial, DateTime dataOperacaoFinal)
        {
            // Filters before stamping dates, so only the selected sources receive the period.
            FiltrarOrigensAtivas();

            // The list can still be empty if no source matches a checked module; nothing is dated
            // then.
            if (!_origensDeIntegracaoVanApi.Any()) return;

            // All selected sources get the same period, whatever dates they carried before.
            _origensDeIntegracaoVanApi.ForEach(o =>
            {
                o.DataDeOperacaoInicial = dataOperacaoInicial;
                o.DataDeOperacaoFinal = dataOperacaoFinal;
            });
        }

        /// <summary>
        /// Narrows the list passed to the constructor in place, so the caller sees only the sources
        /// of the checked modules after OK.
        /// </summary>
        public void FiltrarOrigensAtivas()
        {
            List<ProcessoVanEnum> enumsAtivos = new List<ProcessoVanEnum>();
            // Each ticked box adds one process type; a source is kept if its ProcessoVanEnum is
            // among them.
            if (chkCobranca.Checked) enumsAtivos.Add(ProcessoVanEnum.RetornoCobranca);
            if (chkPagamento.Checked) enumsAtivos.Add(ProcessoVanEnum.RetornoPagamento);
            if (chkDda.Checked)
            {
                enumsAtivos.Add(ProcessoVanEnum.RetornoDda);
                // Runs on the whole list before filtering, so every DDA source gets its contracts
                // before the list is narrowed.
                _servicoApiDeIntegracaoVanApi.PreencherContratosDdaParaProcessamentoVan(_origensDeIntegracaoVanApi);
            }

            if (chkExtrato.Checked) enumsAtivos.Add(ProcessoVanEnum.RetornoExtrato);

            // ToList materializes the selection before Clear; a lazy Where over the same list
            // would yield nothing after clearing.
            var origens = _origensDeIntegracaoVanApi.Where(origem => enumsAtivos.Contains(origem.ProcessoVanEnum)).ToList();

            // Clear and AddRange keep the same List object, so references held elsewhere see the
            // narrowed contents.
            _origensDeIntegracaoVanApi.Clear();
            _origensDeIntegracaoVanApi.AddRange(origens);
        }

        /// <summary>
        /// Checks run in order and the first failure throws; the source list is changed only after
        /// every check passes, so a rejected input leaves it untouched.
        /// </summary>
        private void ValidarDados()
        {
            // EditValue is an object that stays null while the editor is empty, which is why it is
            // null-checked before being cast to DateTime.
            var periodoInicial = dataOperacaoInicialEdit.EditValue;

            var periodoFinal = dataOperacaoFinalEdit.EditValue;

            // Null checks come before the casts below, which would otherwise fail on an empty
            // editor.
            if (periodoInicial == null)
                throw new Exception("Período inicial invalido!");

            if (periodoFinal == null)
                throw new Exception("Período final invalido!");

            // Dates later than today are rejected, while today itself is accepted; for example, an
            // end date of tomorrow fails.
            if ((DateTime)periodoInicial > DateTime.Today || (DateTime)periodoFinal > DateTime.Today)
                throw new Exception("Período tem que ser menor ou igual a data atual!");

            // Equal start and end dates pass, giving a one-day period; for example, a start of the
            // 10th with an end of the 9th fails.
            if ((DateTime)periodoInicial > (DateTime)periodoFinal)
                throw new Exception("A data inicial não pode ser maior que a data final!");
            // Also stops FiltrarOrigensAtivas from emptying the list because no module was chosen.
            if (!chkCobranca.Checked && !chkPagamento.Checked && !chkDda.Checked && !chkExtrato.Checked)
                throw new Exception("É necessário selecionar ao menos um módulo de integração");
            // Reached only when every check above passed, so the list is narrowed and dated in a
            // single step.
            AtualizarListaDeOrigemDeDados((DateTime)periodoInicial, (DateTime)periodoFinal);
        }

        /// <summary>
        /// Reads the first source, so the list must hold at least one item or the form fails while
        /// it is being built.
        /// </summary>
        private void FormataControles()
        {
            // Only index 0 is shown; other sources in the list may carry different URLs or
            // versions that the form does not display.
            vanOnlineEd.Text = _origensDeIntegracaoVanApi[0].VersaoApi + " - " + _origensDeIntegracaoVanApi[0]?.DescricaoApi;
            urlWebServiceEdit.Text = _origensDeIntegracaoVanApi[0].UrlProcessoApi;
            webServiceApi.Text = _origensDeIntegracaoVanApi[0].VersaoApi;
            // The first source's stored dates become the defaults for the whole period, even
            // though on OK every source is overwritten.
            dataOperacaoInicialEdit.DateTime = _origensDeIntegracaoVanApi[0].DataDeOperacaoInicial;
            dataOperacaoFinalEdit.DateTime = _origensDeIntegracaoVanApi[0].DataDeOperacaoFinal;
            dataOperacaoInicialEdit.Focus();
        }

        /// <summary>
        /// Sets Cancel and leaves the source list unchanged, because only the OK path filters or
        /// dates it.
        /// </summary>
        private void cmdCancelar_Click(Object sender, EventArgs e)
        {
            try
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                // Any error raised while closing is shown to the user rather than passed up to the
                // caller.
                ShowMessageError(exception, false);
            }
        }    

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the form and the child controls added in InitializeComponent.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOk = new Nampula.UI.Button();
            this.cmdCancelar = new Nampula.UI.Button();
            this.gbParam = new System.Windows.Forms.GroupBox();
            this.staticText2 = new Nampula.UI.StaticText();
            this.webServiceApi = new Nampula.UI.EditText();
            this.staticText1 = new Nampula.UI.StaticText();
            this.urlWebServiceEdit = new Nampula.UI.EditText();
            this.fornecedorStatic = new Nampula.UI.StaticText();
            this.vanOnlineEd = new Nampula.UI.EditText();
            this.dataLancamentoStatic = new Nampula.UI.StaticText();
            this.dataOperacaoInicialEdit = new Nampula.UI.EditDateTime();
            this.dataLancamentoFinalStatic = new Nampula.UI.StaticText();
            this.dataOperacaoFinalEdit = new Nampula.UI.EditDateTime();
            this.chkCobranca = new System.Windows.Forms.CheckBox();
            this.chkPagamento = new System.Windows.Forms.CheckBox();
            this.chkDda = new System.Windows.Forms.CheckBox();
            this.chkExtrato = new System.Windows.Forms.CheckBox();
            this.gbParam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webServiceApi.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.urlWebServiceEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vanOnlineEd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(6, 154);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(69, 23);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "OK";
            // 
            // cmdCancelar
            // 
            this.cmdCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancelar.Location = new System.Drawing.Point(81, 154);
            this.cmdCancelar.Name = "cmdCancelar";
            this.cmdCancelar.Size = new System.Drawing.Size(69, 23);
            this.cmdCancelar.TabIndex = 2;
            this.cmdCancelar.Text = "Cancelar";
            this.cmdCancelar.Click += new System.EventHandler(this.cmdCancelar_Click);
            // 
            // gbParam
            // 
            this.gbParam.Controls.Add(this.staticText2);
            this.gbParam.Controls.Add(this.staticText1);
            this.gbParam.Controls.Add(this.webServiceApi);
            this.gbParam.Controls.Add(this.fornecedorStatic);
            this.gbParam.Controls.Add(this.urlWebServiceEdit);
            this.gbParam.Controls.Add(this.vanOnlineEd);
            this.gbParam.Controls.Add(this.dataLancamentoStatic);
            this.gbParam.Controls.Add(this.dataOperacaoInicialEdit);
            this.gbParam.Controls.Add(this.dataLancamentoFinalStatic);
            this.gbParam.Controls.Add(this.dataOperacaoFinalEdit);
            this.gbParam.Controls.Add(this.chkExtrato);
            this.gbParam.Controls.Add(this.chkDda);
            this.gbParam.Controls.Add(this.chkPagamento);
            this.gbParam.Controls.Add(this.chkCobranca);
            this.gbParam.Location = new System.Drawing.Point(6, 12);
            this.gbParam.Name = "gbParam";
            this.gbParam.Size = new System.Drawing.Size(603, 137);
            this.gbParam.TabIndex = 0;
            this.gbParam.TabStop = false;
            // 
            // staticText2
            // 
            this.staticText2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText2.LinkedTo = this.webServiceApi;
            this.staticText2.Location = new System.Drawing.Point(6, 56);
            this.staticText2.Name = "staticText2";
            this.staticText2.Size = new System.Drawing.Size(124, 17);
            this.staticText2.TabIndex = 4;
            this.staticText2.Text = "WebService Api";
            // 
            // webServiceApi
            // 
            this.webServiceApi.DataSourceInformation = null;
            this.webServiceApi.Location = new System.Drawing.Point(130, 56);
            this.webServiceApi.Name = "webServiceApi";
            this.webServiceApi.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.webServiceApi.Properties.Appearance.Options.UseFont = true;
            this.webServiceApi.Properties.Appearance.Options.UseTextOptions = true;
            this.webServiceApi.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.webServiceApi.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.webServiceApi.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.webServiceApi.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.webServiceApi.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.webServiceApi.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.webServiceApi.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.webServiceApi.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.webServiceApi.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.webServiceApi.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.webServiceApi.Properties.AutoHeight = false;
            this.webServiceApi.Properties.DisplayFormat.FormatString = "n0";
            this.webServiceApi.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.webServiceApi.Properties.EditFormat.FormatString = "n0";
            this.webServiceApi.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.webServiceApi.Properties.ReadOnly = true;
            this.webServiceApi.Size = new System.Drawing.Size(468, 17);
            this.webServiceApi.TabIndex = 5;
            // 
            // staticText1
            // 
            this.staticText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText1.LinkedTo = this.urlWebServiceEdit;
            this.staticText1.Location = new System.Drawing.Point(6, 36);
            this.staticText1.Name = "staticText1";
            this.staticText1.Size = new System.Drawing.Size(124, 17);
            this.staticText1.TabIndex = 2;
            this.staticText1.Text = "WebService";
            // 
            // urlWebServiceEdit
            // 
            this.urlWebServiceEdit.DataSourceInformation = null;
            this.urlWebServiceEdit.Location = new System.Drawing.Point(130, 36);
            this.urlWebServiceEdit.Name = "urlWebServiceEdit";
            this.urlWebServiceEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.urlWebServiceEdit.Properties.Appearance.Options.UseFont = true;
            this.urlWebServiceEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.urlWebServiceEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.urlWebServiceEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.urlWebServiceEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.urlWebServiceEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.urlWebServiceEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.urlWebServiceEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.urlWebServiceEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.urlWebServiceEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.urlWebServiceEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.urlWebServiceEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.urlWebServiceEdit.Properties.AutoHeight = false;
            this.urlWebServiceEdit.Properties.DisplayFormat.FormatString = "n0";
            this.urlWebServiceEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.urlWebServiceEdit.Properties.EditFormat.FormatString = "n0";
            this.urlWebServiceEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.urlWebServiceEdit.Properties.ReadOnly = true;
            this.urlWebServiceEdit.Size = new System.Drawing.Size(468, 17);
            this.urlWebServiceEdit.TabIndex = 3;
            // 
            // fornecedorStatic
            // 
            this.fornecedorStatic.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.fornecedorStatic.LinkedTo = this.vanOnlineEd;
            this.fornecedorStatic.Location = new System.Drawing.Point(6, 16);
            this.fornecedorStatic.Name = "fornecedorStatic";
            this.fornecedorStatic.Size = new System.Drawing.Size(124, 17);
            this.fornecedorStatic.TabIndex = 0;
            this.fornecedorStatic.Text = "VAN";
            // 
            // vanOnlineEd
            // 
            this.vanOnlineEd.DataSourceInformation = null;
            this.vanOnlineEd.Location = new System.Drawing.Point(130, 16);
            this.vanOnlineEd.Name = "vanOnlineEd";
            this.vanOnlineEd.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.vanOnlineEd.Properties.Appearance.Options.UseFont = true;
            this.vanOnlineEd.Properties.Appearance.Options.UseTextOptions = true;
            this.vanOnlineEd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.vanOnlineEd.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.vanOnlineEd.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.vanOnlineEd.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.vanOnlineEd.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.vanOnlineEd.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.vanOnlineEd.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.vanOnlineEd.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.vanOnlineEd.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.vanOnlineEd.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.vanOnlineEd.Properties.AutoHeight = false;
            this.vanOnlineEd.Properties.DisplayFormat.FormatString = "n0";
            this.vanOnlineEd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vanOnlineEd.Properties.EditFormat.FormatString = "n0";
            this.vanOnlineEd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vanOnlineEd.Properties.ReadOnly = true;
            this.vanOnlineEd.Size = new System.Drawing.Size(467, 17);
            this.vanOnlineEd.TabIndex = 1;
            // 
            // dataLancamentoStatic
            // 
            this.dataLancamentoStatic.LinkedTo = this.dataOperacaoInicialEdit;
            this.dataLancamentoStatic.Location = new System.Drawing.Point(6, 76);
            this.dataLancamentoStatic.Name = "dataLancamentoStatic";
            this.dataLancamentoStatic.Size = new System.Drawing.Size(124, 20);
            this.dataLancamentoStatic.TabIndex = 8;
            this.dataLancamentoStatic.Text = "Período de Operação";
            // 
            // dataOperacaoInicialEdit
            // 
            this.dataOperacaoInicialEdit.DataSourceInformation = null;
            this.dataOperacaoInicialEdit.EditValue = null;
            this.dataOperacaoInicialEdit.Location = new System.Drawing.Point(130, 76);
            this.dataOperacaoInicialEdit.Name = "dataOperacaoInicialEdit";
            this.dataOperacaoInicialEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.dataOperacaoInicialEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoInicialEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.dataOperacaoInicialEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoInicialEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.dataOperacaoInicialEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoInicialEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.dataOperacaoInicialEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoInicialEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataOperacaoInicialEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataOperacaoInicialEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            this.dataOperacaoInicialEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.dataOperacaoInicialEdit.Properties.Mask.ShowPlaceHolders = false;
            this.dataOperacaoInicialEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataOperacaoInicialEdit.Size = new System.Drawing.Size(124, 20);
            this.dataOperacaoInicialEdit.TabIndex = 9;
            // 
            // dataLancamentoFinalStatic
            // 
            this.dataLancamentoFinalStatic.LinkedTo = this.dataOperacaoFinalEdit;
            this.dataLancamentoFinalStatic.Location = new System.Drawing.Point(260, 76);
            this.dataLancamentoFinalStatic.Name = "dataLancamentoFinalStatic";
            this.dataLancamentoFinalStatic.Size = new System.Drawing.Size(31, 20);
            this.dataLancamentoFinalStatic.TabIndex = 10;
            this.dataLancamentoFinalStatic.Text = "até";
            // 
            // dataOperacaoFinalEdit
            // 
            this.dataOperacaoFinalEdit.DataSourceInformation = null;
            this.dataOperacaoFinalEdit.EditValue = null;
            this.dataOperacaoFinalEdit.Location = new System.Drawing.Point(291, 76);
            this.dataOperacaoFinalEdit.Name = "dataOperacaoFinalEdit";
            this.dataOperacaoFinalEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.dataOperacaoFinalEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoFinalEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.dataOperacaoFinalEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoFinalEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.dataOperacaoFinalEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoFinalEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.dataOperacaoFinalEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.dataOperacaoFinalEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataOperacaoFinalEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dataOperacaoFinalEdit.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            this.dataOperacaoFinalEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.dataOperacaoFinalEdit.Properties.Mask.ShowPlaceHolders = false;
            this.dataOperacaoFinalEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataOperacaoFinalEdit.Size = new System.Drawing.Size(110, 20);
            this.dataOperacaoFinalEdit.TabIndex = 11;
            // 
            // chkCobranca
            // 
            this.chkCobranca.AutoSize = true;
            this.chkCobranca.Location = new System.Drawing.Point(6, 107);
            this.chkCobranca.Name = "chkCobranca";
            this.chkCobranca.Size = new System.Drawing.Size(72, 17);
            this.chkCobranca.TabIndex = 12;
            this.chkCobranca.Text = "Cobrança";
            this.chkCobranca.UseVisualStyleBackColor = true;
            this.chkCobranca.Checked = true;
            // 
            // chkPagamento
            // 
            this.chkPagamento.AutoSize = true;
            this.chkPagamento.Location = new System.Drawing.Point(95, 107);
            this.chkPagamento.Name = "chkPagamento";
            this.chkPagamento.Size = new System.Drawing.Size(80, 17);
            this.chkPagamento.TabIndex = 13;
            this.chkPagamento.Text = "Pagamento";
            this.chkPagamento.UseVisualStyleBackColor = true;
            this.chkPagamento.Checked = true;
            // 
            // chkDda
            // 
            this.chkDda.AutoSize = true;
            this.chkDda.Location = new System.Drawing.Point(192, 107);
            this.chkDda.Name = "chkDda";
            this.chkDda.Size = new System.Drawing.Size(47, 17);
            this.chkDda.TabIndex = 14;
            this.chkDda.Text = "DDA";
            this.chkDda.UseVisualStyleBackColor = true;
            this.chkDda.Checked = true;
            // 
            // chkExtrato
            // 
            this.chkExtrato.AutoSize = true;
            this.chkExtrato.Location = new System.Drawing.Point(256, 107);
            this.chkExtrato.Name = "chkExtrato";
            this.chkExtrato.Size = new System.Drawing.Size(62, 17);
            this.chkExtrato.TabIndex = 15;
            this.chkExtrato.Text = "Extrato";
            this.chkExtrato.UseVisualStyleBackColor = true;
            this.chkExtrato.Checked = true;
            // 
            // FormParamIntegracaoVanApiWebService
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(621, 189);
            this.Controls.Add(this.gbParam);
            this.Controls.Add(this.cmdCancelar);
            this.Controls.Add(this.cmdOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormParamIntegracaoVanApiWebService";
            this.Text = "Parametros para Baixar Arquivos Disponíveis na VAN pelo WebService";
            this.gbParam.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webServiceApi.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.urlWebServiceEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vanOnlineEd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
