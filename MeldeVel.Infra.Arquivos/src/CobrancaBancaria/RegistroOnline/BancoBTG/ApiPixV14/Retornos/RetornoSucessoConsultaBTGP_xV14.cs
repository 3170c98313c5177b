/*
 * Query reply; only the first data item is used. Its status sets the document status, and on PAID
 * its paidInfo.paymentDate and amount.value fill the payment occurrence. When paidInfo is missing,
 * the payment date falls back to today.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14.Retornos
{
    public class RetornoSucessoConsultaBTGPìxV14
    {
        public List<Datum> data { get; set; }
    }

    public class Datum
    {
        public string id { get; set; }
        public string txId { get; set; }
        public long taxId { get; set; }
        public string status { get; set; }
        public string displayText { get; set; }
        public string pixKey { get; set; }
        public PaidInfo paidInfo { get; set; }
        public Amount amount { get; set; }
        public Location location { get; set; }
    }

    public class PaidInfo
    {
        public string endToEndId { get; set; }
        public System.DateTime paymentDate { get; set; }
        public double paidAmount { get; set; }
    }
}
