using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.OrdensDePagamento;

partial class RetornoOrdemDePagamentoForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cbContrato;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRetornos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRetornos;
    private Nampula.UI.DataGrid grdOcorrencias;
    private DevExpress.XtraGrid.Views.Grid.GridView viewOcorrencias;
    private Nampula.UI.Button btImportar;
    private Nampula.UI.Button btImportarTodos;
    private Nampula.UI.Button btValidar;
    private Nampula.UI.Button btProcessar;
    private Nampula.UI.Button btCancelar;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblContrato = new Nampula.UI.StaticText();
        cbContrato = new Nampula.UI.ComboBox();
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        btListar = new Nampula.UI.Button();
        grdRetornos = new Nampula.UI.DataGrid();
        viewRetornos = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdOcorrencias = new Nampula.UI.DataGrid();
        viewOcorrencias = new DevExpress.XtraGrid.Views.Grid.GridView();
        btImportar = new Nampula.UI.Button();
        btImportarTodos = new Nampula.UI.Button();
        btValidar = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        btCancelar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRetornos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).BeginInit();
        SuspendLayout();
        // 
        // lblContrato
        // 
        lblContrato.LinkedTo = cbContrato;
        lblContrato.Location = new System.Drawing.Point(5, 9);
        lblContrato.Name = "lblContrato";
        lblContrato.Text = "Contrato";
        // 
        // cbContrato
        // 
        cbContrato.Location = new System.Drawing.Point(70, 6);
        cbContrato.Name = "cbContrato";
        cbContrato.Size = new System.Drawing.Size(260, 20);
        cbContrato.TabIndex = 1;
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(345, 9);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Text = "Data de";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(400, 6);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(100, 20);
        txtDataDe.TabIndex = 2;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(510, 9);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(540, 6);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(100, 20);
        txtDataAte.TabIndex = 3;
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
        // viewRetornos
        // 
        viewRetornos.GridControl = grdRetornos;
        viewRetornos.Name = "viewRetornos";
        viewRetornos.OptionsView.ColumnAutoWidth = false;
        viewRetornos.OptionsView.ShowGroupPanel = false;
        // 
        // grdRetornos
        // 
        grdRetornos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRetornos.Location = new System.Drawing.Point(5, 33);
        grdRetornos.MainView = viewRetornos;
        grdRetornos.Name = "grdRetornos";
        grdRetornos.Size = new System.Drawing.Size(889, 200);
        grdRetornos.TabIndex = 5;
        grdRetornos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRetornos });
        // 
        // viewOcorrencias
        // 
        viewOcorrencias.GridControl = grdOcorrencias;
        viewOcorrencias.Name = "viewOcorrencias";
        viewOcorrencias.OptionsView.ColumnAutoWidth = false;
        viewOcorrencias.OptionsView.ShowGroupPanel = false;
        // 
        // grdOcorrencias
        // 
        grdOcorrencias.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdOcorrencias.Location = new System.Drawing.Point(5, 239);
        grdOcorrencias.MainView = viewOcorrencias;
        grdOcorrencias.Name = "grdOcorrencias";
        grdOcorrencias.Size = new System.Drawing.Size(889, 192);
        grdOcorrencias.TabIndex = 6;
        grdOcorrencias.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewOcorrencias });
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btImportar.Location = new System.Drawing.Point(5, 437);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(110, 23);
        btImportar.TabIndex = 7;
        btImportar.Text = "Importar Arquivo";
        btImportar.Click += btImportar_Click;
        // 
        // btImportarTodos
        // 
        btImportarTodos.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btImportarTodos.Location = new System.Drawing.Point(121, 437);
        btImportarTodos.Name = "btImportarTodos";
        btImportarTodos.Size = new System.Drawing.Size(110, 23);
        btImportarTodos.TabIndex = 8;
        btImportarTodos.Text = "Importar Todos";
        btImportarTodos.Click += btImportarTodos_Click;
        // 
        // btValidar
        // 
        btValidar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btValidar.Location = new System.Drawing.Point(237, 437);
        btValidar.Name = "btValidar";
        btValidar.Size = new System.Drawing.Size(80, 23);
        btValidar.TabIndex = 9;
        btValidar.Text = "Validar";
        btValidar.Click += btValidar_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btProcessar.Location = new System.Drawing.Point(323, 437);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 10;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btCancelar
        // 
        btCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btCancelar.Location = new System.Drawing.Point(409, 437);
        btCancelar.Name = "btCancelar";
        btCancelar.Size = new System.Drawing.Size(80, 23);
        btCancelar.TabIndex = 11;
        btCancelar.Text = "Cancelar";
        btCancelar.Click += btCancelar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btRemover.Location = new System.Drawing.Point(495, 437);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 12;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // RetornoOrdemDePagamentoForm
        // 
        ClientSize = new System.Drawing.Size(899, 467);
        Controls.Add(lblContrato);
        Controls.Add(cbContrato);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(btListar);
        Controls.Add(grdRetornos);
        Controls.Add(grdOcorrencias);
        Controls.Add(btImportar);
        Controls.Add(btImportarTodos);
        Controls.Add(btValidar);
        Controls.Add(btProcessar);
        Controls.Add(btCancelar);
        Controls.Add(btRemover);
        Name = "RetornoOrdemDePagamentoForm";
        Text = "Retorno da Ordem de Pagamento Eletrônico";
        ((System.ComponentModel.ISupportInitialize)grdRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
