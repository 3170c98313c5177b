/*
 * Maps one comma-separated movement line onto fields that FileHelpers fills in declaration order.
 * The first value goes to TipoDeRegistro, the next fifteen go to the named fields and any further
 * values go to Demais. IgnoreEmptyLines skips blank lines instead of reading them as records. No
 * value is parsed here, so a malformed amount or date is not caught while reading.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Detail of a movement between accounts (029). Values are comma-separated and kept as text,
    /// which the reader converts; the values after the last named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservDetalhamentoMovimentoEntreContasV704
    {
        /// <summary>
        /// The only named field without trimming, so spaces around the first value are kept.
        /// </summary>
        public string TipoDeRegistro;

        [FieldTrim(TrimMode.Both)]
        public string NumeroDoResumoDeVenda;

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
        public string NrDoComprovanteDeVenda;

        [FieldTrim(TrimMode.Both)]
        public string ValorLiquidoROC;

        [FieldTrim(TrimMode.Both)]
        public string CodigoDeAutorizacao;

        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldTrim(TrimMode.Both)]
        public string ProdutoDaBandeira;

        [FieldTrim(TrimMode.Both)]
        public string TipoDaTransacao;

        [FieldTrim(TrimMode.Both)]
        public string HorarioDaTransacao;

        [FieldTrim(TrimMode.Both)]
        public string TipoDePagamento;

        [FieldTrim(TrimMode.Both)]
        public string NumeroDeControleDoCliente;

        /// <summary>
        /// Takes the 17th value onward, one element per value; being the only optional field, it
        /// lets a line stop after the 16th value.
        /// </summary>
        [FieldOptional]
        public string[] Demais;
    }
}
