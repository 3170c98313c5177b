namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    partial class ConciliacaoDeVendaForm
    {
        /// <summary>
        /// Two tabs: the imported files (filters, grid, add/approve/cancel/remove) and the
        /// conciliation (filters, the acquirer's statement and the conciliated movements); OK at the
        /// foot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Conciliação de Vendas";
            ClientSize = new System.Drawing.Size(1000, 660);
            Load += ConciliacaoDeVendaForm_Load;

            tbcConciliacaoDeVenda = new Nampula.UI.TabControl();
            tbcConciliacaoDeVenda.SetBounds(6, 6, 988, 610);
            tblArquivo = new DevExpress.XtraTab.XtraTabPage { Text = "Arquivos" };
            tblConciliacao = new DevExpress.XtraTab.XtraTabPage { Text = "Conciliação" };
            tbcConciliacaoDeVenda.TabPages.Add(tblArquivo);
            tbcConciliacaoDeVenda.TabPages.Add(tblConciliacao);
            Controls.Add(tbcConciliacaoDeVenda);

            statusArquivoStatic = Campo(tblArquivo, "Status", ckbComboBoxEditArquivoStatus = new DevExpress.XtraEditors.CheckedComboBoxEdit(), 6, 8);
            consolidadorArquivoStatic = Campo(tblArquivo, "Consolidador", consolidadorCombo = new Nampula.UI.ComboBoxSimple(), 480, 8);
            dataDeCriacaoStatic = Campo(tblArquivo, "Data de criação", dataDeCriacaoInicialEdit = new Nampula.UI.EditDateTime(), 6, 34);
            dataCriacaoAteStatic = Campo(tblArquivo, "Até", dataDeCriacaoFinalEdit = new Nampula.UI.EditDateTime(), 480, 34);
            dataDoExtratoStatic = Campo(tblArquivo, "Data do extrato", dataDoExtratoInicialEdit = new Nampula.UI.EditDateTime(), 6, 60);
            dataExtratoAteStatic = Campo(tblArquivo, "Até", dataDoExtratoFinalEdit = new Nampula.UI.EditDateTime(), 480, 60);
            cmdListarArquivoButton = Botao(tblArquivo, "Listar", 6, 88);
            limparConciliacaoButton = Botao(tblArquivo, "Limpar", 98, 88);
            grdArquivos = Grade(tblArquivo, ViewArquivos = new DevExpress.XtraGrid.Views.Grid.GridView(), 118, 420);
            cmdAdicionar = Botao(tblArquivo, "Importar", 6, 546);
            cmdAdicionar.Click += btnImportar_Click;
            cmdAprovar = Botao(tblArquivo, "Aprovar", cmdAdicionar.Right + 6, 546);
            cmdCancelarAprovacao = Botao(tblArquivo, "Cancelar Aprovação", cmdAprovar.Right + 6, 546);
            cmdRemover = Botao(tblArquivo, "Remover", cmdCancelarAprovacao.Right + 6, 546);

            consolidadorStatic = Campo(tblConciliacao, "Consolidador", consolidadorConciliacaoCombo = new Nampula.UI.ComboBoxSimple(), 6, 8);
            filialStatic = Campo(tblConciliacao, "Filial", filialCombo = new Nampula.UI.ComboBoxSimple(), 480, 8);
            processamentoStatic = Campo(tblConciliacao, "Data da venda", vendaInicioEdit = new Nampula.UI.EditDateTime(), 6, 34);
            processamentoAteStatic = Campo(tblConciliacao, "Até", vendaFinalEdit = new Nampula.UI.EditDateTime(), 480, 34);
            statusConciliacaoStatic = Campo(tblConciliacao, "Status", ckbStatusDaConciliacao = new DevExpress.XtraEditors.CheckedComboBoxEdit(), 6, 60);
            cmdListarConciliacao = Botao(tblConciliacao, "Listar", 6, 88);
            grdExtratoAdquirente = Grade(tblConciliacao, ViewExtratoAdquirente = new DevExpress.XtraGrid.Views.Grid.GridView(), 118, 220);
            grdMovimentoConciliado = Grade(tblConciliacao, ViewMovimentoConciliado = new DevExpress.XtraGrid.Views.Grid.GridView(), 344, 196);
            cmdEditarExtrato = Botao(tblConciliacao, "Editar Extrato", 6, 546);
            cmdGerarContaReceber = Botao(tblConciliacao, "Gerar Contas a Receber", cmdEditarExtrato.Right + 6, 546);
            cmdAnaliseVenda = Botao(tblConciliacao, "Análise de Venda", cmdGerarContaReceber.Right + 6, 546);
            var cmdHistorico = Botao(tblConciliacao, "Histórico", cmdAnaliseVenda.Right + 6, 546);
            cmdHistorico.Click += VisualizarLogMovimentoConciliado_Click;
            cmdDesfazerConciliacao = Botao(tblConciliacao, "Desfazer Conciliação", cmdHistorico.Right + 6, 546);
            lblMsgProcessamento = new System.Windows.Forms.Label { Visible = false, AutoSize = true };
            lblMsgProcessamento.SetBounds(cmdDesfazerConciliacao.Right + 12, 550, 500, 18);
            tblConciliacao.Controls.Add(lblMsgProcessamento);

            cmdOK = new Nampula.UI.Button { Text = "OK" };
            cmdOK.SetBounds(6, 626, 86, 24);
            Controls.Add(cmdOK);
        }

        private Nampula.UI.StaticText Campo(System.Windows.Forms.Control pai, string titulo, System.Windows.Forms.Control campo, int esquerda, int topo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 120, 18);
            campo.SetBounds(esquerda + 125, topo, 320, 20);
            pai.Controls.Add(rotulo);
            pai.Controls.Add(campo);
            return rotulo;
        }

        private Nampula.UI.Button Botao(System.Windows.Forms.Control pai, string titulo, int esquerda, int topo)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            // At least 86 px, wider where the caption needs it.
            botao.SetBounds(esquerda, topo, System.Math.Max(86, System.Windows.Forms.TextRenderer.MeasureText(titulo, botao.Font).Width + 20), 24);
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
