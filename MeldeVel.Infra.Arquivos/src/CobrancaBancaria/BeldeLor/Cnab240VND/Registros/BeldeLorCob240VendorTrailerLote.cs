/*
 * Describes the vendor CNAB 240 batch trailer line, record type "5", for FileHelpers. It holds the
 * bank, the batch, one blank, a two-digit record count, and 229 blanks to fill the line to 240
 * characters.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros
{
    using FileHelpers;

    [FixedLengthRecord]
    public class BeldeLorCob240VendorTrailerLote
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// Positions 10-11 with zero padding, so a count of 5 is written as "05"; only two digits
        /// fit.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistroLote;

        [FieldFixedLength(229)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
