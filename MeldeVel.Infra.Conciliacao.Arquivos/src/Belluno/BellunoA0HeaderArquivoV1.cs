using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Belluno
{
    /// <summary>
    /// Header line of the Belluno file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class BellunoA0HeaderArquivoV1
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
