using System.Windows.Forms;

namespace MeldeVel.UI.ParametrosGerais.Certificados;

partial class ListaCertificadosForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblFilial;
    private Nampula.UI.ComboBox cbFilial;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdCertificados;
    private DevExpress.XtraGrid.Views.Grid.GridView viewCertificados;
    private Nampula.UI.StaticText lblSenha;
    private Nampula.UI.EditText txtSenha;
    private Nampula.UI.StaticText lblConfirmacaoSenha;
    private Nampula.UI.EditText txtConfirmacaoSenha;
    private Nampula.UI.Button btAdicionar;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblFilial = new Nampula.UI.StaticText();
        cbFilial = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdCertificados = new Nampula.UI.DataGrid();
        viewCertificados = new DevExpress.XtraGrid.Views.Grid.GridView();
        lblSenha = new Nampula.UI.StaticText();
        txtSenha = new Nampula.UI.EditText();
        lblConfirmacaoSenha = new Nampula.UI.StaticText();
        txtConfirmacaoSenha = new Nampula.UI.EditText();
        btAdicionar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdCertificados).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewCertificados).BeginInit();
        SuspendLayout();
        // 
        // lblFilial
        // 
        lblFilial.LinkedTo = cbFilial;
        lblFilial.Location = new System.Drawing.Point(5, 9);
        lblFilial.Name = "lblFilial";
        lblFilial.Text = "Filial";
        // 
        // cbFilial
        // 
        cbFilial.Location = new System.Drawing.Point(50, 6);
        cbFilial.Name = "cbFilial";
        cbFilial.Size = new System.Drawing.Size(300, 20);
        cbFilial.TabIndex = 1;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(714, 4);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 2;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // viewCertificados
        // 
        viewCertificados.GridControl = grdCertificados;
        viewCertificados.Name = "viewCertificados";
        viewCertificados.OptionsView.ColumnAutoWidth = false;
        viewCertificados.OptionsView.ShowGroupPanel = false;
        // 
        // grdCertificados
        // 
        grdCertificados.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdCertificados.Location = new System.Drawing.Point(5, 33);
        grdCertificados.MainView = viewCertificados;
        grdCertificados.Name = "grdCertificados";
        grdCertificados.Size = new System.Drawing.Size(789, 368);
        grdCertificados.TabIndex = 3;
        grdCertificados.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewCertificados });
        // 
        // lblSenha
        // 
        lblSenha.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblSenha.LinkedTo = txtSenha;
        lblSenha.Location = new System.Drawing.Point(5, 410);
        lblSenha.Name = "lblSenha";
        lblSenha.Text = "Senha";
        // 
        // txtSenha
        // 
        txtSenha.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtSenha.Location = new System.Drawing.Point(50, 407);
        txtSenha.Name = "txtSenha";
        txtSenha.Size = new System.Drawing.Size(120, 20);
        txtSenha.TabIndex = 4;
        txtSenha.Properties.PasswordChar = '*';
        // 
        // lblConfirmacaoSenha
        // 
        lblConfirmacaoSenha.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblConfirmacaoSenha.LinkedTo = txtConfirmacaoSenha;
        lblConfirmacaoSenha.Location = new System.Drawing.Point(180, 410);
        lblConfirmacaoSenha.Name = "lblConfirmacaoSenha";
        lblConfirmacaoSenha.Text = "Confirmação";
        // 
        // txtConfirmacaoSenha
        // 
        txtConfirmacaoSenha.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtConfirmacaoSenha.Location = new System.Drawing.Point(260, 407);
        txtConfirmacaoSenha.Name = "txtConfirmacaoSenha";
        txtConfirmacaoSenha.Size = new System.Drawing.Size(120, 20);
        txtConfirmacaoSenha.TabIndex = 5;
        txtConfirmacaoSenha.Properties.PasswordChar = '*';
        // 
        // btAdicionar
        // 
        btAdicionar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btAdicionar.Location = new System.Drawing.Point(390, 406);
        btAdicionar.Name = "btAdicionar";
        btAdicionar.Size = new System.Drawing.Size(80, 23);
        btAdicionar.TabIndex = 6;
        btAdicionar.Text = "Adicionar";
        btAdicionar.Click += btAdicionar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(714, 406);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 7;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // ListaCertificadosForm
        // 
        ClientSize = new System.Drawing.Size(799, 437);
        Controls.Add(lblFilial);
        Controls.Add(cbFilial);
        Controls.Add(btListar);
        Controls.Add(grdCertificados);
        Controls.Add(lblSenha);
        Controls.Add(txtSenha);
        Controls.Add(lblConfirmacaoSenha);
        Controls.Add(txtConfirmacaoSenha);
        Controls.Add(btAdicionar);
        Controls.Add(btRemover);
        Name = "ListaCertificadosForm";
        Text = "Cadastro de Certificados";
        ((System.ComponentModel.ISupportInitialize)grdCertificados).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewCertificados).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
