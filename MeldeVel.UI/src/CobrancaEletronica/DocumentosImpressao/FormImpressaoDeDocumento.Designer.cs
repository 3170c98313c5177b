using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.DocumentosImpressao
{
    partial class FormImpressaoDeDocumento
    {
        /// <summary>
        /// Two tabs, documents and journal entries: each with its filters on top, the list in the
        /// middle, the selection total and the action buttons at the foot (create, print, view,
        /// send, export and register open their menus).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Centro de Impressão de Documentos";
            ClientSize = new System.Drawing.Size(1310, 700);

            tabSetting = new TabControl { Dock = System.Windows.Forms.DockStyle.Fill };
            tabDocumentos = new XtraTabPage("Documentos");
            tabLancamento = new XtraTabPage("Lançamentos Contábeis");
            tabSetting.TabPages.Add(tabDocumentos);
            tabSetting.TabPages.Add(tabLancamento);
            Controls.Add(tabSetting);

            var aba = tabDocumentos;
            Campo(aba, "Empresa", txtCodCompany = new EditTextButton(), 8, 8);
            Campo(aba, "Nome da Empresa", txtCompanyName = new EditTextButton(), 8, 34);
            Campo(aba, "Parceiro", txtCardCode = new EditTextButton(), 8, 60);
            Campo(aba, "Nome do Parceiro", txtCardName = new EditTextButton(), 8, 86);
            Campo(aba, "Projeto", projectEdit = new EditTextButton(), 8, 112);
            Campo(aba, "Nome do Projeto", projectNameEdit = new EditTextButton(), 8, 138);
            Campo(aba, "Filial", cboBplId = new ComboBox(), 8, 164);
            Campo(aba, "Boletos", cboBoeStatus = new ComboBox(), 8, 190);
            Campo(aba, "Modelo", cboModel = new ComboBox(), 370, 8);
            Campo(aba, "Forma de Pagamento", cboPayCode = new ComboBox(), 370, 34);
            Campo(aba, "Descrição da Forma", txtPayMethodName = new EditText { Enabled = false }, 370, 60);
            Campo(aba, "UF", cboUf = new ComboBox(), 370, 86);
            Campo(aba, "Município", cboMunicipio = new ComboBox(), 370, 112);
            Campo(aba, "Grupo do PN", cboGrupoPn = new ComboBox(), 370, 138);
            Campo(aba, "Nº da Rota", txtNumeroDaRota = new EditText(), 370, 164);
            Campo(aba, "Nº Interno", txtDocEntry = new EditText(), 370, 190);
            Campo(aba, "Data do Documento de", txtTaxDateStart = new EditDateTime(), 732, 8);
            Campo(aba, "Data do Documento até", txtTaxDateEnd = new EditDateTime(), 732, 34);
            Campo(aba, "Data de Lançamento de", txtDocDateStart = new EditDateTime(), 732, 60);
            Campo(aba, "Data de Lançamento até", txtDocDateEnd = new EditDateTime(), 732, 86);
            Campo(aba, "Número", txtSerial = new DevExpress.XtraEditors.ButtonEdit(), 732, 112);
            txtSerial.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            showInstallmentChecked = Marca(aba, "Exibir parcelas", 732, 140);
            groupByDueDateCheckBox = Marca(aba, "Agrupar por vencimento", 732, 162);
            createGroupedBoeCheckBox = Marca(aba, "Gerar boleto agrupado", 732, 184);
            checkBoxVisualizarBoletos = Marca(aba, "Visualizar boletos após gerados", 732, 206);
            grdObjType = Grade(aba, out ViewObjType, 1094, 8, 196, 232);

            cmdList = Botao(aba, "Listar", 8, 218, cmdList_Click);
            cmdClearList = Botao(aba, "Limpar Lista", 124, 218, cmdClearList_Click);
            cmdClearFilter = Botao(aba, "Limpar Filtros", 240, 218, cmdClearFilter_Click);
            cmdListParam = Botao(aba, "Parâmetros Padrão", 356, 218, cmdListParam_Click);
            cmdListParam.Width = 135;
            cmdParam = Botao(aba, "Parâmetros", 497, 218, cmdParam_Click);
            docGrid = Grade(aba, out docView, 8, 248, 1282, 360);
            lblSumDocTotal = new StaticText();
            lblSumDocTotal.SetBounds(8, 612, 600, 18);
            aba.Controls.Add(lblSumDocTotal);
            cmdOk = Botao(aba, "OK", 8, 636, cmdOk_Click);
            cmdCreateBOE = Botao(aba, "Gerar Boletos", 124, 636, null);
            cmdPrintBOE = Botao(aba, "Imprimir", 240, 636, null);
            cmdViewerBOE = Botao(aba, "Visualizar", 356, 636, null);
            cmdEnviar = Botao(aba, "Enviar", 472, 636, null);
            cmdExport = Botao(aba, "Exportar", 588, 636, null);
            cmdRegistrar = Botao(aba, "Registrar", 704, 636, null);

            aba = tabLancamento;
            Campo(aba, "Empresa", txtCodCompanyLc = new EditTextButton(), 8, 8);
            Campo(aba, "Nome da Empresa", txtCompanyNameLc = new EditTextButton(), 8, 34);
            Campo(aba, "Parceiro", txtCardCodeLc = new EditTextButton(), 8, 60);
            Campo(aba, "Nome do Parceiro", txtCardNameLc = new EditTextButton(), 8, 86);
            Campo(aba, "Projeto", projectEditLc = new EditTextButton(), 8, 112);
            Campo(aba, "Nome do Projeto", projectNameEditLc = new EditTextButton(), 8, 138);
            Campo(aba, "Filial", cboBplIdLc = new ComboBox(), 370, 8);
            Campo(aba, "Boletos", cboBoeStatusLc = new ComboBox(), 370, 34);
            Campo(aba, "Forma de Pagamento", cboFormaDePagamento = new ComboBox(), 370, 60);
            Campo(aba, "Grupo do PN", cboGrupoPnLcm = new ComboBox(), 370, 86);
            Campo(aba, "Nº da Transação", txtTransacaoId = new EditText(), 370, 112);
            Campo(aba, "Número", txtNumeroLc = new EditText(), 370, 138);
            Campo(aba, "Data do Documento de", txtTaxDateStartLc = new EditDateTime(), 732, 8);
            Campo(aba, "Data do Documento até", txtTaxDateEndLc = new EditDateTime(), 732, 34);
            Campo(aba, "Data de Lançamento de", txtDocDateStartLc = new EditDateTime(), 732, 60);
            Campo(aba, "Data de Lançamento até", txtDocDateEndLc = new EditDateTime(), 732, 86);
            groupByDueDateCheckBoxLc = Marca(aba, "Agrupar por vencimento", 732, 114);
            createGroupedBoeCheckBoxLc = Marca(aba, "Gerar boleto agrupado", 732, 136);
            checkBoxVisualizarBoletosLc = Marca(aba, "Visualizar boletos após gerados", 732, 158);

            cmdListLc = Botao(aba, "Listar", 8, 218, (sender, e) => Executar(() => { LimparListaLc(); PreencherLancamentos(); }));
            cmdClearListLc = Botao(aba, "Limpar Lista", 124, 218, (sender, e) => Executar(LimparListaLc));
            cmdClearFilterLc = Botao(aba, "Limpar Filtros", 240, 218, (sender, e) => Executar(LimparFiltrosLc));
            lanGrid = Grade(aba, out lanView, 8, 248, 1282, 360);
            lblSumDocTotalLc = new StaticText();
            lblSumDocTotalLc.SetBounds(8, 612, 600, 18);
            aba.Controls.Add(lblSumDocTotalLc);
            cmdOkLc = Botao(aba, "OK", 8, 636, cmdOk_Click);
            cmdCreateLc = Botao(aba, "Gerar Boletos", 124, 636, null);
            cmdPrintLc = Botao(aba, "Imprimir", 240, 636, null);
            cmdViewLc = Botao(aba, "Visualizar", 356, 636, null);
            cmdEnviarLc = Botao(aba, "Enviar", 472, 636, null);
            cmdExportLc = Botao(aba, "Exportar", 588, 636, null);
            cmdRegistrarLc = Botao(aba, "Registrar", 704, 636, null);
        }

        private static void Campo(XtraTabPage aba, string titulo, System.Windows.Forms.Control campo, int esquerda, int topo)
        {
            var rotulo = new StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 140, 18);
            campo.SetBounds(esquerda + 145, topo, 205, 20);
            aba.Controls.Add(rotulo);
            aba.Controls.Add(campo);
        }

        private static CheckBox Marca(XtraTabPage aba, string titulo, int esquerda, int topo)
        {
            var marca = new CheckBox { Text = titulo };
            marca.SetBounds(esquerda, topo, 350, 20);
            aba.Controls.Add(marca);
            return marca;
        }

        private static Button Botao(XtraTabPage aba, string titulo, int esquerda, int topo, System.EventHandler aoClicar)
        {
            var botao = new Button { Text = titulo };
            botao.SetBounds(esquerda, topo, 110, 24);
            if (aoClicar != null) botao.Click += aoClicar;
            aba.Controls.Add(botao);
            return botao;
        }

        private static DataGrid Grade(XtraTabPage aba, out GridView view, int esquerda, int topo, int largura, int altura)
        {
            var grade = new DataGrid();
            view = new GridView { GridControl = grade };
            grade.MainView = view;
            grade.SetBounds(esquerda, topo, largura, altura);
            aba.Controls.Add(grade);
            return grade;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }
    }
}
