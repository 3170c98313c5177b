using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
    /// <summary>
    /// Batch trailer (L9). The reader accepts it but takes no field from it, so past the record
    /// type the line
    /// is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class LinxPayL9TrailerDoLoteV402
    {
        [FieldFixedLength(2)]
        public string TipoDeRegistro;

        [FieldFixedLength(998)]
        [FieldOptional]
        public string Registro;
    }
}
