using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;

namespace MeldeVel.UI.Pagamentos.OrdensDePagamento
{
    /// <summary>
    /// The screen's controls (no designer file came with it): the ones its code uses, the filters
    /// in rows, the orders' pages below them and OK at the foot. totalSelecionadoTxt, label1,
    /// label3, lblOrdemDePagamento, lblTransacoesDePagamento, panel4 and
    /// viewDeParcelasDeTransacoesAbertas, which the code neither fills nor reads, are left out.
    /// </summary>
    partial class OrdemDePagamentoForm
    {
        private void InitializeComponent()
        {
            Text = "Ordem de Pagamento Eletrônico";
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
            // The size first: the controls anchored to the right and bottom keep their distance
            // to these edges.
            ClientSize = new System.Drawing.Size(1000, 600);
            // The filters, each caption left of its field; the contract's link beside its code.
            lblContract.Text = "Contrato";
            lblContract.SetBounds(12, 12, 90, 20);
            Controls.Add(lblContract);
            contractLinkedButton.SetBounds(106, 10, 28, 24);
            Controls.Add(contractLinkedButton);
            codigoDoContratoEdit.SetBounds(140, 12, 100, 20);
            Controls.Add(codigoDoContratoEdit);
            nomeDoContratoEdit.SetBounds(246, 12, 300, 20);
            Controls.Add(nomeDoContratoEdit);
            staticText1.Text = "Data da Ordem";
            staticText1.SetBounds(12, 38, 120, 20);
            Controls.Add(staticText1);
            dataDaOrdemDeEdit.SetBounds(140, 38, 130, 20);
            Controls.Add(dataDaOrdemDeEdit);
            staticText3.Text = "Até";
            staticText3.SetBounds(280, 38, 30, 20);
            Controls.Add(staticText3);
            dataDaOrdemAte.SetBounds(316, 38, 130, 20);
            Controls.Add(dataDaOrdemAte);
            staticText2.Text = "Status";
            staticText2.SetBounds(12, 64, 120, 20);
            Controls.Add(staticText2);
            statusDaOrdemCbo.SetBounds(140, 64, 306, 20);
            Controls.Add(statusDaOrdemCbo);
            // A button as wide as its caption needs, 110 px at the least.
            void Botao(Nampula.UI.Button botao, string titulo, System.Windows.Forms.Control onde, int x, int y)
            {
                botao.Text = titulo;
                botao.SetBounds(x, y, System.Math.Max(110, System.Windows.Forms.TextRenderer.MeasureText(titulo, botao.Font).Width + 20), 24);
                onde.Controls.Add(botao);
            }
            Botao(buttonListar, "Listar", this, 878, 12);
            Botao(buttonLimparFiltro, "Limpar Filtro", this, 878, 42);
            buttonListar.Anchor = buttonLimparFiltro.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // The orders in two pages, open first and processed second (TabPageDeTransacoesAbertas,
            // TabPageDeTransacoesProcessados); in each, the orders above their payments.
            tabRemessa.SetBounds(12, 94, 976, 464);
            tabRemessa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            Controls.Add(tabRemessa);
            PaginaDeOrdens(paginaEmAberto, splitOpen, gridOrdemPagamentoAbertas, panel1, gridTransacoesAbertas, panel3);
            PaginaDeOrdens(paginaProcessada, splitProcessed, gridOrdemDePagamentoProcesssadas, panel2, grdTransacoesProcessadas, null);
            Botao(cmdAdd, "Gerar Remessa", panel1, 4, 3);
            Botao(cmdRemove, "Remover", panel1, cmdAdd.Right + 6, 3);
            Botao(cmdProcess, "Processar", panel1, cmdRemove.Right + 6, 3);
            // Approves the open orders checked above (shown to approvers only).
            Botao(buttonAprovarOrdens, "Aprovar Ordens", panel1, cmdProcess.Right + 6, 3);
            Botao(incluirPrevisoesButton, "Incluir Previsões", panel3, 4, 3);
            Botao(removerPrevisoesButton, "Remover Previsões", panel3, incluirPrevisoesButton.Right + 6, 3);
            Botao(botaoDeCancelar, "Cancelar", panel2, 4, 3);
            Botao(cmdSaveFile, "Salvar Arquivo", panel2, botaoDeCancelar.Right + 6, 3);
            Botao(cmdOK, "OK", this, 12, 566);
            cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        }

        /// <summary>
        /// A page of orders: a split filling it, the orders' grid over their buttons above, the
        /// payments' grid over theirs (when the page has any) below.
        /// </summary>
        private static void PaginaDeOrdens(XtraTabPage pagina, System.Windows.Forms.SplitContainer split, Nampula.UI.DataGrid ordens,
            System.Windows.Forms.Panel botoesDasOrdens, Nampula.UI.DataGrid pagamentos, System.Windows.Forms.Panel botoesDosPagamentos)
        {
            // The page's size before the splitter's place, which follows the page's size from then on.
            split.Orientation = System.Windows.Forms.Orientation.Horizontal;
            split.Size = new System.Drawing.Size(968, 438);
            split.SplitterDistance = 200;
            split.Dock = System.Windows.Forms.DockStyle.Fill;
            pagina.Controls.Add(split);
            ordens.Dock = System.Windows.Forms.DockStyle.Fill;
            split.Panel1.Controls.Add(ordens);
            botoesDasOrdens.Dock = System.Windows.Forms.DockStyle.Bottom;
            botoesDasOrdens.Height = 30;
            split.Panel1.Controls.Add(botoesDasOrdens);
            pagamentos.Dock = System.Windows.Forms.DockStyle.Fill;
            split.Panel2.Controls.Add(pagamentos);
            if (botoesDosPagamentos != null)
            {
                botoesDosPagamentos.Dock = System.Windows.Forms.DockStyle.Bottom;
                botoesDosPagamentos.Height = 30;
                split.Panel2.Controls.Add(botoesDosPagamentos);
            }
        }
    }
}
