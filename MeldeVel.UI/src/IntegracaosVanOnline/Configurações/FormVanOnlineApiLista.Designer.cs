using System.Windows.Forms;

namespace MeldeVel.UI.IntegracaosVanOnline.Configurações;

partial class FormVanOnlineApiLista
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.DataGrid grdVans;
    private DevExpress.XtraGrid.Views.Grid.GridView viewVans;
    private Nampula.UI.StaticText lblApi;
    private Nampula.UI.ComboBox cbApi;
    private Nampula.UI.StaticText lblDescricao;
    private Nampula.UI.EditText txtDescricao;
    private Nampula.UI.StaticText lblAmbiente;
    private Nampula.UI.ComboBox cbAmbiente;
    private Nampula.UI.CheckBox chkInativo;
    private Nampula.UI.StaticText lblChave1;
    private Nampula.UI.EditText txtChave1;
    private Nampula.UI.StaticText lblChave2;
    private Nampula.UI.EditText txtChave2;
    private Nampula.UI.StaticText lblUrlToken;
    private Nampula.UI.EditText txtUrlToken;
    private Nampula.UI.StaticText lblUrlProcesso;
    private Nampula.UI.EditText txtUrlProcesso;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btTestar;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        grdVans = new Nampula.UI.DataGrid();
        viewVans = new DevExpress.XtraGrid.Views.Grid.GridView();
        lblApi = new Nampula.UI.StaticText();
        cbApi = new Nampula.UI.ComboBox();
        lblDescricao = new Nampula.UI.StaticText();
        txtDescricao = new Nampula.UI.EditText();
        lblAmbiente = new Nampula.UI.StaticText();
        cbAmbiente = new Nampula.UI.ComboBox();
        chkInativo = new Nampula.UI.CheckBox();
        lblChave1 = new Nampula.UI.StaticText();
        txtChave1 = new Nampula.UI.EditText();
        lblChave2 = new Nampula.UI.StaticText();
        txtChave2 = new Nampula.UI.EditText();
        lblUrlToken = new Nampula.UI.StaticText();
        txtUrlToken = new Nampula.UI.EditText();
        lblUrlProcesso = new Nampula.UI.StaticText();
        txtUrlProcesso = new Nampula.UI.EditText();
        btSalvar = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btTestar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdVans).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewVans).BeginInit();
        SuspendLayout();
        // 
        // viewVans
        // 
        viewVans.GridControl = grdVans;
        viewVans.Name = "viewVans";
        viewVans.OptionsView.ColumnAutoWidth = false;
        viewVans.OptionsView.ShowGroupPanel = false;
        // 
        // grdVans
        // 
        grdVans.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdVans.Location = new System.Drawing.Point(5, 5);
        grdVans.MainView = viewVans;
        grdVans.Name = "grdVans";
        grdVans.Size = new System.Drawing.Size(889, 220);
        grdVans.TabIndex = 1;
        grdVans.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewVans });
        // 
        // lblApi
        // 
        lblApi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblApi.LinkedTo = cbApi;
        lblApi.Location = new System.Drawing.Point(5, 237);
        lblApi.Name = "lblApi";
        lblApi.Text = "API";
        // 
        // cbApi
        // 
        cbApi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cbApi.Location = new System.Drawing.Point(110, 234);
        cbApi.Name = "cbApi";
        cbApi.Size = new System.Drawing.Size(320, 20);
        cbApi.TabIndex = 2;
        // 
        // lblDescricao
        // 
        lblDescricao.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblDescricao.LinkedTo = txtDescricao;
        lblDescricao.Location = new System.Drawing.Point(5, 263);
        lblDescricao.Name = "lblDescricao";
        lblDescricao.Text = "Descrição";
        // 
        // txtDescricao
        // 
        txtDescricao.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtDescricao.Location = new System.Drawing.Point(110, 260);
        txtDescricao.Name = "txtDescricao";
        txtDescricao.Size = new System.Drawing.Size(320, 20);
        txtDescricao.TabIndex = 3;
        // 
        // lblAmbiente
        // 
        lblAmbiente.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblAmbiente.LinkedTo = cbAmbiente;
        lblAmbiente.Location = new System.Drawing.Point(5, 289);
        lblAmbiente.Name = "lblAmbiente";
        lblAmbiente.Text = "Ambiente";
        // 
        // cbAmbiente
        // 
        cbAmbiente.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cbAmbiente.Location = new System.Drawing.Point(110, 286);
        cbAmbiente.Name = "cbAmbiente";
        cbAmbiente.Size = new System.Drawing.Size(150, 20);
        cbAmbiente.TabIndex = 4;
        // 
        // chkInativo
        // 
        chkInativo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        chkInativo.Location = new System.Drawing.Point(280, 286);
        chkInativo.Name = "chkInativo";
        chkInativo.Size = new System.Drawing.Size(100, 20);
        chkInativo.TabIndex = 5;
        chkInativo.Text = "Inativo";
        // 
        // lblChave1
        // 
        lblChave1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblChave1.LinkedTo = txtChave1;
        lblChave1.Location = new System.Drawing.Point(450, 237);
        lblChave1.Name = "lblChave1";
        lblChave1.Text = "Chave 1";
        // 
        // txtChave1
        // 
        txtChave1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtChave1.Location = new System.Drawing.Point(560, 234);
        txtChave1.Name = "txtChave1";
        txtChave1.Size = new System.Drawing.Size(334, 20);
        txtChave1.TabIndex = 6;
        // 
        // lblChave2
        // 
        lblChave2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblChave2.LinkedTo = txtChave2;
        lblChave2.Location = new System.Drawing.Point(450, 263);
        lblChave2.Name = "lblChave2";
        lblChave2.Text = "Chave 2";
        // 
        // txtChave2
        // 
        txtChave2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtChave2.Location = new System.Drawing.Point(560, 260);
        txtChave2.Name = "txtChave2";
        txtChave2.Size = new System.Drawing.Size(334, 20);
        txtChave2.TabIndex = 7;
        // 
        // lblUrlToken
        // 
        lblUrlToken.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblUrlToken.LinkedTo = txtUrlToken;
        lblUrlToken.Location = new System.Drawing.Point(450, 289);
        lblUrlToken.Name = "lblUrlToken";
        lblUrlToken.Text = "URL do Token";
        // 
        // txtUrlToken
        // 
        txtUrlToken.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtUrlToken.Location = new System.Drawing.Point(560, 286);
        txtUrlToken.Name = "txtUrlToken";
        txtUrlToken.Size = new System.Drawing.Size(334, 20);
        txtUrlToken.TabIndex = 8;
        // 
        // lblUrlProcesso
        // 
        lblUrlProcesso.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblUrlProcesso.LinkedTo = txtUrlProcesso;
        lblUrlProcesso.Location = new System.Drawing.Point(450, 315);
        lblUrlProcesso.Name = "lblUrlProcesso";
        lblUrlProcesso.Text = "URL do Processo";
        // 
        // txtUrlProcesso
        // 
        txtUrlProcesso.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtUrlProcesso.Location = new System.Drawing.Point(560, 312);
        txtUrlProcesso.Name = "txtUrlProcesso";
        txtUrlProcesso.Size = new System.Drawing.Size(334, 20);
        txtUrlProcesso.TabIndex = 9;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btSalvar.Location = new System.Drawing.Point(5, 407);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 10;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovo.Location = new System.Drawing.Point(91, 407);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 11;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btTestar
        // 
        btTestar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btTestar.Location = new System.Drawing.Point(177, 407);
        btTestar.Name = "btTestar";
        btTestar.Size = new System.Drawing.Size(130, 23);
        btTestar.TabIndex = 12;
        btTestar.Text = "Testar Comunicação";
        btTestar.Click += btTestar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(814, 407);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 13;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormVanOnlineApiLista
        // 
        ClientSize = new System.Drawing.Size(899, 437);
        Controls.Add(grdVans);
        Controls.Add(lblApi);
        Controls.Add(cbApi);
        Controls.Add(lblDescricao);
        Controls.Add(txtDescricao);
        Controls.Add(lblAmbiente);
        Controls.Add(cbAmbiente);
        Controls.Add(chkInativo);
        Controls.Add(lblChave1);
        Controls.Add(txtChave1);
        Controls.Add(lblChave2);
        Controls.Add(txtChave2);
        Controls.Add(lblUrlToken);
        Controls.Add(txtUrlToken);
        Controls.Add(lblUrlProcesso);
        Controls.Add(txtUrlProcesso);
        Controls.Add(btSalvar);
        Controls.Add(btNovo);
        Controls.Add(btTestar);
        Controls.Add(btRemover);
        Name = "FormVanOnlineApiLista";
        Text = "VANs";
        ((System.ComponentModel.ISupportInitialize)grdVans).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewVans).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
