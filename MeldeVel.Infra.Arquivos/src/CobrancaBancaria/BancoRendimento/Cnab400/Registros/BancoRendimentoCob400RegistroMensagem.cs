/*
 * Defines the Banco Rendimento CNAB400 message line, record type 2, as a 400-character FileHelpers
 * fixed-width record holding four message texts, blanks and the sequence.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnab400.Registros
{
    /// <summary>
    /// Each message is left-aligned and space-padded to 40 characters. Widths 1+4×40+233+6 make
    /// 400, with NumeroSequencial at 395-400.
    /// </summary>
    [FixedLengthRecord]
    public class BancoRendimentoCob400RegistroMensagem
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-041
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem1;

        /// <summary>
        /// 042-081
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        /// <summary>
        /// 082-121
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem3;

        /// <summary>
        /// 122-161
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem4;

        /// <summary>
        /// 162-394
        /// </summary>
        [FieldFixedLength(233), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
