/*
 * Modal prompt that requires a cancellation reason. Ok copies the memo into Motivo and closes with
 * DialogResult.OK, but only when the text is not empty; otherwise it shows an error and keeps the
 * dialog open. Cancelar closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    public class FormMotivoCancelamento : Nampula.UI.Form
    {
        private Nampula.UI.EditMemo txtReason;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private System.ComponentModel.IContainer components = null;

        public string Motivo { get; set; }

        public FormMotivoCancelamento()
        {
            InitializeComponent();
        }
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Motivo is assigned before the check, so after a rejected attempt it still holds
                // the rejected text. Callers should read it only when the result is
                // DialogResult.OK.
                this.Motivo = txtReason.Text;
                if (this.Motivo.IsEmpty())
                    throw new Exception("Por favor, infome o motivo!");

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // The empty-reason exception lands here, so the form is given no result and stays
                // open.
                this.ShowMessageError(ex);
            }

        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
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
            this.txtReason = new Nampula.UI.EditMemo();
            this.cmdCancel = new Nampula.UI.Button();
            this.cmdOk = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtReason.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtReason
            // 
            this.txtReason.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtReason.DataSourceInformation = null;
            this.txtReason.Location = new Point(12, 12);
            this.txtReason.Name = "txtReason";
            this.txtReason.Size = new Size(464, 93);
            this.txtReason.TabIndex = 11;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdCancel.Location = new Point(86, 115);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 9;
            this.cmdCancel.Text = "Cancelar";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdOk.Location = new Point(5, 115);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(75, 23);
            this.cmdOk.TabIndex = 8;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // FormMotivoCancelamento
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(486, 150);
            this.Controls.Add(this.txtReason);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Name = "FormMotivoCancelamento";
            this.Text = "Motivo Cancelamento";
            ((System.ComponentModel.ISupportInitialize)(this.txtReason.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
