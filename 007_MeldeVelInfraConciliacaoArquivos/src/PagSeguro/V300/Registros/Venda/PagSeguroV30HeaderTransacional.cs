using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Venda
{
    /// <summary>
    /// Header line of the PagSeguro 3.00 transactional file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30HeaderTransacional
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
