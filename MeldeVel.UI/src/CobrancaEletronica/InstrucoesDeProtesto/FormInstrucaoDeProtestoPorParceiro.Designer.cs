using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;

partial class FormInstrucaoDeProtestoPorParceiro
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
        lblContrato = new Nampula.UI.StaticText();
        cboContrato = new Nampula.UI.ComboBox();
        lblProtesto = new Nampula.UI.StaticText();
        cboProtesto = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdDisponiveis = new Nampula.UI.DataGrid();
        viewDisponiveis = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdIncluidos = new Nampula.UI.DataGrid();
        viewIncluidos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btIncluir = new Nampula.UI.Button();
        btRetirar = new Nampula.UI.Button();
        btSalvar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdDisponiveis).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewDisponiveis).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdIncluidos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewIncluidos).BeginInit();
        SuspendLayout();
        // 
        // lblContrato
        // 
        lblContrato.LinkedTo = cboContrato;
        lblContrato.Location = new System.Drawing.Point(5, 7);
        lblContrato.Name = "lblContrato";
        lblContrato.Size = new System.Drawing.Size(56, 20);
        lblContrato.Text = "Contrato";
        // 
        // cboContrato
        // 
        cboContrato.Location = new System.Drawing.Point(65, 7);
        cboContrato.Name = "cboContrato";
        cboContrato.Size = new System.Drawing.Size(200, 20);
        cboContrato.TabIndex = 0;
        // 
        // lblProtesto
        // 
        lblProtesto.LinkedTo = cboProtesto;
        lblProtesto.Location = new System.Drawing.Point(275, 7);
        lblProtesto.Name = "lblProtesto";
        lblProtesto.Size = new System.Drawing.Size(56, 20);
        lblProtesto.Text = "Protesto";
        // 
        // cboProtesto
        // 
        cboProtesto.Location = new System.Drawing.Point(335, 7);
        cboProtesto.Name = "cboProtesto";
        cboProtesto.Size = new System.Drawing.Size(200, 20);
        cboProtesto.TabIndex = 1;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(659, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 2;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdDisponiveis
        // 
        grdDisponiveis.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdDisponiveis.Location = new System.Drawing.Point(5, 35);
        grdDisponiveis.MainView = viewDisponiveis;
        grdDisponiveis.Name = "grdDisponiveis";
        grdDisponiveis.Size = new System.Drawing.Size(734, 188);
        grdDisponiveis.TabIndex = 3;
        grdDisponiveis.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewDisponiveis });
        // 
        // viewDisponiveis
        // 
        viewDisponiveis.GridControl = grdDisponiveis;
        viewDisponiveis.Name = "viewDisponiveis";
        viewDisponiveis.OptionsBehavior.Editable = false;
        viewDisponiveis.OptionsView.ColumnAutoWidth = false;
        viewDisponiveis.OptionsView.ShowGroupPanel = false;
        // 
        // grdIncluidos
        // 
        grdIncluidos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdIncluidos.Location = new System.Drawing.Point(5, 229);
        grdIncluidos.MainView = viewIncluidos;
        grdIncluidos.Name = "grdIncluidos";
        grdIncluidos.Size = new System.Drawing.Size(734, 188);
        grdIncluidos.TabIndex = 4;
        grdIncluidos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewIncluidos });
        // 
        // viewIncluidos
        // 
        viewIncluidos.GridControl = grdIncluidos;
        viewIncluidos.Name = "viewIncluidos";
        viewIncluidos.OptionsBehavior.Editable = false;
        viewIncluidos.OptionsView.ColumnAutoWidth = false;
        viewIncluidos.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 430);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 5;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btIncluir
        // 
        btIncluir.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btIncluir.Location = new System.Drawing.Point(487, 430);
        btIncluir.Name = "btIncluir";
        btIncluir.Size = new System.Drawing.Size(80, 23);
        btIncluir.TabIndex = 6;
        btIncluir.Text = "Incluir";
        btIncluir.Click += btIncluir_Click;
        // 
        // btRetirar
        // 
        btRetirar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRetirar.Location = new System.Drawing.Point(573, 430);
        btRetirar.Name = "btRetirar";
        btRetirar.Size = new System.Drawing.Size(80, 23);
        btRetirar.TabIndex = 7;
        btRetirar.Text = "Retirar";
        btRetirar.Click += btRetirar_Click;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(659, 430);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 8;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // FormInstrucaoDeProtestoPorParceiro
        // 
        ClientSize = new System.Drawing.Size(745, 460);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
        Controls.Add(lblProtesto);
        Controls.Add(cboProtesto);
        Controls.Add(btListar);
        Controls.Add(grdDisponiveis);
        Controls.Add(grdIncluidos);
        Controls.Add(cmdOk);
        Controls.Add(btIncluir);
        Controls.Add(btRetirar);
        Controls.Add(btSalvar);
        Name = "FormInstrucaoDeProtestoPorParceiro";
        Text = "Instruções de Protesto / Cliente";
        ((System.ComponentModel.ISupportInitialize)grdDisponiveis).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewDisponiveis).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdIncluidos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewIncluidos).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
    private Nampula.UI.StaticText lblProtesto;
    private Nampula.UI.ComboBox cboProtesto;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdDisponiveis;
    private DevExpress.XtraGrid.Views.Grid.GridView viewDisponiveis;
    private Nampula.UI.DataGrid grdIncluidos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewIncluidos;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btIncluir;
    private Nampula.UI.Button btRetirar;
    private Nampula.UI.Button btSalvar;
}
