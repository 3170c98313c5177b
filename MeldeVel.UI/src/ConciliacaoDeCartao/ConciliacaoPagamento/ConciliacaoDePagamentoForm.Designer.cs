namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento
{
    partial class ConciliacaoDePagamentoForm
    {
        private System.ComponentModel.IContainer components = null;
        private Nampula.UI.TabControl tbcConciliacaoDePagamento;
        private DevExpress.XtraTab.XtraTabPage tblArquivo;
        private DevExpress.XtraTab.XtraTabPage tblConciliacao;
        private DevExpress.XtraEditors.CheckedComboBoxEdit ckbComboBoxEditArquivoStatus;
        private Nampula.UI.ComboBoxSimple consolidadorCombo;
        private Nampula.UI.ComboBoxSimple tipoDeExtratoCombo;
        private Nampula.UI.EditDateTime dataDeCriacaoInicialEdit;
        private Nampula.UI.EditDateTime dataDeCriacaoFinalEdit;
        private Nampula.UI.EditDateTime dataDoExtratoInicialEdit;
        private Nampula.UI.EditDateTime dataDoExtratoFinalEdit;
        private Nampula.UI.Button cmdListarArquivo;
        private Nampula.UI.Button cmdLimparArquivo;
        private Nampula.UI.Button cmdImportar;
        private Nampula.UI.DataGrid grdArquivos;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewArquivos;
        private Nampula.UI.DataGrid grdArquivoLinhas;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewArquivoLinhas;
        private Nampula.UI.ComboBoxSimple consolidadorConciliacaoCombo;
        private Nampula.UI.ComboBoxSimple operadoraConciliacaoCombo;
        private Nampula.UI.ComboBoxSimple contratosCombo;
        private Nampula.UI.ComboBoxSimple filialCombo;
        private Nampula.UI.EditDateTime debitoCreditoInicioEdit;
        private Nampula.UI.EditDateTime debitoCreditoFinalEdit;
        private Nampula.UI.Button cmdListarConciliacao;
        private Nampula.UI.DataGrid grdExtratoAdquirente;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewExtratoAdquirente;
        private Nampula.UI.DataGrid grdComprovanteCartao;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewComprovanteCartao;
        private Nampula.UI.DataGrid grdMovimentoConciliado;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewMovimentoConciliado;
        private Nampula.UI.Button cmdVisualizarLog;
        private Nampula.UI.Button cmdOK;

        /// <summary>
        /// Two tabs: the imported files (filters, files and their lines, the import menu) and the
        /// conciliation (filters, the acquirer's statement, the card receipts and the conciliated
        /// movements); OK at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Conciliação de Pagamentos";
            ClientSize = new System.Drawing.Size(1000, 660);

            tbcConciliacaoDePagamento = new Nampula.UI.TabControl();
            tbcConciliacaoDePagamento.SetBounds(6, 6, 988, 610);
            tblArquivo = new DevExpress.XtraTab.XtraTabPage { Text = "Arquivos" };
            tblConciliacao = new DevExpress.XtraTab.XtraTabPage { Text = "Conciliação" };
            tbcConciliacaoDePagamento.TabPages.Add(tblArquivo);
            tbcConciliacaoDePagamento.TabPages.Add(tblConciliacao);
            Controls.Add(tbcConciliacaoDePagamento);

            Campo(tblArquivo, "Status", ckbComboBoxEditArquivoStatus = new DevExpress.XtraEditors.CheckedComboBoxEdit(), 6, 8);
            Campo(tblArquivo, "Consolidador", consolidadorCombo = new Nampula.UI.ComboBoxSimple(), 480, 8);
            Campo(tblArquivo, "Data de criação", dataDeCriacaoInicialEdit = new Nampula.UI.EditDateTime(), 6, 34);
            Campo(tblArquivo, "Até", dataDeCriacaoFinalEdit = new Nampula.UI.EditDateTime(), 480, 34);
            Campo(tblArquivo, "Data do extrato", dataDoExtratoInicialEdit = new Nampula.UI.EditDateTime(), 6, 60);
            Campo(tblArquivo, "Até", dataDoExtratoFinalEdit = new Nampula.UI.EditDateTime(), 480, 60);
            Campo(tblArquivo, "Tipo de extrato", tipoDeExtratoCombo = new Nampula.UI.ComboBoxSimple(), 6, 86);
            cmdListarArquivo = Botao(tblArquivo, "Listar", 6, 114);
            cmdLimparArquivo = Botao(tblArquivo, "Limpar", 98, 114);
            cmdImportar = Botao(tblArquivo, "Importar", 190, 114);
            grdArquivos = Grade(tblArquivo, ViewArquivos = new DevExpress.XtraGrid.Views.Grid.GridView(), 144, 220);
            grdArquivoLinhas = Grade(tblArquivo, ViewArquivoLinhas = new DevExpress.XtraGrid.Views.Grid.GridView(), 370, 208);

            Campo(tblConciliacao, "Consolidador", consolidadorConciliacaoCombo = new Nampula.UI.ComboBoxSimple(), 6, 8);
            Campo(tblConciliacao, "Operadora", operadoraConciliacaoCombo = new Nampula.UI.ComboBoxSimple(), 480, 8);
            Campo(tblConciliacao, "Contrato", contratosCombo = new Nampula.UI.ComboBoxSimple(), 6, 34);
            Campo(tblConciliacao, "Filial", filialCombo = new Nampula.UI.ComboBoxSimple(), 480, 34);
            Campo(tblConciliacao, "Débito/Crédito", debitoCreditoInicioEdit = new Nampula.UI.EditDateTime(), 6, 60);
            Campo(tblConciliacao, "Até", debitoCreditoFinalEdit = new Nampula.UI.EditDateTime(), 480, 60);
            cmdListarConciliacao = Botao(tblConciliacao, "Listar", 6, 88);
            grdExtratoAdquirente = Grade(tblConciliacao, ViewExtratoAdquirente = new DevExpress.XtraGrid.Views.Grid.GridView(), 118, 150);
            grdComprovanteCartao = Grade(tblConciliacao, ViewComprovanteCartao = new DevExpress.XtraGrid.Views.Grid.GridView(), 274, 130);
            grdMovimentoConciliado = Grade(tblConciliacao, ViewMovimentoConciliado = new DevExpress.XtraGrid.Views.Grid.GridView(), 410, 130);
            cmdVisualizarLog = Botao(tblConciliacao, "Histórico", 6, 546);

            cmdOK = new Nampula.UI.Button { Text = "OK" };
            cmdOK.SetBounds(6, 626, 86, 24);
            Controls.Add(cmdOK);
        }

        private void Campo(System.Windows.Forms.Control pai, string titulo, System.Windows.Forms.Control campo, int esquerda, int topo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 120, 18);
            campo.SetBounds(esquerda + 125, topo, 320, 20);
            pai.Controls.Add(rotulo);
            pai.Controls.Add(campo);
        }

        private Nampula.UI.Button Botao(System.Windows.Forms.Control pai, string titulo, int esquerda, int topo)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, topo, 86, 24);
            pai.Controls.Add(botao);
            return botao;
        }

        private Nampula.UI.DataGrid Grade(System.Windows.Forms.Control pai, DevExpress.XtraGrid.Views.Grid.GridView view, int topo, int altura)
        {
            var grade = new Nampula.UI.DataGrid();
            view.GridControl = grade;
            grade.MainView = view;
            grade.SetBounds(6, topo, 970, altura);
            pai.Controls.Add(grade);
            return grade;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
