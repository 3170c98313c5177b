using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios;

partial class FormBoletoAvulsoAdministracao
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblEmpresa = new Nampula.UI.StaticText();
        cboEmpresa = new Nampula.UI.ComboBox();
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdBoletos = new Nampula.UI.DataGrid();
        viewBoletos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btImportar = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdBoletos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewBoletos).BeginInit();
        SuspendLayout();
        // 
        // lblEmpresa
        // 
        lblEmpresa.LinkedTo = cboEmpresa;
        lblEmpresa.Location = new System.Drawing.Point(5, 7);
        lblEmpresa.Name = "lblEmpresa";
        lblEmpresa.Size = new System.Drawing.Size(49, 20);
        lblEmpresa.Text = "Empresa";
        // 
        // cboEmpresa
        // 
        cboEmpresa.Location = new System.Drawing.Point(58, 7);
        cboEmpresa.Name = "cboEmpresa";
        cboEmpresa.Size = new System.Drawing.Size(200, 20);
        cboEmpresa.TabIndex = 0;
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(268, 7);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Size = new System.Drawing.Size(40, 20);
        lblDataDe.Text = "De";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(312, 7);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(110, 20);
        txtDataDe.TabIndex = 1;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(432, 7);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Size = new System.Drawing.Size(40, 20);
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(476, 7);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(110, 20);
        txtDataAte.TabIndex = 2;
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(596, 7);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(42, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(642, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(200, 20);
        cboStatus.TabIndex = 3;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(1014, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 4;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdBoletos
        // 
        grdBoletos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdBoletos.Location = new System.Drawing.Point(5, 35);
        grdBoletos.MainView = viewBoletos;
        grdBoletos.Name = "grdBoletos";
        grdBoletos.Size = new System.Drawing.Size(1089, 369);
        grdBoletos.TabIndex = 5;
        grdBoletos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewBoletos });
        // 
        // viewBoletos
        // 
        viewBoletos.GridControl = grdBoletos;
        viewBoletos.Name = "viewBoletos";
        viewBoletos.OptionsView.ColumnAutoWidth = false;
        viewBoletos.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 410);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 6;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btImportar.Location = new System.Drawing.Point(670, 410);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(80, 23);
        btImportar.TabIndex = 7;
        btImportar.Text = "Importar";
        btImportar.Click += btImportar_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(756, 410);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 8;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(842, 410);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 9;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(928, 410);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 10;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(1014, 410);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 11;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // FormBoletoAvulsoAdministracao
        // 
        ClientSize = new System.Drawing.Size(1100, 440);
        Controls.Add(lblEmpresa);
        Controls.Add(cboEmpresa);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(btListar);
        Controls.Add(grdBoletos);
        Controls.Add(cmdOk);
        Controls.Add(btImportar);
        Controls.Add(btNovo);
        Controls.Add(btSalvar);
        Controls.Add(btRemover);
        Controls.Add(btProcessar);
        Name = "FormBoletoAvulsoAdministracao";
        Text = "Cobranças Avulsas";
        ((System.ComponentModel.ISupportInitialize)grdBoletos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewBoletos).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblEmpresa;
    private Nampula.UI.ComboBox cboEmpresa;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdBoletos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewBoletos;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btImportar;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btRemover;
    private Nampula.UI.Button btProcessar;
}
