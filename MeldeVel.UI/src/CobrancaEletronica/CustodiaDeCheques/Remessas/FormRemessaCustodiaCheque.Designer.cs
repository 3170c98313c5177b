using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Remessas;

partial class FormRemessaCustodiaCheque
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
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdRemessas = new Nampula.UI.DataGrid();
        viewRemessas = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdCheques = new Nampula.UI.DataGrid();
        viewCheques = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNova = new Nampula.UI.Button();
        btCheques = new Nampula.UI.Button();
        btRetirar = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        btArquivo = new Nampula.UI.Button();
        btCancelar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdCheques).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewCheques).BeginInit();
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
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(275, 7);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(42, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(321, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(200, 20);
        cboStatus.TabIndex = 1;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(914, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 2;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRemessas
        // 
        grdRemessas.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRemessas.Location = new System.Drawing.Point(5, 35);
        grdRemessas.MainView = viewRemessas;
        grdRemessas.Name = "grdRemessas";
        grdRemessas.Size = new System.Drawing.Size(989, 198);
        grdRemessas.TabIndex = 3;
        grdRemessas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRemessas });
        // 
        // viewRemessas
        // 
        viewRemessas.GridControl = grdRemessas;
        viewRemessas.Name = "viewRemessas";
        viewRemessas.OptionsBehavior.Editable = false;
        viewRemessas.OptionsView.ColumnAutoWidth = false;
        viewRemessas.OptionsView.ShowGroupPanel = false;
        // 
        // grdCheques
        // 
        grdCheques.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdCheques.Location = new System.Drawing.Point(5, 239);
        grdCheques.MainView = viewCheques;
        grdCheques.Name = "grdCheques";
        grdCheques.Size = new System.Drawing.Size(989, 198);
        grdCheques.TabIndex = 4;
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
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 5;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNova
        // 
        btNova.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNova.Location = new System.Drawing.Point(398, 450);
        btNova.Name = "btNova";
        btNova.Size = new System.Drawing.Size(80, 23);
        btNova.TabIndex = 6;
        btNova.Text = "Nova";
        btNova.Click += btNova_Click;
        // 
        // btCheques
        // 
        btCheques.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCheques.Location = new System.Drawing.Point(484, 450);
        btCheques.Name = "btCheques";
        btCheques.Size = new System.Drawing.Size(80, 23);
        btCheques.TabIndex = 7;
        btCheques.Text = "Cheques";
        btCheques.Click += btCheques_Click;
        // 
        // btRetirar
        // 
        btRetirar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRetirar.Location = new System.Drawing.Point(570, 450);
        btRetirar.Name = "btRetirar";
        btRetirar.Size = new System.Drawing.Size(80, 23);
        btRetirar.TabIndex = 8;
        btRetirar.Text = "Retirar";
        btRetirar.Click += btRetirar_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(656, 450);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 9;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btArquivo
        // 
        btArquivo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btArquivo.Location = new System.Drawing.Point(742, 450);
        btArquivo.Name = "btArquivo";
        btArquivo.Size = new System.Drawing.Size(80, 23);
        btArquivo.TabIndex = 10;
        btArquivo.Text = "Arquivo";
        btArquivo.Click += btArquivo_Click;
        // 
        // btCancelar
        // 
        btCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelar.Location = new System.Drawing.Point(828, 450);
        btCancelar.Name = "btCancelar";
        btCancelar.Size = new System.Drawing.Size(80, 23);
        btCancelar.TabIndex = 11;
        btCancelar.Text = "Cancelar";
        btCancelar.Click += btCancelar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(914, 450);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 12;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRemessaCustodiaCheque
        // 
        ClientSize = new System.Drawing.Size(1000, 480);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(btListar);
        Controls.Add(grdRemessas);
        Controls.Add(grdCheques);
        Controls.Add(cmdOk);
        Controls.Add(btNova);
        Controls.Add(btCheques);
        Controls.Add(btRetirar);
        Controls.Add(btProcessar);
        Controls.Add(btArquivo);
        Controls.Add(btCancelar);
        Controls.Add(btRemover);
        Name = "FormRemessaCustodiaCheque";
        Text = "Remessa de Custódia de Cheques";
        ((System.ComponentModel.ISupportInitialize)grdRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdCheques).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewCheques).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRemessas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRemessas;
    private Nampula.UI.DataGrid grdCheques;
    private DevExpress.XtraGrid.Views.Grid.GridView viewCheques;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNova;
    private Nampula.UI.Button btCheques;
    private Nampula.UI.Button btRetirar;
    private Nampula.UI.Button btProcessar;
    private Nampula.UI.Button btArquivo;
    private Nampula.UI.Button btCancelar;
    private Nampula.UI.Button btRemover;
}
