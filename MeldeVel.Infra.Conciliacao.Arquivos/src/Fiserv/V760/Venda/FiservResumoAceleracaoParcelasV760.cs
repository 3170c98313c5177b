using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    /// <summary>
    /// A summary of installment acceleration; its receipt details are in
    /// salesReceiptInstallmentAcceleration.
    /// </summary>
    public class FiservResumoAceleracaoParcelasV760
    {
        public string recordType { get; set; }// Tipo Registro 
        public string matrixClientCode { get; set; }// Código da Matriz 
        public string clientCode { get; set; }// Código do Cliente 
        public string salesDate { get; set; }// Data da Venda 
        public string salesSummaryNumber { get; set; }// Número do Resumo de Vendas 
        public string quantityOfSales { get; set; }// Qtde. de Vendas 
        /// <summary>
        /// The code and description objects sit beside separate description strings; either one may
        /// be the one that was filled.
        /// </summary>
        public CodigoDescricaoFiservV760 transactionType { get; set; }// Tipo de Transação 
        public string transactionTypeDescription { get; set; }// Descrição tipo transação
        public CodigoDescricaoFiservV760 transactionStatus { get; set; }// Status da transação
        public string transactionStatusDescription { get; set; }// Descrição Status transação
        /// <summary>
        /// Each amount comes as a pair: the raw "Field" text and its parsed decimal. Keep the two
        /// consistent when editing either one.
        /// </summary>
        public string grossAmountField { get; set; }
        public decimal grossAmount { get; set; }// Valor Bruto 
        public string discountAmountField { get; set; }
        public decimal discountAmount { get; set; }// Valor do Desconto 
        public string netAmountField { get; set; }
        public decimal netAmount { get; set; }// Valor Líquido 
        public string creditDate { get; set; }// Data de crédito 
        public string totalInstallments { get; set; }// Total de Parcelas 
        public string bank { get; set; }// Banco 
        public string agency { get; set; }// Agência 
        public CodigoDescricaoFiservV760 accountType { get; set; }// Tipo da Conta 
        public string accountTypeDescription { get; set; }// Descrição do Tipo da Conta
        public string accountNumber { get; set; } // Número da Conta
        public string recordNumber { get; set; } // Número do Registro
        /// <summary>
        /// May be null when the summary carries no detail records.
        /// </summary>
        public List<FiservDetalheAceleracaoDeParcelasV760> salesReceiptInstallmentAcceleration { get; set; }
    }
}
