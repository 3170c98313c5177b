using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.AnaliseComissaoTarifas;

partial class AnaliseComissaoTarifaForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblConsolidador;
    private Nampula.UI.ComboBox cbConsolidador;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdAnalise;
    private DevExpress.XtraGrid.Views.Grid.GridView viewAnalise;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblConsolidador = new Nampula.UI.StaticText();
        cbConsolidador = new Nampula.UI.ComboBox();
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        btListar = new Nampula.UI.Button();
        grdAnalise = new Nampula.UI.DataGrid();
        viewAnalise = new DevExpress.XtraGrid.Views.Grid.GridView();
        ((System.ComponentModel.ISupportInitialize)grdAnalise).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewAnalise).BeginInit();
        SuspendLayout();
        // 
        // lblConsolidador
        // 
        lblConsolidador.LinkedTo = cbConsolidador;
        lblConsolidador.Location = new System.Drawing.Point(5, 9);
        lblConsolidador.Name = "lblConsolidador";
        lblConsolidador.Text = "Consolidador";
        // 
        // cbConsolidador
        // 
        cbConsolidador.Location = new System.Drawing.Point(85, 6);
        cbConsolidador.Name = "cbConsolidador";
        cbConsolidador.Size = new System.Drawing.Size(200, 20);
        cbConsolidador.TabIndex = 1;
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(300, 9);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Text = "Transação de";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(380, 6);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(100, 20);
        txtDataDe.TabIndex = 2;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(490, 9);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(520, 6);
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
        // viewAnalise
        // 
        viewAnalise.GridControl = grdAnalise;
        viewAnalise.Name = "viewAnalise";
        viewAnalise.OptionsView.ColumnAutoWidth = false;
        viewAnalise.OptionsView.ShowGroupPanel = false;
        // 
        // grdAnalise
        // 
        grdAnalise.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdAnalise.Location = new System.Drawing.Point(5, 33);
        grdAnalise.MainView = viewAnalise;
        grdAnalise.Name = "grdAnalise";
        grdAnalise.Size = new System.Drawing.Size(889, 399);
        grdAnalise.TabIndex = 5;
        grdAnalise.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewAnalise });
        // 
        // AnaliseComissaoTarifaForm
        // 
        ClientSize = new System.Drawing.Size(899, 437);
        Controls.Add(lblConsolidador);
        Controls.Add(cbConsolidador);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(btListar);
        Controls.Add(grdAnalise);
        Name = "AnaliseComissaoTarifaForm";
        Text = "Análise de Comissões";
        ((System.ComponentModel.ISupportInitialize)grdAnalise).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewAnalise).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
