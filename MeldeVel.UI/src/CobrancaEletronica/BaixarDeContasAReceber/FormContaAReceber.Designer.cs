namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    partial class FormContaAReceber
    {
        /// <summary>
        /// The filters in two columns with the document types beside them, the installments' grid
        /// below, then the charges, the posting date and the buttons at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Contas a Receber";
            ClientSize = new System.Drawing.Size(1100, 720);

            var topo = 12;
            Campo("Parceiro", txtCardCode = new Nampula.UI.EditTextButton(), 12, topo).Width = 130;
            Campo("Nome do Parceiro", txtCardName = new Nampula.UI.EditTextButton(), 450, topo);
            parceiroDeNegocioLinked = new Nampula.UI.LinkedButton { LinkedTo = txtCardCode, LinkedObject = Nampula.UI.BoLinkedObject.lf_BusinessPartner };
            parceiroDeNegocioLinked.SetBounds(145, topo, 20, 20);
            parceiroDeNegocioLinked.Click += parceiroDeNegocioLinked_Click;
            Controls.Add(parceiroDeNegocioLinked);
            topo += 26;
            Campo("Vencimento de", txtDataVencimentoDe = new Nampula.UI.EditDateTime(), 12, topo);
            Campo("Vencimento até", txtDataVencimentoAte = new Nampula.UI.EditDateTime(), 450, topo);
            topo += 26;
            Campo("Data do Documento de", txtDocDateStart = new Nampula.UI.EditDateTime(), 12, topo);
            Campo("Data do Documento até", txtDocDateEnd = new Nampula.UI.EditDateTime(), 450, topo);
            topo += 26;
            Campo("Projeto", txtProjeto = new Nampula.UI.EditTextButton(), 12, topo);
            Campo("Nome do Projeto", txtProjetoNome = new Nampula.UI.EditTextButton(), 450, topo);
            topo += 26;
            Campo("Filial", cboBplId = new Nampula.UI.ComboBox(), 12, topo);
            Campo("Vendedor", cboVendedor = new Nampula.UI.ComboBox(), 450, topo);
            topo += 26;
            Campo("UF", cboUf = new Nampula.UI.ComboBox(), 12, topo);
            Campo("Município", cboMunicipio = new Nampula.UI.ComboBox(), 450, topo);
            cboUf.SelectedValueChanged += (sender, e) => PreencherComboMunicipios(cboUf.Selected?.Value?.ToString() ?? string.Empty);
            topo += 26;
            lblPayCode = Campo("Forma de Pagamento", cboPayCode = new Nampula.UI.ComboBox(), 12, topo);
            lblModel = Campo("Modelo", cboModel = new Nampula.UI.ComboBox(), 450, topo);
            topo += 26;
            Campo("Nº das Notas", txtSerial = new DevExpress.XtraEditors.ButtonEdit(), 12, topo);
            Campo("Nº NF-e / NFS-e", txtNumeroNfeNfse = new Nampula.UI.EditText(), 450, topo);
            topo += 26;
            Campo("Status do Boleto", cboStatus = new Nampula.UI.ComboBox(), 12, topo);
            lblBoeStatus = Campo("Boletos", cboBoeStatus = new Nampula.UI.ComboBox(), 450, topo);
            topo += 30;

            grdObjType = new Nampula.UI.DataGrid();
            ViewObjType = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grdObjType };
            grdObjType.MainView = ViewObjType;
            grdObjType.SetBounds(890, 12, 198, topo - 18);
            Controls.Add(grdObjType);

            cmdListar = Botao("Listar", 12, topo, cmdListar_Click);
            cmdLimpar = Botao("Limpar", 104, topo, cmdLimpar_Click);
            topo += 30;

            gridParcelas = new Nampula.UI.DataGrid();
            viewParcelas = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = gridParcelas };
            gridParcelas.MainView = viewParcelas;
            gridParcelas.SetBounds(12, topo, 1076, 330);
            viewParcelas.SelectionChanged += ViewParcelas_SelectionChanged;
            viewParcelas.ValidatingEditor += ViewParcelas_ValidatingEditor;
            Controls.Add(gridParcelas);
            topo += 336;

            lblSumDocTotal = new Nampula.UI.StaticText { Visible = false };
            lblSumDocTotal.SetBounds(12, topo, 500, 18);
            Controls.Add(lblSumDocTotal);
            topo += 22;
            Campo("Desconto (%)", txtDescontoPercentual = new Nampula.UI.EditTextButton { Name = nameof(txtDescontoPercentual) }, 12, topo);
            Campo("Juros ao Mês (%)", txtJurosPercentual = new Nampula.UI.EditTextButton { Name = nameof(txtJurosPercentual) }, 450, topo);
            topo += 26;
            Campo("Multa (%)", txtMultaPercentual = new Nampula.UI.EditTextButton { Name = nameof(txtMultaPercentual) }, 12, topo);
            lbDataLancamento = Campo("Data de Lançamento", txtDataLancamento = new Nampula.UI.EditDateTime(), 450, topo);
            topo += 32;

            cmdOk = Botao("OK", 12, topo, cmdOk_Click_1);
            cmdCancelar = Botao("Cancelar", 104, topo, cmdCancelar_Click);
            cmdResumo = Botao("Resumo", 1002, topo, cmdResumo_Click);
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
    }
}
