using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.EExtrato.V64
{
    /// <summary>
    /// Trailer record (9). The reader accepts it but takes no field from it, so past the record
    /// type the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class EExtrato9TrailerV64
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(999)]
        [FieldOptional]
        public string Registro;
    }
}
