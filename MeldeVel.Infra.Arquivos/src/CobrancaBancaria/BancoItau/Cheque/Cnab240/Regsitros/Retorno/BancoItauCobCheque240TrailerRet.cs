/*
 * Describes the 240-character file trailer line (record type 9) of the cheque return file for
 * FileHelpers, with exact-length checking; the lot and record counts are kept as zero-padded
 * strings rather than numbers.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros.Retorno
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240TrailerRet
    {

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '9')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '9')]
        public string TipoDeRegistro = "9";

        [FieldFixedLength(9), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeLote;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistro;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        /// <summary>
        /// The trailing 205 blank positions bring the record to exactly 240 characters.
        /// </summary>
        [FieldFixedLength(205), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos2;
    }
}
