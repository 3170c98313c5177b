/*
 * Modal prompt that shows a question chosen by the caller and collects an approval reason. Sim
 * copies the memo into Motivo and closes with DialogResult.Yes. Não closes with DialogResult.No
 * and leaves Motivo unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    public class FormMotivoAprovacao : Nampula.UI.Form
    {
        private Nampula.UI.EditMemo txtReason;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.StaticText txtMensagem;
        private Nampula.UI.PictureBox icoImage;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set only by the Sim button, so it stays null after Não or after closing the window. An
        /// empty memo is accepted as it is.
        /// </summary>
        public string Motivo { get; private set; }

        public FormMotivoAprovacao(string mensagem="Deseja execultar esta operação?")
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates txtMensagem and fills it with
            // placeholder text.
            txtMensagem.Text = mensagem;
        }
        private void cmdOk_Click(object sender, EventArgs e)
        {

            DialogResult = DialogResult.Yes;
            Motivo = txtReason.Text;
            Close();

        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.No;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMotivoAprovacao));
            this.txtReason = new Nampula.UI.EditMemo();
            this.cmdCancel = new Nampula.UI.Button();
            this.cmdOk = new Nampula.UI.Button();
            this.staticText1 = new Nampula.UI.StaticText();
            this.txtMensagem = new Nampula.UI.StaticText();
            this.icoImage = new Nampula.UI.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtReason.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoImage.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtReason
            // 
            this.txtReason.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtReason.DataSourceInformation = null;
            this.txtReason.Location = new Point(16, 58);
            this.txtReason.Name = "txtReason";
            this.txtReason.Size = new Size(471, 116);
            this.txtReason.TabIndex = 14;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdCancel.Location = new Point(92, 180);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 13;
            this.cmdCancel.Text = "Não";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdOk.Location = new Point(11, 180);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(75, 23);
            this.cmdOk.TabIndex = 12;
            this.cmdOk.Text = "Sim";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // staticText1
            // 
            this.staticText1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.staticText1.LinkedTo = null;
            this.staticText1.Location = new Point(19, 42);
            this.staticText1.Name = "staticText1";
            this.staticText1.Size = new Size(109, 13);
            this.staticText1.TabIndex = 15;
            this.staticText1.Text = "Motivo da Aprovação";
            // 
            // txtMensagem
            // 
            this.txtMensagem.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.txtMensagem.LinkedTo = null;
            this.txtMensagem.Location = new Point(13, 9);
            this.txtMensagem.Name = "txtMensagem";
            this.txtMensagem.Size = new Size(385, 13);
            this.txtMensagem.TabIndex = 15;
            this.txtMensagem.Text = "Mensagem";
            // 
            // icoImage
            // 
            this.icoImage.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.icoImage.EditValue = resources.GetObject("icoImage.EditValue");
            this.icoImage.Location = new Point(458, 12);
            this.icoImage.Name = "icoImage";
            this.icoImage.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.icoImage.Size = new Size(29, 27);
            this.icoImage.TabIndex = 16;
            // 
            // FormMotivoAprovacao
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(499, 215);
            this.Controls.Add(this.icoImage);
            this.Controls.Add(this.txtMensagem);
            this.Controls.Add(this.staticText1);
            this.Controls.Add(this.txtReason);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMotivoAprovacao";
            this.Text = "Motivo da Aprovação";
            ((System.ComponentModel.ISupportInitialize)(this.txtReason.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoImage.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
