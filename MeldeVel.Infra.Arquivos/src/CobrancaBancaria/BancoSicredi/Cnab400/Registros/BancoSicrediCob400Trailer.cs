/*
 * Maps the closing type-9 line of the Sicredi CNAB400 file. It holds the agreement code, the bank
 * and the operation, then 369 filler characters and the sequence.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab400.Registros
{
    /// <summary>
    /// Convenio here is 20 wide at 002-021, the same width as in the header but at a different
    /// position. The widths sum to 1+20+3+1+369+6 = 400.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSicrediCob400Trailer
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-021
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        /// <summary>
        /// 022-024
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 025-025
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Operacao;

        /// <summary>
        /// 026-394
        /// </summary>
        [FieldFixedLength(369), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
