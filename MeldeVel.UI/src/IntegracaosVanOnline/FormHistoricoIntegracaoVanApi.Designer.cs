using System.Windows.Forms;

namespace MeldeVel.UI.IntegracaosVanOnline;

partial class FormHistoricoIntegracaoVanApi
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cbStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdHistoricos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewHistoricos;
    private Nampula.UI.Button btRetornos;
    private Nampula.UI.Button btObterRetornos;
    private Nampula.UI.Button btReenviar;
    private Nampula.UI.Button btSalvarArquivos;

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
        lblStatus = new Nampula.UI.StaticText();
        cbStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdHistoricos = new Nampula.UI.DataGrid();
        viewHistoricos = new DevExpress.XtraGrid.Views.Grid.GridView();
        btRetornos = new Nampula.UI.Button();
        btObterRetornos = new Nampula.UI.Button();
        btReenviar = new Nampula.UI.Button();
        btSalvarArquivos = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdHistoricos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewHistoricos).BeginInit();
        SuspendLayout();
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(5, 9);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Text = "Processo de";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(80, 6);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(100, 20);
        txtDataDe.TabIndex = 1;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(190, 9);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(220, 6);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(100, 20);
        txtDataAte.TabIndex = 2;
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cbStatus;
        lblStatus.Location = new System.Drawing.Point(335, 9);
        lblStatus.Name = "lblStatus";
        lblStatus.Text = "Status";
        // 
        // cbStatus
        // 
        cbStatus.Location = new System.Drawing.Point(380, 6);
        cbStatus.Name = "cbStatus";
        cbStatus.Size = new System.Drawing.Size(130, 20);
        cbStatus.TabIndex = 3;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(814, 4);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 4;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // viewHistoricos
        // 
        viewHistoricos.GridControl = grdHistoricos;
        viewHistoricos.Name = "viewHistoricos";
        viewHistoricos.OptionsView.ColumnAutoWidth = false;
        viewHistoricos.OptionsView.ShowGroupPanel = false;
        // 
        // grdHistoricos
        // 
        grdHistoricos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdHistoricos.Location = new System.Drawing.Point(5, 33);
        grdHistoricos.MainView = viewHistoricos;
        grdHistoricos.Name = "grdHistoricos";
        grdHistoricos.Size = new System.Drawing.Size(889, 368);
        grdHistoricos.TabIndex = 5;
        grdHistoricos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewHistoricos });
        // 
        // btRetornos
        // 
        btRetornos.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btRetornos.Location = new System.Drawing.Point(5, 407);
        btRetornos.Name = "btRetornos";
        btRetornos.Size = new System.Drawing.Size(80, 23);
        btRetornos.TabIndex = 6;
        btRetornos.Text = "Retornos";
        btRetornos.Click += btRetornos_Click;
        // 
        // btObterRetornos
        // 
        btObterRetornos.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btObterRetornos.Location = new System.Drawing.Point(91, 407);
        btObterRetornos.Name = "btObterRetornos";
        btObterRetornos.Size = new System.Drawing.Size(110, 23);
        btObterRetornos.TabIndex = 7;
        btObterRetornos.Text = "Obter Retornos";
        btObterRetornos.Click += btObterRetornos_Click;
        // 
        // btReenviar
        // 
        btReenviar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btReenviar.Location = new System.Drawing.Point(207, 407);
        btReenviar.Name = "btReenviar";
        btReenviar.Size = new System.Drawing.Size(80, 23);
        btReenviar.TabIndex = 8;
        btReenviar.Text = "Reenviar";
        btReenviar.Click += btReenviar_Click;
        // 
        // btSalvarArquivos
        // 
        btSalvarArquivos.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btSalvarArquivos.Location = new System.Drawing.Point(293, 407);
        btSalvarArquivos.Name = "btSalvarArquivos";
        btSalvarArquivos.Size = new System.Drawing.Size(110, 23);
        btSalvarArquivos.TabIndex = 9;
        btSalvarArquivos.Text = "Salvar Arquivos";
        btSalvarArquivos.Click += btSalvarArquivos_Click;
        // 
        // FormHistoricoIntegracaoVanApi
        // 
        ClientSize = new System.Drawing.Size(899, 437);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(lblStatus);
        Controls.Add(cbStatus);
        Controls.Add(btListar);
        Controls.Add(grdHistoricos);
        Controls.Add(btRetornos);
        Controls.Add(btObterRetornos);
        Controls.Add(btReenviar);
        Controls.Add(btSalvarArquivos);
        Name = "FormHistoricoIntegracaoVanApi";
        Text = "Histórico de Integração com as VANs";
        ((System.ComponentModel.ISupportInitialize)grdHistoricos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewHistoricos).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
