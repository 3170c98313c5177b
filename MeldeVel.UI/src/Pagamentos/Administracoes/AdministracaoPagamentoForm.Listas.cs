/*
 * Defines, through the fluent column builder, the columns of the documents, forecasts, forecast
 * instalments and customer-transfer grids. It also hooks the handlers that drive each grid's
 * details. The documents grid loads the five cost-centre dimensions first, because those lists
 * feed both the dimension combos and the calls that decide whether to drop columns; the removal
 * and lock calls run only after every column is defined. The forecasts grid passes row clicks and
 * focus changes on to Parcelas_RowClick. The customer-transfer grid fills the occurrences and
 * instalments of the focused transfer. Each Formatar method subscribes its handlers, so each must
 * run only once per grid.
 */
using System;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The columns of the document tab's instalments, of the forecasts and their instalments, and
    /// of the customer transfers, with the handlers that follow the focused row.
    /// </summary>
    public partial class AdministracaoPagamentoForm
    {
        private void FormatarListaDeParcelas()
        {
            // One lookup per dimension, 1 to 5. Each list feeds its Dimensão column's combo
            // through Key and Value.
            var centrosDeCusto1 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(1);
            var centrosDeCusto2 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(2);
            var centrosDeCusto3 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(3);
            var centrosDeCusto4 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(4);
            var centrosDeCusto5 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(5);

            // Columns appear in this order. The orange arrow on the internal number calls
            // AoClicarSetaDeDocumento, while those on partner and project link to the business
            // partner and project objects. The footer sums value, balance and total.
            gridViewDeParcelas.DefinirColunasCom<Parcela>()
                .IncluirCampo(c => c.NumeroInterno, "Número Interno").ComoNumerico().ComSetaLaranja(AoClicarSetaDeDocumento)
                .IncluirCampo(c => c.DescricaoTipoDeDocumento, "Tipo Documento")
                .IncluirCampo(c => c.NumeroNota, "Nr. Nota").ComoNumerico()
                .IncluirCampo(c => c.NumeroDaParcela, "Parcela").ComoNumerico()
                .IncluirCampo(c => c.CodigoFornecedor, "Código do PN").ComSetaLaranja(BoLinkedObject.lf_BusinessPartner)
                .IncluirCampo(c => c.NomeFornecedor, "Nome do Parceiro")
                .IncluirCampo(c => c.DataLancamento, "Data de Lançamento").ComoData()
                .IncluirCampo(c => c.DataVencimento, "Data de Vencimento").ComoData()
                .IncluirCampo(c => c.DataPagamento, "Data de Pagamento", false).ComoData()
                .IncluirCampo(c => c.Moeda, "Moeda")
                .IncluirCampo(c => c.ValorParcela, "Valor da Parcela").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.SaldoParcela, "Saldo").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.ValorDoDesconto, "Desconto", false).ComoDecimal()
                .IncluirCampo(c => c.PorcentagemMulta, "% Multa", false).ComoDecimal()
                .IncluirCampo(c => c.ValorMulta, "Multa", false).ComoDecimal()
                .IncluirCampo(c => c.ValorMultaMe, "Multa (ME)").ComoDecimal()
                .IncluirCampo(c => c.TipoDeJurosId, "Tipo de Juros", false).ComoCombo(_tiposDeJuros, t => (int)(object)t.ID, t => t.Description)
                .IncluirCampo(c => c.PorcentagemJurosMora, "% Juros", false).ComoDecimal()
                .IncluirCampo(c => c.ValorDoJurosMora, "Juros", false).ComoDecimal()
                .IncluirCampo(c => c.ValorDoJurosMe, "Juros (ME)").ComoDecimal()
                .IncluirCampo(c => c.ValorTotalJurosMora, "Total de Juros").ComoDecimal()
                .IncluirCampo(c => c.TotalDoPagamento, "Total do Pagamento", false).ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.CodigoDaFilial, "Filial").ComoCombo(_filiais, f => f.Codigo, f => f.NomeDaEmpresa)
                .IncluirCampo(c => c.Projeto, "Projeto").ComSetaLaranja(BoLinkedObject.lf_ProjectCodes)
                .IncluirCampo(c => c.Dimensao1, "Dimensão 1", false).ComoCombo(centrosDeCusto1, d => d.Key, d => d.Value)
                .IncluirCampo(c => c.Dimensao2, "Dimensão 2", false).ComoCombo(centrosDeCusto2, d => d.Key, d => d.Value)
                .IncluirCampo(c => c.Dimensao3, "Dimensão 3", false).ComoCombo(centrosDeCusto3, d => d.Key, d => d.Value)
                .IncluirCampo(c => c.Dimensao4, "Dimensão 4", false).ComoCombo(centrosDeCusto4, d => d.Key, d => d.Value)
                .IncluirCampo(c => c.Dimensao5, "Dimensão 5", false).ComoCombo(centrosDeCusto5, d => d.Key, d => d.Value)
                .IncluirCampo(c => c.DonoTitularNome, "Titular")
                .IncluirCampo(c => c.NomeBeneficiarioDePagamento, "Beneficiário do Pagamento")
                .IncluirCampo(c => c.BancoPagamento, "Banco do Pagamento")
                .IncluirCampo(c => c.AgenciaPagamento, "Agência do Pagamento")
                .IncluirCampo(c => c.ContaPagamento, "Conta do Pagamento")
                .IncluirCampo(c => c.Observacao, "Observação")
                .MultiSelecaoComCheckBox()
                .ExibirRodape();

            // All five lists are passed so the removal can depend on what each dimension returned.
            RemoverColunasCentroDeCustoSeNecessario(centrosDeCusto1, centrosDeCusto2, centrosDeCusto3, centrosDeCusto4, centrosDeCusto5);
            RemoverColunasTitularSeNecessario();
            RemoverColunaBeneficiarioPagamentoSeNecessario();
            RemoverColunasBancoPagamentoSeNecessario();
            // Runs last, once the interest and fine columns exist.
            BloquearEdicaoDosJurosEMultaSeNecessario();

            gridViewDeParcelas.CreateMenuExport();
            gridViewDeParcelas.ImprimirNumeroDeLinhas();
            // Each += adds another handler, so a second call of this method would run
            // SelectionChanged and CellValueChanged twice.
            gridViewDeParcelas.SelectionChanged += GridViewDeParcelas_SelectionChanged;
            gridViewDeParcelas.CellValueChanged += GridViewDeParcelas_CellValueChanged;
        }

        private void FormatarListaDeBoletos()
        {
            // The contract, meaning, bank form, status and situation columns show names taken from
            // the form's dictionaries, keyed by the stored codes.
            gridViewDeBoletos.DefinirColunasCom<Boleto>()
                .IncluirCampo(c => c.BoeKey, "Código").ComoNumerico()
                .IncluirCampo(c => c.BoeNum, "Nº Pagamento").ComoNumerico()
                .IncluirCampo(c => c.CardCode, "Código do PN").ComSetaLaranja(BoLinkedObject.lf_BusinessPartner)
                .IncluirCampo(c => c.CardName, "Nome do Parceiro")
                .IncluirCampo(c => c.CodigoDoContrato, "Contrato").ComoCombo(_dicionarioDeTodosOsContratos, p => p.Codigo, p => p.DescricaoComContaEBanco)
                .IncluirCampo(c => c.TipoMeioPagamento, "Meio de Pagamento").ComoCombo(_tiposDePagamento, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.FormaDePagamentoBanco, "Forma de Pagamento Banco").ComoCombo(_todasFormaDePagamentoBanco, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.BoeStatus, "Status").ComoCombo(_todoOsStatusDosBoletosString, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.SituacaoDoBoleto, "Situação").ComoCombo(_todasSituacaoBoleto, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.CreateDate, "Data de Criação").ComoData()
                .IncluirCampo(c => c.DueDate, "Vencimento").ComoData()
                .IncluirCampo(c => c.DataPagamento, "Data de Pagamento").ComoData()
                .IncluirCampo(c => c.NumeroDaNota, "Nr. Nota")
                .IncluirCampo(c => c.NumeroDaFatura, "Nr. Fatura")
                .IncluirCampo(c => c.Moeda, "Moeda")
                .IncluirCampo(c => c.BoeSum, "Valor").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.TotalMoedaEstrangeira, "Valor (ME)").ComoDecimal()
                .IncluirCampo(c => c.CodigoDaFilial, "Filial").ComoCombo(_filiais, f => f.Codigo, f => f.NomeDaEmpresa)
                .IncluirCampo(c => c.Projeto, "Projeto").ComSetaLaranja(BoLinkedObject.lf_ProjectCodes)
                .IncluirCampo(c => c.LinhaDigitavel, "Linha Digitável").PermitirCopiar()
                .IncluirCampo(c => c.ProtocoloPagamentoOnline, "Protocolo Pagamento Online").PermitirCopiar()
                .IncluirCampo(c => c.DonoTitularNome, "Titular")
                .IncluirCampo(c => c.Observacao, "Observação")
                .MultiSelecaoComCheckBox()
                .ExibirRodape();

            // Only the forecast grid's holder column is handled here; the documents grid has its
            // own call above.
            RemoverColunasTitularDoBoletoSeNecessario();

            gridViewDeBoletos.CreateMenuExport();
            gridViewDeBoletos.ImprimirNumeroDeLinhas();
            // Click handlers run in subscription order: GridViewDeBoletos_RowClick first, then
            // Parcelas_RowClick. A focus change also runs Parcelas_RowClick, so a click that moves
            // the focus can run it twice.
            gridViewDeBoletos.RowClick += GridViewDeBoletos_RowClick;
            // The lambdas let the two event argument types reach the same Parcelas_RowClick.
            gridViewDeBoletos.RowClick += (sender, e) => Parcelas_RowClick(sender, e);
            gridViewDeBoletos.FocusedRowChanged += (sender, e) => Parcelas_RowClick(sender, e);
        }

        private void FormatarListaDeParcelasDosPagamentos()
        {
            // This is a smaller, read-only set of the document columns, with no multi-selection
            // and no row numbers.
            viewDeParcelasDoPagamento.DefinirColunasCom<Parcela>()
                .IncluirCampo(c => c.NumeroInterno, "Número Interno").ComoNumerico().ComSetaLaranja(AoClicarSetaDeDocumento)
                .IncluirCampo(c => c.DescricaoTipoDeDocumento, "Tipo Documento")
                .IncluirCampo(c => c.NumeroNota, "Nr. Nota").ComoNumerico()
                .IncluirCampo(c => c.NumeroDaParcela, "Parcela").ComoNumerico()
                .IncluirCampo(c => c.CodigoFornecedor, "Código do PN").ComSetaLaranja(BoLinkedObject.lf_BusinessPartner)
                .IncluirCampo(c => c.NomeFornecedor, "Nome do Parceiro")
                .IncluirCampo(c => c.DataVencimento, "Data de Vencimento").ComoData()
                .IncluirCampo(c => c.ValorParcela, "Valor da Parcela").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.TotalDoPagamento, "Total do Pagamento").ComoDecimal().SomarNoRodape()
                .ExibirRodape();

            // The export menu is added, but not the row numbering the other grids get.
            viewDeParcelasDoPagamento.CreateMenuExport();
        }

        private void FormatarListaDeTransferenciaParaCliente()
        {
            // The Vencimento column shows DataTransferencia. Status and situation are shown
            // through their dictionaries. The cancel and receipt actions read the rows selected in
            // this grid.
            viewTransferenciaCliente.DefinirColunasCom<TransferenciaParaCliente>()
                .IncluirCampo(c => c.Id, "Código").ComoNumerico()
                .IncluirCampo(c => c.NrTransferencia, "Nº Transferência")
                .IncluirCampo(c => c.CodigoCliente, "Código do PN").ComSetaLaranja(BoLinkedObject.lf_BusinessPartner)
                .IncluirCampo(c => c.NomeCliente, "Nome do Parceiro")
                .IncluirCampo(c => c.ContratoOrigem, "Conta Origem").ComoCombo(_dicionarioDeTodosOsContratos, p => p.Codigo, p => p.DescricaoComContaEBanco)
                .IncluirCampo(c => c.FavorecidoNome, "Favorecido")
                .IncluirCampo(c => c.Status, "Status").ComoCombo(_todoOsStatusDasTransferencias, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.Situacao, "Situação").ComoCombo(_todasSituacaoBoleto, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.DataLancamento, "Lançamento").ComoData()
                .IncluirCampo(c => c.DataTransferencia, "Vencimento").ComoData()
                .IncluirCampo(c => c.ValorDaTransferencia, "Valor da Transferência").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.TipoDeTransfrencia, "Tipo De Transferência").ComoCombo(_todosTiposDeTransferencia, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.FormaDePagamentoBanco, "Forma de Pagamento Banco").ComoCombo(_todasFormaDePagamentoBanco, p => p.Key, p => p.Value)
                .IncluirCampo(c => c.AutenticacaoDoPagamento, "Autenticação do Pagamento")
                .IncluirCampo(c => c.ProtocoloPagamentoOnline, "Protocolo Pagamento Online").PermitirCopiar()
                .IncluirCampo(c => c.Usuario, "Usuário")
                .IncluirCampo(c => c.Observacao, "Observação")
                .MultiSelecaoComCheckBox()
                .ExibirRodape();

            viewTransferenciaCliente.CreateMenuExport();
            viewTransferenciaCliente.ImprimirNumeroDeLinhas();
            // Only focus changes drive the detail grids here; clicks alone do not.
            viewTransferenciaCliente.FocusedRowChanged += ViewTransferenciaCliente_FocusedRowChanged;
        }

        /// <summary>
        /// The focused customer transfer's occurrences and instalments; the grids are cleared first,
        /// so a failed lookup leaves them empty.
        /// </summary>
        private void ViewTransferenciaCliente_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                gridTransfClienteOcorrencia.DataSource = null;
                gridTransferenciaClienteParcelas.DataSource = null;
                // With no focused transfer, for example after the grid is emptied, the method
                // returns and both detail grids stay empty.
                if (viewTransferenciaCliente.GetFocusedRow() is not TransferenciaParaCliente focused) return;

                // Occurrences are listed newest first by DataProcesso and turned into a list for
                // the grid.
                gridTransfClienteOcorrencia.DataSource = _todasOcorrenciasDoPagamento.ObterPorTransferenciaCliente(focused.Id)
                    .OrderByDescending(x => x.DataProcesso).ToList();
                // The instalments come from the transfer object itself, with no further lookup.
                gridTransferenciaClienteParcelas.DataSource = focused.Parcelas;
                viewTransfClienteOcorrencia.BestFitColumns();
                viewTransferenciaClienteParcelas.BestFitColumns();
            }
            catch (Exception ex)
            {
                // The error goes to the status bar only, and the detail grids stay as they were
                // when it was thrown.
                SetTextOnStatusBar(ex.Message);
            }
        }
    }
}
