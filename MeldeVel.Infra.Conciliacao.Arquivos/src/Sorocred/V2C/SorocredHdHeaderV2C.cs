using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Sorocred.V2C
{
    /// <summary>
    /// Header line of the Sorocred 2C file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class SorocredHdHeaderV2C
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
