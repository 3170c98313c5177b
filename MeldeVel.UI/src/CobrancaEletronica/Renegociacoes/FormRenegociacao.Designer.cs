using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

partial class FormRenegociacao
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
        lblCliente = new Nampula.UI.StaticText();
        txtCliente = new Nampula.UI.EditText();
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdRenegociacoes = new Nampula.UI.DataGrid();
        viewRenegociacoes = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btEditar = new Nampula.UI.Button();
        btAprovar = new Nampula.UI.Button();
        btReprovar = new Nampula.UI.Button();
        btCancelar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRenegociacoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRenegociacoes).BeginInit();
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
        // lblCliente
        // 
        lblCliente.LinkedTo = txtCliente;
        lblCliente.Location = new System.Drawing.Point(596, 7);
        lblCliente.Name = "lblCliente";
        lblCliente.Size = new System.Drawing.Size(49, 20);
        lblCliente.Text = "Cliente";
        // 
        // txtCliente
        // 
        txtCliente.Location = new System.Drawing.Point(649, 7);
        txtCliente.Name = "txtCliente";
        txtCliente.Size = new System.Drawing.Size(130, 20);
        txtCliente.TabIndex = 3;
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(789, 7);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(42, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(835, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(170, 20);
        cboStatus.TabIndex = 4;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(1014, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 5;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRenegociacoes
        // 
        grdRenegociacoes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdRenegociacoes.Location = new System.Drawing.Point(5, 35);
        grdRenegociacoes.MainView = viewRenegociacoes;
        grdRenegociacoes.Name = "grdRenegociacoes";
        grdRenegociacoes.Size = new System.Drawing.Size(1089, 369);
        grdRenegociacoes.TabIndex = 6;
        grdRenegociacoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRenegociacoes });
        // 
        // viewRenegociacoes
        // 
        viewRenegociacoes.GridControl = grdRenegociacoes;
        viewRenegociacoes.Name = "viewRenegociacoes";
        viewRenegociacoes.OptionsBehavior.Editable = false;
        viewRenegociacoes.OptionsView.ColumnAutoWidth = false;
        viewRenegociacoes.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 410);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 7;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(670, 410);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 8;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btEditar
        // 
        btEditar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btEditar.Location = new System.Drawing.Point(756, 410);
        btEditar.Name = "btEditar";
        btEditar.Size = new System.Drawing.Size(80, 23);
        btEditar.TabIndex = 9;
        btEditar.Text = "Editar";
        btEditar.Click += btEditar_Click;
        // 
        // btAprovar
        // 
        btAprovar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btAprovar.Location = new System.Drawing.Point(842, 410);
        btAprovar.Name = "btAprovar";
        btAprovar.Size = new System.Drawing.Size(80, 23);
        btAprovar.TabIndex = 10;
        btAprovar.Text = "Aprovar";
        btAprovar.Click += btAprovar_Click;
        // 
        // btReprovar
        // 
        btReprovar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btReprovar.Location = new System.Drawing.Point(928, 410);
        btReprovar.Name = "btReprovar";
        btReprovar.Size = new System.Drawing.Size(80, 23);
        btReprovar.TabIndex = 11;
        btReprovar.Text = "Reprovar";
        btReprovar.Click += btReprovar_Click;
        // 
        // btCancelar
        // 
        btCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelar.Location = new System.Drawing.Point(1014, 410);
        btCancelar.Name = "btCancelar";
        btCancelar.Size = new System.Drawing.Size(80, 23);
        btCancelar.TabIndex = 12;
        btCancelar.Text = "Cancelar";
        btCancelar.Click += btCancelar_Click;
        // 
        // FormRenegociacao
        // 
        ClientSize = new System.Drawing.Size(1100, 440);
        Controls.Add(lblEmpresa);
        Controls.Add(cboEmpresa);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(lblCliente);
        Controls.Add(txtCliente);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(btListar);
        Controls.Add(grdRenegociacoes);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btEditar);
        Controls.Add(btAprovar);
        Controls.Add(btReprovar);
        Controls.Add(btCancelar);
        Name = "FormRenegociacao";
        Text = "Renegociação";
        ((System.ComponentModel.ISupportInitialize)grdRenegociacoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRenegociacoes).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblEmpresa;
    private Nampula.UI.ComboBox cboEmpresa;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.StaticText lblCliente;
    private Nampula.UI.EditText txtCliente;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRenegociacoes;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRenegociacoes;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btEditar;
    private Nampula.UI.Button btAprovar;
    private Nampula.UI.Button btReprovar;
    private Nampula.UI.Button btCancelar;
}
