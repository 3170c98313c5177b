/*
 * Reads the same 95-character layout as Eefi055DebitosPendentesEc, field for field, into its own
 * type: eight string fields taken in declaration order and only trimmed.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 056 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi056DebitosLiquidadosEc
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvOriginal;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvOriginal;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoNsu;

        /// <summary>
        /// Characters 34 to 49; any card text longer than 16 characters runs into
        /// NumeroAutorizacao, which starts at 50.
        /// </summary>
        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(6)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroAutorizacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string Tid;

        /// <summary>
        /// Optional, starting at 76, and left at its default when the line ends earlier.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string NumeroDoPedido;
    }
}
