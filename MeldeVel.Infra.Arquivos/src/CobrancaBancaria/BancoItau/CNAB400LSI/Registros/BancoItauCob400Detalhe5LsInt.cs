/*
 * Describes one 400-character type-5 line as eleven fixed-width fields that FileHelpers reads and
 * writes left to right in declaration order. The fields are EnderecoDeEmail, a two-column
 * CodigoInscricao with a 14-digit NumeroInscricao, the address parts, a CEP, 280 columns of filler
 * and a six-digit NumeroSequencial. The widths add up as 1+50+2+14+10+12+15+2+8+280+6 = 400.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI.Registros
{
    /// <summary>
    /// Each field starts where the previous one ends, so moving or resizing a field shifts every
    /// later column. Text is space-padded on the right and codes are zero-padded on the left, and
    /// TipoDeRegistro starts as "5".
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe5LsInt
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-051
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDeEmail;

        /// <summary>
        /// 052-053
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoInscricao;

        /// <summary>
        /// 054-067
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        /// <summary>
        /// 068-077
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Logradouro;

        /// <summary>
        /// 078-089
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string Bairro;

        /// <summary>
        /// 090-104
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        /// <summary>
        /// 105-106
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Estado;

        /// <summary>
        /// 107-114
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 115-394
        /// </summary>
        [FieldFixedLength(280), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
