using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

partial class FormRetornoConfiguracao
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
        lblBanco = new Nampula.UI.StaticText();
        cboBanco = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdConfiguracoes = new Nampula.UI.DataGrid();
        viewConfiguracoes = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btImportar = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdConfiguracoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewConfiguracoes).BeginInit();
        SuspendLayout();
        // 
        // lblBanco
        // 
        lblBanco.LinkedTo = cboBanco;
        lblBanco.Location = new System.Drawing.Point(5, 7);
        lblBanco.Name = "lblBanco";
        lblBanco.Size = new System.Drawing.Size(40, 20);
        lblBanco.Text = "Banco";
        // 
        // cboBanco
        // 
        cboBanco.Location = new System.Drawing.Point(49, 7);
        cboBanco.Name = "cboBanco";
        cboBanco.Size = new System.Drawing.Size(200, 20);
        cboBanco.TabIndex = 0;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(659, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 1;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdConfiguracoes
        // 
        grdConfiguracoes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdConfiguracoes.Location = new System.Drawing.Point(5, 35);
        grdConfiguracoes.MainView = viewConfiguracoes;
        grdConfiguracoes.Name = "grdConfiguracoes";
        grdConfiguracoes.Size = new System.Drawing.Size(734, 349);
        grdConfiguracoes.TabIndex = 2;
        grdConfiguracoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewConfiguracoes });
        // 
        // viewConfiguracoes
        // 
        viewConfiguracoes.GridControl = grdConfiguracoes;
        viewConfiguracoes.Name = "viewConfiguracoes";
        viewConfiguracoes.OptionsView.ColumnAutoWidth = false;
        viewConfiguracoes.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 390);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 3;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btImportar.Location = new System.Drawing.Point(348, 390);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(133, 23);
        btImportar.TabIndex = 4;
        btImportar.Text = "Importar do Banco";
        btImportar.Click += btImportar_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(487, 390);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 5;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(573, 390);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 6;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(659, 390);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 7;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // FormRetornoConfiguracao
        // 
        ClientSize = new System.Drawing.Size(745, 420);
        Controls.Add(lblBanco);
        Controls.Add(cboBanco);
        Controls.Add(btListar);
        Controls.Add(grdConfiguracoes);
        Controls.Add(cmdOk);
        Controls.Add(btImportar);
        Controls.Add(btNovo);
        Controls.Add(btRemover);
        Controls.Add(btSalvar);
        Name = "FormRetornoConfiguracao";
        Text = "Parâmetros do Retorno";
        ((System.ComponentModel.ISupportInitialize)grdConfiguracoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewConfiguracoes).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblBanco;
    private Nampula.UI.ComboBox cboBanco;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdConfiguracoes;
    private DevExpress.XtraGrid.Views.Grid.GridView viewConfiguracoes;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btImportar;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btRemover;
    private Nampula.UI.Button btSalvar;
}
