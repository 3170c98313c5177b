/*
 * Maps this layout's 400-character header line for FileHelpers, with fields in declaration order.
 * TipoDeRegistro defaults to "0". DataGravacao is a plain six-character string, so its format is
 * left to the caller.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RUBI.Registros
{
    /// <summary>
    /// Widths total 400. Columns 1-92 hold identifiers and company data, 302 blanks fill 93-394 and
    /// the sequence ends the line. TipoDeServico (10-11) precedes LiteralServico (12-26), so
    /// swapping their declarations would misplace both.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderRubi
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-002
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        /// <summary>
        /// 003-009
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 010-011
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 012-026
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 027-046
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>
        /// 047-086
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeCedente;

        /// <summary>
        /// 087-092
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataGravacao;

        /// <summary>
        /// 093-394
        /// </summary>
        [FieldFixedLength(302), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
