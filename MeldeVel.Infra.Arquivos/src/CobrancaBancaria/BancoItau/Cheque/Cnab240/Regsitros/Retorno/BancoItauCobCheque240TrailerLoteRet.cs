/*
 * Describes the 240-character lot trailer line (record type 5) of the cheque return file for
 * FileHelpers, carrying the lot's counts and totals. The cheque value, interest and IOF totals are
 * decimals converted by TwoDecimalsConverter, while the counts stay as strings.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros.Retorno
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240TrailerLoteRet
    {
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        /// <summary>
        /// Padding with '9' means a shorter lot number is written with leading nines, as in the
        /// other trailers.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '9')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '9')]
        public string TipoDeRegistro = "5";

        [FieldFixedLength(9), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeLote;

        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDosCheques;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeCheques;

        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal TotalJuros;

        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal TotalIof;

        /// <summary>
        /// Fifteen positions, right-aligned and space-padded when written.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, ' ')]
        public string Zeros;

        [FieldFixedLength(145), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos2;
    }
}
