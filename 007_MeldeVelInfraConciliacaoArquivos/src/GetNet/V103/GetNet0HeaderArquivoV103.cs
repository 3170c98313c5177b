using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V103
{
    /// <summary>
    /// Header line of the GetNet V.10.3 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet0HeaderArquivoV103
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
