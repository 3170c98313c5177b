/*
 * Edits the values of the movements handed in and saves them on OK. The grid is bound to the
 * caller's list itself, not a copy, so edits land on those same MovimentoDeCartao objects. That
 * same list is then passed to AtuazarValoresDosMovimentos. A failed save shows the error and
 * leaves the dialog open with the edits in place, while Cancel closes without calling the service.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeMovimentoDeVendaCartao;
using MeldeVel.UI.Pagamentos.Extensoes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// Edits the values of the acquirer's statement movements chosen; OK saves them as a manual
    /// change through the movement service.
    /// </summary>
    public class AlteracaoValorMovimentoDeCartaoForm : Nampula.UI.Form
    {
        public AlteracaoValorMovimentoDeCartaoForm(IServicoDeMovimentoDeCartao servicoDeMovimentoDeCartao,
            ITodosTipoDeMovimentoDeVendaComCartao todosTipoDeMovimentoDeCartao,
            List<MovimentoDeCartao> movimentos)
        {
            Text = "Alterar Valores do Movimento";
            ClientSize = new System.Drawing.Size(900, 400);

            var grade = new Nampula.UI.DataGrid();
            var view = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grade };
            grade.MainView = view;
            grade.SetBounds(6, 6, 888, 350);
            view.DefinirColunasCom<MovimentoDeCartao>()
                .IncluirCampo(m => m.NumeroDoComprovante, "Comprovante")
                .IncluirCampo(m => m.DataDaTransacao, "Data da Venda")
                .IncluirCampo(m => m.ValorDaVenda, "Valor da Venda", false)
                .IncluirCampo(m => m.ValorDaParcela, "Valor da Parcela", false)
                .IncluirCampo(m => m.TaxaDeAdministracao, "Taxa de Administração", false)
                .IncluirCampo(m => m.TaxaDeAntecipacao, "Taxa de Antecipação", false)
                .IncluirCampo(m => m.ValorLiquidoVenda, "Valor Líquido", false);
            grade.DataSource = movimentos;
            Controls.Add(grade);

            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(6, 366, 86, 24);
            ok.Click += (sender, args) =>
            {
                try
                {
                    // Posts the value still in the active cell editor to its object; without it
                    // the last typed value could be missing from the save.
                    view.PostEditor();
                    servicoDeMovimentoDeCartao.AtuazarValoresDosMovimentos(movimentos);
                    // Only reached when the save did not throw, so the dialog closes with OK only
                    // after a successful save.
                    DialogResult = DialogResult.OK;
                }
                catch (Exception erro)
                {
                    // The dialog stays open so the user can correct the values and try again.
                    ShowMessageError(erro);
                }
            };
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(98, 366, 86, 24);
            Controls.Add(ok);
            Controls.Add(cancelar);
        }
    }
}
