using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Retornos;

partial class FormRetornoCustodiaCheque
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
        // lblArquivo
        // 
        lblArquivo.LinkedTo = txtArquivo;
        lblArquivo.Location = new System.Drawing.Point(275, 7);
        lblArquivo.Name = "lblArquivo";
        lblArquivo.Size = new System.Drawing.Size(49, 20);
        lblArquivo.Text = "Arquivo";
        // 
        // txtArquivo
        // 
        txtArquivo.Location = new System.Drawing.Point(328, 7);
        txtArquivo.Name = "txtArquivo";
        txtArquivo.Size = new System.Drawing.Size(400, 20);
        txtArquivo.TabIndex = 1;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(914, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 2;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRetornos
        // 
        grdRetornos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRetornos.Location = new System.Drawing.Point(5, 35);
        grdRetornos.MainView = viewRetornos;
        grdRetornos.Name = "grdRetornos";
        grdRetornos.Size = new System.Drawing.Size(989, 198);
        grdRetornos.TabIndex = 3;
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
        grdOcorrencias.Size = new System.Drawing.Size(989, 198);
        grdOcorrencias.TabIndex = 4;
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
        cmdOk.TabIndex = 5;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btImportar.Location = new System.Drawing.Point(514, 450);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(80, 23);
        btImportar.TabIndex = 6;
        btImportar.Text = "Importar";
        btImportar.Click += btImportar_Click;
        // 
        // btValidar
        // 
        btValidar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btValidar.Location = new System.Drawing.Point(600, 450);
        btValidar.Name = "btValidar";
        btValidar.Size = new System.Drawing.Size(80, 23);
        btValidar.TabIndex = 7;
        btValidar.Text = "Validar";
        btValidar.Click += btValidar_Click;
        // 
        // btCancelarValidacao
        // 
        btCancelarValidacao.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelarValidacao.Location = new System.Drawing.Point(686, 450);
        btCancelarValidacao.Name = "btCancelarValidacao";
        btCancelarValidacao.Size = new System.Drawing.Size(136, 23);
        btCancelarValidacao.TabIndex = 8;
        btCancelarValidacao.Text = "Cancelar Validação";
        btCancelarValidacao.Click += btCancelarValidacao_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(828, 450);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 9;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(914, 450);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 10;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRetornoCustodiaCheque
        // 
        ClientSize = new System.Drawing.Size(1000, 480);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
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
        Name = "FormRetornoCustodiaCheque";
        Text = "Retorno de Custódia de Cheques";
        ((System.ComponentModel.ISupportInitialize)grdRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRetornos).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOcorrencias).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewOcorrencias).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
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
