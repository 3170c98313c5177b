/*
 * Shows a modal dialog that collects a bank contract and a movement date range. The constructor
 * stores the injected list source, general settings, logged company and contract service. It then
 * builds the designer controls and attaches the same contract selection list to both the code
 * field and the name field. Each lookup first sets a database filter from the settings, then
 * reloads the picked contract through the service and fills both fields. OK copies the two date
 * editors into the public fields, and a blank date shows an error while the dialog stays open.
 */
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.CobrancaEletronica.ContratosBancarios;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using ListaDeSelecaoExtencoes = MeldeVel.UI.Comum.ListaDeSelecao.Extencoes.ListaDeSelecaoExtencoes;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    /// <summary>
    /// Dialog that collects a bank contract and a movement date range; the caller reads
    /// contratoSelecionado, dataInicial and dataFinal after it closes with OK.
    /// </summary>
    public class FormConsultaEmLoteParametrosWebService : Nampula.UI.Form
    {
        /// <summary>
        /// Both selection lists built in CriarListaDeSelecaoParaContratoBancario share this one
        /// source.
        /// </summary>
        private readonly ITodasListaDeSelecao<ContratoBancario> _listaDeSelecaoParaContratoBancario;
        /// <summary>
        /// Stays null until a contract is picked; confirming with OK does not require one, so
        /// callers must handle null.
        /// </summary>
        public ContratoBancario contratoSelecionado;
        /// <summary>
        /// Read again on every lookup in the before-handler, so the setting's value at lookup time
        /// decides the database filter.
        /// </summary>
        private ConfiguracaoGeral _configuracaoGeral;
        /// <summary>
        /// May be null; the before-handler reaches it through a null-conditional access.
        /// </summary>
        private IEmpresaLocalLogada _empresaLocalLogada;
        /// <summary>
        /// After each selection, the full contract is fetched from here by its code.
        /// </summary>
        private IServicoDeContratoBancario _servicoDeContratoBancario;
        /// <summary>
        /// Written only by PreencherDados when OK is pressed; before that it holds
        /// default(DateTime), not the yesterday shown in the editor.
        /// </summary>
        public DateTime dataInicial;

        public DateTime dataFinal;

        public FormConsultaEmLoteParametrosWebService(
            ITodasListaDeSelecao<ContratoBancario> listaDeSelecaoParaContratoBancario,
            ConfiguracaoGeral configuracaoGeral,
            IEmpresaLocalLogada empresaLocalLogada,
            IServicoDeContratoBancario servicoDeContratoBancario)
        {
            _listaDeSelecaoParaContratoBancario = listaDeSelecaoParaContratoBancario;
            _configuracaoGeral = configuracaoGeral;
            _empresaLocalLogada = empresaLocalLogada;
            _servicoDeContratoBancario = servicoDeContratoBancario;

            // Must run before FormataControles, which sets properties on controls that exist only
            // once this has created them.
            InitializeComponent();

            FormataControles();

            // OK is wired here, while Cancel is wired in the designer code.
            cmdOk.Click += ButtonOK_Click;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;

                PreencherDados();

                Close();
            }
            catch (Exception exception)
            {
                // The designer also gives cmdOk a DialogResult of OK, so resetting to None here is
                // what keeps the modal dialog open after a blank date.
                DialogResult = DialogResult.None;
                ShowMessageError(exception);
            }
        }

        private void PreencherDados()
        {
            // The date editors accept blank input, so EditValue can be null here; the exceptions
            // below reach the catch in the OK handler and are shown to the user.
            var dataInicial = dataOperacaoInicialEdit.EditValue;
            var dataFinal = dataOperacaoFinalEdit.EditValue;

            if (dataInicial == null)
                throw new Exception("Período inicial invalido!");

            if (dataFinal == null)
                throw new Exception("Período final invalido!");

            // Both dates are written only after both checks pass, so a failed check never leaves
            // one date updated and the other stale.
            this.dataInicial = (DateTime) dataInicial;
            this.dataFinal = (DateTime) dataFinal;
        }

        private void FormataControles()
        {
            // The selection lists need txtContract and txtContractName, which InitializeComponent
            // has already created by this point.
            CriarListaDeSelecaoParaContratoBancario();

            // Both ends default to yesterday, so an unchanged dialog queries a single day of
            // movement.
            dataOperacaoInicialEdit.DateTime = DateTime.Today.AddDays(-1);
            dataOperacaoFinalEdit.DateTime = DateTime.Today.AddDays(-1);

            dataOperacaoInicialEdit.Focus();
        }

        private void AntesDeSelecionarUmContratoBancario(object arg1, ListaDeSelecaoEventArg<ContratoBancario> contratoArg)
        {
            try
            {
                // Cleared on every lookup so a database filter set by an earlier lookup never
                // carries over; it is restricted to the logged company's database only when the
                // general setting asks for it, and stays null if no company is logged in.
                contratoArg.BancoDeDados = null;
                if (_configuracaoGeral.ListarTituloEContratosSomenteDaBaseLogada)
                    contratoArg.BancoDeDados = _empresaLocalLogada?.BancoDeDados;
            }
            catch (Exception e)
            {
                // Errors here are shown and swallowed, so they never escape to the list that
                // raised the event.
                ShowMessageError(e);
            }
        }

        private void AposSelecionarUmContratoBancario(object arg1,
            ListaDeSelecaoEventArg<ContratoBancario> contratoBancarioEventArg)
        {
            try
            {
                
                // An empty selection returns early, leaving any previously chosen contract and
                // both text fields unchanged.
                if (contratoBancarioEventArg.ObjetoSelecionado == null)
                    return;

                // The full contract is reloaded from the service by its code instead of using the
                // list row, so the caller gets the contract as the service returns it.
                contratoSelecionado = _servicoDeContratoBancario.ObterPor(contratoBancarioEventArg.ObjetoSelecionado.Codigo);

                // The code is shown as text and the name as Descricao. If the service returns
                // null, this line throws, the catch shows the error and contratoSelecionado is
                // left null.
                txtContract.EditValue = contratoSelecionado.Codigo.ToString();
                txtContractName.EditValue = contratoSelecionado.Descricao;
                
            }
            catch (Exception e)
            {
                ShowMessageError(e);
            }
        }
        private void CriarListaDeSelecaoParaContratoBancario()
        {
            // The code field and the name field open the same list with the same handlers, so
            // picking in either one fills both fields and sets the same contract.
            var listaDeSelecaoParametro = new ListaDeSelecaoParametroContratoBancario("Codigo");
            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(txtContract, this,
                _listaDeSelecaoParaContratoBancario,
                listaDeSelecaoParametro,
                AntesDeSelecionarUmContratoBancario,
                AposSelecionarUmContratoBancario);

            var listaDeSelecaoParametro2 = new ListaDeSelecaoParametroContratoBancario("Descricao");
            ListaDeSelecaoExtencoes.CriarListaDeSelecaoPara(txtContractName, this,
                _listaDeSelecaoParaContratoBancario,
                listaDeSelecaoParametro2,
                AntesDeSelecionarUmContratoBancario,
                AposSelecionarUmContratoBancario);
        }

        /// <summary>
        /// The designer already gives this button DialogResult Cancel. Setting it again and closing
        /// ends the dialog without calling PreencherDados, so the public dates keep whatever they
        /// held before.
        /// </summary>
        private void cmdCancelar_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;

                Close();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Designer components are released only on an explicit dispose (disposing true); the base
        /// form always gets the call so it can release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Nampula.UI.Button cmdOk;
        private Nampula.UI.Button cmdCancelar;
        private System.Windows.Forms.GroupBox gbParam;
        private Nampula.UI.StaticText dataLancamentoStatic;
        /// <summary>
        /// Its mask is set through MaskSettings with blank input allowed, which is why
        /// PreencherDados must check EditValue for null.
        /// </summary>
        private Nampula.UI.EditDateTime dataOperacaoInicialEdit;
        private Nampula.UI.StaticText dataLancamentoFinalStatic;
        /// <summary>
        /// Uses the same date pattern as the initial editor, but sets it through the Mask
        /// properties instead of MaskSettings.
        /// </summary>
        private Nampula.UI.EditDateTime dataOperacaoFinalEdit;
        private Nampula.UI.EditTextButton txtContractName;
        /// <summary>
        /// Picking a contract from this field or from txtContractName runs the same handlers, so
        /// both fields always show the same contract.
        /// </summary>
        private Nampula.UI.EditTextButton txtContract;
        private Nampula.UI.StaticText staticText2;
        private Nampula.UI.LinkedButton contractLinkedButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOk = new Nampula.UI.Button();
            this.cmdCancelar = new Nampula.UI.Button();
            this.gbParam = new System.Windows.Forms.GroupBox();
            this.dataLancamentoStatic = new Nampula.UI.StaticText();
            this.dataOperacaoInicialEdit = new Nampula.UI.EditDateTime();
            this.dataLancamentoFinalStatic = new Nampula.UI.StaticText();
            this.dataOperacaoFinalEdit = new Nampula.UI.EditDateTime();
            this.txtContractName = new Nampula.UI.EditTextButton();
            this.txtContract = new Nampula.UI.EditTextButton();
            this.staticText2 = new Nampula.UI.StaticText();
            this.contractLinkedButton = new Nampula.UI.LinkedButton();
            this.gbParam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContractName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContract.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(7, 88);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(69, 23);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "OK";
            // 
            // cmdCancelar
            // 
            this.cmdCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancelar.Location = new System.Drawing.Point(83, 88);
            this.cmdCancelar.Name = "cmdCancelar";
            this.cmdCancelar.Size = new System.Drawing.Size(69, 23);
            this.cmdCancelar.TabIndex = 2;
            this.cmdCancelar.Text = "Cancelar";
            this.cmdCancelar.Click += new System.EventHandler(this.cmdCancelar_Click);
            // 
            // gbParam
            // 
            this.gbParam.Controls.Add(this.contractLinkedButton);
            this.gbParam.Controls.Add(this.staticText2);
            this.gbParam.Controls.Add(this.txtContract);
            this.gbParam.Controls.Add(this.txtContractName);
            this.gbParam.Controls.Add(this.dataLancamentoStatic);
            this.gbParam.Controls.Add(this.dataOperacaoInicialEdit);
            this.gbParam.Controls.Add(this.dataLancamentoFinalStatic);
            this.gbParam.Controls.Add(this.dataOperacaoFinalEdit);
            this.gbParam.Location = new System.Drawing.Point(7, 4);
            this.gbParam.Name = "gbParam";
            this.gbParam.Size = new System.Drawing.Size(424, 78);
            this.gbParam.TabIndex = 0;
            this.gbParam.TabStop = false;
            // 
            // dataLancamentoStatic
            // 
            this.dataLancamentoStatic.Appearance.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataLancamentoStatic.LinkedTo = this.dataOperacaoInicialEdit;
            this.dataLancamentoStatic.Location = new System.Drawing.Point(7, 53);
            this.dataLancamentoStatic.Name = "dataLancamentoStatic";
            this.dataLancamentoStatic.Size = new System.Drawing.Size(133, 20);
            this.dataLancamentoStatic.TabIndex = 8;
            this.dataLancamentoStatic.Text = "Período de Movimento";
            // 
            // dataOperacaoInicialEdit
            // 
            this.dataOperacaoInicialEdit.DataSourceInformation = null;
            this.dataOperacaoInicialEdit.EditValue = null;
            this.dataOperacaoInicialEdit.Location = new System.Drawing.Point(140, 53);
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
            this.dataOperacaoInicialEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dataOperacaoInicialEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.dataOperacaoInicialEdit.Properties.MaskSettings.Set("allowBlankInput", true);
            this.dataOperacaoInicialEdit.Properties.MaskSettings.Set("mask", "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]");
            this.dataOperacaoInicialEdit.Properties.MaskSettings.Set("showPlaceholders", false);
            this.dataOperacaoInicialEdit.Size = new System.Drawing.Size(110, 20);
            this.dataOperacaoInicialEdit.TabIndex = 9;
            // 
            // dataLancamentoFinalStatic
            // 
            this.dataLancamentoFinalStatic.Appearance.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataLancamentoFinalStatic.LinkedTo = this.dataOperacaoFinalEdit;
            this.dataLancamentoFinalStatic.Location = new System.Drawing.Point(255, 53);
            this.dataLancamentoFinalStatic.Name = "dataLancamentoFinalStatic";
            this.dataLancamentoFinalStatic.Size = new System.Drawing.Size(33, 20);
            this.dataLancamentoFinalStatic.TabIndex = 10;
            this.dataLancamentoFinalStatic.Text = "até";
            // 
            // dataOperacaoFinalEdit
            // 
            this.dataOperacaoFinalEdit.DataSourceInformation = null;
            this.dataOperacaoFinalEdit.EditValue = null;
            this.dataOperacaoFinalEdit.Location = new System.Drawing.Point(288, 53);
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
            // txtContractName
            // 
            this.txtContractName.DataSourceInformation = null;
            this.txtContractName.Location = new System.Drawing.Point(201, 20);
            this.txtContractName.Name = "txtContractName";
            this.txtContractName.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContractName.Properties.Appearance.Options.UseFont = true;
            this.txtContractName.Properties.Appearance.Options.UseTextOptions = true;
            this.txtContractName.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContractName.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtContractName.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtContractName.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtContractName.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtContractName.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContractName.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtContractName.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtContractName.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtContractName.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtContractName.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContractName.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtContractName.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtContractName.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtContractName.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtContractName.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContractName.Properties.AutoHeight = false;
            this.txtContractName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtContractName.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtContractName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtContractName.Size = new System.Drawing.Size(197, 17);
            this.txtContractName.TabIndex = 12;
            // 
            // txtContract
            // 
            this.txtContract.DataSourceInformation = null;
            this.txtContract.DecimalPlaces = 0;
            this.txtContract.Location = new System.Drawing.Point(140, 20);
            this.txtContract.Name = "txtContract";
            this.txtContract.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContract.Properties.Appearance.Options.UseFont = true;
            this.txtContract.Properties.Appearance.Options.UseTextOptions = true;
            this.txtContract.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContract.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtContract.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtContract.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtContract.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.txtContract.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContract.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.txtContract.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtContract.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtContract.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.txtContract.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContract.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.txtContract.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtContract.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtContract.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.txtContract.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtContract.Properties.AutoHeight = false;
            this.txtContract.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtContract.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtContract.Size = new System.Drawing.Size(55, 17);
            this.txtContract.TabIndex = 13;
            // 
            // staticText2
            // 
            this.staticText2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText2.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.staticText2.LinkedTo = this.txtContract;
            this.staticText2.Location = new System.Drawing.Point(7, 20);
            this.staticText2.Name = "staticText2";
            this.staticText2.Size = new System.Drawing.Size(133, 17);
            this.staticText2.TabIndex = 14;
            this.staticText2.Text = "Contrato Bancário";
            // 
            // contractLinkedButton
            // 
            this.contractLinkedButton.LinkedTo = null;
            this.contractLinkedButton.Location = new System.Drawing.Point(118, 23);
            this.contractLinkedButton.Name = "contractLinkedButton";
            this.contractLinkedButton.Size = new System.Drawing.Size(16, 12);
            this.contractLinkedButton.TabIndex = 15;
            this.contractLinkedButton.Text = "linkedButton1";
            // 
            // FormConsultaEmLoteParametrosWebService
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(441, 123);
            this.Controls.Add(this.gbParam);
            this.Controls.Add(this.cmdCancelar);
            this.Controls.Add(this.cmdOk);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConsultaEmLoteParametrosWebService";
            this.Text = "Parâmetros para Consulta em Lote via API";
            this.gbParam.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoInicialEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOperacaoFinalEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContractName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContract.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
