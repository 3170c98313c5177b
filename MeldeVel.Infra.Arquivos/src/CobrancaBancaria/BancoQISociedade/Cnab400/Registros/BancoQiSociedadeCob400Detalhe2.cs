/*
 * Maps the QI Sociedade de Crédito CNAB400 type-2 detail onto a 400-character FileHelpers
 * fixed-width record. It carries the second and third discount tiers, four 40-character message
 * lines and the title's bank identification.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoQISociedade.Cnab400.Registros
{
    /// <summary>
    /// Widths run 1+6+13+6+13+4×40+12+5+3+7+1+167+6 = 400. DataDesconto2 and DataDesconto3 are
    /// strings zero-padded to six, so dates must arrive already formatted. Messages are
    /// left-aligned and space-padded, so a short message is followed by blanks up to 40 characters.
    /// NossoNumero is zero-padded to twelve, so 12345 becomes 000000012345. Agencia, ContaCorrente
    /// and ContaCorrenteDigito follow the license masks 0000-0 and 0000000-0, with the account
    /// digit in its own one-character field.
    /// </summary>
    [FixedLengthRecord]
    public class BancoQiSociedadeCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-007
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto2;

        /// <summary>
        /// 008-020
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto2;

        /// <summary>
        /// 021-026
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto3;

        /// <summary>
        /// 027-039
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto3;

        /// <summary>
        /// 040-079
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem1;

        /// <summary>
        /// 080-119
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        /// <summary>
        /// 120-159
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem3;

        /// <summary>
        /// 160-199
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem4;

        /// <summary>
        /// 200-211
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 212-216
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 217-219
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string NumeroCarteira;

        /// <summary>
        /// 220-226
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 227-227
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteDigito;

        /// <summary>
        /// 228-394
        /// </summary>
        [FieldFixedLength(167), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
