namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    partial class FormManutencaoBoleto
    {
        private System.ComponentModel.IContainer components = null;
        private Nampula.UI.EditTextButton txtParceiro;
        private Nampula.UI.EditTextButton txtParceiroNome;
        private Nampula.UI.EditTextButton txtContrato;
        private Nampula.UI.EditTextButton txtContratoNome;
        private Nampula.UI.EditTextButton txtProjeto;
        private Nampula.UI.EditTextButton txtProjetoNome;
        private Nampula.UI.EditDateTime txtVencimentoDe;
        private Nampula.UI.EditDateTime txtVencimentoAte;
        private Nampula.UI.EditText txtNossoNumero;
        private Nampula.UI.ComboBox cboEmpresa;
        private Nampula.UI.ComboBox cboStatus;
        private Nampula.UI.ComboBox cboSituacao;
        private Nampula.UI.ComboBox cboTipoCobranca;
        private Nampula.UI.DataGrid grdBoletos;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewBoletos;
        private Nampula.UI.Button cmdListar;
        private Nampula.UI.Button cmdCobrancaOnline;
        private Nampula.UI.Button cmdEnviar;
        private Nampula.UI.Button cmdFechar;

        /// <summary>
        /// The filters in two columns, the slips' grid below, and the online-charge, send and close
        /// buttons at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Títulos Bancários";
            ClientSize = new System.Drawing.Size(1000, 640);

            var topo = 12;
            Campo("Parceiro", txtParceiro = new Nampula.UI.EditTextButton(), 12, topo);
            Campo("Nome do Parceiro", txtParceiroNome = new Nampula.UI.EditTextButton(), 450, topo);
            topo += 26;
            Campo("Contrato", txtContrato = new Nampula.UI.EditTextButton(), 12, topo);
            Campo("Descrição do Contrato", txtContratoNome = new Nampula.UI.EditTextButton(), 450, topo);
            topo += 26;
            Campo("Projeto", txtProjeto = new Nampula.UI.EditTextButton(), 12, topo);
            Campo("Nome do Projeto", txtProjetoNome = new Nampula.UI.EditTextButton(), 450, topo);
            topo += 26;
            Campo("Vencimento de", txtVencimentoDe = new Nampula.UI.EditDateTime(), 12, topo);
            Campo("Vencimento até", txtVencimentoAte = new Nampula.UI.EditDateTime(), 450, topo);
            topo += 26;
            Campo("Empresa", cboEmpresa = new Nampula.UI.ComboBox(), 12, topo);
            Campo("Nosso Número", txtNossoNumero = new Nampula.UI.EditText(), 450, topo);
            topo += 26;
            Campo("Status", cboStatus = new Nampula.UI.ComboBox(), 12, topo);
            Campo("Situação", cboSituacao = new Nampula.UI.ComboBox(), 450, topo);
            topo += 26;
            Campo("Tipo de Cobrança", cboTipoCobranca = new Nampula.UI.ComboBox(), 12, topo);
            topo += 30;

            cmdListar = Botao("Listar", 12, topo, cmdListar_Click);
            topo += 30;

            grdBoletos = new Nampula.UI.DataGrid();
            ViewBoletos = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grdBoletos };
            grdBoletos.MainView = ViewBoletos;
            grdBoletos.SetBounds(12, topo, 976, 370);
            Controls.Add(grdBoletos);
            topo += 376;

            cmdCobrancaOnline = Botao("Cobrança Online", 12, topo, cmdCobrancaOnline_Click);
            cmdCobrancaOnline.Width = 122;
            cmdEnviar = Botao("Enviar", 140, topo, cmdEnviar_Click);
            cmdFechar = Botao("Fechar", 902, topo, (sender, e) => Close());
        }

        private Nampula.UI.StaticText Campo(string titulo, System.Windows.Forms.Control campo, int esquerda, int topo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 150, 18);
            campo.SetBounds(esquerda + 155, topo, 270, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
            return rotulo;
        }

        private Nampula.UI.Button Botao(string titulo, int esquerda, int topo, System.EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, topo, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
            return botao;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
