using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento
{
    /// <summary>
    /// Scheduled adjustment record (031). Values are comma-separated and kept as text, which the
    /// reader converts; the values after the last named one are kept in Demais.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreEmptyLines]
    public class FiservAjustesProgramadosV704
    {
        public string TipoDeRegistro;

        [FieldTrim(TrimMode.Both)]
        public string DataDaTransacao;

        [FieldTrim(TrimMode.Both)]
        public string DataDoPagamento;

        [FieldTrim(TrimMode.Both)]
        public string TipoDeTransacao;

        [FieldTrim(TrimMode.Both)]
        public string NrDoComprovanteDeVenda;

        [FieldTrim(TrimMode.Both)]
        public string DescricaoDoTipoDaTransacao;

        [FieldTrim(TrimMode.Both)]
        public string TipoDeSolicitacao;

        [FieldTrim(TrimMode.Both)]
        public string ValorBrutoDoAjuste;

        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldTrim(TrimMode.Both)]
        public string CodigoDoCliente;

        [FieldTrim(TrimMode.Both)]
        public string ValorAjustado;

        [FieldTrim(TrimMode.Both)]
        public string TotalDeParcelas;

        [FieldTrim(TrimMode.Both)]
        public string CodigoDeAutorizacao;

        [FieldOptional]
        public string[] Demais;
    }
}
