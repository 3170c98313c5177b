/*
 * Dialog that collects vendor data for a collection remittance: a contract number, a buyer rate
 * and a seller rate with six decimals, and an IOF payment form chosen from an enumeration. The
 * constructor builds the controls, then sets default rates and fills the combo from the
 * enumeration service. Ok reads the editors into DadosRemessaVendor and closes with
 * DialogResult.OK only when both rates are positive; otherwise the error is shown and the form
 * stays open. Cancel sets the property to null and closes with Cancel.
 */
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Nampula.UI;
using System;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RemessasCobranca
{
    public class FormRemessaDadosVendor : Nampula.UI.Form
    {
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private StaticText lblTaxaComprador;
        private StaticText staticText1;
        private EditText editTextTaxaVendedor;
        private EditText editTextContrato;
        private StaticText staticText2;
        private EditText editTextTaxaComprador;
        private StaticText lblFormaPagamentoIof;
        private Nampula.UI.ComboBox cboFormaPagamentoIof;

        /// <summary>
        /// Only the Ok and Cancel handlers write this, so the caller reads what the last button
        /// click left here.
        /// </summary>
        public DadosRemessaVendor DadosRemessaVendor { get; private set; }

        private System.ComponentModel.IContainer components = null;

        public FormRemessaDadosVendor()
        {
            // Must come first: the next call writes to editors and the combo that only exist once
            // this has run.
            InitializeComponent();
            PreencherDadosControles();
        }

        private void PreencherDadosControles()
        {
            // Both rates start at zero, so pressing Ok without typing them fails the rate checks
            // below instead of reading an empty editor.
            editTextTaxaComprador.EditValue = editTextTaxaVendedor.EditValue = 0.000000M;
            PreencherFormasDePagamentoDoIof();
        }

        private void PreencherFormasDePagamentoDoIof()
        {
            // The enumeration list comes from the UI dependency container rather than straight
            // from the enum type.
            var dominio = Inicializacao.InjecaoDependenciaInfraUi.Resolve<ITodosOsEnumeradores>(this);
            var formasDePagamento = dominio.ObterTodos<FormaPagamentoIofVendorEnum>();

            // Clearing first means a repeated call replaces the list instead of adding the entries
            // twice.
            cboFormaPagamentoIof.ValidValues.Clear();
            // Keys are stored as int so ObterFormaPagamentoIof can cast them back to the enum.
            formasDePagamento.ForEach(c => cboFormaPagamentoIof.ValidValues.Add(c.ID.To<int>(), c.Description));
            // Preselects the first entry so a payment form is chosen without user action.
            cboFormaPagamentoIof.Select(0);
        }

        /// <summary>
        /// Reads the int key stored in the combo and casts it back to the enum, for example key 1
        /// gives the member whose value is 1.
        /// </summary>
        private FormaPagamentoIofVendorEnum ObterFormaPagamentoIof()
        {
            // With no selection this falls back to the enum's default value.
            return (FormaPagamentoIofVendorEnum)(
                cboFormaPagamentoIof.Selected?.Value ?? default(FormaPagamentoIofVendorEnum)).To<int>();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Assigned before the checks, so after a rejected click this property holds the
                // rejected values. Callers should read it only when DialogResult is OK.
                DadosRemessaVendor = new DadosRemessaVendor()
                {
                    Contrato = editTextContrato.Text
                ,
                    TaxaComprador = (editTextTaxaComprador.EditValue ?? 0.00000M).To<decimal>(),
                    TaxaVendedor = (editTextTaxaVendedor.EditValue ?? 0.00000M).To<decimal>(),
                    FormaPagamentoIof = ObterFormaPagamentoIof()
                };

                // Zero and negative rates are both rejected. The message goes to ShowMessageError
                // and the dialog stays open for correction.
                if (DadosRemessaVendor.TaxaComprador <= 0.00000M)
                    throw new Exception("Taxa comprador não informada");

                // Checked after the buyer rate, so if both are zero only the buyer message
                // appears.
                if (DadosRemessaVendor.TaxaVendedor <= 0.00000M)
                    throw new Exception("Taxa vendedor não informada");

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared so a cancelled dialog always hands the caller null.
                DadosRemessaVendor = null;
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Managed resources in the components container are released only on an explicit dispose;
        /// the base class always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Tab order is contract, seller rate, buyer rate, IOF combo, Ok, Cancel. The rate editors
        /// use an "n6" numeric mask, and the contract editor uses a whole-number "f0" mask even
        /// though its value is read as text.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdCancel = new Nampula.UI.Button();
            this.cmdOk = new Nampula.UI.Button();
            this.lblTaxaComprador = new Nampula.UI.StaticText();
            this.editTextTaxaComprador = new Nampula.UI.EditText();
            this.staticText1 = new Nampula.UI.StaticText();
            this.editTextTaxaVendedor = new Nampula.UI.EditText();
            this.editTextContrato = new Nampula.UI.EditText();
            this.staticText2 = new Nampula.UI.StaticText();
            this.lblFormaPagamentoIof = new Nampula.UI.StaticText();
            this.cboFormaPagamentoIof = new Nampula.UI.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.editTextTaxaComprador.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editTextTaxaVendedor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editTextContrato.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFormaPagamentoIof.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCancel.Location = new System.Drawing.Point(85, 139);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancelar";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(4, 139);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 23);
            this.cmdOk.TabIndex = 4;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // lblTaxaComprador
            // 
            this.lblTaxaComprador.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaxaComprador.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.lblTaxaComprador.LinkedTo = this.editTextTaxaComprador;
            this.lblTaxaComprador.Location = new System.Drawing.Point(3, 52);
            this.lblTaxaComprador.Name = "lblTaxaComprador";
            this.lblTaxaComprador.Size = new System.Drawing.Size(157, 17);
            this.lblTaxaComprador.TabIndex = 8;
            this.lblTaxaComprador.Text = "Taxa Comprador";
            // 
            // editTextTaxaComprador
            // 
            this.editTextTaxaComprador.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTextTaxaComprador.DataSourceInformation = null;
            this.editTextTaxaComprador.DataType = Nampula.UI.BoDataType.Valor;
            this.editTextTaxaComprador.DecimalPlaces = 6;
            this.editTextTaxaComprador.Location = new System.Drawing.Point(160, 52);
            this.editTextTaxaComprador.Name = "editTextTaxaComprador";
            this.editTextTaxaComprador.Properties.AllowMouseWheel = false;
            this.editTextTaxaComprador.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.editTextTaxaComprador.Properties.Appearance.Options.UseFont = true;
            this.editTextTaxaComprador.Properties.Appearance.Options.UseTextOptions = true;
            this.editTextTaxaComprador.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextTaxaComprador.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextTaxaComprador.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editTextTaxaComprador.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editTextTaxaComprador.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.editTextTaxaComprador.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.editTextTaxaComprador.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editTextTaxaComprador.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextTaxaComprador.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editTextTaxaComprador.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.editTextTaxaComprador.Properties.AutoHeight = false;
            this.editTextTaxaComprador.Properties.DisplayFormat.FormatString = "n6";
            this.editTextTaxaComprador.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextTaxaComprador.Properties.EditFormat.FormatString = "n6";
            this.editTextTaxaComprador.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextTaxaComprador.Properties.Mask.EditMask = "n6";
            this.editTextTaxaComprador.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.editTextTaxaComprador.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.editTextTaxaComprador.Properties.MaskSettings.Set("mask", "n6");
            this.editTextTaxaComprador.Size = new System.Drawing.Size(166, 17);
            this.editTextTaxaComprador.TabIndex = 2;
            // 
            // staticText1
            // 
            this.staticText1.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.staticText1.LinkedTo = this.editTextTaxaVendedor;
            this.staticText1.Location = new System.Drawing.Point(4, 29);
            this.staticText1.Name = "staticText1";
            this.staticText1.Size = new System.Drawing.Size(156, 17);
            this.staticText1.TabIndex = 7;
            this.staticText1.Text = "Taxa Vendedor";
            // 
            // editTextTaxaVendedor
            // 
            this.editTextTaxaVendedor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTextTaxaVendedor.DataSourceInformation = null;
            this.editTextTaxaVendedor.DataType = Nampula.UI.BoDataType.Valor;
            this.editTextTaxaVendedor.DecimalPlaces = 6;
            this.editTextTaxaVendedor.Location = new System.Drawing.Point(160, 29);
            this.editTextTaxaVendedor.Name = "editTextTaxaVendedor";
            this.editTextTaxaVendedor.Properties.AllowMouseWheel = false;
            this.editTextTaxaVendedor.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.editTextTaxaVendedor.Properties.Appearance.Options.UseFont = true;
            this.editTextTaxaVendedor.Properties.Appearance.Options.UseTextOptions = true;
            this.editTextTaxaVendedor.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextTaxaVendedor.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextTaxaVendedor.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editTextTaxaVendedor.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editTextTaxaVendedor.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.editTextTaxaVendedor.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.editTextTaxaVendedor.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editTextTaxaVendedor.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextTaxaVendedor.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editTextTaxaVendedor.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.editTextTaxaVendedor.Properties.AutoHeight = false;
            this.editTextTaxaVendedor.Properties.DisplayFormat.FormatString = "n6";
            this.editTextTaxaVendedor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextTaxaVendedor.Properties.EditFormat.FormatString = "n6";
            this.editTextTaxaVendedor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextTaxaVendedor.Properties.Mask.EditMask = "n6";
            this.editTextTaxaVendedor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.editTextTaxaVendedor.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.editTextTaxaVendedor.Properties.MaskSettings.Set("mask", "n6");
            this.editTextTaxaVendedor.Size = new System.Drawing.Size(166, 17);
            this.editTextTaxaVendedor.TabIndex = 1;
            // 
            // editTextContrato
            // 
            this.editTextContrato.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTextContrato.DataSourceInformation = null;
            this.editTextContrato.DataType = Nampula.UI.BoDataType.Texto;
            this.editTextContrato.DecimalPlaces = 6;
            this.editTextContrato.Location = new System.Drawing.Point(160, 6);
            this.editTextContrato.Name = "editTextContrato";
            this.editTextContrato.Properties.AllowMouseWheel = false;
            this.editTextContrato.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.editTextContrato.Properties.Appearance.Options.UseFont = true;
            this.editTextContrato.Properties.Appearance.Options.UseTextOptions = true;
            this.editTextContrato.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.editTextContrato.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextContrato.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editTextContrato.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editTextContrato.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            this.editTextContrato.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.editTextContrato.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.editTextContrato.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            this.editTextContrato.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.editTextContrato.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.editTextContrato.Properties.AutoHeight = false;
            this.editTextContrato.Properties.DisplayFormat.FormatString = "f0";
            this.editTextContrato.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextContrato.Properties.EditFormat.FormatString = "f0";
            this.editTextContrato.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editTextContrato.Properties.Mask.EditMask = "f0";
            this.editTextContrato.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.editTextContrato.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.editTextContrato.Properties.MaskSettings.Set("mask", "f0");
            this.editTextContrato.Size = new System.Drawing.Size(166, 17);
            this.editTextContrato.TabIndex = 0;
            // 
            // staticText2
            // 
            this.staticText2.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.staticText2.LinkedTo = this.editTextContrato;
            this.staticText2.Location = new System.Drawing.Point(4, 6);
            this.staticText2.Name = "staticText2";
            this.staticText2.Size = new System.Drawing.Size(156, 17);
            this.staticText2.TabIndex = 6;
            this.staticText2.Text = "Contrato";
            // 
            // lblFormaPagamentoIof
            // 
            this.lblFormaPagamentoIof.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormaPagamentoIof.LinkedTo = this.cboFormaPagamentoIof;
            this.lblFormaPagamentoIof.Location = new System.Drawing.Point(4, 75);
            this.lblFormaPagamentoIof.Name = "lblFormaPagamentoIof";
            this.lblFormaPagamentoIof.Size = new System.Drawing.Size(156, 17);
            this.lblFormaPagamentoIof.TabIndex = 9;
            this.lblFormaPagamentoIof.Text = "Forma de Pagamento do IOF";
            // 
            // cboFormaPagamentoIof
            // 
            this.cboFormaPagamentoIof.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFormaPagamentoIof.DataSourceInformation = null;
            this.cboFormaPagamentoIof.Location = new System.Drawing.Point(160, 75);
            this.cboFormaPagamentoIof.Name = "cboFormaPagamentoIof";
            this.cboFormaPagamentoIof.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.cboFormaPagamentoIof.Properties.Appearance.Options.UseFont = true;
            this.cboFormaPagamentoIof.Properties.AutoHeight = false;
            this.cboFormaPagamentoIof.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboFormaPagamentoIof.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboFormaPagamentoIof.ShowTextCombo = Nampula.UI.eShowTextCombo.ShowValue;
            this.cboFormaPagamentoIof.Size = new System.Drawing.Size(166, 17);
            this.cboFormaPagamentoIof.TabIndex = 3;
            this.cboFormaPagamentoIof.ValueAlign = Nampula.UI.eValueAlign.Left;
            // 
            // FormDadosVendor
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 174);
            this.Controls.Add(this.lblFormaPagamentoIof);
            this.Controls.Add(this.cboFormaPagamentoIof);
            this.Controls.Add(this.lblTaxaComprador);
            this.Controls.Add(this.staticText2);
            this.Controls.Add(this.staticText1);
            this.Controls.Add(this.editTextContrato);
            this.Controls.Add(this.editTextTaxaComprador);
            this.Controls.Add(this.editTextTaxaVendedor);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.Name = "FormDadosVendor";
            this.Text = "Dados Vendor";
            ((System.ComponentModel.ISupportInitialize)(this.editTextTaxaComprador.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editTextTaxaVendedor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editTextContrato.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFormaPagamentoIof.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
