/*
 * Defines the grid columns for transfer-to-customer installments (TransferenciaParaClienteParcela)
 * as part of the payment administration form. A single fluent chain adds each column, chooses how
 * it is shown (number, two-decimal value, date or combo) and attaches orange linked-object arrows.
 * After that it resizes the columns and turns on row numbers.
 */
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes;
public partial class AdministracaoPagamentoForm : Form
{
    #region Transferencia para cliente

    /// <summary>
    /// Reads the form's _filiais list when it builds the branch combo, so that list must be filled
    /// before this runs.
    /// </summary>
    private void FormatarParcelasTransferenciaParaCliente()
    {
        // Each IncluirCampo adds a column, and the modifiers after it apply to that column.
        // CodigoDaFilial is added twice: once as the raw code and once as a combo that shows
        // NomeDaEmpresa for the branch whose Codigo matches. The document-number arrows call
        // AoClicarSetaDeDocumento, while the customer and project arrows open fixed
        // business-partner and project-code objects.
        viewTransferenciaClienteParcelas
            .DefinirColunasCom<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.NumeroInterno, "Número Interno")
                .ComoNumerico<TransferenciaParaClienteParcela>()
                .ComSetaLaranja<TransferenciaParaClienteParcela>(AoClicarSetaDeDocumento)
            .IncluirCampo(c => c.NumeroDocumento, "Nr. Documento")
                .ComoNumerico<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.CodigoDoTipoDeDocumento, "Tipo Documento")
                .ComoNumerico<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.DescricaoTipoDeDocumento, "Desc. Tipo Documento")
            .IncluirCampo(c => c.NumeroDaParcela, "N° da Parcela")
                .ComoNumerico<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.CodigoDoStatusDaParcela, "Status Parcela")
                .ComoNumerico<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.ValorParcela, "Valor da Parcela")
                .ComoDecimal<TransferenciaParaClienteParcela>(2)
            .IncluirCampo(c => c.SaldoParcela, "Saldo da Parcela")
                .ComoDecimal<TransferenciaParaClienteParcela>(2)
            .IncluirCampo(c => c.TotalAPagar, "Total a Pagar")
                .ComoDecimal<TransferenciaParaClienteParcela>(2)
            .IncluirCampo(c => c.DataVencimento, "Data de Vencimento")
                .ComoData<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.NumeroNota, "N° da Nota")
                .ComoNumerico<TransferenciaParaClienteParcela>()
                .ComSetaLaranja<TransferenciaParaClienteParcela>(AoClicarSetaDeDocumento)
            .IncluirCampo(c => c.DataDocumento, "Data do Documento")
                .ComoData<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.CodigoCliente, "Código do PN")
                .ComSetaLaranja<TransferenciaParaClienteParcela>(BoLinkedObject.lf_BusinessPartner)
            .IncluirCampo(c => c.NomeCliente, "Nome do Parceiro")
            .IncluirCampo(c => c.DataLancamento, "Data de Lançamento")
                .ComoData<TransferenciaParaClienteParcela>()
            .IncluirCampo(c => c.CodigoDaFilial, "Código da Filial")
            .IncluirCampo(c => c.CodigoDaFilial, "Filial")
                .ComoCombo(_filiais, c => c.Codigo, c => $"{c.NomeDaEmpresa}")
            .IncluirCampo(c => c.Projeto, "Projeto")
                .ComSetaLaranja<TransferenciaParaClienteParcela>(BoLinkedObject.lf_ProjectCodes)
            .IncluirCampo(c => c.Moeda, "Moeda")
            .IncluirCampo(c => c.Observacao, "Observação");

        // Runs only after the chain has defined every column, so all of them are fitted to their
        // content.
        viewTransferenciaClienteParcelas.BestFitColumns();
        // Called last, once the columns and their widths are set.
        viewTransferenciaClienteParcelas.ImprimirNumeroDeLinhas();
    }
    #endregion


}
