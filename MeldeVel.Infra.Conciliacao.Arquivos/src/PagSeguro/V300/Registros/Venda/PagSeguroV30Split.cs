using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Venda
{
    /// <summary>
    /// Split detail line (type 3) of the transactional file. The reader accepts it but builds no
    /// transaction from it, so past the record type the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30Split
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        [FieldFixedLength(999)]
        [FieldOptional]
        public string Registro;
    }
}
