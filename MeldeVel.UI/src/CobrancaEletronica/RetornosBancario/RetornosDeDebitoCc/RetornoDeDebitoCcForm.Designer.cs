using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeDebitoCc;

partial class RetornoDeDebitoCcForm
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
        lblArquivo = new Nampula.UI.StaticText();
        txtArquivo = new Nampula.UI.EditTextButton();
        lblArquivoDe = new Nampula.UI.StaticText();
        txtArquivoDe = new Nampula.UI.EditDateTime();
        lblArquivoAte = new Nampula.UI.StaticText();
        txtArquivoAte = new Nampula.UI.EditDateTime();
        lblProcessoDe = new Nampula.UI.StaticText();
        txtProcessoDe = new Nampula.UI.EditDateTime();
        lblProcessoAte = new Nampula.UI.StaticText();
        txtProcessoAte = new Nampula.UI.EditDateTime();
        btListar = new Nampula.UI.Button();
        grdRetornos = new Nampula.UI.DataGrid();
        viewRetornos = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdLinhas = new Nampula.UI.DataGrid();
        viewLinhas = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btImportar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRetornos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).BeginInit();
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
        lblStatus.Size = new System.Drawing.Size(45, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(324, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(120, 20);
        cboStatus.TabIndex = 1;
        // 
        // lblArquivo
        // 
        lblArquivo.LinkedTo = txtArquivo;
        lblArquivo.Location = new System.Drawing.Point(454, 7);
        lblArquivo.Name = "lblArquivo";
        lblArquivo.Size = new System.Drawing.Size(49, 20);
        lblArquivo.Text = "Arquivo";
        // 
        // txtArquivo
        // 
        txtArquivo.Location = new System.Drawing.Point(507, 7);
        txtArquivo.Name = "txtArquivo";
        txtArquivo.Size = new System.Drawing.Size(400, 20);
        txtArquivo.TabIndex = 2;
        // 
        // lblArquivoDe
        // 
        lblArquivoDe.LinkedTo = txtArquivoDe;
        lblArquivoDe.Location = new System.Drawing.Point(5, 32);
        lblArquivoDe.Name = "lblArquivoDe";
        lblArquivoDe.Size = new System.Drawing.Size(90, 20);
        lblArquivoDe.Text = "Data do arquivo";
        // 
        // txtArquivoDe
        // 
        txtArquivoDe.Location = new System.Drawing.Point(99, 32);
        txtArquivoDe.Name = "txtArquivoDe";
        txtArquivoDe.Size = new System.Drawing.Size(100, 20);
        txtArquivoDe.TabIndex = 3;
        // 
        // lblArquivoAte
        // 
        lblArquivoAte.LinkedTo = txtArquivoAte;
        lblArquivoAte.Location = new System.Drawing.Point(205, 32);
        lblArquivoAte.Name = "lblArquivoAte";
        lblArquivoAte.Size = new System.Drawing.Size(25, 20);
        lblArquivoAte.Text = "até";
        // 
        // txtArquivoAte
        // 
        txtArquivoAte.Location = new System.Drawing.Point(234, 32);
        txtArquivoAte.Name = "txtArquivoAte";
        txtArquivoAte.Size = new System.Drawing.Size(100, 20);
        txtArquivoAte.TabIndex = 4;
        // 
        // lblProcessoDe
        // 
        lblProcessoDe.LinkedTo = txtProcessoDe;
        lblProcessoDe.Location = new System.Drawing.Point(354, 32);
        lblProcessoDe.Name = "lblProcessoDe";
        lblProcessoDe.Size = new System.Drawing.Size(95, 20);
        lblProcessoDe.Text = "Data do processo";
        // 
        // txtProcessoDe
        // 
        txtProcessoDe.Location = new System.Drawing.Point(453, 32);
        txtProcessoDe.Name = "txtProcessoDe";
        txtProcessoDe.Size = new System.Drawing.Size(100, 20);
        txtProcessoDe.TabIndex = 5;
        // 
        // lblProcessoAte
        // 
        lblProcessoAte.LinkedTo = txtProcessoAte;
        lblProcessoAte.Location = new System.Drawing.Point(559, 32);
        lblProcessoAte.Name = "lblProcessoAte";
        lblProcessoAte.Size = new System.Drawing.Size(25, 20);
        lblProcessoAte.Text = "até";
        // 
        // txtProcessoAte
        // 
        txtProcessoAte.Location = new System.Drawing.Point(588, 32);
        txtProcessoAte.Name = "txtProcessoAte";
        txtProcessoAte.Size = new System.Drawing.Size(100, 20);
        txtProcessoAte.TabIndex = 6;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(914, 30);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 7;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRetornos
        // 
        grdRetornos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRetornos.Location = new System.Drawing.Point(5, 60);
        grdRetornos.MainView = viewRetornos;
        grdRetornos.Name = "grdRetornos";
        grdRetornos.Size = new System.Drawing.Size(989, 180);
        grdRetornos.TabIndex = 8;
        grdRetornos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRetornos });
        // 
        // viewRetornos
        // 
        viewRetornos.GridControl = grdRetornos;
        viewRetornos.Name = "viewRetornos";
        viewRetornos.OptionsBehavior.Editable = false;
        viewRetornos.OptionsView.ColumnAutoWidth = false;
        viewRetornos.OptionsView.ShowGroupPanel = false;
        // 
        // grdLinhas
        // 
        grdLinhas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdLinhas.Location = new System.Drawing.Point(5, 246);
        grdLinhas.MainView = viewLinhas;
        grdLinhas.Name = "grdLinhas";
        grdLinhas.Size = new System.Drawing.Size(989, 196);
        grdLinhas.TabIndex = 9;
        grdLinhas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewLinhas });
        // 
        // viewLinhas
        // 
        viewLinhas.GridControl = grdLinhas;
        viewLinhas.Name = "viewLinhas";
        viewLinhas.OptionsBehavior.Editable = false;
        viewLinhas.OptionsView.ColumnAutoWidth = false;
        viewLinhas.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 10;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btImportar.Location = new System.Drawing.Point(914, 450);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(80, 23);
        btImportar.TabIndex = 11;
        btImportar.Text = "Importar";
        btImportar.Click += btImportar_Click;
        // 
        // RetornoDeDebitoCcForm
        // 
        ClientSize = new System.Drawing.Size(1000, 480);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(lblArquivo);
        Controls.Add(txtArquivo);
        Controls.Add(lblArquivoDe);
        Controls.Add(txtArquivoDe);
        Controls.Add(lblArquivoAte);
        Controls.Add(txtArquivoAte);
        Controls.Add(lblProcessoDe);
        Controls.Add(txtProcessoDe);
        Controls.Add(lblProcessoAte);
        Controls.Add(txtProcessoAte);
        Controls.Add(btListar);
        Controls.Add(grdRetornos);
        Controls.Add(grdLinhas);
        Controls.Add(cmdOk);
        Controls.Add(btImportar);
        Name = "RetornoDeDebitoCcForm";
        Text = "Retorno de Cadastramento de Débito Automático";
        ((System.ComponentModel.ISupportInitialize)grdRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.StaticText lblArquivo;
    private Nampula.UI.EditTextButton txtArquivo;
    private Nampula.UI.StaticText lblArquivoDe;
    private Nampula.UI.EditDateTime txtArquivoDe;
    private Nampula.UI.StaticText lblArquivoAte;
    private Nampula.UI.EditDateTime txtArquivoAte;
    private Nampula.UI.StaticText lblProcessoDe;
    private Nampula.UI.EditDateTime txtProcessoDe;
    private Nampula.UI.StaticText lblProcessoAte;
    private Nampula.UI.EditDateTime txtProcessoAte;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRetornos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRetornos;
    private Nampula.UI.DataGrid grdLinhas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewLinhas;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btImportar;
}
