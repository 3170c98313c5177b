using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.Relatorios
{
    /// <summary>
    /// One row of the payment report. Property names must match the field names used in the
    /// RelatorioPagamento template.
    /// </summary>
    public class RelatorioPagamento
    {
        public DateTime DataVencimento { get; set; }
        /// <summary>
        /// Null while the document is still unpaid.
        /// </summary>
        public DateTime? DataPagamento { get; set; }
        public int ContratoCodigo { get; set; }
        public string ContratoNome { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public int MeioDePagamento { get; set; }
        public string MeioDePagamentoDescricao { get; set; }
        public string NumeroBoleto { get; set; }
        public int Situacao { get; set; }
        public string SituacaoNome { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorDeJuros { get; set; }
        public decimal ValorDeMulta { get; set; }
        public decimal ValorDeDesconto { get; set; }
        public string NumeroNotas { get; set; }
        public int FilialCodigo { get; set; }
        public string FilialNome { get; set; }
        public string Moeda { get; set; }

    }
}
