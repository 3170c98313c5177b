/*
 * Shows instalments in a read-only grid with a Close button below, after first filling in any
 * missing branch name from the branch repository. The lookup runs once, in the constructor, and
 * writes into the caller's Parcela objects, so the names stay on them after the form closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The instalments for which no payment was generated, each with the error that stopped it and
    /// the name of its branch.
    /// </summary>
    public class ListaParcelasNaoGeradasForm : Nampula.UI.Form
    {
        public ListaParcelasNaoGeradasForm(List<Parcela> parcelasNaoGeradas, ITodasAsFiliais todasAsFiliais)
        {
            Text = "Parcelas não geradas";
            Size = new Size(900, 450);
            // Branches are loaded in one call for the distinct codes only: instalments with branch
            // codes 1, 1 and 2 ask for [1, 2].
            var filiais = todasAsFiliais.ObterPor(parcelasNaoGeradas.Select(p => p.CodigoDaFilial).Distinct().ToList());
            // Only instalments with a null or empty name are touched. A code with no matching
            // branch leaves the name null through the ?. operator, so its Filial cell shows blank.
            parcelasNaoGeradas.Where(p => string.IsNullOrEmpty(p.FilialDescricao)).ToList()
                .ForEach(p => p.FilialDescricao = filiais.FirstOrDefault(f => f.Codigo == p.CodigoDaFilial)?.NomeDaFilial);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<Parcela>()
                .IncluirCampo(p => p.NumeroInterno, "Nº Interno")
                .IncluirCampo(p => p.NumeroDaParcela, "Parcela")
                .IncluirCampo(p => p.DescricaoTipoDeDocumento, "Tipo de Documento")
                .IncluirCampo(p => p.CodigoFornecedor, "Fornecedor")
                .IncluirCampo(p => p.NomeFornecedor, "Nome do Fornecedor")
                .IncluirCampo(p => p.FilialDescricao, "Filial")
                .IncluirCampo(p => p.DataVencimento, "Vencimento").ComoData()
                .IncluirCampo(p => p.TotalDoPagamento, "Valor").ComoDecimal()
                .IncluirCampo(p => p.Observacao, "Erro");
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(grid);
            Controls.Add(fechar);
            CancelButton = fechar;
            grid.DataSource = parcelasNaoGeradas;
            view.CreateMenuExport();
        }
    }
}
