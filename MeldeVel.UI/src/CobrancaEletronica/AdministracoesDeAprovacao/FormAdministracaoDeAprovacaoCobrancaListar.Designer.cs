using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.AdministracoesDeAprovacao;

partial class FormAdministracaoDeAprovacaoCobrancaListar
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
        grdRegras = new Nampula.UI.DataGrid();
        viewRegras = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdAprovadores = new Nampula.UI.DataGrid();
        viewAprovadores = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btNovoAprovador = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRegras).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRegras).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdAprovadores).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewAprovadores).BeginInit();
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
        // grdRegras
        // 
        grdRegras.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRegras.Location = new System.Drawing.Point(5, 35);
        grdRegras.MainView = viewRegras;
        grdRegras.Name = "grdRegras";
        grdRegras.Size = new System.Drawing.Size(734, 188);
        grdRegras.TabIndex = 1;
        grdRegras.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRegras });
        // 
        // viewRegras
        // 
        viewRegras.GridControl = grdRegras;
        viewRegras.Name = "viewRegras";
        viewRegras.OptionsView.ColumnAutoWidth = false;
        viewRegras.OptionsView.ShowGroupPanel = false;
        // 
        // grdAprovadores
        // 
        grdAprovadores.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdAprovadores.Location = new System.Drawing.Point(5, 229);
        grdAprovadores.MainView = viewAprovadores;
        grdAprovadores.Name = "grdAprovadores";
        grdAprovadores.Size = new System.Drawing.Size(734, 188);
        grdAprovadores.TabIndex = 2;
        grdAprovadores.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewAprovadores });
        // 
        // viewAprovadores
        // 
        viewAprovadores.GridControl = grdAprovadores;
        viewAprovadores.Name = "viewAprovadores";
        viewAprovadores.OptionsView.ColumnAutoWidth = false;
        viewAprovadores.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 430);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 3;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(401, 430);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 4;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btNovoAprovador
        // 
        btNovoAprovador.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovoAprovador.Location = new System.Drawing.Point(487, 430);
        btNovoAprovador.Name = "btNovoAprovador";
        btNovoAprovador.Size = new System.Drawing.Size(80, 23);
        btNovoAprovador.TabIndex = 5;
        btNovoAprovador.Text = "Aprovador";
        btNovoAprovador.Click += btNovoAprovador_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(573, 430);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 6;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(659, 430);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 7;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormAdministracaoDeAprovacaoCobrancaListar
        // 
        ClientSize = new System.Drawing.Size(745, 460);
        Controls.Add(btListar);
        Controls.Add(grdRegras);
        Controls.Add(grdAprovadores);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btNovoAprovador);
        Controls.Add(btSalvar);
        Controls.Add(btRemover);
        Name = "FormAdministracaoDeAprovacaoCobrancaListar";
        Text = "Administração de Aprovação de Renegociação";
        ((System.ComponentModel.ISupportInitialize)grdRegras).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRegras).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdAprovadores).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewAprovadores).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRegras;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRegras;
    private Nampula.UI.DataGrid grdAprovadores;
    private DevExpress.XtraGrid.Views.Grid.GridView viewAprovadores;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btNovoAprovador;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.Button btRemover;
}
