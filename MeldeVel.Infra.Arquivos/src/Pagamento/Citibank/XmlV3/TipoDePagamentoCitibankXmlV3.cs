using MeldeVel.Infra.Arquivos.Pagamento.Enums;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3
{
    /// <summary>
    /// Classe com os códigos de tipo de pagamento aceitos pelo Citibank no layout XML V3.
    /// </summary>
    public class TipoDePagamentoCitibankXmlV3
    {
        /// <summary>
        /// These values are written as the Purp Cd element of each transaction.
        /// </summary>
        public const string PagamentoDeFornecedoresOuClientes = "IVPT"; //  Pagamento de Produto/Serviços
        public const string PagamentoDeSalariosOuBeneficios = "SALA"; //  Pagamento de Salários
    }
}
