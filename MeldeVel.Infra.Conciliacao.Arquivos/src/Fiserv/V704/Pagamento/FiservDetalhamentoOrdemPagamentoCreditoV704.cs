/*
 * Maps one comma-separated credit order line onto 16 named string fields in declaration order,
 * with Demais taking whatever follows. Blank lines are skipped. The net value is the 10th value,
 * and the client code is the 15th, just before the payment type.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Credit payment order detail (023). Values are comma-separated and kept as text, which the
    /// reader converts; the values after the last named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservDetalhamentoOrdemPagamentoCreditoV704
    {
        /// <summary>
        /// Untrimmed, so surrounding spaces in the first value are kept.
        /// </summary>
        public string TipoDeRegistro;

        [FieldTrim(TrimMode.Both)]
        public string OCDOC;

        [FieldTrim(TrimMode.Both)]
        public string DataDoPagamento;

        [FieldTrim(TrimMode.Both)]
        public string ValorTaxaEImpostosROC;

        [FieldTrim(TrimMode.Both)]
        public string ValorBrutoROC;

        [FieldTrim(TrimMode.Both)]
        public string DataDaTransacao;

        [FieldTrim(TrimMode.Both)]
        public string BandeiraDoCartao;

        [FieldTrim(TrimMode.Both)]
        public string NroDoResumoDeVenda;

        [FieldTrim(TrimMode.Both)]
        public string NrDoComprovanteDeVenda;

        [FieldTrim(TrimMode.Both)]
        public string ValorLiquidoROC;

        [FieldTrim(TrimMode.Both)]
        public string CodigoDeAutorizacao;

        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldTrim(TrimMode.Both)]
        public string TipoDeTransacao;

        [FieldTrim(TrimMode.Both)]
        public string HorarioDaCriacaoDaTransacao;

        [FieldTrim(TrimMode.Both)]
        public string CodigoDoCliente;

        [FieldTrim(TrimMode.Both)]
        public string TipoDePagamento;

        /// <summary>
        /// Holds the 17th value onward, one element per value, and may be absent.
        /// </summary>
        [FieldOptional]
        public string[] Demais;
    }
}
