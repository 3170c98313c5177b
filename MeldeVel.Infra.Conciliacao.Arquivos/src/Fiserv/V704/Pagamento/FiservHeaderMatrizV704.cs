using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Head-office header record (101). Values are comma-separated and kept as text, which the
    /// reader converts; the values after the last named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservHeaderMatrizV704
    {
        public string TipoDeRegistro;

        [FieldOptional]
        public string[] Demais;
    }
}
