/*
 * Edits the branches of a payment contract in an editable grid bound to a copy of the contract's
 * list. Each row gets a branch from a combo of all branches, account codes from SAP account
 * lookups, a transit flag and a remark. An account lookup writes the chosen code into the focused
 * row. OK stamps every row with the contract's code and replaces the contract's list; Cancel never
 * assigns the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// The branches of a payment contract, each with its credit account, its transit account and
    /// the remark of its journal entry; OK hands the rows back to the contract, which the contract
    /// screen saves.
    /// </summary>
    public class FormFiliaisDoContratoDePagamento : Nampula.UI.Form
    {
        /// <summary>
        /// Kept to read its branches and code, and to receive the edited list on OK.
        /// </summary>
        private readonly ContratoBancarioDePagamento _contrato;
        private readonly Nampula.UI.DataGrid _grid = new Nampula.UI.DataGrid();
        private readonly GridView _view = new GridView();

        public FormFiliaisDoContratoDePagamento(ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
            ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            ContratoBancarioDePagamento contrato, Parametro parametro)
        {
            _contrato = contrato;
            Text = "Filiais do Contrato";
            ClientSize = new System.Drawing.Size(760, 380);

            _view.GridControl = _grid;
            _grid.MainView = _view;
            _grid.SetBounds(8, 8, 744, 330);
            Controls.Add(_grid);
            Botao("OK", 8, cmdOk_Click);
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });

            // With UtilizarNomeDaFilial the branches are shown by name alone, as elsewhere.
            var filiais = listaDeSelecaoFilial.ObterPor(null, null);
            // IncluirCampo(..., false) makes each column editable. The combo stores f.Codigo in
            // FilialId. When the setting is off or parametro is null, it shows the code and the
            // name, e.g. "12 - Filial Norte".
            _view.DefinirColunasCom<FilialDoContratoDePagamento>()
                .IncluirCampo(f => f.FilialId, "Filial", false)
                .ComoCombo(filiais, f => f.Codigo, f => parametro?.UtilizarNomeDaFilial == true ? f.NomeDaEmpresa : $"{f.Codigo} - {f.NomeDaEmpresa}")
                .IncluirCampo(f => f.ContaCredito, "Conta Crédito", false)
                .IncluirCampo(f => f.Transitoria, "Transitória", false).ComoBooleano()
                .IncluirCampo(f => f.ContaTransitoria, "Conta Transitória", false)
                .IncluirCampo(f => f.ObservacaoLcm, "Observação do LCM", false);
            // A blank row at the bottom lets the user add branches, and each becomes a new item in
            // the BindingList.
            _view.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            _view.IncluirMenuDeExclusao();

            var parametroConta = new ListaDeSelecaoParametroSboContaContabil("Codigo");
            // Columns are found by field name, which IncluirCampo set to the property name. Both
            // lookups share one parameter that searches by Codigo, and one callback that differs
            // only in the property it writes.
            _view.Columns["ContaCredito"].CriarListaDeSelecaoPara(_view, this, listaDeSelecaoSboContaContabil, parametroConta, null,
                (coluna, arg) => AposSelecionarConta(arg, (f, conta) => f.ContaCredito = conta));
            _view.Columns["ContaTransitoria"].CriarListaDeSelecaoPara(_view, this, listaDeSelecaoSboContaContabil, parametroConta, null,
                (coluna, arg) => AposSelecionarConta(arg, (f, conta) => f.ContaTransitoria = conta));

            // ToList makes a new list, so rows added or deleted in the grid reach the contract
            // only through OK; the BindingList lets the grid add and remove rows.
            _grid.DataSource = new BindingList<FilialDoContratoDePagamento>(_contrato.Filiais.ToList());
        }

        private void AposSelecionarConta(ListaDeSelecaoEventArg<ContaContabilDoSap> arg, Action<FilialDoContratoDePagamento, string> atribuir)
        {
            // Nothing is written when the lookup returns no account or no data row has focus.
            if (arg.ObjetoSelecionado == null || !(_view.GetFocusedRow() is FilialDoContratoDePagamento filial)) return;
            atribuir(filial, arg.ObjetoSelecionado.Codigo);
            // The value is set on the object rather than through the cell editor, so the grid must
            // read its data again to show it.
            _view.RefreshData();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The source is read back as the BindingList set in the constructor; any other
                // source yields an empty list.
                var filiais = (_grid.DataSource as BindingList<FilialDoContratoDePagamento>)?.ToList() ?? new List<FilialDoContratoDePagamento>();
                // Every row, new ones included, gets the contract's code, so it belongs to this
                // contract.
                filiais.ForEach(f => f.ContratoId = _contrato.Codigo);
                _contrato.Filiais = filiais;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On error the message is shown and the form stays open.
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The buttons share one row at y 346, below the grid, which ends at 338.
        /// </summary>
        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 346, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
