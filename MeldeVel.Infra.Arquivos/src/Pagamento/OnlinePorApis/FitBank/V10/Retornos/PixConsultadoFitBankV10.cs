namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// A Pix transfer as a query returns it; its date comes as text.
    /// </summary>
    public class PixConsultadoFitBankV10
    {
        public string DocumentNumber { get; set; }
        public string Status { get; set; }
        public string EndToEndId { get; set; }
        public string PaymentDate { get; set; }
        public string ReceiptUrl { get; set; }
    }
}
