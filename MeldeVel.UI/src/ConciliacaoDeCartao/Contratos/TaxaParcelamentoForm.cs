/*
 * Edits the instalment rates of a set of contract products in one grid and saves them through the
 * product service. The constructor asks the service to load each product's TaxasParcelamento, then
 * flattens them all into one BindingList. Each row is tied to a product by ProdutoId through a
 * combo of those products. On OK the rows are regrouped under their products and the whole set is
 * handed to SalvarTaxasParcelamento.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    /// <summary>
    /// The instalment rates of the products handed in: the stored ones are loaded, rows are added
    /// or removed in the grid, each under one of those products, and OK stores them through the
    /// product service (which replaces the products' stored rates).
    /// </summary>
    public class TaxaParcelamentoForm : Nampula.UI.Form
    {
        private readonly IServicoProdutoDoContrato _servicoProdutoDoContrato;
        private readonly List<ProdutoDoContrato> _produtos;
        private readonly Nampula.UI.DataGrid _grid = new Nampula.UI.DataGrid();
        private readonly GridView _view = new GridView();

        public TaxaParcelamentoForm(IServicoProdutoDoContrato servicoProdutoDoContrato,
            ITodosOsSboCartaoDeCredito todosOsSboCartaoDeCredito,
            ITodosOsSboMetodoPagamentoCartao todosOsSboMetodoPagamentoCartao,
            List<ProdutoDoContrato> produtos)
        {
            _servicoProdutoDoContrato = servicoProdutoDoContrato;
            _produtos = produtos;
            Text = "Taxas de Parcelamento";
            ClientSize = new System.Drawing.Size(640, 400);

            _view.GridControl = _grid;
            _grid.MainView = _view;
            _grid.SetBounds(8, 8, 624, 350);
            Controls.Add(_grid);
            Botao("OK", 8, cmdOk_Click);
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });

            _view.DefinirColunasCom<TaxaParcelamento>()
                .IncluirCampo(t => t.ProdutoId, "Produto").PermitirEdicao()
                .ComoCombo(_produtos, p => p.Id, p => $"{p.Codigo} - {p.Descricao}");
            _view.OptionsBehavior.Editable = true;
            _view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            _view.IncluirMenuDeExclusao();

            // This must run before the next line, which reads each product's TaxasParcelamento;
            // SelectMany throws if any of those lists is still null.
            _servicoProdutoDoContrato.ObterTaxasParcelamento(_produtos);
            _grid.DataSource = new BindingList<TaxaParcelamento>(_produtos.SelectMany(p => p.TaxasParcelamento).ToList());
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                var taxas = (_grid.DataSource as BindingList<TaxaParcelamento>)?.ToList() ?? new List<TaxaParcelamento>();
                // Each product's list is replaced by the rows whose ProdutoId equals its Id. Rows
                // for products 7, 7 and 9 give product 7 two rates, product 9 one, and any other
                // product an empty list. A row whose ProdutoId matches none of the products is
                // left out.
                _produtos.ForEach(p => p.TaxasParcelamento = taxas.Where(t => t.ProdutoId == p.Id).ToList());
                // If saving throws, the error is shown and the form stays open, though the
                // products already hold the regrouped lists.
                _servicoProdutoDoContrato.SalvarTaxasParcelamento(_produtos);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 366, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
