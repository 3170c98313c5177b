using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;

namespace MeldeVel.UI.Pagamentos.OrdensDePagamento
{
    /// <summary>
    /// The screen's controls (no designer file came with it): the ones its code uses, in a plain
    /// layout of rows, its grids below them and its buttons at the foot.
    /// </summary>
    partial class OrdemDePagamentoForm
    {
        private void InitializeComponent()
        {
            Text = "Ordem de Pagamento Eletrônico";
            totalSelecionadoTxt = new Nampula.UI.StaticText();
            contractLinkedButton = new Nampula.UI.LinkedButton();
            lblContract = new Nampula.UI.StaticText();
            cmdOK = new Nampula.UI.Button();
            tabRemessa = new Nampula.UI.TabControl();
            paginaEmAberto = new XtraTabPage();
            splitOpen = new System.Windows.Forms.SplitContainer();
            gridOrdemPagamentoAbertas = new Nampula.UI.DataGrid();
            viewOrdemDePagamentoAbertas = new GridView();
            panel1 = new System.Windows.Forms.Panel();
            cmdProcess = new Nampula.UI.Button();
            cmdAdd = new Nampula.UI.Button();
            cmdRemove = new Nampula.UI.Button();
            gridTransacoesAbertas = new Nampula.UI.DataGrid();
            ViewTransacoesAberta = new GridView();
            panel3 = new System.Windows.Forms.Panel();
            incluirPrevisoesButton = new Nampula.UI.Button();
            removerPrevisoesButton = new Nampula.UI.Button();
            paginaProcessada = new XtraTabPage();
            splitProcessed = new System.Windows.Forms.SplitContainer();
            gridOrdemDePagamentoProcesssadas = new Nampula.UI.DataGrid();
            viewOrdemDePagamentoProcessadas = new GridView();
            panel2 = new System.Windows.Forms.Panel();
            botaoDeCancelar = new Nampula.UI.Button();
            cmdSaveFile = new Nampula.UI.Button();
            grdTransacoesProcessadas = new Nampula.UI.DataGrid();
            ViewTransacoesProcessada = new GridView();
            lblTransacoesDePagamento = new System.Windows.Forms.Label();
            lblOrdemDePagamento = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            viewDeParcelasDeTransacoesAbertas = new GridView();
            panel4 = new System.Windows.Forms.Panel();
            label3 = new System.Windows.Forms.Label();
            staticText1 = new Nampula.UI.StaticText();
            dataDaOrdemDeEdit = new Nampula.UI.EditDateTime();
            dataDaOrdemAte = new Nampula.UI.EditDateTime();
            staticText2 = new Nampula.UI.StaticText();
            statusDaOrdemCbo = new Nampula.UI.ComboBoxSimple();
            buttonLimparFiltro = new Nampula.UI.Button();
            buttonListar = new Nampula.UI.Button();
            staticText3 = new Nampula.UI.StaticText();
            nomeDoContratoEdit = new Nampula.UI.EditTextButton();
            codigoDoContratoEdit = new Nampula.UI.EditTextButton();
            buttonAprovarOrdens = new Nampula.UI.Button();
            gridOrdemPagamentoAbertas.MainView = viewOrdemDePagamentoAbertas;
            viewOrdemDePagamentoAbertas.GridControl = gridOrdemPagamentoAbertas;
            gridOrdemDePagamentoProcesssadas.MainView = viewOrdemDePagamentoProcessadas;
            viewOrdemDePagamentoProcessadas.GridControl = gridOrdemDePagamentoProcesssadas;
            gridTransacoesAbertas.MainView = ViewTransacoesAberta;
            ViewTransacoesAberta.GridControl = gridTransacoesAbertas;
            grdTransacoesProcessadas.MainView = ViewTransacoesProcessada;
            ViewTransacoesProcessada.GridControl = grdTransacoesProcessadas;
            tabRemessa.TabPages.Add(paginaEmAberto);
            tabRemessa.TabPages.Add(paginaProcessada);
            paginaEmAberto.Text = "Em Aberto";
            paginaProcessada.Text = "Processadas";
            totalSelecionadoTxt.Text = "";
            totalSelecionadoTxt.SetBounds(12, 12, 300, 20);
            Controls.Add(totalSelecionadoTxt);
            contractLinkedButton.SetBounds(332, 12, 300, 20);
            Controls.Add(contractLinkedButton);
            lblContract.Text = "Contrato";
            lblContract.SetBounds(652, 12, 300, 20);
            Controls.Add(lblContract);
            lblTransacoesDePagamento.Text = "Transações de Pagamento";
            lblTransacoesDePagamento.SetBounds(12, 38, 300, 20);
            Controls.Add(lblTransacoesDePagamento);
            lblOrdemDePagamento.Text = "Ordens de Pagamento";
            lblOrdemDePagamento.SetBounds(332, 38, 300, 20);
            Controls.Add(lblOrdemDePagamento);
            label1.Text = "";
            label1.SetBounds(652, 38, 300, 20);
            Controls.Add(label1);
            label3.Text = "";
            label3.SetBounds(12, 64, 300, 20);
            Controls.Add(label3);
            staticText1.Text = "Data da Ordem";
            staticText1.SetBounds(332, 64, 300, 20);
            Controls.Add(staticText1);
            dataDaOrdemDeEdit.SetBounds(652, 64, 300, 20);
            Controls.Add(dataDaOrdemDeEdit);
            dataDaOrdemAte.SetBounds(12, 90, 300, 20);
            Controls.Add(dataDaOrdemAte);
            staticText2.Text = "Status";
            staticText2.SetBounds(332, 90, 300, 20);
            Controls.Add(staticText2);
            statusDaOrdemCbo.SetBounds(652, 90, 300, 20);
            Controls.Add(statusDaOrdemCbo);
            staticText3.Text = "Contrato";
            staticText3.SetBounds(12, 116, 300, 20);
            Controls.Add(staticText3);
            nomeDoContratoEdit.SetBounds(332, 116, 300, 20);
            Controls.Add(nomeDoContratoEdit);
            codigoDoContratoEdit.SetBounds(652, 116, 300, 20);
            Controls.Add(codigoDoContratoEdit);
            gridOrdemPagamentoAbertas.SetBounds(12, 148, 950, 180);
            Controls.Add(gridOrdemPagamentoAbertas);
            gridTransacoesAbertas.SetBounds(12, 334, 950, 180);
            Controls.Add(gridTransacoesAbertas);
            gridOrdemDePagamentoProcesssadas.SetBounds(12, 520, 950, 180);
            Controls.Add(gridOrdemDePagamentoProcesssadas);
            grdTransacoesProcessadas.SetBounds(12, 706, 950, 180);
            Controls.Add(grdTransacoesProcessadas);
            cmdOK.Text = "OK";
            cmdOK.SetBounds(12, 892, 110, 24);
            Controls.Add(cmdOK);
            cmdProcess.Text = "Processar";
            cmdProcess.SetBounds(128, 892, 110, 24);
            Controls.Add(cmdProcess);
            cmdAdd.Text = "Gerar Remessa";
            cmdAdd.SetBounds(244, 892, 110, 24);
            Controls.Add(cmdAdd);
            cmdRemove.Text = "Remover";
            cmdRemove.SetBounds(360, 892, 110, 24);
            Controls.Add(cmdRemove);
            incluirPrevisoesButton.Text = "Incluir Previsões";
            incluirPrevisoesButton.SetBounds(476, 892, 110, 24);
            Controls.Add(incluirPrevisoesButton);
            removerPrevisoesButton.Text = "Remover Previsões";
            // As wide as its caption needs, the next buttons placed after it.
            removerPrevisoesButton.SetBounds(592, 892, System.Windows.Forms.TextRenderer.MeasureText(removerPrevisoesButton.Text, removerPrevisoesButton.Font).Width + 20, 24);
            Controls.Add(removerPrevisoesButton);
            botaoDeCancelar.Text = "Cancelar";
            botaoDeCancelar.SetBounds(removerPrevisoesButton.Right + 6, 892, 110, 24);
            Controls.Add(botaoDeCancelar);
            cmdSaveFile.Text = "Salvar Arquivo";
            cmdSaveFile.SetBounds(botaoDeCancelar.Right + 6, 892, 110, 24);
            Controls.Add(cmdSaveFile);
            buttonLimparFiltro.Text = "Limpar Filtro";
            buttonLimparFiltro.SetBounds(12, 922, 110, 24);
            Controls.Add(buttonLimparFiltro);
            buttonListar.Text = "Listar";
            buttonListar.SetBounds(128, 922, 110, 24);
            Controls.Add(buttonListar);
            buttonAprovarOrdens.Text = "Aprovar Ordens";
            buttonAprovarOrdens.SetBounds(244, 922, 110, 24);
            Controls.Add(buttonAprovarOrdens);
            ClientSize = new System.Drawing.Size(980, 958);
        }
    }
}
