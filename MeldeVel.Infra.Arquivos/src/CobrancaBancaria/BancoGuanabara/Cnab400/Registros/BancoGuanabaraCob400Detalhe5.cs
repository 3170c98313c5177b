/*
 * Describes a type-5 line of the 400-character file that holds only its type digit followed by 399
 * blanks.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoGuanabaraCob400Detalhe5
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-400
        /// </summary>
        [FieldFixedLength(399), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
