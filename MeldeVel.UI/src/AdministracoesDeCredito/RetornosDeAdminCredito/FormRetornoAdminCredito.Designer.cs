using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.RetornosDeAdminCredito;

partial class FormRetornoAdminCredito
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
        lblConvenio = new Nampula.UI.StaticText();
        cboConvenio = new Nampula.UI.ComboBox();
        lblLayout = new Nampula.UI.StaticText();
        cboLayout = new Nampula.UI.ComboBox();
        lblArquivo = new Nampula.UI.StaticText();
        txtArquivo = new Nampula.UI.EditTextButton();
        btListar = new Nampula.UI.Button();
        grdRetornos = new Nampula.UI.DataGrid();
        viewRetornos = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdOcorrencias = new Nampula.UI.DataGrid();
        viewOcorrencias = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btImportar = new Nampula.UI.Button();
        btValidar = new Nampula.UI.Button();
        btCancelarValidacao = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRetornos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).BeginInit();
        SuspendLayout();
        // 
        // lblConvenio
        // 
        lblConvenio.LinkedTo = cboConvenio;
        lblConvenio.Location = new System.Drawing.Point(5, 7);
        lblConvenio.Name = "lblConvenio";
        lblConvenio.Size = new System.Drawing.Size(56, 20);
        lblConvenio.Text = "Convênio";
        // 
        // cboConvenio
        // 
        cboConvenio.Location = new System.Drawing.Point(65, 7);
        cboConvenio.Name = "cboConvenio";
        cboConvenio.Size = new System.Drawing.Size(200, 20);
        cboConvenio.TabIndex = 0;
        // 
        // lblLayout
        // 
        lblLayout.LinkedTo = cboLayout;
        lblLayout.Location = new System.Drawing.Point(275, 7);
        lblLayout.Name = "lblLayout";
        lblLayout.Size = new System.Drawing.Size(42, 20);
        lblLayout.Text = "Layout";
        // 
        // cboLayout
        // 
        cboLayout.Location = new System.Drawing.Point(321, 7);
        cboLayout.Name = "cboLayout";
        cboLayout.Size = new System.Drawing.Size(200, 20);
        cboLayout.TabIndex = 1;
        // 
        // lblArquivo
        // 
        lblArquivo.LinkedTo = txtArquivo;
        lblArquivo.Location = new System.Drawing.Point(531, 7);
        lblArquivo.Name = "lblArquivo";
        lblArquivo.Size = new System.Drawing.Size(49, 20);
        lblArquivo.Text = "Arquivo";
        // 
        // txtArquivo
        // 
        txtArquivo.Location = new System.Drawing.Point(584, 7);
        txtArquivo.Name = "txtArquivo";
        txtArquivo.Size = new System.Drawing.Size(400, 20);
        txtArquivo.TabIndex = 2;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(1264, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 3;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRetornos
        // 
        grdRetornos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRetornos.Location = new System.Drawing.Point(5, 35);
        grdRetornos.MainView = viewRetornos;
        grdRetornos.Name = "grdRetornos";
        grdRetornos.Size = new System.Drawing.Size(1339, 198);
        grdRetornos.TabIndex = 4;
        grdRetornos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRetornos });
        // 
        // viewRetornos
        // 
        viewRetornos.GridControl = grdRetornos;
        viewRetornos.Name = "viewRetornos";
        viewRetornos.OptionsBehavior.Editable = false;
        viewRetornos.OptionsView.ColumnAutoWidth = false;
        viewRetornos.OptionsView.ShowGroupPanel = false;
        // 
        // grdOcorrencias
        // 
        grdOcorrencias.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdOcorrencias.Location = new System.Drawing.Point(5, 239);
        grdOcorrencias.MainView = viewOcorrencias;
        grdOcorrencias.Name = "grdOcorrencias";
        grdOcorrencias.Size = new System.Drawing.Size(1339, 198);
        grdOcorrencias.TabIndex = 5;
        grdOcorrencias.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewOcorrencias });
        // 
        // viewOcorrencias
        // 
        viewOcorrencias.GridControl = grdOcorrencias;
        viewOcorrencias.Name = "viewOcorrencias";
        viewOcorrencias.OptionsBehavior.Editable = false;
        viewOcorrencias.OptionsView.ColumnAutoWidth = false;
        viewOcorrencias.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 6;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btImportar.Location = new System.Drawing.Point(864, 450);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(80, 23);
        btImportar.TabIndex = 7;
        btImportar.Text = "Importar";
        btImportar.Click += btImportar_Click;
        // 
        // btValidar
        // 
        btValidar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btValidar.Location = new System.Drawing.Point(950, 450);
        btValidar.Name = "btValidar";
        btValidar.Size = new System.Drawing.Size(80, 23);
        btValidar.TabIndex = 8;
        btValidar.Text = "Validar";
        btValidar.Click += btValidar_Click;
        // 
        // btCancelarValidacao
        // 
        btCancelarValidacao.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelarValidacao.Location = new System.Drawing.Point(1036, 450);
        btCancelarValidacao.Name = "btCancelarValidacao";
        btCancelarValidacao.Size = new System.Drawing.Size(136, 23);
        btCancelarValidacao.TabIndex = 9;
        btCancelarValidacao.Text = "Cancelar Validação";
        btCancelarValidacao.Click += btCancelarValidacao_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(1178, 450);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 10;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(1264, 450);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 11;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRetornoAdminCredito
        // 
        ClientSize = new System.Drawing.Size(1350, 480);
        Controls.Add(lblConvenio);
        Controls.Add(cboConvenio);
        Controls.Add(lblLayout);
        Controls.Add(cboLayout);
        Controls.Add(lblArquivo);
        Controls.Add(txtArquivo);
        Controls.Add(btListar);
        Controls.Add(grdRetornos);
        Controls.Add(grdOcorrencias);
        Controls.Add(cmdOk);
        Controls.Add(btImportar);
        Controls.Add(btValidar);
        Controls.Add(btCancelarValidacao);
        Controls.Add(btProcessar);
        Controls.Add(btRemover);
        Name = "FormRetornoAdminCredito";
        Text = "Retorno Administração de Crédito";
        ((System.ComponentModel.ISupportInitialize)grdRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblConvenio;
    private Nampula.UI.ComboBox cboConvenio;
    private Nampula.UI.StaticText lblLayout;
    private Nampula.UI.ComboBox cboLayout;
    private Nampula.UI.StaticText lblArquivo;
    private Nampula.UI.EditTextButton txtArquivo;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRetornos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRetornos;
    private Nampula.UI.DataGrid grdOcorrencias;
    private DevExpress.XtraGrid.Views.Grid.GridView viewOcorrencias;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btImportar;
    private Nampula.UI.Button btValidar;
    private Nampula.UI.Button btCancelarValidacao;
    private Nampula.UI.Button btProcessar;
    private Nampula.UI.Button btRemover;
}
