using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.ImportacoesBoletosOutrosSoftware;

partial class FormImportacaoBoletosOutroSoftware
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
        lblArquivo = new Nampula.UI.StaticText();
        txtArquivo = new Nampula.UI.EditTextButton();
        btListar = new Nampula.UI.Button();
        grdImportacoes = new Nampula.UI.DataGrid();
        viewImportacoes = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdLinhas = new Nampula.UI.DataGrid();
        viewLinhas = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btImportar = new Nampula.UI.Button();
        btValidar = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdImportacoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewImportacoes).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).BeginInit();
        SuspendLayout();
        // 
        // lblArquivo
        // 
        lblArquivo.LinkedTo = txtArquivo;
        lblArquivo.Location = new System.Drawing.Point(5, 7);
        lblArquivo.Name = "lblArquivo";
        lblArquivo.Size = new System.Drawing.Size(49, 20);
        lblArquivo.Text = "Arquivo";
        // 
        // txtArquivo
        // 
        txtArquivo.Location = new System.Drawing.Point(58, 7);
        txtArquivo.Name = "txtArquivo";
        txtArquivo.Size = new System.Drawing.Size(400, 20);
        txtArquivo.TabIndex = 0;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(814, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 1;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdImportacoes
        // 
        grdImportacoes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdImportacoes.Location = new System.Drawing.Point(5, 35);
        grdImportacoes.MainView = viewImportacoes;
        grdImportacoes.Name = "grdImportacoes";
        grdImportacoes.Size = new System.Drawing.Size(889, 188);
        grdImportacoes.TabIndex = 2;
        grdImportacoes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewImportacoes });
        // 
        // viewImportacoes
        // 
        viewImportacoes.GridControl = grdImportacoes;
        viewImportacoes.Name = "viewImportacoes";
        viewImportacoes.OptionsBehavior.Editable = false;
        viewImportacoes.OptionsView.ColumnAutoWidth = false;
        viewImportacoes.OptionsView.ShowGroupPanel = false;
        // 
        // grdLinhas
        // 
        grdLinhas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdLinhas.Location = new System.Drawing.Point(5, 229);
        grdLinhas.MainView = viewLinhas;
        grdLinhas.Name = "grdLinhas";
        grdLinhas.Size = new System.Drawing.Size(889, 188);
        grdLinhas.TabIndex = 3;
        grdLinhas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewLinhas });
        // 
        // viewLinhas
        // 
        viewLinhas.GridControl = grdLinhas;
        viewLinhas.Name = "viewLinhas";
        viewLinhas.OptionsBehavior.Editable = false;
        viewLinhas.OptionsView.ColumnAutoWidth = false;
        viewLinhas.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 430);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 4;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btImportar
        // 
        btImportar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btImportar.Location = new System.Drawing.Point(556, 430);
        btImportar.Name = "btImportar";
        btImportar.Size = new System.Drawing.Size(80, 23);
        btImportar.TabIndex = 5;
        btImportar.Text = "Importar";
        btImportar.Click += btImportar_Click;
        // 
        // btValidar
        // 
        btValidar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btValidar.Location = new System.Drawing.Point(642, 430);
        btValidar.Name = "btValidar";
        btValidar.Size = new System.Drawing.Size(80, 23);
        btValidar.TabIndex = 6;
        btValidar.Text = "Validar";
        btValidar.Click += btValidar_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(728, 430);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 7;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(814, 430);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 8;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormImportacaoBoletosOutroSoftware
        // 
        ClientSize = new System.Drawing.Size(900, 460);
        Controls.Add(lblArquivo);
        Controls.Add(txtArquivo);
        Controls.Add(btListar);
        Controls.Add(grdImportacoes);
        Controls.Add(grdLinhas);
        Controls.Add(cmdOk);
        Controls.Add(btImportar);
        Controls.Add(btValidar);
        Controls.Add(btProcessar);
        Controls.Add(btRemover);
        Name = "FormImportacaoBoletosOutroSoftware";
        Text = "Assistente para Importação de Boletos de Outros Softwares";
        ((System.ComponentModel.ISupportInitialize)grdImportacoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewImportacoes).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblArquivo;
    private Nampula.UI.EditTextButton txtArquivo;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdImportacoes;
    private DevExpress.XtraGrid.Views.Grid.GridView viewImportacoes;
    private Nampula.UI.DataGrid grdLinhas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewLinhas;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btImportar;
    private Nampula.UI.Button btValidar;
    private Nampula.UI.Button btProcessar;
    private Nampula.UI.Button btRemover;
}
