using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Instalment acceleration summary, registered with the engine; no selector returns it. Values
    /// are comma-separated and kept as text, which the reader converts; the values after the last
    /// named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservResumoAceleracaoParcelas
    {
        public string TipoDeRegistro;

        [FieldOptional]
        public string[] Demais;
    }
}
