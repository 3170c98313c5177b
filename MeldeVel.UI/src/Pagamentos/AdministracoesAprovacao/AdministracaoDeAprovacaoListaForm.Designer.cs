using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.AdministracoesAprovacao;

partial class AdministracaoDeAprovacaoListaForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.DataGrid grdAdministracoes;
    private DevExpress.XtraGrid.Views.Grid.GridView viewAdministracoes;
    private Nampula.UI.DataGrid grdLinhas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewLinhas;
    private Nampula.UI.DataGrid grdFiliais;
    private DevExpress.XtraGrid.Views.Grid.GridView viewFiliais;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btNovaLinha;
    private Nampula.UI.Button btNovaFilial;
    private Nampula.UI.Button btRemover;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        grdAdministracoes = new Nampula.UI.DataGrid();
        viewAdministracoes = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdLinhas = new Nampula.UI.DataGrid();
        viewLinhas = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdFiliais = new Nampula.UI.DataGrid();
        viewFiliais = new DevExpress.XtraGrid.Views.Grid.GridView();
        btSalvar = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btNovaLinha = new Nampula.UI.Button();
        btNovaFilial = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdAdministracoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewAdministracoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdFiliais).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewFiliais).BeginInit();
        SuspendLayout();
        // 
        // viewAdministracoes
        // 
        viewAdministracoes.GridControl = grdAdministracoes;
        viewAdministracoes.Name = "viewAdministracoes";
        viewAdministracoes.OptionsView.ColumnAutoWidth = false;
        viewAdministracoes.OptionsView.ShowGroupPanel = false;
        // 
        // grdAdministracoes
        // 
        grdAdministracoes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdAdministracoes.Location = new System.Drawing.Point(5, 5);
        grdAdministracoes.MainView = viewAdministracoes;
        grdAdministracoes.Name = "grdAdministracoes";
        grdAdministracoes.Size = new System.Drawing.Size(889, 150);
        grdAdministracoes.TabIndex = 1;
        grdAdministracoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewAdministracoes });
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
        grdLinhas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        grdLinhas.Location = new System.Drawing.Point(5, 161);
        grdLinhas.MainView = viewLinhas;
        grdLinhas.Name = "grdLinhas";
        grdLinhas.Size = new System.Drawing.Size(640, 300);
        grdLinhas.TabIndex = 2;
        grdLinhas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewLinhas });
        // 
        // viewFiliais
        // 
        viewFiliais.GridControl = grdFiliais;
        viewFiliais.Name = "viewFiliais";
        viewFiliais.OptionsView.ColumnAutoWidth = false;
        viewFiliais.OptionsView.ShowGroupPanel = false;
        // 
        // grdFiliais
        // 
        grdFiliais.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdFiliais.Location = new System.Drawing.Point(651, 161);
        grdFiliais.MainView = viewFiliais;
        grdFiliais.Name = "grdFiliais";
        grdFiliais.Size = new System.Drawing.Size(243, 300);
        grdFiliais.TabIndex = 3;
        grdFiliais.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewFiliais });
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
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovo.Location = new System.Drawing.Point(91, 467);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 5;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btNovaLinha
        // 
        btNovaLinha.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovaLinha.Location = new System.Drawing.Point(177, 467);
        btNovaLinha.Name = "btNovaLinha";
        btNovaLinha.Size = new System.Drawing.Size(100, 23);
        btNovaLinha.TabIndex = 6;
        btNovaLinha.Text = "Novo Aprovador";
        btNovaLinha.Click += btNovaLinha_Click;
        // 
        // btNovaFilial
        // 
        btNovaFilial.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btNovaFilial.Location = new System.Drawing.Point(283, 467);
        btNovaFilial.Name = "btNovaFilial";
        btNovaFilial.Size = new System.Drawing.Size(100, 23);
        btNovaFilial.TabIndex = 7;
        btNovaFilial.Text = "Nova Filial";
        btNovaFilial.Click += btNovaFilial_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(814, 467);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 8;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // AdministracaoDeAprovacaoListaForm
        // 
        ClientSize = new System.Drawing.Size(899, 497);
        Controls.Add(grdAdministracoes);
        Controls.Add(grdLinhas);
        Controls.Add(grdFiliais);
        Controls.Add(btSalvar);
        Controls.Add(btNovo);
        Controls.Add(btNovaLinha);
        Controls.Add(btNovaFilial);
        Controls.Add(btRemover);
        Name = "AdministracaoDeAprovacaoListaForm";
        Text = "Administração de Aprovação";
        ((System.ComponentModel.ISupportInitialize)grdAdministracoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewAdministracoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdFiliais).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewFiliais).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
