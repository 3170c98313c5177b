using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V201._01Venda
{
    /// <summary>
    /// Header line of the PagSeguro 2.01 sales file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguro0HeaderVendaV201
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
