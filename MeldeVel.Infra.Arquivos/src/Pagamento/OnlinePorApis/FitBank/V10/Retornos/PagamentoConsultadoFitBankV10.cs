using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// A transfer, bill or tax payment as a query returns it: status code, protocol or
    /// authentication, payment date and receipt link.
    /// </summary>
    public class PagamentoConsultadoFitBankV10
    {
        public int Status { get; set; }
        public string ProtocolId { get; set; }
        public string PaymentAuthentication { get; set; }
        public DateTime? PaymentDate { get; set; }
        public string ReceiptUrl { get; set; }
    }
}
