using System.Windows.Forms;

namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;

partial class FormVisaoDeFluxoLista
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.DataGrid grdVisoes;
    private DevExpress.XtraGrid.Views.Grid.GridView viewVisoes;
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
        grdVisoes = new Nampula.UI.DataGrid();
        viewVisoes = new DevExpress.XtraGrid.Views.Grid.GridView();
        btNovo = new Nampula.UI.Button();
        btEditar = new Nampula.UI.Button();
        btDuplicar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdVisoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewVisoes).BeginInit();
        SuspendLayout();
        // 
        // viewVisoes
        // 
        viewVisoes.GridControl = grdVisoes;
        viewVisoes.Name = "viewVisoes";
        viewVisoes.OptionsView.ColumnAutoWidth = false;
        viewVisoes.OptionsView.ShowGroupPanel = false;
        // 
        // grdVisoes
        // 
        grdVisoes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdVisoes.Location = new System.Drawing.Point(5, 5);
        grdVisoes.MainView = viewVisoes;
        grdVisoes.Name = "grdVisoes";
        grdVisoes.Size = new System.Drawing.Size(689, 386);
        grdVisoes.TabIndex = 1;
        grdVisoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewVisoes });
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovo.Location = new System.Drawing.Point(5, 397);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 2;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btEditar
        // 
        btEditar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btEditar.Location = new System.Drawing.Point(91, 397);
        btEditar.Name = "btEditar";
        btEditar.Size = new System.Drawing.Size(80, 23);
        btEditar.TabIndex = 3;
        btEditar.Text = "Editar";
        btEditar.Click += btEditar_Click;
        // 
        // btDuplicar
        // 
        btDuplicar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btDuplicar.Location = new System.Drawing.Point(177, 397);
        btDuplicar.Name = "btDuplicar";
        btDuplicar.Size = new System.Drawing.Size(80, 23);
        btDuplicar.TabIndex = 4;
        btDuplicar.Text = "Duplicar";
        btDuplicar.Click += btDuplicar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(614, 397);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 5;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormVisaoDeFluxoLista
        // 
        ClientSize = new System.Drawing.Size(699, 427);
        Controls.Add(grdVisoes);
        Controls.Add(btNovo);
        Controls.Add(btEditar);
        Controls.Add(btDuplicar);
        Controls.Add(btRemover);
        Name = "FormVisaoDeFluxoLista";
        Text = "Visões para Análises de Fluxo Financeiro";
        ((System.ComponentModel.ISupportInitialize)grdVisoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewVisoes).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
