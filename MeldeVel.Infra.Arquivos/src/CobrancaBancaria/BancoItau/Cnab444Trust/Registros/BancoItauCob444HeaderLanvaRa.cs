/*
 * Maps the header line of the same 444-character CNAB444 remittance file, with TipoDeRegistro
 * defaulting to "0" to mark it as the first line. FileHelpers places the fields in declaration
 * order, so columns 1-71 hold the originator, date, company, remittance number, bank, agency and
 * account. These are followed by 367 blank characters and the six-digit sequence at 439-444.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab444Trust.Registros
{
    /// <summary>
    /// The numeric-looking fields are strings zero-filled on the left, so an Agencia of 123 is
    /// written as 00123 in columns 60-64. DataGeracao is also plain six-character text rather than
    /// a parsed date.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob444HeaderLanvaRa
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOriginador;

        /// <summary>
        /// 004-009
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataGeracao;

        /// <summary>
        /// 010-049
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 050-056
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string NumeroRemessa;

        /// <summary>
        /// 057-059
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 060-064
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 065-071
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 072-438
        /// </summary>
        [FieldFixedLength(367), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 439-444
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
