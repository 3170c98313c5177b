using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

partial class FormContratoBancarioLista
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
        lblDescricao = new Nampula.UI.StaticText();
        txtDescricao = new Nampula.UI.EditText();
        chkInativos = new Nampula.UI.CheckBox();
        btListar = new Nampula.UI.Button();
        grdContratos = new Nampula.UI.DataGrid();
        viewContratos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btEditar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdContratos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewContratos).BeginInit();
        SuspendLayout();
        // 
        // lblDescricao
        // 
        lblDescricao.LinkedTo = txtDescricao;
        lblDescricao.Location = new System.Drawing.Point(5, 7);
        lblDescricao.Name = "lblDescricao";
        lblDescricao.Size = new System.Drawing.Size(80, 20);
        lblDescricao.Text = "Descrição";
        // 
        // txtDescricao
        // 
        txtDescricao.Location = new System.Drawing.Point(90, 7);
        txtDescricao.Name = "txtDescricao";
        txtDescricao.Size = new System.Drawing.Size(250, 20);
        txtDescricao.TabIndex = 0;
        // 
        // chkInativos
        // 
        chkInativos.Location = new System.Drawing.Point(350, 7);
        chkInativos.Name = "chkInativos";
        chkInativos.Size = new System.Drawing.Size(100, 20);
        chkInativos.TabIndex = 1;
        chkInativos.Text = "Inativos";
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
        // grdContratos
        // 
        grdContratos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdContratos.Location = new System.Drawing.Point(5, 35);
        grdContratos.MainView = viewContratos;
        grdContratos.Name = "grdContratos";
        grdContratos.Size = new System.Drawing.Size(734, 349);
        grdContratos.TabIndex = 3;
        grdContratos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewContratos });
        // 
        // viewContratos
        // 
        viewContratos.GridControl = grdContratos;
        viewContratos.Name = "viewContratos";
        viewContratos.OptionsBehavior.Editable = false;
        viewContratos.OptionsView.ColumnAutoWidth = false;
        viewContratos.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 390);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 4;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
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
        // btEditar
        // 
        btEditar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btEditar.Location = new System.Drawing.Point(573, 390);
        btEditar.Name = "btEditar";
        btEditar.Size = new System.Drawing.Size(80, 23);
        btEditar.TabIndex = 6;
        btEditar.Text = "Editar";
        btEditar.Click += btEditar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(659, 390);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 7;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormContratoBancarioLista
        // 
        ClientSize = new System.Drawing.Size(745, 420);
        Controls.Add(lblDescricao);
        Controls.Add(txtDescricao);
        Controls.Add(chkInativos);
        Controls.Add(btListar);
        Controls.Add(grdContratos);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btEditar);
        Controls.Add(btRemover);
        Name = "FormContratoBancarioLista";
        Text = "Contrato Bancário";
        ((System.ComponentModel.ISupportInitialize)grdContratos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewContratos).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblDescricao;
    private Nampula.UI.EditText txtDescricao;
    private Nampula.UI.CheckBox chkInativos;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdContratos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewContratos;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btEditar;
    private Nampula.UI.Button btRemover;
}
