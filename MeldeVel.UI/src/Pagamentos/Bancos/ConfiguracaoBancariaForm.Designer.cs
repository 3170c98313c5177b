using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Bancos;

partial class ConfiguracaoBancariaForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.DataGrid grdBancos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewBancos;
    private Nampula.UI.DataGrid grdOcorrencias;
    private DevExpress.XtraGrid.Views.Grid.GridView viewOcorrencias;
    private Nampula.UI.DataGrid grdFinalidades;
    private DevExpress.XtraGrid.Views.Grid.GridView viewFinalidades;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btNovoBanco;
    private Nampula.UI.Button btNovaOcorrencia;
    private Nampula.UI.Button btNovaFinalidade;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        grdBancos = new Nampula.UI.DataGrid();
        viewBancos = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdOcorrencias = new Nampula.UI.DataGrid();
        viewOcorrencias = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdFinalidades = new Nampula.UI.DataGrid();
        viewFinalidades = new DevExpress.XtraGrid.Views.Grid.GridView();
        btSalvar = new Nampula.UI.Button();
        btNovoBanco = new Nampula.UI.Button();
        btNovaOcorrencia = new Nampula.UI.Button();
        btNovaFinalidade = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdBancos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewBancos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdFinalidades).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewFinalidades).BeginInit();
        SuspendLayout();
        // 
        // viewBancos
        // 
        viewBancos.GridControl = grdBancos;
        viewBancos.Name = "viewBancos";
        viewBancos.OptionsView.ColumnAutoWidth = false;
        viewBancos.OptionsView.ShowGroupPanel = false;
        // 
        // grdBancos
        // 
        grdBancos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdBancos.Location = new System.Drawing.Point(5, 5);
        grdBancos.MainView = viewBancos;
        grdBancos.Name = "grdBancos";
        grdBancos.Size = new System.Drawing.Size(889, 180);
        grdBancos.TabIndex = 1;
        grdBancos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewBancos });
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
        grdOcorrencias.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        grdOcorrencias.Location = new System.Drawing.Point(5, 191);
        grdOcorrencias.MainView = viewOcorrencias;
        grdOcorrencias.Name = "grdOcorrencias";
        grdOcorrencias.Size = new System.Drawing.Size(540, 270);
        grdOcorrencias.TabIndex = 2;
        grdOcorrencias.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewOcorrencias });
        // 
        // viewFinalidades
        // 
        viewFinalidades.GridControl = grdFinalidades;
        viewFinalidades.Name = "viewFinalidades";
        viewFinalidades.OptionsView.ColumnAutoWidth = false;
        viewFinalidades.OptionsView.ShowGroupPanel = false;
        // 
        // grdFinalidades
        // 
        grdFinalidades.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdFinalidades.Location = new System.Drawing.Point(551, 191);
        grdFinalidades.MainView = viewFinalidades;
        grdFinalidades.Name = "grdFinalidades";
        grdFinalidades.Size = new System.Drawing.Size(343, 270);
        grdFinalidades.TabIndex = 3;
        grdFinalidades.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewFinalidades });
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btSalvar.Location = new System.Drawing.Point(5, 467);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 4;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btNovoBanco
        // 
        btNovoBanco.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovoBanco.Location = new System.Drawing.Point(91, 467);
        btNovoBanco.Name = "btNovoBanco";
        btNovoBanco.Size = new System.Drawing.Size(100, 23);
        btNovoBanco.TabIndex = 5;
        btNovoBanco.Text = "Novo Banco";
        btNovoBanco.Click += btNovoBanco_Click;
        // 
        // btNovaOcorrencia
        // 
        btNovaOcorrencia.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovaOcorrencia.Location = new System.Drawing.Point(197, 467);
        btNovaOcorrencia.Name = "btNovaOcorrencia";
        btNovaOcorrencia.Size = new System.Drawing.Size(110, 23);
        btNovaOcorrencia.TabIndex = 6;
        btNovaOcorrencia.Text = "Nova Ocorrência";
        btNovaOcorrencia.Click += btNovaOcorrencia_Click;
        // 
        // btNovaFinalidade
        // 
        btNovaFinalidade.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovaFinalidade.Location = new System.Drawing.Point(313, 467);
        btNovaFinalidade.Name = "btNovaFinalidade";
        btNovaFinalidade.Size = new System.Drawing.Size(110, 23);
        btNovaFinalidade.TabIndex = 7;
        btNovaFinalidade.Text = "Nova Finalidade";
        btNovaFinalidade.Click += btNovaFinalidade_Click;
        // 
        // ConfiguracaoBancariaForm
        // 
        ClientSize = new System.Drawing.Size(899, 497);
        Controls.Add(grdBancos);
        Controls.Add(grdOcorrencias);
        Controls.Add(grdFinalidades);
        Controls.Add(btSalvar);
        Controls.Add(btNovoBanco);
        Controls.Add(btNovaOcorrencia);
        Controls.Add(btNovaFinalidade);
        Name = "ConfiguracaoBancariaForm";
        Text = "Configuração de Dados Bancários";
        ((System.ComponentModel.ISupportInitialize)grdBancos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewBancos).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdFinalidades).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewFinalidades).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
