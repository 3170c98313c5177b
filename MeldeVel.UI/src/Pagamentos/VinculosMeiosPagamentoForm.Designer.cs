using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos;

partial class VinculosMeiosPagamentoForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.DataGrid grdVinculos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewVinculos;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        grdVinculos = new Nampula.UI.DataGrid();
        viewVinculos = new DevExpress.XtraGrid.Views.Grid.GridView();
        btSalvar = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdVinculos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewVinculos).BeginInit();
        SuspendLayout();
        // 
        // viewVinculos
        // 
        viewVinculos.GridControl = grdVinculos;
        viewVinculos.Name = "viewVinculos";
        viewVinculos.OptionsView.ColumnAutoWidth = false;
        viewVinculos.OptionsView.ShowGroupPanel = false;
        // 
        // grdVinculos
        // 
        grdVinculos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdVinculos.Location = new System.Drawing.Point(5, 5);
        grdVinculos.MainView = viewVinculos;
        grdVinculos.Name = "grdVinculos";
        grdVinculos.Size = new System.Drawing.Size(589, 336);
        grdVinculos.TabIndex = 1;
        grdVinculos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewVinculos });
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btSalvar.Location = new System.Drawing.Point(5, 347);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 2;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovo.Location = new System.Drawing.Point(91, 347);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 3;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(514, 347);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 4;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // VinculosMeiosPagamentoForm
        // 
        ClientSize = new System.Drawing.Size(599, 377);
        Controls.Add(grdVinculos);
        Controls.Add(btSalvar);
        Controls.Add(btNovo);
        Controls.Add(btRemover);
        Name = "VinculosMeiosPagamentoForm";
        Text = "Vínculo de Tipos de Meios de Pagamento c/ Formas e Pagamento";
        ((System.ComponentModel.ISupportInitialize)grdVinculos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewVinculos).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
