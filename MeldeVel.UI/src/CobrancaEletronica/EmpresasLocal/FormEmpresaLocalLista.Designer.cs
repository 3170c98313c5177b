using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal;

partial class FormEmpresaLocalLista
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
        btListar = new Nampula.UI.Button();
        grdEmpresas = new Nampula.UI.DataGrid();
        viewEmpresas = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btEditar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdEmpresas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewEmpresas).BeginInit();
        SuspendLayout();
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(659, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 0;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdEmpresas
        // 
        grdEmpresas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdEmpresas.Location = new System.Drawing.Point(5, 35);
        grdEmpresas.MainView = viewEmpresas;
        grdEmpresas.Name = "grdEmpresas";
        grdEmpresas.Size = new System.Drawing.Size(734, 349);
        grdEmpresas.TabIndex = 1;
        grdEmpresas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewEmpresas });
        // 
        // viewEmpresas
        // 
        viewEmpresas.GridControl = grdEmpresas;
        viewEmpresas.Name = "viewEmpresas";
        viewEmpresas.OptionsBehavior.Editable = false;
        viewEmpresas.OptionsView.ColumnAutoWidth = false;
        viewEmpresas.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 390);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 2;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(487, 390);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 3;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btEditar
        // 
        btEditar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btEditar.Location = new System.Drawing.Point(573, 390);
        btEditar.Name = "btEditar";
        btEditar.Size = new System.Drawing.Size(80, 23);
        btEditar.TabIndex = 4;
        btEditar.Text = "Editar";
        btEditar.Click += btEditar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(659, 390);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 5;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormEmpresaLocalLista
        // 
        ClientSize = new System.Drawing.Size(745, 420);
        Controls.Add(btListar);
        Controls.Add(grdEmpresas);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btEditar);
        Controls.Add(btRemover);
        Name = "FormEmpresaLocalLista";
        Text = "Empresas";
        ((System.ComponentModel.ISupportInitialize)grdEmpresas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewEmpresas).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdEmpresas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewEmpresas;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btEditar;
    private Nampula.UI.Button btRemover;
}
