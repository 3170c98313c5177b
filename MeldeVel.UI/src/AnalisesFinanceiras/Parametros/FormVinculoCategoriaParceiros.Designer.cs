using System.Windows.Forms;

namespace MeldeVel.UI.AnalisesFinanceiras.Parametros;

partial class FormVinculoCategoriaParceiros
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblCategoria;
    private Nampula.UI.ComboBox cbCategoria;
    private Nampula.UI.DataGrid grdSemCategoria;
    private DevExpress.XtraGrid.Views.Grid.GridView viewSemCategoria;
    private Nampula.UI.DataGrid grdDaCategoria;
    private DevExpress.XtraGrid.Views.Grid.GridView viewDaCategoria;
    private Nampula.UI.Button btVincular;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblCategoria = new Nampula.UI.StaticText();
        cbCategoria = new Nampula.UI.ComboBox();
        grdSemCategoria = new Nampula.UI.DataGrid();
        viewSemCategoria = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdDaCategoria = new Nampula.UI.DataGrid();
        viewDaCategoria = new DevExpress.XtraGrid.Views.Grid.GridView();
        btVincular = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdSemCategoria).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewSemCategoria).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdDaCategoria).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewDaCategoria).BeginInit();
        SuspendLayout();
        // 
        // lblCategoria
        // 
        lblCategoria.LinkedTo = cbCategoria;
        lblCategoria.Location = new System.Drawing.Point(5, 9);
        lblCategoria.Name = "lblCategoria";
        lblCategoria.Text = "Categoria";
        // 
        // cbCategoria
        // 
        cbCategoria.Location = new System.Drawing.Point(70, 6);
        cbCategoria.Name = "cbCategoria";
        cbCategoria.Size = new System.Drawing.Size(250, 20);
        cbCategoria.TabIndex = 1;
        // 
        // viewSemCategoria
        // 
        viewSemCategoria.GridControl = grdSemCategoria;
        viewSemCategoria.Name = "viewSemCategoria";
        viewSemCategoria.OptionsView.ColumnAutoWidth = false;
        viewSemCategoria.OptionsView.ShowGroupPanel = false;
        // 
        // grdSemCategoria
        // 
        grdSemCategoria.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        grdSemCategoria.Location = new System.Drawing.Point(5, 33);
        grdSemCategoria.MainView = viewSemCategoria;
        grdSemCategoria.Name = "grdSemCategoria";
        grdSemCategoria.Size = new System.Drawing.Size(390, 388);
        grdSemCategoria.TabIndex = 2;
        grdSemCategoria.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewSemCategoria });
        // 
        // viewDaCategoria
        // 
        viewDaCategoria.GridControl = grdDaCategoria;
        viewDaCategoria.Name = "viewDaCategoria";
        viewDaCategoria.OptionsView.ColumnAutoWidth = false;
        viewDaCategoria.OptionsView.ShowGroupPanel = false;
        // 
        // grdDaCategoria
        // 
        grdDaCategoria.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdDaCategoria.Location = new System.Drawing.Point(401, 33);
        grdDaCategoria.MainView = viewDaCategoria;
        grdDaCategoria.Name = "grdDaCategoria";
        grdDaCategoria.Size = new System.Drawing.Size(393, 388);
        grdDaCategoria.TabIndex = 3;
        grdDaCategoria.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewDaCategoria });
        // 
        // btVincular
        // 
        btVincular.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btVincular.Location = new System.Drawing.Point(5, 427);
        btVincular.Name = "btVincular";
        btVincular.Size = new System.Drawing.Size(80, 23);
        btVincular.TabIndex = 4;
        btVincular.Text = "Vincular";
        btVincular.Click += btVincular_Click;
        // 
        // FormVinculoCategoriaParceiros
        // 
        ClientSize = new System.Drawing.Size(799, 457);
        Controls.Add(lblCategoria);
        Controls.Add(cbCategoria);
        Controls.Add(grdSemCategoria);
        Controls.Add(grdDaCategoria);
        Controls.Add(btVincular);
        Name = "FormVinculoCategoriaParceiros";
        Text = "Vínculo de Categoria a Parceiros";
        ((System.ComponentModel.ISupportInitialize)grdSemCategoria).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewSemCategoria).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdDaCategoria).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewDaCategoria).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
