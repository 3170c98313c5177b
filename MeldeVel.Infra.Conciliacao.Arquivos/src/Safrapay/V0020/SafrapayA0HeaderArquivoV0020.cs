using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Safrapay.V0020
{
    /// <summary>
    /// Header line of the Safrapay 002.0 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class SafrapayA0HeaderArquivoV0020
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
