/*
 * Maps the 100-character trailer ("TRL") line, which holds the totals: transaction count, total
 * value, third-party record count and total record count. Widths add up to 3+15+15+15+15+37 = 100,
 * as ExactLength requires.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class TrailerRecord100
    {
        /// <summary>
        /// Constante com o valor: "TRL"
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoRegistro = "TRL";

        /// <summary>
        /// The count is kept as a string, so it is only padded with zeros to 15 characters and is
        /// not checked as a number.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDeTransacoes;

        /// <summary>
        /// Read and written through TwoDecimalsConverter inside a 15-character field padded with
        /// zeros.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorTotalTransacoes;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroRegistrosDeTerceiros;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroTotalDeRegistros;

        /// <summary>
        /// Filler of 37 spaces that brings the line to 100 characters.
        /// </summary>
        [FieldFixedLength(37)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
