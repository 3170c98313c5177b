using System.Windows.Forms;

namespace MeldeVel.UI.AnalisesFinanceiras.Parametros;

partial class FormParametroAnaliseFinanceira
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblDataCriacao;
    private Nampula.UI.EditDateTime txtDataCriacao;
    private Nampula.UI.Button btCriarTabelas;
    private Nampula.UI.Button btSalvar;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblDataCriacao = new Nampula.UI.StaticText();
        txtDataCriacao = new Nampula.UI.EditDateTime();
        btCriarTabelas = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        SuspendLayout();
        // 
        // lblDataCriacao
        // 
        lblDataCriacao.LinkedTo = txtDataCriacao;
        lblDataCriacao.Location = new System.Drawing.Point(5, 9);
        lblDataCriacao.Name = "lblDataCriacao";
        lblDataCriacao.Text = "Parâmetros desde";
        // 
        // txtDataCriacao
        // 
        txtDataCriacao.Location = new System.Drawing.Point(120, 6);
        txtDataCriacao.Name = "txtDataCriacao";
        txtDataCriacao.Size = new System.Drawing.Size(120, 20);
        txtDataCriacao.TabIndex = 1;
        txtDataCriacao.Enabled = false;
        // 
        // btCriarTabelas
        // 
        btCriarTabelas.Location = new System.Drawing.Point(5, 40);
        btCriarTabelas.Name = "btCriarTabelas";
        btCriarTabelas.Size = new System.Drawing.Size(220, 23);
        btCriarTabelas.TabIndex = 2;
        btCriarTabelas.Text = "Criar Tabelas e Campos de Usuário";
        btCriarTabelas.Click += btCriarTabelas_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btSalvar.Location = new System.Drawing.Point(5, 69);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 3;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // FormParametroAnaliseFinanceira
        // 
        ClientSize = new System.Drawing.Size(399, 97);
        Controls.Add(lblDataCriacao);
        Controls.Add(txtDataCriacao);
        Controls.Add(btCriarTabelas);
        Controls.Add(btSalvar);
        Name = "FormParametroAnaliseFinanceira";
        Text = "Parâmetros";
        ResumeLayout(false);
        PerformLayout();
    }
}
