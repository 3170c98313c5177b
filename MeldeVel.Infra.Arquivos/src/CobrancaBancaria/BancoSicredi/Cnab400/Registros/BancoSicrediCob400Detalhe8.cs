/*
 * Maps the type-8 line of the Sicredi CNAB400 file. It pairs a NossoNumero with a ten-character
 * TxIdQrCode and the document number, and filler plus the sequence bring it to 400 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab400.Registros
{
    /// <summary>
    /// Field order drives the layout: 1 + 12 + 10 + 10 + 361 + 6 = 400. TxIdQrCode is left-aligned,
    /// so a short value is padded with spaces on the right.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSicrediCob400Detalhe8
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "8";

        /// <summary>
        /// 002-013
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 014-023
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TxIdQrCode;

        /// <summary>
        /// 024-033
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 034-394
        /// </summary>
        [FieldFixedLength(361), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
