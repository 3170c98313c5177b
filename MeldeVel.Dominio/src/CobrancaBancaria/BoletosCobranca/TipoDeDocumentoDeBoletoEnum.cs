/*
 * Lists the document types a boleto can come from, each with a Description text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public enum TipoDeDocumentoDeBoletoEnum
    {
        /// <summary>
        /// Zero is the default of any unset field of this enum, so such a field reads as
        /// NaoInformado.
        /// </summary>
        [Description("Não Definido")]
        NaoInformado = 0,

        [Description("Nota Fiscal de Saída")]
        NotaFiscalDeSaida = 13,

        /// <summary>
        /// This is the negated value of NotaFiscalDeSaida, so the two stay separate members.
        /// </summary>
        [Description("Nota Fiscal Saída ( Reserva / Futura )")]
        NotaDeEntregaFutura = -13,

        [Description("Adiantamento de Cliente")]
        AdiantamentoDeCliente = 203,

        [Description("Boleto")]
        Boleto = 182,

        [Description("Lançamento Contábil Manual")]
        LancamentoContabilManual = 30,

        [Description("Boleto Avulso")]
        BoletoAvulso = 10000
    }
}
