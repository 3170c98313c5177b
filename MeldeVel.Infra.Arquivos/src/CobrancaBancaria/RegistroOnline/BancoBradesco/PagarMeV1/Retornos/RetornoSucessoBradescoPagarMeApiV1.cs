using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1.Retornos
{
    /// <summary>
    /// Transaction reply of the gateway: status, slip barcode and URL, amounts in cents as text
    /// and the split rules that may bear the processing fee.
    /// </summary>
    public class RetornoSucessoBradescoPagarMeApiV1
    {
        public string tid { get; set; }
        public string status { get; set; }
        public string date_updated { get; set; }
        public string paid_amount { get; set; }
        public string authorized_amount { get; set; }
        public string boleto_url { get; set; }
        public string boleto_barcode { get; set; }
        public List<RegraDeDivisaoBradescoPagarMeApiV1> split_rules { get; set; } = new List<RegraDeDivisaoBradescoPagarMeApiV1>();
    }

    public class RegraDeDivisaoBradescoPagarMeApiV1
    {
        public bool charge_processing_fee { get; set; }
        public string amount { get; set; }
    }
}
