/*
 * Defines one 240-character Pix segment C record for the Bradesco 240-position payment file. It
 * holds the withheld IRRF, ISS, IOF and INSS amounts, other deductions and additions, and the
 * payee's agency and account with their check digits. FileHelpers writes the fields in declaration
 * order. Their widths total 240, which ExactLength requires. Each amount is a 15-position field
 * formatted by TwoDecimalsConverter and padded on the left with zeros.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.MultiPag240.Registros.Lote1
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BradescoPag240PixSegmentoC
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco = "237";

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoDoLote;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroSequencialDoRegistro;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Segmento = "C";

        /// <summary>
        /// Filler field left unset, so it is padded with spaces to its three positions.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeIrrf;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeIss;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeIof;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeOutrasDeducoes;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeOutrosAcrescimos;

        /// <summary>
        /// Agency and account numbers are zero-padded on the left, while each single-character
        /// check digit is space-padded, so a missing digit becomes a blank.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaFavorecido;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string AgenciaFavorecidoDigito;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaFavorecido;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string ContaFavorecidoDigito;

        /// <summary>
        /// Separate from the agency and account digits above; it holds a combined agency/account
        /// check digit.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string AgenciaContaFavorecidoDigito;

        /// <summary>
        /// The INSS amount sits after the account data and is not grouped with the other tax
        /// amounts, so moving it would shift every later position.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeInss;

        /// <summary>
        /// Trailing filler that brings the record to exactly 240 characters.
        /// </summary>
        [FieldFixedLength(113)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
