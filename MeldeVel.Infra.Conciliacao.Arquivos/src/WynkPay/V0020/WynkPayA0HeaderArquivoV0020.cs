using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.WynkPay.V0020
{
    /// <summary>
    /// Header line of the Wynk Pay 002.0 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class WynkPayA0HeaderArquivoV0020
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
