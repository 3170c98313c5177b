using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao;

partial class FormProcessoDeMigracao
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
        lblProcesso = new Nampula.UI.StaticText();
        cboProcesso = new Nampula.UI.ComboBox();
        lblDescricao = new Nampula.UI.StaticText();
        txtDescricao = new Nampula.UI.EditText();
        lblContaContabil = new Nampula.UI.StaticText();
        txtContaContabil = new Nampula.UI.EditText();
        lblSituacao = new Nampula.UI.StaticText();
        cboSituacao = new Nampula.UI.ComboBox();
        chkBaixarBoletoSap = new Nampula.UI.CheckBox();
        btSalvar = new Nampula.UI.Button();
        lblCarteira = new Nampula.UI.StaticText();
        txtCarteira = new Nampula.UI.EditTextButton();
        lblStatus = new Nampula.UI.StaticText();
        cboStatus = new Nampula.UI.ComboBox();
        lblVencimentoDe = new Nampula.UI.StaticText();
        txtVencimentoDe = new Nampula.UI.EditDateTime();
        lblVencimentoAte = new Nampula.UI.StaticText();
        txtVencimentoAte = new Nampula.UI.EditDateTime();
        btListar = new Nampula.UI.Button();
        grdBoletos = new Nampula.UI.DataGrid();
        viewBoletos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        lblContrato = new Nampula.UI.StaticText();
        cboContrato = new Nampula.UI.ComboBox();
        btMigrar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdBoletos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewBoletos).BeginInit();
        SuspendLayout();
        // 
        // lblProcesso
        // 
        lblProcesso.LinkedTo = cboProcesso;
        lblProcesso.Location = new System.Drawing.Point(5, 7);
        lblProcesso.Name = "lblProcesso";
        lblProcesso.Size = new System.Drawing.Size(90, 20);
        lblProcesso.Text = "Processo";
        // 
        // cboProcesso
        // 
        cboProcesso.Location = new System.Drawing.Point(99, 7);
        cboProcesso.Name = "cboProcesso";
        cboProcesso.Size = new System.Drawing.Size(200, 20);
        cboProcesso.TabIndex = 0;
        // 
        // lblDescricao
        // 
        lblDescricao.LinkedTo = txtDescricao;
        lblDescricao.Location = new System.Drawing.Point(309, 7);
        lblDescricao.Name = "lblDescricao";
        lblDescricao.Size = new System.Drawing.Size(60, 20);
        lblDescricao.Text = "Descrição";
        // 
        // txtDescricao
        // 
        txtDescricao.Location = new System.Drawing.Point(373, 7);
        txtDescricao.Name = "txtDescricao";
        txtDescricao.Size = new System.Drawing.Size(300, 20);
        txtDescricao.TabIndex = 1;
        // 
        // lblContaContabil
        // 
        lblContaContabil.LinkedTo = txtContaContabil;
        lblContaContabil.Location = new System.Drawing.Point(5, 32);
        lblContaContabil.Name = "lblContaContabil";
        lblContaContabil.Size = new System.Drawing.Size(90, 20);
        lblContaContabil.Text = "Conta contábil";
        // 
        // txtContaContabil
        // 
        txtContaContabil.Location = new System.Drawing.Point(99, 32);
        txtContaContabil.Name = "txtContaContabil";
        txtContaContabil.Size = new System.Drawing.Size(200, 20);
        txtContaContabil.TabIndex = 2;
        // 
        // lblSituacao
        // 
        lblSituacao.LinkedTo = cboSituacao;
        lblSituacao.Location = new System.Drawing.Point(309, 32);
        lblSituacao.Name = "lblSituacao";
        lblSituacao.Size = new System.Drawing.Size(60, 20);
        lblSituacao.Text = "Situação";
        // 
        // cboSituacao
        // 
        cboSituacao.Location = new System.Drawing.Point(373, 32);
        cboSituacao.Name = "cboSituacao";
        cboSituacao.Size = new System.Drawing.Size(150, 20);
        cboSituacao.TabIndex = 3;
        // 
        // chkBaixarBoletoSap
        // 
        chkBaixarBoletoSap.Location = new System.Drawing.Point(533, 32);
        chkBaixarBoletoSap.Name = "chkBaixarBoletoSap";
        chkBaixarBoletoSap.Size = new System.Drawing.Size(160, 20);
        chkBaixarBoletoSap.TabIndex = 4;
        chkBaixarBoletoSap.Text = "Baixar boleto no SAP";
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btSalvar.Location = new System.Drawing.Point(914, 30);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 5;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // lblCarteira
        // 
        lblCarteira.LinkedTo = txtCarteira;
        lblCarteira.Location = new System.Drawing.Point(5, 57);
        lblCarteira.Name = "lblCarteira";
        lblCarteira.Size = new System.Drawing.Size(90, 20);
        lblCarteira.Text = "Carteiras";
        // 
        // txtCarteira
        // 
        txtCarteira.Location = new System.Drawing.Point(99, 57);
        txtCarteira.Name = "txtCarteira";
        txtCarteira.Size = new System.Drawing.Size(200, 20);
        txtCarteira.TabIndex = 6;
        // 
        // lblStatus
        // 
        lblStatus.LinkedTo = cboStatus;
        lblStatus.Location = new System.Drawing.Point(309, 57);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(60, 20);
        lblStatus.Text = "Status";
        // 
        // cboStatus
        // 
        cboStatus.Location = new System.Drawing.Point(373, 57);
        cboStatus.Name = "cboStatus";
        cboStatus.Size = new System.Drawing.Size(150, 20);
        cboStatus.TabIndex = 7;
        // 
        // lblVencimentoDe
        // 
        lblVencimentoDe.LinkedTo = txtVencimentoDe;
        lblVencimentoDe.Location = new System.Drawing.Point(533, 57);
        lblVencimentoDe.Name = "lblVencimentoDe";
        lblVencimentoDe.Size = new System.Drawing.Size(70, 20);
        lblVencimentoDe.Text = "Vencimento";
        // 
        // txtVencimentoDe
        // 
        txtVencimentoDe.Location = new System.Drawing.Point(607, 57);
        txtVencimentoDe.Name = "txtVencimentoDe";
        txtVencimentoDe.Size = new System.Drawing.Size(100, 20);
        txtVencimentoDe.TabIndex = 8;
        // 
        // lblVencimentoAte
        // 
        lblVencimentoAte.LinkedTo = txtVencimentoAte;
        lblVencimentoAte.Location = new System.Drawing.Point(713, 57);
        lblVencimentoAte.Name = "lblVencimentoAte";
        lblVencimentoAte.Size = new System.Drawing.Size(25, 20);
        lblVencimentoAte.Text = "até";
        // 
        // txtVencimentoAte
        // 
        txtVencimentoAte.Location = new System.Drawing.Point(742, 57);
        txtVencimentoAte.Name = "txtVencimentoAte";
        txtVencimentoAte.Size = new System.Drawing.Size(100, 20);
        txtVencimentoAte.TabIndex = 9;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(914, 55);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 10;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // grdBoletos
        // 
        grdBoletos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdBoletos.Location = new System.Drawing.Point(5, 85);
        grdBoletos.MainView = viewBoletos;
        grdBoletos.Name = "grdBoletos";
        grdBoletos.Size = new System.Drawing.Size(989, 357);
        grdBoletos.TabIndex = 11;
        grdBoletos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewBoletos });
        // 
        // viewBoletos
        // 
        viewBoletos.GridControl = grdBoletos;
        viewBoletos.Name = "viewBoletos";
        viewBoletos.OptionsBehavior.Editable = false;
        viewBoletos.OptionsSelection.MultiSelect = true;
        viewBoletos.OptionsView.ColumnAutoWidth = false;
        viewBoletos.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(5, 450);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 12;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // lblContrato
        // 
        lblContrato.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        lblContrato.LinkedTo = cboContrato;
        lblContrato.Location = new System.Drawing.Point(600, 452);
        lblContrato.Name = "lblContrato";
        lblContrato.Size = new System.Drawing.Size(56, 20);
        lblContrato.Text = "Contrato";
        // 
        // cboContrato
        // 
        cboContrato.Location = new System.Drawing.Point(660, 452);
        cboContrato.Name = "cboContrato";
        cboContrato.Size = new System.Drawing.Size(240, 20);
        cboContrato.TabIndex = 13;
        cboContrato.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        // 
        // btMigrar
        // 
        btMigrar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btMigrar.Location = new System.Drawing.Point(914, 450);
        btMigrar.Name = "btMigrar";
        btMigrar.Size = new System.Drawing.Size(80, 23);
        btMigrar.TabIndex = 14;
        btMigrar.Text = "Migrar";
        btMigrar.Click += btMigrar_Click;
        // 
        // FormProcessoDeMigracao
        // 
        ClientSize = new System.Drawing.Size(1000, 480);
        Controls.Add(lblProcesso);
        Controls.Add(cboProcesso);
        Controls.Add(lblDescricao);
        Controls.Add(txtDescricao);
        Controls.Add(lblContaContabil);
        Controls.Add(txtContaContabil);
        Controls.Add(lblSituacao);
        Controls.Add(cboSituacao);
        Controls.Add(chkBaixarBoletoSap);
        Controls.Add(btSalvar);
        Controls.Add(lblCarteira);
        Controls.Add(txtCarteira);
        Controls.Add(lblStatus);
        Controls.Add(cboStatus);
        Controls.Add(lblVencimentoDe);
        Controls.Add(txtVencimentoDe);
        Controls.Add(lblVencimentoAte);
        Controls.Add(txtVencimentoAte);
        Controls.Add(btListar);
        Controls.Add(grdBoletos);
        Controls.Add(cmdOk);
        Controls.Add(lblContrato);
        Controls.Add(cboContrato);
        Controls.Add(btMigrar);
        Name = "FormProcessoDeMigracao";
        Text = "Assistente para Migração de Dados";
        ((System.ComponentModel.ISupportInitialize)grdBoletos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewBoletos).EndInit();
        ResumeLayout(false);
    }

    private Nampula.UI.StaticText lblProcesso;
    private Nampula.UI.ComboBox cboProcesso;
    private Nampula.UI.StaticText lblDescricao;
    private Nampula.UI.EditText txtDescricao;
    private Nampula.UI.StaticText lblContaContabil;
    private Nampula.UI.EditText txtContaContabil;
    private Nampula.UI.StaticText lblSituacao;
    private Nampula.UI.ComboBox cboSituacao;
    private Nampula.UI.CheckBox chkBaixarBoletoSap;
    private Nampula.UI.Button btSalvar;
    private Nampula.UI.StaticText lblCarteira;
    private Nampula.UI.EditTextButton txtCarteira;
    private Nampula.UI.StaticText lblStatus;
    private Nampula.UI.ComboBox cboStatus;
    private Nampula.UI.StaticText lblVencimentoDe;
    private Nampula.UI.EditDateTime txtVencimentoDe;
    private Nampula.UI.StaticText lblVencimentoAte;
    private Nampula.UI.EditDateTime txtVencimentoAte;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdBoletos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewBoletos;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.StaticText lblContrato;
    private Nampula.UI.ComboBox cboContrato;
    private Nampula.UI.Button btMigrar;
}
