using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V10
{
    /// <summary>
    /// Trailer record (9). The reader accepts it but takes no field from it, so past the record
    /// type the line
    /// is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet9TrailerV10
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(999)]
        [FieldOptional]
        public string Registro;
    }
}
