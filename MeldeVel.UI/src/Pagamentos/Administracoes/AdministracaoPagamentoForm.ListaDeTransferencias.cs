/*
 * Configures the transfers grid of the payment administration form and keeps its detail grids in
 * step with the selected row. The setup method declares the transfer columns, adds export and row
 * numbering, and hooks a click handler and a focus-change handler; both look up the occurrences of
 * the focused transfer and bind them to the occurrence grid. For payment slips, a click handler
 * loads the installments linked to the focused slip and its occurrence history, newest first.
 * Exceptions in the handlers are shown on the status bar instead of being thrown.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes;
public partial class AdministracaoPagamentoForm : Form
{

    #region Transferencia

    private void FormatarListaDeTransferenciaEntreContas()
    {
        // Combo columns hold a numeric key on the row and show the matching text from the given
        // source. For example, Status keeps the key and displays the value paired with it in
        // _todoOsStatusDasTransferencias. The transfer value column sums into the footer with two
        // decimals, and ExibirRodape turns the footer on.
        gridViewTransferencia.DefinirColunasCom<TransferenciaEntreConta>()
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.Id, "Código", false)
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.NrTransferencia, "Nº Transferência", false)
            .NaoPermitirEdicao()
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.ContratoOrigem, "Conta Origem", false)
            .ComoCombo(_dicionarioDeTodosOsContratos, p => p.Codigo, p => p.DescricaoComContaEBanco)
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.Usuario, "Usuário", false)
            .NaoPermitirEdicao()
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.FavorecidoContaNome, "Conta Destino", false)
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.Status, "Status", false)
            .ComoCombo(_todoOsStatusDasTransferencias, p => p.Key, p => p.Value)
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.Situacao, "Situação", false)
            .ComoCombo(_todasSituacaoBoleto, p => p.Key, p => p.Value)
            .IncluirCampo<TransferenciaEntreConta, DateTime>(c => c.DataTransferencia, "Vencimento", false)
            .ComoData()
            .NaoPermitirEdicao()
            .IncluirCampo<TransferenciaEntreConta, DateTime>(c => c.DataLancamento, "Lançamento", false)
            .ComoData()
            .NaoPermitirEdicao()
            .IncluirCampo<TransferenciaEntreConta, decimal>(c => c.ValorDaTransferencia, "Valor da Transferência", false)
            .ComoDecimal(2)
            .SomarNoRodape("{0:N2}")
            .NaoPermitirEdicao()
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.TipoDeTransfrencia, "Tipo De Transferência", false)
            .ComoCombo(_todosTiposDeTransferencia, p => p.Key, p => p.Value)
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.FormaDePagamentoBanco, "Forma de Pagamento Banco", false)
            .ComoCombo(_todasFormaDePagamentoBanco, p => p.Key, p => p.Value)
            .IncluirCampo<TransferenciaEntreConta, int?>(c => c.ContasAPagarCodigo, "Contas a pagar", false).ComSetaLaranja(BoLinkedObject.lf_VendorPayment)
            .IncluirCampo<TransferenciaEntreConta, bool>(c => c.UtilizarContaContabilProvisoria, "Utilizar conta contábil provisória", false)
            .IncluirCampo<TransferenciaEntreConta, int?>(c => c.LcmDestino, "LCM Destino", false).ComSetaLaranja(BoLinkedObject.lf_JournalPosting)
            .PermitirEdicao()
            .IncluirCampo<TransferenciaEntreConta, int>(c => c.FilialDestinoCodigo, "Filial Destino", false).ComoCombo(_filiais, p => p.Codigo, p => p.NomeDaFilial)
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.AutenticacaoDoPagamento, "Autenticação do Pagamento", false)
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.ProtocoloPagamentoOnline, "Protocolo Pagamento Online", false)
            .PermitirCopiar()
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.Observacao, "Observação", false)
            .IncluirCampo<TransferenciaEntreConta, string>(c => c.ProjetoDestino, "Projeto", false).ComSetaLaranja(BoLinkedObject.lf_ProjectCodes)
            .MultiSelecaoComCheckBox()
            .ExibirRodape();
        
        gridViewTransferencia.CreateMenuExport();
        gridViewTransferencia.ImprimirNumeroDeLinhas();
        
        // Call this setup once, because each call adds another subscription and the handlers would
        // then run repeatedly. Focus change alone does not fire when the already focused row is
        // clicked again, so RowClick covers that case.
        gridViewTransferencia.RowClick += gridViewTransferencia_RowClick;

        gridViewTransferencia.FocusedRowChanged += GridViewTransferencia_FocusedRowChanged;

    }
    private void GridViewTransferencia_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
        try
        {
            // The pattern match skips rows that are not transfers, such as no selection or a group
            // row. It also binds the focused transfer for the lookup.
            if (gridViewTransferencia.GetFocusedRow() is not TransferenciaEntreConta focused)
                return;

            // The grid is cleared before the lookup. If ObterPorTransferencia throws, the grid is
            // left empty instead of showing the previous transfer's occurrences.
            gridTransfOcorrencia.DataSource= null;
            var ocorrencias = _todasOcorrenciasDoPagamento.ObterPorTransferencia(focused.Id);

            gridTransfOcorrencia.DataSource = ocorrencias;
            // Resizes the occurrence columns to fit the newly bound rows.
            gridViewTransfOcorrencia.BestFitColumns();
        }
        catch (Exception ex)
        {
            SetTextOnStatusBar(ex.Message);
        }
    }

    private void gridViewTransferencia_RowClick(object sender, RowClickEventArgs e)
    {
        try
        {
            if (gridViewTransferencia.GetFocusedRow() is not TransferenciaEntreConta focused)
                return;

            // Unlike the focus handler, the grid is not cleared first. A failed lookup therefore
            // leaves the previous occurrences visible.
            var ocorrencias = _todasOcorrenciasDoPagamento.ObterPorTransferencia(focused.Id);

            gridTransfOcorrencia.DataSource = ocorrencias;
            gridViewTransfOcorrencia.BestFitColumns();
        }
        catch (Exception ex)
        {
            SetTextOnStatusBar(ex.Message);
        }
    }
    #endregion

    #region Pagamentos
    /// <summary>
    /// The handler takes plain EventArgs, so it can be attached to events with any argument type.
    /// It always reads the focused row of gridViewDeBoletos, whatever the sender is.
    /// </summary>
    private void Parcelas_RowClick(object sender, EventArgs e)
    {
        try
        {
            if (gridViewDeBoletos.GetFocusedRow() is not Boleto focused) 
                return;

            var boenum = focused.BoeNum;

            // Installments are found by the slip's BoeNum, while the history below is found by its
            // BoeKey.
            var parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boenum);

            // Sorting descending on DataProcesso puts the most recent occurrence in the first row.
            // ToList gives the history grid a materialized list.
            var historico = _todasOcorrenciasDoPagamento.ObterPorPagamento(focused.BoeKey)
                .OrderByDescending(x => x.DataProcesso)
                .ToList();

            // Both grids are bound only after both queries succeed. If either query throws,
            // neither grid changes and only the status bar shows the error.
            gridDeParcelasDoPagamento.DataSource = parcelas;
            gridViewDeParcelas.BestFitColumns();

            gridControlHistoricoPagamento.DataSource = historico;
            viewHistoricoPagamento.BestFitColumns();
        }
        catch (Exception ex)
        {
            SetTextOnStatusBar(ex.Message);
        }
    }

    private void GridViewDeBoletos_RowClick(object sender, RowClickEventArgs e)
    {
        try
        {
            if (gridViewDeBoletos.GetFocusedRow() is not Boleto focused) 
                return;
        }
        catch (Exception ex)
        {
            SetTextOnStatusBar(ex.Message);
        }
    }
    #endregion

}
