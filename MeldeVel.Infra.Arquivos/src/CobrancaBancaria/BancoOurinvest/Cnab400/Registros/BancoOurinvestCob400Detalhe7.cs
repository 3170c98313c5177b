/*
 * Describes the Ourinvest CNAB400 type-7 line as a FileHelpers fixed-width record whose type digit
 * is followed by 399 space-padded characters, 400 in all.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoOurinvestCob400Detalhe7
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "7";

        /// <summary>
        /// 002-400
        /// </summary>
        [FieldFixedLength(399), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
