using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno
{
    /// <summary>
    /// One deserialized payment record. As with the adjustments, the same type holds the pagamentosV9 list, so the JSON
    /// section and its items share one shape; values arrive as text and are parsed by the reader.
    /// </summary>
    public class DetalhesDePagamentoV93
    {
        public List<DetalhesDePagamentoV93> pagamentosV9 { get; set; }
        public string dataVenda { get; set; }
        public string dataPagamento { get; set; }
        public string parcela { get; set; }
        public string produto { get; set; }
        public string valorBruto { get; set; }
        public string valorAdministracao { get; set; }
        public string valorAntecipacao { get; set; }
        public string valorPago { get; set; }
        public string valorLiquido { get; set; }
        public string taxaAdministracao { get; set; }
        public string nsu { get; set; }
        public string autorizacao { get; set; }
        public string codigoProduto { get; set; }
        public string status { get; set; }
        public string rede { get; set; }
        public string modoCaptura { get; set; }
        public string bandeira { get; set; }
        public string tid { get; set; }
        public string codigoEstabelecimento { get; set; }
        public string banco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
    }
}
