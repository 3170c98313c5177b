using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Amex.V3
{
    /// <summary>
    /// Header line of the Amex V3.0 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Amex0HeaderDoArquivoV3
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
