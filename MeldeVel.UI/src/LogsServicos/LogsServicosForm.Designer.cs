using System.Windows.Forms;

namespace MeldeVel.UI.LogsServicos;

partial class LogsServicosForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdLogs;
    private DevExpress.XtraGrid.Views.Grid.GridView viewLogs;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        btListar = new Nampula.UI.Button();
        grdLogs = new Nampula.UI.DataGrid();
        viewLogs = new DevExpress.XtraGrid.Views.Grid.GridView();
        ((System.ComponentModel.ISupportInitialize)grdLogs).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewLogs).BeginInit();
        SuspendLayout();
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(5, 9);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Text = "Data de";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(60, 6);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(100, 20);
        txtDataDe.TabIndex = 1;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(170, 9);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(200, 6);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(100, 20);
        txtDataAte.TabIndex = 2;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(814, 4);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 3;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // viewLogs
        // 
        viewLogs.GridControl = grdLogs;
        viewLogs.Name = "viewLogs";
        viewLogs.OptionsView.ColumnAutoWidth = false;
        viewLogs.OptionsView.ShowGroupPanel = false;
        // 
        // grdLogs
        // 
        grdLogs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdLogs.Location = new System.Drawing.Point(5, 33);
        grdLogs.MainView = viewLogs;
        grdLogs.Name = "grdLogs";
        grdLogs.Size = new System.Drawing.Size(889, 399);
        grdLogs.TabIndex = 4;
        grdLogs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewLogs });
        // 
        // LogsServicosForm
        // 
        ClientSize = new System.Drawing.Size(899, 437);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(btListar);
        Controls.Add(grdLogs);
        Name = "LogsServicosForm";
        Text = "Logs dos Erros de Serviços";
        ((System.ComponentModel.ISupportInitialize)grdLogs).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewLogs).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
