using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.HistoricosDeAdminCredito;

partial class FormArquivosAdministracaoDeCredito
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
        lblConvenio = new Nampula.UI.StaticText();
        cboConvenio = new Nampula.UI.ComboBox();
        lblCliente = new Nampula.UI.StaticText();
        txtCliente = new Nampula.UI.EditText();
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdArquivos = new Nampula.UI.DataGrid();
        viewArquivos = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdHistoricos = new Nampula.UI.DataGrid();
        viewHistoricos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        cboNovoStatus = new Nampula.UI.ComboBox();
        btStatus = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdArquivos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewArquivos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdHistoricos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewHistoricos).BeginInit();
        SuspendLayout();
        // 
        // lblConvenio
        // 
        lblConvenio.LinkedTo = cboConvenio;
        lblConvenio.Location = new System.Drawing.Point(5, 7);
        lblConvenio.Name = "lblConvenio";
        lblConvenio.Size = new System.Drawing.Size(56, 20);
        lblConvenio.Text = "Convênio";
        // 
        // cboConvenio
        // 
        cboConvenio.Location = new System.Drawing.Point(65, 7);
        cboConvenio.Name = "cboConvenio";
        cboConvenio.Size = new System.Drawing.Size(200, 20);
        cboConvenio.TabIndex = 0;
        // 
        // lblCliente
        // 
        lblCliente.LinkedTo = txtCliente;
        lblCliente.Location = new System.Drawing.Point(275, 7);
        lblCliente.Name = "lblCliente";
        lblCliente.Size = new System.Drawing.Size(49, 20);
        lblCliente.Text = "Cliente";
        // 
        // txtCliente
        // 
        txtCliente.Location = new System.Drawing.Point(328, 7);
        txtCliente.Name = "txtCliente";
        txtCliente.Size = new System.Drawing.Size(150, 20);
        txtCliente.TabIndex = 1;
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(488, 7);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Size = new System.Drawing.Size(70, 20);
        lblDataDe.Text = "Vencimento";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(562, 7);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(110, 20);
        txtDataDe.TabIndex = 2;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(682, 7);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Size = new System.Drawing.Size(40, 20);
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(726, 7);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(110, 20);
        txtDataAte.TabIndex = 3;
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(846, 7);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(42, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(892, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(200, 20);
        cboStatus.TabIndex = 4;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(1164, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 5;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdArquivos
        // 
        grdArquivos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdArquivos.Location = new System.Drawing.Point(5, 35);
        grdArquivos.MainView = viewArquivos;
        grdArquivos.Name = "grdArquivos";
        grdArquivos.Size = new System.Drawing.Size(1239, 198);
        grdArquivos.TabIndex = 6;
        grdArquivos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewArquivos });
        // 
        // viewArquivos
        // 
        viewArquivos.GridControl = grdArquivos;
        viewArquivos.Name = "viewArquivos";
        viewArquivos.OptionsBehavior.Editable = false;
        viewArquivos.OptionsView.ColumnAutoWidth = false;
        viewArquivos.OptionsView.ShowGroupPanel = false;
        // 
        // grdHistoricos
        // 
        grdHistoricos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdHistoricos.Location = new System.Drawing.Point(5, 239);
        grdHistoricos.MainView = viewHistoricos;
        grdHistoricos.Name = "grdHistoricos";
        grdHistoricos.Size = new System.Drawing.Size(1239, 198);
        grdHistoricos.TabIndex = 7;
        grdHistoricos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewHistoricos });
        // 
        // viewHistoricos
        // 
        viewHistoricos.GridControl = grdHistoricos;
        viewHistoricos.Name = "viewHistoricos";
        viewHistoricos.OptionsBehavior.Editable = false;
        viewHistoricos.OptionsView.ColumnAutoWidth = false;
        viewHistoricos.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 8;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // cboNovoStatus
        // 
        cboNovoStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cboNovoStatus.Location = new System.Drawing.Point(872, 451);
        cboNovoStatus.Name = "cboNovoStatus";
        cboNovoStatus.Size = new System.Drawing.Size(200, 20);
        cboNovoStatus.TabIndex = 9;
        // 
        // btStatus
        // 
        btStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btStatus.Location = new System.Drawing.Point(1078, 450);
        btStatus.Name = "btStatus";
        btStatus.Size = new System.Drawing.Size(80, 23);
        btStatus.TabIndex = 10;
        btStatus.Text = "Status";
        btStatus.Click += btStatus_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(1164, 450);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 11;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormArquivosAdministracaoDeCredito
        // 
        ClientSize = new System.Drawing.Size(1250, 480);
        Controls.Add(lblConvenio);
        Controls.Add(cboConvenio);
        Controls.Add(lblCliente);
        Controls.Add(txtCliente);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(btListar);
        Controls.Add(grdArquivos);
        Controls.Add(grdHistoricos);
        Controls.Add(cmdOk);
        Controls.Add(cboNovoStatus);
        Controls.Add(btStatus);
        Controls.Add(btRemover);
        Name = "FormArquivosAdministracaoDeCredito";
        Text = "Arquivos de Administração de Crédito";
        ((System.ComponentModel.ISupportInitialize)grdArquivos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewArquivos).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdHistoricos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewHistoricos).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblConvenio;
    private Nampula.UI.ComboBox cboConvenio;
    private Nampula.UI.StaticText lblCliente;
    private Nampula.UI.EditText txtCliente;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdArquivos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewArquivos;
    private Nampula.UI.DataGrid grdHistoricos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewHistoricos;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.ComboBox cboNovoStatus;
    private Nampula.UI.Button btStatus;
    private Nampula.UI.Button btRemover;
}
