using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V10
{
    /// <summary>
    /// Header line of the GetNet V.10 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet0HeaderArquivoV10
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
