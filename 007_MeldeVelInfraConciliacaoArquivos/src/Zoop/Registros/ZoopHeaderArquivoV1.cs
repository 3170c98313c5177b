using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros
{
    /// <summary>
    /// Header line of the Zoop V1.4.5 file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class ZoopHeaderArquivoV1
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
