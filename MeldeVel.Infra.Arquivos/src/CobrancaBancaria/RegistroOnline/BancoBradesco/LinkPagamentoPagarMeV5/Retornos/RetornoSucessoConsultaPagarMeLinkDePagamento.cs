using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5.Retornos
{
    /// <summary>
    /// Reply to the charge query by code: the charges found, amounts in cents as text.
    /// </summary>
    public class RetornoSucessoConsultaPagarMeLinkDePagamento
    {
        public List<CobrancaPagarMeLinkDePagamento> data { get; set; } = new List<CobrancaPagarMeLinkDePagamento>();

        /// <summary>
        /// Not part of the reply; the body as parsed.
        /// </summary>
        public string JsonRetorno { get; set; }
    }

    public class CobrancaPagarMeLinkDePagamento
    {
        public string id { get; set; }
        public string code { get; set; }
        public string status { get; set; }
        public string amount { get; set; }
        public string paid_amount { get; set; }
        public string paid_at { get; set; }
        public TransacaoPagarMeLinkDePagamento last_transaction { get; set; }
    }

    public class TransacaoPagarMeLinkDePagamento
    {
        public string id { get; set; }
        public int installments { get; set; }
        public CartaoPagarMeLinkDePagamento card { get; set; }
    }

    public class CartaoPagarMeLinkDePagamento
    {
        public string last_four_digits { get; set; }
        public int exp_month { get; set; }
        public int exp_year { get; set; }
    }
}
