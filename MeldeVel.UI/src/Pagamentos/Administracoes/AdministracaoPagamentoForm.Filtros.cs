/*
 * Runs the searches of the forecast, DDA and transfer tabs and builds the customer-transfer
 * filter. Each search first empties the detail grids of the previous master row, then loads the
 * master grid from its service. The contract getters return an empty contract when a tab's field
 * is null, so callers can read Codigo without checking for null. The selection readers turn the
 * grids' selected row handles into domain objects and drop handles whose row is not of the
 * expected type. The rest clears the documents and forecasts editors, lets Delete or Backspace
 * clear a date, and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The searches of the payment administration's tabs (forecasts, DDAs, transfers between
    /// accounts and to customers), each through the filter its tab builds, and the selections the
    /// tabs' actions read.
    /// </summary>
    public partial class AdministracaoPagamentoForm
    {
        /// <summary>
        /// A null field yields a new empty contract on every call. That contract is never stored
        /// back into the field.
        /// </summary>
        private ContratoBancarioDePagamento ObterContratoSelecionadoDda() => _contratoSelecionadoDda ?? new ContratoBancarioDePagamento();

        private ContratoBancarioDePagamento ObterContratoSelecionadoPrevisao() => _contratoSelecionadoPrevisao ?? new ContratoBancarioDePagamento();

        private ContratoBancarioDePagamento ObterContratoSelecionadoTransferencia() => _contratoSelecionadoTransferencia ?? new ContratoBancarioDePagamento();

        /// <summary>
        /// The detail grids are emptied first, so they never show instalments or history of a
        /// forecast that is no longer listed.
        /// </summary>
        private void AplicarFiltroDePagamento()
        {
            gridDeParcelasDoPagamento.DataSource = null;
            gridControlHistoricoPagamento.DataSource = null;
            // The service is given the filter list that ConstruaAListaDeBoletos builds from the
            // tab's editors.
            gridDeBoletos.DataSource = _servicoDePagamento.ObterPor(ConstruaAListaDeBoletos());
            gridViewDeBoletos.BestFitColumns();
        }

        private void AplicarFiltroParaBuscaDeDda()
        {
            // The DDA instalment grid is cleared so it cannot keep the rows of a DDA the new
            // search drops.
            gridControlParcelasDDA.DataSource = null;
            gridControlDDA.DataSource = _servicoDeDda.ObterPor(ConstruaAListaDeDda());
            viewDDA.BestFitColumns();
        }

        private void AplicarFiltroParaBuscaDeTransferencias()
        {
            // The master grid is set to null before it is reloaded. The occurrence grid stays
            // empty until a row is focused again.
            gridTransferencia.DataSource = null;
            gridTransfOcorrencia.DataSource = null;
            gridTransferencia.DataSource = _servicoDeTransferenciaEntreConta.ObterPor(ObterFiltrosParaTransferenciaEntreContas());
            gridViewTransferencia.BestFitColumns();
        }

        /// <summary>
        /// The customer-transfer tab's filter, by the same rules as the transfers between accounts:
        /// a chosen contract wins over the user's branches, and an empty situation or status
        /// choice filters nothing.
        /// </summary>
        private FiltroTransferenciaParaCliente ObterListaDeFiltrosParaTransferenciaParaClientes()
        {
            // Dates are always set; the filters below are added only when their choice is present.
            var filtro = new FiltroTransferenciaParaCliente
            {
                DataLancamentoDe = dataLancamentoTransfClienteDeEdit.DateTime.ObterNullIfDateMin(),
                DataLancamentoAte = dataLancamentoTransfClienteAteEdit.DateTime.ObterNullIfDateMin(),
                DataVencimentoDe = dataVencimentoTrasnfClienteDeEdit.DateTime.ObterNullIfDateMin(),
                DataVencimentoAte = dataVencimentoTrasnfClienteAteEdit.DateTime.ObterNullIfDateMin(),
            };

            if (!string.IsNullOrWhiteSpace(codigoParceiroDeNegocioTransfClienteEdit.Text))
                filtro.CodigoCliente = codigoParceiroDeNegocioTransfClienteEdit.Text;

            // A null field counts as no contract chosen.
            var contrato = _contratoSelecionadoTransferenciaCliente ?? new ContratoBancarioDePagamento();
            // For example, with contract 7 chosen, ContratosCodigo is [7] and the branch lookup
            // never runs. With none chosen, a user limited to his branches in a multi-branch
            // company gets the codes of every contract the service finds for those branches.
            // Otherwise ContratosCodigo is left untouched.
            if (contrato.Codigo > 0)
                filtro.ContratosCodigo = new List<int> { contrato.Codigo };
            else if (_exibirSomenteTituloFilialUsuario && _detalheDaEmpresa.MultiplasFiliaisAtivada)
            {
                // The same shared branch filter object as the contract picker is reused, and its
                // codes are overwritten here.
                _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                filtro.ContratosCodigo = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, false)
                    .Select(x => x.Codigo).ToList();
            }

            // The checked values are cast to int, so a non-int value in the combo would make Cast
            // throw.
            var listaDeSituacao = checkedComboBoxEditSituacaoTransfCliente.Properties.GetItems().GetCheckedValues().Cast<int>().ToList();
            if (listaDeSituacao.Any()) filtro.ListaDeSituacao = listaDeSituacao;

            var listaDeStatus = checkedComboBoxEditStatusTransfCliente.Properties.GetItems().GetCheckedValues().Cast<int>().ToList();
            if (listaDeStatus.Any()) filtro.ListaDeStatus = listaDeStatus;

            return filtro;
        }

        private List<TransferenciaParaCliente> ObterTrasnferenciaParaClienteSelecionadas()
        {
            // Row handles come from the view's current selection, not from the focused row.
            var linhasSelecionadas = viewTransferenciaCliente.GetSelectedRows();
            if (!linhasSelecionadas.Any())
                throw new Exception("Não ha trasnferencias selecionadas!");

            // Rows that are not TransferenciaParaCliente are dropped. A selection made only of
            // such rows returns an empty list instead of throwing.
            return linhasSelecionadas.Select(l => viewTransferenciaCliente.GetRow(l) as TransferenciaParaCliente)
                .Where(t => t != null).ToList();
        }

        /// <summary>
        /// Of the customer transfers selected, those paid and settled, the only ones a receipt
        /// exists for; the flag tells whether every selected one was such.
        /// </summary>
        private List<TransferenciaParaCliente> ObterListaPagamentosComprovantesTransCliente(out bool todosPagosELiquidados)
        {
            // Unlike ObterTrasnferenciaParaClienteSelecionadas, this does not throw on an empty
            // selection.
            var selecionadas = viewTransferenciaCliente.GetSelectedRows()
                .Select(l => viewTransferenciaCliente.GetRow(l) as TransferenciaParaCliente)
                .Where(t => t != null).ToList();
            var pagasELiquidadas = selecionadas
                .Where(t => t.StatusEnum == BoletoStatus.Pago && t.SituacaoEnum == BoletoSituacao.Liquidado).ToList();
            // For example, 3 selected with 2 paid and settled returns those 2 with the flag false.
            // With none selected, both counts are 0, the flag is true and the list is empty.
            todosPagosELiquidados = pagasELiquidadas.Count == selecionadas.Count;
            return pagasELiquidadas;
        }

        private void ObterDdasParaVincular(List<Dda> listaDeDda)
        {
            // Appends to the caller's list without clearing it, so anything already there stays.
            listaDeDda.AddRange(viewDDA.GetSelectedRows().Select(l => viewDDA.GetRow(l) as Dda).Where(d => d != null));
        }

        private void LimparFiltrosDasParcelas()
        {
            dataLancamentoInicialEdit.EditValue = null;
            dataLancamentoAteEdit.EditValue = null;
            dataVencimentoInicialEdit.EditValue = null;
            dataVencimentoAteEdit.EditValue = null;
            // The branch combo is set back to the all-branches code rather than null, matching the
            // report filter's all-branches case.
            filialCombo.AtribuirElementoPorCodigo(_codigoParaTodasAsFiliais);
            cboGrupoParceiro.EditValue = null;
            codigoParceiroDeNegocioEdit.EditValue = null;
            nomeDoParceiroDeNegocioEdit.EditValue = null;
            projetoEdit.EditValue = null;
            projetoNomeEdit.EditValue = null;
            txtNumRefFornecedor.EditValue = null;
            numeroNotaEdit.EditValue = null;
            // The note and document number lists are cleared together with their editors, so no
            // hidden numbers remain in the filter.
            _numerosNotas.Clear();
            _numeroDoDocumentoEditTextButton.EditValue = null;
            _numerosDocumentos.Clear();
        }

        /// <summary>
        /// Clears every filter of the forecasts tab, and its lists, as the DDA tab's Limpar does.
        /// </summary>
        private void limparPrevisaoButton_Click(object sender, EventArgs e)
        {
            dataDaPrevisaDeEdit.EditValue = null;
            dataPrevisaoAteEdit.EditValue = null;
            codigoParceiroDeNegocioPrevisaoEdit.EditValue = null;
            nomeParceiroDeNegocioPrevisaoEdit.EditValue = null;
            codigoDoContratoPrevisaoEdit.EditValue = null;
            nomeDoContratoPrevisaoEdit.EditValue = null;
            // The field gets an empty contract, not null, just as the pickers start.
            _contratoSelecionadoPrevisao = new ContratoBancarioDePagamento();
            tipoDePagamentoCombo.EditValue = null;
            cboFormaDePag.EditValue = null;
            cboGrupoParceiroPrevisao.EditValue = null;
            previsoesPagProjetoCodigoEdit.EditValue = null;
            previsoesPagProjetoNomeEdit.EditValue = null;
            checkedComboBoxEditSituacaoBoleto.EditValue = null;
            // RefreshEditValue follows the null so the combo's checked items match the cleared
            // value.
            checkedComboBoxEditSituacaoBoleto.RefreshEditValue();
            checkedComboBoxEditBoletoStatus.EditValue = null;
            checkedComboBoxEditBoletoStatus.RefreshEditValue();
            // The grids are emptied, but no search runs until the user asks for one.
            gridDeBoletos.DataSource = null;
            gridDeParcelasDoPagamento.DataSource = null;
            gridControlHistoricoPagamento.DataSource = null;
        }

        /// <summary>
        /// Delete or Backspace clears the date editor; a null value is how a date filter is removed.
        /// </summary>
        private void LimparCampoData_KeyDown(object sender, KeyEventArgs e)
        {
            // The cast assumes the handler is attached only to EditDateTime editors. Every other
            // key is left to the editor.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                ((EditDateTime)sender).EditValue = null;
        }

        private void CloseButton_Click(object sender, EventArgs e) => Close();
    }
}
