/*
 * Maps the 400-character header line of the Apoio correspondent's Bradesco CNAB400 file. The
 * widths 1, 1, 7, 15, 2, 10, 358 and 6 total 400, and FileHelpers lays the fields out in
 * declaration order.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400APO.Registros
{
    /// <summary>
    /// Operacao is an int in a single column, so only values 0 to 9 fit, and it is zero-padded like
    /// TipoDeServico. The literal fields and IdentEmpresa are left-aligned and space-padded, and
    /// Brancos covers columns 37 to 394.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderApoio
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
        /// 010-024
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 025-026
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 027-036
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string IdentEmpresa;

        /// <summary>
        /// 037-394
        /// </summary>
        [FieldFixedLength(358), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
