using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Nampula.UI;

namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo
{
    partial class FormVisaoDeFluxo
    {
        /// <summary>
        /// The view's fields and filter switches on top, one tab a filter list below (each a grid
        /// with its remove button), OK and Cancel at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "Visão para Análise de Fluxo Financeiro";
            ClientSize = new System.Drawing.Size(900, 640);

            Campo("Código", codigoEd = new EditText { Enabled = false }, 12, 12);
            Campo("Descrição", descricaoEd = new EditText(), 450, 12);
            Campo("Tipo de Análise", cbTipoAnalise = new ComboBox(), 12, 38);
            Campo("Tipo de Intervalo", cbTipoIntervalo = new ComboBox(), 450, 38);
            Campo("Data Inicial", dataInicioEd = new EditDateTime(), 12, 64);
            Campo("Data Final", dataFinalEd = new EditDateTime(), 450, 64);
            Campo("Tipo de Fluxo", cbTipoFluxo = new ComboBox(), 12, 90);
            Campo("Tipo de Movimento", cbTipoMovimento = new ComboBox(), 450, 90);
            Campo("Considerar Conta Caixa", cbConsiderarContaCaixa = new ComboBox(), 12, 116);

            chkInativo = Marca("Inativo", 450, 116);
            chkRestringirUsuario = Marca("Restringir Usuários", 12, 146);
            chkAgruparFluxoPor = Marca("Agrupar Fluxo Por", 230, 146);
            chkFiltrarFilial = Marca("Filtrar Filial", 450, 146);
            chkFiltrarContaCaixa = Marca("Filtrar Conta Caixa", 670, 146);
            chkFiltrarPorCategoria = Marca("Filtrar Categoria Financeira", 12, 170);
            chkFiltrarItemFluxo = Marca("Filtrar Item de Fluxo", 230, 170);
            chkFiltrarStatusBoleto = Marca("Filtrar Status do Boleto", 450, 170);
            chkFiltrarSituacaoBoleto = Marca("Filtrar Situação do Boleto", 670, 170);
            chkFiltarProjeto = Marca("Filtrar Projeto", 12, 194);
            chkFiltrarPorContasParaDesconsiderar = Marca("Contas para Desconsiderar", 230, 194);
            chkFiltraPorTipoDocumento = Marca("Filtrar Tipo de Documento", 450, 194);
            chkSuprimirNivelConta = Marca("Suprimir Nível da Conta", 670, 194);

            tabParamentosGerais = new TabControl();
            tabParamentosGerais.SetBounds(12, 222, 876, 370);
            Controls.Add(tabParamentosGerais);

            tabUsuario = Aba("Usuários", out grdUsuario, out viewUsuario, out cmdRemoverUsuario);
            tabAgrupamento = Aba("Agrupamento", out grdAgrupamento, out viewAgrupamento, out cmdRemoverAgrup);
            cmdOrdemParaCima = new Button { Text = "Para Cima" };
            cmdOrdemParaCima.SetBounds(96, 310, 80, 24);
            cmdOrdemParaBaixo = new Button { Text = "Para Baixo" };
            cmdOrdemParaBaixo.SetBounds(180, 310, 80, 24);
            tabAgrupamento.Controls.Add(cmdOrdemParaCima);
            tabAgrupamento.Controls.Add(cmdOrdemParaBaixo);
            tabFilial = Aba("Filiais", out grdFilial, out viewFilial, out cmdRemoverFil);
            tabContaCaixa = Aba("Contas Caixa", out grdContaCaixa, out viewContaCaixa, out cmdRemoverContaCaixa);
            tabCategorias = Aba("Categorias", out grdCategoria, out viewCategoria, out cmdRemoverCategoria);
            tabItemFluxo = Aba("Itens de Fluxo", out grdItemFluxo, out viewItemFluxo, out cmdRemoverItemFluxo);
            tabStatusBoleto = Aba("Status do Boleto", out grdStatusBoleto, out viewStatusBoleto, out cmdRemoverStatusBoleto);
            tabSituacaoBoleto = Aba("Situação do Boleto", out grdSituacaoBoleto, out viewSituacaoBoleto, out cmdRemoverSitBol);
            tabProjetos = Aba("Projetos", out grdProjeto, out viewProjeto, out cmdRemoverProjeto);
            tabContasParaDesconsiderar = Aba("Contas para Desconsiderar", out gridContasParaDesconsiderar, out viewContasParaDesconsiderar, out cmdRemoverContasDesconsiderar);
            tabTipoDocumentos = Aba("Tipos de Documento", out gridTipoDocumento, out viewTipoDocumento, out cmdRemoverTipoDocumento);

            cmdOK = new Button { Text = "OK" };
            cmdOK.SetBounds(12, 604, 80, 24);
            cmdOK.Click += CmdOK_Click;
            cmdCancel = new Button { Text = "Cancelar" };
            cmdCancel.SetBounds(98, 604, 80, 24);
            cmdCancel.Click += (sender, e) => Close();
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
        }

        private void Campo(string titulo, System.Windows.Forms.Control campo, int esquerda, int topo)
        {
            var rotulo = new StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 150, 18);
            campo.SetBounds(esquerda + 155, topo, 270, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
        }

        private CheckBox Marca(string titulo, int esquerda, int topo)
        {
            var marca = new CheckBox { Text = titulo };
            marca.SetBounds(esquerda, topo, 215, 20);
            Controls.Add(marca);
            return marca;
        }

        private XtraTabPage Aba(string titulo, out DataGrid grid, out GridView view, out Button remover)
        {
            var aba = new XtraTabPage(titulo);
            grid = new DataGrid();
            view = new GridView { GridControl = grid };
            grid.MainView = view;
            grid.SetBounds(6, 6, 856, 298);
            remover = new Button { Text = "Remover" };
            remover.SetBounds(6, 310, 80, 24);
            aba.Controls.Add(grid);
            aba.Controls.Add(remover);
            tabParamentosGerais.TabPages.Add(aba);
            return aba;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }
    }
}
