/*
 * FileHelpers record for an OFX header line, holding up to 100 characters, optional.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx.Registros
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class HeaderPadraoOfx
    {
        [FieldFixedLength(100)]
        [FieldOptional()]
        public string conteudo;
    }

}
