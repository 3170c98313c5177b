using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;

partial class FormRemessaAdminCredito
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
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        lblDataDe = new Nampula.UI.StaticText();
        txtDataDe = new Nampula.UI.EditDateTime();
        lblDataAte = new Nampula.UI.StaticText();
        txtDataAte = new Nampula.UI.EditDateTime();
        btListar = new Nampula.UI.Button();
        grdRemessas = new Nampula.UI.DataGrid();
        viewRemessas = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdLinhas = new Nampula.UI.DataGrid();
        viewLinhas = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        btNova = new Nampula.UI.Button();
        btBoletos = new Nampula.UI.Button();
        btRetirar = new Nampula.UI.Button();
        btProcessar = new Nampula.UI.Button();
        btArquivo = new Nampula.UI.Button();
        btCancelar = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).BeginInit();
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
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(531, 7);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(42, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(577, 7);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(170, 20);
        cboStatus.TabIndex = 2;
        // 
        // lblDataDe
        // 
        lblDataDe.LinkedTo = txtDataDe;
        lblDataDe.Location = new System.Drawing.Point(757, 7);
        lblDataDe.Name = "lblDataDe";
        lblDataDe.Size = new System.Drawing.Size(70, 20);
        lblDataDe.Text = "Vencimento";
        // 
        // txtDataDe
        // 
        txtDataDe.Location = new System.Drawing.Point(831, 7);
        txtDataDe.Name = "txtDataDe";
        txtDataDe.Size = new System.Drawing.Size(110, 20);
        txtDataDe.TabIndex = 3;
        // 
        // lblDataAte
        // 
        lblDataAte.LinkedTo = txtDataAte;
        lblDataAte.Location = new System.Drawing.Point(951, 7);
        lblDataAte.Name = "lblDataAte";
        lblDataAte.Size = new System.Drawing.Size(40, 20);
        lblDataAte.Text = "Até";
        // 
        // txtDataAte
        // 
        txtDataAte.Location = new System.Drawing.Point(995, 7);
        txtDataAte.Name = "txtDataAte";
        txtDataAte.Size = new System.Drawing.Size(110, 20);
        txtDataAte.TabIndex = 4;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(1114, 5);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 5;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdRemessas
        // 
        grdRemessas.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grdRemessas.Location = new System.Drawing.Point(5, 35);
        grdRemessas.MainView = viewRemessas;
        grdRemessas.Name = "grdRemessas";
        grdRemessas.Size = new System.Drawing.Size(1189, 198);
        grdRemessas.TabIndex = 6;
        grdRemessas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewRemessas });
        // 
        // viewRemessas
        // 
        viewRemessas.GridControl = grdRemessas;
        viewRemessas.Name = "viewRemessas";
        viewRemessas.OptionsBehavior.Editable = false;
        viewRemessas.OptionsView.ColumnAutoWidth = false;
        viewRemessas.OptionsView.ShowGroupPanel = false;
        // 
        // grdLinhas
        // 
        grdLinhas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdLinhas.Location = new System.Drawing.Point(5, 239);
        grdLinhas.MainView = viewLinhas;
        grdLinhas.Name = "grdLinhas";
        grdLinhas.Size = new System.Drawing.Size(1189, 198);
        grdLinhas.TabIndex = 7;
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
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 8;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btNova
        // 
        btNova.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNova.Location = new System.Drawing.Point(598, 450);
        btNova.Name = "btNova";
        btNova.Size = new System.Drawing.Size(80, 23);
        btNova.TabIndex = 9;
        btNova.Text = "Nova";
        btNova.Click += btNova_Click;
        // 
        // btBoletos
        // 
        btBoletos.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btBoletos.Location = new System.Drawing.Point(684, 450);
        btBoletos.Name = "btBoletos";
        btBoletos.Size = new System.Drawing.Size(80, 23);
        btBoletos.TabIndex = 10;
        btBoletos.Text = "Boletos";
        btBoletos.Click += btBoletos_Click;
        // 
        // btRetirar
        // 
        btRetirar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRetirar.Location = new System.Drawing.Point(770, 450);
        btRetirar.Name = "btRetirar";
        btRetirar.Size = new System.Drawing.Size(80, 23);
        btRetirar.TabIndex = 11;
        btRetirar.Text = "Retirar";
        btRetirar.Click += btRetirar_Click;
        // 
        // btProcessar
        // 
        btProcessar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btProcessar.Location = new System.Drawing.Point(856, 450);
        btProcessar.Name = "btProcessar";
        btProcessar.Size = new System.Drawing.Size(80, 23);
        btProcessar.TabIndex = 12;
        btProcessar.Text = "Processar";
        btProcessar.Click += btProcessar_Click;
        // 
        // btArquivo
        // 
        btArquivo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btArquivo.Location = new System.Drawing.Point(942, 450);
        btArquivo.Name = "btArquivo";
        btArquivo.Size = new System.Drawing.Size(80, 23);
        btArquivo.TabIndex = 13;
        btArquivo.Text = "Arquivo";
        btArquivo.Click += btArquivo_Click;
        // 
        // btCancelar
        // 
        btCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancelar.Location = new System.Drawing.Point(1028, 450);
        btCancelar.Name = "btCancelar";
        btCancelar.Size = new System.Drawing.Size(80, 23);
        btCancelar.TabIndex = 14;
        btCancelar.Text = "Cancelar";
        btCancelar.Click += btCancelar_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(1114, 450);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 15;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // FormRemessaAdminCredito
        // 
        ClientSize = new System.Drawing.Size(1200, 480);
        Controls.Add(lblConvenio);
        Controls.Add(cboConvenio);
        Controls.Add(lblLayout);
        Controls.Add(cboLayout);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(lblDataDe);
        Controls.Add(txtDataDe);
        Controls.Add(lblDataAte);
        Controls.Add(txtDataAte);
        Controls.Add(btListar);
        Controls.Add(grdRemessas);
        Controls.Add(grdLinhas);
        Controls.Add(cmdOk);
        Controls.Add(btNova);
        Controls.Add(btBoletos);
        Controls.Add(btRetirar);
        Controls.Add(btProcessar);
        Controls.Add(btArquivo);
        Controls.Add(btCancelar);
        Controls.Add(btRemover);
        Name = "FormRemessaAdminCredito";
        Text = "Remessa Administração de Crédito";
        ((System.ComponentModel.ISupportInitialize)grdRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewRemessas).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdLinhas).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewLinhas).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblConvenio;
    private Nampula.UI.ComboBox cboConvenio;
    private Nampula.UI.StaticText lblLayout;
    private Nampula.UI.ComboBox cboLayout;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.StaticText lblDataDe;
    private Nampula.UI.EditDateTime txtDataDe;
    private Nampula.UI.StaticText lblDataAte;
    private Nampula.UI.EditDateTime txtDataAte;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdRemessas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewRemessas;
    private Nampula.UI.DataGrid grdLinhas;
    private DevExpress.XtraGrid.Views.Grid.GridView viewLinhas;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btNova;
    private Nampula.UI.Button btBoletos;
    private Nampula.UI.Button btRetirar;
    private Nampula.UI.Button btProcessar;
    private Nampula.UI.Button btArquivo;
    private Nampula.UI.Button btCancelar;
    private Nampula.UI.Button btRemover;
}
