using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    /// <summary>
    /// Header line of the Pago V1.07 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Pago0HeaderArquivoV107
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
