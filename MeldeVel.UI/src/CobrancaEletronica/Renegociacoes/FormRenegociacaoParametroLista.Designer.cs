using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

partial class FormRenegociacaoParametroLista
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
        grdParametros = new Nampula.UI.DataGrid();
        viewParametros = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdParametros).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewParametros).BeginInit();
        SuspendLayout();
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(814, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 0;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdParametros
        // 
        grdParametros.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdParametros.Location = new System.Drawing.Point(5, 35);
        grdParametros.MainView = viewParametros;
        grdParametros.Name = "grdParametros";
        grdParametros.Size = new System.Drawing.Size(889, 349);
        grdParametros.TabIndex = 1;
        grdParametros.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewParametros });
        // 
        // viewParametros
        // 
        viewParametros.GridControl = grdParametros;
        viewParametros.Name = "viewParametros";
        viewParametros.OptionsView.ColumnAutoWidth = false;
        viewParametros.OptionsView.ShowGroupPanel = false;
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
        btNovo.Location = new System.Drawing.Point(642, 390);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 3;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(728, 390);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 4;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(814, 390);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 5;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRenegociacaoParametroLista
        // 
        ClientSize = new System.Drawing.Size(900, 420);
        Controls.Add(btListar);
        Controls.Add(grdParametros);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btSalvar);
        Controls.Add(btRemover);
        Name = "FormRenegociacaoParametroLista";
        Text = "Parâmetros Renegociação";
        ((System.ComponentModel.ISupportInitialize)grdParametros).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewParametros).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdParametros;
    private DevExpress.XtraGrid.Views.Grid.GridView viewParametros;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btRemover;
}
