using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno
{
    /// <summary>
    /// One deserialized receivable unit record. As with the adjustments, the same type holds the recebiveisV9 list, so the JSON
    /// section and its items share one shape; values arrive as text and are parsed by the reader.
    /// </summary>
    public class DetalhesDeUnidadesRecebiveisV93
    {
        public List<DetalhesDeUnidadesRecebiveisV93> recebiveisV9 { get; set; }
        public string dataCreditoDebito { get; set; }
        public string produto { get; set; }
        public string tipoProduto { get; set; }
        public string codigoProduto { get; set; }
        public string credito { get; set; }
        public string debito { get; set; }
        public string numeroLote { get; set; }
        public string historico { get; set; }
        public string rede { get; set; }
        public string bandeira { get; set; }
        public string codigoEstabelecimento { get; set; }
        public string banco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
    }
}
