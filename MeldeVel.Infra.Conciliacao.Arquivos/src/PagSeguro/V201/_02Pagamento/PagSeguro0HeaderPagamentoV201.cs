using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V201._02Pagamento
{
    /// <summary>
    /// Header line of the PagSeguro 2.01 payment file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguro0HeaderPagamentoV201
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
