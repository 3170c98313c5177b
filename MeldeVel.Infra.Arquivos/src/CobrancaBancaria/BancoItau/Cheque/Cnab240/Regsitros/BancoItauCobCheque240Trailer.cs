/*
 * Maps two 240-character trailer lines for FileHelpers: BancoItauCobCheque240Trailer closes the
 * file with record type 9, and BancoItauCobCheque240TrailerLote closes a lot with type 5.
 * FixedMode.ExactLength makes FileHelpers reject a line whose length differs from the sum of the
 * field widths, which is 240 in both classes, so changing one width needs a matching change
 * elsewhere. Field initializers give the values written when a record is built in code, and
 * reading a line overwrites them.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240Trailer
    {
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        /// <summary>
        /// Right-aligned with '9' as padding, so a shorter lot number is filled with nines on the
        /// left when written: "1" becomes "9991".
        /// </summary>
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

        /// <summary>
        /// Eighteen characters, zero-padded on the left, hold the amount as TwoDecimalsConverter
        /// turns it into text.
        /// </summary>
        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal TotalValor;

        [FieldFixedLength(193), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos2;

    }

    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240TrailerLote
	{
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        [FieldFixedLength(9), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        /// <summary>
        /// Unlike the numeric fields around it, the covenant is left-aligned and filled with spaces
        /// on the right.
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Convenio;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Zeros2;

        /// <summary>
        /// Conta is five digits wide and follows Zeros2, so the two together fill twelve positions.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoAgenciaEConta;

        [FieldFixedLength(98), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos4;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistros;

        [FieldFixedLength(18), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal TotalValor;

        [FieldFixedLength(46), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos5;

    }
}
