/*
 * Edits the branch rows of a card contract in an editable grid and writes them back to the
 * contract on OK. The grid is bound to a new BindingList built from the contract's Filiais, so
 * rows added through the new-item row or removed through the delete menu reach the contract only
 * when OK assigns the list back. Each row's branch is picked from a combo filled with the company
 * branches loaded once in the constructor, and the same list later supplies each row's branch
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.Filiais;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    /// <summary>
    /// The branches of a card contract: rows are added (a branch chosen from the company's
    /// branches) or removed; OK hands the list back to the contract, which the contract screen
    /// saves.
    /// </summary>
    public class FormFiliaisDoContrato : Nampula.UI.Form
    {
        private readonly ContratoDeCartaoDeCredito _contrato;
        private readonly List<Filial> _filiais;
        private readonly Nampula.UI.DataGrid _grid = new Nampula.UI.DataGrid();
        private readonly GridView _view = new GridView();

        public FormFiliaisDoContrato(ITodasListaDeSelecao<Filial> listaDeSelecaoFilial, ContratoDeCartaoDeCredito contrato)
        {
            _contrato = contrato;
            _filiais = listaDeSelecaoFilial.ObterPor(null, null);
            Text = "Filiais do Contrato";
            ClientSize = new System.Drawing.Size(520, 360);

            _view.GridControl = _grid;
            _grid.MainView = _view;
            _grid.SetBounds(8, 8, 504, 310);
            Controls.Add(_grid);
            Botao("OK", 8, cmdOk_Click);
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });

            // The combo stores a branch's Codigo in FilialId and shows it as "Codigo -
            // NomeDaEmpresa". FilialId therefore holds a Codigo, which is what the lookup on OK
            // compares against.
            _view.DefinirColunasCom<FilialDoContrato>()
                .IncluirCampo(f => f.FilialId, "Filial").PermitirEdicao()
                .ComoCombo(_filiais, f => f.Codigo, f => $"{f.Codigo} - {f.NomeDaEmpresa}");
            _view.OptionsBehavior.Editable = true;
            _view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            _view.IncluirMenuDeExclusao();

            _grid.DataSource = new BindingList<FilialDoContrato>(_contrato.Filiais.ToList());
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                var filiais = (_grid.DataSource as BindingList<FilialDoContrato>)?.ToList() ?? new List<FilialDoContrato>();
                // Every row, old or new, is stamped with the contract's Codigo. Its name is the
                // NomeDaEmpresa of the first loaded branch whose Codigo equals FilialId, or null
                // when none does, as for a row left with no branch.
                filiais.ForEach(f =>
                {
                    f.ContratoCodigo = _contrato.Codigo;
                    f.FilialNome = _filiais.FirstOrDefault(x => x.Codigo == f.FilialId)?.NomeDaEmpresa;
                });
                _contrato.Filiais = filiais;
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
            botao.SetBounds(esquerda, 326, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
