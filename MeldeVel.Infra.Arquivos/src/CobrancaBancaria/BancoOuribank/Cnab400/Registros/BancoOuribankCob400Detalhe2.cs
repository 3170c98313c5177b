/*
 * Lays out the Ouribank type "2" record. It carries only a fifteen-character invoice key,
 * zero-padded on the left, then 378 blanks and the file sequence number.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400.Registros
{
    /// <summary>
    /// The widths 1 + 15 + 378 + 6 make the 400 characters, so a wider key field would have to take
    /// its room from Brancos.
    /// </summary>
    [FixedLengthRecord]
    public class BancoOuribankCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-016
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNotaFiscal;

        /// <summary>
        /// 017-394
        /// </summary>
        [FieldFixedLength(378), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
