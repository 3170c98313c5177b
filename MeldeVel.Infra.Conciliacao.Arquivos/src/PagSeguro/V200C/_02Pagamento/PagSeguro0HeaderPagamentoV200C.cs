using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V200C._02Pagamento
{
    /// <summary>
    /// Header line of the PagSeguro 2.00c payment file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguro0HeaderPagamentoV200C
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
