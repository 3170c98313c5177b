using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Summary of operations between accounts (028). Values are comma-separated and kept as text,
    /// which the reader converts; the values after the last named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservResumoOperacoesEntreContasV704
    {
        public string TipoDeRegistro;

        [FieldTrim(TrimMode.Both)]
        public string ResumoDePagamento;

        [FieldTrim(TrimMode.Both)]
        public string DataDoPagamento;

        [FieldOptional]
        public string[] Demais;
    }
}
