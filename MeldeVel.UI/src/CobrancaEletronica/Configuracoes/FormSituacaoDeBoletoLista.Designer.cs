using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

partial class FormSituacaoDeBoletoLista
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
        grdSituacoes = new Nampula.UI.DataGrid();
        viewSituacoes = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdSituacoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewSituacoes).BeginInit();
        SuspendLayout();
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(414, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 0;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdSituacoes
        // 
        grdSituacoes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdSituacoes.Location = new System.Drawing.Point(5, 35);
        grdSituacoes.MainView = viewSituacoes;
        grdSituacoes.Name = "grdSituacoes";
        grdSituacoes.Size = new System.Drawing.Size(489, 329);
        grdSituacoes.TabIndex = 1;
        grdSituacoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewSituacoes });
        // 
        // viewSituacoes
        // 
        viewSituacoes.GridControl = grdSituacoes;
        viewSituacoes.Name = "viewSituacoes";
        viewSituacoes.OptionsView.ColumnAutoWidth = false;
        viewSituacoes.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 370);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 2;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(242, 370);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 3;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(328, 370);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 4;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(414, 370);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 5;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormSituacaoDeBoletoLista
        // 
        ClientSize = new System.Drawing.Size(500, 400);
        Controls.Add(btListar);
        Controls.Add(grdSituacoes);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btSalvar);
        Controls.Add(btRemover);
        Name = "FormSituacaoDeBoletoLista";
        Text = "Situações do Boleto Bancário";
        ((System.ComponentModel.ISupportInitialize)grdSituacoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewSituacoes).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdSituacoes;
    private DevExpress.XtraGrid.Views.Grid.GridView viewSituacoes;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btRemover;
}
