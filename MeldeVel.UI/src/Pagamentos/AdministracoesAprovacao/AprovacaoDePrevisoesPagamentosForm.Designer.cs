using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.AdministracoesAprovacao;

partial class AprovacaoDePrevisoesPagamentosForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.StaticText lblVencimentoDe;
    private Nampula.UI.EditDateTime txtVencimentoDe;
    private Nampula.UI.StaticText lblVencimentoAte;
    private Nampula.UI.EditDateTime txtVencimentoAte;
    private Nampula.UI.StaticText lblOrigem;
    private Nampula.UI.ComboBox cbOrigem;
    private Nampula.UI.Button btListar;
    private Nampula.UI.DataGrid grdDocumentos;
    private DevExpress.XtraGrid.Views.Grid.GridView viewDocumentos;
    private Nampula.UI.Button btAprovar;
    private Nampula.UI.Button btReprovar;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblVencimentoDe = new Nampula.UI.StaticText();
        txtVencimentoDe = new Nampula.UI.EditDateTime();
        lblVencimentoAte = new Nampula.UI.StaticText();
        txtVencimentoAte = new Nampula.UI.EditDateTime();
        lblOrigem = new Nampula.UI.StaticText();
        cbOrigem = new Nampula.UI.ComboBox();
        btListar = new Nampula.UI.Button();
        grdDocumentos = new Nampula.UI.DataGrid();
        viewDocumentos = new DevExpress.XtraGrid.Views.Grid.GridView();
        btAprovar = new Nampula.UI.Button();
        btReprovar = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)grdDocumentos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewDocumentos).BeginInit();
        SuspendLayout();
        // 
        // lblVencimentoDe
        // 
        lblVencimentoDe.LinkedTo = txtVencimentoDe;
        lblVencimentoDe.Location = new System.Drawing.Point(5, 9);
        lblVencimentoDe.Name = "lblVencimentoDe";
        lblVencimentoDe.Text = "Vencimento de";
        // 
        // txtVencimentoDe
        // 
        txtVencimentoDe.Location = new System.Drawing.Point(95, 6);
        txtVencimentoDe.Name = "txtVencimentoDe";
        txtVencimentoDe.Size = new System.Drawing.Size(110, 20);
        txtVencimentoDe.TabIndex = 1;
        // 
        // lblVencimentoAte
        // 
        lblVencimentoAte.LinkedTo = txtVencimentoAte;
        lblVencimentoAte.Location = new System.Drawing.Point(215, 9);
        lblVencimentoAte.Name = "lblVencimentoAte";
        lblVencimentoAte.Text = "Até";
        // 
        // txtVencimentoAte
        // 
        txtVencimentoAte.Location = new System.Drawing.Point(245, 6);
        txtVencimentoAte.Name = "txtVencimentoAte";
        txtVencimentoAte.Size = new System.Drawing.Size(110, 20);
        txtVencimentoAte.TabIndex = 2;
        // 
        // lblOrigem
        // 
        lblOrigem.LinkedTo = cbOrigem;
        lblOrigem.Location = new System.Drawing.Point(370, 9);
        lblOrigem.Name = "lblOrigem";
        lblOrigem.Text = "Origem";
        // 
        // cbOrigem
        // 
        cbOrigem.Location = new System.Drawing.Point(420, 6);
        cbOrigem.Name = "cbOrigem";
        cbOrigem.Size = new System.Drawing.Size(190, 20);
        cbOrigem.TabIndex = 3;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(804, 4);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 4;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // viewDocumentos
        // 
        viewDocumentos.GridControl = grdDocumentos;
        viewDocumentos.Name = "viewDocumentos";
        viewDocumentos.OptionsView.ColumnAutoWidth = false;
        viewDocumentos.OptionsView.ShowGroupPanel = false;
        // 
        // grdDocumentos
        // 
        grdDocumentos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdDocumentos.Location = new System.Drawing.Point(5, 33);
        grdDocumentos.MainView = viewDocumentos;
        grdDocumentos.Name = "grdDocumentos";
        grdDocumentos.Size = new System.Drawing.Size(879, 370);
        grdDocumentos.TabIndex = 5;
        grdDocumentos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewDocumentos });
        // 
        // btAprovar
        // 
        btAprovar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btAprovar.Location = new System.Drawing.Point(5, 410);
        btAprovar.Name = "btAprovar";
        btAprovar.Size = new System.Drawing.Size(80, 23);
        btAprovar.TabIndex = 6;
        btAprovar.Text = "Aprovar";
        btAprovar.Click += btAprovar_Click;
        // 
        // btReprovar
        // 
        btReprovar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btReprovar.Location = new System.Drawing.Point(91, 410);
        btReprovar.Name = "btReprovar";
        btReprovar.Size = new System.Drawing.Size(80, 23);
        btReprovar.TabIndex = 7;
        btReprovar.Text = "Reprovar";
        btReprovar.Click += btReprovar_Click;
        // 
        // AprovacaoDePrevisoesPagamentosForm
        // 
        ClientSize = new System.Drawing.Size(889, 440);
        Controls.Add(lblVencimentoDe);
        Controls.Add(txtVencimentoDe);
        Controls.Add(lblVencimentoAte);
        Controls.Add(txtVencimentoAte);
        Controls.Add(lblOrigem);
        Controls.Add(cbOrigem);
        Controls.Add(btListar);
        Controls.Add(grdDocumentos);
        Controls.Add(btAprovar);
        Controls.Add(btReprovar);
        Name = "AprovacaoDePrevisoesPagamentosForm";
        Text = "Aprovação de Previsão de Pagamento";
        ((System.ComponentModel.ISupportInitialize)grdDocumentos).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewDocumentos).EndInit();
        ResumeLayout(false);
    }
}
