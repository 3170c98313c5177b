/*
 * FileHelpers record for an OFX tag line of up to 400 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx.Registros
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class TagsPadraoOfx
    {
        [FieldFixedLength(400)]
        public string Tag;
    }
}
