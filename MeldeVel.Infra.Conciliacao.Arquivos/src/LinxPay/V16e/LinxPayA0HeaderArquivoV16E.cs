using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V16e
{
    /// <summary>
    /// Header line of the LinxPay 001.6e file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class LinxPayA0HeaderArquivoV16E
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
