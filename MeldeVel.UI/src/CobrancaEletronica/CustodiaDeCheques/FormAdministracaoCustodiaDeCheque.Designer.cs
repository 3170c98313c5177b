using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques;

partial class FormAdministracaoCustodiaDeCheque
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
        lblContrato = new Nampula.UI.StaticText();
        cboContrato = new Nampula.UI.ComboBox();
        lblCliente = new Nampula.UI.StaticText();
        txtCliente = new Nampula.UI.EditText();
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdCheques = new Nampula.UI.DataGrid();
        viewCheques = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdOcorrencias = new Nampula.UI.DataGrid();
        viewOcorrencias = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        cboNovoStatus = new Nampula.UI.ComboBox();
        btStatus = new Nampula.UI.Button();
        btCancelar = new Nampula.UI.Button();
        btEstornar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdCheques).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewCheques).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).BeginInit();
        SuspendLayout();
        // 
        // lblContrato
        // 
        lblContrato.LinkedTo = cboContrato;
        lblContrato.Location = new System.Drawing.Point(5, 7);
        lblContrato.Name = "lblContrato";
        lblContrato.Size = new System.Drawing.Size(56, 20);
        lblContrato.Text = "Contrato";
        // 
        // cboContrato
        // 
        cboContrato.Location = new System.Drawing.Point(65, 7);
        cboContrato.Name = "cboContrato";
        cboContrato.Size = new System.Drawing.Size(200, 20);
        cboContrato.TabIndex = 0;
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
        lblDataDe.Size = new System.Drawing.Size(40, 20);
        lblDataDe.Text = "De";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(532, 7);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(110, 20);
        txtDataDe.TabIndex = 2;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(652, 7);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Size = new System.Drawing.Size(40, 20);
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(696, 7);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(110, 20);
        txtDataAte.TabIndex = 3;
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(816, 7);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(42, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(862, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(200, 20);
        cboStatus.TabIndex = 4;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(1114, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 5;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdCheques
        // 
        grdCheques.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdCheques.Location = new System.Drawing.Point(5, 35);
        grdCheques.MainView = viewCheques;
        grdCheques.Name = "grdCheques";
        grdCheques.Size = new System.Drawing.Size(1189, 198);
        grdCheques.TabIndex = 6;
        grdCheques.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewCheques });
        // 
        // viewCheques
        // 
        viewCheques.GridControl = grdCheques;
        viewCheques.Name = "viewCheques";
        viewCheques.OptionsBehavior.Editable = false;
        viewCheques.OptionsView.ColumnAutoWidth = false;
        viewCheques.OptionsView.ShowGroupPanel = false;
        // 
        // grdOcorrencias
        // 
        grdOcorrencias.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdOcorrencias.Location = new System.Drawing.Point(5, 239);
        grdOcorrencias.MainView = viewOcorrencias;
        grdOcorrencias.Name = "grdOcorrencias";
        grdOcorrencias.Size = new System.Drawing.Size(1189, 198);
        grdOcorrencias.TabIndex = 7;
        grdOcorrencias.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewOcorrencias });
        // 
        // viewOcorrencias
        // 
        viewOcorrencias.GridControl = grdOcorrencias;
        viewOcorrencias.Name = "viewOcorrencias";
        viewOcorrencias.OptionsBehavior.Editable = false;
        viewOcorrencias.OptionsView.ColumnAutoWidth = false;
        viewOcorrencias.OptionsView.ShowGroupPanel = false;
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
        cboNovoStatus.Location = new System.Drawing.Point(736, 451);
        cboNovoStatus.Name = "cboNovoStatus";
        cboNovoStatus.Size = new System.Drawing.Size(200, 20);
        cboNovoStatus.TabIndex = 9;
        // 
        // btStatus
        // 
        btStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btStatus.Location = new System.Drawing.Point(942, 450);
        btStatus.Name = "btStatus";
        btStatus.Size = new System.Drawing.Size(80, 23);
        btStatus.TabIndex = 10;
        btStatus.Text = "Status";
        btStatus.Click += btStatus_Click;
        // 
        // btCancelar
        // 
        btCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelar.Location = new System.Drawing.Point(1028, 450);
        btCancelar.Name = "btCancelar";
        btCancelar.Size = new System.Drawing.Size(80, 23);
        btCancelar.TabIndex = 11;
        btCancelar.Text = "Cancelar";
        btCancelar.Click += btCancelar_Click;
        // 
        // btEstornar
        // 
        btEstornar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btEstornar.Location = new System.Drawing.Point(1114, 450);
        btEstornar.Name = "btEstornar";
        btEstornar.Size = new System.Drawing.Size(80, 23);
        btEstornar.TabIndex = 12;
        btEstornar.Text = "Estornar";
        btEstornar.Click += btEstornar_Click;
        // 
        // FormAdministracaoCustodiaDeCheque
        // 
        ClientSize = new System.Drawing.Size(1200, 480);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
        Controls.Add(lblCliente);
        Controls.Add(txtCliente);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(btListar);
        Controls.Add(grdCheques);
        Controls.Add(grdOcorrencias);
        Controls.Add(cmdOk);
        Controls.Add(cboNovoStatus);
        Controls.Add(btStatus);
        Controls.Add(btCancelar);
        Controls.Add(btEstornar);
        Name = "FormAdministracaoCustodiaDeCheque";
        Text = "Administração da Custódia de Cheques";
        ((System.ComponentModel.ISupportInitialize)grdCheques).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewCheques).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
    private Nampula.UI.StaticText lblCliente;
    private Nampula.UI.EditText txtCliente;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdCheques;
    private DevExpress.XtraGrid.Views.Grid.GridView viewCheques;
    private Nampula.UI.DataGrid grdOcorrencias;
    private DevExpress.XtraGrid.Views.Grid.GridView viewOcorrencias;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.ComboBox cboNovoStatus;
    private Nampula.UI.Button btStatus;
    private Nampula.UI.Button btCancelar;
    private Nampula.UI.Button btEstornar;
}
