/*
 * Plain data classes that hold a successful payment-link response. The nesting runs from bill to
 * its payment profile and its charges, then to each charge's last transaction and that
 * transaction's gateway fields.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi.Retornos
{
    /// <summary>
    /// A bill of the gateway: id, URL, status, amount, installments, the card profile and its
    /// charges with their last transaction.
    /// </summary>
    public class RetornoSucessoVindiLinkPagamento
    {
        public FaturaVindiLinkPagamento bill { get; set; }
    }

    public class FaturaVindiLinkPagamento
    {
        public string id { get; set; }
        public string url { get; set; }
        public string status { get; set; }
        public decimal amount { get; set; }
        public int installments { get; set; }
        public PerfilDePagamentoVindiLinkPagamento payment_profile { get; set; }
        /// <summary>
        /// Charges start as an empty list, so a bill built without charges still gives a list to
        /// loop over instead of null.
        /// </summary>
        public List<CobrancaVindiLinkPagamento> charges { get; set; } = new List<CobrancaVindiLinkPagamento>();
    }

    public class PerfilDePagamentoVindiLinkPagamento
    {
        public string card_expiration { get; set; }
        public string card_number_last_four { get; set; }
        public EmpresaDePagamentoVindiLinkPagamento payment_company { get; set; }
    }

    public class EmpresaDePagamentoVindiLinkPagamento
    {
        public string code { get; set; }
    }

    public class CobrancaVindiLinkPagamento
    {
        /// <summary>
        /// The paid time stays a string and is not parsed into a date here.
        /// </summary>
        public string paid_at { get; set; }
        public TransacaoVindiLinkPagamento last_transaction { get; set; }
    }

    public class TransacaoVindiLinkPagamento
    {
        public decimal amount { get; set; }
        public string gateway_authorization { get; set; }
        public CamposDoGatewayVindiLinkPagamento gateway_response_fields { get; set; }
    }

    public class CamposDoGatewayVindiLinkPagamento
    {
        public string transaction_id { get; set; }
    }
}
