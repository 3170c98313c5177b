namespace MeldeVel.UI.ConciliacaoDeCartao;

partial class ObservacaoConciliacaoCartaoForm {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Código gerado pelo Windows Form Designer

    private void InitializeComponent() {
        txtReason = new Nampula.UI.EditMemo();
        lblComments = new Nampula.UI.StaticText();
        cmdCancel = new Nampula.UI.Button();
        cmdOk = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)txtReason.Properties).BeginInit();
        SuspendLayout();
        // 
        // txtReason
        // 
        txtReason.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        txtReason.DataSourceInformation = null;
        txtReason.Location = new System.Drawing.Point(12, 24);
        txtReason.Name = "txtReason";
        txtReason.Size = new System.Drawing.Size(455, 101);
        txtReason.TabIndex = 11;
        // 
        // lblComments
        // 
        lblComments.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        lblComments.LinkedTo = null;
        lblComments.Location = new System.Drawing.Point(9, 9);
        lblComments.Name = "lblComments";
        lblComments.Size = new System.Drawing.Size(70, 12);
        lblComments.TabIndex = 10;
        lblComments.Text = "Observações";
        // 
        // cmdCancel
        // 
        cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        cmdCancel.Location = new System.Drawing.Point(87, 130);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new System.Drawing.Size(75, 21);
        cmdCancel.TabIndex = 9;
        cmdCancel.Text = "Cancelar";
        cmdCancel.Click += cmdCancel_Click;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(6, 130);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(75, 21);
        cmdOk.TabIndex = 8;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // ObservacaoConciliacaoCartaoForm
        // 
        Appearance.Options.UseFont = true;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(476, 162);
        Controls.Add(txtReason);
        Controls.Add(lblComments);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOk);
        Name = "ObservacaoConciliacaoCartaoForm";
        Text = "Observação Conciliação";
        ((System.ComponentModel.ISupportInitialize)txtReason.Properties).EndInit();
        ResumeLayout(false);
    }

    #endregion

    private Nampula.UI.EditMemo txtReason;
    private Nampula.UI.StaticText lblComments;
    private Nampula.UI.Button cmdCancel;
    private Nampula.UI.Button cmdOk;
}
