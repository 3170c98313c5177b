using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V10
{
    /// <summary>
    /// Detail record (6) of the receivables under a lien operation. The reader accepts it but takes
    /// no field from it, so past the record type the line
    /// is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet6DetalheRecebiveisOperacaoGravameV10
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(999)]
        [FieldOptional]
        public string Registro;
    }
}
