using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
    /// <summary>
    /// Header line of the LinxPay 004.02 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class LinxPayA0HeaderArquivoV402
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
