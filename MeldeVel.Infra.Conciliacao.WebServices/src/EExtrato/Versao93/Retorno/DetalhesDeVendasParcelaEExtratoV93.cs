using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno
{
    /// <summary>
    /// One deserialized sale instalment record. As with the adjustments, the same type holds the vendasV9 list, so the JSON
    /// section and its items share one shape; values arrive as text and are parsed by the reader.
    /// </summary>
    public class DetalhesDeVendasParcelaEExtratoV93
    {
        public List<DetalhesDeVendasParcelaEExtratoV93> vendasV9 { get; set; }
        public string dataVenda { get; set; }
        public string dataCredito { get; set; }
        public string parcela { get; set; }
        public string produto { get; set; }
        public string valorVenda { get; set; }
        public string valorTaxaAdministracao { get; set; }
        public string valorLiquidoParcela { get; set; }
        public string taxaAntecipacao { get; set; }
        public string nsu { get; set; }
        public string autorizacao { get; set; }
        public string codigoProduto { get; set; }
        public string status { get; set; }
        public string rede { get; set; }
        public string modoCaptura { get; set; }
        public string bandeira { get; set; }
        public string tid { get; set; }
        public string codigoEstabelecimento { get; set; }
        public string numeroCartao { get; set; }
        public string banco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
    }
}
