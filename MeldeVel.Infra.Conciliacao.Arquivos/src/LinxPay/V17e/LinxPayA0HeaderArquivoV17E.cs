using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V17e
{
    /// <summary>
    /// Header line of the LinxPay 001.7e file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class LinxPayA0HeaderArquivoV17E
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
