using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

partial class FormRemessaDeVendaEExtrato
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cbStatus;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRemessas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRemessas;
    private Nampula.UI.DataGrid grdLinhas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewLinhas;
    private Nampula.UI.Button btGerarArquivo;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblStatus = new Nampula.UI.StaticText();
        cbStatus = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdRemessas = new Nampula.UI.DataGrid();
        viewRemessas = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdLinhas = new Nampula.UI.DataGrid();
        viewLinhas = new DevExpress.XtraGrid.Views.Grid.GridView();
        btGerarArquivo = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).BeginInit();
        SuspendLayout();
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cbStatus;
        lblStatus.Location = new System.Drawing.Point(5, 9);
        lblStatus.Name = "lblStatus";
        lblStatus.Text = "Status";
        // 
        // cbStatus
        // 
        cbStatus.Location = new System.Drawing.Point(55, 6);
        cbStatus.Name = "cbStatus";
        cbStatus.Size = new System.Drawing.Size(150, 20);
        cbStatus.TabIndex = 1;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(814, 4);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 2;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // viewRemessas
        // 
        viewRemessas.GridControl = grdRemessas;
        viewRemessas.Name = "viewRemessas";
        viewRemessas.OptionsView.ColumnAutoWidth = false;
        viewRemessas.OptionsView.ShowGroupPanel = false;
        // 
        // grdRemessas
        // 
        grdRemessas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        grdRemessas.Location = new System.Drawing.Point(5, 33);
        grdRemessas.MainView = viewRemessas;
        grdRemessas.Name = "grdRemessas";
        grdRemessas.Size = new System.Drawing.Size(300, 398);
        grdRemessas.TabIndex = 3;
        grdRemessas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRemessas });
        // 
        // viewLinhas
        // 
        viewLinhas.GridControl = grdLinhas;
        viewLinhas.Name = "viewLinhas";
        viewLinhas.OptionsView.ColumnAutoWidth = false;
        viewLinhas.OptionsView.ShowGroupPanel = false;
        // 
        // grdLinhas
        // 
        grdLinhas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdLinhas.Location = new System.Drawing.Point(311, 33);
        grdLinhas.MainView = viewLinhas;
        grdLinhas.Name = "grdLinhas";
        grdLinhas.Size = new System.Drawing.Size(583, 398);
        grdLinhas.TabIndex = 4;
        grdLinhas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewLinhas });
        // 
        // btGerarArquivo
        // 
        btGerarArquivo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btGerarArquivo.Location = new System.Drawing.Point(5, 437);
        btGerarArquivo.Name = "btGerarArquivo";
        btGerarArquivo.Size = new System.Drawing.Size(100, 23);
        btGerarArquivo.TabIndex = 5;
        btGerarArquivo.Text = "Gerar Arquivo";
        btGerarArquivo.Click += btGerarArquivo_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(814, 437);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 6;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRemessaDeVendaEExtrato
        // 
        ClientSize = new System.Drawing.Size(899, 467);
        Controls.Add(lblStatus);
        Controls.Add(cbStatus);
        Controls.Add(btListar);
        Controls.Add(grdRemessas);
        Controls.Add(grdLinhas);
        Controls.Add(btGerarArquivo);
        Controls.Add(btRemover);
        Name = "FormRemessaDeVendaEExtrato";
        Text = "Remessa E-Extrato";
        ((System.ComponentModel.ISupportInitialize)grdRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
