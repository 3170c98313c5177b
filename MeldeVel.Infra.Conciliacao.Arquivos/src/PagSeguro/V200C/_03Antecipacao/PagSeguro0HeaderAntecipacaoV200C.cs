using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V200C._03Antecipacao
{
    /// <summary>
    /// Header line of the PagSeguro 2.00c anticipation file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguro0HeaderAntecipacaoV200C
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
