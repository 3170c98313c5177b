/*
 * Sets up the slips grid as a read-only list of BoletoDeCobranca columns, each with a caption and
 * some with a display format. Four lookup fields of the form feed combos that show a description
 * in place of a stored code. Those fields are passed as they stand when the columns are defined,
 * so a later reassignment of a field does not reach its combo.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios;

public partial class FormExibicaoBoleto
{
    /// <summary>
    /// The slips' columns: the lookups loaded by CarregarDadosAuxiliares give the names of the
    /// coded columns, and the orange arrows open the slip's history, the partner, the receipt and
    /// the source document.
    /// </summary>
    private void FormatarGridBoletos()
    {
        // Editing is switched off for the whole view, so cells can be read and the orange arrows
        // followed, but nothing can be typed into the grid.
        ViewBoletos.OptionsBehavior.Editable = false;
        // Three combos cast each entry's ID to int, while Situacao keys on Id directly. A stored
        // Status of 2 shows the Description of the entry whose ID converts to 2.
        ViewBoletos.DefinirColunasCom<BoletoDeCobranca>()
            .IncluirCampo(b => b.Codigo, "Boleto").ComSetaLaranja(SetaLaranjaParaBoleto)
            .IncluirCampo(b => b.NossoNumero, "Nosso Número")
            .IncluirCampo(b => b.NumeroDeControle, "Nº Controle")
            .IncluirCampo(b => b.ParceiroCodigo, "Parceiro").ComSetaLaranja(SetaLaranjaParaParceiro)
            .IncluirCampo(b => b.ParceiroNome, "Nome do Parceiro")
            .IncluirCampo(b => b.DocumentoId, "Documento").ComSetaLaranja(SetaLaranjaParaDocumento)
            .IncluirCampo(b => b.TipoDeDocumento, "Tipo de Documento").ComoCombo(_tipoDeDocumentoDeBoleto, e => (int) e.ID, e => e.Description)
            .IncluirCampo(b => b.CodigoDoContasReceber, "Contas a Receber").ComSetaLaranja(SetaLaranjaParaContasReceber)
            .IncluirCampo(b => b.ModalidadeId, "Modalidade").ComoCombo(_modalidades, e => (int) e.ID, e => e.Description)
            .IncluirCampo(b => b.Status, "Status").ComoCombo(_statusDeBoleto, e => (int) e.ID, e => e.Description)
            .IncluirCampo(b => b.Situacao, "Situação").ComoCombo(_situacoesBoleto, e => e.Id, e => e.Descricao)
            .IncluirCampo(b => b.DataVencimento, "Vencimento").ComoData()
            .IncluirCampo(b => b.ValorDocumento, "Valor").ComoDecimal();
    }
}
