/*
 * Adds a 44-character ChaveNfe field, right-aligned and padded with '0', to the base detail
 * record.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN.Regsitros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoBradescoCob400Detalhe1444PriveVik : BancoBradescoCob400Detalhe1PriveVik
    {
        [FieldFixedLength(44)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ChaveNfe;
    }
}
