using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the payments API when a payment is created, authorized or queried. Property names
    /// follow the JSON keys, so renaming one stops it from being filled.
    /// </summary>
    public class RetornoSucessoPagSantanderV10
    {
        public string id { get; set; }
        public string status { get; set; }
        public string rejectCode { get; set; }
        public string rejectReason { get; set; }
        public DateTime? paymentDate { get; set; }
        public RetornoTransacaoSantanderV10 transaction { get; set; }
    }
}
