using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros
{
    /// <summary>
    /// Header line of the Zoop V1.4.5 file: the record type, the file date (yyyyMMdd text) that
    /// the reader takes, and the rest of the line kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class ZoopHeaderArquivoV1
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(8)]
        public string DataArquivo;

        [FieldFixedLength(991)]
        [FieldOptional]
        public string Registro;
    }
}
