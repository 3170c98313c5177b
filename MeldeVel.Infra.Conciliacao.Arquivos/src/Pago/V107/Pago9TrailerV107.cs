using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    /// <summary>
    /// Trailer record (9). The reader accepts it but takes no field from it, so past the record
    /// type the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Pago9TrailerV107
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(999)]
        [FieldOptional]
        public string Registro;
    }
}
