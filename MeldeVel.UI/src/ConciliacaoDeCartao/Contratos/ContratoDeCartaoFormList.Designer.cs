using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos;

partial class ContratoDeCartaoFormList
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.DataGrid grdConsolidadores;
    private DevExpress.XtraGrid.Views.Grid.GridView viewConsolidadores;
    private Nampula.UI.DataGrid grdContratos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewContratos;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btEditar;
    private Nampula.UI.Button btDuplicar;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        grdConsolidadores = new Nampula.UI.DataGrid();
        viewConsolidadores = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdContratos = new Nampula.UI.DataGrid();
        viewContratos = new DevExpress.XtraGrid.Views.Grid.GridView();
        btNovo = new Nampula.UI.Button();
        btEditar = new Nampula.UI.Button();
        btDuplicar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdConsolidadores).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewConsolidadores).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdContratos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewContratos).BeginInit();
        SuspendLayout();
        // 
        // viewConsolidadores
        // 
        viewConsolidadores.GridControl = grdConsolidadores;
        viewConsolidadores.Name = "viewConsolidadores";
        viewConsolidadores.OptionsView.ColumnAutoWidth = false;
        viewConsolidadores.OptionsView.ShowGroupPanel = false;
        // 
        // grdConsolidadores
        // 
        grdConsolidadores.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        grdConsolidadores.Location = new System.Drawing.Point(5, 5);
        grdConsolidadores.MainView = viewConsolidadores;
        grdConsolidadores.Name = "grdConsolidadores";
        grdConsolidadores.Size = new System.Drawing.Size(250, 396);
        grdConsolidadores.TabIndex = 1;
        grdConsolidadores.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewConsolidadores });
        // 
        // viewContratos
        // 
        viewContratos.GridControl = grdContratos;
        viewContratos.Name = "viewContratos";
        viewContratos.OptionsView.ColumnAutoWidth = false;
        viewContratos.OptionsView.ShowGroupPanel = false;
        // 
        // grdContratos
        // 
        grdContratos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdContratos.Location = new System.Drawing.Point(261, 5);
        grdContratos.MainView = viewContratos;
        grdContratos.Name = "grdContratos";
        grdContratos.Size = new System.Drawing.Size(633, 396);
        grdContratos.TabIndex = 2;
        grdContratos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewContratos });
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovo.Location = new System.Drawing.Point(261, 407);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 3;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btEditar
        // 
        btEditar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btEditar.Location = new System.Drawing.Point(347, 407);
        btEditar.Name = "btEditar";
        btEditar.Size = new System.Drawing.Size(80, 23);
        btEditar.TabIndex = 4;
        btEditar.Text = "Editar";
        btEditar.Click += btEditar_Click;
        // 
        // btDuplicar
        // 
        btDuplicar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btDuplicar.Location = new System.Drawing.Point(433, 407);
        btDuplicar.Name = "btDuplicar";
        btDuplicar.Size = new System.Drawing.Size(80, 23);
        btDuplicar.TabIndex = 5;
        btDuplicar.Text = "Duplicar";
        btDuplicar.Click += btDuplicar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(814, 407);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 6;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // ContratoDeCartaoFormList
        // 
        ClientSize = new System.Drawing.Size(899, 437);
        Controls.Add(grdConsolidadores);
        Controls.Add(grdContratos);
        Controls.Add(btNovo);
        Controls.Add(btEditar);
        Controls.Add(btDuplicar);
        Controls.Add(btRemover);
        Name = "ContratoDeCartaoFormList";
        Text = "Administração de Consolidadores";
        ((System.ComponentModel.ISupportInitialize)grdConsolidadores).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewConsolidadores).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdContratos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewContratos).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
