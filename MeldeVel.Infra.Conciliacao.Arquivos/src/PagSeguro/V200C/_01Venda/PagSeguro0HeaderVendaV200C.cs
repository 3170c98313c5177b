using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V200C._01Venda
{
    /// <summary>
    /// Header line of the PagSeguro 2.00c sales file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguro0HeaderVendaV200C
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
