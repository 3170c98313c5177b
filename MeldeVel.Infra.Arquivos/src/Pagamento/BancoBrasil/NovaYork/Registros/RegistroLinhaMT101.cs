/*
 * Holds one whole line of text as a single optional field of up to 200 characters, right-trimmed,
 * so lines of varying length still parse.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class RegistroLinhaMT101
    {
        [FieldFixedLength(200)]
        [FieldOptional]
        [FieldTrim(TrimMode.Right)]
        public string LinhaBruta;
    }
}
