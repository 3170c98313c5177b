/*
 * Enumerates, as values 0 to 4, how a document's amount is valued: in the current currency, in the
 * document currency, converted from the document currency to the current one, or using the
 * document's own rate. Description holds the display text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Parametros;

public enum ConsiderarValorMoedaDocumentoEnum
{
    [Description("Moeda corrente")]
    MoedaCorrente = 0,

    [Description("Moeda do documento")]
    MoedaDocumento = 1,

    [Description("Moeda do documento e converter para corrente")]
    MoedaDocumentoConverterMoedaCorrente = 2,

    [Description("Moeda do documento com Taxa do documento")]
    MoedaDocumentoComTaxaDoDocumento = 3,

    [Description("Moeda corrente com Taxa do documento")]
    MoedaCorrenteComTaxaDoDocumento = 4
}
