using System.Windows.Forms;

namespace MeldeVel.UI.ParametrosGerais;

partial class ConfiguracaoGeralParametroForm
{
    private System.ComponentModel.IContainer components = null;
    private Nampula.UI.CheckBox chkSalvaLogNoBanco;
    private Nampula.UI.CheckBox chkAjustarDpiNoPdf;
    private Nampula.UI.CheckBox chkExibirSomenteTituloFilialUsuario;
    private Nampula.UI.CheckBox chkHabilitarPropriedadeDados;
    private Nampula.UI.CheckBox chkIgnorarAvisoDeOrcamentoDoSap;
    private Nampula.UI.StaticText lblNrTentativa;
    private Nampula.UI.EditText txtNrTentativaProcessamentoRetorno;
    private Nampula.UI.StaticText lblOrigemNomeFilial;
    private Nampula.UI.ComboBox cbOrigemNomeFilial;
    private Nampula.UI.StaticText lblTelefoneNoParceiro;
    private Nampula.UI.ComboBox cbTelefoneNoParceiro;
    private Nampula.UI.Button btSalvar;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        chkSalvaLogNoBanco = new Nampula.UI.CheckBox();
        chkAjustarDpiNoPdf = new Nampula.UI.CheckBox();
        chkExibirSomenteTituloFilialUsuario = new Nampula.UI.CheckBox();
        chkHabilitarPropriedadeDados = new Nampula.UI.CheckBox();
        chkIgnorarAvisoDeOrcamentoDoSap = new Nampula.UI.CheckBox();
        lblNrTentativa = new Nampula.UI.StaticText();
        txtNrTentativaProcessamentoRetorno = new Nampula.UI.EditText();
        lblOrigemNomeFilial = new Nampula.UI.StaticText();
        cbOrigemNomeFilial = new Nampula.UI.ComboBox();
        lblTelefoneNoParceiro = new Nampula.UI.StaticText();
        cbTelefoneNoParceiro = new Nampula.UI.ComboBox();
        btSalvar = new Nampula.UI.Button();
        SuspendLayout();
        // 
        // chkSalvaLogNoBanco
        // 
        chkSalvaLogNoBanco.Location = new System.Drawing.Point(5, 6);
        chkSalvaLogNoBanco.Name = "chkSalvaLogNoBanco";
        chkSalvaLogNoBanco.Size = new System.Drawing.Size(400, 20);
        chkSalvaLogNoBanco.TabIndex = 1;
        chkSalvaLogNoBanco.Text = "Salvar os logs dos serviços no banco de dados";
        // 
        // chkAjustarDpiNoPdf
        // 
        chkAjustarDpiNoPdf.Location = new System.Drawing.Point(5, 30);
        chkAjustarDpiNoPdf.Name = "chkAjustarDpiNoPdf";
        chkAjustarDpiNoPdf.Size = new System.Drawing.Size(400, 20);
        chkAjustarDpiNoPdf.TabIndex = 2;
        chkAjustarDpiNoPdf.Text = "Ajustar DPI no PDF";
        // 
        // chkExibirSomenteTituloFilialUsuario
        // 
        chkExibirSomenteTituloFilialUsuario.Location = new System.Drawing.Point(5, 54);
        chkExibirSomenteTituloFilialUsuario.Name = "chkExibirSomenteTituloFilialUsuario";
        chkExibirSomenteTituloFilialUsuario.Size = new System.Drawing.Size(400, 20);
        chkExibirSomenteTituloFilialUsuario.TabIndex = 3;
        chkExibirSomenteTituloFilialUsuario.Text = "Exibir somente títulos das filiais do usuário";
        // 
        // chkHabilitarPropriedadeDados
        // 
        chkHabilitarPropriedadeDados.Location = new System.Drawing.Point(5, 78);
        chkHabilitarPropriedadeDados.Name = "chkHabilitarPropriedadeDados";
        chkHabilitarPropriedadeDados.Size = new System.Drawing.Size(400, 20);
        chkHabilitarPropriedadeDados.TabIndex = 4;
        chkHabilitarPropriedadeDados.Text = "Habilitar propriedade dos dados";
        // 
        // chkIgnorarAvisoDeOrcamentoDoSap
        // 
        chkIgnorarAvisoDeOrcamentoDoSap.Location = new System.Drawing.Point(5, 102);
        chkIgnorarAvisoDeOrcamentoDoSap.Name = "chkIgnorarAvisoDeOrcamentoDoSap";
        chkIgnorarAvisoDeOrcamentoDoSap.Size = new System.Drawing.Size(400, 20);
        chkIgnorarAvisoDeOrcamentoDoSap.TabIndex = 5;
        chkIgnorarAvisoDeOrcamentoDoSap.Text = "Ignorar aviso de orçamento do SAP";
        // 
        // lblNrTentativa
        // 
        lblNrTentativa.LinkedTo = txtNrTentativaProcessamentoRetorno;
        lblNrTentativa.Location = new System.Drawing.Point(5, 133);
        lblNrTentativa.Name = "lblNrTentativa";
        lblNrTentativa.Text = "Tentativas de processamento do retorno";
        // 
        // txtNrTentativaProcessamentoRetorno
        // 
        txtNrTentativaProcessamentoRetorno.Location = new System.Drawing.Point(260, 130);
        txtNrTentativaProcessamentoRetorno.Name = "txtNrTentativaProcessamentoRetorno";
        txtNrTentativaProcessamentoRetorno.Size = new System.Drawing.Size(80, 20);
        txtNrTentativaProcessamentoRetorno.TabIndex = 6;
        // 
        // lblOrigemNomeFilial
        // 
        lblOrigemNomeFilial.LinkedTo = cbOrigemNomeFilial;
        lblOrigemNomeFilial.Location = new System.Drawing.Point(5, 159);
        lblOrigemNomeFilial.Name = "lblOrigemNomeFilial";
        lblOrigemNomeFilial.Text = "Nome da filial";
        // 
        // cbOrigemNomeFilial
        // 
        cbOrigemNomeFilial.Location = new System.Drawing.Point(260, 156);
        cbOrigemNomeFilial.Name = "cbOrigemNomeFilial";
        cbOrigemNomeFilial.Size = new System.Drawing.Size(334, 20);
        cbOrigemNomeFilial.TabIndex = 7;
        // 
        // lblTelefoneNoParceiro
        // 
        lblTelefoneNoParceiro.LinkedTo = cbTelefoneNoParceiro;
        lblTelefoneNoParceiro.Location = new System.Drawing.Point(5, 185);
        lblTelefoneNoParceiro.Name = "lblTelefoneNoParceiro";
        lblTelefoneNoParceiro.Text = "Telefone no parceiro";
        // 
        // cbTelefoneNoParceiro
        // 
        cbTelefoneNoParceiro.Location = new System.Drawing.Point(260, 182);
        cbTelefoneNoParceiro.Name = "cbTelefoneNoParceiro";
        cbTelefoneNoParceiro.Size = new System.Drawing.Size(334, 20);
        cbTelefoneNoParceiro.TabIndex = 8;
        // 
        // btSalvar
        // 
        btSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btSalvar.Location = new System.Drawing.Point(5, 237);
        btSalvar.Name = "btSalvar";
        btSalvar.Size = new System.Drawing.Size(80, 23);
        btSalvar.TabIndex = 9;
        btSalvar.Text = "Salvar";
        btSalvar.Click += btSalvar_Click;
        // 
        // ConfiguracaoGeralParametroForm
        // 
        ClientSize = new System.Drawing.Size(599, 267);
        Controls.Add(chkSalvaLogNoBanco);
        Controls.Add(chkAjustarDpiNoPdf);
        Controls.Add(chkExibirSomenteTituloFilialUsuario);
        Controls.Add(chkHabilitarPropriedadeDados);
        Controls.Add(chkIgnorarAvisoDeOrcamentoDoSap);
        Controls.Add(lblNrTentativa);
        Controls.Add(txtNrTentativaProcessamentoRetorno);
        Controls.Add(lblOrigemNomeFilial);
        Controls.Add(cbOrigemNomeFilial);
        Controls.Add(lblTelefoneNoParceiro);
        Controls.Add(cbTelefoneNoParceiro);
        Controls.Add(btSalvar);
        Name = "ConfiguracaoGeralParametroForm";
        Text = "Parâmetros Gerais";
        ResumeLayout(false);
        PerformLayout();
    }
}
