/*
 * Appends a 44-character field to the inherited Bradesco CNAB 400 detail record layout, read and
 * written by FileHelpers.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATH.Registros
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class BancoBradescoCob400Detalhe1Athena444 : BancoBradescoCob400Detalhe1Athena
    {
        /// <summary>
        /// Shorter values get leading zeros up to 44 characters.
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNfe;

        public BancoBradescoCob400Detalhe1Athena444() : base() { }
    }
}
