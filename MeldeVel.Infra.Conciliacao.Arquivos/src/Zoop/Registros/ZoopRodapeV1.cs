using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros
{
    /// <summary>
    /// Trailer line (9) of the Zoop V1.4.5 file. The reader accepts it but takes no field from it,
    /// so past the record type the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class ZoopRodapeV1
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(999)]
        [FieldOptional]
        public string Registro;
    }
}
