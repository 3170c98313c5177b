using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Debit payment order summary (020). Values are comma-separated and kept as text, which the
    /// reader converts; the values after the last named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservResumoOrdemPagamentoDebitoV704
    {
        public string TipoDeRegistro;

        [FieldTrim(TrimMode.Both)]
        public string OCDOC;

        [FieldTrim(TrimMode.Both)]
        public string DataDoPagamento;

        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldTrim(TrimMode.Both)]
        public string DataDaGeracaoDaTransacao;

        [FieldOptional]
        public string[] Demais;
    }
}
