using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RemessasCobranca;

partial class FormRemessaCobranca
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
        lblOcorrencia = new Nampula.UI.StaticText();
        cboOcorrencia = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdRemessas = new Nampula.UI.DataGrid();
        viewRemessas = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdBoletos = new Nampula.UI.DataGrid();
        viewBoletos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNova = new Nampula.UI.Button();
        btBoletos = new Nampula.UI.Button();
        btRetirar = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        btArquivo = new Nampula.UI.Button();
        btCancelar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdBoletos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewBoletos).BeginInit();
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
        // lblOcorrencia
        // 
        lblOcorrencia.LinkedTo = cboOcorrencia;
        lblOcorrencia.Location = new System.Drawing.Point(531, 7);
        lblOcorrencia.Name = "lblOcorrencia";
        lblOcorrencia.Size = new System.Drawing.Size(70, 20);
        lblOcorrencia.Text = "Ocorrência";
        // 
        // cboOcorrencia
        // 
        cboOcorrencia.Location = new System.Drawing.Point(605, 7);
        cboOcorrencia.Name = "cboOcorrencia";
        cboOcorrencia.Size = new System.Drawing.Size(200, 20);
        cboOcorrencia.TabIndex = 2;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(964, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 3;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRemessas
        // 
        grdRemessas.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRemessas.Location = new System.Drawing.Point(5, 35);
        grdRemessas.MainView = viewRemessas;
        grdRemessas.Name = "grdRemessas";
        grdRemessas.Size = new System.Drawing.Size(1039, 198);
        grdRemessas.TabIndex = 4;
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
        // grdBoletos
        // 
        grdBoletos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdBoletos.Location = new System.Drawing.Point(5, 239);
        grdBoletos.MainView = viewBoletos;
        grdBoletos.Name = "grdBoletos";
        grdBoletos.Size = new System.Drawing.Size(1039, 198);
        grdBoletos.TabIndex = 5;
        grdBoletos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewBoletos });
        // 
        // viewBoletos
        // 
        viewBoletos.GridControl = grdBoletos;
        viewBoletos.Name = "viewBoletos";
        viewBoletos.OptionsBehavior.Editable = false;
        viewBoletos.OptionsView.ColumnAutoWidth = false;
        viewBoletos.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 6;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNova
        // 
        btNova.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNova.Location = new System.Drawing.Point(448, 450);
        btNova.Name = "btNova";
        btNova.Size = new System.Drawing.Size(80, 23);
        btNova.TabIndex = 7;
        btNova.Text = "Nova";
        btNova.Click += btNova_Click;
        // 
        // btBoletos
        // 
        btBoletos.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btBoletos.Location = new System.Drawing.Point(534, 450);
        btBoletos.Name = "btBoletos";
        btBoletos.Size = new System.Drawing.Size(80, 23);
        btBoletos.TabIndex = 8;
        btBoletos.Text = "Boletos";
        btBoletos.Click += btBoletos_Click;
        // 
        // btRetirar
        // 
        btRetirar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRetirar.Location = new System.Drawing.Point(620, 450);
        btRetirar.Name = "btRetirar";
        btRetirar.Size = new System.Drawing.Size(80, 23);
        btRetirar.TabIndex = 9;
        btRetirar.Text = "Retirar";
        btRetirar.Click += btRetirar_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(706, 450);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 10;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btArquivo
        // 
        btArquivo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btArquivo.Location = new System.Drawing.Point(792, 450);
        btArquivo.Name = "btArquivo";
        btArquivo.Size = new System.Drawing.Size(80, 23);
        btArquivo.TabIndex = 11;
        btArquivo.Text = "Arquivo";
        btArquivo.Click += btArquivo_Click;
        // 
        // btCancelar
        // 
        btCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelar.Location = new System.Drawing.Point(878, 450);
        btCancelar.Name = "btCancelar";
        btCancelar.Size = new System.Drawing.Size(80, 23);
        btCancelar.TabIndex = 12;
        btCancelar.Text = "Cancelar";
        btCancelar.Click += btCancelar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(964, 450);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 13;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRemessaCobranca
        // 
        ClientSize = new System.Drawing.Size(1050, 480);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(lblOcorrencia);
        Controls.Add(cboOcorrencia);
        Controls.Add(btListar);
        Controls.Add(grdRemessas);
        Controls.Add(grdBoletos);
        Controls.Add(cmdOk);
        Controls.Add(btNova);
        Controls.Add(btBoletos);
        Controls.Add(btRetirar);
        Controls.Add(btProcessar);
        Controls.Add(btArquivo);
        Controls.Add(btCancelar);
        Controls.Add(btRemover);
        Name = "FormRemessaCobranca";
        Text = "Arquivo de Remessa";
        ((System.ComponentModel.ISupportInitialize)grdRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdBoletos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewBoletos).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.StaticText lblOcorrencia;
    private Nampula.UI.ComboBox cboOcorrencia;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRemessas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRemessas;
    private Nampula.UI.DataGrid grdBoletos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewBoletos;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNova;
    private Nampula.UI.Button btBoletos;
    private Nampula.UI.Button btRetirar;
    private Nampula.UI.Button btProcessar;
    private Nampula.UI.Button btArquivo;
    private Nampula.UI.Button btCancelar;
    private Nampula.UI.Button btRemover;
}
