namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    /// <summary>
    /// A sales cancellation record; the original transaction date, slip and amount link it back to
    /// the sale it reverses.
    /// </summary>
    public class FiservCancelamentoV760
    {
        public string recordType { get; set; }  // Tipo Registro
        public string cancelTransactionDate { get; set; }// Data da Transação de Cancelamento 
        public string clientCode { get; set; }// Código do Estabelecimento 
        public string cardScheme { get; set; }// Bandeira
        public string cancelTransactionProduct { get; set; }// Produto da Transação de Cancelament
        public string clientName { get; set; }// Nome do Estabelecimento
        public string mcc { get; set; } // Ramo de Atividade do Estabelecimento
        public string motive { get; set; }// Motivo
        public string originalTransactionDate { get; set; }// Data da transação Original  
        public string slipOriginal { get; set; }// Comprovante Original 
        public string cardNumber { get; set; }// Número do Cartão
        public string authorizationCode { get; set; }// Código da Aut 
        public string clientControlNumber { get; set; }// Número de Controle Cliente
        public string cancelTransactionArn { get; set; }// ARN da Transação de Cancelamento 
        public string slipNumber { get; set; }// Comprovante de Venda 
        public string originalSettlementDate { get; set; }// Data do Pagamento Origin 
        public string cancelTransactionStatus { get; set; }// Status da Trans Cancelamento 
        public string terminalId { get; set; }// Terminal ID 
        public string transactionCaptureMode { get; set; }// Modo de Captura da Transação
        /// <summary>
        /// Unlike most other records here, the amounts in this record are parsed decimals with no
        /// raw "Field" text beside them.
        /// </summary>
        public decimal originalTransactionAmount { get; set; }//  Valor da Transação Original
        public decimal cancelAmount { get; set; }// Valor do Cancelamento 
        public decimal interchangeAmount { get; set; }// Valor do intercâmbio
        public decimal mdrAmount { get; set; }// Valor do MDR
        public decimal netAmount { get; set; }// Valor Líquido 
        public string cancelSystemUserId { get; set; }// ID do Usuário no Sistema
        public string cancelSystemUserName { get; set; }// Nome Usuário no Sistema 
        public string cancelAuthorId { get; set; }// ID do Autorizador
        public string cancelAuthorName { get; set; }// Nome do Autorizador
        public string recordNumber { get; set; }// Número Registro
    }
}
