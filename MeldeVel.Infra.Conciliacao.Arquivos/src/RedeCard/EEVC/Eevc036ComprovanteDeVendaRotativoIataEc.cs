/*
 * Reads one fixed-width detail line into public fields whose widths add up to 117 characters.
 * FileHelpers cuts each column by its declared width, so changing one width shifts every field
 * after it.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 036 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc036ComprovanteDeVendaRotativoIataEc
    {
        /// <summary>
        /// This field is untrimmed, so the three characters are kept as read, padding included.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvRo;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCvNsu;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NrAutorizacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string Tid;

        /// <summary>
        /// This is the only optional column (positions 98 to 117); when the line stops before it,
        /// the field is left null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string NumeroDoPedido;
    }
}
