/*
 * Maps the closing line of the CNAB444 remittance file: type "9", then 437 blank characters and
 * the six-digit sequence at 439-444. It matches the header and detail records, so every line is
 * 444 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab444Trust.Registros
{
    [FixedLengthRecord]
    public class BancoItauCob444TrailerLanvaRa
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-438
        /// </summary>
        [FieldFixedLength(437), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 439-444
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
