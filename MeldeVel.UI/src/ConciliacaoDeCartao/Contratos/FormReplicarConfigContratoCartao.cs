/*
 * Copies a card contract's settings onto other contracts the user picks in a multi-select grid.
 * The constructor pulls the contract service, the contract's consolidator and its operator from
 * the container, then fills the grid with the contracts the service offers for that pair. Replicar
 * passes the consolidator, the source contract and the selected rows to the service. The service
 * reports each step through a callback that rewrites the label below the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    /// <summary>
    /// Copies the settings of a card contract to other contracts of its consolidator and operator:
    /// the candidates are listed, the user selects the rows, and "Replicar" hands them to the
    /// contract service, each step shown below the grid.
    /// </summary>
    public class FormReplicarConfigContratoCartao : Nampula.UI.Form
    {
        private readonly ContratoDeCartaoDeCredito _contratoOrigem;
        private readonly ConsolidadorDeCartao _consolidador;
        private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContrato;
        private readonly Nampula.UI.DataGrid _grid = new Nampula.UI.DataGrid();
        private readonly GridView _view = new GridView();
        private readonly Nampula.UI.StaticText _progresso = new Nampula.UI.StaticText();

        public FormReplicarConfigContratoCartao(ContratoDeCartaoDeCredito contratoOrigem)
        {
            _contratoOrigem = contratoOrigem;
            _servicoDeContrato = this.Resolve<IServicoDeContratoDeCartaoDeCredito>();
            _consolidador = this.Resolve<ITodosConsolidadorDeCartao>().ObterPor(contratoOrigem.ConsolidadorCodigo);
            var operadora = this.Resolve<ITodasAsOperadoras>().ObterPor(contratoOrigem.ConsolidadorCodigo, contratoOrigem.OperadoraCodigo);
            Text = $"Replicar as configurações do contrato {contratoOrigem.Codigo} - {contratoOrigem.Descricao}";
            ClientSize = new System.Drawing.Size(640, 420);

            _view.GridControl = _grid;
            _grid.MainView = _view;
            _grid.SetBounds(8, 8, 624, 340);
            Controls.Add(_grid);
            _progresso.SetBounds(8, 354, 624, 20);
            Controls.Add(_progresso);
            Botao("Replicar", 8, cmdReplicar_Click);
            Botao("Fechar", 100, (s, e) => Close());

            _view.DefinirColunasCom<ContratoDeCartaoDeCredito>()
                .IncluirCampo(c => c.Codigo, "Código")
                .IncluirCampo(c => c.Descricao, "Descrição");
            _view.OptionsSelection.MultiSelect = true;
            // If either the consolidator or the operator is not found, the grid gets an empty list
            // and the service is not called. Nothing can then be selected, so Replicar stops at
            // "Nenhum contrato selecionado!".
            _grid.DataSource = _consolidador == null || operadora == null
                ? new List<ContratoDeCartaoDeCredito>()
                : _servicoDeContrato.ObterContratosParaReplicarConfiguracao(_contratoOrigem, _consolidador, operadora);
        }

        private void cmdReplicar_Click(object sender, EventArgs e)
        {
            try
            {
                var destinos = _view.GetRowsSelected<ContratoDeCartaoDeCredito>();
                // An empty selection is turned into an exception so the catch below shows it like
                // any other error, and the service is never called.
                if (destinos.Count == 0)
                    throw new Exception("Nenhum contrato selecionado!");

                Cursor.Current = Cursors.WaitCursor;
                // The callback turns (atual, total, texto) into "atual/total texto", so 2, 5 and
                // "x" show "2/5 x". Refresh repaints the label at once, because the message loop
                // does not run while this handler is busy.
                _servicoDeContrato.ReplicarConfiguracoes(_consolidador, _contratoOrigem, destinos, (atual, total, texto) =>
                {
                    _progresso.Text = $"{atual}/{total} {texto}";
                    _progresso.Refresh();
                });
                ShowSucessfullMessage("Configurações replicadas!");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                // The wait cursor set before the call is reset here whether replication succeeds
                // or throws.
                Cursor.Current = Cursors.Default;
            }
        }

        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 384, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
