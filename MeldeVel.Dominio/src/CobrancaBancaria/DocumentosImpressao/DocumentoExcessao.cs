using System;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao
{
    /// <summary>
    /// A document whose slip could not be generated, with the error, shown to the user after the
    /// batch.
    /// </summary>
    public class DocumentoExcessao
    {
        public int DocumentoId { get; set; }
        public int DocumentoTipo { get; set; }
        public int Parcela { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public string Serial { get; set; }
        public decimal ValorDocumento { get; set; }
        public DateTime Vencimento { get; set; }
        public string MensagemErro { get; set; }
        public string StackDoErro { get; set; }
    }
}
